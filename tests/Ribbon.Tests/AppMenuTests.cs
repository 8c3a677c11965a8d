using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.C1Ribbon;
using Xunit;

// The ribbon's application menu (part 202, built by part 120 too).
public class AppMenuTests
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

    static void Click(XView view, Element element)
    {
        Rectangle r = view.GetBounds(element);
        var args = new MouseEventArgs(MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0);
        foreach (string method in new[] { "OnMouseMove", "OnMouseDown", "OnMouseUp" })
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, new object[] { args });
    }

    // A click on the application button opens the menu with its items (the view's click on release closed it again, and
    // on Mono, where no form is active under Xvfb, the popup's focus check closed it); a click on an item raises its
    // Click (the popup's message filter closed the menu first, reading no popup style on Mono) and closes the menu.
    [Fact]
    public void AppButtonClickOpensTheMenuAndAnItemIsChosen()
    {
        using (var form = new Form { ClientSize = new Size(640, 300) })
        {
            var ribbon = Create(() => new C1Ribbon());
            ribbon.VisualStyle = VisualStyle.Custom;
            var open = new RibbonButton("Open");
            ribbon.ApplicationMenu.LeftPaneItems.Add(open);
            ribbon.Tabs.Add(new RibbonTab("Home"));
            form.Controls.Add(ribbon);
            form.Show();
            Application.DoEvents();

            var menu = (XRibbonAppMenu)ribbon.ApplicationMenu._xElement;
            Click(ribbon, menu.DropDownButton);
            Application.DoEvents();
            Assert.True(menu.IsDroppedDown);
            Assert.True(open._xElement.IsVisible);

            int clicks = 0;
            open.Click += (s, e) => clicks++;
            // A real press on the item passes the popup's message filter first.
            var down = Message.Create(menu.PopupForm.XView.Handle, 0x201 /* WM_LBUTTONDOWN */, IntPtr.Zero, IntPtr.Zero);
            menu.PopupForm.PreFilterMessage(ref down);
            Click(menu.PopupForm.XView, ((XRibbonButton)open._xElement).Button);
            Application.DoEvents();
            Assert.Equal(1, clicks);
            Assert.False(menu.IsDroppedDown);
        }
    }
}
