using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using C1.Win.TreeView;
using Xunit;

public class TreeViewTests
{
    static C1TreeView Tree()
    {
        var tree = Controls.Create(() => new C1TreeView());
        foreach (var name in new[] { "A", "B" })
        {
            var node = new C1TreeNode(name);
            tree.Nodes.Add(node);
            node.Nodes.Add(new C1TreeNode(name + "1"));
            node.Nodes.Add(new C1TreeNode(name + "2"));
        }
        return tree;
    }

    [Fact]
    public void FillsNodesAndChildNodes()
    {
        var tree = Tree();
        Assert.Equal(new object[] { "A", "B" }, tree.Nodes.Select(n => n.GetValue()).ToArray());
        Assert.Equal(new object[] { "B1", "B2" }, tree.Nodes[1].Nodes.Select(n => n.GetValue()).ToArray());
        Assert.Equal(1, tree.Nodes[1].Nodes[0].Level);
        Assert.True(tree.Nodes[0].HasChildren);
    }

    [Fact]
    public void ExpandsAndCollapsesNodes()
    {
        var tree = Tree();
        var expanded = new List<object>();
        tree.Expanded += (s, e) => expanded.Add(e.Node.GetValue());
        tree.Nodes[0].Expand();
        Assert.True(tree.Nodes[0].Expanded);
        Assert.False(tree.Nodes[1].Expanded);
        Assert.Equal(new object[] { "A" }, expanded.ToArray());

        tree.Nodes[0].Collapse();
        Assert.False(tree.Nodes[0].Expanded);

        tree.ExpandAll();
        Assert.True(tree.Nodes.All(n => n.Expanded));
    }

    [Fact]
    public void SelectsOneNodeAtATime()
    {
        var tree = Tree();
        int changed = 0;
        tree.SelectionChanged += (s, e) => changed++;
        tree.Nodes[0].Nodes[1].Selected = true;
        Assert.Equal(new object[] { "A2" }, tree.SelectedNodes.Select(n => n.GetValue()).ToArray());

        // Single selection: selecting another node deselects the first.
        tree.Nodes[1].Selected = true;
        Assert.Equal(new object[] { "B" }, tree.SelectedNodes.Select(n => n.GetValue()).ToArray());
        Assert.False(tree.Nodes[0].Nodes[1].Selected);
        Assert.True(changed >= 2);
    }

