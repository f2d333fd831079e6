// Stand-in for the framework's breadcrumb item.
namespace Ixtetor.Galralin.BlazoriseUI;

public record BreadcrumbItem(string Text);
