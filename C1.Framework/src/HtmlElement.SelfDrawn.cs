// The HTML element as the PDF writer's HTML text uses it (part 116's PdfHtml): the marked text laid out
// to a given width, drawn in the style's brush.
using System.Drawing;

namespace C1.Framework.Html
{
    public partial class HtmlElement
    {
        /// <summary>
        /// Creates an element that draws the marked text itself, its lines wrapped at width pixels
        /// (0 or less: no limit); after layout the element takes the width of its longest line.
        /// A solid <see cref="Style.ForeBrush"/> gives the text color where the style has none.
        /// </summary>
        public HtmlElement(Style style, string html, bool rightToLeft, int width)
            : this(style, html, rightToLeft)
        {
            if (style != null && !style.HasForeColor && style.ForeBrush is SolidBrush brush)
                style.ForeColor = brush.Color;
            // Without a parent the wrap width is the element's own width, which stays automatic.
            Width = width > 0 ? width : 0;
            AutoWidth = true;
        }

        /// <summary>
        /// Gets or sets whether the element is drawn for a PDF document (set by the PDF writer).
        /// </summary>
        public bool GeneratePdfTags { get; set; }
    }
}
