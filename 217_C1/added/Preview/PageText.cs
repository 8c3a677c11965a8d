using System.Collections.Generic;
using System.Drawing;
using C1.FenleVel.Export;

namespace C1.FenleVel
{
    // The text of a generated page with the place of each line: the preview's selection and text search
    // (C1.Win.FenleVel) find and mark text by it. The page is walked as its export walks it (added/Export), and the
    // lines are kept instead of written.

    /// <summary>A line of text on a page: its text, font, and the box it is aligned in (points from the page's top left).</summary>
    public sealed class PageTextLine
    {
        internal PageTextLine(string text, Font font, RectangleF box, StringAlignment alignment)
        {
            Text = text;
            Font = font;
            Box = box;
            Alignment = alignment;
        }

        public string Text { get; private set; }

        public Font Font { get; private set; }

        /// <summary>The box the line is drawn in (its width is the width of the text's area, not of the text).</summary>
        public RectangleF Box { get; private set; }

        /// <summary>How the line is aligned in the box's width.</summary>
        public StringAlignment Alignment { get; private set; }
    }

    public sealed partial class Page
    {
        /// <summary>The lines of text of the page (header, body, footer) with their places, in drawing order.</summary>
        public IList<PageTextLine> GetTextLines()
        {
            TextCollector collector = new TextCollector();
            Export(collector);
            return collector.Lines;
        }

        private sealed class TextCollector : IPageCanvas
        {
            public readonly List<PageTextLine> Lines = new List<PageTextLine>();

            public void BeginPage(SizeF size)
            {
            }

            public void FillRectangle(Color color, RectangleF bounds)
            {
            }

            public void DrawRectangle(Pen pen, RectangleF bounds)
            {
            }

            public void DrawLine(Pen pen, PointF from, PointF to)
            {
            }

            public void DrawString(string text, Font font, Color color, RectangleF bounds, StringAlignment alignment)
            {
                Lines.Add(new PageTextLine(text, font, bounds, alignment));
            }

            public void DrawImage(Image image, RectangleF bounds)
            {
            }
        }
    }
}
