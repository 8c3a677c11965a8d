using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Command;
using Xunit;

public class CommandTests
{
    // A toolbar that takes mouse clicks as the window would deliver them.
    class ClickableToolBar : C1ToolBar
    {
        public void ClickAt(Point p)
        {
            var e = new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0);
            OnMouseMove(e);
            OnMouseDown(e);
            OnMouseUp(e);
        }
    }

    // A main menu that takes mouse clicks as the window would deliver them.
    class ClickableMainMenu : C1MainMenu
    {
        public void ClickAt(Point p)
        {
            var e = new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0);
            OnMouseMove(e);
            OnMouseDown(e);
            OnMouseUp(e);
        }
    }

    // The first control of a process reports the missing licence; later ones run unlicensed.
    static T Create<T>(Func<T> create)
    {
        try { return create(); }
        catch (LicenseException) { return create(); }
    }

    class Ui : IDisposable
    {
        public readonly Form Form = new Form { ClientSize = new Size(400, 300) };
        public readonly CalviNixHolder Holder;
        public readonly CalviNix Open = new CalviNix { Text = "Open" };
        public readonly CalviNix Bold = new CalviNix { Text = "Bold", CheckAutoToggle = true };
        public readonly CalviNixMenu File = new CalviNixMenu { Text = "File" };
        public readonly ClickableToolBar ToolBar;
        public readonly ClickableMainMenu MainMenu;

        public Ui()
        {
            Holder = Create(() => new CalviNixHolder());
            Holder.Owner = Form;
            foreach (var c in new CalviNix[] { Open, Bold, File })
                Holder.Commands.Add(c);
            File.CommandLinks.Add(new CalviNixLink(Open));
            ToolBar = Create(() => new ClickableToolBar());
            ToolBar.CommandHolder = Holder;
            ToolBar.CommandLinks.Add(new CalviNixLink(Open));
            ToolBar.CommandLinks.Add(new CalviNixLink(Bold));
            MainMenu = Create(() => new ClickableMainMenu());
            MainMenu.CommandHolder = Holder;
            MainMenu.CommandLinks.Add(new CalviNixLink(File));
            var dock = new CalviNixDock { Dock = DockStyle.Top };
            dock.Controls.Add(ToolBar);
            Form.Controls.Add(dock);
            Form.Controls.Add(MainMenu);
            Form.Show();
            Application.DoEvents();
        }

        public void Click(CalviNixLink link)
        {
            var r = link.Bounds;
            ToolBar.ClickAt(new Point(r.X + r.Width / 2, r.Y + r.Height / 2));
        }

        public void Dispose() => Form.Dispose();
    }

    [Fact]
    public void ToolbarLinkClickRaisesCommandClick()
    {
        using (var ui = new Ui())
        {
            int clicks = 0;
            ui.Open.Click += (s, e) => clicks++;
            var link = ui.ToolBar.CommandLinks[0];
            Assert.Same(ui.Open, link.Command);
            Assert.False(link.Bounds.IsEmpty);
            Assert.Same(ui.File, ui.MainMenu.CommandLinks[0].Command);

            ui.Click(link);
            Assert.Equal(1, clicks);

            int popups = 0;
            ui.File.Popup += (s, e) => popups++;
            var r = ui.MainMenu.CommandLinks[0].Bounds;
            ui.MainMenu.ClickAt(new Point(r.X + r.Width / 2, r.Y + r.Height / 2));
            Assert.Equal(1, popups);
        }
    }

    // The opened menu paints itself (with its shadow) and its item is chosen by a click on it.
    [Fact]
    public void OpenedMenuPaintsAndItsItemIsChosen()
    {
        using (var ui = new Ui())
        {
            int clicks = 0;
            ui.Open.Click += (s, e) => clicks++;
            var r = ui.MainMenu.CommandLinks[0].Bounds;
            ui.MainMenu.ClickAt(new Point(r.X + r.Width / 2, r.Y + r.Height / 2));
            Application.DoEvents();
            Form popup = null;
            foreach (Form f in Application.OpenForms)
                if (f.GetType().Name == "MenuPopup")
                    popup = f;
            Assert.NotNull(popup);

            r = ui.File.CommandLinks[0].Bounds;
            var e = new MouseEventArgs(MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0);
            foreach (var name in new[] { "OnMouseMove", "OnMouseDown", "OnMouseUp" })
                popup.GetType().GetMethod(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(popup, new object[] { e });
            Assert.Equal(1, clicks);
        }
    }

    [System.Runtime.InteropServices.DllImport("libX11")] static extern IntPtr XOpenDisplay(IntPtr name);
    [System.Runtime.InteropServices.DllImport("libX11")] static extern IntPtr XDefaultRootWindow(IntPtr display);
    [System.Runtime.InteropServices.DllImport("libX11")] static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);
    [System.Runtime.InteropServices.DllImport("libX11")] static extern int XChangeProperty(IntPtr display, IntPtr window, IntPtr property, IntPtr type, int format, int mode, ref IntPtr data, int count);
    [System.Runtime.InteropServices.DllImport("libX11")] static extern int XCloseDisplay(IntPtr display);

    // With no menu open, the left button going down on a floating toolbar's button reaches the
    // toolbar, so the button is clicked.
    [Fact]
    public void FloatingToolbarButtonTakesTheClick()
    {
        using (var ui = new Ui())
        {
            int clicks = 0;
            ui.Open.Click += (s, e) => clicks++;
            var dock = (CalviNixDock)ui.ToolBar.Parent;
            dock.AllowFloat = true;
            dock.DockOrFloatChild(ui.ToolBar, ui.Form.PointToScreen(new Point(600, 400)));
            Assert.True(ui.ToolBar.Floating);
            // The form is made the active window as a window manager would (Form.ActiveForm reads it).
            var display = XOpenDisplay(IntPtr.Zero);
            var window = ui.Form.Handle;
            XChangeProperty(display, XDefaultRootWindow(display), XInternAtom(display, "_NET_ACTIVE_WINDOW", false), (IntPtr)33, 32, 0, ref window, 1);
            XCloseDisplay(display);
            Application.DoEvents();

            var r = ui.ToolBar.CommandLinks[0].Bounds;
            var p = new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
            Cursor.Position = ui.ToolBar.PointToScreen(p);
            var handleMessage = typeof(CalviNix).Assembly.GetType("C1.Win.Command.MessageHandler").GetMethod("HandleMessage");
            var args = new object[] { Message.Create(ui.ToolBar.Handle, 0x201, (IntPtr)1, (IntPtr)(p.Y << 16 | p.X)) };
            Assert.False((bool)handleMessage.Invoke(null, args));
            ui.ToolBar.ClickAt(p);
            Assert.Equal(1, clicks);
        }
    }

    [Fact]
    public void DisablingAndCheckingCommandUpdatesItsLinks()
    {
        using (var ui = new Ui())
        {
            int clicks = 0;
            ui.Open.Click += (s, e) => clicks++;
            ui.Open.Enabled = false;
            Assert.False(ui.ToolBar.CommandLinks[0].Enabled);
            Assert.False(ui.File.CommandLinks[0].Enabled);
            ui.Click(ui.ToolBar.CommandLinks[0]);
            Assert.Equal(0, clicks);

            ui.Click(ui.ToolBar.CommandLinks[1]);
            Assert.True(ui.Bold.Checked);
        }
    }

    // A control given another command runs only that one, once per click.
    [Fact]
    public void ControlGivenAnotherCommandRunsItOncePerClick()
    {
        using (var ui = new Ui())
        {
            var button = new Button();
            ui.Form.Controls.Add(button);
            var other = new CalviNix { Text = "Other" };
            ui.Holder.Commands.Add(other);
            int opens = 0, others = 0;
            ui.Open.Click += (s, e) => opens++;
            other.Click += (s, e) => others++;
            ui.Holder.SetCalviNix(button, ui.Open);
            ui.Holder.SetCalviNix(button, other);
            button.PerformClick();
            Assert.Equal(0, opens);
            Assert.Equal(1, others);
        }
    }

    // Commands set over others release them, and a range holding one already there still adds the rest.
    [Fact]
    public void CommandRangesKeepOwnersInStep()
    {
        using (var ui = new Ui())
        {
            var a = new CalviNix { Text = "A" };
            var b = new CalviNix { Text = "B" };
            ui.Holder.Commands.SetRange(0, new[] { a });
            Assert.Null(ui.Open.Owner);
            Assert.Same(a, ui.Holder.Commands[0]);
            ui.Holder.Commands.AddRange(new[] { a, b });
            Assert.Same(ui.Holder, b.Owner);
            Assert.True(ui.Holder.Commands.Contains(b));
        }
    }

    // A command set over another by index releases the one it replaces.
    [Fact]
    public void CommandSetByIndexReleasesTheReplacedOne()
    {
        using (var ui = new Ui())
        {
            var a = new CalviNix { Text = "A" };
            ui.Holder.Commands[0] = a;
            Assert.Null(ui.Open.Owner);
            Assert.Same(a, ui.Holder.Commands[0]);
        }
    }

    // Tab and Shift+Tab on a toolbar with nothing to move to leave it as it was.
    [Fact]
    public void TabKeysOnToolbarWithoutEnabledLinks()
    {
        using (var ui = new Ui())
        {
            ui.Open.Enabled = false;
            ui.Bold.Enabled = false;
            var addIn = typeof(C1ToolBar).GetProperty("C1.Win.Command.IBarInternal.BarAddIn",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(ui.ToolBar);
            foreach (var name in new[] { "NavigateKeyTab", "NavigateKeyShiftTab" })
            {
                addIn.GetType().GetMethod(name).Invoke(addIn, null);
                Assert.False((bool)addIn.GetType().GetProperty("ChangingActiveState").GetValue(addIn));
            }
        }
    }

    [Fact]
    public void DockingTabSelectsPage()
    {
        using (var form = new Form { ClientSize = new Size(300, 200) })
        {
            var tab = Create(() => new C1DockingTab());
            tab.Dock = DockStyle.Fill;
            for (int i = 0; i < 3; i++)
                tab.TabPages.Add(new C1DockingTabPage { Text = "Page " + i });
            form.Controls.Add(tab);
            form.Show();
            int changed = 0;
            tab.SelectedIndexChanged += (s, e) => changed++;

            tab.SelectedIndex = 2;
            Application.DoEvents();

            Assert.Equal(1, changed);
            Assert.Same(tab.TabPages[2], tab.SelectedTab);
            Assert.True(tab.TabPages[2].Visible);
            Assert.False(tab.TabPages[0].Visible);
        }
    }
}
