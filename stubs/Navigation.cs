// Stand-in for the framework's menus, leaving out items whose permission is not granted.
using Ixtetor.Galralin.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;

namespace Ixtetor.Galralin.UI.Navigation;

public static class StandardMenus
{
    public const string Main = "Main";
}

public interface IMenuContributor
{
    Task ConfigureMenuAsync(MenuConfigurationContext context);
}

public class GalralinNavigationOptions
{
    public List<IMenuContributor> MenuContributors { get; } = [];
}

public class ApplicationMenu(string name)
{
    public string Name { get; } = name;
    public List<ApplicationMenuItem> Items { get; } = [];

    public void AddItem(ApplicationMenuItem item) => Items.Add(item);
}

public class ApplicationMenuItem(string name, string displayName, string url = null, string icon = null, string requiredPermissionName = null)
    : ApplicationMenu(name)
{
    public string DisplayName { get; } = displayName;
    public string Url { get; } = url;
    public string Icon { get; } = icon;
    public string RequiredPermissionName { get; } = requiredPermissionName;
}

public class MenuConfigurationContext(ApplicationMenu menu, IServiceProvider serviceProvider)
{
    public ApplicationMenu Menu { get; } = menu;

    public IStringLocalizer GetLocalizer<TResource>() => serviceProvider.GetRequiredService<IStringLocalizer<TResource>>();
}

public class MenuManager(IOptions<GalralinNavigationOptions> options, IServiceProvider serviceProvider, GalralinAuthorizationService authorizationService)
{
    public async Task<ApplicationMenu> GetAsync(string name)
    {
        var menu = new ApplicationMenu(name);
        foreach (var contributor in options.Value.MenuContributors)
        {
            await contributor.ConfigureMenuAsync(new MenuConfigurationContext(menu, serviceProvider));
        }

        await RemoveDeniedAsync(menu.Items);
        return menu;
    }

    private async Task RemoveDeniedAsync(List<ApplicationMenuItem> items)
    {
        foreach (var item in items.ToList())
        {
            if (item.RequiredPermissionName != null && !await authorizationService.IsGrantedAsync(item.RequiredPermissionName))
            {
                items.Remove(item);
            }
            else
            {
                await RemoveDeniedAsync(item.Items);
            }
        }
    }
}
