using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.TreeView;
using Xunit;

public class ScrollingTests
{
    // Routes the mouse wheel through the control's own handling.
    class WheelTree : C1TreeView
    {
        public void Wheel(int delta) => OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0, 10, 10, delta));
    }

    static WheelTree Tree(Form form, int nodes)
    {
        var tree = Controls.Create(() => new WheelTree());
        tree.Dock = DockStyle.Fill;
        for (int i = 0; i < nodes; i++)
            tree.Nodes.Add(new C1TreeNode("Node " + i));
        form.Controls.Add(tree);
        form.Show();
        Application.DoEvents();
        return tree;
    }

    static object NodeAt(C1TreeView tree, int y) => tree.GetNodeAtPoint(new Point(40, y))?.GetValue();

    // The first node from the top of the client area down.
    static object TopNode(C1TreeView tree)
    {
        for (int y = 0; y < tree.ClientSize.Height; y++)
            if (NodeAt(tree, y) != null)
                return NodeAt(tree, y);
        return null;
    }

    // A press of the left button on the window's frame at a client point, as the windowing system sends it.
    static void PressFrame(Control c, Point client)
    {
        Cursor.Position = c.PointToScreen(client);
        var xplat = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI");
        var msg = typeof(Control).Assembly.GetType("System.Windows.Forms.Msg");
        var send = xplat.GetMethod("SendMessage", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null,
            new[] { typeof(IntPtr), msg, typeof(IntPtr), typeof(IntPtr) }, null);
        send.Invoke(null, new object[] { c.Handle, Enum.ToObject(msg, 0x00A1), (IntPtr)7, IntPtr.Zero }); // WM_NCLBUTTONDOWN, HTVSCROLL
        Application.DoEvents();
    }

    // A key pressed in the focused control as the message loop routes it: the form takes it first (the arrows move
    // the focus) unless the control takes it as input.
    static void Press(Control c, Keys key)
    {
        var m = Message.Create(c.Handle, 0x0100, (IntPtr)key, IntPtr.Zero); // WM_KEYDOWN
        if (!c.PreProcessMessage(ref m))
            typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { m });
        Application.DoEvents();
    }

    [Fact]
    public void NodesThatDoNotFitScrollWithTheWheelAndToANode()
    {
        using (var form = new Form { ClientSize = new Size(240, 200) })
        {
            var tree = Tree(form, 30);
            // The vertical bar takes its room from the client area.
            Assert.True(tree.ClientSize.Width <= tree.Width - SystemInformation.VerticalScrollBarWidth);
            Assert.Equal("Node 0", TopNode(tree));

            tree.Wheel(-120);
            Application.DoEvents();
            Assert.True(tree.ScrollPosition.Y < 0);
            Assert.NotEqual("Node 0", TopNode(tree));

            tree.ScrollToNode(tree.Nodes[29]);
            Application.DoEvents();
            Assert.Equal("Node 29", NodeAt(tree, tree.ClientSize.Height - 12));
        }
    }

    [Fact]
    public void APressOnTheBarBelowTheThumbPagesDown()
    {
        using (var form = new Form { ClientSize = new Size(240, 200) })
        {
            var tree = Tree(form, 30);
            PressFrame(tree, new Point(tree.ClientSize.Width + SystemInformation.VerticalScrollBarWidth / 2, tree.ClientSize.Height - 30));
            // A page is the client area's height.
            Assert.Equal(-tree.ClientSize.Height, tree.ScrollPosition.Y);
            Assert.NotEqual("Node 0", TopNode(tree));
        }
    }

    [Fact]
    public void TheColumnHeaderStaysInPlaceWhileTheNodesScroll()
    {
        using (var form = new Form { ClientSize = new Size(240, 200) })
        {
            var tree = Tree(form, 30);
            Func<Bitmap> draw = () => { var b = new Bitmap(tree.Width, tree.Height); tree.DrawToBitmap(b, new Rectangle(Point.Empty, b.Size)); return b; };
            using (Bitmap top = draw())
            {
                tree.Wheel(-120);
                Application.DoEvents();
                Assert.True(tree.ScrollPosition.Y < 0);
                using (Bitmap scrolled = draw())
                    for (int y = 0; y < 12; y++)
                        for (int x = 0; x < tree.ClientSize.Width; x++)
                            Assert.Equal(top.GetPixel(x, y), scrolled.GetPixel(x, y));
            }
        }
    }

    [Fact]
    public void TheArrowsMoveTheSelectionAndHomeShowsTheFirstNodeBelowTheHeader()
    {
        using (var form = new Form { ClientSize = new Size(240, 200) })
        {
            var tree = Tree(form, 30);
            tree.Focus();
            Press(tree, Keys.Down);
            Press(tree, Keys.Down);
            Press(tree, Keys.Up);
            Assert.Equal(new[] { tree.Nodes[1] }, tree.SelectedNodes);
            Press(tree, Keys.End);
            Press(tree, Keys.Home);
            Assert.Equal(new[] { tree.Nodes[0] }, tree.SelectedNodes);
            Assert.Equal(0, tree.ScrollPosition.Y);
        }
    }
}
