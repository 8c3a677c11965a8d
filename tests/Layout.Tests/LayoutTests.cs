using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Win.Layout;
using Xunit;

public class LayoutTests
{
    // A layout of the given type on a 640x420 form, holding items "a", "b", "c" (200x100 each).
    static C1DashboardLayout Dashboard(LayoutType type)
    {
        C1DashboardLayout layout;
        // The split layout's container checks its licence: the first of a process reports it, later ones run unlicensed.
        try { layout = new C1DashboardLayout(); }
        catch (LicenseException) { layout = new C1DashboardLayout(); }
        var form = new Form { ClientSize = new Size(640, 420) };
        layout.Dock = DockStyle.Fill;
        form.Controls.Add(layout);
        layout.LayoutType = type;
        foreach (var id in new[] { "a", "b", "c" })
            layout.Items.Add(id, new Control[] { new Label { Text = id } });
        form.CreateControl();
        Application.DoEvents();
        return layout;
    }

    static Point At(C1DashboardLayout layout, string id)
    {
        var c = (Control)layout.Items[id].ItemContainer;
        c.Parent.PerformLayout();
        return c.Location;
    }

    static string[] Order(C1DashboardLayout layout) => layout.Items.Select(i => i.Id).ToArray();

    [Fact]
    public void FlowLaysOutItemsAlongTheFlowDirection()
    {
        var layout = Dashboard(LayoutType.Flow);
        Assert.Equal(At(layout, "a").Y, At(layout, "b").Y);
        Assert.True(At(layout, "b").X > At(layout, "a").X);

        layout.FlowLayoutControl.FlowDirection = FlowDirection.TopDown;
        Assert.Equal(At(layout, "a").X, At(layout, "b").X);
        Assert.True(At(layout, "b").Y > At(layout, "a").Y);
    }

    [Fact]
    public void GridPlacesEachItemInItsOwnCell()
    {
        var layout = Dashboard(LayoutType.Grid);
        var grid = layout.GridLayoutControl;
        var cells = layout.Items.Select(i => grid.GetPositionFromControl((Control)i.ItemContainer)).ToArray();
        Assert.Equal(3, cells.Distinct().Count());
        Assert.All(cells, c => Assert.True(c.Row >= 0 && c.Column >= 0));
    }

    [Fact]
    public void SplitStacksItemsAcrossTheWholeWidth()
    {
        var layout = Dashboard(LayoutType.Split);
        var bounds = layout.Items.Select(i => ((Control)i.ItemContainer).Bounds).ToArray();
        Assert.All(bounds, b => Assert.Equal(layout.SplitLayoutControl.ClientSize.Width, b.Width));
        Assert.True(bounds[0].Bottom <= bounds[1].Top && bounds[1].Bottom <= bounds[2].Top);
    }

    [Fact]
    public void SplitShowsEveryItemAddedInAnotherLayout()
    {
        // The split layout's panels are made while it is not shown; once shown they share its height.
        C1DashboardLayout layout;
        try { layout = new C1DashboardLayout(); }
        catch (LicenseException) { layout = new C1DashboardLayout(); }
        layout.Dock = DockStyle.Fill;
        layout.LayoutType = LayoutType.Flow;
        foreach (var id in new[] { "a", "b", "c", "d" })
            layout.Items.Add(id, new Control[] { new Label { Text = id } });
        using (var form = new Form { ClientSize = new Size(640, 420), ShowInTaskbar = false })
        {
            form.Controls.Add(layout);
            form.Show();
            layout.LayoutType = LayoutType.Split;
            Application.DoEvents();
            var heights = layout.Items.Select(i => ((Control)i.ItemContainer).Height).ToArray();
            Assert.All(heights, h => Assert.True(h > 50, "heights " + string.Join(", ", heights)));
        }
    }

    [Fact]
    public void SwitchingLayoutKeepsTheItems()
    {
        var layout = Dashboard(LayoutType.Flow);
        layout.SetCaption(layout.Items["b"].ItemContainer, "Bee");
        foreach (var type in new[] { LayoutType.Grid, LayoutType.Split, LayoutType.Flow })
        {
            layout.LayoutType = type;
            Assert.Equal(new[] { "a", "b", "c" }, Order(layout));
            Assert.Equal("Bee", layout.GetCaption(layout.Items["b"].ItemContainer));
        }
    }

    [Fact]
    public void MovesAndRemovesItems()
    {
        var layout = Dashboard(LayoutType.Flow);
        layout.Items.MoveAfter("c", layout.Items["a"]);
        Assert.Equal(new[] { "b", "c", "a" }, Order(layout));
        layout.Items.MoveBefore("b", layout.Items["c"]);
        Assert.Equal(new[] { "c", "b", "a" }, Order(layout));
        Assert.True(layout.Items.Remove("b"));
        Assert.Equal(new[] { "c", "a" }, Order(layout));
        // Both exception types are internal.
        Assert.Equal("DuplicateIdException", Assert.ThrowsAny<Exception>(() => layout.Items.Add("a", new Control[0])).GetType().Name);
        Assert.Equal("IdNotFoundException", Assert.ThrowsAny<Exception>(() => layout.Items.MoveAfter("zz", layout.Items["a"])).GetType().Name);
    }

