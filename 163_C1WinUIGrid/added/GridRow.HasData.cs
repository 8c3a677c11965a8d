// Written for the build: the test FlexGrid's row removal (FlexGrid.Editing.cs) makes of a row, in no file.
namespace C1.WinUI.Grid
{
    public partial class GridRow
    {
        /// <summary>
        /// Whether the row shows a data item (a bound row), not a group, new-row, details or load-more row.
        /// </summary>
        internal bool HasData => this is GridBoundRow;
    }
}
