using System;
using System.Collections.Generic;
using System.Linq;
using Point = C1.Win.Interop.Point;
using Rect = C1.Win.Interop.Rect;

namespace C1.FlexMap
{
    public sealed class GeoMultiPolygon : GeoMultiSurface
    {
        public GeoMultiPolygon(IEnumerable<GeoPolygon> polygons) : base(GeoGeometryType.MultiPolygon, polygons.Cast<GeoSurface>())
        {
        }

        /// <summary>
        /// Gets a collection of <see cref="GeoPolygon"/>.
        /// </summary>
        public IEnumerable<GeoPolygon> Polygons => Geometries.Cast<GeoPolygon>();

        private Rect? _bounds;
        /// <summary>
        /// Only exterior rings are used, since holes lie inside them. Polygons without rings are
        /// skipped.
        /// </summary>
        public override Rect Bounds => _bounds
                ?? (_bounds = GetPointsBounds(Polygons.Where(x => x.ExteriorRing != null).SelectMany(x => x.ExteriorRing.Points))).Value;

        private Point? _center;

        /// <summary>
        /// For <see cref="GeoMultiPolygon"/> polygon,
        /// the center is center of largest polygon
        /// </summary>
        public override Point Center => _center
                ?? (_center = CalcCenter()).Value;

        /// <summary>
        /// For <see cref="GeoMultiPolygon"/> polygon,
        /// the center is center of largest polygon
        /// </summary>
        private Point CalcCenter()
        {
            // "Largest" means the largest bounding-box area, not the true polygon area.
            var maxPolygon = MaxObject(Polygons, p => p.Bounds.Width * p.Bounds.Height);
            return maxPolygon.Center;
        }

        /// <summary>
        /// Gets object with biggest value (produces by function selector) from source - list of objects.
        /// </summary>
        /// <typeparam name="T">Object's type.</typeparam>
        /// <typeparam name="U">Value's type.</typeparam>
        /// <param name="source">List of objects</param>
        /// <param name="selector">Delegate for calculating value</param>
        /// <returns>max object</returns>
        private static T MaxObject<T, U>(IEnumerable<T> source, Func<T, U> selector) where U : System.IComparable <U>
        {
            if (source == null)
                throw new ArgumentNullException(nameof(source));

            if (selector == null)
                throw new ArgumentNullException(nameof(selector));

            // Because of the <= comparison, the later item wins ties. With no polygons, Aggregate
            // throws InvalidOperationException.
            return source.Select(i => new
            {
                item = i,
                key = selector(i)
            }).Aggregate((c, x) => c != null && c.key.CompareTo(x.key) <= 0
                ? x
                : c).item;
        }
    }
}
