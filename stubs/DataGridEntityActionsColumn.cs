// Stand-in for the framework's row actions column.
using Blazorise.DataGrid;

namespace Ixtetor.Galralin.BlazoriseUI.Components;

public class DataGridEntityActionsColumn<TItem> : DataGridColumn<TItem>;
