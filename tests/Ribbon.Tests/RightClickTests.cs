using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1Ribbon;
using Xunit;

// A right click on a ribbon button opens its context menu only: the button is clicked by the left button alone.
public class RightClickTests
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

    // A right press and release on Paste opens the ribbon's context menu for it and raises no Click.
    [Fact]
    public void RightClickOnAButtonOpensItsContextMenuAndRaisesNoClick()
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

            int clicks = 0;
            paste.Click += (s, e) => clicks++;
            Rectangle r = ribbon.GetBounds(paste._xElement);
            var center = new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
            Mouse(ribbon, "OnMouseMove", MouseButtons.None, center);
            Mouse(ribbon, "OnMouseDown", MouseButtons.Right, center);
            Mouse(ribbon, "OnMouseUp", MouseButtons.Right, center);

            bool menu = ribbon.XRibbon.ContextMenuHolder.IsDroppedDown;
            ribbon.XRibbon.ContextMenuHolder.IsDroppedDown = false;
            Assert.True(menu);
            Assert.Equal(0, clicks);
        }
    }
}
