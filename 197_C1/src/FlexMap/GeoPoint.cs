using System;
using System.Collections.Generic;
using System.Linq;
using Point = C1.Win.Interop.Point;
using Rect = C1.Win.Interop.Rect;

namespace C1.FlexMap
{
    /// <summary>
    /// Represents a single, unconnected point.
    /// </summary>
    public class GeoPoint : GeoGeometry
    {
        /// <summary>
        /// Initializes a new instance of <see cref="GeoPoint"/>.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public GeoPoint(double x, double y) : this(x, y, null, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="GeoPoint"/>.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="z"></param>
        /// <param name="m">Measured value</param>
        public GeoPoint(double x, double y, double? z, double? m) : base(GeoGeometryType.Point)
        {
            // Z and M are optional; a null value means that dimension is absent.
            X = x;
            Y = y;
            Z = z;
            M = m;
        }

        /// <summary>
        /// Gets X dimension.
        /// </summary>
        public double X { get; private set; }

        /// <summary>
        /// Gets Y dimension.
        /// </summary>
        public double Y { get; private set; }

        /// <summary>
        /// Gets <see cref="Point"/> if this geom.
        /// </summary>
        public Point Location => new Point(X, Y);

        /// <summary>
        /// Gets Z dimension (optional)
        /// </summary>
        public double? Z { get; private set; }

        #region Measured
        /// <summary>
        /// Gets M dimension (optional)
        /// </summary>
        public double? M { get; private set; }

        /// <summary>
        /// Indicates whether the GeoMetry is empty.
        /// </summary>
        public override bool IsEmpty => false;

        /// <summary>
        /// Indicates whether the GeoMetry has Z dimension.
        /// </summary>
        /// <returns></returns>
        public override bool Is3D => Z.HasValue;

        /// <summary>
        /// Indicates whether the GeoMetry has measure field.
        /// </summary>
        public override bool IsMeasured => M.HasValue;

        /// <summary>
        /// Gets amount of points in all this instance.
        /// </summary>
        public override int PointsCount => 1;

        /// <summary>
        /// Gets a rectangle that bounds this geometric object.
        /// </summary>
        public override Rect Bounds => new Rect((float)X, (float)Y, 0, 0);

        #endregion Measured
    }


    /// <summary>
    /// Represents a surface composed of polygons.
    /// </summary>
    public class GeoPolyhedralSurface : GeoSurface
    {
        private readonly IList<GeoPolygon> _polygons;

        /// <summary>
        /// Initializes a new instance of the <see cref="GeoPolyhedralSurface"/> class.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="polygons"></param>
        public GeoPolyhedralSurface(GeoGeometryType type, IEnumerable<GeoPolygon> polygons) : base(type)
        {
            if (polygons == null)
                throw new ArgumentNullException(nameof(polygons));

            // The polygons are copied, so cached values stay consistent with the list held here.
            _polygons = polygons.ToList();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GeoPolyhedralSurface"/> class.
        /// </summary>
        /// <param name="polygons"></param>
        public GeoPolyhedralSurface(IEnumerable<GeoPolygon> polygons) : this(GeoGeometryType.PolyhedralSurface, polygons)
        {
        }

        /// <summary>
        /// Gets a collection of <see cref="GeoPolygon"/>.
        /// </summary>
        public IEnumerable<GeoPolygon> Polygons => _polygons;

        private bool? _isEmpty;
        /// <summary>
        /// Counts as empty when there are no polygons or every polygon is empty. The result is
        /// cached.
        /// </summary>
        public override bool IsEmpty => _isEmpty
                ?? (_isEmpty = _polygons.Count == 0 || _polygons.All(x => x.IsEmpty)).Value;

        private bool? _is3D;
        public override bool Is3D => _is3D
                ?? (_is3D = Polygons.Any(r => r.Is3D)).Value;

        private bool? _isMeasured;
        public override bool IsMeasured => _isMeasured
                ?? (_isMeasured = Polygons.Any(r => r.IsMeasured)).Value;

        private int? _pointsCount;
        public override int PointsCount => _pointsCount
                ?? (_pointsCount = Polygons.Sum(s => s.PointsCount)).Value;

        private Rect? _bounds;
        /// <summary>
        /// Polygons without an exterior ring are skipped.
        /// </summary>
        public override Rect Bounds => _bounds
                ?? (_bounds = GetPointsBounds(Polygons.Where(x => x.ExteriorRing != null).SelectMany(x => x.ExteriorRing.Points))).Value;
    }

    public class GeoPolygon : GeoSurface
    {
        /// <summary>
        /// By convention the first ring is the exterior ring and any following rings are holes.
        /// </summary>
        private readonly IList<GeoLinearRing> _rings;

        protected GeoPolygon(GeoGeometryType type, IEnumerable<GeoLinearRing> rings) : base(type)
        {
            if (rings == null)
                throw new ArgumentNullException(nameof(rings));

            _rings = rings.ToList();
        }

        public GeoPolygon(IEnumerable<GeoLinearRing> rings) : this(GeoGeometryType.Polygon, rings)
        {
        }

        /// <summary>
        /// Gets a collection of <see cref="GeoLinearRing"/> that contains external and internal rings.
        /// </summary>
        public IEnumerable<GeoLinearRing> Rings => _rings;

        /// <summary>
        /// Gets the external ring.
        /// </summary>
        /// <returns></returns>
        public GeoLinearRing ExteriorRing => Rings.FirstOrDefault();

        /// <summary>
        /// Gets a collection of <see cref="GeoLinearRing"/> that represents internal rings.
        /// </summary>
        public IEnumerable<GeoLinearRing> InteriorRings => Rings.Skip(1);

        private bool? _isEmpty;
        /// <summary>
        /// Emptiness depends only on the exterior ring, so interior rings are ignored.
        /// </summary>
        public override bool IsEmpty => _isEmpty
                ?? (_isEmpty = ExteriorRing == null || ExteriorRing.IsEmpty).Value;

        private bool? _is3D;
        public override bool Is3D => _is3D
                ?? (_is3D = Rings.Any(r => r.Is3D)).Value;

        private bool? _isMeasured;
        public override bool IsMeasured => _isMeasured
                ?? (_isMeasured = Rings.Any(r => r.IsMeasured)).Value;

        private int? _pointsCount;
        /// <summary>
        /// Holes count too; a closed ring counts its repeated first point again.
        /// </summary>
        public override int PointsCount => _pointsCount
                ?? (_pointsCount = Rings.Sum(x => x.PointsCount)).Value;

        private Rect? _bounds;
        /// <summary>
        /// A polygon without rings returns Rect.Empty.
        /// </summary>
        public override Rect Bounds => _bounds
                ?? (_bounds = ExteriorRing?.Bounds ?? Rect.Empty).Value;

        /// <summary>
        /// Gets centroid of polygon
        /// </summary>
        public override Point Center => ExteriorRing.Center;
    }
}
