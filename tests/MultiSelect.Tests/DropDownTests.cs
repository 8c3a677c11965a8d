using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.Input;
using Xunit;

public class DropDownTests
{
    [Fact]
    public void MultiSelectDropDownIsAsTallAsItsItems()
    {
        using (var form = new Form { ClientSize = new Size(360, 300), ShowInTaskbar = false })
        {
            var ms = Controls.Create(() => new C1MultiSelect());
            ms.SetBounds(10, 10, 340, 30);
            foreach (var fruit in new[] { "Apple", "Banana", "Cherry", "Grape", "Mango" })
                ms.Items.Add(fruit);
            form.Controls.Add(ms);
            form.Show();
            Application.DoEvents();

            ms.DroppedDown = true;
            Application.DoEvents();
            Assert.True(ms.DroppedDown);
            // The drop-down window (internal) holds the check list of the five items.
            var dropDown = (Control)typeof(C1MultiSelect).GetField("_multiSelectDropDown", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ms);
            Assert.True(dropDown.Height > 5 * 12, "drop-down height " + dropDown.Height);
            ms.DroppedDown = false;
        }
    }

    [Fact]
    public void MultiSelectDropDownShowsItsItemsOnTheScreen()
    {
        using (var form = new Form { ClientSize = new Size(360, 300), ShowInTaskbar = false })
        {
            var ms = Controls.Create(() => new C1MultiSelect());
            ms.SetBounds(10, 10, 340, 30);
            ms.Items.Add("Apple");
            ms.Items.Add("Banana");
            form.Controls.Add(ms);
            form.Show();
            ms.DroppedDown = true;
            Application.DoEvents();
            // The window's pixels on the screen: the items' dark text, not the form under it.
            var dropDown = (Control)typeof(C1MultiSelect).GetField("_multiSelectDropDown", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ms);
            var bounds = dropDown.RectangleToScreen(dropDown.ClientRectangle);
            int dark = 0;
            using (var bmp = new Bitmap(bounds.Width, bounds.Height))
            {
                using (var g = Graphics.FromImage(bmp))
                    g.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
                for (int x = 0; x < bmp.Width; x++)
                    for (int y = 0; y < bmp.Height; y++)
                        if (bmp.GetPixel(x, y).GetBrightness() < 0.3f)
                            dark++;
            }
            ms.DroppedDown = false;
            Assert.True(dark > 50, dark + " dark pixels");
        }
    }
}
