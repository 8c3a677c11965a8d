using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Ribbon;
using Xunit;

// The simplified view's "more" button and full/simplified switch of the newer edition's ribbon (part 120, C1.Win.Ribbon).
public class MoreButtonTests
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

    static C1Ribbon CreateRibbon(Form form, Bitmap small, RibbonButton[] buttons)
    {
        var ribbon = Create(() => new C1Ribbon());
        ribbon.VisualStyle = VisualStyle.Custom;
        var home = new RibbonTab("Home");
        var first = new RibbonGroup("First");
        var second = new RibbonGroup("Second");
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i] = new RibbonButton("Button " + i) { SmallImage = small };
            (i < buttons.Length / 2 ? first : second).Items.Add(buttons[i]);
        }
        home.Groups.Add(first);
        home.Groups.Add(second);
        ribbon.Tabs.Add(home);
        form.Controls.Add(ribbon);
        return ribbon;
    }

    // The job: a simplified ribbon too narrow for its items shows the more button; the items at the end of the row
    // that do not fit leave it, and opening the button lists them (under their group's label); back in the full view
    // the groups hold them again and the button is hidden.
    [Fact]
    public void MoreButtonListsItemsThatDoNotFit()
    {
        using (var form = new Form { ClientSize = new Size(300, 300) })
        using (var small = new Bitmap(16, 16))
        {
            var buttons = new RibbonButton[8];
            var ribbon = CreateRibbon(form, small, buttons);
            ribbon.ViewMode = ViewMode.Simplified;
            form.Show();
            Application.DoEvents();

            var more = ribbon.MoreButton.XRibbonMoreButton;
            Assert.True(more.IsVisible);
            Rectangle moreBounds = ribbon.GetBounds(more);
            Assert.True(moreBounds.Right <= ribbon.Width);
            Assert.True(buttons[0]._xElement.IsVisible);
            Assert.True(ribbon.GetBounds(buttons[0]._xElement).Right <= moreBounds.Left);

            more.ClickDropDown();
            Assert.True(more.IsDroppedDown);
            var listed = more.DropDownPane.Children;
            Assert.True(listed.Count > 1);
            Assert.IsType<XRibbonGroupLabel>(listed[0]);
            // The last item of the last group is the first to go.
            Assert.Same(buttons[buttons.Length - 1]._xElement, listed[listed.Count - 1]);
            foreach (C1.Framework.Element el in listed)
                Assert.True(el is XRibbonGroupLabel || Array.Exists(buttons, b => b._xElement == el));
            more.IsDroppedDown = false;
            Application.DoEvents();
            Assert.False(more.IsDroppedDown);

            ribbon.ViewMode = ViewMode.Full;
            Application.DoEvents();
            Assert.False(more.IsVisible);
            foreach (var b in buttons)
                Assert.True(b._xElement.IsVisible);
        }
    }

    // The arrow switch at the right of the content area switches between the views when the simplified view is
    // allowed, and shows the arrow of the other view.
    [Fact]
    public void ArrowSwitchesBetweenViews()
    {
        using (var form = new Form { ClientSize = new Size(800, 300) })
        using (var small = new Bitmap(16, 16))
        {
            var ribbon = CreateRibbon(form, small, new RibbonButton[2]);
            ribbon.AllowSimplifiedView = true;
            form.Show();
            Application.DoEvents();

            var arrow = (IRibbonAccessibleElement)ribbon.XRibbon.ArrowButton;
            Assert.True(ribbon.XRibbon.ArrowButton.IsVisible);
            arrow.DoDefaultAction();
            Application.DoEvents();
            Assert.Equal(ViewMode.Simplified, ribbon.ViewMode);
            Assert.True(ribbon.XRibbon.ArrowButton.IsVisible);
            arrow.DoDefaultAction();
            Application.DoEvents();
            Assert.Equal(ViewMode.Full, ribbon.ViewMode);
        }
    }
}
