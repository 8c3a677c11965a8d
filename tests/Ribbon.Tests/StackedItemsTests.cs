using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.C1Ribbon;
using Xunit;

// Elements of the ribbon (part 202) that stack their children as their Orientation says: the quick access tool bar
// and the minimized ribbon's tab popup (both laid all their children at one spot).
public class StackedItemsTests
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

    static C1Ribbon CreateRibbon(Form form, out RibbonTab home, out RibbonButton paste, out RibbonButton copy, out RibbonToggleButton bold)
    {
        var ribbon = Create(() => new C1Ribbon());
        ribbon.VisualStyle = VisualStyle.Custom;
        home = new RibbonTab("Home");
        var clipboard = new RibbonGroup("Clipboard");
        paste = new RibbonButton("Paste");
        copy = new RibbonButton("Copy");
        clipboard.Items.Add(paste);
        clipboard.Items.Add(copy);
        var font = new RibbonGroup("Font");
        bold = new RibbonToggleButton { Text = "Bold" };
        font.Items.Add(bold);
        home.Groups.Add(clipboard);
        home.Groups.Add(font);
        ribbon.Tabs.Add(home);
        form.Controls.Add(ribbon);
        return ribbon;
    }

    // Paste and Copy on the quick access tool bar stand side by side, and a click on each runs its own item (both stood
    // at one spot, where a click ran Copy only).
    [Fact]
    public void QatItemsStandSideBySideAndEachClickRunsItsOwnItem()
    {
        using (var form = new Form { ClientSize = new Size(640, 300) })
        {
            var ribbon = CreateRibbon(form, out _, out RibbonButton paste, out RibbonButton copy, out _);
            ribbon.Qat.Items.Add(paste);
            ribbon.Qat.Items.Add(copy);
            form.Show();
            Application.DoEvents();

            string clicked = "";
            paste.Click += (s, e) => clicked += "Paste ";
            copy.Click += (s, e) => clicked += "Copy ";
            ElementList items = ribbon.Qat.XRibbonQat.Children;
            Click(ribbon, items[0]);
            Click(ribbon, items[1]);
            Assert.Equal("Paste Copy ", clicked);
        }
    }

    // Sorting the tool bar's item links puts its items in the same order, so removing a link by index removes its own
    // item.
    [Fact]
    public void SortedQatLinksKeepTheirItemsInStep()
    {
        using (var form = new Form { ClientSize = new Size(640, 300) })
        {
            var ribbon = CreateRibbon(form, out _, out RibbonButton paste, out RibbonButton copy, out _);
            ribbon.Qat.ItemLinks.Add(paste);
            ribbon.Qat.ItemLinks.Add(copy);
            form.Show();
            Application.DoEvents();

            ribbon.Qat.ItemLinks.Sort(Comparer<object>.Create((a, b) => string.Compare(((RibbonButton)a).Text, ((RibbonButton)b).Text)));
            Assert.Equal(new[] { "Copy", "Paste" }, ribbon.Qat.Items.Cast<RibbonButton>().Select(i => i.Text));
            ribbon.Qat.ItemLinks.RemoveAt(0);
            Assert.Equal(new[] { "Paste" }, ribbon.Qat.Items.Cast<RibbonButton>().Select(i => i.Text));
            Assert.Equal(1, ribbon.Qat.XRibbonQat.Children.Count);
        }
    }

    // The minimized ribbon's popup of a tab shows its groups side by side, and a click on Paste there runs Paste (the
    // groups lay at one spot, and the click toggled Bold).
    [Fact]
    public void MinimizedRibbonsTabPopupShowsItsGroupsSideBySide()
    {
        using (var form = new Form { ClientSize = new Size(640, 300) })
        {
            var ribbon = CreateRibbon(form, out RibbonTab home, out RibbonButton paste, out _, out RibbonToggleButton bold);
            form.Show();
            ribbon.Minimized = true;
            Application.DoEvents();

            Click(ribbon, home.XRibbonTab);
            Application.DoEvents();
            XRibbonTabPopup popup = home.XRibbonTab.TabPopup;
            Assert.True(popup.IsDroppedDown);
            int pastes = 0;
            paste.Click += (s, e) => pastes++;
            Click(popup.PopupForm.XView, ((XRibbonButton)paste._xElement).Button);
            Application.DoEvents();
            Assert.Equal(1, pastes);
            Assert.False(bold.Pressed);
        }
    }
}
