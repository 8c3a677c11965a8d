using System.Drawing;
using System.Windows.Forms;
using C1.Win.Input;
using Xunit;

/// <summary>What the editors draw: texts in their views and hosted editors over the whole control.</summary>
public class DrawingTests
{
    private static int DarkPixels(Control c)
    {
        using (var bmp = new Bitmap(c.Width, c.Height))
        {
            c.DrawToBitmap(bmp, new Rectangle(0, 0, c.Width, c.Height));
            int dark = 0;
            for (int x = 0; x < bmp.Width; x++)
                for (int y = 0; y < bmp.Height; y++)
                    if (bmp.GetPixel(x, y).GetBrightness() < 0.4f)
                        dark++;
            return dark;
        }
    }

    [Fact]
    public void Button_DrawsItsText()
    {
        using (var empty = Controls.Create(() => new C1Button()))
        using (var button = Controls.Create(() => new C1Button()))
        {
            empty.SetBounds(0, 0, 100, 28);
            button.SetBounds(0, 0, 100, 28);
            button.Text = "Click";
            Assert.True(DarkPixels(button) > DarkPixels(empty) + 20);
        }
    }

    [Fact]
    public void TextBox_EditorSpansTheControl()
    {
        using (var form = new Form())
        using (var tb = Controls.Create(() => new C1TextBox()))
        {
            tb.SetBounds(10, 10, 200, 24);
            form.Controls.Add(tb);
            tb.Text = "abc";
            DarkPixels(tb);
            Control editor = tb.Controls[0];
            Assert.True(editor.Width > 180, "editor width " + editor.Width);
        }
    }
}
