/*
 * Static geometry helpers for zoomed content inside a client area, with content origin 0,0 at
 * rest. They compute where a content rectangle should sit when it overhangs or leaves gaps, snap
 * and clamp a zoom factor, and find how far content must move after a zoom around a centre point.
 * GetAdjustedLocation holds the core rule: no gaps at the edges, and smaller content centred in
 * MiddleCenter mode. GetAdjustedOffsetForZoom builds on it, while the two feedback methods give
 * positions for content dragged past an edge.
 */
using System.Collections.Generic;
using System.Drawing;
using System;
namespace C1.Win.TouchToolKit
{
    internal class VisualFeedBackAlgorithm
    {
        internal static Point GetVisualFeedBackLocation(Rectangle bounds, Size clientSize, BoundaryFeedbackMode boundaryFeedbackMode, InnerPanelLayoutMode layoutMode)
        {
            int offsetX = 0;
            int offsetY = 0;

            // An axis where content is smaller than the client is shifted by the centring offset
            // and the client is shrunk to the content size, so the edge checks below treat the
            // centred position as rest; the offset is added back in the return.
            if (layoutMode == InnerPanelLayoutMode.MiddleCenter)
            {
                // continue reset bounds
                if (bounds.Width < clientSize.Width)
                {
                    offsetX = (clientSize.Width - bounds.Width) / 2;
                    bounds.X = bounds.X - offsetX;
                    clientSize.Width = bounds.Width;
                }
                if (bounds.Height < clientSize.Height)
                {
                    offsetY = (clientSize.Height - bounds.Height) / 2;
                    bounds.Y = bounds.Y - offsetY;
                    clientSize.Height = bounds.Height;
                }
            }

            Point locaton = bounds.Location;
            int originX = locaton.X;
            int originY = locaton.Y;
            // heightDelta is the horizontal gap to the right of the content and widthDelta the
            // vertical gap below it; a positive value means a gap.
            int heightDelta = clientSize.Width - (originX + bounds.Width);
            int widthDelta = clientSize.Height - (originY + bounds.Height);

            // With a gap on the left, Split mode passes the gap and a tenth of the client width to
            // GetBoundaryFactor, and other modes snap back to 0; a right gap is handled only when
            // there is no left gap.
            if (originX > 0)
            {
                if (boundaryFeedbackMode == BoundaryFeedbackMode.Split)
                {
                    originX = (int)GrapeCity.Manipulation.Container.ManipulationAlgorithm.GetBoundaryFactor(originX, clientSize.Width / 10);
                }
                else
                {
                    originX = 0;
                }
            }
            else if (heightDelta > 0)
            {
                if (boundaryFeedbackMode == BoundaryFeedbackMode.Split)
                {
                    originX = originX + heightDelta - (int)GrapeCity.Manipulation.Container.ManipulationAlgorithm.GetBoundaryFactor(heightDelta, clientSize.Width / 10);
                }
                else
                {
                    // Outside Split mode the content moves right to close the gap but never past
                    // 0, so content narrower than the client ends at 0.
                    originX = originX + heightDelta;
                    if (originX > 0)
                    {
                        originX = 0;
                    }
                }
            }

            if (originY > 0)
            {
                if (boundaryFeedbackMode == BoundaryFeedbackMode.Split)
                {
                    originY = (int)GrapeCity.Manipulation.Container.ManipulationAlgorithm.GetBoundaryFactor(originY, clientSize.Height / 10);
                }
                else
                {
                    originY = 0;
                }
            }
            else if (widthDelta > 0)
            {
                if (boundaryFeedbackMode == BoundaryFeedbackMode.Split)
                {
                    originY = originY + widthDelta - (int)GrapeCity.Manipulation.Container.ManipulationAlgorithm.GetBoundaryFactor(widthDelta, clientSize.Height / 10);
                }
                else
                {
                    originY = originY + widthDelta;
                    if (originY > 0)
                    {
                        originY = 0;
                    }
                }
            }

            return new Point(originX + offsetX, originY + offsetY);
        }

        /// <summary>
        /// Returns the current overhang per axis: originX 40 gives 40; originX −50 with a 30-pixel
        /// right gap gives −30, and with an 80-pixel gap gives −50; no gap on either side gives 0.
        /// </summary>
        internal static Point GetVisualStandardFeedBackOverload(Rectangle bounds, Size clientSize)
        {
            Point locaton = bounds.Location;
            int originX = locaton.X;
            int originY = locaton.Y;
            int heightDelta = clientSize.Width - (originX + bounds.Width);
            int widthDelta = clientSize.Height - (originY + bounds.Height);
            int newX = 0;
            int newY = 0;
            if (originX > 0)
            {
                newX = originX;
            }
            else if (heightDelta > 0)
            {
                newX = -Math.Min(-originX, heightDelta);
            }

            if (originY > 0)
            {
                newY = originY;
            }
            else if (widthDelta > 0)
            {
                newY = -Math.Min(-originY, widthDelta);
            }
            return new Point(newX, newY);
        }

