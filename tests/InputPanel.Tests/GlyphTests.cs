using System.Drawing;
using C1.Win.InputPanel;
using Xunit;

public class GlyphTests
{
    [Fact]
    public void ColoredCheckMarkIsInkOnlyWhereTheMarkIs()
    {
        // The theme's glyph images are read as dark ink on white: the corner of the check mark is no ink.
        using (var glyph = (Bitmap)InputStyle.Instance.GlyphSet.GetColored(StyleGlyph.CheckMark, Color.Red, false).Clone())
        {
            Assert.Equal(0, glyph.GetPixel(0, 0).A);
            Assert.Equal(255, glyph.GetPixel(glyph.Width - 1, 0).A);
        }
    }
}
