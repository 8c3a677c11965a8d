using System.Drawing;
using C1.Framework;
using System.Windows.Forms;

namespace C1.Win.Input.Pickers.FontPicker
{
    /// <summary>
    /// Draws text with TextRenderer, centred vertically inside the margins and padding.
    /// </summary>
    internal class FontLabelElement : TextElement
    {
        public FontLabelElement(Framework.Style style, string text)
            : base(style, text)
        {

        }
        public override void RenderContent(Graphics g, Rectangle r)
        {
            // The font the element draws with (the picker's cached one): not ours to dispose.
            Font f = GetFont(this);
            {
                r = Style.MarginsRtl.Deflate(r);

	            if (Text != null)
				{
		            r = Style.PaddingRtl.Deflate(r);

		            Size textSize = TextRenderer.MeasureText(Text, f);

		            // Center vertically
					// Move text center a little bit upper by 1 pixel
		            int difference = r.Height - textSize.Height;
		            // Subtracting 1 before halving moves the text one pixel up when the spare
		            // height is even. Example: spare height 6 gives an offset of 2, not 3.
		            r.Y += (difference - 1) / 2;
		            r.Height = textSize.Height;

		            if (r.Width > 0 && r.Height > 0 && Style.TextDirection == TextDirection.Horizontal && Text.Length > 0)
		            {
			            TextRenderer.DrawText(g, Text, f, r, GetForeColor(this, false), Style.TFormatFlags);
		            }
	            }
            }
        }
    }
}
