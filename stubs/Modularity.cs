// Stand-in for the framework's modules: AddModule starts each module once, dependencies first.
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;

namespace Ixtetor.Galralin.Modularity;

public class DependsOnAttribute(params Type[] dependedTypes) : Attribute
{
    public Type[] DependedTypes { get; } = dependedTypes;
}

public record ServiceConfigurationContext(IServiceCollection Services);

public abstract class GalralinModule
{
    internal IServiceCollection Services { get; set; }

    public virtual void ConfigureServices(ServiceConfigurationContext context)
    {
    }

    protected void Configure<TOptions>(Action<TOptions> configureOptions) where TOptions : class
    {
        Services.Configure(configureOptions);
    }
}

public static class ModuleServiceCollectionExtensions
{
    public static IServiceCollection AddModule<TModule>(this IServiceCollection services) where TModule : GalralinModule
    {
        var started = new HashSet<Type>();
        void Start(Type type)
        {
            if (!started.Add(type))
            {
                return;
            }

            foreach (var dependency in type.GetCustomAttributes<DependsOnAttribute>().SelectMany(a => a.DependedTypes))
            {
                Start(dependency);
            }

            var module = (GalralinModule)Activator.CreateInstance(type);
            module.Services = services;
            module.ConfigureServices(new ServiceConfigurationContext(services));
        }

        Start(typeof(TModule));
        return services;
    }
}
