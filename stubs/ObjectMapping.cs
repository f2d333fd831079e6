// Stand-in for the framework's object mapping abstraction.
namespace Ixtetor.Galralin.ObjectMapping;

public interface IObjectMapper
{
    TDestination Map<TSource, TDestination>(TSource source);
}
