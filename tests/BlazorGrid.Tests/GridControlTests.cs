using System;
using System.Collections.Generic;
using Bunit;
using C1.Blazor.Grid;
using Xunit;

// The licence state is per process (its first check fills a shared list): the tests that meet it run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BlazorGrid.Tests
{
    public class GridControlTests
    {
        private class ListAdapter : GridControlAdapter
        {
            private readonly List<string[]> _rows;

            public ListAdapter(List<string[]> rows) => _rows = rows;

            public override int RowsCount => _rows.Count;

            public override int ColumnsCount => 2;

            public override string GetCellText(GridControlRange range) => _rows[range.Row][range.Column];
        }

        // No licence is installed: the grid's own check refuses it before it shows any cell.
        [Fact]
        public void GridIsRefusedWithoutLicence()
        {
            using var ctx = new BunitContext();
            var adapter = new ListAdapter(new List<string[]> { new[] { "Ann", "31" } });
            var e = Assert.Throws<UnauthorizedAccessException>(() => ctx.Render<C1GridControl>(p => p.Add(c => c.Adapter, adapter)));
            Assert.Contains("license key is invalid or missing", e.Message);
        }

        // The range algebra the selection rests on: extending a row selection gives the bounding rows,
        // and cells are clipped to a range by intersection (null when apart).
        [Fact]
        public void RangeUnionAndIntersection()
        {
            var row2 = new GridControlRange(2, 0, 1, 5);
            var rows = row2.Union(new GridControlRange(4, 0, 1, 5));
            Assert.Equal(new GridControlRange(2, 0, 3, 5), rows);
            Assert.True(rows.ContainsRow(3));
            Assert.False(rows.ContainsRow(5));
            Assert.Equal(new GridControlRange(3, 1, 2, 2), rows.Intersection(new GridControlRange(3, 1, 10, 2)));
            Assert.Null(rows.Intersection(new GridControlRange(7, 0, 1, 5)));
        }

        // Taking away rows (or columns) that cover the whole range and reach past its end leaves
        // an empty range, whose rows enumerate to nothing.
        [Fact]
        public void SubtractingCoveringRowsLeavesEmptyRange()
        {
            var range = new GridControlRange(2, 0, 8, 5);
            var rows = range.SubstractRows(new GridControlRange(0, 0, 20, 5));
            Assert.True(rows.IsEmpty);
            Assert.Empty(rows.Rows);
            Assert.True(range.SubstractColumns(new GridControlRange(2, 0, 8, 9)).IsEmpty);
        }

        // A length left at its default is "not set": the cascade goes on to the fallback (a column's
        // default width), and the adapter's row info gives such a row the default height.
        [Fact]
        public void DefaultLengthFallsBack()
        {
            Assert.Equal(new GridLength(80), GridLengthEx.Cascade(() => GridLengthEx.Default, () => new GridLength(80)));
            Assert.Equal(new GridLength(GridControlAdapter.DEFAULT_ROW_HEIGHT), new GridControlAdapter.RowInfo(GridLengthEx.Default, 0, -1, true).Height);
        }
    }
}
