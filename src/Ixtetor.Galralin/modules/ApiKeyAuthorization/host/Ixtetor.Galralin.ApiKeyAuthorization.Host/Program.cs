/*
 * Builds and runs a web host for the module. It registers the host module and its dependencies,
 * interactive server Razor components and one authentication scheme, the StandInSignInHandler. It
 * then maps static assets, controllers and the App component, and adds the page assemblies that
 * modules listed in GalralinRouterOptions so that their routes are found.
 */
using Ixtetor.Galralin.ApiKeyAuthorization;
using Ixtetor.Galralin.ApiKeyAuthorization.Blazor;
using Ixtetor.Galralin.ApiKeyAuthorization.Host.Components;
using Ixtetor.Galralin.AspNetCore.Components.Web.Theming.Routing;
using Ixtetor.Galralin.Authentication;
using Ixtetor.Galralin.Modularity;
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.Options;

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseStaticWebAssets();
builder.Services.AddModule<ApiKeyAuthorizationHostModule>();
builder.Services.AddRazorComponents().AddInteractiveServerComponents();
builder.Services.AddCascadingAuthenticationState();
builder.Services.AddAuthentication(StandInSignInHandler.SchemeName)
    .AddScheme<AuthenticationSchemeOptions, StandInSignInHandler>(StandInSignInHandler.SchemeName, null);

var app = builder.Build();
// Resolved from the built provider, so it holds the assemblies that the modules' option setup
// added.
var moduleAssemblies = app.Services.GetRequiredService<IOptions<GalralinRouterOptions>>().Value.AdditionalAssemblies;
app.UseAntiforgery();
app.MapStaticAssets();
app.MapControllers();
app.MapRazorComponents<App>()
    .AddInteractiveServerRenderMode()
    .AddAdditionalAssemblies([.. moduleAssemblies]);
app.Run();

[DependsOn(typeof(ApiKeyAuthorizationBlazorModule), typeof(ApiKeyAuthorizationApplicationModule))]
public class ApiKeyAuthorizationHostModule : GalralinModule;
