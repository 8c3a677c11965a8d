using System.Windows;
using BELVIVAN.Document.Util;

namespace BELVIVAN.Document
{
    public partial class C1Page
    {
        /// <summary>
        /// Draws the page at <paramref name="pointPx"/> with the default drawing attributes (a transparent fill), as
        /// the WPF viewer (244) draws its pages and thumbnails.
        /// </summary>
        public void Draw(C1Graphics graphics, Point pointPx, Rect? visibilityRectPx, IC1HighlightingManager highlightingManager)
        {
            Draw(graphics, pointPx, visibilityRectPx, highlightingManager, DrawAttrs.Default);
        }
    }

    public partial class HitTestInfo
    {
        /// <summary>
        /// True when this hit test and <paramref name="other"/> found the same thing: the same area of the page, the
        /// same fragment and the same hyperlink (the WPF viewer (244) follows a link only when the pointer is released
        /// where it was pressed).
        /// </summary>
        public bool IsSameArea(HitTestInfo other)
        {
            if (other == null)
                return false;
            return PageArea == other.PageArea && Fragment == other.Fragment && Hyperlink == other.Hyperlink;
        }
    }

    /// <summary>The WPF viewer's (244) form of a document range's members.</summary>
    internal static class DocumentRangeExtensions
    {
        /// <summary>
        /// Gets the start and end of the range into variables passed by reference (the range's own
        /// <see cref="C1DocumentRange.GetPositions"/> takes out parameters).
        /// </summary>
        internal static void GetPositions(this C1DocumentRange range, ref C1DocumentTextPosition start, ref C1DocumentTextPosition end)
        {
            range.GetPositions(out start, out end);
        }
    }
}