    // Routes a left click through the control's own mouse handling.
    class ClickableTree : C1TreeView
    {
        public void Click(Point p)
        {
            var e = new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0);
            OnMouseDown(e);
            OnMouseUp(e);
            OnMouseClick(e);
        }
    }

    [Fact]
    public void ClickSelectsTheNodeAndItsButtonExpandsIt()
    {
        var tree = Controls.Create(() => new ClickableTree());
        tree.Size = new Size(300, 300);
        var a = new C1TreeNode("A");
        tree.Nodes.Add(a);
        a.Nodes.Add(new C1TreeNode("A1"));
        tree.Nodes.Add(new C1TreeNode("B"));
        tree.CreateControl();
        using (var bmp = new Bitmap(300, 300))
            tree.DrawToBitmap(bmp, new Rectangle(0, 0, 300, 300));

        var pb = Enumerable.Range(0, 300).Select(y => new Point(100, y)).First(pt => tree.GetNodeAtPoint(pt) == tree.Nodes[1]);
        tree.Click(pb);
        Assert.Equal(new[] { tree.Nodes[1] }, tree.SelectedNodes);

        // The expand button sits in the indent left of the node's cell.
        var pa = Enumerable.Range(0, 300).Select(y => new Point(100, y)).First(pt => tree.GetNodeAtPoint(pt) == a);
        tree.Click(new Point(8, pa.Y));
        Assert.True(a.Expanded);
    }

    [Fact]
    public void ACheckListDrawsEachItemOnce()
    {
        // Its hidden value column hid only its header: each row drew the item again beside itself.
        var list = Controls.Create(() => new C1CheckList());
        list.Size = new Size(300, 80);
        list.Items.Add(new C1CheckListItem("WWWWWW"));
        list.CreateControl();
        using (var bmp = new Bitmap(300, 80))
        {
            list.Controls[0].DrawToBitmap(bmp, new Rectangle(0, 0, 300, 80));
            var dark = Enumerable.Range(120, 170).SelectMany(x => Enumerable.Range(2, 76).Select(y => bmp.GetPixel(x, y))).Count(c => c.GetBrightness() < 0.4f);
            Assert.Equal(0, dark);
        }
    }

    [Fact]
    public void TheCheckListsHeaderBoxClearsAndSelectsEveryItem()
    {
        // The controller took the header's box for a node's box and looked for its node: a click ended the program.
        using (var form = new Form { ClientSize = new Size(240, 120) })
        {
            var list = Controls.Create(() => new C1CheckList { Dock = DockStyle.Fill, ShowSelectAll = true });
            list.Items.Add(new C1CheckListItem("A"));
            list.Items.Add(new C1CheckListItem("B"));
            form.Controls.Add(list);
            form.Show();
            Application.DoEvents();
            var e = new MouseEventArgs(MouseButtons.Left, 1, 8, 8, 0);
            foreach (var selected in new[] { 2, 0 })
            {
                foreach (var name in new[] { "OnMouseDown", "OnMouseUp" })
                    typeof(Control).GetMethod(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(list.Controls[0], new object[] { e });
                Assert.Equal(selected, list.SelectedItems.Count);
            }
        }
    }

    [Fact]
    public void BindsSelfReferencingTable()
    {
        var table = new DataTable("Items");
        table.Columns.Add("Id", typeof(int));
        table.Columns.Add("ParentId", typeof(int));
        table.Columns.Add("Name", typeof(string));
        table.Rows.Add(1, null, "Root");
        table.Rows.Add(2, 1, "Child");
        var tree = Controls.Create(() => new C1TreeView());
        tree.KeyField = "Id";
        tree.ParentKeyField = "ParentId";
        tree.DataSource = table;
        Assert.Single(tree.Nodes);
        Assert.Single(tree.Nodes[0].Nodes);
    }

    [Fact]
    public void CheckListItemsAreFoundAndRemovedByValue()
    {
        // Values were compared by reference, so an equal boxed number matched no item; removing an unselected one threw.
        var list = Controls.Create(() => new C1CheckList());
        list.Items.Add(new C1CheckListItem(1));
        list.Items.Add(new C1CheckListItem(2));
        Assert.Equal(1, list.Items.IndexOf((object)2));
        list.Items[0].Selected = true;
        list.SelectedItems.Remove((object)2);
        list.SelectedItems.Remove((object)1);
        Assert.Empty(list.SelectedItems);
    }

    [Fact]
    public void AValueWrittenToAnEmptyNodeIsKept()
    {
        // An unbound node without a value looked for the column's field on null and threw.
        var tree = Tree();
        var node = new C1TreeNode(null);
        tree.Nodes.Add(node);
        node.SetValue("C", 0);
        Assert.Equal("C", node.GetValue(0));
    }

    [Fact]
    public void AddRangeMovesTheChildrenOfAnotherNode()
    {
        // The first pass emptied the collection passed in, so the nodes left their parent and arrived nowhere.
        var tree = Tree();
        tree.Nodes[1].Nodes.AddRange(tree.Nodes[0].Nodes);
        Assert.Empty(tree.Nodes[0].Nodes);
        Assert.Equal(new object[] { "B1", "B2", "A1", "A2" }, tree.Nodes[1].Nodes.Select(n => n.GetValue()).ToArray());
    }

    [Fact]
    public void ANodeAddedToABoundTableTreeAddsItsRow()
    {
        // The row was passed as the first field of a new row: adding the node threw.
        foreach (var selfReferencing in new[] { true, false })
        {
            var table = new DataTable("Items");
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("ParentId", typeof(int));
            table.Rows.Add(1, null);
            var tree = Controls.Create(() => new C1TreeView());
            if (selfReferencing)
            {
                tree.KeyField = "Id";
                tree.ParentKeyField = "ParentId";
            }
            tree.BindingInfo.BindingMode = BindingMode.TwoWay;
            tree.DataSource = table;
            var row = table.NewRow();
            row["Id"] = 2;
            tree.Nodes.Add(row);
            Assert.Equal(new[] { 1, 2 }, table.Rows.Cast<DataRow>().Select(r => (int)r["Id"]).ToArray());
        }
    }
}
