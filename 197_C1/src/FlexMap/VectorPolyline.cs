/*
 * Turns a polyline geometry into lists of screen points, keeping only lines with at least two
 * points. It clips the lines to the map's clip bounds when their bounds are larger than that area,
 * and stores the screen bounds. HitTest then tests the stored lines, widened by a width that the
 * device supplies.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace C1.FlexMap
{
    /// <summary>
    /// Represents a polyline on a map.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class VectorPolyline : VectorItem
    {
        /// <summary>
        /// Stays null until UpdateShape has run, and HitTest returns false until then.
        /// </summary>
        private IList<C1.Win.Interop.Point[]> _lines;

        /// <summary>
        /// Gets the screen points of the lines.
        /// </summary>
        public IList<C1.Win.Interop.Point[]> LinePoints
        {
            get { return _lines; }
        }

        internal override void UpdateShape(IMapDevice device, C1FlexMap map)
        {
            var lines = MapUtils.GetPolylinePoints(this.Geometry);
            _lines = ConvertPoints(lines, map);

            // Bounds come from the screen points of the lines that ConvertPoints keeps.
            var rc = MapUtils.GetBounds(_lines.SelectMany(line => line));

            if (rc.Width > map.ActualClipBounds.Width || rc.Height > map.ActualClipBounds.Height)
            {
                _lines = ClippingEngine.ClipLines(_lines, map.ActualClipBounds);
                rc.Intersect(map.ActualClipBounds);
            }

            SetScreenBounds(rc);
        }

        private IList<C1.Win.Interop.Point[]> ConvertPoints(IEnumerable<C1.Win.Interop.Point[]> lines, C1FlexMap map)
        {
            // A line is dropped when conversion returns null or leaves fewer than 2 points,
            // because a single point cannot form a segment.
            return lines.Select(line => MapUtils.ConvertPoints(line, map)).Where(line => line != null && line.Count() > 1).ToList();
        }

        internal override bool HitTest(IMapDevice device, C1.Win.Interop.Point point)
        {
            if (!ActualVisible || _lines == null)
                return false;

            var pt = new PathTracker();
            // The device supplies the width, so the hit area follows the width passed to the path
            // and not only the thin geometric line.
            var width = device.GetPolylineWidth(this);

            foreach (var pol in _lines)
            {
                pt.AddLine(pol, width);
            }

            return pt.IsVisible(point);
        }
    }
}
