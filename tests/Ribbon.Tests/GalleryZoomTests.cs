using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Ribbon;
using Xunit;

// The enlarged view of a gallery item of the newer edition's ribbon (part 120, C1.Win.Ribbon: XRibbonGalleryZoomItem).
public class GalleryZoomTests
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

    // The enlarged view of an item with an image takes the image's size (its icon element draws the item's icon) and
    // passes a click on to the item.
    [Fact]
    public void ZoomedGalleryItemShowsItsImageAndClicksTheItem()
    {
        using (var form = new Form { ClientSize = new Size(640, 300) })
        using (var image = new Bitmap(32, 32))
        {
            var ribbon = Create(() => new C1Ribbon());
            ribbon.VisualStyle = VisualStyle.Custom;
            var home = new RibbonTab("Home");
            var styles = new RibbonGroup("Styles");
            var gallery = new RibbonGallery { Text = "Styles" };
            var item = new RibbonGalleryItem("Heading", image);
            gallery.Items.Add(item);
            styles.Items.Add(gallery);
            home.Groups.Add(styles);
            ribbon.Tabs.Add(home);
            form.Controls.Add(ribbon);
            form.Show();
            Application.DoEvents();

            int clicks = 0;
            item.Click += (s, e) => clicks++;
            using (var popup = new ZoomGalleryItemPopup((XRibbonGallery)gallery._xElement))
            {
                popup.CurrentItem = (XRibbonGalleryItem)item._xElement;
                Assert.True(popup.InnerItem.Width >= 32 && popup.InnerItem.Height > 32);
                popup.InnerItem.DoClick();
            }
            Assert.Equal(1, clicks);
        }
    }

    // The enlarged view draws a coloured item image in its colours: the zoom item drew every image monochrome.
    [Fact]
    public void ZoomedGalleryItemKeepsTheImageColours()
    {
        using (var form = new Form { ClientSize = new Size(640, 300) })
        using (var image = new Bitmap(32, 32))
        {
            using (var g = Graphics.FromImage(image))
                g.Clear(Color.Red);
            var ribbon = Create(() => new C1Ribbon());
            ribbon.VisualStyle = VisualStyle.Custom;
            var home = new RibbonTab("Home");
            var styles = new RibbonGroup("Styles");
            var gallery = new RibbonGallery { Text = "Styles" };
            var item = new RibbonGalleryItem("Heading", image);
            gallery.Items.Add(item);
            styles.Items.Add(gallery);
            home.Groups.Add(styles);
            ribbon.Tabs.Add(home);
            form.Controls.Add(ribbon);
            form.Show();
            Application.DoEvents();

            using (var popup = new ZoomGalleryItemPopup((XRibbonGallery)gallery._xElement))
            {
                popup.CurrentItem = (XRibbonGalleryItem)item._xElement;
                popup.Show();
                Application.DoEvents();
                var view = popup.Controls[0];
                using (var b = new Bitmap(view.Width, view.Height))
                {
                    view.DrawToBitmap(b, new Rectangle(Point.Empty, b.Size));
                    int red = 0;
                    for (int x = 0; x < b.Width; x++)
                        for (int y = 0; y < b.Height; y++)
                            if (b.GetPixel(x, y).ToArgb() == Color.Red.ToArgb())
                                red++;
                    Assert.True(red >= 32 * 32, red.ToString());
                }
            }
        }
    }
}
