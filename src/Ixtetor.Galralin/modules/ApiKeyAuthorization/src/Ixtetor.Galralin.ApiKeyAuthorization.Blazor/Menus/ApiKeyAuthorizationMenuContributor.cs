/*
 * Adds the API key module's menu entries: a sample-page link on the main menu only, then on every
 * configured menu a localized module folder with a permission-bound My API Keys link nested under
 * it.
 */
using System.Threading.Tasks;
using Ixtetor.Galralin.UI.Navigation;
using Ixtetor.Galralin.ApiKeyAuthorization.Localization;
using Ixtetor.Galralin.ApiKeyAuthorization.Permissions;

namespace Ixtetor.Galralin.ApiKeyAuthorization.Blazor.Menus;

public class ApiKeyAuthorizationMenuContributor : IMenuContributor
{
    public async Task ConfigureMenuAsync(MenuConfigurationContext context)
    {
        // The steps after this block run whatever the menu's name is.
        if (context.Menu.Name == StandardMenus.Main)
        {
            await ConfigureMainMenuAsync(context).ConfigureAwait(false);
        }

        var apiKeyAuthorization = AddModuleMenuItem(context);
        AddMenuItemMyApiKeys(context, apiKeyAuthorization);
    }

    private static async Task ConfigureMainMenuAsync(MenuConfigurationContext context)
    {
        context.Menu.AddItem(new ApplicationMenuItem(ApiKeyAuthorizationMenus.Prefix, displayName: "Sample Page", "/ApiKeyAuthorization", icon: "fa fa-globe"));

        // Awaiting a completed task returns at once; no real asynchronous work happens.
        await Task.CompletedTask.ConfigureAwait(false);
    }

    private static ApplicationMenuItem AddModuleMenuItem(MenuConfigurationContext context)
    {
        var apiKeyAuthorization = new ApplicationMenuItem(ApiKeyAuthorizationMenus.Prefix, context.GetLocalizer<ApiKeyAuthorizationResource>()["Menu:ApiKeyAuthorization"], icon: "fa fa-folder");
        // The new item is returned whether or not it was added, so the child goes onto this
        // object.
        context.Menu.Items.AddIfNotContains(apiKeyAuthorization);
        return apiKeyAuthorization;
    }

    private static void AddMenuItemMyApiKeys(MenuConfigurationContext context, ApplicationMenuItem parentMenu)
    {
        // The link carries the MyApiKeys default permission name as its requirement.
        parentMenu.AddItem(new ApplicationMenuItem(ApiKeyAuthorizationMenus.MyApiKeys, context.GetLocalizer<ApiKeyAuthorizationResource>()["Menu:MyApiKeys"], url: "/ApiKeyAuthorization/MyApiKeys", icon: "fa fa-file-alt", requiredPermissionName: ApiKeyAuthorizationPermissions.MyApiKeys.Default));
    }
}
