using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.TreeView;
using Xunit;

public class HeaderFocusTests
{
    // A key pressed in the focused control as the message loop routes it.
    static void Press(Control c, Keys key)
    {
        var m = Message.Create(c.Handle, 0x0100, (IntPtr)key, IntPtr.Zero); // WM_KEYDOWN
        if (!c.PreProcessMessage(ref m))
            typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { m });
        Application.DoEvents();
    }

    [Fact]
    public void UpAtTheFirstRowKeepsTheFocusThereOrGivesItToASelectableHeader()
    {
        // Up at the first row focused a column header the keys did not take for one: the next key ended the program.
        using (var form = new Form { ClientSize = new Size(240, 200) })
        {
            var tree = Controls.Create(() => new C1TreeView { Dock = DockStyle.Fill });
            tree.Nodes.Add(new C1TreeNode("A"));
            tree.Nodes.Add(new C1TreeNode("B"));
            var list = Controls.Create(() => new C1CheckList { Dock = DockStyle.Right, ShowSelectAll = true });
            list.Items.Add(new C1CheckListItem("A"));
            list.Items.Add(new C1CheckListItem("B"));
            form.Controls.Add(tree);
            form.Controls.Add(list);
            form.Show();
            Application.DoEvents();

            // The tree's header can't be selected: Up leaves the focus on the first row, Down goes to the second.
            tree.Focus();
            foreach (var key in new[] { Keys.Home, Keys.Up, Keys.Down })
                Press(tree, key);
            Assert.Equal(new[] { tree.Nodes[1] }, tree.SelectedNodes);

            // The check list's can: Space there ticks the header box, Down goes back to the first row.
            var inner = list.Controls[0];
            inner.Focus();
            foreach (var key in new[] { Keys.Home, Keys.Up, Keys.Space })
                Press(inner, key);
            Assert.Equal(2, list.SelectedItems.Count);
            Press(inner, Keys.Down);
            Press(inner, Keys.Space);
            Assert.Equal(1, list.SelectedItems.Count);
        }
    }

    [Fact]
    public void DownOnTheHeaderOfAnEmptiedCheckListIsIgnored()
    {
        // Down on a focused header read the first row below it, which an emptied list no longer has.
        using (var form = new Form { ClientSize = new Size(240, 200) })
        {
            var list = Controls.Create(() => new C1CheckList { Dock = DockStyle.Fill, ShowSelectAll = true });
            list.Items.Add(new C1CheckListItem("A"));
            form.Controls.Add(list);
            form.Show();
            Application.DoEvents();

            var inner = list.Controls[0];
            inner.Focus();
            foreach (var key in new[] { Keys.Home, Keys.Up })
                Press(inner, key);
            list.Items.Clear();
            Application.DoEvents();
            Assert.Null(Record.Exception(() => Press(inner, Keys.Down)));
        }
    }

    [Fact]
    public void ADateCellOfAComboColumnOpensItsEditor()
    {
        // The date editor replaced the column's cached combo editor, which was then cast to a combo box.
        using (var form = new Form { ClientSize = new Size(240, 200) })
        {
            var tree = Controls.Create(() => new C1TreeView { Dock = DockStyle.Fill, AllowEditing = true });
            tree.Columns[0].EditorType = C1TreeViewEditorType.ComboBox;
            tree.Nodes.Add(new C1TreeNode(new DateTime(2024, 1, 2)));
            form.Controls.Add(tree);
            form.Show();
            Application.DoEvents();

            tree.Focus();
            Press(tree, Keys.Down);
            Assert.Null(Record.Exception(() => tree.BeginEdit()));
            tree.EndEdit(true);
        }
    }

    [Fact]
    public void UpFromTheSecondRowSkipsADisabledFirstRow()
    {
        // The walk back stopped at the first row without asking whether it could be selected.
        using (var form = new Form { ClientSize = new Size(240, 200) })
        {
            var tree = Controls.Create(() => new C1TreeView { Dock = DockStyle.Fill });
            tree.Nodes.Add(new C1TreeNode("A") { Enabled = false });
            tree.Nodes.Add(new C1TreeNode("B"));
            form.Controls.Add(tree);
            form.Show();
            Application.DoEvents();

            tree.Focus();
            foreach (var key in new[] { Keys.Down, Keys.Up })
                Press(tree, key);
            Assert.Equal(new[] { tree.Nodes[1] }, tree.SelectedNodes);
        }
    }
}
