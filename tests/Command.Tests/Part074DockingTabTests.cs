using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.Command;
using Xunit;

// A docking tab with a caption, as the theme designer's main form (part 074) docks its theme tree.
public class Part074DockingTabTests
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

    // The page's caption draws its pin and close buttons with the command library's images (ImageStore).
    [Fact]
    public void APageWithACaptionPaintsItsButtons()
    {
        using (var form = new Form { ClientSize = new Size(300, 200) })
        {
            var dock = Create(() => new CalviNixDock());
            var tab = Create(() => new C1DockingTab());
            var page = new C1DockingTabPage { Text = "Theme tree", CaptionVisible = true };
            tab.CanAutoHide = true;
            tab.ShowCaption = true;
            tab.TabPages.Add(page);
            dock.Controls.Add(tab);
            form.Controls.Add(dock);
            form.Show();

            using (var bitmap = new Bitmap(page.Width, page.Height))
            using (var g = Graphics.FromImage(bitmap))
            {
                var paint = typeof(Control).GetMethod("OnPaint", BindingFlags.Instance | BindingFlags.NonPublic);
                paint.Invoke(page, new object[] { new PaintEventArgs(g, new Rectangle(Point.Empty, page.Size)) });
            }
        }
    }
}
