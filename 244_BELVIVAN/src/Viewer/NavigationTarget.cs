/*
 * Describes where to navigate to, such as a page with an optional offset or rectangle, a link
 * target, or a location or context that may point outside the current document.
 */
using BELVIVAN.Document;
using C1.Util.DX;
using UW = System.Windows;

namespace BELVIVAN.Viewer
{
    internal class NavigationTarget
    {
        internal SSRSReportLocationBase Location;
        internal C1DocumentSourceContext Context;
        internal C1LinkTargetBase LinkTarget;
        internal int PageIndex;
        internal float OffsetX;
        internal float OffsetY;
        internal RectF Rect;
        internal bool HasOffset;
        internal bool HasRect;

        internal NavigationTarget() { }

        internal NavigationTarget(int pageIndex)
        {
            PageIndex = pageIndex;
        }
        
        internal NavigationTarget(int pageIndex, float offsetX, float offsetY)
        {
            PageIndex = pageIndex;
            OffsetX = offsetX;
            OffsetY = offsetY;
            HasOffset = true;
        }

        /// <summary>
        /// The rectangle's top-left corner always becomes the offset; HasRect is true only when
        /// rect.HasSpace is.
        /// </summary>
        internal NavigationTarget(int pageIndex, RectF rect)
        {
            PageIndex = pageIndex;
            Rect = rect;
            HasRect = rect.HasSpace;
            OffsetX = rect.Left;
            OffsetY = rect.Top;
            HasOffset = true;
        }

        internal NavigationTarget(C1LinkTargetBase linkTarget)
        {
            LinkTarget = linkTarget;
        }

        internal bool HasLocationOrContext
        {
            get { return Context != null || Location != null; }
        }

        /// <summary>
        /// The shallow copy keeps the page, offsets, rectangle and link target but clears Location
        /// and Context, so HasLocationOrContext is false on the result.
        /// </summary>
        internal NavigationTarget MakeLocalTarget()
        {
            var local = (NavigationTarget)this.MemberwiseClone();
            local.Location = null;
            local.Context = null;
            return local;
        }
    }
}
