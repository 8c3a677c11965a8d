/*
 * Parses the bytes of an ESRI shapefile into GeoGeometry objects and pairs them by position with
 * rows from a DBF attribute stream. Read copies the whole shape stream into one array, decodes the
 * 100-byte header, then walks the records, sharing a single position index that each record's
 * DecodeContent advances. Geometries are built from the records only when the result is
 * enumerated, and polygon rings are sorted into polygons by their winding order. Decoding and DBF
 * failures give an empty result or geometries without attributes instead of an exception.
 * DbfRecordData exposes one DBF row through the record-data interface.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.IO;

namespace C1.FlexMap
{
	/// <summary>
	/// Provides a method to read ESRI shapefiles.
	/// </summary>
	public static class ShapeReader
	{
		#region Constants
		private const int IntSize = 4;
		private const int DoubleSize = 8;
		#endregion

		#region Public methods
		/// <summary>
		/// Reads geometries from an ESRI shape stream and a DBF data stream.
		/// </summary>
		/// <param name="shpStream">Stream contating an ESRI shapefile.</param>
		/// <param name="dbfStream">Stream containing the data associated to geometries.</param>
		/// <returns>Collection of read geometries.</returns>
		/// <remarks>
		/// The ESRI file format associates geometries with recors in the attribute data.
		/// </remarks>
		public static IEnumerable<GeoGeometryRecord> Read(Stream shpStream, Stream dbfStream)
		{
			if (shpStream == null)
			{
				return Enumerable.Empty<GeoGeometryRecord>();
			}

			// Record decoding runs eagerly inside this try, so header and record errors are caught
			// here. Converting records to geometries runs later, when the caller enumerates the
			// returned sequence.
			IEnumerable<GeoGeometry> spatialData;
			try
			{
				spatialData = DecodeSpatial(shpStream);
			}
			catch (Exception)
			{
				// Any decode failure drops the whole file, including records that were read before
				// the error.
				return Enumerable.Empty<GeoGeometryRecord>();
			}

			if (dbfStream == null)
			{
				// With no attribute rows, Pair attaches null data to every geometry.
				return Pair(spatialData, Array.Empty<IDbfRecord>());
			}

			IList<IDbfRecord> dbfRecords;
			try
			{
				// The using wraps the DBF stream inside the try, so it is disposed on success and
				// on failure alike. The shape stream is never disposed here.
				using (dbfStream)
				{
					using (var dbfReader = new DbfReader(dbfStream))
					{
						// ToList reads every row before the reader is disposed, because Pair
						// indexes the rows by position.
						dbfRecords = dbfReader.ReadRecords().ToList();
					}
				}
			}
			catch (Exception)
			{
				// A DBF failure keeps the geometries and leaves them without attributes.
				return Pair(spatialData, Array.Empty<IDbfRecord>());
			}

			return Pair(spatialData, dbfRecords);
		}
		#endregion

		#region Implementation
		/// <summary>
		/// The index i also counts null geometries, so row i stays with geometry i. For example,
		/// geometries [g0, null, g2] with rows [r0, r1, r2] give (g0, r0) and (g2, r2). Geometries
		/// past the last row get null data, and extra rows are ignored.
		/// </summary>
		private static IEnumerable<GeoGeometryRecord> Pair(IEnumerable<GeoGeometry> spatialData, IList<IDbfRecord> dbfRecords)
		{
			// Pairs by position and skips null geometries.
			return spatialData.Select((s, i) => s == null ? null : new GeoGeometryRecord(s, i < dbfRecords.Count ? new DbfRecordData(dbfRecords[i]) : null)).Where(x => x != null);
		}

		private static IEnumerable<GeoGeometry> DecodeSpatial(Stream stream)
		{
			// Buffers the stream from its current position to the end, then decodes the bytes in
			// memory.
			return DecodeSpatial(ToBytes(stream));
		}

		private static IEnumerable<GeoGeometry> DecodeSpatial(byte[] data)
		{
			var dataPosition = 0;
			// On success dataPosition ends at 100, the first record header.
			var header = ShapefileHeader.Decode(data, out dataPosition);
			if (header == null)
			{
				// Read catches this exception and turns it into an empty result.
				throw new Exception("Shapefile has invalid content.");
			}

			// Only the header's shape type is checked here. The type stored in each record decides
			// how that record is decoded.
			if (header.ShapeType == EsriShapeType.Null)
			{
				return Enumerable.Empty<GeoGeometry>();
			}

			if (header.ShapeType == EsriShapeType.MultiPatch)
			{
				throw new Exception("MultiPatch decoding is not supported.");
			}

			var records = new List<EsriShapeRecord>();
			// Records are consumed until the buffer ends. A trailing fragment shorter than a
			// record header makes ReadInt throw, and the whole file is rejected.
			while (dataPosition < data.Length)
			{
				var record = EsriShapeRecord.Decode(data, ref dataPosition);
				if (record != null)
				{
					records.Add(record);
				}
			}

			// Null and MultiPatch records convert to null. Those entries are kept here so that
			// positions still match the DBF rows.
			return records.Select(x => x.ToGeoGeometry());
		}

		/// <summary>
		/// Swaps the eight bytes in place when the host's byte order differs from the file's.
		/// Because the array itself is changed, each byte range must be read exactly once: a second
		/// read would swap it back.
		/// </summary>
		private static double ReadDouble(byte[] bytes, ref int position, ByteOrder byteOrder)
		{
			// == binds tighter than ^. A big-endian field read on a little-endian host gives true
			// ^ false, which is true, so the bytes are reversed.
			if (BitConverter.IsLittleEndian ^ byteOrder == ByteOrder.LittleEndian)
			{
				Array.Reverse(bytes, position, 8);
			}

			var result = BitConverter.ToDouble(bytes, position);
			position += DoubleSize;
			return result;
		}

		/// <summary>
		/// Same in-place swap rule as ReadDouble, applied to a four-byte integer.
		/// </summary>
		private static int ReadInt(byte[] bytes, ref int position, ByteOrder byteOrder)
		{
			if (BitConverter.IsLittleEndian ^ byteOrder == ByteOrder.LittleEndian)
			{
				Array.Reverse(bytes, position, 4);
			}

			var result = BitConverter.ToInt32(bytes, position);
			position += IntSize;
			return result;
		}

		/// <summary>
		/// Throws when count is negative or count items of itemSize bytes do not fit after
		/// position. The long arithmetic keeps a huge count from wrapping: 1,000,000,000 points of
		/// 16 bytes is 16e9 bytes, which is beyond the int range.
		/// </summary>
		private static void EnsureAvailable(byte[] bytes, int position, int count, int itemSize)
		{
			if (count < 0 || (long)count * itemSize > (long)bytes.Length - position)
			{
				throw new Exception("Shapefile has invalid content.");
			}
		}

		/// <summary>
		/// Reads numPoints vertices from the parallel X/Y, Z and M arrays and leaves position just
		/// past the last array it used.
		/// </summary>
		private static List<EsriPointRecord> ReadPoints(byte[] data, ref int position, int numPoints, EsriShapeType pointType, int contentEnd)
		{
			// X,Y pairs come first. A Z type then stores the Z range and the Z array. The M range
			// and the M array follow when the record content is long enough to hold them.
			var xy = position;
			// Skips the X/Y array and the two-double Z range. With 3 points and xy = 100, z = 100
			// + 48 + 16 = 164.
			var z = xy + numPoints * 2 * DoubleSize + 2 * DoubleSize;
			// For a Z type this also skips the Z array and the M range, giving 164 + 24 + 16 =
			// 204. For an M type, the M range sits where the Z range would be, so z already points
			// at the M array.
			var m = pointType == EsriShapeType.PointZ ? z + numPoints * DoubleSize + 2 * DoubleSize : z;
			// contentEnd comes from the record's declared length. M values are read only if the
			// whole M array fits inside the record.
			var hasM = pointType != EsriShapeType.Point && m + numPoints * DoubleSize <= contentEnd;
			// A PointM type without an M array is decoded as a plain Point, so M stays null.
			var type = pointType == EsriShapeType.PointM && !hasM ? EsriShapeType.Point : pointType;
			var points = new List<EsriPointRecord>(numPoints);
			// Each vertex is assembled into this buffer as a bare point of the matching dimension.
			var buffer = new byte[4 * DoubleSize];
			for (int i = 0; i < numPoints; i++)
			{
				var offset = 2 * DoubleSize;
				// X and Y always fill the first 16 bytes. Z and M follow, packed in the order that
				// EsriPointRecord.DecodeContent expects for the chosen type.
				Array.Copy(data, xy + i * 2 * DoubleSize, buffer, 0, offset);
				if (pointType == EsriShapeType.PointZ)
				{
					Array.Copy(data, z + i * DoubleSize, buffer, offset, DoubleSize);
					offset += DoubleSize;
				}

				if (hasM)
				{
					Array.Copy(data, m + i * DoubleSize, buffer, offset, DoubleSize);
				}

				var bufferPosition = 0;
				var point = new EsriPointRecord(type);
				// Decoding from the private buffer means the in-place byte swaps never touch the
				// source data at these offsets.
				point.DecodeContent(buffer, ref bufferPosition);
				points.Add(point);
			}

			// Ends after the M array, after the Z array (m - 16 for Z types), or after the X/Y
			// array (z - 16). In the example above these are 228, 188 and 148.
			position = hasM ? m + numPoints * DoubleSize : pointType == EsriShapeType.PointZ ? m - 2 * DoubleSize : z - 2 * DoubleSize;
			return points;
		}

		private static byte[] ToBytes(Stream stream)
		{
			byte[] buffer = new byte[65535];
			MemoryStream memoryStream = new MemoryStream();
			int read;
			// Copies in chunks until Read returns 0, which marks the end of the stream.
			while ((read = stream.Read(buffer, 0, 65535)) > 0)
			{
				memoryStream.Write(buffer, 0, read);
			}

			return memoryStream.ToArray();
		}

		/// <summary>
		/// Gets a ring's winding from the turn at its lowest-left vertex. Fewer than three distinct
		/// points count as Collinear.
		/// </summary>
		private static Orientation DetermineOrientation(IList<GeoPoint> points)
		{
			// The wrap-around check also removes the repeated closing point, so the ring [A, B, C,
			// A] becomes B, C, A.
			points = RemoveRunningDuplicates(points).ToList();

			// must have at least 3 points, otherwise is not a polygon
			var length = points.Count;
			if (length < 3)
			{
				return Orientation.Collinear;
			}

			// Finds the lowest X, with ties broken by lowest Y. That vertex lies on the convex
			// hull, so the turn at it has the same sign as the whole ring. The Where filter passes
			// every element.
			var answer = points.Select((p, i) => new { Point = p, Index = i }).Where(pi => pi.Index < length).Aggregate(new { Index = -1, X = double.NaN, Y = double.NaN }, (a, pi) =>
			{// find the point with min X, min Y
                if (a.Index == -1 || pi.Point.X < a.X || pi.Point.X == a.X && pi.Point.Y < a.Y)
				{
					return new { Index = pi.Index, pi.Point.X, pi.Point.Y };
				}

				return a;
			});

			// Adding length keeps u non-negative: with length 5 and the minimum at index 0, u = 4,
			// v = 0 and w = 1.
			var u = (length + answer.Index - 1) % length;
			var v = (u + 1) % length;
			var w = (v + 1) % length;
			// determine orientation using the cross product rule
			var value = (points[v].X - points[u].X) * (points[w].Y - points[v].Y) - (points[w].X - points[v].X) * (points[v].Y - points[u].Y);
			if (value > 0)
			{
				return Orientation.Counterclockwise;
			}

			if (value < 0)
			{
				return Orientation.Clockwise;
			}

			// collinear (value == 0)
			return Orientation.Collinear;
		}

		/// <summary>
		/// Reads the last point before the loop, so the list must contain at least one point.
		/// </summary>
		private static IEnumerable<GeoPoint> RemoveRunningDuplicates(IList<GeoPoint> points)
		{
			var prev = points[points.Count - 1];
			foreach (var pt in points)
			{
				if (prev == null || pt.X != prev.X || pt.Y != prev.Y)
				{
					yield return pt;
				}

				prev = pt;
			}
		}

		#endregion

		#region Inner types

		private enum ByteOrder
		{
			LittleEndian = 0,
			BigEndian = 1,
		}

		private enum EsriShapeType
		{
			Null = 0,
			Point = 1,
			PolyLine = 3,
			Polygon = 5,
			MultiPoint = 8,
			PointZ = 11,
			PolyLineZ = 13,
			PolygonZ = 15,
			MultiPointZ = 18,
			PointM = 21,
			PolyLineM = 23,
			PolygonM = 25,
			MultiPointM = 28,
			MultiPatch = 31
		}

		private class ShapefileHeader // Represents an ".shp" Esri binary shapefile's header containing general informaion and spatial bounding.
		{
			private const int EsriShapefileCode = 9994; // The magic code for esri shapefiles
			private const int EsriHeaderLength = 100; // The length in bytes of the esri shapefile header

			/// <summary>
			/// Returns null when the data is shorter than 100 bytes or the big-endian file code
			/// does not match. The caller treats null as an invalid file.
			/// </summary>
			public static ShapefileHeader Decode(byte[] data, out int position)
			{
				position = 0;
				if (data == null || data.Length < EsriHeaderLength)
				{
					return null;
				}

				var code = ReadInt(data, ref position, ByteOrder.BigEndian);
				if (code != EsriShapefileCode)
				{
					return null;
				}

				// skip unused bytes
				position += 20;

				// An object initializer runs its assignments in written order, so the reads follow
				// the file layout (MinX, MinY, MaxX, MaxY, …), not the order in which the
				// properties are declared. 4 + 20 + 3·4 + 8·8 = 100 bytes.
				return new ShapefileHeader
				{
					FileLength = ReadInt(data, ref position, ByteOrder.BigEndian),
					Version = ReadInt(data, ref position, ByteOrder.LittleEndian),
					ShapeType = (EsriShapeType)ReadInt(data, ref position, ByteOrder.LittleEndian),
					MinX = ReadDouble(data, ref position, ByteOrder.LittleEndian),
					MinY = ReadDouble(data, ref position, ByteOrder.LittleEndian),
					MaxX = ReadDouble(data, ref position, ByteOrder.LittleEndian),
					MaxY = ReadDouble(data, ref position, ByteOrder.LittleEndian),
					MinZ = ReadDouble(data, ref position, ByteOrder.LittleEndian),
					MaxZ = ReadDouble(data, ref position, ByteOrder.LittleEndian),
					MinM = ReadDouble(data, ref position, ByteOrder.LittleEndian),
					MaxM = ReadDouble(data, ref position, ByteOrder.LittleEndian)
				};
			}

			public int FileLength { get; private set; }

			public int Version { get; private set; }

			public EsriShapeType ShapeType { get; private set; }

			public double MinX { get; private set; }

			public double MaxX { get; private set; }

			public double MinY { get; private set; }

			public double MaxY { get; private set; }

			public double MinZ { get; private set; }

			public double MaxZ { get; private set; }

			public double MinM { get; private set; }

			public double MaxM { get; private set; }
		}

		private abstract class EsriShapeRecord
		{
			#region Constructors

			protected EsriShapeRecord(EsriShapeType type)
			{
				this.Type = type;
			}

			#endregion

			#region Public methods

			/// <summary>
			/// Reads the big-endian record number and content length (in 16-bit words), then the
			/// little-endian shape type. The record's DecodeContent reads the rest of the content.
			/// </summary>
			public static EsriShapeRecord Decode(byte[] data, ref int position)
			{
				var recordNumber = ReadInt(data, ref position, ByteOrder.BigEndian);
				var contentLength = ReadInt(data, ref position, ByteOrder.BigEndian);

				var shapeType = (EsriShapeType)ReadInt(data, ref position, ByteOrder.LittleEndian);

				var record = CreateRecord(shapeType);
				record.RecordNumber = recordNumber;
				record.ContentLength = contentLength;

				record.DecodeContent(data, ref position);
				return record;
			}

			public abstract GeoGeometry ToGeoGeometry();

			public abstract void DecodeContent(byte[] data, ref int position);
			#endregion

			#region Properties
			protected int RecordNumber { get; private set; }

			protected int ContentLength { get; private set; }

			protected EsriShapeType Type { get; private set; }

			#endregion

			#region Implementation
			/// <summary>
			/// Shape type codes not listed below produce a null record, whose geometry is null.
			/// </summary>
			private static EsriShapeRecord CreateRecord(EsriShapeType type)
			{
				switch (type)
				{
					case EsriShapeType.Null:
						return new EsriNullRecord();
					case EsriShapeType.Point:
						return new EsriPointRecord(type);
					case EsriShapeType.PointZ:
						return new EsriPointRecord(type);
					case EsriShapeType.PointM:
						return new EsriPointRecord(type);
					case EsriShapeType.PolyLine:
						return new EsriPolyLineRecord(type);
					case EsriShapeType.PolyLineZ:
						return new EsriPolyLineRecord(type);
					case EsriShapeType.PolyLineM:
						return new EsriPolyLineRecord(type);
					case EsriShapeType.Polygon:
					case EsriShapeType.PolygonZ:
					case EsriShapeType.PolygonM:
						return new EsriPolygonRecord(type);
					case EsriShapeType.MultiPoint:
					case EsriShapeType.MultiPointZ:
					case EsriShapeType.MultiPointM:
						return new EsriMultiPointRecord(type);
					case EsriShapeType.MultiPatch:
						return new EsriMultiPatchRecord();
					default:
						return new EsriNullRecord();
				}
			}
			#endregion
		}

		private class EsriNullRecord : EsriShapeRecord
		{
			public EsriNullRecord()
				: base(EsriShapeType.Null)
			{
			}

			public override GeoGeometry ToGeoGeometry()
			{
				return null;
			}

			public override void DecodeContent(byte[] data, ref int position)
			{
				// The content is only the shape type, which Decode has already read.
			}
		}

		private class EsriPointRecord : EsriShapeRecord
		{
			#region Constructors

			public EsriPointRecord(EsriShapeType type)
				: base(type)
			{
			}

			#endregion

			#region Public methods

			public override GeoGeometry ToGeoGeometry()
			{
				// Z and M stay null unless DecodeContent read them for the record's type.
				return new GeoPoint(this.X, this.Y, this.Z, this.M);
			}

			#endregion

			#region Properties

			private double X { get; set; }

			private double Y { get; set; }

			private double? Z { get; set; }

			private double? M { get; set; }

			#endregion

			/// <summary>
			/// Point reads X and Y. PointZ reads X, Y, Z and M. PointM reads X, Y and M. This runs
			/// on the file data for single-point records and on the ReadPoints buffer for vertices.
			/// </summary>
			public override void DecodeContent(byte[] data, ref int position)
			{
				this.X = ReadDouble(data, ref position, ByteOrder.LittleEndian);
				this.Y = ReadDouble(data, ref position, ByteOrder.LittleEndian);
				switch (this.Type)
				{
					case EsriShapeType.PointZ:
						this.Z = ReadDouble(data, ref position, ByteOrder.LittleEndian);
						this.M = ReadDouble(data, ref position, ByteOrder.LittleEndian);
						break;
					case EsriShapeType.PointM:
						this.M = ReadDouble(data, ref position, ByteOrder.LittleEndian);
						break;
				}
			}
		}

		private abstract class EsriBoundedRecord : EsriShapeRecord
		{
			protected EsriBoundedRecord(EsriShapeType type)
				: base(type)
			{
			}

			/// <summary>
			/// Reads the four-double bounding box in file order: Xmin, Ymin, Xmax, Ymax.
			/// </summary>
			public override void DecodeContent(byte[] data, ref int position)
			{
				this.MinX = ReadDouble(data, ref position, ByteOrder.LittleEndian);
				this.MinY = ReadDouble(data, ref position, ByteOrder.LittleEndian);
				this.MaxX = ReadDouble(data, ref position, ByteOrder.LittleEndian);
				this.MaxY = ReadDouble(data, ref position, ByteOrder.LittleEndian);
			}

			protected double MinX { get; set; }

			protected double MaxX { get; set; }

			protected double MinY { get; set; }

			protected double MaxY { get; set; }
		}

		private abstract class EsriCompositeRecord : EsriBoundedRecord
		{
			protected EsriCompositeRecord(EsriShapeType type)
				: base(type)
			{
			}

			public override void DecodeContent(byte[] data, ref int position)
			{
				// Must run before base.DecodeContent moves position. The content starts at the
				// shape type, four bytes back, and is ContentLength·2 bytes long. For example, 28
				// words give a content end 56 bytes after that start.
				var contentEnd = position - IntSize + this.ContentLength * 2;
				base.DecodeContent(data, ref position);

				this.NumParts = ReadInt(data, ref position, ByteOrder.LittleEndian);
				this.NumPoints = ReadInt(data, ref position, ByteOrder.LittleEndian);

				// Checks that the part index array fits. The second check relies on this one, so
				// NumParts·4 cannot overflow there.
				EnsureAvailable(data, position, this.NumParts, IntSize);
				EnsureAvailable(data, position + this.NumParts * IntSize, this.NumPoints, 2 * DoubleSize);

				var parts = new List<int>(this.NumParts);
				for (int i = 0; i < this.NumParts; i++)
				{
					parts.Add(ReadInt(data, ref position, ByteOrder.LittleEndian));
				}

				this.Parts = parts;

				// Only the X/Y array is bounds-checked above. ReadPoints works out where Z and M
				// lie from NumPoints and the point type.
				this.Points = ReadPoints(data, ref position, this.NumPoints, ToPointType(this.Type), contentEnd);
			}

			/// <summary>
			/// Maps a multi-vertex shape type to the point type of its vertices. The single-point
			/// types Point and PointZ throw, and so does Null.
			/// </summary>
			internal static EsriShapeType ToPointType(EsriShapeType type)
			{
				switch (type)
				{
					case EsriShapeType.PolyLine:
					case EsriShapeType.Polygon:
					case EsriShapeType.MultiPoint:
						return EsriShapeType.Point;
					case EsriShapeType.PolyLineZ:
					case EsriShapeType.PolygonZ:
					case EsriShapeType.MultiPointZ:
						return EsriShapeType.PointZ;
					case EsriShapeType.PointM:
					case EsriShapeType.PolyLineM:
					case EsriShapeType.PolygonM:
					case EsriShapeType.MultiPointM:
						return EsriShapeType.PointM;
					default:
						throw new Exception("Shapefile has invalid content.");
				}
			}

			protected int NumParts { get; private set; }

			protected IList<int> Parts { get; private set; }

			protected int NumPoints { get; private set; }

			protected IList<EsriPointRecord> Points { get; private set; }
		}

		private class EsriMultiPointRecord : EsriBoundedRecord
		{
			#region Constructors

			public EsriMultiPointRecord(EsriShapeType type)
				: base(type)
			{
			}

			#endregion

			#region Public methods

			public override GeoGeometry ToGeoGeometry()
			{
				// Every decoded vertex becomes a member point of the result.
				return new GeoMultiPoint(this.Points.Select(x => x.ToGeoGeometry() as GeoPoint).Where(x => x != null));
			}

			public override void DecodeContent(byte[] data, ref int position)
			{
				// Same content-end rule as EsriCompositeRecord: shape type start plus
				// ContentLength·2 bytes.
				var contentEnd = position - IntSize + this.ContentLength * 2;
				base.DecodeContent(data, ref position);

				var numPoints = ReadInt(data, ref position, ByteOrder.LittleEndian);
				EnsureAvailable(data, position, numPoints, 2 * DoubleSize);
				this.Points = ReadPoints(data, ref position, numPoints, EsriCompositeRecord.ToPointType(this.Type), contentEnd);
			}

			#endregion

			#region Properties

			private IList<EsriPointRecord> Points { get; set; }

			#endregion
		}

		private class EsriPolyLineRecord : EsriCompositeRecord
		{
			#region Constructors

			public EsriPolyLineRecord(EsriShapeType type)
				: base(type)
			{
			}

			#endregion

			#region Public methods

			public override GeoGeometry ToGeoGeometry()
			{
				// The points of all parts go into one line string in file order; Parts is not read
				// here.
				return new GeoLineString(this.Points.Select(x => x.ToGeoGeometry()).Cast<GeoPoint>());
			}

			#endregion
		}

		private class EsriPolygonRecord : EsriCompositeRecord
		{
			#region Constructors

			public EsriPolygonRecord(EsriShapeType type)
				: base(type)
			{
			}

			#endregion

			#region Public methods

			public override GeoGeometry ToGeoGeometry()
			{
				// The queue holds the start of each part plus the total count. With Parts [0, 4]
				// and 7 points it is [0, 4, 7], so points 0–3 get key 4 and points 4–6 get key 7.
				var breaks = new Queue<int>(Parts.Concat(new[] { this.Points.Count }));
				Func<int, int> getGroupId = i =>
				{
					while (i >= breaks.Peek())
					{
						breaks.Dequeue();
					}

					return breaks.Peek();
				};

				// getGroupId consumes the queue and requires ascending indices, so groups is
				// enumerated only once.
				var groups = this.Points.Select((p, i) => new { p, i })
					.GroupBy(x => getGroupId(x.i), x => x.p)
					.Select(ring => ring.AsEnumerable());
				var rings = new Queue<List<GeoLinearRing>>();

				List<GeoLinearRing> polygon = null;
				foreach (var group in groups)
				{
					var gp = group.Select(x => x.ToGeoGeometry()).Cast<GeoPoint>().ToList();
					var linerRing = new GeoLinearRing(gp);
					var orientation = DetermineOrientation(gp);
					// A clockwise ring starts a new polygon as its outer boundary.
					if (orientation == Orientation.Clockwise)
					{// first ring
						polygon = new List<GeoLinearRing> { linerRing };
						rings.Enqueue(polygon);
					}
					else if (orientation == Orientation.Counterclockwise)
					{// all subsequent rings will be inner rings on previous polygon
						// A counterclockwise ring becomes a hole of the most recent polygon. It is
						// dropped when no clockwise ring has come before it. Collinear rings are
						// always dropped.
						if (rings.Count > 0)
						{
							polygon.Add(linerRing);
						}
					}
				}

				// A single polygon is returned as GeoPolygon. Zero or several polygons give a
				// GeoMultiPolygon.
				if (rings.Count == 1)
				{
					return new GeoPolygon(rings.Peek());
				}

				return new GeoMultiPolygon(rings.Select(x => new GeoPolygon(x)));
			}

			#endregion
		}

		private class EsriMultiPatchRecord : EsriShapeRecord
		{
			public EsriMultiPatchRecord()
				: base(EsriShapeType.MultiPatch)
			{
			}

			public override GeoGeometry ToGeoGeometry()
			{
				return null;
			}

			public override void DecodeContent(byte[] data, ref int position)
			{
				position = position + (this.ContentLength * 4);
			}
		}

		private enum Orientation
		{
			Clockwise = 0,
			Counterclockwise = 1,
			Collinear = 2
		}
		#endregion
	}

	/// <summary>
	/// Adapts one DBF row to the record-data interface. A null row gives null for every field value
	/// and for the field list.
	/// </summary>
	internal class DbfRecordData : IGeoGeometryRecordData
	{
		private readonly IDbfRecord _dbfReocrd;

		public DbfRecordData(IDbfRecord record)
		{
			this._dbfReocrd = record;
		}

		public object this[string name]
		{
			get
			{
				if (_dbfReocrd != null)
				{
					return _dbfReocrd[name];
				}

				return null;
			}
		}

		public IList<IGeoGeometryRecordField> Fields
		{
			get
			{
				if (_dbfReocrd != null)
				{
					// Builds a new list on each access, mapping each DBF field type through
					// ConvertDataType.
					return _dbfReocrd.Fields.Select(f => (IGeoGeometryRecordField)new GeoGeometryRecordField(f.Name, ConvertDataType(f.Type))).ToList();
				}

				return null;
			}
		}

		/// <summary>
		/// Maps DBF field types to record field types. Char, Memo and any type not listed become
		/// String.
		/// </summary>
		private GeoGeometryRecordFieldType ConvertDataType(DbfType dbfType)
		{
			switch (dbfType)
			{
				case DbfType.Autoincrement:
					return GeoGeometryRecordFieldType.Integer;
				case DbfType.Numeric:
					return GeoGeometryRecordFieldType.Decimal;
				case DbfType.Long:
					return GeoGeometryRecordFieldType.Long;
				case DbfType.Date:
				case DbfType.Timestamp:
					return GeoGeometryRecordFieldType.DateTime;
				case DbfType.Double:
					return GeoGeometryRecordFieldType.Double;
				case DbfType.Float:
					return GeoGeometryRecordFieldType.Float;
				case DbfType.Logical:
					return GeoGeometryRecordFieldType.Boolean;
				case DbfType.Char:
				case DbfType.Memo:
					return GeoGeometryRecordFieldType.String;
			}

			return GeoGeometryRecordFieldType.String;
		}
	}
}
