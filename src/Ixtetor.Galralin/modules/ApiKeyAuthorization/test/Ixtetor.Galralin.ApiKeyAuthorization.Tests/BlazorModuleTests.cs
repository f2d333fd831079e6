/*
 * Tests the Blazor module on its own. Starting it must register its page assembly, exactly one
 * menu contributor and a working mapping to the update DTO. The main menu must gain the My Api
 * Keys item only with the Default permission, and the sample page must render. Menus are read
 * through MenuManager in bUnit contexts set up by ModuleTestContext.
 */
using Bunit;
using Ixtetor.Galralin.ApiKeyAuthorization.Blazor;
using Ixtetor.Galralin.ApiKeyAuthorization.Blazor.Menus;
using Ixtetor.Galralin.ApiKeyAuthorization.MyApiKeys;
using Ixtetor.Galralin.ApiKeyAuthorization.Permissions;
using Ixtetor.Galralin.AspNetCore.Components.Web.Theming.Routing;
using Ixtetor.Galralin.Modularity;
using Ixtetor.Galralin.ObjectMapping;
using Ixtetor.Galralin.UI.Navigation;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Xunit;
using SamplePage = Ixtetor.Galralin.ApiKeyAuthorization.Blazor.Pages.ApiKeyAuthorization.Index;

namespace Ixtetor.Galralin.ApiKeyAuthorization.Tests;

public class BlazorModuleTests
{
    [Fact]
    public void Starting_the_module_adds_its_pages_menu_and_mapping()
    {
        var services = new ServiceCollection().AddModule<ApiKeyAuthorizationBlazorModule>().BuildServiceProvider();

        Assert.Contains(typeof(ApiKeyAuthorizationBlazorModule).Assembly, services.GetRequiredService<IOptions<GalralinRouterOptions>>().Value.AdditionalAssemblies);
        Assert.IsType<ApiKeyAuthorizationMenuContributor>(Assert.Single(services.GetRequiredService<IOptions<GalralinNavigationOptions>>().Value.MenuContributors));
        var myApiKey = new MyApiKeyDto { Name = "Reader", Active = true, ExpireAt = DateTime.Today, Key = "secret" };
        // Goes through IObjectMapper, so this fails if the module registered no usable map from
        // MyApiKeyDto to MyApiKeyUpdateDto.
        var updateDto = services.GetRequiredService<IObjectMapper>().Map<MyApiKeyDto, MyApiKeyUpdateDto>(myApiKey);
        Assert.Equal(("Reader", true, DateTime.Today, "secret"), (updateDto.Name, updateDto.Active, updateDto.ExpireAt, updateDto.Key));
    }

    [Fact]
    public async Task Main_menu_shows_my_api_keys_only_to_a_user_granted_it()
    {
        // Each entry is a display name and a URL; the group item has no URL, which leaves the
        // trailing space.
        string[] menu = ["Sample Page /ApiKeyAuthorization", "API key authorization "];
        // Create alone does not show the item, because it needs the Default permission.
        Assert.Equal(menu, await MainMenuAsync(ApiKeyAuthorizationPermissions.MyApiKeys.Create));
        Assert.Equal(menu.Append("My Api Keys /ApiKeyAuthorization/MyApiKeys"), await MainMenuAsync(ApiKeyAuthorizationPermissions.MyApiKeys.Default));
    }

    [Fact]
    public void Sample_page_shows_its_heading_and_message()
    {
        using var context = ModuleTestContext.Start(new BunitContext());
        var page = context.Render<SamplePage>();
        Assert.Equal("ApiKeyAuthorization", page.Find("h1").TextContent);
        Assert.Equal("A sample page for the ApiKeyAuthorization module", page.Find("p").TextContent);
    }

    /// <summary>
    /// Flattens the main menu one level deep, each top item followed by its children, into
    /// "DisplayName Url" strings.
    /// </summary>
    private static async Task<string[]> MainMenuAsync(params string[] grantedPolicies)
    {
        using var context = ModuleTestContext.Start(new BunitContext(), grantedPolicies);
        var menu = await context.Services.GetRequiredService<MenuManager>().GetAsync(StandardMenus.Main);
        return menu.Items.SelectMany(item => item.Items.Prepend(item)).Select(item => $"{item.DisplayName} {item.Url}").ToArray();
    }
}
