using BELVIVAN.Grid;
using Xunit;

// The WPF Gantt view (219) names some of the grid's enum values by second names (VerticalHeader for a column
// header, Both for Enabled zoom, Never for a collapsed options menu). The grid's HTML export names its cells' CSS
// classes by the cell type's ToString, which must still give the first names.
public class GridEnumNamesTests
{
    [Fact]
    public void SecondNamesLeaveTheNamesToStringGives()
    {
        Assert.Equal("ColumnHeader", GridCellType.ColumnHeader.ToString());
        Assert.Equal("Enabled", GridZoomMode.Enabled.ToString());
        Assert.Equal("Collapsed", GridColumnOptionsMenuVisibility.Collapsed.ToString());
    }
}
