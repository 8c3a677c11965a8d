// The glyphs of the newer edition's simplified view (StyleGlyph.TabMore, TabPin, TabArrowUp, TabArrowDown: its "more"
// button and full/simplified switch, part 120), which the style's glyph resources do not hold: drawn here black on
// white, as the glyph set reads its glyphs (the darker a pixel, the more of the glyph's colour it takes).
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.C1Ribbon
{
    public partial class RibbonStyle
    {
        /// <summary>
        /// Draws the glyph of a simplified-view member of <see cref="StyleGlyph"/>; null for the other glyphs.
        /// </summary>
        internal static Image DrawTabGlyph(StyleGlyph glyph)
        {
            Bitmap bmp;
            switch (glyph)
            {
                case StyleGlyph.TabMore:
                    // Three dots in a row.
                    bmp = new Bitmap(16, 16);
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        g.Clear(Color.White);
                        for (int x = 2; x < 16; x += 5)
                            g.FillRectangle(Brushes.Black, x, 7, 2, 2);
                    }
                    return bmp;
                case StyleGlyph.TabArrowUp:
                case StyleGlyph.TabArrowDown:
                    // A chevron pointing up (collapse to the simplified view) or down (expand to the full view).
                    bmp = new Bitmap(11, 6);
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        g.Clear(Color.White);
                        g.SmoothingMode = SmoothingMode.None;
                        for (int i = 0; i < 5; i++)
                        {
                            int y = glyph == StyleGlyph.TabArrowUp ? 5 - i : i;
                            g.FillRectangle(Brushes.Black, i, y, 2, 1);
                            g.FillRectangle(Brushes.Black, 9 - i, y, 2, 1);
                        }
                    }
                    return bmp;
                case StyleGlyph.TabPin:
                    // A push pin: head, cross bar and needle.
                    bmp = new Bitmap(10, 12);
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        g.Clear(Color.White);
                        g.SmoothingMode = SmoothingMode.None;
                        g.DrawRectangle(Pens.Black, 3, 0, 3, 5);
                        g.FillRectangle(Brushes.Black, 1, 6, 8, 1);
                        g.FillRectangle(Brushes.Black, 4, 7, 2, 5);
                    }
                    return bmp;
            }
            return null;
        }
    }
}
