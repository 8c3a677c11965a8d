/*
 * Bundles the pixel-space rectangles that a render fragment is drawn with, together with its
 * highlighting manager and border parameters. The visibility, background and content rectangles
 * each have a nullable clip or limit that may be absent.
 */
using System.ComponentModel;
using System.Windows;

namespace BELVIVAN.Document
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public struct FragmentDrawParams
    {
        public IC1HighlightingManager HighlightingManager;
        public Rect BoundsPx;
        public Rect? VisibilityRectPx;
        public bool HasDrawOffset;
        public Rect DrawingBoundsPx;
        public Rect BackgroundBoundsPx;
        public Rect? BackgroundClipRectPx;
        public Rect ContentBoundsPx;
        public Rect? ContentClipRectPx;
        public BorderParams Borders;
    }
}
