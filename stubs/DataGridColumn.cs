// Stand-in for Blazorise's DataGrid column and read request.
using Microsoft.AspNetCore.Components;

namespace Blazorise.DataGrid;

/// <summary>
/// Holds only Page and Columns here, while Blazorise's read arguments also carry PageSize.
/// </summary>
public record DataGridReadDataEventArgs<TItem>(int Page, IEnumerable<DataGridColumn<TItem>> Columns);

public class DataGridColumn<TItem> : ComponentBase
{
    [CascadingParameter]
    public DataGrid<TItem> Grid { get; set; }

    [Parameter]
    public string Field { get; set; }

    [Parameter]
    public string Caption { get; set; }

    [Parameter]
    public RenderFragment<TItem> DisplayTemplate { get; set; }

    public SortDirection SortDirection { get; set; }

    protected override void OnInitialized() => Grid.Columns.Add(this);

    internal object GetValue(TItem item) => typeof(TItem).GetProperty(Field).GetValue(item);
}
