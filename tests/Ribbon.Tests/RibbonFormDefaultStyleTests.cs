using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using C1.Win.Ribbon;
using Xunit;

// The newer edition's ribbon form (part 120) as the C1.Win.Themes theme designer's main form (part 074) uses it: its ribbon
// made by designer code keeps the default style, Office 2007 blue.
public class RibbonFormDefaultStyleTests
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

    // The form's corner masks (read when the form type is first used) and the Office 2007 blue images the ribbon theme
    // takes its sizes from (the window buttons, the older quick-access toolbar's backgrounds, ...).
    [Fact]
    public void ARibbonInTheDefaultStyleShowsOnTheForm()
    {
        var thrown = new List<Exception>();
        ThreadExceptionEventHandler handler = (s, e) => thrown.Add(e.Exception);
        Application.ThreadException += handler;
        try
        {
            using (var form = new C1RibbonForm { Text = "Form" })
            {
                var ribbon = Create(() => new C1Ribbon());
                ((ISupportInitialize)ribbon).BeginInit();
                var home = new RibbonTab("Home");
                var group = new RibbonGroup("Clipboard");
                group.Items.Add(new RibbonButton("Paste"));
                home.Groups.Add(group);
                ribbon.Tabs.Add(home);
                form.Controls.Add(ribbon);
                ((ISupportInitialize)ribbon).EndInit();
                form.Show();
                Application.DoEvents();
                Assert.Equal(VisualStyle.Office2007Blue, ribbon.VisualStyle);
                Assert.True(ribbon.Height > 0);
            }
        }
        finally
        {
            Application.ThreadException -= handler;
        }
        Assert.Empty(thrown);
    }
}
