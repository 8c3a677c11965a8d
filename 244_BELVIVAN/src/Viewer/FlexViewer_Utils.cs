/*
 * Declares the viewer's exception type and ScrollViewer helpers. The helpers scroll an element or
 * rectangle fully into the viewport, or test whether a rectangle already lies entirely inside it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using BELVIVAN.Document;
using System.Windows.Threading;
using System.Printing;
using System.Windows;
using BELVIVAN.Core;

namespace BELVIVAN.Viewer
{
    public class FlexViewerException : Exception
    {
        public FlexViewerException(string text) : base(text)
        {
            
        }
    }

    public static class Extensions
    {
        internal static void ScrollIntoView(this ScrollViewer sv, FrameworkElement elem)
        {
            // Transforming the point at the current offsets, not the origin, adds those offsets to
            // the element's position in the viewer. Under a pure translation this gives content
            // coordinates comparable with HorizontalOffset and VerticalOffset.
            var rpos = elem.C1TransformToVisual(sv).Transform(new Point(sv.HorizontalOffset, sv.VerticalOffset));
            var r = new Rect(rpos, new Point(rpos.X + elem.ActualWidth, rpos.Y + elem.ActualHeight));
            ScrollIntoView(sv, r);
        }

        internal static void ScrollIntoView(this ScrollViewer sv, Rect r)
        {
            // Figure out horz scrolling

            // Pan left to show element
            if (sv.HorizontalOffset > r.Left)
            {
                // The left edge is tested first, so if it is hidden the rectangle is left-aligned
                // even when it is wider than the viewport.
                sv.ScrollToHorizontalOffset(r.Left);
            }

            // Pan right to show element
            else if (sv.HorizontalOffset < r.Right - sv.ViewportWidth)
            {
                // Example: offset 100, viewport 300, right edge 420; 100 < 120, so the offset
                // becomes 120 and the right edge meets the viewport's right side.
                sv.ScrollToHorizontalOffset(r.Right - sv.ViewportWidth);
            }

            // Figure out vert scrolling

            // Pan up to show element
            if (sv.VerticalOffset > r.Top)
            {
                sv.ScrollToVerticalOffset(r.Top);
            }

            // Pan down to show element
            else if (sv.VerticalOffset < r.Bottom - sv.ViewportHeight)
            {
                sv.ScrollToVerticalOffset(r.Bottom - sv.ViewportHeight);
            }
        }

        internal static bool IsVisible(this ScrollViewer sv, Rect r)
        {
            // True only when the whole rectangle fits on both axes, with the bounds shifted by the
            // padding. Example with no padding: offset 100 and viewport 300 accept left 150 with
            // right 380, but not right 420.
            if (sv.HorizontalOffset <= r.Left + sv.Padding.Left && sv.HorizontalOffset >= r.Right - sv.ViewportWidth + sv.Padding.Left)
            {
                if (sv.VerticalOffset <= r.Top + sv.Padding.Top && sv.VerticalOffset >= r.Bottom - sv.ViewportHeight + sv.Padding.Top)
                    return true;
            }
            return false;
        }
    }
}