        /// <summary>
        /// Snaps to the first snap point closer than snapDistance (strictly), so a null list or a
        /// distance of 0 never snaps. It then clamps to 1.0..maxFactor, testing the lower bound
        /// first, so a maxFactor below 1 still yields 1.0.
        /// </summary>
        internal static float GetAdjustedFactor(float currentFactor, float maxFactor, List<float> snapPoints, float snapDistance)
        {
            if (snapPoints != null)
            {
                for (int i = 0; i < snapPoints.Count; i++)
                {
                    float currentSnapPoint = snapPoints[i];
                    if (currentFactor > snapPoints[i] - snapDistance && currentFactor < snapPoints[i] + snapDistance)
                    {
                        currentFactor = currentSnapPoint;
                        break;
                    }
                }
            }

            if (currentFactor < 1.0f)
            {
                return 1.0f;
            }
            else if (currentFactor > maxFactor)
            {
                return maxFactor;
            }
            return currentFactor;
        }

        /// <summary>
        /// With a client width of 800 and content width 600 at X −50, the right gap of 250 moves X
        /// to 200, the clamp sets 0, and MiddleCenter centring gives 100. Wider content is only
        /// pulled to close the right gap and then the left one.
        /// </summary>
        internal static Point GetAdjustedLocation(Rectangle bounds, Size clientSize, InnerPanelLayoutMode layoutMode)
        {
            int originX = bounds.Location.X;
            int originY = bounds.Location.Y;
            int widthDelta =  clientSize.Width - (originX + bounds.Width);
            int heightDelta = clientSize.Height - (originY + bounds.Height);

            if (widthDelta > 0)
            {
                originX = originX + widthDelta;
            }
            if (originX > 0)
            {
                originX = 0;
            }

            if (heightDelta > 0)
            {
                originY = originY + heightDelta;
            }
            if (originY > 0)
            {
                originY = 0;
            }
            if (layoutMode == InnerPanelLayoutMode.MiddleCenter)
            {
                // continue reset bounds
                if (bounds.Width < clientSize.Width)
                {
                    originX = (clientSize.Width - bounds.Width) / 2;
                }
                if (bounds.Height < clientSize.Height)
                {
                    originY = (clientSize.Height - bounds.Height) / 2;
                }
            }
            
            return new Point(originX, originY);
        }

        internal static Point GetAdjustedOffsetForZoom(float currentFactor, float targetFactor, Point center, Rectangle bounds, Size clientSize, Size zoomPanelOrignalSize, InnerPanelLayoutMode innerPanelLayoutMode)
        {
            if (targetFactor != currentFactor)
            {
                // At factors of 1 or more the bounds are scaled and moved so the point under
                // center stays in place; below 1 the bounds take the original panel size at the
                // same location. Equal factors leave the bounds unchanged.
                if (currentFactor >= 1.0f)
                {
                    // Location = original + (original - center) * factor + (centerdelta) - (original - center) * factor
                    // Location = original + (centerdelta)
                    Point location = bounds.Location;
                    Size size = bounds.Size;
                    Point originalCenterDelta = new Point(center.X - bounds.X, center.Y - bounds.Y);
                    size = new Size(ControlScaler.ScaleInt(size.Width, currentFactor, targetFactor), ControlScaler.ScaleInt(size.Height, currentFactor, targetFactor));
                    location.Offset(originalCenterDelta.X - ControlScaler.ScaleInt(originalCenterDelta.X, currentFactor, targetFactor),
                        originalCenterDelta.Y - ControlScaler.ScaleInt(originalCenterDelta.Y, currentFactor, targetFactor));
                    bounds = new Rectangle(location, size);
                }
                else
                {
                    bounds = new Rectangle(bounds.Location, zoomPanelOrignalSize);
                }
            }

            // The result is the correction from the zoomed location to the legal one, not an
            // absolute position.
            Point locaton = bounds.Location;
            Point newLocation = GetAdjustedLocation(bounds, clientSize, innerPanelLayoutMode);
            return new Point(newLocation.X - locaton.X, newLocation.Y - locaton.Y);
        }
    }
}
