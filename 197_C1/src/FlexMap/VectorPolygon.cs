/*
 * Turns a polygon geometry into screen-space rings, clips them to the map's clip bounds when the
 * shape is larger than those bounds, and records the screen bounds that HitTest later uses as a
 * quick filter. UpdateShape has to run before HitTest, because HitTest returns false while no
 * rings are stored. Each stored polygon is a list whose first array is the outer ring and whose
 * later arrays are holes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace C1.FlexMap
{
    /// <summary>
    /// Represents a polygon on a map.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class VectorPolygon : VectorItem
    {
        /// <summary>
        /// Holds one list per polygon, with the outer ring at index 0 and any holes after it; it
        /// stays null until UpdateShape has run.
        /// </summary>
        private IList<IList<C1.Win.Interop.Point[]>> _polygons;

        /// <summary>
        /// Gets the screen points of the polygons.
        /// </summary>
        public IList<IList<C1.Win.Interop.Point[]>> PolygonPoints
        {
            get { return _polygons; }
        }

        internal override void UpdateShape(IMapDevice device, C1FlexMap map)
        {
            var polygons = MapUtils.GetPolygonPoints(this.Geometry); // outer list represents multiple polygons, inner lists represent outer and inner rings (holes)
            _polygons = ConvertPoints(polygons, map);

            // Only the outer rings feed the bounding box. ConvertPoints never stores an empty
            // polygon list, so the Any filter keeps every entry.
            var rc = MapUtils.GetBounds(_polygons.Where(p => p.Any()).SelectMany(p => p[0])); // only outer ring is used for bounding box

            // Clipping is triggered by size alone. With an 800x600 clip area, a shape 900 wide is
            // clipped, while a 500x400 shape is left as it is even if it lies partly outside.
            if (rc.Width > map.ActualClipBounds.Width || rc.Height > map.ActualClipBounds.Height)
            {
                _polygons = ClippingEngine.ClipPolygons(_polygons, map.ActualClipBounds);
                // The bounds are narrowed to the clip area so that the screen bounds match the
                // clipped rings.
                rc.Intersect(map.ActualClipBounds);
            }

            SetScreenBounds(rc);
        }

        /// <summary>
        /// Drops a polygon when its list is null or empty, its outer ring is null, or its converted
        /// outer ring has fewer than 3 points. Holes are dropped one by one on the same terms. For
        /// example, an outer ring of 4 points with holes of 2 and 5 points keeps the outer ring and
        /// the 5-point hole.
        /// </summary>
        private IList<IList<C1.Win.Interop.Point[]>> ConvertPoints(IEnumerable<IList<C1.Win.Interop.Point[]>> polygons, C1FlexMap map)
        {
            var list = new List<IList<C1.Win.Interop.Point[]>>();

            foreach (var pol in polygons)
            {
                if (pol != null && pol.Count > 0)
                {
                    var outer = pol[0];
                    if (outer != null)
                    {
                        var sc = MapUtils.ConvertPoints(outer, map);

                        if (sc != null && sc.Count() >= 3)
                        {
                            var tpo = new List<C1.Win.Interop.Point[]>() { sc };

                            for (int i = 1; i < pol.Count; i++)
                            {
                                var inner = pol[i];
                                if (inner != null)
                                {
                                    sc = MapUtils.ConvertPoints(inner, map);

                                    if (sc != null && sc.Count() > 2)
                                        tpo.Add(sc);
                                }
                            }

                            list.Add(tpo);
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// The rectangle check rejects points outside the screen bounds before the costlier path
        /// test runs.
        /// </summary>
        internal override bool HitTest(IMapDevice device, C1.Win.Interop.Point point)
        {
            if (!ActualVisible || _polygons == null)
                return false;

            // Checking GetScreenBounds as the quick way to eliminate some points
            if (!GetScreenBounds().Contains(point))
                return false;

            // All polygons go into one path, so a point that falls in any of them is reported as a
            // hit.
            var pt = PathTracker.CreatePath();
            foreach (var pol in _polygons)
            {
                pt.AddPolygon(pol);
            }

            return pt.IsVisible(point);
        }
    }
}
