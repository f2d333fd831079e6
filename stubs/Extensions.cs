// Stand-in for the framework's helper extensions.
namespace Ixtetor.Galralin;

public static class GalralinExtensions
{
    public static string JoinAsString(this IEnumerable<string> source, string separator) => string.Join(separator, source);

    public static string EnsureEndsWith(this string text, char c) => text.EndsWith(c) ? text : text + c;

    public static bool AddIfNotContains<T>(this ICollection<T> source, T item)
    {
        var add = !source.Contains(item);
        if (add)
        {
            source.Add(item);
        }

        return add;
    }
}
