/*
 * Groups points as a collection geometry and takes its bounds from the points' own coordinates.
 */
using System.Collections.Generic;
using System.Linq;
using Rect = C1.Win.Interop.Rect;

namespace C1.FlexMap
{
    public sealed class GeoMultiPoint : GeoGeometryCollection
    {
        public GeoMultiPoint(IEnumerable<GeoPoint> points) : base (GeoGeometryType.MultiPoint, points.Cast<GeoGeometry>())
        {
        }

        /// <summary>
        /// Gets a collection of <see cref="GeoPoint"/>.
        /// </summary>
        public IEnumerable<GeoPoint> Points => Geometries.Cast<GeoPoint>();

        /// <summary>
        /// A point is never empty, so any member makes the collection non-empty.
        /// </summary>
        public override bool IsEmpty => !Points.Any();

        private Rect? _bounds;
        /// <summary>
        /// Cached after first read; points (1,2) and (4,0) give Rect(1, 0, 3, 2).
        /// </summary>
        public override Rect Bounds => _bounds
                ?? (_bounds = GetPointsBounds(Points)).Value;
    }
}
