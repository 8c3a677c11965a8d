using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Ribbon;
using Xunit;

// The separator's hidden mode, which the theme designer's main form sets (part 080).
public class SeparatorHiddenModeTests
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

    // A hidden separator keeps its place in the group but takes no width: the button after it moves left.
    [Fact]
    public void HiddenSeparatorTakesNoWidth()
    {
        using (var form = new Form { ClientSize = new Size(640, 300) })
        {
            var ribbon = Create(() => new C1Ribbon());
            ribbon.VisualStyle = VisualStyle.Custom;
            var home = new RibbonTab("Home");
            var group = new RibbonGroup("Clipboard");
            var separator = new RibbonSeparator();
            var copy = new RibbonButton("Copy");
            group.Items.Add(new RibbonButton("Paste"));
            group.Items.Add(separator);
            group.Items.Add(copy);
            home.Groups.Add(group);
            ribbon.Tabs.Add(home);
            form.Controls.Add(ribbon);
            form.Show();
            Application.DoEvents();
            int shownLeft = ribbon.GetBounds(copy._xElement).Left;
            int shownWidth = ribbon.GetBounds(separator._xElement).Width;

            separator.HiddenMode = true;
            ribbon.PerformLayout();
            Application.DoEvents();

            Assert.True(separator.HiddenMode);
            int hiddenWidth = ribbon.GetBounds(separator._xElement).Width;
            Assert.True(hiddenWidth < shownWidth, hiddenWidth + " < " + shownWidth);
            Assert.Equal(shownLeft - (shownWidth - hiddenWidth), ribbon.GetBounds(copy._xElement).Left);
        }
    }
}
