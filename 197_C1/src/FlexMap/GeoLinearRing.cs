using System.Collections.Generic;
using System.Linq;
using Point = C1.Win.Interop.Point;

namespace C1.FlexMap
{
    /// <summary>
    /// Represents a single, connected, simple line.
    /// </summary>
    /// <remarks>
    /// Each LinearRing's first point is same with last point.
    /// </remarks>
    public sealed class GeoLinearRing : GeoLineString
    {
        public GeoLinearRing(IEnumerable<GeoPoint> points) : base(points)
        {
        }

        private Point? _center;

        /// <summary>
        /// Gets centroid of Line String
        /// </summary>
        public override Point Center
        {
            // The centroid is computed once and cached. Points is already a List, so the IList
            // cast succeeds and no copy is made.
            get => _center
                ?? (_center = PolygonCentroid(Points as IList<GeoPoint> ?? Points.ToList())).Value;
        }

        /// <summary>
        /// Calculates centroid of a Line String
        /// </summary>
        /// <param name="points">Points where 1st = last</param>
        /// <returns></returns>
        private Point PolygonCentroid(IList<GeoPoint> points)
        {
            if (points == null)
                throw new System.ArgumentNullException(nameof(points));

            // First point is same as last point

            double sumX = 0,
                   sumY = 0,
                   sumArea = 0;

            var count = points.Count;

            // With zero or one point there is no area, so the centre of the point bounds is used
            // instead. For one point this is that point; for none it comes from the empty-input
            // bounds.
            if (count <= 1)
            {
                var bounds = GetPointsBounds(points);
                return new Point(bounds.X + bounds.Width / 2.0, bounds.Y + bounds.Height / 2.0);
            }

            for (var i = 0; i < count; i++)
            {
                // The modulo wraps the last index back to 0, closing the ring even when the last
                // point does not repeat the first. When it does repeat, that extra edge has zero
                // length and adds nothing.
                var j = (i + 1) % count;
                // This is the shoelace cross term. sumArea is twice the signed area, and bw is the
                // same term reused to weight the centroid sums.
                sumArea += points[i].X * points[j].Y - points[j].X * points[i].Y;
                var bw = points[i].X * points[j].Y - points[j].X * points[i].Y;
                sumX += (points[i].X + points[j].X) * bw;
                sumY += (points[i].Y + points[j].Y) * bw;
            }

            // A degenerate ring, such as collinear points, has zero area and would divide by zero,
            // so the first point is returned instead.
            if (sumArea == 0)
                return new Point(points[0].X, points[0].Y);

            // The centroid is Cx = Σ(xi+xj)·cross / (6A). sumArea equals 2A, so this factor is
            // 1/(6A). For the square (0,0),(2,0),(2,2),(0,2) the centroid is (1,1).
            var multiplier = 1 / (sumArea * 3);

            sumX *= multiplier;
            sumY *= multiplier;

            return new Point(sumX, sumY);
        }
    }
}
