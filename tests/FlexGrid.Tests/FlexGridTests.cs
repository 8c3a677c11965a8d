using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.FlexGrid;
using Xunit;

public class FlexGridTests
{
    // Routes a left click through the grid's own mouse handling.
    class ClickableGrid : C1FlexGrid
    {
        public void Click(Point p)
        {
            var e = new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0);
            OnMouseDown(e);
            OnMouseUp(e);
        }

        // A second press at the point, then the double-click (read at the mouse position), with the
        // left button held in the state Mono keeps from the X server's events.
        public void DoubleClick(Point p)
        {
            Click(p);
            Cursor.Position = PointToScreen(p);
            var held = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11").GetField("MouseState", BindingFlags.Static | BindingFlags.NonPublic);
            held.SetValue(null, MouseButtons.Left);
            OnMouseDown(new MouseEventArgs(MouseButtons.Left, 2, p.X, p.Y, 0));
            OnDoubleClick(EventArgs.Empty);
            held.SetValue(null, MouseButtons.None);
        }

        public void Type(char key) => OnKeyPress(new KeyPressEventArgs(key));
    }

    static DataTable Products()
    {
        var table = new DataTable();
        table.Columns.Add("Name", typeof(string));
        table.Columns.Add("Price", typeof(decimal));
        table.Rows.Add("Chai", 18m);
        table.Rows.Add("Chang", 19m);
        table.Rows.Add("Aniseed Syrup", 10m);
        return table;
    }

    static ClickableGrid Grid(DataTable table, Form form)
    {
        var grid = Controls.Create(() => new ClickableGrid());
        grid.Dock = DockStyle.Fill;
        form.Controls.Add(grid);
        grid.DataSource = table;
        form.Show();
        Application.DoEvents();
        return grid;
    }

    static string[] Column(C1FlexGrid grid, string name) =>
        Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed).Select(r => grid[r, name]?.ToString()).ToArray();

    [Fact]
    public void BindsToDataTable()
    {
        using (var form = new Form { ClientSize = new Size(300, 200) })
        {
            var table = Products();
            var grid = Grid(table, form);
            Assert.Equal(new[] { "Chai", "Chang", "Aniseed Syrup" }, Column(grid, "Name"));

            // Rows added to the table show in the grid.
            table.Rows.Add("Ikura", 31m);
            Assert.Equal("Ikura", Column(grid, "Name").Last());
        }
    }

    [Fact]
    public void SortsColumn()
    {
        using (var form = new Form { ClientSize = new Size(300, 200) })
        {
            var grid = Grid(Products(), form);
            grid.Sort(SortFlags.Descending, grid.Cols["Price"].Index);
            Assert.Equal(new[] { "19", "18", "10" }, Column(grid, "Price"));

            // A click on the header sorts ascending, a second click descending.
            Rectangle rc = grid.GetCellRect(0, grid.Cols["Name"].Index, false);
            var center = new Point(rc.X + rc.Width / 2, rc.Y + rc.Height / 2);
            Assert.Equal(HitTestTypeEnum.ColumnHeader, grid.HitTest(center).Type);
            grid.Click(center);
            Assert.Equal(new[] { "Aniseed Syrup", "Chai", "Chang" }, Column(grid, "Name"));
            grid.Click(center);
            Assert.Equal(new[] { "Chang", "Chai", "Aniseed Syrup" }, Column(grid, "Name"));
        }
    }

    [Fact]
    public void EditsCellIntoDataTable()
    {
        using (var form = new Form { ClientSize = new Size(300, 200) })
        {
            var table = Products();
            var grid = Grid(table, form);
            int row = grid.Rows.Fixed + 1, col = grid.Cols["Price"].Index;
            Assert.True(grid.StartEditing(row, col));
            grid.Editor.Text = "21.5";
            Assert.True(grid.FinishEditing());
            Assert.Equal(21.5m, table.Rows[1]["Price"]);

            // A value the column can't hold is refused: the editor stays open and, once the edit
            // is cancelled, the table keeps its value.
            grid.StartEditing(row, col);
            grid.Editor.Text = "cheap";
            Assert.False(grid.FinishEditing());
            Assert.True(grid.Editor != null);
            grid.FinishEditing(true);
            Assert.Equal(21.5m, table.Rows[1]["Price"]);
        }
    }

    [Fact]
    public void KeyThatStartsAnEditLandsInTheEditor()
    {
        using (var form = new Form { ClientSize = new Size(300, 200) })
        {
            var grid = Grid(Products(), form);
            grid.Focus();
            grid.Select(grid.Rows.Fixed, grid.Cols["Name"].Index);
            foreach (char key in "Zebra")
            {
                grid.Type(key);
                Application.DoEvents();
            }
            Assert.Equal("Zebra", grid.Editor.Text);
        }
    }

    [Fact]
    public void GroupRowsCollapseAtTheirButtonAndAreNotEditedOnDoubleClick()
    {
        using (var form = new Form { ClientSize = new Size(300, 200) })
        {
            var table = Products();
            table.Columns.Add("Category", typeof(string));
            foreach (DataRow r in table.Rows)
                r["Category"] = "Beverages";
            var grid = Grid(table, form);
            grid.GroupDescriptions = new List<GroupDescription> { new GroupDescription("Category") };
            int group = grid.Rows.Fixed;
            Assert.True(grid.Rows[group].IsNode);

            // A click on the outline button collapses the group, a second one expands it.
            Rectangle button = grid.Tree.GetSymbolRect(grid.GetCellRect(group, grid.Tree.Column, false), 0, false);
            var center = new Point(button.X + button.Width / 2, button.Y + button.Height / 2);
            Assert.Equal(HitTestTypeEnum.OutlineTree, grid.HitTest(center).Type);
            grid.Click(center);
            Assert.True(grid.Rows[group].Node.Collapsed);
            Assert.False(grid.Rows[group + 1].IsVisible);
            grid.Click(center);
            Assert.False(grid.Rows[group].Node.Collapsed);

            // A double-click on the group's caption opens no editor.
            Rectangle caption = grid.GetCellRect(group, grid.Cols["Price"].Index, false);
            grid.DoubleClick(new Point(caption.X + caption.Width / 2, caption.Y + caption.Height / 2));
            Assert.Null(grid.Editor);
        }
    }

    [Fact]
    public void PopUpEditorLeavesTheCellButtonUncovered()
    {
        using (var form = new Form { ClientSize = new Size(300, 200) })
        {
            var grid = Grid(Products(), form);
            int row = grid.Rows.Fixed, col = grid.Cols["Name"].Index;
            grid.Cols[col].ComboList = "|...";
            Assert.True(grid.StartEditing(row, col));
            // The button at the cell's right end stays clear of the editor.
            Rectangle cell = grid.GetCellRect(row, col);
            Assert.False(grid.Editor.Bounds.Contains(cell.Right - 4, cell.Y + cell.Height / 2));
        }
    }

    // A grid not bound to data, with a row header column, two columns and three rows.
    static ClickableGrid Unbound(Form form)
    {
        var grid = Controls.Create(() => new ClickableGrid());
        grid.Dock = DockStyle.Fill;
        form.Controls.Add(grid);
        grid.Cols.Count = 3;
        grid.Rows.Count = 4;
        form.Show();
        Application.DoEvents();
        return grid;
    }

    [Fact]
    public void NodeRowSpansTheEmptyCellsBesideIt()
    {
        using (var form = new Form { ClientSize = new Size(300, 200) })
        {
            var grid = Unbound(form);
            grid.Cols.Count = 5;
            grid.AllowMerging = AllowMergingEnum.Nodes;
            grid.Rows[1].IsNode = true;
            grid[1, 1] = "A";
            grid[2, 1] = "B";
            grid[2, 3] = "C";
            CellRange node = grid.GetMergedRange(1, 1);
            Assert.Equal(1, node.LeftCol);
            Assert.Equal(4, node.RightCol);
            // Data rows are not merged.
            Assert.Equal(1, grid.GetMergedRange(2, 1).RightCol);
        }
    }

    [Fact]
    public void SortDefinitionSkipsAColumnThatIsGone()
    {
        using (var form = new Form { ClientSize = new Size(300, 200) })
        {
            var grid = Grid(Products(), form);
            grid.SortDefinition = "<ColumnsSort><ColumnSort ColumnIndex=\"5\" Sort=\"Ascending\" />"
                + "<ColumnSort ColumnIndex=\"1\" ColumnName=\"Price\" Sort=\"Descending\" /></ColumnsSort>";
            Assert.Equal(new[] { "19", "18", "10" }, Column(grid, "Price"));
        }
    }

    [Fact]
    public void GroupsAfterAGroupOnAPropertyThatIsNotThere()
    {
        using (var form = new Form { ClientSize = new Size(300, 200) })
        {
            var table = Products();
            table.Columns.Add("Category", typeof(string));
            foreach (DataRow r in table.Rows)
                r["Category"] = "Beverages";
            var grid = Grid(table, form);
            Assert.Throws<ArgumentException>(() => grid.GroupDescriptions = new List<GroupDescription> { new GroupDescription("Supplier") });
            grid.GroupDescriptions = new List<GroupDescription> { new GroupDescription("Category") };
            Assert.True(grid.Rows[grid.Rows.Fixed].IsNode);
        }
    }

    [Fact]
    public void AccessibleCellsOfRemovedColumnsAnswerQuietly()
    {
        using (var form = new Form { ClientSize = new Size(300, 200) })
        {
            var grid = Unbound(form);
            AccessibleObject cell = grid.AccessibilityObject.GetChild(1).GetChild(2);
            AccessibleObject header = grid.AccessibilityObject.GetChild(0).GetChild(2);
            grid.Cols.Count = 2;
            Assert.Null(cell.DefaultAction);
            Assert.Null(header.DefaultAction);
            header.DoDefaultAction();
            header.Select(AccessibleSelection.TakeSelection);
        }
    }

    [Fact]
    public void AccessibleRowHeaderSelectsItsRow()
    {
        using (var form = new Form { ClientSize = new Size(300, 200) })
        {
            var grid = Unbound(form);
            AccessibleObject header = grid.AccessibilityObject.GetChild(2).GetChild(0);
            Assert.Equal(AccessibleRole.RowHeader, header.Role);
            header.DoDefaultAction();
            Assert.True(grid.Rows[2].Selected);
        }
    }

    class Product
    {
        public string Name { get; set; }
    }

    [Fact]
    public void ClearsTheSortOfAListThatCannotSort()
    {
        using (var form = new Form { ClientSize = new Size(300, 200) })
        {
            var grid = Controls.Create(() => new ClickableGrid());
            form.Controls.Add(grid);
            grid.DataSource = new List<Product> { new Product { Name = "Chai" }, new Product { Name = "Chang" } };
            form.Show();
            Application.DoEvents();
            var errors = new List<Exception>();
            grid.GridError += (s, e) => errors.Add(e.Exception);
            grid.SortDefinition = "";
            Assert.Empty(errors);
        }
    }

    [Fact]
    public void GlyphSetAfterItWasDrawnShows()
    {
        using (var form = new Form { ClientSize = new Size(300, 200) })
        {
            var grid = Unbound(form);
            CellStyle style = grid.Styles.Normal;
            grid.Glyphs.GetIconImage(GlyphEnum.Checked, style);
            grid.Glyphs[GlyphEnum.Checked] = new C1.Framework.C1BitmapIcon("mine", new Size(30, 30), Color.Empty, new Bitmap(30, 30));
            Assert.Equal(new Size(30, 30), grid.Glyphs.GetIconImage(GlyphEnum.Checked, style).Size);
            // Without a style there is no image, for a drawn glyph as for any other.
            Assert.Null(grid.Glyphs.GetIconImage(GlyphEnum.Checked, null));
        }
    }

    [Fact]
    public void AutoSearchSkipsHiddenRowsWhenItWraps()
    {
        using (var form = new Form { ClientSize = new Size(300, 200) })
        {
            var grid = Grid(Products(), form);
            grid.AutoSearch = AutoSearchEnum.FromCursor;
            grid.Rows[grid.Rows.Fixed].Visible = false;     // Chai
            grid.Focus();
            grid.Select(grid.Rows.Fixed + 2, grid.Cols["Name"].Index);
            grid.Type('C');
            Assert.Equal(grid.Rows.Fixed + 1, grid.Row);    // Chang
        }
    }

    [Fact]
    public void StandardDeviationOfLargeOrRepeatedValues()
    {
        using (var form = new Form { ClientSize = new Size(300, 200) })
        {
            var grid = Unbound(form);
            // The mean's square lies past the decimal range.
            grid[1, 1] = 1e15;
            grid[2, 1] = 3e15;
            Assert.Equal(1e15, grid.Aggregate(AggregateEnum.StdPop, 1, 1, 2, 1, AggregateFlags.None));

            // Equal values without a short decimal form have no spread.
            for (int r = 1; r < 4; r++)
                grid[r, 2] = 2.0 / 3;
            Assert.Equal(0, grid.Aggregate(AggregateEnum.StdPop, 1, 2, 3, 2, AggregateFlags.None));
            Assert.Equal(0, grid.Aggregate(AggregateEnum.Std, 1, 2, 3, 2, AggregateFlags.None));
        }
    }
}
