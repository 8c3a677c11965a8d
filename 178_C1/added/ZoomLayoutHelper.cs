// Placement and snapping of zoomed content, written from TouchZoomHost's and InputPanelPositioner's calls;
// 234's VisualFeedBackAlgorithm is the earlier edition and does the work.
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.TouchToolKit
{
    internal static class ZoomLayoutHelper
    {
        /// <summary>The content's location inside the client for the layout mode (centred, kept in view...).</summary>
        internal static Point a(Rectangle bounds, Size clientSize, InnerPanelLayoutMode layoutMode)
            => VisualFeedBackAlgorithm.GetAdjustedLocation(bounds, clientSize, layoutMode);

        internal static Point CalculateLocation(Rectangle bounds, Size clientSize, InnerPanelLayoutMode layoutMode)
            => VisualFeedBackAlgorithm.GetAdjustedLocation(bounds, clientSize, layoutMode);

        /// <summary>The location while panning past an edge, with the boundary feedback.</summary>
        internal static Point a(Rectangle bounds, Size clientSize, BoundaryFeedbackMode feedback, InnerPanelLayoutMode layoutMode)
            => VisualFeedBackAlgorithm.GetVisualFeedBackLocation(bounds, clientSize, feedback, layoutMode);

        /// <summary>The zoom kept within the maximum and snapped to the nearest snap level within the distance.</summary>
        internal static float a(float zoom, float maxZoom, List<float> snapLevels, float snapDistance)
            => VisualFeedBackAlgorithm.GetAdjustedFactor(zoom, maxZoom, snapLevels, snapDistance);

        /// <summary>The location that keeps the center point in place while zooming from one factor to another.</summary>
        internal static Point a(float currentZoom, float targetZoom, Point center, Rectangle bounds, Size clientSize, Size unscaledSize, InnerPanelLayoutMode layoutMode)
            => VisualFeedBackAlgorithm.GetAdjustedOffsetForZoom(currentZoom, targetZoom, center, bounds, clientSize, unscaledSize, layoutMode);
    }
}
