using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.C1Ribbon;
using Xunit;

public class RibbonTests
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

    // The job: a ribbon on a form with two tabs of groups; a click on a button raises its Click, and selecting the
    // other tab shows that tab's groups instead of the first tab's.
    [Fact]
    public void ButtonClickRaisesItsEventAndTabsSwitchGroups()
    {
        using (var form = new Form { ClientSize = new Size(640, 300) })
        {
            var ribbon = Create(() => new C1Ribbon());
            ribbon.VisualStyle = VisualStyle.Custom;
            var home = new RibbonTab("Home");
            var clipboard = new RibbonGroup("Clipboard");
            var paste = new RibbonButton("Paste");
            clipboard.Items.Add(paste);
            home.Groups.Add(clipboard);
            var view = new RibbonTab("View");
            var zoom = new RibbonGroup("Zoom");
            zoom.Items.Add(new RibbonButton("Zoom In"));
            view.Groups.Add(zoom);
            ribbon.Tabs.Add(home);
            ribbon.Tabs.Add(view);
            form.Controls.Add(ribbon);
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

            Assert.True(clipboard.XRibbonGroup.IsVisible);
            ribbon.SelectedTab = view;
            Application.DoEvents();
            Assert.Same(view, ribbon.SelectedTab);
            Assert.True(zoom.XRibbonGroup.IsVisible);
            Assert.False(clipboard.XRibbonGroup.IsVisible);
        }
    }

    // The ribbon measures its groups at their natural width and then spans its control; the status bar spans the
    // form's width too (both are docked, and their element follows the control's width).
    [Fact]
    public void RibbonAndStatusBarSpanTheFormWidth()
    {
        using (var form = new Form { ClientSize = new Size(640, 300) })
        {
            var ribbon = Create(() => new C1Ribbon());
            ribbon.VisualStyle = VisualStyle.Custom;
            var statusBar = Create(() => new C1StatusBar());
            statusBar.VisualStyle = VisualStyle.Custom;
            var home = new RibbonTab("Home");
            var group = new RibbonGroup("Clipboard");
            group.Items.Add(new RibbonButton("Paste"));
            home.Groups.Add(group);
            ribbon.Tabs.Add(home);
            statusBar.LeftPaneItems.Add(new RibbonLabel("Ready"));
            form.Controls.Add(ribbon);
            form.Controls.Add(statusBar);
            form.Show();
            Application.DoEvents();

            Assert.Equal(640, ribbon.Width);
            Assert.Equal(ribbon.ClientSize.Width, ribbon.Element.Width);
            Assert.Equal(statusBar.ClientSize.Width, statusBar.Element.Width);
        }
    }

    // Under a theme (no custom style), disabling a progress bar gives its bar the theme's disabled style, and enabling
    // it again the normal one.
    [Fact]
    public void ThemedProgressBarFollowsItsEnabledState()
    {
        using (var form = new Form { ClientSize = new Size(640, 300) })
        {
            var ribbon = Create(() => new C1Ribbon());
            ribbon.VisualStyle = VisualStyle.Office2010Blue;
            var home = new RibbonTab("Home");
            var group = new RibbonGroup("Progress");
            var progress = new RibbonProgressBar();
            group.Items.Add(progress);
            home.Groups.Add(group);
            ribbon.Tabs.Add(home);
            form.Controls.Add(ribbon);
            form.Show();
            Application.DoEvents();

            var bar = (Element)typeof(XRibbonProgressBar).GetField("_progressBar", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(progress._xElement);
            Style normal = bar.Style;
            progress.Enabled = false;
            Assert.Same(normal.Disabled, bar.Style);
            progress.Enabled = true;
            Assert.Same(normal, bar.Style);
        }
    }

    // A tab that is neither selected nor hovered draws its text in the style's tab text colour, not the hot one.
    [Fact]
    public void IdleTabTextTakesTheTabTextColour()
    {
        using (var form = new Form { ClientSize = new Size(640, 300) })
        {
            var ribbon = Create(() => new C1Ribbon());
            ribbon.VisualStyle = VisualStyle.Custom;
            var home = new RibbonTab("Home");
            home.Groups.Add(new RibbonGroup("Clipboard"));
            var view = new RibbonTab("View");
            view.Groups.Add(new RibbonGroup("Zoom"));
            ribbon.Tabs.Add(home);
            ribbon.Tabs.Add(view);
            form.Controls.Add(ribbon);
            form.Show();
            Application.DoEvents();

            DynamicStyle ds = view.XRibbonTab.TextElement.GetDynamicStyle();
            Assert.Equal(((XStyleSet)ds.Owner).RibbonStyle.ColorSet[StyleColor.TabText], ds.ForeColor);
        }
    }

    // A time picker made before the culture changed takes the new culture's time pattern when its ribbon's
    // initialization ends (as designer code does).
    [Fact]
    public void TimePickerTakesTheCultureCurrentAtEndInit()
    {
        var old = Thread.CurrentThread.CurrentCulture;
        try
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            using (var ribbon = Create(() => new C1Ribbon()))
            {
                var picker = new RibbonTimePicker();
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                ((ISupportInitialize)ribbon).BeginInit();
                var home = new RibbonTab("Home");
                var group = new RibbonGroup("Time");
                group.Items.Add(picker);
                home.Groups.Add(group);
                ribbon.Tabs.Add(home);
                ((ISupportInitialize)ribbon).EndInit();

                Assert.Equal(new CultureInfo("de-DE").DateTimeFormat.ShortTimePattern, picker.TimeFormat.ShortTimePattern);
            }
        }
        finally
        {
            Thread.CurrentThread.CurrentCulture = old;
        }
    }
}
