namespace C1.FlexMap
{
    /// <summary>
    /// Specifies the type of a geometry.
    /// </summary>
    public enum GeoGeometryType
    {
        /// <summary>
        /// A generic geometry.
        /// </summary>
        Geometry = 0,
        /// <summary>
        /// A point.
        /// </summary>
        Point = 1,
        /// <summary>
        /// A line string.
        /// </summary>
        LineString = 2,
        /// <summary>
        /// A polygon.
        /// </summary>
        Polygon = 3,
        /// <summary>
        /// A collection of points.
        /// </summary>
        MultiPoint = 4,
        /// <summary>
        /// A collection of line strings.
        /// </summary>
        MultiLineString = 5,
        /// <summary>
        /// A collection of polygons.
        /// </summary>
        MultiPolygon = 6,
        /// <summary>
        /// A collection of geometries.
        /// </summary>
        GeometryCollection = 7,
        /// <summary>
        /// A circular string.
        /// </summary>
        CircularString = 8,
        /// <summary>
        /// A compound curve.
        /// </summary>
        CompoundCurve = 9,
        /// <summary>
        /// A curve polygon.
        /// </summary>
        CurvePolygon = 10,
        /// <summary>
        /// A collection of curves.
        /// </summary>
        MultiCurve = 11,
        /// <summary>
        /// A collection of surfaces.
        /// </summary>
        MultiSurface = 12,
        /// <summary>
        /// A curve.
        /// </summary>
        Curve = 13,
        /// <summary>
        /// A surface.
        /// </summary>
        Surface = 14,
        /// <summary>
        /// A polyhedral surface.
        /// </summary>
        PolyhedralSurface = 15,
        /// <summary>
        /// A triangulated irregular network.
        /// </summary>
        Tin = 16,
        /// <summary>
        /// A triangle.
        /// </summary>
        Triangle = 17,
    }
}
