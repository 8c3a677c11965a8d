using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.Ribbon;
using Xunit;

// The context menu of the newer edition's ribbon (part 120, C1.Win.Ribbon: its own XRibbonContextMenuHolder).
public class RibbonContextMenuTests
{
    static T Create<T>(Func<T> create)
    {
        try { return create(); }
        catch (LicenseException)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            return create();
        }
    }

    static void Mouse(Control c, string method, MouseButtons button, Point p)
    {
        var args = new MouseEventArgs(button, 1, p.X, p.Y, 0);
        typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { args });
    }

    // A right click on an item raises ContextMenuPopup for that item; a handler that cancels it gets no menu, and the
    // collapse that pairs with the popup event is raised.
    [Fact]
    public void CancelledContextMenuPopupOfAnItemShowsNoMenu()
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
            ribbon.Tabs.Add(home);
            form.Controls.Add(ribbon);
            form.Show();
            Application.DoEvents();

            Component shownFor = null;
            int collapses = 0;
            ribbon.ContextMenuPopup += (s, e) =>
            {
                var args = (ContextMenuPopupEventArgs)e;
                shownFor = args.Component;
                args.Cancel = true;
            };
            ribbon.ContextMenuCollapse += (s, e) => collapses++;

            Rectangle r = ribbon.GetBounds(paste._xElement);
            var center = new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
            Mouse(ribbon, "OnMouseMove", MouseButtons.None, center);
            Mouse(ribbon, "OnMouseDown", MouseButtons.Right, center);
            Mouse(ribbon, "OnMouseUp", MouseButtons.Right, center);

            Assert.Same(paste, shownFor);
            Assert.Equal(1, collapses);
            Assert.False(ribbon.XRibbon.ContextMenuHolder.IsDroppedDown);
        }
    }
}
