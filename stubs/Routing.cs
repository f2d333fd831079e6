// Stand-in for the framework's router options.
using System.Reflection;

namespace Ixtetor.Galralin.AspNetCore.Components.Web.Theming.Routing;

public class GalralinRouterOptions
{
    public List<Assembly> AdditionalAssemblies { get; } = [];
}
