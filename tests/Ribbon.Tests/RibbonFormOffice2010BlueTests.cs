using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using C1.Win.C1Ribbon;
using Xunit;

// The ribbon form on Mono, as the theme designer's main form (part 080) uses it: with an Office 2010 blue ribbon.
public class RibbonFormOffice2010BlueTests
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

    // Shows the form, moves and sizes it, and gives back what its window messages threw.
    static List<Exception> ShowAndResize(Form form)
    {
        var thrown = new List<Exception>();
        ThreadExceptionEventHandler handler = (s, e) => thrown.Add(e.Exception);
        Application.ThreadException += handler;
        try
        {
            form.Show();
            Application.DoEvents();
            form.Bounds = new Rectangle(20, 20, 700, 400);
            Application.DoEvents();
        }
        finally
        {
            Application.ThreadException -= handler;
        }
        return thrown;
    }

    // Mono's Control constructor asks a control's CreateParams before the derived constructor runs (the glow windows'
    // read their manager), and it sends WM_WINDOWPOSCHANGED without a WINDOWPOS.
    [Fact]
    public void ARibbonFormConstructsAndShows()
    {
        using (var form = new C1RibbonForm { Text = "Form" })
        {
            Assert.Empty(ShowAndResize(form));
            Assert.Equal(new Size(700, 400), form.Size);
        }
    }

    // The Office 2010 blue theme images the ribbon reads for its sizes (the QAT arrow, scroll arrows, caption
    // buttons, group launcher, separators, ...): an Office 2010 blue ribbon lays out on the form.
    [Fact]
    public void AnOffice2010BlueRibbonLaysOutOnTheForm()
    {
        using (var form = new C1RibbonForm { VisualStyle = VisualStyle.Office2010Blue })
        {
            var ribbon = Create(() => new C1Ribbon());
            ribbon.VisualStyle = VisualStyle.Office2010Blue;
            var home = new RibbonTab("Home");
            var group = new RibbonGroup("Clipboard") { HasLauncherButton = true };
            group.Items.Add(new RibbonButton("Paste"));
            group.Items.Add(new RibbonSeparator());
            group.Items.Add(new RibbonButton("Copy"));
            home.Groups.Add(group);
            ribbon.Tabs.Add(home);
            form.Controls.Add(ribbon);
            Assert.Empty(ShowAndResize(form));
            Assert.True(ribbon.Height > 0);
            Assert.True(ribbon.GetBounds(group.Items[2]._xElement).Left > ribbon.GetBounds(group.Items[0]._xElement).Left);
        }
    }
}
