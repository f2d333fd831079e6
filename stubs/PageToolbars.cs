// Stand-in for the framework's page toolbar.
using Blazorise;

namespace Ixtetor.Galralin.AspNetCore.Components.Web.Theming.PageToolbars;

public record PageToolbarButton(string Text, Func<Task> Clicked, IconName Icon, string RequiredPolicyName);

public class PageToolbar
{
    public List<PageToolbarButton> Buttons { get; } = [];

    public void AddButton(string text, Func<Task> clicked, IconName icon, string requiredPolicyName = null)
    {
        Buttons.Add(new PageToolbarButton(text, clicked, icon, requiredPolicyName));
    }
}
