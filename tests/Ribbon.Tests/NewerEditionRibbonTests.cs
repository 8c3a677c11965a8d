using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.Ribbon;
using Xunit;

// The ribbon of the newer edition (part 120, C1.Win.Ribbon).
public class NewerEditionRibbonTests
{
    static T Create<T>(Func<T> create)
    {
        try { return create(); }
        catch (System.ComponentModel.LicenseException)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            return create();
        }
    }

    static void Mouse(Control c, string method, Point p)
    {
        var args = new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0);
        typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { args });
    }

    // The job: a form with an application menu, two tabs (buttons, a toggle and a combo box), the quick-access
    // toolbar and a status bar; a click on a button raises its Click, and selecting the other tab shows its groups.
    [Fact]
    public void RibbonFormButtonClickAndTabSwitch()
    {
        using (var form = new Form { ClientSize = new Size(640, 300) })
        {
            var ribbon = Create(() => new C1Ribbon());
            var statusBar = Create(() => new C1StatusBar());
            ribbon.VisualStyle = VisualStyle.Custom;
            statusBar.VisualStyle = VisualStyle.Custom;
            ribbon.ApplicationMenu.LeftPaneItems.Add(new RibbonButton("Open"));
            var home = new RibbonTab("Home");
            var clipboard = new RibbonGroup("Clipboard");
            var paste = new RibbonButton("Paste");
            clipboard.Items.Add(paste);
            var font = new RibbonGroup("Font");
            var bold = new RibbonToggleButton { Text = "Bold" };
            var size = new RibbonComboBox { Text = "11" };
            size.Items.Add(new RibbonButton("11"));
            font.Items.Add(bold);
            font.Items.Add(size);
            home.Groups.Add(clipboard);
            home.Groups.Add(font);
            var view = new RibbonTab("View");
            var zoom = new RibbonGroup("Zoom");
            zoom.Items.Add(new RibbonButton("Zoom In"));
            view.Groups.Add(zoom);
            ribbon.Tabs.Add(home);
            ribbon.Tabs.Add(view);
            ribbon.Qat.Items.Add(paste);
            statusBar.LeftPaneItems.Add(new RibbonLabel("Ready"));
            form.Controls.Add(ribbon);
            form.Controls.Add(statusBar);
            form.Show();
            Application.DoEvents();

            int clicks = 0;
            paste.Click += (s, e) => clicks++;
            Rectangle r = ribbon.GetBounds(paste._xElement);
            var center = new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
            Mouse(ribbon, "OnMouseMove", center);
            Mouse(ribbon, "OnMouseDown", center);
            Mouse(ribbon, "OnMouseUp", center);
            Assert.Equal(1, clicks);

            Assert.True(font.XRibbonGroup.IsVisible);
            ribbon.SelectedTab = view;
            Application.DoEvents();
            Assert.True(zoom.XRibbonGroup.IsVisible);
            Assert.False(clipboard.XRibbonGroup.IsVisible);
            Assert.False(font.XRibbonGroup.IsVisible);
        }
    }

    // A click on the status bar's track bar sets its value there. With no window manager (xvfb-run) no form is active:
    // the form holding the focus stands for it, or the track bar takes no mouse.
    [Fact]
    public void StatusBarTrackBarClickSetsTheValue()
    {
        var pointer = Cursor.Position;
        using (var form = new Form { ClientSize = new Size(400, 100), StartPosition = FormStartPosition.Manual,
            Location = new Point(pointer.X + 20, pointer.Y + 20) })
        {
            var statusBar = Create(() => new C1StatusBar());
            statusBar.VisualStyle = VisualStyle.Custom;
            var track = new RibbonTrackBar();
            statusBar.RightPaneItems.Add(track);
            form.Controls.Add(statusBar);
            form.Show();
            statusBar.Focus();
            Application.DoEvents();

            Rectangle r = statusBar.GetItemBounds(track);
            var p = new Point(r.X + r.Width * 3 / 4, r.Y + r.Height / 2);
            Mouse(statusBar, "OnMouseMove", p);
            Mouse(statusBar, "OnMouseDown", p);
            Mouse(statusBar, "OnMouseUp", p);

            Assert.InRange(track.Value, 60, 90);
        }
    }

    static Bitmap Draw(Control c)
    {
        var b = new Bitmap(c.Width, c.Height);
        c.DrawToBitmap(b, new Rectangle(Point.Empty, b.Size));
        return b;
    }

    // A toggle button in a status bar (the viewer's search bar: Match Case) draws its pressed state: the status bar is
    // the root of its view, which the items' status bar check did not see, so they had no status bar style.
    [Fact]
    public void StatusBarToggleButtonDrawsPressed()
    {
        using (var form = new Form { ClientSize = new Size(400, 100) })
        {
            var statusBar = Create(() => new C1StatusBar());
            statusBar.VisualStyle = VisualStyle.Custom;
            var toggle = new RibbonToggleButton { Text = "Match Case" };
            statusBar.LeftPaneItems.Add(toggle);
            form.Controls.Add(statusBar);
            form.Show();
            Application.DoEvents();

            Rectangle r = statusBar.GetItemBounds(toggle);
            var p = new Point(r.X + 1, r.Y + r.Height / 2);
            using (var up = Draw(statusBar))
            {
                toggle.Pressed = true;
                using (var down = Draw(statusBar))
                    Assert.NotEqual(up.GetPixel(p.X, p.Y), down.GetPixel(p.X, p.Y));
            }
        }
    }

    // A status bar's track bar draws its slider as a line (not a filled box) and its thumb where its value is.
    [Fact]
    public void StatusBarTrackBarDrawsALineAndTheThumbAtItsValue()
    {
        using (var form = new Form { ClientSize = new Size(400, 100) })
        {
            var statusBar = Create(() => new C1StatusBar());
            statusBar.VisualStyle = VisualStyle.Custom;
            var track = new RibbonTrackBar { Minimum = 10, Maximum = 300, Value = 10 };
            statusBar.RightPaneItems.Add(track);
            form.Controls.Add(statusBar);
            form.Show();
            Application.DoEvents();

            Rectangle r = statusBar.GetItemBounds(track);
            var thumbAtMax = new Point(r.Right - 10, r.Y + 7);
            using (var low = Draw(statusBar))
            {
                Assert.Equal(low.GetPixel(r.X - 2, r.Y + 3), low.GetPixel(r.X + r.Width / 2, r.Y + 3));
                track.Value = 300;
                using (var high = Draw(statusBar))
                    Assert.NotEqual(low.GetPixel(thumbAtMax.X, thumbAtMax.Y), high.GetPixel(thumbAtMax.X, thumbAtMax.Y));
            }
        }
    }

    // A text box element keeps its box when it leaves the view that shows it and that view is disposed (a collapsed
    // group's popup closes), so that the box shows on the next view (the popup opened again).
    [Fact]
    public void TextBoxElementKeepsItsBoxWhenItsViewIsDisposed()
    {
        using (var form = new Form { ClientSize = new Size(200, 50) })
        {
            var box = new C1.Framework.TextBoxElement();
            var popup = new C1.Framework.XViewLight { Dock = DockStyle.Fill, Element = box };
            form.Controls.Add(popup);
            form.Show();
            popup.Refresh();
            Assert.Same(popup, box.TextBox.Parent);

            popup.Element = null;
            popup.Dispose();

            Assert.False(box.TextBox.IsDisposed);
        }
    }
}
