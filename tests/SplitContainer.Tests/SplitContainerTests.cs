using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.SplitContainer;
using Xunit;

public class SplitContainerTests
{
    // Routes the left mouse button through the control's own mouse handling.
    class MouseSplit : C1SplitContainer
    {
        public void Down(int x, int y) => OnMouseDown(Args(x, y));
        public void Move(int x, int y) => OnMouseMove(Args(x, y));
        public void Up(int x, int y) => OnMouseUp(Args(x, y));
        public void Click(int x, int y) { Down(x, y); Up(x, y); OnMouseClick(Args(x, y)); }
        static MouseEventArgs Args(int x, int y) => new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
    }

    static MouseSplit Split(params C1SplitterPanel[] panels)
    {
        var split = Controls.Create(() => new MouseSplit());
        split.Size = new Size(400, 300);
        foreach (var p in panels)
            split.Panels.Add(p);
        split.CreateControl();
        return split;
    }

    // The drag window the splitter element shows.
    static Control SplitterWindow(C1.Framework.Element splitter) =>
        (Control)splitter.GetType().GetField("_window", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(splitter);

    // The window's opacity as X11 holds it (_NET_WM_WINDOW_OPACITY of Mono's outer window), where
    // user32's SetLayeredWindowAttributes has no entry.
    static double Opacity(Control window)
    {
        var asm = typeof(Control).Assembly;
        var display = (IntPtr)asm.GetType("System.Windows.Forms.XplatUIX11").GetField("DisplayHandle", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        var hwndType = asm.GetType("System.Windows.Forms.Hwnd");
        var hwnd = hwndType.GetMethod("ObjectFromHandle", BindingFlags.Public | BindingFlags.Static).Invoke(null, new object[] { window.Handle });
        var whole = (IntPtr)hwndType.GetProperty("WholeWindow").GetValue(hwnd);
        XGetWindowProperty(display, whole, XInternAtom(display, "_NET_WM_WINDOW_OPACITY", false), IntPtr.Zero, (IntPtr)1, false,
            IntPtr.Zero, out _, out _, out IntPtr count, out _, out IntPtr data);
        return count == IntPtr.Zero ? 1.0 : (uint)Marshal.ReadInt64(data) / (double)uint.MaxValue;
    }

    [DllImport("libX11")]
    static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);

    [DllImport("libX11")]
    static extern int XGetWindowProperty(IntPtr display, IntPtr w, IntPtr property, IntPtr offset, IntPtr length, bool delete,
        IntPtr reqType, out IntPtr actualType, out int actualFormat, out IntPtr nitems, out IntPtr bytesAfter, out IntPtr prop);

    static C1SplitterPanel Left(int width) =>
        new C1SplitterPanel { Dock = PanelDockStyle.Left, Width = width, KeepRelativeSize = false };

    [Fact]
    public void SplitsIntoDockedPanels()
    {
        var nav = Left(100);
        nav.Text = "Navigation";
        var top = new C1SplitterPanel { Dock = PanelDockStyle.Top, Height = 60, KeepRelativeSize = false };
        var rest = new C1SplitterPanel();
        var split = Split(nav, top, rest);

        // Each panel docks into what the ones before leave, a 4-pixel splitter after it; the last fills the rest.
        Assert.Equal(new Rectangle(0, 21, 100, 279), nav.Bounds); // below its 21-pixel header
        Assert.Equal(new Rectangle(104, 0, 296, 60), top.Bounds);
        Assert.Equal(new Rectangle(104, 64, 296, 236), rest.Bounds);
        Assert.Same(nav, split.HitTestPanel(new Point(10, 5)));
        Assert.Null(split.HitTestPanel(new Point(102, 150)));
    }

    [Fact]
    public void BorderInsetsThePanelAndTheCloseButtonHidesIt()
    {
        var nav = Left(100);
        nav.Text = "Navigation";
        nav.BorderWidth = 2;
        nav.ShowCloseButton = true;
        var rest = new C1SplitterPanel();
        var split = Split(nav, rest);

        Assert.Equal(new Rectangle(2, 23, 96, 275), nav.Bounds);
        split.Click(50, 10); // on the header's text: nothing happens
        Assert.True(nav.Visible);
        split.Click(90, 10); // on the close button at the header's right end
        Assert.False(nav.Visible);
        Assert.Equal(new Rectangle(0, 0, 400, 300), rest.Bounds);
    }

    [Fact]
    public void DraggingTheSplitterResizesThePanelOnRelease()
    {
        var nav = Left(100);
        nav.MinWidth = 50;
        var rest = new C1SplitterPanel();
        var split = Split(nav, rest);

        // A translucent splitter window follows the mouse; the panel keeps its size until release.
        split.Down(102, 150);
        split.Move(162, 150);
        Assert.Equal(100, nav.Width);
        Assert.Equal(0.5, Opacity(SplitterWindow(split.HitTest(new Point(102, 150)))), 2);
        split.Up(162, 150);
        Assert.Equal(160, nav.Width);
        Assert.Equal(164, rest.Left);

        // Not below the panel's minimum width.
        split.Down(162, 150);
        split.Move(0, 150);
        split.Up(0, 150);
        Assert.Equal(50, nav.Width);
    }

    [Fact]
    public void ResizeWhileDraggingFollowsTheMouse()
    {
        var nav = Left(100);
        nav.ResizeWhileDragging = true;
        var split = Split(nav, new C1SplitterPanel());

        split.Down(102, 150);
        split.Move(132, 150);
        Assert.Equal(130, nav.Width);
        split.Up(132, 150);
        Assert.Equal(130, nav.Width);
    }

    [Fact]
    public void ClickOnTheHandleCollapsesAndExpandsThePanel()
    {
        var nav = Left(100);
        nav.Collapsible = true;
        var rest = new C1SplitterPanel();
        var split = Split(nav, rest);

        split.Click(102, 150); // the middle of the splitter
        Assert.True(nav.Collapsed);
        Assert.False(nav.Visible);
        Assert.Equal(4, rest.Left);

        split.Click(2, 150);
        Assert.False(nav.Collapsed);
        Assert.Equal(100, nav.Width);
        Assert.Equal(104, rest.Left);
    }

    [Fact]
    public void KeepRelativeSizeKeepsTheShareWhenTheContainerResizes()
    {
        var nav = new C1SplitterPanel { Dock = PanelDockStyle.Left, Width = 99 };
        var split = Split(nav, new C1SplitterPanel());

        // 99 of the 396 pixels left beside the splitter: a quarter.
        Assert.Equal(25, nav.SizeRatio, 3);
        split.Width = 804;
        Assert.Equal(200, nav.Width);
    }

    [Fact]
    public void ThemedPanelDrawsItsFrameInTheBorderColor()
    {
        // A theme (as a theme controller sets it on the container) gives a scrolling panel theme
        // scroll bars, which paint the window frame through the frame's device context (GetDCEx/ReleaseDC).
        var nav = Left(120);
        nav.AutoScroll = true;
        nav.Controls.Add(new Label { Location = new Point(0, 400) });
        var split = Split(nav, new C1SplitterPanel());
        split.Dock = DockStyle.Fill;
        using (var form = new Form { ClientSize = new Size(300, 200) })
        {
            form.Controls.Add(split);
            form.Show();
            nav.BorderColor = Color.Red;
            nav.BorderStyle = BorderStyle.FixedSingle;
            split.ThemeChanged(new object());
            for (int i = 0; i < 20; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            using (var bmp = new Bitmap(120, 200))
            using (var g = Graphics.FromImage(bmp))
            {
                g.CopyFromScreen(form.PointToScreen(Point.Empty), Point.Empty, bmp.Size);
                Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(0, 100).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(119, 100).ToArgb());
            }
        }
    }
}
