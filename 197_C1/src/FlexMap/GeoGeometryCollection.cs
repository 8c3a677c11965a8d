/*
 * Groups child geometries into one geometry whose emptiness, Z and measure flags, point count and
 * bounds come from its members and are cached on first read. The public constructor tags the
 * collection as GeometryCollection. The protected one lets subtypes pass their own type. The
 * multi-curve subtype accepts only curves and reads them back through a cast.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rect = C1.Win.Interop.Rect;

namespace C1.FlexMap
{
    public class GeoGeometryCollection : GeoGeometry
    {
        private readonly IList<GeoGeometry> _geometries;

        protected GeoGeometryCollection(GeoGeometryType type, IEnumerable<GeoGeometry> geometries) : base(type)
        {
            if (geometries == null)
                throw new ArgumentNullException(nameof(geometries));

            // ToList builds a new list, so later changes to the caller's sequence do not reach
            // this geometry.
            _geometries = geometries.ToList();
        }

        public GeoGeometryCollection(IEnumerable<GeoGeometry> geometries) : this(GeoGeometryType.GeometryCollection, geometries)
        {
        }

        /// <summary>
        /// Gets a collection of <see cref="GeoGeometry"/>.
        /// </summary>
        public IEnumerable<GeoGeometry> Geometries => _geometries;

        /// <summary>
        /// Null means not yet computed. Once set, the value is never reset, so results reflect the
        /// members as they were at first read.
        /// </summary>
        private bool? _isEmpty;
        public override bool IsEmpty => _isEmpty
                ?? (_isEmpty = _geometries.Count == 0 || _geometries.All(x => x.IsEmpty)).Value;

        private bool? _is3D;
        /// <summary>
        /// Any member with a Z value makes the whole collection 3D; an empty collection is not 3D.
        /// </summary>
        public override bool Is3D => _is3D
                ?? (_is3D = _geometries.Any(p => p.Is3D)).Value;

        private bool? _isMeasured;
        public override bool IsMeasured => _isMeasured
                ?? (_isMeasured = _geometries.Any(p => p.IsMeasured)).Value;

        private int? _pointsCount;
        /// <summary>
        /// Example: members holding 3, 5 and 0 points give 8.
        /// </summary>
        public override int PointsCount => _pointsCount
                ?? (_pointsCount = _geometries.Sum(s => s.PointsCount)).Value;

        private Rect? _bounds;
        /// <summary>
        /// Bounds span the bounds of every non-empty member and are cached after the first read;
        /// with no such member they are Rect.Empty.
        /// </summary>
        public override Rect Bounds => _bounds
                ?? (_bounds = _geometries.Where(x => !x.IsEmpty).Select(x => x.Bounds).DefaultIfEmpty(Rect.Empty).Aggregate(Rect.Union)).Value;
    }

    public class GeoMultiCurve : GeoGeometryCollection
    {
        /// <summary>
        /// Only curves enter through this constructor, so the Curves cast holds for every member.
        /// </summary>
        protected GeoMultiCurve(GeoGeometryType type, IEnumerable<GeoCurve> points)
            : base(type, points.Cast<GeoGeometry>())
        {
        }

        /// <summary>
        /// Gets a collection of <see cref="GeoCurve"/>.
        /// </summary>
        public IEnumerable<GeoCurve> Curves => Geometries.Cast<GeoCurve>();
    }
}