    // A panel moved within its split container lands next to the given item, also when it sat before it.
    [Fact]
    public void SplitMovesAnItemNextToALaterOne()
    {
        var layout = Dashboard(LayoutType.Split);
        Func<string[]> panels = () => layout.SplitLayoutControl.Panels.Select(p => layout.Items.First(i => i.ItemContainer == p).Id).ToArray();
        layout.Items.MoveBefore("c", layout.Items["a"]);
        Assert.Equal(new[] { "b", "a", "c" }, panels());
        layout.Items.MoveAfter("c", layout.Items["b"]);
        Assert.Equal(new[] { "a", "c", "b" }, panels());
    }

    [Fact]
    public void SavedLayoutIsRestored()
    {
        var layout = Dashboard(LayoutType.Flow);
        var saved = new MemoryStream();
        layout.SaveLayout(saved);
        layout.Items.MoveAfter("c", layout.Items["a"]);
        saved.Position = 0;
        layout.LoadLayout(saved);
        Assert.Equal(new[] { "a", "b", "c" }, Order(layout));
        Assert.Equal(new Point(3, 3), At(layout, "a"));
    }

    // Panel sizes saved under a culture with a decimal comma read back under another culture.
    [Fact]
    public void SavedSplitLayoutIsRestoredUnderAnotherCulture()
    {
        var layout = Dashboard(LayoutType.Split);
        var panels = layout.Items.Select(i => (C1.Win.SplitContainer.C1SplitterPanel)i.ItemContainer).ToArray();
        panels[0].SizeRatio = 25.5;
        panels[1].SizeRatio = 30.5;
        var saved = new MemoryStream();
        var culture = CultureInfo.CurrentCulture;
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            layout.SaveLayout(saved);
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            panels[0].SizeRatio = panels[1].SizeRatio = 10;
            saved.Position = 0;
            layout.LoadLayout(saved);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
        Assert.Equal(25.5, panels[0].SizeRatio);
        Assert.Equal(30.5, panels[1].SizeRatio);
    }

    // In a grid that cannot grow, a tile is still resized over the cells below and beside it.
    [Fact]
    public void FixedGridTileIsResizedOverTheNextCells()
    {
        var layout = Dashboard(LayoutType.Flow);
        var table = new TableLayoutPanel { ColumnCount = 3, RowCount = 3, GrowStyle = TableLayoutPanelGrowStyle.FixedSize };
        for (int i = 0; i < 3; i++)
        {
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 33));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33));
        }
        ILayout grid = new GridLayout(table);
        layout.AttachToLayout(grid);
        var tile = (Control)layout.Items.Add("d", new Control[0]).ItemContainer;
        Application.DoEvents();
        var cell = table.GetPositionFromControl(tile);
        int[] rows = table.GetRowHeights(), columns = table.GetColumnWidths();
        var r = grid.GetBounds(tile);
        Assert.True(grid.SetBounds(tile, new Rectangle(r.X, r.Y, columns[cell.Column] + columns[cell.Column + 1] / 2, rows[cell.Row] + rows[cell.Row + 1] / 2), DragType.ResizeBottom | DragType.ResizeRight));
        Assert.Equal(2, table.GetRowSpan(tile));
        Assert.Equal(2, table.GetColumnSpan(tile));
    }

    [Fact]
    public void MaximizeAndRestoreRaiseActions()
    {
        var layout = Dashboard(LayoutType.Grid);
        var actions = new System.Collections.Generic.List<string>();
        layout.ItemContainerAction += (s, e) => actions.Add(e.Action + " " + e.DashboardItem.Id);
        layout.Maximize(layout.Items["b"]);
        Assert.True(layout.Items["b"].IsMaximized);
        layout.Restore();
        Assert.False(layout.Items["b"].IsMaximized);
        Assert.Equal(new[] { "Maximize b", "Restore b" }, actions);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ResizingIsOfferedOnTheTrailingEdgesOnly(bool flow)
    {
        var layout = Dashboard(LayoutType.Flow);
        ILayout custom = flow ? (ILayout)new FlowLayout(new FlowLayoutPanel()) : new GridLayout(new TableLayoutPanel());
        layout.AttachToLayout(custom);
        var item = layout.Items.Add("d", new Control[0]);
        Application.DoEvents();
        var r = custom.GetBounds(item.ItemContainer);
        Assert.Equal(DragType.ResizeBottom | DragType.ResizeRight, custom.CanDrag(item.ItemContainer, new Point(r.Right - 1, r.Bottom - 1)));
        Assert.Equal(DragType.None, custom.CanDrag(item.ItemContainer, new Point(r.Left + 1, r.Top + 1)));
        Assert.Equal(DragType.Drag, custom.CanDrag(item.ItemContainer, new Point(r.Left + r.Width / 2, r.Top + r.Height / 2)));
        if (flow)
        {
            ((FlowLayoutPanel)custom.Container).FlowDirection = FlowDirection.BottomUp;
            Assert.Equal(DragType.ResizeTop | DragType.ResizeRight, custom.CanDrag(item.ItemContainer, new Point(r.Right - 1, r.Top + 1)));
        }
    }
}
