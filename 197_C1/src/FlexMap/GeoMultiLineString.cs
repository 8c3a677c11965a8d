/*
 * Groups line strings as a multi-curve and computes its bounds directly from all of their points,
 * caching the result.
 */
using System.Collections.Generic;
using System.Linq;
using Rect = C1.Win.Interop.Rect;

namespace C1.FlexMap
{
    public sealed class GeoMultiLineString : GeoMultiCurve
    {
        public GeoMultiLineString(IEnumerable<GeoLineString> lines) : 
            base(GeoGeometryType.MultiLineString, lines.Cast<GeoCurve>())
        {
        }

        /// <summary>
        /// Gets a collection of <see cref="GeoLineString"/>.
        /// </summary>
        public IEnumerable<GeoLineString> Lines => Geometries.Cast<GeoLineString>();

        private Rect? _bounds;
        /// <summary>
        /// Example: points (0,0), (2,1) and (5,-3) give Rect(0, -3, 5, 4).
        /// </summary>
        public override Rect Bounds => _bounds
                ?? (_bounds = GetPointsBounds(Lines.SelectMany(x => x.Points))).Value;
    }
}
