/*
 * Blazor page routed at /ApiKeyAuthorization that renders a fixed heading and a localized sample
 * message, built by hand with RenderTreeBuilder.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Ixtetor.Galralin.ApiKeyAuthorization.Localization;

namespace Ixtetor.Galralin.ApiKeyAuthorization.Blazor.Pages.ApiKeyAuthorization;

[Route("/ApiKeyAuthorization")]
public class Index : ComponentBase
{
    [Inject]
    private IStringLocalizer<ApiKeyAuthorizationResource> L { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<h1>ApiKeyAuthorization</h1>\r\n");
        // Sequence numbers 0 to 2 stay fixed per call so renders can be diffed frame by frame.
        builder.OpenElement(1, "p");
        builder.AddContent(2, L["SamplePageMessage"]);
        builder.CloseElement();
    }
}
