/*
 * Plugs this module's Blazor UI into the host during service configuration by registering its
 * object mapper and mapping profile, a navigation menu contributor, and its assembly for routing.
 */
using Microsoft.Extensions.DependencyInjection;
using Ixtetor.Galralin.ApiKeyAuthorization.Blazor.Menus;
using Ixtetor.Galralin.AspNetCore.Components.Web.Theming;
using Ixtetor.Galralin.AspNetCore.Components.Web.Theming.Routing;
using Ixtetor.Galralin.AutoMapper;
using Ixtetor.Galralin.Modularity;
using Ixtetor.Galralin.UI.Navigation;

namespace Ixtetor.Galralin.ApiKeyAuthorization.Blazor;

[DependsOn(
    typeof(ApiKeyAuthorizationApplicationContractsModule),
    typeof(GalralinAspNetCoreComponentsWebThemingModule),
    typeof(GalralinAutoMapperModule)
    )]
public class ApiKeyAuthorizationBlazorModule : GalralinModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddAutoMapperObjectMapper<ApiKeyAuthorizationBlazorModule>();
        
        Configure<GalralinAutoMapperOptions>(options =>
        {
            options.AddProfile<ApiKeyAuthorizationBlazorAutoMapperProfile>(validate: true);
        });

        Configure<GalralinNavigationOptions>(options =>
        {
            // One contributor instance is created here and added to the shared list, where it
            // supplies this module's menu entries.
            options.MenuContributors.Add(new ApiKeyAuthorizationMenuContributor());
        });

        Configure<GalralinRouterOptions>(options =>
        {
            // Adding this assembly lets the router find routable components declared in it, such
            // as this module's pages.
            options.AdditionalAssemblies.Add(typeof(ApiKeyAuthorizationBlazorModule).Assembly);
        });
    }
}
