using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.C1Ribbon;
using Xunit;

// The ribbon's item tips through C1.Framework's super tooltip.
public class RibbonSuperTooltipTests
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

    // The job: a super tooltip on a ribbon button shows its formatted text: when the mouse rests on the button, the
    // tip pops up with the marked text laid out, the bold part as a bold run.
    [Fact]
    public void SuperTooltipOnARibbonButtonShowsItsFormattedText()
    {
        using (var form = new Form { ClientSize = new Size(640, 300), StartPosition = FormStartPosition.Manual, Location = new Point(100, 100) })
        {
            var ribbon = Create(() => new C1Ribbon());
            ribbon.VisualStyle = VisualStyle.Custom;
            // Xvfb has no window manager to make the form the active one.
            ribbon.ToolTipSettings.ShowAlways = true;
            var home = new RibbonTab("Home");
            var clipboard = new RibbonGroup("Clipboard");
            var paste = new RibbonButton("Paste") { ToolTip = "<b>Paste</b> the contents of the clipboard" };
            clipboard.Items.Add(paste);
            home.Groups.Add(clipboard);
            ribbon.Tabs.Add(home);
            form.Controls.Add(ribbon);
            form.Show();
            form.Activate();
            Application.DoEvents();

            Rectangle r = ribbon.GetBounds(paste._xElement);
            var center = new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
            // The pointer itself stays off the form: the ribbon's hot tracking asks which window is under it through
            // user32's GetParent, which Mono lacks; the mouse messages below reach the button all the same.
            Cursor.Position = Point.Empty;
            var onMouseEnter = typeof(Control).GetMethod("OnMouseEnter", BindingFlags.Instance | BindingFlags.NonPublic);
            onMouseEnter.Invoke(ribbon, new object[] { EventArgs.Empty });
            typeof(Control).GetMethod("OnMouseMove", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(ribbon, new object[] { new MouseEventArgs(MouseButtons.None, 0, center.X, center.Y, 0) });
            Assert.Equal(paste.ToolTip, ribbon.EffectiveTooltip.GetToolTip(ribbon));
            // Mono's tool tip starts its timer only when the mouse enters a control that already has a tip.
            onMouseEnter.Invoke(ribbon, new object[] { EventArgs.Empty });

            var wait = Stopwatch.StartNew();
            while (ribbon.EffectiveTooltip.FormattedContent == null && wait.ElapsedMilliseconds < 5000)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }

            var content = ribbon.EffectiveTooltip.FormattedContent;
            Assert.NotNull(content);
            var runs = content.Children.Cast<Element>().OfType<TextElement>().ToList();
            var bold = runs.Single(t => t.Text == "Paste");
            Assert.True(bold.Style.Font.Bold);
            Assert.DoesNotContain(runs, t => t.Text.Contains("<"));
            Assert.True(content.Width > bold.Width);
        }
    }
}
