using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.TrueDBGrid;
using C1.Win.TrueDBGrid.BaseGrid;
using Xunit;

/// <summary>The group-by view: a column header dragged to the grouping area groups the rows by it.</summary>
public class GroupByTests : IDisposable
{
    readonly Form _form = new Form { Width = 500, Height = 300 };
    readonly ClickableGrid _grid;

    public GroupByTests()
    {
        var orders = new DataTable("Orders");
        orders.Columns.Add("OrderID", typeof(int));
        orders.Columns.Add("Customer", typeof(string));
        orders.Rows.Add(1, "Alice");
        orders.Rows.Add(2, "Bob");
        orders.Rows.Add(3, "Alice");
        orders.Rows.Add(4, "Bob");
        try { _grid = new ClickableGrid(); }
        catch (LicenseException) { _grid = new ClickableGrid(); }
        _grid.Dock = DockStyle.Fill;
        _form.Controls.Add(_grid);
        _grid.DataView = DataViewEnum.GroupBy;
        _grid.DataSource = orders;
        _form.Show();
        Application.DoEvents();
    }

    public void Dispose() { _form.Dispose(); }

    int VisibleRows()
    {
        int n = 0;
        foreach (ViewRow r in _grid.Splits[0].Rows)
            if (r.Visible)
                n++;
        return n;
    }

    [Fact]
    public void HeaderDraggedToGroupAreaGroupsRowsThatExpandAndCollapse()
    {
        Rectangle cell = _grid.Splits[0].GetCellBounds(0, 1);
        _grid.Drag(new Point(cell.X + 10, cell.Y - 8), new Point(cell.X + 10, 8));
        Application.DoEvents();

        Assert.Same(_grid.Columns["Customer"], _grid.GroupedColumns[0]);
        Assert.Equal(2, _grid.Splits[0].Rows.Count);
        Assert.Equal(RowTypeEnum.CollapsedGroupRow, _grid.Splits[0].Rows[0].RowType);

        _grid.Splits[0].ExpandGroupRow(0, false);
        Assert.Equal(4, VisibleRows());
        _grid.Splits[0].CollapseGroupRow(0);
        Assert.Equal(2, VisibleRows());
    }

    [Fact]
    public void DateSpanGroupsDatesMonthsBackAsOlder()
    {
        var orders = new DataTable("Orders");
        orders.Columns.Add("OrderID", typeof(int));
        orders.Columns.Add("Placed", typeof(DateTime));
        orders.Rows.Add(1, DateTime.Today.AddMonths(-6));
        _grid.DataSource = orders;
        _grid.Columns["Placed"].GroupInfo.Interval = GroupIntervalEnum.DateSpan;
        Application.DoEvents();
        Rectangle cell = _grid.Splits[0].GetCellBounds(0, 1);
        _grid.Drag(new Point(cell.X + 10, cell.Y - 8), new Point(cell.X + 10, 8));
        Application.DoEvents();

        Assert.Same(_grid.Columns["Placed"], _grid.GroupedColumns[0]);
        Assert.Equal("Older", ((GroupRow)_grid.Splits[0].Rows[0]).GroupedText);
    }
}
