using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Ixtetor.Galralin.ApiKeyAuthorization.Localization;

namespace Ixtetor.Galralin.ApiKeyAuthorization.Blazor.Pages.ApiKeyAuthorization;

[Route("/ApiKeyAuthorization")]
public class Index : ComponentBase
{
    [Inject]
    private IStringLocalizer<ApiKeyAuthorizationResource> L { get; set; } = null!;

    /// <summary>
    /// Sequence numbers 0 to 2 must stay constant for each element so the renderer can diff this
    /// tree against the previous render.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.AddMarkupContent(0, "<h1>ApiKeyAuthorization</h1>\r\n");
        __builder.OpenElement(1, "p");
        // The message comes from the module's resource under "SamplePageMessage", so the text
        // follows the current UI culture.
        __builder.AddContent(2, (string)((Microsoft.Extensions.Localization.IStringLocalizer)(L))["SamplePageMessage"]);
        __builder.CloseElement();
    }
}
