/*
 * Wraps a Win32 GDI region handle and builds, combines, tests and serializes regions through
 * native calls, throwing SystemErrorException when a call reports failure. RegionData carries the
 * raw buffer that GetData reads and that the Region(RegionData) constructor feeds back to
 * ExtCreateRegion, while Scan decodes the same buffer into rectangles. A TransformMatrix set on a
 * region is held in _matrix and applied only when Handle is next read. At that point the region is
 * rebuilt from its scanned rectangles, mapped through the inverse transform. Pie and chord shapes
 * are built by intersecting an ellipse region with a polygon traced along the bounding rectangle.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using C1.Framework.Mathematics;
using C1.Framework.Drawing;

namespace C1.Framework.Drawing.Gdi
{
	/// <summary>
	/// Holds the byte buffer returned by GetRegionData: a header followed by the region's
	/// rectangles, in the layout Scan reads.
	/// </summary>
	public sealed class RegionData
	{
		private byte[] _buffer;

		internal RegionData(byte[] buffer)
		{
			// Null and empty buffers are both rejected with ArgumentNullException, so Buffer
			// always has at least one byte.
			if (buffer == null || buffer.Length == 0)
			{
				throw new ArgumentNullException();
			}
			this._buffer = buffer;
		}

		internal byte[] Buffer
		{
			// Returns the stored array itself, not a copy, so writes through it change what later
			// Region(RegionData) calls receive.
			get { return this._buffer; }
		}
	}

	public sealed partial class Region : GdiObject
	{
		/// <summary>
		/// Mode numbers passed to CombineRgn; in Win32 they mean AND, OR, XOR, DIFF and COPY, in
		/// this order.
		/// </summary>
		private const int RegionCombineModeIntersect = 1;
		private const int RegionCombineModeUnion = 2;
		private const int RegionCombineModeXor = 3;
		private const int RegionCombineModeExclude = 4;
		private const int RegionCombineModeCopy = 5;

		/// <summary>
		/// Transform waiting to be applied: it is set through TransformMatrix, consumed and cleared
		/// on the next Handle read, and dropped whenever Handle is assigned.
		/// </summary>
		private TransformMatrix				_matrix;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1.Framework.Drawing.Gdi.Region"/> class.
		/// </summary>
		public Region() : this(Rectangle.Empty)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1.Framework.Drawing.Gdi.Region"/> class by using a rectangle.
		/// </summary>
		/// <param name="rectangle"></param>
		public Region(Rectangle rectangle)
		{
			// Rectangle.Empty, as passed by the parameterless constructor, yields an empty
			// zero-area region.
			IntPtr regionHandle = CreateHandle(rectangle);
			if (regionHandle == IntPtr.Zero)
			{
				throw new SystemErrorException();
			}
			this.Handle = regionHandle;
		}

		public Region(RegionData data)
		{
			if (data == null)
			{
				throw new ArgumentNullException();
			}
			// The buffer is pinned so the GC cannot move it while ExtCreateRegion reads from its
			// address; the pin is released right after the call, since the new region holds its
			// own data.
			GCHandle gCHandle = GCHandle.Alloc(data.Buffer, GCHandleType.Pinned);
			IntPtr pinnedObject = gCHandle.AddrOfPinnedObject();
			
			// 0 is passed for the transform argument, so the data is used as it is.
			IntPtr regionHandle = C1.Framework.Platform.UnsafeNativeMethods.ExtCreateRegion(0, data.Buffer.Length, pinnedObject);
			gCHandle.Free();
			if (regionHandle == IntPtr.Zero)
			{
				throw new SystemErrorException();
			}
			this.Handle = regionHandle;
		}

		internal Region(IntPtr regionHandle)
		{
			// Takes the given handle as this region's handle without checking it; Clone and the
			// static factories use this.
			this.Handle = regionHandle;
		}

		private IntPtr CreateHandle(Rectangle rectangle)
		{
			// CreateRectRgn takes left, top, right and bottom, so a Rectangle at (10, 20) sized
			// 30x40 becomes 10, 20, 40, 60.
			IntPtr regionHandle = C1.Framework.Platform.UnsafeNativeMethods.CreateRectRgn(rectangle.Left, rectangle.Top, rectangle.Right, rectangle.Bottom);
			if (regionHandle == IntPtr.Zero)
			{
				throw new SystemErrorException();
			}

			return regionHandle;
		}

		public RegionData GetData()
		{
			// The first call, with a null buffer, only returns the size needed; the second fills a
			// buffer of that size and must report the same count, otherwise OutOfMemoryException
			// is thrown.
			int needLength = C1.Framework.Platform.UnsafeNativeMethods.GetRegionData(Handle, 0, null);
			byte[] buffer = new byte[needLength];
			if (needLength != C1.Framework.Platform.UnsafeNativeMethods.GetRegionData(Handle, needLength, buffer))
			{
				throw new OutOfMemoryException();
			}
			return new RegionData(buffer);
		}

		public Rectangle GetBounds()
		{
			C1.Framework.Platform.NativeMethods.RECT rect = new C1.Framework.Platform.NativeMethods.RECT();

			// GetRgnBox returns 1 (NULLREGION in Win32) for an empty region, and that case is
			// mapped to Rectangle.Empty; IsEmpty relies on this.
			if (1 == C1.Framework.Platform.UnsafeNativeMethods.GetRgnBox(Handle, ref rect))
			{
				return Rectangle.Empty;
			}
			return Rectangle.FromLTRB(rect.Left, rect.Top, rect.Right, rect.Bottom);
		}

		private void CombineRegion(IntPtr srcRegionHandle, int mode)
		{
			if (mode == RegionCombineModeCopy)
			{
				return;
			}

			// The current handle is both the destination and the first source, so the result
			// replaces this region in place; a 0 result from CombineRgn means failure.
			if (this.Equals((object)srcRegionHandle) == false && C1.Framework.Platform.UnsafeNativeMethods.CombineRgn(this.Handle, this.Handle, srcRegionHandle, mode) == 0)
			{
				throw new SystemErrorException();
			}
		}

		public void Complement(Rectangle rectangle)
		{
			// The temporary rectangle region is disposed once the combine is done; the result
			// lives only in this region's handle.
			using (Region region = new Region(rectangle))
			{
				Complement(region);
			}
		}

		public void Complement(Region region)
		{
			// The destination is this region and the sources are the argument, then this region,
			// combined with DIFF. The result is the part of the argument that this region does not
			// cover. For example, this = (0,0)-(10,10) and argument = (0,0)-(20,10) leave
			// (10,0)-(20,10).
			if (C1.Framework.Platform.UnsafeNativeMethods.CombineRgn(this.Handle, region.Handle, this.Handle, RegionCombineModeExclude) == 0)
			{
				throw new SystemErrorException();
			}
		}

		public void Intersect(Rectangle rectangle)
		{
			CombineRegion(rectangle, RegionCombineModeIntersect);
		}

		public void Intersect(Region region)
		{
			CombineRegion(region.Handle, RegionCombineModeIntersect);
		}

		public void Exclude(Rectangle rectangle)
		{
			CombineRegion(rectangle, RegionCombineModeExclude);
		}

		public void Exclude(Region region)
		{
			CombineRegion(region.Handle, RegionCombineModeExclude);
		}

		public void Union(Rectangle rectangle)
		{
			CombineRegion(rectangle, RegionCombineModeUnion);
		}

		public void Union(Region region)
		{
			CombineRegion(region.Handle, RegionCombineModeUnion);
		}

		public void Xor(Rectangle rectangle)
		{
			CombineRegion(rectangle, RegionCombineModeXor);
		}

		public void Xor(Region region)
		{
			CombineRegion(region.Handle, RegionCombineModeXor);
		}

		public bool IsVisible(Point point)
		{
			// Both IsVisible overloads read Handle, so any pending transform is applied before the
			// test.
			return C1.Framework.Platform.UnsafeNativeMethods.PtInRegion(Handle, point.X, point.Y);
		}

		public bool IsVisible(Rectangle rectangle)
		{
			C1.Framework.Platform.NativeMethods.RECT rc = new C1.Framework.Platform.NativeMethods.RECT(rectangle);
			// RectInRegion reports true when any part of the rectangle lies inside the region, not
			// only when all of it does.
			return C1.Framework.Platform.UnsafeNativeMethods.RectInRegion(Handle, ref rc);
		}

		public bool IsEmpty()
		{
			return GetBounds() == Rectangle.Empty;
		}

		public void MakeEmpty()
		{
			// The new empty handle replaces the current one through the Handle setter, which also
			// drops any pending transform.
			Handle = CreateHandle(Rectangle.Empty);
		}

		public void Translate(int dx, int dy)
		{
			// Shifts the region in place by dx, dy device units; OffsetRgn returns 0 on failure.
			if (C1.Framework.Platform.UnsafeNativeMethods.OffsetRgn(Handle, dx, dy) == 0)
			{
				throw new SystemErrorException();
			}
		}

		public bool Equals(Region region)
		{
			// A null argument raises NullReferenceException rather than returning false.
			if (region == null)
			{
				throw new NullReferenceException();
			}
			return C1.Framework.Platform.UnsafeNativeMethods.EqualRgn(region.Handle, Handle);
		}

		public override object Clone()
		{
			// Starts from an empty region and copies this one into it with COPY mode, giving a
			// separate handle for the new Region.
			IntPtr regionHandle = C1.Framework.Platform.UnsafeNativeMethods.CreateRectRgn(0, 0, 0, 0);
			C1.Framework.Platform.UnsafeNativeMethods.CombineRgn(regionHandle, Handle, IntPtr.Zero, RegionCombineModeCopy);
			return new Region(regionHandle);
		}

		internal TransformMatrix TransformMatrix
		{
			// Setting a matrix does not alter the region at once; the change happens on the next
			// Handle read.
			get { return this._matrix; }
			set { this._matrix = value; }
		}

		public override IntPtr Handle
		{
			get
			{
				if (_matrix != null)
				{
					if (_matrix != TransformMatrix.Unit)
					{
						//save
						IntPtr handleSaved = base.Handle;
						// The matrix is taken and _matrix cleared before Scan, because Scan reads
						// Handle through GetData and would otherwise enter this branch again.
						TransformMatrix matrix = _matrix;
						_matrix = null;
						
						//scan
						Rectangle[] rects = Scan(this);

						//clear region
						MakeEmpty();

						//transform
						foreach (Rectangle rect in rects)
						{
							// Corners are listed top-left, bottom-left, bottom-right, top-right,
							// so each scanned rectangle becomes a closed quadrilateral once
							// mapped.
							Point[] points = new Point[4]{
								rect.Location, 
								new Point(rect.Left, rect.Bottom),
								new Point(rect.Right, rect.Bottom), 
								new Point(rect.Right, rect.Top)};
							for (int i = 0; i < 4; i++)
							{
								Coordinate point = (Coordinate)points[i];
								// Each corner goes through the inverse of the matrix; with a pure
								// translation of (5, 0), the corner (10, 10) maps back to (5, 10).
								points[i] = (Point )matrix.InverseTransform(point);
							}
							using (Region region = CreatePolygonRegion(points))
							{
								// Union reads Handle again, but _matrix is already null, so the
								// transform branch is not re-entered.
								Union(region);
							}
						}

						//restore
						Handle = handleSaved;
					}
					else
					{
						// In this branch the matrix is discarded without rebuilding the region.
						_matrix = null;
					}	
				}

				return base.Handle;
			}

			protected set
			{
				// Assigning a handle discards any pending transform, so a transform set before a
				// new handle arrives is lost.
				_matrix = null;
				base.Handle = value;
			}
		}

		internal IntPtr InternalHandle
		{
			// Returns the stored handle without applying a pending transform, unlike Handle.
			get { return base.Handle; }
		}

		public static Rectangle[] Scan(Region region)
		{
			if (region == null)
			{
				throw new ArgumentNullException();
			}

			// GetData goes through Handle, so a pending transform is applied before scanning; the
			// buffer is pinned so it can be read by address.
			GCHandle gCHandle = GCHandle.Alloc(region.GetData().Buffer, GCHandleType.Pinned);
			C1.Framework.Platform.NativeMethods.RGNDATAHEADER regionHeader = new C1.Framework.Platform.NativeMethods.RGNDATAHEADER();
			IntPtr pinnedObject = gCHandle.AddrOfPinnedObject();
			regionHeader = (C1.Framework.Platform.NativeMethods.RGNDATAHEADER)Marshal.PtrToStructure(pinnedObject, typeof(C1.Framework.Platform.NativeMethods.RGNDATAHEADER));
			Rectangle[] rectangles = new Rectangle[regionHeader.Count];
			// The rectangles start right after the header and are read one RECT size apart, Count
			// of them in all.
			IntPtr ptr = (pinnedObject + Marshal.SizeOf(typeof(C1.Framework.Platform.NativeMethods.RGNDATAHEADER)));
			for (uint i = 0; i < regionHeader.Count; i++)
			{
				C1.Framework.Platform.NativeMethods.RECT rc = new C1.Framework.Platform.NativeMethods.RECT();
				rc = (C1.Framework.Platform.NativeMethods.RECT)Marshal.PtrToStructure(ptr, typeof(C1.Framework.Platform.NativeMethods.RECT));
				// A native RECT is left, top, right, bottom; for example, (10, 20, 30, 50) becomes
				// a Rectangle at (10, 20) of size 20x30.
				rectangles[i] = new Rectangle(rc.Left, rc.Top, rc.Right - rc.Left, rc.Bottom - rc.Top);
				ptr = (ptr + Marshal.SizeOf(typeof(C1.Framework.Platform.NativeMethods.RECT)));
			}
			gCHandle.Free();
			return rectangles;
		}

		public static Region FromGdiplusRegion(System.Drawing.Region gdiplusRegion)
		{
			if (gdiplusRegion == null)
			{
				throw new ArgumentNullException();
			}

			// GetHrgn needs a Graphics; a 1x1 bitmap supplies one, and both are disposed after the
			// handle is obtained.
			using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(1, 1))
			{
				using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
				{
					return new Region(gdiplusRegion.GetHrgn(graphics));
				}
			}
		}

		public static System.Drawing.Region ToGdiplusRegion(Region region)
		{
			if (region == null)
			{
				throw new ArgumentNullException();
			}

			// Reading Handle applies any pending transform before GDI+ builds its region from it.
			return System.Drawing.Region.FromHrgn(region.Handle);
		}

		public static Region CreateRoundedRectangleRegion(Rectangle rectangle, int ellipseWidth, int ellipseHeight)
		{
			// ellipseWidth and ellipseHeight size the ellipse that rounds each corner.
			IntPtr regionHandle = C1.Framework.Platform.UnsafeNativeMethods.CreateRoundRectRgn(rectangle.X, rectangle.Y, rectangle.Right, rectangle.Bottom, ellipseWidth, ellipseHeight);
			if (regionHandle == IntPtr.Zero)
			{
				throw new SystemErrorException();
			}
			return new Region(regionHandle);
		}

		public static Region CreateEllipseRegion(Rectangle rectangle)
		{
			C1.Framework.Platform.NativeMethods.RECT bounds = new C1.Framework.Platform.NativeMethods.RECT(rectangle);
			IntPtr regionHandle = C1.Framework.Platform.UnsafeNativeMethods.CreateEllipticRgnIndirect(ref bounds);
			if (regionHandle == IntPtr.Zero)
			{
				throw new SystemErrorException();
			}
			return new Region(regionHandle);
		}

		/// <summary>
		/// Creates a region that is bounded by a specified ellipse and the two radii that intersect its center. 
		/// </summary>
		/// <param name="rectangle">The <see cref="Rectangle"/> structure that represents the bounding rectangle for the ellipse.</param>
		/// <param name="startAngle">The angle, measured in degrees clockwise from the x-axis, that specifies the starting angle of the pie.</param>
		/// <param name="sweepAngle">The angle, measured in degrees clockwise from the <c>startAngle</c> parameter, that specifies the ending angle of the pie.</param>
		/// <returns>
		/// The new region.
		/// </returns>
		public static Region CreatePieRegion(Rectangle rectangle, float startAngle, float sweepAngle)
		{
			return CreateChordOrPieRegion(rectangle, startAngle, sweepAngle, true);
		}


		private static Region CreateChordOrPieRegion(Rectangle rectangle, float startAngle, float sweepAngle, bool isPie)
		{
			// The whole ellipse is the starting region. A sweep of 360 degrees or more returns it
			// unchanged; otherwise it is intersected with a polygon that covers the wanted slice.
			Region region = CreateEllipseRegion(rectangle);
			startAngle = (float)(startAngle * Math.PI / 180);
			sweepAngle = (float)(sweepAngle * Math.PI / 180);
			const float PI2 = (float)Math.PI * 2;

			if (Math.Abs(sweepAngle) >= PI2)
			{
				return region;
			}
			// Both angles are brought into [0, 2π): a start of -90° becomes 3π/2, and a start of
			// 300° with a sweep of 120° gives an end of π/3 (60°).
			startAngle = startAngle % PI2;
			if (startAngle < 0)
			{
				startAngle += PI2;
			}
			float endAngle = (startAngle + sweepAngle) % PI2;
			if (endAngle < 0)
			{
				endAngle += PI2;
			}

			List<PointF> points = new List<PointF>();
			float rx = rectangle.Width / 2.0F;
			float ry = rectangle.Height / 2.0F;
			PointF pd = new PointF(rectangle.X + rx, rectangle.Y + ry);
			// The polygon starts at the centre only for a pie; a chord runs straight from the end
			// point back to the start point.
			if (isPie)
			{
				points.Add(pd);
			}
			// Odd slots hold the four corners of the bounding rectangle: 1 bottom-right, 3
			// bottom-left, 5 top-left, 7 top-right. They match the odd parts GetPart returns for
			// angles that hit a corner exactly; even slots are unused.
			PointF[] pointsData = new PointF[]{
				new PointF(),
				new PointF(pd.X + rx, pd.Y + ry),
				new PointF(),
				new PointF(pd.X - rx, pd.Y + ry),
				new PointF(),
				new PointF(pd.X - rx, pd.Y - ry),
				new PointF(),
				new PointF(pd.X + rx, pd.Y - ry),
			};

			// Example: for a 100x100 rectangle at (0,0) with start 0° and sweep 90°, begin is 0
			// and end is 2. The points are the centre (50,50), (100,50), the corner (100,100) and
			// about (50,100). Intersected with the ellipse, this gives the lower-right quarter,
			// since y grows downward.
			int begin = GetPart(rectangle, startAngle);
			int end = GetPart(rectangle, endAngle);
			// For a negative sweep the two ends are swapped, so the walk always goes in increasing
			// part order from one end of the arc to the other.
			if (sweepAngle < 0)
			{
				int temp2 = begin;
				begin = end;
				end = temp2;
				float temp = startAngle;
				startAngle = endAngle;
				endAngle = temp;
			}
			// The start ray meets the edge given by its part: 0 is the right edge (y from tan), 2
			// the bottom (x from cot), 4 the left and 6 the top. Odd parts are corners, which the
			// loops below add.
			switch (begin)
			{
				case 0:
					points.Add(new PointF(pd.X + rx, pd.Y + (float)Math.Tan(startAngle) * rx));
					break;
				case 2:
					points.Add(new PointF(pd.X + (float)(Math.Cos(startAngle) / Math.Sin(startAngle)) * ry, pd.Y + ry));
					break;
				case 4:
					points.Add(new PointF(pd.X - rx, pd.Y - (float)Math.Tan(startAngle) * rx));
					break;
				case 6:
					points.Add(new PointF(pd.X - (float)(Math.Cos(startAngle) / Math.Sin(startAngle)) * ry, pd.Y - ry));
					break;
			}
			// When both ends share a part, a sweep under 180° stays on one edge, and only an odd
			// part (a corner) adds a point. A larger sweep wraps round every corner from begin to
			// the end of the table, then from 0 up to end.
			if (begin == end)
			{
				if (Math.Abs(sweepAngle) < (float)Math.PI)
				{
					if (begin % 2 != 0)
					{
						points.Add(pointsData[begin]);
					}
				}
				else
				{
					for (int i = begin; i < pointsData.Length; i++)
					{
						if (i % 2 != 0)
						{
							points.Add(pointsData[i]);
						}
					}
					for (int i = 0; i < end; i++)
					{
						if (i % 2 != 0)
						{
							points.Add(pointsData[i]);
						}
					}
				}
			}
			else if (begin < end)
			{
				// The corners passed between begin and end, inclusive, are added in order.
				for (int i = begin; i <= end; i++)
				{
					if (i % 2 != 0)
					{
						points.Add(pointsData[i]);
					}
				}
			}
			else
			{
				// The arc crosses from part 7 back to part 0, so the walk wraps past the end of
				// the table.
				for (int i = begin; i < pointsData.Length; i++)
				{
					if (i % 2 != 0)
					{
						points.Add(pointsData[i]);
					}
				}
				for (int i = 0; i <= end; i++)
				{
					if (i % 2 != 0)
					{
						points.Add(pointsData[i]);
					}
				}
			}

			// The end point is found on its edge by the same formulas used for the start.
			switch (end)
			{
				case 0:
					points.Add(new PointF(pd.X + rx, pd.Y + (float)Math.Tan(endAngle) * rx));
					break;
				case 2:
					points.Add(new PointF(pd.X + (float)(Math.Cos(endAngle) / Math.Sin(endAngle)) * ry, pd.Y + ry));
					break;
				case 4:
					points.Add(new PointF(pd.X - rx, pd.Y - (float)Math.Tan(endAngle) * rx));
					break;
				case 6:
					points.Add(new PointF(pd.X - (float)(Math.Cos(endAngle) / Math.Sin(endAngle)) * ry, pd.Y - ry));
					break;
			}

			Point[] pointsArray = new Point[points.Count];
			for (int i = 0; i < points.Count; i++)
			{
				// The int casts truncate coordinates toward zero.
				pointsArray[i] = new Point((int)points[i].X, (int)points[i].Y);
			}
			// Alternate fill mode is used; the temporary polygon region is disposed after the
			// intersection.
			using (Region region1 = CreatePolygonRegion(pointsArray, DeviceContexts.PolyFillMode.Alternate))
			{
				region.Intersect(region1);
			}

			return region;
		}

		/// <summary>
		/// Splits angles into eight parts by the rectangle's diagonals, where angle0 = atan(ry/rx)
		/// is the angle to the bottom-right corner. Even results are open ranges on an edge (0
		/// right, 2 bottom, 4 left, 6 top), and odd results are the exact corner angles. For
		/// 200x100, angle0 ≈ 0.4636 rad (26.6°), so 90° is part 2 and 170° is part 4.
		/// </summary>
		private static int GetPart(Rectangle rectangle, float angle)
		{
			const float PI = (float)Math.PI, PI2 = (float)(Math.PI * 2);

			angle = angle % PI2;
			if (angle < 0)
			{
				angle += PI2;
			}
			float rx = rectangle.Width / 2.0F;
			float ry = rectangle.Height / 2.0F;
			// A zero-width rectangle gives angle0 = 0.
			float angle0 = rx == 0 ? 0 : (float)Math.Atan(ry / rx);
			if (angle < angle0)
			{
				return 0;
			}
			if (angle == angle0)
			{
				return 1;
			}
			if (angle > angle0 && angle < PI - angle0)
			{
				return 2;
			}
			if (angle == PI - angle0)
			{
				return 3;
			}
			if (angle > PI - angle0 && angle < PI + angle0)
			{
				return 4;
			}
			if (angle == PI + angle0)
			{
				return 5;
			}
			if (angle > PI + angle0 && angle < PI2 - angle0)
			{
				return 6;
			}
			if (angle == PI2 - angle0)
			{
				return 7;
			}
			else
			{
				// Angles past the last corner, up to 2π, are back on the right edge.
				return 0;
			}
		}

		public static Region CreateChordRegion(Rectangle rectangle, float startAngle, float sweepAngle)
		{
			return CreateChordOrPieRegion(rectangle, startAngle, sweepAngle, false);
		}

		public static Region CreatePolygonRegion(Point[] polygonPoints)
		{
			// Winding is the default fill mode.
			return CreatePolygonRegion(polygonPoints, DeviceContexts.PolyFillMode.Winding);
		}

		public static Region CreatePolygonRegion(Point[] polygonPoints, DeviceContexts.PolyFillMode polyFillMode)
		{
			return new Region(CreatePolygonRegionHandle(polygonPoints, polyFillMode));
		}

		internal static IntPtr CreatePolygonRegionHandle(Point[] polygonPoints, DeviceContexts.PolyFillMode polyFillMode)
		{
			C1.Framework.Platform.NativeMethods.POINT[] points = new C1.Framework.Platform.NativeMethods.POINT[polygonPoints.Length];
			for (int i = 0; i < polygonPoints.Length; i++)
			{
				points[i] = new C1.Framework.Platform.NativeMethods.POINT(polygonPoints[i].X, polygonPoints[i].Y);
			}
			// Points are copied into the native POINT type the call takes, and the fill mode is
			// passed as its int value.
			IntPtr regionHandle = C1.Framework.Platform.UnsafeNativeMethods.CreatePolygonRgn(points, points.Length, (int)polyFillMode);
			if (regionHandle == IntPtr.Zero)
			{
				throw new SystemErrorException();
			}
			return regionHandle;
		}
	}
}
