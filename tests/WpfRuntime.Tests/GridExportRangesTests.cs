using BELVIVAN.Grid;
using Xunit;

// The rows and columns the WPF grid's Excel export writes are given as ranges text (read by the ranges'
// converter into an ordered set); the grid itself needs WPF and does not run on Mono.
public class GridExportRangesTests
{
    [Fact]
    public void RangesTextIsReadInOrderWithTouchingRangesJoined()
    {
        var converter = new GridRowColRangesConverter();
        var ranges = (GridRowColRanges)converter.ConvertFrom("7,1-3,4");
        Assert.Equal("1,2,3,4,7", converter.ConvertTo(ranges, typeof(string)));
        Assert.Equal(GridRowColRangesOptions.None, ranges.Options);
    }
}
