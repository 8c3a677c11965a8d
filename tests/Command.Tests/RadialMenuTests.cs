using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.Command;
using Xunit;

public class RadialMenuTests
{
    const int WM_MOUSEMOVE = 0x0200, WM_LBUTTONDOWN = 0x0201, WM_LBUTTONUP = 0x0202;

    // Delivers a mouse message to the menu's popup window as the system would, with the pointer at p.
    static void Mouse(C1RadialMenu menu, Point p, int msg)
    {
        Cursor.Position = p;
        var window = (NativeWindow)typeof(C1RadialMenu).GetProperty("Window", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(menu);
        var args = new object[] { Message.Create(window.Handle, msg, IntPtr.Zero, IntPtr.Zero) };
        typeof(NativeWindow).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(window, args);
    }

    [Fact]
    public void ChoosingAnItemRaisesItsClick()
    {
        using (var form = new Form { ClientSize = new Size(500, 500) })
        {
            C1RadialMenu menu;
            try { menu = new C1RadialMenu(); }
            catch (LicenseException) { menu = new C1RadialMenu(); }
            menu.UseAnimation = false;
            var items = new RadialMenuItem[4];
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = new RadialMenuItem { Text = "Item " + i };
                menu.Items.Add(items[i]);
            }
            int topClicks = 0, rightClicks = 0;
            object clicked = null;
            items[0].Click += (s, e) => topClicks++;
            items[1].Click += (s, e) => rightClicks++;
            menu.ItemClick += (s, e) => clicked = e.Item;
            form.Show();
            Application.DoEvents();

            var center = form.PointToScreen(new Point(250, 250));
            menu.ShowMenu(form, center, expand: true);
            Assert.True(menu.Visible);
            Assert.True(menu.Expanded);

            // The first item is the sector above the centre, the second the one to its right.
            var onSecond = new Point(center.X + 110, center.Y);
            Mouse(menu, onSecond, WM_MOUSEMOVE);
            Mouse(menu, onSecond, WM_LBUTTONDOWN);
            Mouse(menu, onSecond, WM_LBUTTONUP);

            Assert.Equal(0, topClicks);
            Assert.Equal(1, rightClicks);
            Assert.Same(items[1], clicked);

            // The centre button collapses the top-level menu.
            Mouse(menu, center, WM_MOUSEMOVE);
            Mouse(menu, center, WM_LBUTTONDOWN);
            Mouse(menu, center, WM_LBUTTONUP);
            Assert.False(menu.Expanded);
            menu.HideMenu();
        }
    }

    // A click that opens a submenu leaves the pointer over the submenu's item there: a second click
    // in the same place, without a move between, chooses that item.
    [Fact]
    public void SecondClickInPlaceChoosesSubmenuItem()
    {
        using (var form = new Form { ClientSize = new Size(500, 500) })
        {
            C1RadialMenu menu;
            try { menu = new C1RadialMenu(); }
            catch (LicenseException) { menu = new C1RadialMenu(); }
            menu.UseAnimation = false;
            var sub = new RadialMenuItem[4];
            for (int i = 0; i < 4; i++)
                menu.Items.Add(new RadialMenuItem { Text = "Item " + i });
            for (int i = 0; i < 4; i++)
                ((RadialMenuItem)menu.Items[1]).Items.Add(sub[i] = new RadialMenuItem { Text = "Sub " + i });
            int clicks = 0;
            sub[1].Click += (s, e) => clicks++;
            form.Show();
            Application.DoEvents();

            var center = form.PointToScreen(new Point(250, 250));
            menu.ShowMenu(form, center, expand: true);
            var onSecond = new Point(center.X + 110, center.Y);
            Mouse(menu, onSecond, WM_MOUSEMOVE);
            foreach (int msg in new[] { WM_LBUTTONDOWN, WM_LBUTTONUP, WM_LBUTTONDOWN, WM_LBUTTONUP })
                Mouse(menu, onSecond, msg);
            Assert.Equal(1, clicks);
            menu.HideMenu();
        }
    }

    // The menu is shown on screen by a window that paints it and takes the mouse through its own message
    // handling: on Mono, where layered windows are absent, a plain popup control.
    [Fact]
    public void ShownMenuIsPaintedOnScreenAndTakesClicks()
    {
        using (var form = new Form { ClientSize = new Size(500, 500) })
        {
            C1RadialMenu menu;
            try { menu = new C1RadialMenu(); }
            catch (LicenseException) { menu = new C1RadialMenu(); }
            menu.UseAnimation = false;
            int clicks = 0;
            for (int i = 0; i < 4; i++)
                menu.Items.Add(new RadialMenuItem { Text = "Item " + i });
            ((RadialMenuItem)menu.Items[1]).Click += (s, e) => clicks++;
            form.Show();
            Application.DoEvents();

            var center = form.PointToScreen(new Point(250, 250));
            menu.ShowMenu(form, center, expand: true);
            Application.DoEvents();
            var window = typeof(C1RadialMenu).GetProperty("Window", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(menu);
            var shown = (Control)window.GetType().BaseType.GetField("_monoPopup", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(window);
            var onSecond = new Point(center.X + 110, center.Y);
            Assert.True(shown.Visible && shown.IsHandleCreated && shown.Bounds.Contains(onSecond));
            using (var bmp = new Bitmap(shown.Width, shown.Height))
            {
                shown.DrawToBitmap(bmp, new Rectangle(Point.Empty, shown.Size));
                Assert.NotEqual(shown.BackColor.ToArgb(), bmp.GetPixel(onSecond.X - shown.Left, onSecond.Y - shown.Top).ToArgb());
            }

            Cursor.Position = onSecond;
            foreach (int msg in new[] { WM_MOUSEMOVE, WM_LBUTTONDOWN, WM_LBUTTONUP })
                typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(shown, new object[] { Message.Create(shown.Handle, msg, IntPtr.Zero, IntPtr.Zero) });
            Assert.Equal(1, clicks);
            menu.HideMenu();
            Assert.True(shown.IsDisposed);
        }
    }
}
