/*
 * Registers the API key service with the memory cache it takes, and adds this assembly's
 * controllers to MVC.
 */
using Ixtetor.Galralin.ApiKeyAuthorization.MyApiKeys;
using Ixtetor.Galralin.Modularity;
using Microsoft.Extensions.DependencyInjection;

namespace Ixtetor.Galralin.ApiKeyAuthorization;

[DependsOn(typeof(ApiKeyAuthorizationApplicationContractsModule))]
public class ApiKeyAuthorizationApplicationModule : GalralinModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddMemoryCache();
        // As a singleton, its in-memory key store lasts as long as the host and is shared by all
        // requests.
        context.Services.AddSingleton<IMyApiKeysAppService, MyApiKeysAppService>();
        context.Services.AddControllers().AddApplicationPart(typeof(ApiKeyAuthorizationApplicationModule).Assembly);
    }
}
