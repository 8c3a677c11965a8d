using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.TrueDBGrid;
using Xunit;

/// <summary>Splits: dragging the split box (above the vertical scroll bar) down splits the grid into two.</summary>
public class SplitTests : IDisposable
{
    readonly Form _form = new Form { Width = 500, Height = 300 };
    readonly ClickableGrid _grid;

    public SplitTests()
    {
        var orders = new DataTable("Orders");
        orders.Columns.Add("OrderID", typeof(int));
        orders.Columns.Add("Customer", typeof(string));
        for (int i = 0; i < 40; i++)
            orders.Rows.Add(i, "Customer " + i);
        try { _grid = new ClickableGrid(); }
        catch (LicenseException) { _grid = new ClickableGrid(); }
        _grid.Dock = DockStyle.Fill;
        _form.Controls.Add(_grid);
        _grid.AllowVerticalSplit = true;
        _grid.DataSource = orders;
        _form.Show();
        Application.DoEvents();
    }

    public void Dispose() { _form.Dispose(); }

    [Fact]
    public void SplitBoxDraggedDownMakesTwoSplitsOverTheSameRows()
    {
        int x = _grid.ClientSize.Width - _grid.Splits[0].VScrollBar.Width / 2;
        _grid.Drag(new Point(x, 2), new Point(x, 120));
        Application.DoEvents();

        Assert.Equal(2, _grid.Splits.Count);
        Assert.Equal(2, _grid.Splits.RowCount);
        Assert.Equal(40, _grid.Splits[1].Rows.Count);
        Assert.True(_grid.Splits[0].GetCellBounds(0, 0).Bottom <= _grid.Splits[1].GetCellBounds(0, 0).Top);
    }

    [Fact]
    public void GridWithTheFilterBarSplitsAndPaintsBothFilterBars()
    {
        _grid.FilterBar = true;
        Application.DoEvents();
        int x = _grid.ClientSize.Width - _grid.Splits[0].VScrollBar.Width / 2;
        _grid.Drag(new Point(x, 2), new Point(x, 120));
        Application.DoEvents();

        Assert.Equal(2, _grid.Splits.Count);
        using (var image = new Bitmap(_grid.Width, _grid.Height))
            _grid.DrawToBitmap(image, new Rectangle(Point.Empty, _grid.Size));
    }
}
