// Stand-in for the framework's helper extensions.
namespace Ixtetor.Galralin;

public static class GalralinExtensions
{
    public static string JoinAsString(this IEnumerable<string> source, string separator) => string.Join(separator, source);

    public static string EnsureEndsWith(this string text, char c) => text.EndsWith(c) ? text : text + c;

    public static void AddIfNotContains<T>(this ICollection<T> source, T item)
    {
        if (!source.Contains(item))
        {
            source.Add(item);
        }
    }
}
