using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.TreeView;
using Xunit;

public class FocusRectangleTests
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
    public void LeftOnAChildDrawsTheFocusRectangleOnItsParent()
    {
        // The cells set ShowFocusRectangle, but nothing drew it: the parent that Left focuses looked like any other row.
        using (var form = new Form { ClientSize = new Size(240, 200) })
        {
            var tree = Controls.Create(() => new C1TreeView { Dock = DockStyle.Fill });
            var a = new C1TreeNode("A");
            tree.Nodes.Add(a);
            a.Nodes.Add(new C1TreeNode("A1"));
            tree.Nodes.Add(new C1TreeNode("B"));
            a.Expanded = true;
            form.Controls.Add(tree);
            form.Show();
            Application.DoEvents();
            tree.Focus();
            Press(tree, Keys.Down); // from A to A1
            Press(tree, Keys.Left);
            Assert.Equal(new[] { a.Nodes[0] }, tree.SelectedNodes);

            // A's row, away from its text: only the focus rectangle's dots differ from its background there.
            int x = tree.ClientSize.Width / 2;
            var rows = Enumerable.Range(0, tree.ClientSize.Height).Where(y => tree.GetNodeAtPoint(new Point(x, y)) == a).ToArray();
            using (var bmp = new Bitmap(tree.Width, tree.Height))
            {
                tree.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
                var back = bmp.GetPixel(x, rows[rows.Length / 2]);
                Assert.Contains(rows, y => Enumerable.Range(x, 4).Any(px => bmp.GetPixel(px, y) != back));
            }
        }
    }
}
