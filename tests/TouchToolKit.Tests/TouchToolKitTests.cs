using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.TouchToolKit;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TouchToolKitTests
{
    // The first component of a process reports the missing licence; later ones run unlicensed.
    static T Create<T>(Func<T> create)
    {
        try { return create(); }
        catch (LicenseException) { return create(); }
    }

    // The bar's button: the toolkit makes bar controls unselectable, so PerformClick does nothing;
    // Press raises the click a user's tap gives.
    public class BarButton : Button
    {
        public void Press() => OnClick(EventArgs.Empty);
    }

    // Turns the mouse wheel over a control, as the user's wheel would.
    static void Wheel(Control c, int delta) =>
        typeof(Control).GetMethod("OnMouseWheel", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .Invoke(c, new object[] { new HandledMouseEventArgs(MouseButtons.None, 0, 10, 10, delta) });

    static void Pump(int ms)
    {
        var sw = Stopwatch.StartNew();
        while (sw.ElapsedMilliseconds < ms)
            Application.DoEvents();
    }

    static (Form form, Button button) ZoomedForm(C1Zoom zoom)
    {
        var form = new Form();
        form.ClientSize = new Size(360, 240);
        var button = new Button { Text = "OK", Location = new Point(80, 48), Size = new Size(75, 25) };
        form.Controls.Add(button);
        zoom.Target = form;
        form.Show();
        Pump(50);
        return (form, button);
    }

    [Fact]
    public void ZoomScalesFormContentsAndRestores()
    {
        var zoom = Create(() => new C1Zoom());
        var (form, button) = ZoomedForm(zoom);
        float font = button.Font.Size;
        int changed = 0;
        zoom.ZoomFactorChanged += (s, e) => changed++;

        zoom.ZoomFactor = 2f;
        Assert.Equal(new Rectangle(160, 96, 150, 50), button.Bounds);
        Assert.True(button.Font.Size > font * 1.8f);

        zoom.ZoomFactor = 1f;
        Assert.Equal(new Rectangle(80, 48, 75, 25), button.Bounds);
        Assert.Equal(font, button.Font.Size);
        Assert.Equal(2, changed);
        form.Close();
    }

    [Fact]
    public void ZoomPanelScalesItsInnerControls()
    {
        var panel = Create(() => new C1ZoomPanel());
        panel.Size = new Size(300, 200);
        var box = new TextBox { Location = new Point(10, 20), Width = 100 };
        panel.InnerControls.Add(box);
        var form = new Form { ClientSize = new Size(320, 220) };
        form.Controls.Add(panel);
        form.Show();
        Pump(50);

        panel.ZoomFactor = 1.5f;
        Assert.Equal(1.5f, panel.ZoomFactor);
        Assert.Equal(new Point(15, 30), box.Location);
        Assert.Equal(150, box.Width);
        form.Close();
    }

    [Fact]
    public void MouseWheelScrollsZoomedForm()
    {
        var zoom = Create(() => new C1Zoom());
        var (form, _) = ZoomedForm(zoom);
        zoom.ZoomFactor = 2f;
        Assert.Equal(Point.Empty, zoom.ScrollLocation);

        // The zoom wraps the form's contents in one container, which takes the wheel.
        Wheel(form.Controls[0], -120);
        Pump(50);
        Assert.True(zoom.ScrollLocation.Y < 0);
        Assert.Equal(0, zoom.ScrollLocation.X);
        form.Close();
    }

    [Fact]
    public void MaxZoomFactorOutOfRangeIsRefused()
    {
        var zoom = Create(() => new C1Zoom());
        Assert.Throws<ArgumentOutOfRangeException>(() => zoom.MaxZoomFactor = 5f);
        Assert.Equal(4f, zoom.MaxZoomFactor);
    }

    public class ZoomInBar : UserControl
    {
        public static BarButton Last;
        public ZoomInBar()
        {
            Size = new Size(80, 30);
            var button = new BarButton { Text = "+", Dock = DockStyle.Fill };
            Controls.Add(button);
            var commands = Create(() => new C1ZoomCommandProvider());
            commands.Target = this;
            commands.SetZoomCommands(button, ZoomCommands.ZoomIn);
            Last = button;
        }
    }

    [Fact]
    public void ControlBarZoomInButtonZoomsTheForm()
    {
        var zoom = Create(() => new C1Zoom());
        zoom.ControlBars.Add(new ControlBar { Content = typeof(ZoomInBar) });
        ZoomInBar.Last = null;
        var (form, _) = ZoomedForm(zoom);
        Pump(600);   // the bars appear 300 ms after the form is shown
        Assert.NotNull(ZoomInBar.Last);

        ZoomInBar.Last.Press();
        Pump(600);
        Assert.Equal(1.1f, zoom.ZoomFactor, 3);
        form.Close();
    }

    [Fact]
    public void CommandButtonOnAFormWithNoOwnerDoesNothing()
    {
        var bar = new UserControl();
        var button = new BarButton();
        bar.Controls.Add(button);
        var form = new Form();
        form.Controls.Add(bar);
        var commands = Create(() => new C1ZoomCommandProvider());
        commands.Target = bar;
        commands.SetZoomCommands(button, ZoomCommands.ZoomIn);

        button.Press();
        form.Dispose();
    }

    [Fact]
    public void ApplicationZoomAttachesAZoomToOpenForms()
    {
        var app = Create(() => new C1ApplicationZoom());
        C1Zoom attached = null;
        app.C1ZoomAttached += (s, e) => attached = e.GcZoom;
        app.MaxZoomFactor = 3f;
        var form = new Form();
        form.Show();
        Pump(800);

        Assert.NotNull(attached);
        Assert.Same(attached, C1ApplicationZoom.GetC1Zoom(form));
        Assert.Equal(3f, attached.MaxZoomFactor);
        form.Close();
        app.Dispose();
    }

    [Fact]
    public void BoundsZoomingHandlerKeepsItsControlUnzoomed()
    {
        var zoom = Create(() => new C1Zoom());
        var (form, button) = ZoomedForm(zoom);
        var label = new Label { Location = new Point(10, 10), Size = new Size(50, 20) };
        zoom.Controls.Add(label);   // the zoomed contents
        zoom.ControlBoundsZooming += (s, e) => e.Handled = e.TargetControl == button;

        zoom.ZoomFactor = 2f;
        Assert.Equal(new Rectangle(80, 48, 75, 25), button.Bounds);
        Assert.Equal(new Rectangle(20, 20, 100, 40), label.Bounds);
        form.Close();
    }

    // A policy of the user's: buttons keep their size and only move.
    class MoveOnlyButtonPolicy : ControlZoomPolicy
    {
        public override Type TargetType => typeof(Button);
        public override void ZoomBounds(Control control, ZoomBoundsInfo infos) =>
            control.Location = infos.Zoom(infos.CurrentBounds).Location;
    }

    [Fact]
    public void ZoomPolicyOfTheUserDecidesHowItsTypeZooms()
    {
        var zoom = Create(() => new C1Zoom());
        zoom.ZoomPolicies.Add(new MoveOnlyButtonPolicy());
        var (form, button) = ZoomedForm(zoom);

        zoom.ZoomFactor = 2f;
        Assert.Equal(new Rectangle(160, 96, 75, 25), button.Bounds);
        form.Close();
    }

    [Fact]
    public void MultiScaleImageShowsTheImageOfItsZoomFactor()
    {
        var picture = Create(() => new C1MultiScaleImage());
        Image original = new Bitmap(4, 4), x2 = new Bitmap(8, 8), x3 = new Bitmap(12, 12);
        picture.Image = original;
        picture.Images.Add(new ImageItem(x3, 3f));
        picture.Images.Add(new ImageItem(x2, 2f));

        picture.ZoomFactor = 2.5f;
        Assert.Same(x2, picture.Image);
        picture.ZoomFactor = 4f;
        Assert.Same(x3, picture.Image);
        picture.ZoomFactor = 1f;
        Assert.Same(original, picture.Image);
        Assert.Throws<ArgumentOutOfRangeException>(() => new ImageItem(x2, 1f));
    }

    [Fact]
    public void ZoomedListViewKeepsTheImagesOfKeyedItems()
    {
        var zoom = Create(() => new C1Zoom());
        var (form, _) = ZoomedForm(zoom);
        var images = new ImageList();
        images.Images.Add("a", new Bitmap(16, 16));
        images.Images.Add("b", new Bitmap(16, 16));
        var list = new ListView { View = View.LargeIcon, LargeImageList = images, Size = new Size(200, 100) };
        list.Items.Add("second", "b");
        zoom.Controls.Add(list);

        zoom.ZoomFactor = 2f;
        Assert.NotSame(images, list.LargeImageList);
        Assert.Equal(1, list.LargeImageList.Images.IndexOfKey("b"));
        form.Close();
    }

    [Fact]
    public void ZoomedGridScalesItsRowHeights()
    {
        var zoom = Create(() => new C1Zoom());
        var (form, _) = ZoomedForm(zoom);
        var grid = new DataGridView { Size = new Size(200, 100), AllowUserToAddRows = false };
        grid.Columns.Add("name", "Name");
        grid.Rows.Add("one");
        grid.Rows[0].Height = 30;
        zoom.Controls.Add(grid);

        zoom.ZoomFactor = 2f;
        Assert.Equal(60, grid.Rows[0].Height);
        form.Close();
    }

    [Fact]
    public void PanWindowShownWithASizeAloneTakesThatSize()
    {
        var zoom = Create(() => new C1Zoom());
        var (form, _) = ZoomedForm(zoom);
        zoom.ZoomFactor = 2f;
        // C1Zoom's core shows the pan window; its overloads name a start position or a location with a size.
        object host = typeof(C1Zoom).GetField("_coreImp", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(zoom);
        var pan = (Form)host.GetType().GetMethod("ShowPopup").Invoke(host, new object[] { null, new Size(120, 90), null });
        Assert.Equal(new Size(120, 90), pan.Size);
        zoom.ClosePanWindow();
        form.Close();
    }

    [Fact]
    public void ActivationWhileDeactivationIsPreventedStaysActive()
    {
        const int WM_ACTIVATE = 0x0006, WA_ACTIVE = 1;
        var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public;
        using (var form = new Form())
        {
            // The control bars' DeactivationPreventer and the older WindowsActivateManager subclass the form's window;
            // the registered message turns the prevention on, then the window is activated.
            foreach (var (type, add, map, id) in new[] {
                ("C1.Win.TouchToolKit.DeactivationPreventer", "TryAddWindow", "_topLevelWindows", "DeactivateMessageId"),
                ("C1.Win.TouchToolKit.WindowsActivateManager", "Register", "_managedWindows", "WM_PREVENTDEACTIVATEMESSAGE") })
            {
                var t = typeof(C1Zoom).Assembly.GetType(type);
                object manager = Activator.CreateInstance(t, true);
                t.GetMethod(add, new[] { typeof(IntPtr) }).Invoke(manager, new object[] { form.Handle });
                var window = (NativeWindow)((System.Collections.IDictionary)t.GetField(map, flags).GetValue(manager))[form.Handle];
                var wndProc = window.GetType().GetMethod("WndProc", flags | System.Reflection.BindingFlags.DeclaredOnly);
                int prevent = (int)window.GetType().GetField(id, flags).GetValue(null);
                wndProc.Invoke(window, new object[] { Message.Create(form.Handle, prevent, (IntPtr)1, (IntPtr)1) });
                var args = new object[] { Message.Create(form.Handle, WM_ACTIVATE, (IntPtr)WA_ACTIVE, IntPtr.Zero) };
                wndProc.Invoke(window, args);
                ((IDisposable)manager).Dispose();
                Assert.Equal((IntPtr)WA_ACTIVE, ((Message)args[0]).WParam);
            }
        }
    }
}
