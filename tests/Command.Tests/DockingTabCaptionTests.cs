using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.Command;
using Xunit;

// A docking tab with a caption, as the theme designer's main form (part 074) docks its theme tree.
public class DockingTabCaptionTests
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

    // A caption glyph asked for first with an empty area is still drawn later, and each later call
    // gets the area fitted to the glyph.
    [Fact]
    public void CaptionGlyphIsFittedOnEveryCall()
    {
        var getImage = typeof(CalviNix).Assembly.GetType("C1.Win.Command.ImageStore").GetMethod("GetImage");
        using (var glyph = new Bitmap(16, 16))
        {
            var args = new object[] { glyph, Color.Empty, Color.Red, Rectangle.Empty };
            Assert.Null(getImage.Invoke(null, args));
            for (int i = 0; i < 2; i++)
            {
                args[3] = new Rectangle(0, 0, 20, 20);
                Assert.NotNull(getImage.Invoke(null, args));
                Assert.Equal(new Rectangle(2, 2, 16, 16), args[3]);
            }
        }
    }

    // A theme without tab backgrounds leaves the tabs filled with their default colours.
    [Fact]
    public void ThemeWithoutTabBackgroundsKeepsTabColours()
    {
        using (var form = new Form { ClientSize = new Size(300, 200) })
        {
            var tab = Create(() => new C1DockingTab());
            tab.Dock = DockStyle.Fill;
            for (int i = 0; i < 2; i++)
                tab.TabPages.Add(new C1DockingTabPage { Text = "Page " + i });
            form.Controls.Add(tab);
            form.Show();
            tab.ThemeChanged(new EmptyTheme());
            var r = (Rectangle)typeof(C1DockingTabPage).GetProperty("TabRect", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(tab.TabPages[1]);
            using (var bitmap = new Bitmap(tab.Width, tab.Height))
            {
                using (var g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.Magenta);
                    var paint = typeof(Control).GetMethod("OnPaint", BindingFlags.Instance | BindingFlags.NonPublic);
                    paint.Invoke(tab, new object[] { new PaintEventArgs(g, new Rectangle(Point.Empty, tab.Size)) });
                }
                Assert.Equal(SystemColors.ButtonFace.ToArgb(), bitmap.GetPixel(r.X + 3, r.Y + r.Height / 2).ToArgb());
            }
        }
    }

    // A theme that holds no values.
    class EmptyTheme
    {
        public bool HasValue(string path) => false;
        public bool IsHidden(string path) => false;
        public bool IsTreeEmpty(string path) => true;
        public bool IsEmpty(string path) => true;
        public Image GetImage(string path) => null;
        public Font GetFont(string path, Font font) => font;
    }

    // A manager added in the designer, whose container offers a designer host with a form root,
    // takes that form as its parent container.
    [Fact]
    public void DockingManagerInDesignerTakesTheRootForm()
    {
        using (var surface = new DesignSurface())
        {
            surface.BeginLoad(typeof(Form));
            var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
            var manager = new C1DockingManager(host.Container);
            Assert.Same(host.RootComponent, manager.ParentContainer);
        }
    }
}
