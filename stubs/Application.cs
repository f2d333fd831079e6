// Stand-in for the framework's application DTOs.
namespace Ixtetor.Galralin.Application.Dtos;

public class LimitedResultRequestDto
{
    public const int DefaultMaxResultCount = 10;

    public int MaxResultCount { get; set; } = DefaultMaxResultCount;
}

public class PagedAndSortedResultRequestDto : LimitedResultRequestDto
{
    public int SkipCount { get; set; }

    public string Sorting { get; set; }
}

public class PagedResultDto<T>(long totalCount, IReadOnlyList<T> items)
{
    public long TotalCount { get; } = totalCount;

    public IReadOnlyList<T> Items { get; } = items;
}
