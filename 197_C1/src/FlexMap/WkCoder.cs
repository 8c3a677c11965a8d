/*
 * Converts geometry objects to and from WKT text and from WKB bytes or Base64 text back again.
 * WkCoder is a static front that forwards each call to one of two private nested classes.
 * WkbDecoder reads with a single byte cursor passed by ref through every helper, and writes by
 * concatenating byte lists built bottom-up. WktDecoder parses by stripping a type tag, peeling
 * parentheses and splitting on separators at nesting level zero, and writes by composing strings
 * with parentheses and commas. Both classes share the WkType codes, and derive the WkCoordinate
 * mode from the same code ranges.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

using SmartAssembly.Attributes;

namespace C1.FlexMap
{
    /// <summary>
    /// Public entry point. Its methods forward to WkbDecoder or WktDecoder, and GetWkType supplies
    /// the type code that both writers rely on.
    /// </summary>
    public static class WkCoder
    {
        #region Properties

        /// <summary>
        /// Says which optional ordinates follow X and Y in each point. Bit 0 marks Z and bit 1
        /// marks M, so PlotXyzm has both bits set. The readers compare whole values rather than
        /// testing single bits.
        /// </summary>
        [Flags]
        private enum WkCoordinate : byte
        {
            PlotXy = 0b00,
            PlotXyz = 0b01,
            PlotXym = 0b10,
            PlotXyzm = 0b11
        }

        /// <summary>
        /// Geometry type codes. The base codes run from 1 to 17, with 1000 added for Z, 2000 for M
        /// and 3000 for both. The member names also serve as WKT tags: the reader parses them in
        /// any case and the writer emits them upper-cased, so PolygonZ becomes "POLYGONZ".
        /// </summary>
        private enum WkType : uint
        {
            Point = 1,
            LineString = 2,
            Polygon = 3,
            MultiPoint = 4,
            MultiLineString = 5,
            MultiPolygon = 6,
            GeometryCollection = 7,
            CircularString = 8,
            CompoundCurve = 9,
            CurvePolygon = 10,
            MultiCurve = 11,
            MultiSurface = 12,
            Curve = 13,
            Surface = 14,
            PolyhedralSurface = 15,
            Tin = 16,
            Triangle = 17,

            PointZ = 1001,
            LineStringZ = 1002,
            PolygonZ = 1003,
            MultiPointZ = 1004,
            MultiLineStringZ = 1005,
            MultiPolygonZ = 1006,
            GeometryCollectionZ = 1007,
            CircularStringZ = 1008,
            CompoundCurveZ = 1009,
            CurvePolygonZ = 1010,
            MultiCurveZ = 1011,
            MultiSurfaceZ = 1012,
            CurveZ = 1013,
            SurfaceZ = 1014,
            PolyhedralSurfaceZ = 1015,
            TinZ = 1016,
            TriangleZ = 1017,

            PointM = 2001,
            LineStringM = 2002,
            PolygonM = 2003,
            MultiPointM = 2004,
            MultiLineStringM = 2005,
            MultiPolygonM = 2006,
            GeometryCollectionM = 2007,
            CircularStringM = 2008,
            CompoundCurveM = 2009,
            CurvePolygonM = 2010,
            MultiCurveM = 2011,
            MultiSurfaceM = 2012,
            CurveM = 2013,
            SurfaceM = 2014,
            PolyhedralSurfaceM = 2015,
            TinM = 2016,
            TriangleM = 2017,

            PointZM = 3001,
            LineStringZM = 3002,
            PolygonZM = 3003,
            MultiPointZM = 3004,
            MultiLineStringZM = 3005,
            MultiPolygonZM = 3006,
            GeometryCollectionZM = 3007,
            CircularStringZM = 3008,
            CompoundCurveZM = 3009,
            CurvePolygonZM = 3010,
            MultiCurveZM = 3011,
            MultiSurfaceZM = 3012,
            CurveZM = 3013,
            SurfaceZM = 3014,
            PolyhedralSurfaceZM = 3015,
            TinZM = 3016,
            TriangleZM = 3017
        }

        /// <summary>
        /// Opens every WKB geometry. 0 selects big-endian and 1 selects little-endian for all the
        /// numbers that follow within that geometry.
        /// </summary>
        [DoNotObfuscateType]
        [Obfuscation( Exclude = true, ApplyToMembers = true )]
        public enum WkbByteOrder
        {
            BigEndian = 0,
            LittleEndian = 1
        }

        #endregion

        #region Methods

        /// <summary>
        /// Parses WKT text such as "POINTZ(1 2 3)" into a geometry. WktDecoder.FromString describes
        /// the accepted tag form.
        /// </summary>
        public static GeoGeometry FromString( string shapeString )
        {
            return WktDecoder.FromString( shapeString );
        }

        /// <summary>
        /// With a null format, double.ToString uses its general format under the invariant culture.
        /// </summary>
        public static string ToString( GeoGeometry shape )
        {
            return WktDecoder.ToString( shape, null );
        }

        /// <summary>
        /// The format is a numeric format string applied to every ordinate. The invariant culture
        /// always applies, so the decimal separator stays a period and cannot clash with the comma
        /// list separator.
        /// </summary>
        public static string ToString( GeoGeometry shape, string format )
        {
            return WktDecoder.ToString( shape, format );
        }

        /// <summary>
        /// Decodes one geometry starting at offset 0. Any bytes after the end of that first
        /// geometry are ignored.
        /// </summary>
        public static GeoGeometry FromByteArray( byte[] wkb )
        {
            return WkbDecoder.FromByteArray( wkb );
        }

        /// <summary>
        /// The Base64 text is decoded to bytes first, so malformed Base64 fails with
        /// FormatException before any geometry parsing starts.
        /// </summary>
        public static GeoGeometry FromBase64String( string wkb )
        {
            return WkbDecoder.FromBase64String( wkb );
        }

        /// <summary>
        /// Every nested geometry is written with this same byteOrder.
        /// </summary>
        public static byte[] ToByteArray( GeoGeometry shape, WkbByteOrder byteOrder )
        {
            return WkbDecoder.ToByteArray( shape, byteOrder );
        }

        public static string ToBase64String( GeoGeometry shape, WkbByteOrder byteOrder )
        {
            return WkbDecoder.ToBase64String( shape, byteOrder );
        }

        /// <summary>
        /// Builds the type code by adding offsets to the numeric value of shape.Type. For example,
        /// a 3D measured point with Type value 1 gives 1 + 1000 + 2000 = 3001, which is PointZM.
        /// The base value is cast as it stands, so GeoGeometryType values have to line up with the
        /// base WkType codes.
        /// </summary>
        private static WkType GetWkType( this GeoGeometry shape )
        {
            WkType wkType = (WkType)shape.Type;

            if( shape.Is3D )
                wkType += 1000;

            if( shape.IsMeasured )
                wkType += 2000;

            return wkType;
        }

        #endregion

        /// <summary>
        /// Reads and writes WKB. Reading passes one position cursor by ref through every helper, so
        /// each reader consumes exactly its own bytes and leaves the cursor at the next field. The
        /// call order therefore mirrors the byte layout. Writing builds a byte list for each part
        /// and appends them in layout order.
        /// </summary>
        private static class WkbDecoder
        {
            #region Methods

            public static GeoGeometry FromByteArray( byte[] wkb )
            {
                // The cursor starts at the first byte, and ReadShape advances it past the whole
                // geometry, including any nested members.
                int position = 0;
                return ReadShape( wkb, ref position );
            }

            public static GeoGeometry FromBase64String( string wkb )
            {
                byte[] bytes = System.Convert.FromBase64String( wkb );
                return FromByteArray( bytes );
            }

            public static byte[] ToByteArray( GeoGeometry shape, WkbByteOrder byteOrder )
            {
                return WriteShape( shape, byteOrder );
            }

            public static string ToBase64String( GeoGeometry shape, WkbByteOrder byteOrder )
            {
                byte[] bytes = ToByteArray( shape, byteOrder );
                return System.Convert.ToBase64String( bytes );
            }

            /// <summary>
            /// Reads one full geometry: a byte-order byte, a 4-byte type code, then the body. It is
            /// called again for every member of a collection. Each member carries its own
            /// byte-order byte and type code, so a member may use a different byte order from its
            /// parent.
            /// </summary>
            private static GeoGeometry ReadShape( byte[] wkb, ref int position )
            {
                // Throws InsufficientExecutionStackException instead of overflowing the stack when
                // collections nest very deeply.
                RuntimeHelpers.EnsureSufficientExecutionStack();

                // Any byte other than 1 compares unequal to LittleEndian, so the read helpers
                // treat it as big-endian.
                WkbByteOrder byteOrder = (WkbByteOrder)wkb[ position++ ];
                WkType wkType = (WkType)ReadUInt32( wkb, ref position, byteOrder );

                WkCoordinate wkCoordinate = WkCoordinate.PlotXy;

                // Maps the code range to the ordinates present. For example, 1003 (PolygonZ) is
                // above 1000 but not above 2000, so it gives PlotXyz, while base codes up to 17
                // stay PlotXy. The ranges are checked from the highest down because each higher
                // code also exceeds the lower thresholds.
                if( (uint)wkType > 3000 )
                {
                    wkCoordinate |= WkCoordinate.PlotXyzm;
                }
                else if( (uint)wkType > 2000 )
                {
                    wkCoordinate |= WkCoordinate.PlotXym;
                }
                else if( (uint)wkType > 1000 )
                {
                    wkCoordinate |= WkCoordinate.PlotXyz;
                }

                // Curve and surface codes (8 to 14 and their Z, M and ZM forms) and any unknown
                // value fall to the default branch.
                switch( wkType )
                {
                    case WkType.Point:
                    case WkType.PointZ:
                    case WkType.PointM:
                    case WkType.PointZM:
                        return ReadGeoPoint( wkb, ref position, byteOrder, wkCoordinate );

                    case WkType.LineString:
                    case WkType.LineStringZ:
                    case WkType.LineStringM:
                    case WkType.LineStringZM:
                        return ReadGeoLineString( wkb, ref position, byteOrder, wkCoordinate );

                    case WkType.Polygon:
                    case WkType.PolygonZ:
                    case WkType.PolygonM:
                    case WkType.PolygonZM:
                        return ReadGeoPolygon( wkb, ref position, byteOrder, wkCoordinate );

                    case WkType.Triangle:
                    case WkType.TriangleZ:
                    case WkType.TriangleM:
                    case WkType.TriangleZM:
                        return ReadGeoTriangle( wkb, ref position, byteOrder, wkCoordinate );

                    case WkType.PolyhedralSurface:
                    case WkType.PolyhedralSurfaceZ:
                    case WkType.PolyhedralSurfaceM:
                    case WkType.PolyhedralSurfaceZM:
                        return ReadGeoPolyhedralSurface( wkb, ref position, byteOrder, wkCoordinate );

                    case WkType.Tin:
                    case WkType.TinZ:
                    case WkType.TinM:
                    case WkType.TinZM:
                        return ReadGeoTin( wkb, ref position, byteOrder, wkCoordinate );

                    case WkType.MultiPoint:
                    case WkType.MultiPointZ:
                    case WkType.MultiPointM:
                    case WkType.MultiPointZM:
                        return ReadGeoMultiPoint( wkb, ref position, byteOrder, wkCoordinate );

                    case WkType.MultiLineString:
                    case WkType.MultiLineStringZ:
                    case WkType.MultiLineStringM:
                    case WkType.MultiLineStringZM:
                        return ReadGeoMultiLineString( wkb, ref position, byteOrder, wkCoordinate );

                    case WkType.MultiPolygon:
                    case WkType.MultiPolygonZ:
                    case WkType.MultiPolygonM:
                    case WkType.MultiPolygonZM:
                        return ReadMultiPolygon( wkb, ref position, byteOrder, wkCoordinate );

                    case WkType.GeometryCollection:
                    case WkType.GeometryCollectionZ:
                    case WkType.GeometryCollectionM:
                    case WkType.GeometryCollectionZM:
                        return ReadGeometryCollection( wkb, ref position, byteOrder, wkCoordinate );

                    default:
                        throw new NotSupportedException( "Unknown geometry type." );
                }
            }

            private static GeoPoint ReadGeoPoint( byte[] wkb, ref int position, WkbByteOrder byteOrder, WkCoordinate coords )
            {
                return ReadShapePoint( wkb, ref position, byteOrder, coords );
            }

            private static GeoLine ReadGeoLineString( byte[] wkb, ref int position, WkbByteOrder byteOrder, WkCoordinate coords )
            {
                return new GeoLine( ReadShapePoints( wkb, ref position, byteOrder, coords ) );
            }

            private static GeoPolygon ReadGeoPolygon( byte[] wkb, ref int position, WkbByteOrder byteOrder, WkCoordinate coords )
            {
                return new GeoPolygon( ReadLinearRings( wkb, ref position, byteOrder, coords ) );
            }

            private static GeoTriangle ReadGeoTriangle( byte[] wkb, ref int position, WkbByteOrder byteOrder, WkCoordinate coords )
            {
                // Triangles use the polygon layout: a ring count followed by the rings.
                return new GeoTriangle( ReadLinearRings( wkb, ref position, byteOrder, coords ) );
            }

            private static GeoPolyhedralSurface ReadGeoPolyhedralSurface( byte[] wkb, ref int position, WkbByteOrder byteOrder, WkCoordinate coords )
            {
                // Members are read through ReadShape with their own headers, so each member's own
                // type code, not the parent's, decides its ordinates. A member that is not a
                // GeoPolygon fails the cast in ReadShapeCollection.
                return new GeoPolyhedralSurface( ReadShapeCollection<GeoPolygon>( wkb, ref position, byteOrder ) );
            }

            private static GeoTin ReadGeoTin( byte[] wkb, ref int position, WkbByteOrder byteOrder, WkCoordinate coords )
            {
                return new GeoTin( ReadShapeCollection<GeoTriangle>( wkb, ref position, byteOrder ) );
            }

            private static GeoMultiPoint ReadGeoMultiPoint( byte[] wkb, ref int position, WkbByteOrder byteOrder, WkCoordinate coords )
            {
                return new GeoMultiPoint( ReadShapeCollection<GeoPoint>( wkb, ref position, byteOrder ) );
            }

            private static GeoMultiLineString ReadGeoMultiLineString( byte[] wkb, ref int position, WkbByteOrder byteOrder, WkCoordinate coords )
            {
                return new GeoMultiLineString( ReadShapeCollection<GeoLineString>( wkb, ref position, byteOrder ) );
            }

            private static GeoMultiPolygon ReadMultiPolygon( byte[] wkb, ref int position, WkbByteOrder byteOrder, WkCoordinate coords )
            {
                return new GeoMultiPolygon( ReadShapeCollection<GeoPolygon>( wkb, ref position, byteOrder ) );
            }

            private static GeoGeometryCollection ReadGeometryCollection( byte[] wkb, ref int position, WkbByteOrder byteOrder, WkCoordinate coords )
            {
                return new GeoGeometryCollection( ReadShapeCollection<GeoGeometry>( wkb, ref position, byteOrder ) );
            }

            #endregion

            #region Private Methods

            /// <summary>
            /// Reads X and Y, then Z and M in that order, but only when the coordinate mode calls
            /// for them. A PlotXyzm point uses 32 bytes and a PlotXy point 16. Any ordinate not
            /// read stays null.
            /// </summary>
            private static GeoPoint ReadShapePoint( byte[] wkb, ref int position, WkbByteOrder byteOrder, WkCoordinate coords )
            {
                double x = ReadDouble( wkb, ref position, byteOrder );
                double y = ReadDouble( wkb, ref position, byteOrder );

                double? z = null;
                if( coords == WkCoordinate.PlotXyz || coords == WkCoordinate.PlotXyzm )
                    z = ReadDouble( wkb, ref position, byteOrder );

                double? m = null;
                if( coords == WkCoordinate.PlotXym || coords == WkCoordinate.PlotXyzm )
                    m = ReadDouble( wkb, ref position, byteOrder );

                return new GeoPoint( x, y, z, m );
            }

            private static IEnumerable<GeoPoint> ReadShapePoints( byte[] wkb, ref int position, WkbByteOrder byteOrder, WkCoordinate coords )
            {
                // Before allocating, the count is checked against the smallest point size of 16
                // bytes (X and Y), so a corrupt count cannot request a huge array.
                uint pointNumber = ReadCount( wkb, ref position, byteOrder, 2 * sizeof( double ) );
                var points = new GeoPoint[ pointNumber ];

                for( int i = 0; i < pointNumber; i++ )
                {
                    points[ i ] = ReadShapePoint( wkb, ref position, byteOrder, coords );
                }

                return points;
            }

            private static IEnumerable<GeoLinearRing> ReadLinearRings( byte[] wkb, ref int position, WkbByteOrder byteOrder, WkCoordinate coords )
            {
                // Each ring needs at least its own 4-byte point count, which is the minimum size
                // used in the check.
                uint ringNumber = ReadCount( wkb, ref position, byteOrder, sizeof( uint ) );
                var rings = new GeoLinearRing[ ringNumber ];

                for( int i = 0; i < ringNumber; i++ )
                {
                    rings[ i ] = new GeoLinearRing( ReadShapePoints( wkb, ref position, byteOrder, coords ) );
                }

                return rings;
            }

            private static IEnumerable<TShape> ReadShapeCollection<TShape>( byte[] wkb, ref int position, WkbByteOrder byteOrder )
              where TShape : GeoGeometry
            {
                // Each member needs at least a byte-order byte and a 4-byte type code, so 5 bytes
                // is the minimum size.
                uint shapeNumber = ReadCount( wkb, ref position, byteOrder, sizeof( byte ) + sizeof( uint ) );
                var shapes = new TShape[ shapeNumber ];

                for( int i = 0; i < shapeNumber; i++ )
                {
                    // The cast throws InvalidCastException when a member's type code names a
                    // geometry that is not a TShape.
                    shapes[ i ] = (TShape)ReadShape( wkb, ref position );
                }

                return shapes;
            }

            /// <summary>
            /// Reads a 4-byte element count and rejects it when even the smallest elements could
            /// not fit in the bytes left. For example, 100 remaining bytes with minItemSize 16
            /// allow at most 6 elements, so a count of 7 throws ArgumentException. Dividing the
            /// remaining length, instead of multiplying the count, keeps the comparison within
            /// uint.
            /// </summary>
            private static uint ReadCount( byte[] wkb, ref int position, WkbByteOrder byteOrder, int minItemSize )
            {
                uint count = ReadUInt32( wkb, ref position, byteOrder );
                if( count > (uint)( wkb.Length - position ) / (uint)minItemSize )
                    throw new ArgumentException( "Element count exceeds the remaining data." );

                return count;
            }

            private static double ReadDouble( byte[] bytes, ref int position, WkbByteOrder byteOrder )
            {
                // A swap is needed exactly when the machine's byte order and the data's order
                // differ. On a little-endian machine, big-endian data gives true XOR false, which
                // is true. The eight bytes are reversed in place in the given array before
                // BitConverter reads them, and an exception is thrown when fewer than eight bytes
                // remain.
                bool swap = BitConverter.IsLittleEndian ^ ( byteOrder == WkbByteOrder.LittleEndian );
                if( swap )
                    Array.Reverse( bytes, position, sizeof( double ) );

                double d = BitConverter.ToDouble( bytes, position );
                position += sizeof( double );
                return d;
            }

            /// <summary>
            /// Follows the same swap rule as ReadDouble, over four bytes.
            /// </summary>
            private static uint ReadUInt32( byte[] bytes, ref int position, WkbByteOrder byteOrder )
            {
                bool swap = BitConverter.IsLittleEndian ^ ( byteOrder == WkbByteOrder.LittleEndian );
                if( swap )
                    Array.Reverse( bytes, position, sizeof( uint ) );

                uint ui = BitConverter.ToUInt32( bytes, position );
                position += sizeof( uint );
                return ui;
            }

            /// <summary>
            /// Emits the header (the byte-order byte, then the code from GetWkType) followed by the
            /// body. It is used for the top-level shape and again for every collection member, so
            /// each member gets its own full header.
            /// </summary>
            private static byte[] WriteShape( GeoGeometry shape, WkbByteOrder byteOrder )
            {
                var bytes = new List<byte> { (byte)byteOrder };
                bytes.AddRange( Convert( (uint)shape.GetWkType(), byteOrder ) );
                bytes.AddRange( WriteShapeContent( shape, byteOrder ) );

                return bytes.ToArray();
            }

            /// <summary>
            /// Dispatches on shape.Type and casts to the matching class, and curve types and other
            /// values throw NotSupportedException. The Z and M flags are not consulted here,
            /// because WritePoint writes whichever ordinates hold values.
            /// </summary>
            private static IEnumerable<byte> WriteShapeContent( GeoGeometry shape, WkbByteOrder byteOrder )
            {
                switch( shape.Type )
                {
                    case GeoGeometryType.Point:
                        return WriteGeoPoint( (GeoPoint)shape, byteOrder );

                    case GeoGeometryType.LineString:
                        return WriteGeoLineString( (GeoLineString)shape, byteOrder );

                    case GeoGeometryType.Polygon:
                        return WriteGeoPolygon( (GeoPolygon)shape, byteOrder );

                    case GeoGeometryType.Triangle:
                        return WriteGeoTriangle( (GeoTriangle)shape, byteOrder );

                    case GeoGeometryType.PolyhedralSurface:
                        return WriteGeoPolyhedralSurface( (GeoPolyhedralSurface)shape, byteOrder );

                    case GeoGeometryType.Tin:
                        return WriteGeoTin( (GeoTin)shape, byteOrder );

                    case GeoGeometryType.MultiPoint:
                        return WriteGeoMultiPoint( (GeoMultiPoint)shape, byteOrder );

                    case GeoGeometryType.MultiLineString:
                        return WriteGeoMultiLineString( (GeoMultiLineString)shape, byteOrder );

                    case GeoGeometryType.MultiPolygon:
                        return WriteGeoMultiPolygon( (GeoMultiPolygon)shape, byteOrder );

                    case GeoGeometryType.GeometryCollection:
                        return WriteGeoGeometryCollection( (GeoGeometryCollection)shape, byteOrder );

                    default:
                        throw new NotSupportedException( $"'{shape.Type}' type is not supported" );
                }
            }

            private static IEnumerable<byte> WriteGeoPoint( GeoPoint point, WkbByteOrder byteOrder )
            {
                return WritePoint( point, byteOrder );
            }

            private static IEnumerable<byte> WriteGeoLineString( GeoLineString lineString, WkbByteOrder byteOrder )
            {
                return WritePoints( lineString.Points, byteOrder );
            }

            private static IEnumerable<byte> WriteGeoPolygon( GeoPolygon polygon, WkbByteOrder byteOrder )
            {
                return WriteLinearRings( polygon.Rings, byteOrder );
            }

            private static IEnumerable<byte> WriteGeoTriangle( GeoTriangle triangle, WkbByteOrder byteOrder )
            {
                return WriteLinearRings( triangle.Rings, byteOrder );
            }

            private static IEnumerable<byte> WriteGeoPolyhedralSurface( GeoPolyhedralSurface polyhedralSurface, WkbByteOrder byteOrder )
            {
                return WriteShapeCollection( polyhedralSurface.Polygons, byteOrder );
            }

            private static IEnumerable<byte> WriteGeoTin( GeoTin tin, WkbByteOrder byteOrder )
            {
                return WriteShapeCollection( tin.Polygons, byteOrder );
            }

            private static IEnumerable<byte> WriteGeoMultiPoint( GeoMultiPoint multiPoint, WkbByteOrder byteOrder )
            {
                return WriteShapeCollection( multiPoint.Points, byteOrder );
            }

            private static IEnumerable<byte> WriteGeoMultiLineString( GeoMultiLineString multiLineString, WkbByteOrder byteOrder )
            {
                return WriteShapeCollection( multiLineString.Lines, byteOrder );
            }

            private static IEnumerable<byte> WriteGeoMultiPolygon( GeoMultiPolygon multiPolygon, WkbByteOrder byteOrder )
            {
                return WriteShapeCollection( multiPolygon.Polygons, byteOrder );
            }

            private static IEnumerable<byte> WriteGeoGeometryCollection( GeoGeometryCollection geometryCollection, WkbByteOrder byteOrder )
            {
                return WriteShapeCollection( geometryCollection.Geometries, byteOrder );
            }

            /// <summary>
            /// Writes X and Y, then Z and M only when they hold values, giving 16 to 32 bytes.
            /// Readers decide from the header type code whether Z and M follow. The bytes therefore
            /// decode correctly only when Is3D and IsMeasured agree with which of Z and M are set.
            /// </summary>
            private static IEnumerable<byte> WritePoint( GeoPoint point, WkbByteOrder byteOrder )
            {
                var bytes = new List<byte>();
                bytes.AddRange( Convert( point.X, byteOrder ) );
                bytes.AddRange( Convert( point.Y, byteOrder ) );

                if( point.Z.HasValue )
                    bytes.AddRange( Convert( point.Z.Value, byteOrder ) );

                if( point.M.HasValue )
                    bytes.AddRange( Convert( point.M.Value, byteOrder ) );

                return bytes;
            }

            /// <summary>
            /// Writes a 4-byte count, then each point's ordinates with no per-point header, which
            /// is the layout ReadShapePoints expects.
            /// </summary>
            private static IEnumerable<byte> WritePoints( IEnumerable<GeoPoint> points, WkbByteOrder byteOrder )
            {
                var bytes = new List<byte>();
                // Reuses the input when it is already an array, so the sequence is enumerated only
                // once for both the count and the loop.
                var source = points as GeoPoint[] ?? points.ToArray();

                var pointsNumber = (uint)source.Count();
                bytes.AddRange( Convert( pointsNumber, byteOrder ) );

                foreach( GeoPoint point in source )
                {
                    bytes.AddRange( WritePoint( point, byteOrder ) );
                }

                return bytes;
            }

            /// <summary>
            /// Writes the ring count, then each ring as a counted point list, matching
            /// ReadLinearRings.
            /// </summary>
            private static IEnumerable<byte> WriteLinearRings( IEnumerable<GeoLinearRing> rings, WkbByteOrder byteOrder )
            {
                var bytes = new List<byte>();
                var source = rings as GeoLinearRing[] ?? rings.ToArray();

                var ringsNumber = (uint)source.Count();
                bytes.AddRange( Convert( ringsNumber, byteOrder ) );

                foreach( GeoLinearRing ring in source )
                {
                    bytes.AddRange( WritePoints( ring.Points, byteOrder ) );
                }

                return bytes;
            }

            /// <summary>
            /// Writes the member count, then each member as a full geometry with its own header,
            /// matching ReadShapeCollection.
            /// </summary>
            private static IEnumerable<byte> WriteShapeCollection<TShape>( IEnumerable<TShape> shapes, WkbByteOrder byteOrder )
              where TShape : GeoGeometry
            {
                var bytes = new List<byte>();
                var source = shapes as TShape[] ?? shapes.ToArray();

                var geometryNumber = (uint)source.Count();
                bytes.AddRange( Convert( geometryNumber, byteOrder ) );

                foreach( TShape geometry in source )
                {
                    bytes.AddRange( WriteShape( geometry, byteOrder ) );
                }

                return bytes;
            }

            /// <summary>
            /// BitConverter gives bytes in machine order, and they are reversed when that differs
            /// from the requested order. For example, BigEndian output on a little-endian machine
            /// reverses all eight bytes.
            /// </summary>
            private static IEnumerable<byte> Convert( double value, WkbByteOrder encoding )
            {
                byte[] bytes = BitConverter.GetBytes( value );
                bool swap = BitConverter.IsLittleEndian ^ ( encoding == WkbByteOrder.LittleEndian );
                return swap ? bytes.Reverse().ToArray() : bytes;
            }

            /// <summary>
            /// Uses the same rule as the double overload, for 4-byte counts and type codes.
            /// </summary>
            private static IEnumerable<byte> Convert( uint value, WkbByteOrder encoding )
            {
                byte[] bytes = BitConverter.GetBytes( value );
                bool swap = BitConverter.IsLittleEndian ^ ( encoding == WkbByteOrder.LittleEndian );
                return swap ? bytes.Reverse().ToArray() : bytes;
            }

            #endregion
        }

        /// <summary>
        /// Reads and writes WKT text. Reading strips the type tag, then peels parentheses with
        /// UnEscape and splits with Split on separators at nesting level zero, going down one level
        /// for each geometry part. Writing composes the parts bottom-up, joins siblings with commas
        /// and wraps each group with Escape.
        /// </summary>
        private static class WktDecoder
        {
            #region Properties

            /// <summary>
            /// Split counts these characters to track nesting, and UnEscape strips them from the
            /// ends of a part.
            /// </summary>
            private const char LeftGroupSeparator = '(';
            private const char RightGroupSeparator = ')';

            #endregion

            #region Methods

            /// <summary>
            /// Accepts a tag that is a WkType name with no inner spaces, in any case, followed by a
            /// parenthesised body, such as "pointz (1 2 3)". The tag length is taken from the
            /// canonical enum name, so "POINTZ" skips 6 characters and leaves "(1 2 3)" once
            /// trimmed.
            /// </summary>
            public static GeoGeometry FromString( string shapeString )
            {
                // Without this trim, leading whitespace would be counted as part of the tag and
                // would shift the Skip below.
                string str = shapeString.Trim();

                WkCoordinate wkCoordinate;
                WkType wkType = GetGeometryType( str, out wkCoordinate );
                string wktTag = Skip( str, wkType.ToString().Length ).TrimStart();

                switch( wkType )
                {
                    case WkType.Point:
                    case WkType.PointZ:
                    case WkType.PointM:
                    case WkType.PointZM:
                        return ReadWktPoint( wktTag, wkCoordinate );

                    case WkType.LineString:
                    case WkType.LineStringZ:
                    case WkType.LineStringM:
                    case WkType.LineStringZM:
                        return ReadWktLineString( wktTag, wkCoordinate );

                    case WkType.Polygon:
                    case WkType.PolygonZ:
                    case WkType.PolygonM:
                    case WkType.PolygonZM:
                        return ReadWktPolygon( wktTag, wkCoordinate );

                    case WkType.Triangle:
                    case WkType.TriangleZ:
                    case WkType.TriangleM:
                    case WkType.TriangleZM:
                        return ReadWktTriangle( wktTag, wkCoordinate );

                    case WkType.PolyhedralSurface:
                    case WkType.PolyhedralSurfaceZ:
                    case WkType.PolyhedralSurfaceM:
                    case WkType.PolyhedralSurfaceZM:
                        return ReadWktPolyhedralSurface( wktTag, wkCoordinate );

                    case WkType.Tin:
                    case WkType.TinZ:
                    case WkType.TinM:
                    case WkType.TinZM:
                        return ReadWktTin( wktTag, wkCoordinate );

                    case WkType.MultiPoint:
                    case WkType.MultiPointZ:
                    case WkType.MultiPointM:
                    case WkType.MultiPointZM:
                        return ReadWktMultiPoint( wktTag, wkCoordinate );

                    case WkType.MultiLineString:
                    case WkType.MultiLineStringZ:
                    case WkType.MultiLineStringM:
                    case WkType.MultiLineStringZM:
                        return ReadWktMultiLineString( wktTag, wkCoordinate );

                    case WkType.MultiPolygon:
                    case WkType.MultiPolygonZ:
                    case WkType.MultiPolygonM:
                    case WkType.MultiPolygonZM:
                        return ReadWktMultiPolygon( wktTag, wkCoordinate );

                    case WkType.GeometryCollection:
                    case WkType.GeometryCollectionZ:
                    case WkType.GeometryCollectionM:
                    case WkType.GeometryCollectionZM:
                        // Members carry their own tags, so no coordinate mode is passed down.
                        return ReadWktGeometryCollection( wktTag );

                    default:
                        // Curve and surface codes reach this branch.
                        throw new NotSupportedException( "type" );
                }
            }

            /// <summary>
            /// Dispatches on shape.Type. Each writer takes its tag from GetWktTypeString, which
            /// reflects Is3D and IsMeasured.
            /// </summary>
            public static string ToString( GeoGeometry shape, string format )
            {
                switch( shape.Type )
                {
                    case GeoGeometryType.Point:
                        return WriteGeoPoint( (GeoPoint)shape, format );

                    case GeoGeometryType.LineString:
                        return WriteGeoLineString( (GeoLineString)shape, format );

                    case GeoGeometryType.Polygon:
                        return WriteGeoPolygon( (GeoPolygon)shape, format );

                    case GeoGeometryType.Triangle:
                        return WriteGeoTriangle( (GeoTriangle)shape, format );

                    case GeoGeometryType.PolyhedralSurface:
                        return WriteGeoPolyhedralSurface( (GeoPolyhedralSurface)shape, format );

                    case GeoGeometryType.Tin:
                        return WriteGeoTin( (GeoTin)shape, format );

                    case GeoGeometryType.MultiPoint:
                        return WriteGeoMultiPoint( (GeoMultiPoint)shape, format );

                    case GeoGeometryType.MultiLineString:
                        return WriteGeoMultiLineString( (GeoMultiLineString)shape, format );

                    case GeoGeometryType.MultiPolygon:
                        return WriteGeoMultiPolygon( (GeoMultiPolygon)shape, format );

                    case GeoGeometryType.GeometryCollection:
                        return WriteGeoGeometryCollection( (GeoGeometryCollection)shape, format );

                    default:
                        throw new NotSupportedException( "type" );
                }
            }

            #endregion

            #region Private Methods

            /// <summary>
            /// Splits one coordinate tuple on spaces. For example, "1 2 3" in PlotXyzm mode gives x
            /// 1, y 2, z 3, and m 0 because the fourth token is missing. In PlotXym mode the third
            /// token is M, not Z. Tokens beyond what the mode needs are ignored, and fewer than two
            /// tokens throw IndexOutOfRangeException.
            /// </summary>
            private static GeoPoint ReadPoint( string wktPoint, WkCoordinate plot )
            {
                // Parsing with the invariant culture means the decimal separator is always a
                // period, so a comma can only act as a list separator.
                Func<string, double> convert = s => double.Parse( s, CultureInfo.InvariantCulture );

                string[] tokens = Split( wktPoint.Trim(), ' ' );

                double x = convert( tokens[ 0 ] );
                double y = convert( tokens[ 1 ] );

                double? z = null;
                if( plot == WkCoordinate.PlotXyz || plot == WkCoordinate.PlotXyzm )
                    z = tokens.Length > 2 ? convert( tokens[ 2 ] ) : 0d;

                double? m = null;
                if( plot == WkCoordinate.PlotXym )
                    m = tokens.Length > 2 ? convert( tokens[ 2 ] ) : 0d;
                if( plot == WkCoordinate.PlotXyzm )
                    m = tokens.Length > 3 ? convert( tokens[ 3 ] ) : 0d;

                return new GeoPoint( x, y, z, m );
            }

            /// <summary>
            /// Splits on top-level commas. The Select is deferred, so parse errors show up only
            /// when the sequence is enumerated.
            /// </summary>
            private static IEnumerable<GeoPoint> ReadPoints( string wktPoints, WkCoordinate plot )
            {
                return Split( wktPoints, ',' ).Select( x => ReadPoint( x, plot ) );
            }

            /// <summary>
            /// Each ring arrives as "(x y,x y,...)" and is trimmed and unwrapped before its points
            /// are parsed.
            /// </summary>
            private static IEnumerable<GeoLinearRing> ReadRings( string wktRings, WkCoordinate plot )
            {
                return Split( wktRings, ',' ).Select( x => new GeoLinearRing( ReadPoints( UnEscape( x.Trim() ), plot ) ) );
            }

            private static GeoPoint ReadWktPoint( string wktPoint, WkCoordinate plot )
            {
                return ReadPoint( UnEscape( wktPoint ), plot );
            }

            private static GeoLineString ReadWktLineString( string wktLineString, WkCoordinate plot )
            {
                return new GeoLineString( ReadPoints( UnEscape( wktLineString ), plot ) );
            }

            private static GeoPolygon ReadWktPolygon( string wktPolygon, WkCoordinate plot )
            {
                return new GeoPolygon( ReadRings( UnEscape( wktPolygon ), plot ) );
            }

            private static GeoTriangle ReadWktTriangle( string wktTriangle, WkCoordinate plot )
            {
                return new GeoTriangle( ReadRings( UnEscape( wktTriangle ), plot ) );
            }

            private static GeoPolyhedralSurface ReadWktPolyhedralSurface( string wktPolyhedralSurface, WkCoordinate plot )
            {
                // Each top-level element is a whole polygon body such as "((0 0,1 0,1 1,0 0))",
                // which ReadWktPolygon unwraps once more.
                return new GeoPolyhedralSurface( Split( UnEscape( wktPolyhedralSurface ), ',' ).Select( x => ReadWktPolygon( x, plot ) ) );
            }

            private static GeoTin ReadWktTin( string wktTin, WkCoordinate plot )
            {
                return new GeoTin( Split( UnEscape( wktTin ), ',' ).Select( x => ReadWktTriangle( x, plot ) ) );
            }

            private static GeoMultiPoint ReadWktMultiPoint( string wktMultiPoint, WkCoordinate plot )
            {
                // Because ReadWktPoint unwraps, "MULTIPOINT((1 2),(3 4))" and "MULTIPOINT(1 2,3
                // 4)" both give two points. UnEscape leaves "1 2" unchanged, since it has no
                // parentheses at either end.
                return new GeoMultiPoint( Split( UnEscape( wktMultiPoint ), ',' ).Select( x => ReadWktPoint( x, plot ) ) );
            }

            private static GeoMultiLineString ReadWktMultiLineString( string wktMultiLineString, WkCoordinate plot )
            {
                return new GeoMultiLineString(
                  Split( UnEscape( wktMultiLineString ), ',' ).Select( x => ReadWktLineString( UnEscape( x ), plot ) ) );
            }

            private static GeoMultiPolygon ReadWktMultiPolygon( string wktMultiPolygon, WkCoordinate plot )
            {
                return new GeoMultiPolygon( Split( UnEscape( wktMultiPolygon ), ',' ).Select( x => ReadWktPolygon( x, plot ) ) );
            }

            private static GeoGeometryCollection ReadWktGeometryCollection( string wktGeometryCollection )
            {
                // Each member is parsed by FromString using its own tag. For example,
                // "GEOMETRYCOLLECTION(POINT(1 2),LINESTRING(0 0,1 1))" splits into "POINT(1 2)"
                // and "LINESTRING(0 0,1 1)". The comma inside LINESTRING sits at level one, so it
                // is not split.
                return new GeoGeometryCollection( Split( UnEscape( wktGeometryCollection ), ',' ).Select( FromString ) );
            }

            /// <summary>
            /// Joins ordinates with single spaces: X and Y always, then Z and M when present, as in
            /// "1 2 3".
            /// </summary>
            private static string WritePoint( GeoPoint point, string format )
            {
                Func<double, string> convert = x => x.ToString( format, CultureInfo.InvariantCulture );

                var tokens = new List<string> { convert( point.X ), convert( point.Y ) };

                if( point.Z != null )
                    tokens.Add( convert( (double)point.Z ) );

                if( point.M != null )
                    tokens.Add( convert( (double)point.M ) );

                return tokens.Aggregate( ( current, p ) => current + ( " " + p ) );
            }

            private static string WritePoints( IEnumerable<GeoPoint> points, string format )
            {
                // Aggregate without a seed throws InvalidOperationException on an empty sequence.
                // With one point it returns that point's text unchanged.
                return points.Select( x => WritePoint( x, format ) ).Aggregate( ( x, y ) => x + ( "," + y ) );
            }

            private static string WriteRings( IEnumerable<GeoLinearRing> rings, string format )
            {
                // Each ring is wrapped on its own, so two rings give "(0 0,1 0,1 1,0 0),(...)".
                // The caller adds the outer parentheses.
                return rings.Select( r => Escape( WritePoints( r.Points, format ) ) ).Aggregate( ( x, y ) => x + ( "," + y ) );
            }

            /// <summary>
            /// Tag and body are joined with no space between them, as in "POINT(1 2)".
            /// </summary>
            private static string WriteGeoPoint( GeoPoint point, string format )
            {
                string wktType = GetWktTypeString( point );
                string wktValue = Escape( WritePoint( point, format ) );

                return wktType + wktValue;
            }

            private static string WriteGeoLineString( GeoLineString lineString, string format )
            {
                string wktType = GetWktTypeString( lineString );
                string wktValue = Escape( WritePoints( lineString.Points, format ) );

                return wktType + wktValue;
            }

            private static string WriteGeoPolygon( GeoPolygon polygon, string format )
            {
                string wktType = GetWktTypeString( polygon );
                string wktValue = Escape( WriteRings( polygon.Rings, format ) );

                return wktType + wktValue;
            }

            private static string WriteGeoTriangle( GeoTriangle triangle, string format )
            {
                string wktType = GetWktTypeString( triangle );
                string wktValue = Escape( WriteRings( triangle.Rings, format ) );

                return wktType + wktValue;
            }

            private static string WriteGeoPolyhedralSurface( GeoPolyhedralSurface polyhedralSurface, string format )
            {
                // Each polygon contributes its wrapped ring list. One polygon with one ring gives
                // "POLYHEDRALSURFACE(((0 0,1 0,1 1,0 0)))", three levels deep, which is what
                // ReadWktPolyhedralSurface expects.
                string wktValue = polyhedralSurface.Polygons.Select( x => Escape( WriteRings( x.Rings, format ) ) ).Aggregate( ( x, y ) => x + ( "," + y ) );

                string wktType = GetWktTypeString( polyhedralSurface );

                return wktType + Escape( wktValue );
            }

            private static string WriteGeoTin( GeoTin tin, string format )
            {
                string wktValue = tin.Polygons.Select( x => Escape( WriteRings( x.Rings, format ) ) ).Aggregate( ( x, y ) => x + ( "," + y ) );

                string wktType = GetWktTypeString( tin );

                return wktType + Escape( wktValue );
            }

            private static string WriteGeoMultiPoint( GeoMultiPoint multiPoint, string format )
            {
                string wktType = GetWktTypeString( multiPoint );
                // Each point is wrapped in its own parentheses, giving "MULTIPOINT((1 2),(3 4))".
                string wktValue = multiPoint.Points.Select( x => Escape( WritePoint( x, format ) ) ).Aggregate( ( x, y ) => x + ( "," + y ) );

                return wktType + Escape( wktValue );
            }

            private static string WriteGeoMultiLineString( GeoMultiLineString multiLineString, string format )
            {
                // Each line becomes "(x y,...)" and the whole list is wrapped once more, as in
                // "MULTILINESTRING((0 0,1 1),(2 2,3 3))".
                string wktValue = multiLineString.Lines.Select( x => Escape( WritePoints( x.Points, format ) ) ).Aggregate( ( x, y ) => x + ( "," + y ) );

                string wktType = GetWktTypeString( multiLineString );

                return wktType + Escape( wktValue );
            }

            private static string WriteGeoMultiPolygon( GeoMultiPolygon multiPolygon, string format )
            {
                string wktValue = multiPolygon.Polygons.Select( x => Escape( WriteRings( x.Rings, format ) ) ).Aggregate( ( x, y ) => x + ( "," + y ) );

                string wktType = GetWktTypeString( multiPolygon );

                return wktType + Escape( wktValue );
            }

            private static string WriteGeoGeometryCollection( GeoGeometryCollection geometryCollection, string format )
            {
                string wktType = GetWktTypeString( geometryCollection );
                // Members are written with their own tags by calling ToString recursively. This is
                // what lets ReadWktGeometryCollection pass each one back to FromString.
                string wktValue = geometryCollection.Geometries.Select( x => ToString( x, format ) ).Aggregate( ( x, y ) => x + ( "," + y ) );

                return wktType + Escape( wktValue );
            }

            /// <summary>
            /// Wraps content in one pair of parentheses, the reverse of UnEscape.
            /// </summary>
            private static string Escape( string content )
            {
                return string.Format( "({0})", content );
            }

            /// <summary>
            /// Strips a leading "(" and then a trailing ")". For example, "(1 2)" becomes "1 2)"
            /// and then "1 2". Strings of two characters or fewer are returned unchanged.
            /// </summary>
            private static string UnEscape( string content )
            {
                if( content.Length <= 2 )
                    return content;

                string str = content;

                if( content[ 0 ] == LeftGroupSeparator )
                    str = str.Substring( 1, content.Length - 1 );

                if( content[ content.Length - 1 ] == RightGroupSeparator )
                    str = str.Substring( 0, content.Length - 2 );

                return str;
            }

            /// <summary>
            /// Returns everything after the first count characters. A count beyond the length
            /// throws ArgumentOutOfRangeException.
            /// </summary>
            private static string Skip( string content, int count )
            {
                return content.Substring( count, content.Length - count );
            }

            /// <summary>
            /// Splits at symbol only where parentheses balance. It walks the text counting nesting,
            /// cuts at the first top-level symbol and recurses on the rest. With ',', "(1 2,3 4),(5
            /// 6)" gives "(1 2,3 4)" and "(5 6)". Each piece is trimmed at both ends, so runs of
            /// spaces collapse when splitting on ' '. Text with no top-level symbol, including an
            /// empty string, comes back as a single element.
            /// </summary>
            private static string[] Split( string content, char symbol )
            {
                content = content.TrimStart();

                var tokens = new List<string>();

                int level = 0;
                for( int i = 0; i < content.Length; i++ )
                {
                    char c = content[ i ];
                    if( c == LeftGroupSeparator )
                        level++;
                    else if( c == RightGroupSeparator )
                        level--;
                    else if( c == symbol && level == 0 )
                    {
                        tokens.Add( content.Substring( 0, i ).TrimEnd() );
                        tokens.AddRange( Split( content.Substring( i + 1, content.Length - ( i + 1 ) ), symbol ) );
                        break;
                    }
                }

                if( tokens.Count == 0 )
                    tokens.Add( content.TrimEnd() );

                return tokens.ToArray();
            }

            /// <summary>
            /// Takes the text before the first "(" as the tag and parses it as a WkType name,
            /// ignoring case. Text with no "(" makes Substring throw ArgumentOutOfRangeException,
            /// and an unknown name makes Enum.Parse throw ArgumentException. The coordinate mode
            /// follows the same code ranges as the WKB reader.
            /// </summary>
            private static WkType GetGeometryType( string wkt, out WkCoordinate plot )
            {
                string wkType = wkt.Substring( 0, wkt.IndexOf( LeftGroupSeparator ) );
                WkType wktType = (WkType)Enum.Parse( typeof( WkType ), wkType.Trim(), true );
                plot = WkCoordinate.PlotXy;

                if( (uint)wktType > 3000 )
                    plot |= WkCoordinate.PlotXyzm;
                else if( (uint)wktType > 2000 )
                    plot |= WkCoordinate.PlotXym;
                else if( (uint)wktType > 1000 )
                    plot |= WkCoordinate.PlotXyz;

                return wktType;
            }

            /// <summary>
            /// Returns the upper-cased enum name, such as "MULTIPOLYGONZM" for a 3D measured
            /// multipolygon. GetGeometryType parses this back without regard to case.
            /// </summary>
            private static string GetWktTypeString( GeoGeometry shape )
            {
                return shape.GetWkType().ToString().ToUpperInvariant();
            }

            #endregion
        }
    }
}
