using System.Drawing;
using System.Windows.Forms;
using C1.Win.Input;
using Xunit;

/// <summary>A combo box whose items are HTML: the list and the editor show them through the HTML element layer.</summary>
public class HtmlComboBoxTests
{
    private static int Pixels(Control c, System.Func<Color, bool> match)
    {
        using (var bmp = new Bitmap(c.Width, c.Height))
        {
            c.DrawToBitmap(bmp, new Rectangle(0, 0, c.Width, c.Height));
            int count = 0;
            for (int x = 0; x < bmp.Width; x++)
                for (int y = 0; y < bmp.Height; y++)
                    if (match(bmp.GetPixel(x, y)))
                        count++;
            return count;
        }
    }

    private static bool IsRed(Color c) => c.R > 200 && c.G < 60 && c.B < 60;

    [Fact]
    public void ComboBox_HtmlItemMode_ShowsTheItemsTextAndImage()
    {
        using (var form = new Form { ShowInTaskbar = false })
        using (var images = new ImageList { ImageSize = new Size(12, 12) })
        {
            var dot = new Bitmap(12, 12);
            using (var g = Graphics.FromImage(dot))
                g.Clear(Color.Red);
            images.Images.Add("dot", dot);
            var combo = Controls.Create(() => new C1ComboBox());
            combo.SetBounds(0, 0, 160, 24);
            combo.ItemMode = ComboBoxItemMode.Html;
            combo.ItemsImageList = images;
            combo.Items.Add("<img src='dot'><b>Red</b> apple");
            combo.Items.Add("<i>Green</i> leaf");
            form.Controls.Add(combo);
            form.Show();

            // The selected item's image is the editor's icon.
            Assert.Equal(0, Pixels(combo, IsRed));
            combo.SelectedIndex = 0;
            Assert.True(Pixels(combo, IsRed) > 50);

            // The open list draws each item's elements: the image and the text runs.
            combo.DroppedDown = true;
            var list = ((Form)combo.DropDownForm).Controls[0];
            Assert.True(Pixels(list, IsRed) > 50);
            Assert.True(Pixels(list, c => c.A == 255 && c.GetBrightness() < 0.4f) > 40);
        }
    }
}
