// Stand-in for the framework's theming module: registers the other stand-ins' services.
using Ixtetor.Galralin.AspNetCore.Components.Messages;
using Ixtetor.Galralin.Http.Client;
using Ixtetor.Galralin.Modularity;
using Ixtetor.Galralin.UI.Navigation;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.DependencyInjection;

namespace Ixtetor.Galralin.AspNetCore.Components.Web.Theming;

public class GalralinAspNetCoreComponentsWebThemingModule : GalralinModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddLocalization();
        context.Services.AddAuthorization();
        context.Services.AddSingleton<IAuthorizationPolicyProvider, PermissionPolicyProvider>();
        context.Services.AddScoped<GalralinAuthorizationService>();
        context.Services.AddScoped<IUiMessageService, JsUiMessageService>();
        context.Services.AddScoped<MenuManager>();
        context.Services.AddSingleton<IRemoteServiceConfigurationProvider, RemoteServiceConfigurationProvider>();
    }
}
