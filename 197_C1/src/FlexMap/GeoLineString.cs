using System;
using System.Collections.Generic;
using System.Linq;
using Rect = C1.Win.Interop.Rect;

namespace C1.FlexMap
{
    /// <summary>
    /// Instances of this class are geometric exemplars of curves.
    /// </summary>
    public class GeoLineString : GeoCurve
    {
        private readonly List<GeoPoint> _points;

        public GeoLineString(IEnumerable<GeoPoint> points) : base(GeoGeometryType.LineString)
        {
            if (points == null)
                throw new ArgumentNullException(nameof(points));

            // The points are copied, so the line string owns its list and the cached values stay
            // consistent with it.
            _points = points.ToList();
        }

        /// <summary>
        /// Gets a collection of <see cref="GeoPoint"/>.
        /// </summary>
        public IEnumerable<GeoPoint> Points => _points;

        /// <summary>
        /// Indicates whether the GeoMetry is empty.
        /// </summary>
        public override bool IsEmpty => _points.Count == 0;

        /// <summary>
        /// Each flag is computed once and cached; the points are never changed after construction.
        /// </summary>
        private bool? _is3D;
        public override bool Is3D => _is3D
                ?? (_is3D = Points.Any(p => p.Is3D)).Value;

        private bool? _isMeasured;
        public override bool IsMeasured => _isMeasured
                ?? (_isMeasured = Points.Any(p => p.IsMeasured)).Value;

        private int? _pointsCount;
        public override int PointsCount => _pointsCount
                ?? (_pointsCount = Points.Count()).Value;

        private Rect? _bounds;
        /// <summary>
        /// An empty line string gives inverted bounds, not Rect.Empty; see GetPointsBounds.
        /// </summary>
        public override Rect Bounds => _bounds
                ?? (_bounds = GetPointsBounds(Points)).Value;
    }
}
