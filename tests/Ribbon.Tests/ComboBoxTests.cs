using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.C1Ribbon;
using Xunit;

// The ribbon's combo box (part 202).
public class ComboBoxTests
{
    static void Click(XView view, Element element)
    {
        Rectangle r = view.GetBounds(element);
        var args = new MouseEventArgs(MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0);
        foreach (string method in new[] { "OnMouseMove", "OnMouseDown", "OnMouseUp" })
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, new object[] { args });
    }

    // A click on the drop-down button of a combo whose text box has the focus opens its list, at its items' size, each
    // time, and the text box keeps the focus; the button's arrow is styled as one (its style took another slot's name).
    [Fact]
    public void ButtonOpensTheListEachTime()
    {
        using (var form = new Form { ClientSize = new Size(640, 300) })
        {
            C1Ribbon ribbon;
            try { ribbon = new C1Ribbon(); }
            catch (System.ComponentModel.LicenseException) { ribbon = new C1Ribbon(); }
            ribbon.VisualStyle = VisualStyle.Custom;
            var size = new RibbonComboBox { Text = "11" };
            size.Items.Add(new RibbonButton("9"));
            size.Items.Add(new RibbonButton("11"));
            var group = new RibbonGroup("Font");
            group.Items.Add(size);
            var home = new RibbonTab("Home");
            home.Groups.Add(group);
            ribbon.Tabs.Add(home);
            form.Controls.Add(ribbon);
            form.Show();
            Application.DoEvents();

            var combo = (XRibbonComboBox)size._xElement;
            Element arrow = combo.DropDownButton.Children[combo.DropDownButton.Children.Count - 1];
            Assert.Equal("DropDownArrow", arrow.Style.Name);
            Control box = combo.GetFocusableControl();
            box.Focus();
            for (int i = 0; i < 2; i++)
            {
                Click(ribbon, combo.DropDownButton);
                Application.DoEvents();
                Assert.True(combo.IsDroppedDown, "opening " + i);
                Assert.True(combo.PopupForm.Width > 20, "popup " + combo.PopupForm.Bounds);
                Assert.True(box.Focused);
                Click(ribbon, combo.DropDownButton);
                Application.DoEvents();
                Assert.False(combo.IsDroppedDown);
                // A click within 100 ms of a close-up opens nothing (it is the click that closed the list).
                System.Threading.Thread.Sleep(150);
            }
        }
    }
}
