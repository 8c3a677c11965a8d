using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.FlexGrid;
using C1.Win.FlexGrid.MultiRow;
using Xunit;

public class GridBehaviourTests
{
    static C1FlexGrid NewGrid(int rows, int cols)
    {
        var grid = Controls.Create(() => new C1FlexGrid());
        grid.Rows.Count = rows;
        grid.Cols.Count = cols;
        return grid;
    }

    [Fact]
    public void RowsBelowANodeInsertedDuringAnUpdateKeepTheirIndex()
    {
        var grid = NewGrid(4, 2);
        var last = grid.Rows[3];
        Assert.Equal(3, last.Index);

        grid.BeginUpdate();
        grid.Rows.InsertNode(1, 0);
        Assert.Equal(4, last.Index);
        grid.EndUpdate();
        Assert.Equal(4, last.Index);
    }

    [Fact]
    public void NodeIsNotMovedUnderItsOwnParent()
    {
        var grid = NewGrid(1, 2);
        var parent = grid.Rows.AddNode(0);
        var first = grid.Rows.AddNode(1);
        grid.Rows.AddNode(1);
        grid[2, 1] = "first";
        grid[3, 1] = "second";

        Assert.False(first.Move(NodeMoveEnum.ChildOf, parent));
        Assert.Equal("first", grid[2, 1]);
        Assert.Equal("second", grid[3, 1]);
    }

    [Fact]
    public void RowsWithDatabaseNullsAreSortedByTheNextGroupDescription()
    {
        var grid = NewGrid(6, 3);
        grid.Cols[1].Name = "Category";
        grid.Cols[2].Name = "Name";
        string[] names = { "e", "c", "a", "d", "b" };
        for (int i = 0; i < names.Length; i++)
        {
            grid[i + 1, 1] = DBNull.Value;
            grid[i + 1, 2] = names[i];
        }

        grid.GroupDescriptions = new List<GroupDescription>
        {
            new GroupDescription("Category", ListSortDirection.Ascending, false),
            new GroupDescription("Name", ListSortDirection.Ascending, false),
        };

        Assert.Equal(new[] { "a", "b", "c", "d", "e" }, Enumerable.Range(1, 5).Select(r => grid[r, 2]));
    }

    [Fact]
    public void ListWithANullItemIsSorted()
    {
        var list = new SortableBindingList<string>(new List<string> { "bb", null, "a", "c" });
        var length = TypeDescriptor.GetProperties(typeof(string))["Length"];

        list.ApplySort(new ListSortDescriptionCollection(new[] { new ListSortDescription(length, ListSortDirection.Ascending) }));

        Assert.Equal(new[] { null, "a", "c", "bb" }, list);
    }

    [Fact]
    public void SearchTextWithAColumnTermAndAnOpenQuoteIsAccepted()
    {
        var grid = NewGrid(3, 2);
        grid.Cols[1].Name = "Name";
        grid[1, 1] = "Chai";
        grid[2, 1] = "Chang";

        // As typed, one key before the closing quote.
        grid.ApplySearch("Name:\"", true, true, false);
        grid.ApplySearch("Name:\"Chai\"", true, true, false);
    }

    [Fact]
    public void RecordOverTwoRowsNeedsNoHeaderLayout()
    {
        var table = new DataTable();
        table.Columns.Add("Name");
        table.Columns.Add("City");
        table.Rows.Add("Chai", "Oslo");
        table.Rows.Add("Chang", "Rome");
        var grid = Controls.Create(() => new C1FlexGrid());
        grid.DataSource = table;

        ((IFlexGridMultiRow)grid).DataFields = new IMultiRowFieldInfo[]
        {
            new MultiRowFieldInfo("Name", "Name", 0, 1, 0, 1),
            new MultiRowFieldInfo("City", "City", 1, 1, 1, 1),
        };

        Assert.Equal(grid.Rows.Fixed + 4, grid.Rows.Count);
    }

    [Fact]
    public void RequiredRuleThatAllowsEmptyStringsStillRequiresAValue()
    {
        var rule = new RequiredRule { AllowEmptyStrings = true };
        Assert.Equal(EditorValidationFailedReason.None, rule.Validate(""));
        Assert.Equal(EditorValidationFailedReason.Required, rule.Validate(null));
    }

    [Fact]
    public void MaskedEditorReportsTextThatAlreadyFitsTheMask()
    {
        using (var form = new Form { ClientSize = new Size(300, 200) })
        {
            var grid = NewGrid(3, 2);
            grid.Dock = DockStyle.Fill;
            grid.Cols[1].EditMask = "99-99";
            form.Controls.Add(grid);
            form.Show();
            Application.DoEvents();

            int changes = 0;
            grid.ChangeEdit += (s, e) => changes++;
            Assert.True(grid.StartEditing(1, 1));
            grid.Editor.Text = "12-34";

            Assert.Equal(1, changes);
            Assert.Equal("12-34", grid.Editor.Text);
        }
    }
}
