using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Framework.Drawing.Gdi.DeviceContexts;
using C1.Framework.Mathematics;
using GraphicsUnit = C1.Framework.Drawing.Gdi.DeviceContexts.GraphicsUnit;

namespace C1.Framework.Drawing.Gdi
{
	/// <summary>
	/// Encapsulates a GDI drawing surface.
	/// </summary>
	public sealed class Graphics : MarshalByRefObject, IDisposable
	{
		/// <summary>
		/// Only read through the DeviceContext property, never directly, so that the lock callback
		/// runs before each use.
		/// </summary>
		private DeviceContexts.DeviceContext _deviceContext;
		private EventHandler _deviceContextLock;

		/// <summary>
		/// Gets the device context of this <see cref="Graphics"/> instance.
		/// </summary>
		public DeviceContexts.DeviceContext DeviceContext
		{
			get
			{
				// Every read of the property invokes the lock callback first, which is why the
				// members below go through DeviceContext rather than the field.
				if (_deviceContextLock != null)
					_deviceContextLock(this, EventArgs.Empty);
				return _deviceContext;
			}
		}

		/// <summary>
		/// Runs in Dispose(true) before the device context is disposed; the FromGdiplusGraphics
		/// overloads use it to restore saved state and release clip resources.
		/// </summary>
		private EventHandler _disposer;

		/// <summary>
		/// Snapshot of the extents and mapping mode this instance last wrote. GraphicsUnitSentinel
		/// compares the context against it to detect direct changes. _pageScale starts at 0.
		/// </summary>
		private float _pageScale;
		private Size _windowExtent;
		private Size _viewportExtent;
		private Size _baseWindowExtent;
		private Size _baseViewportExtent;
		private MappingMode _mappingMode;
		private GraphicsUnit _pageUnit = GraphicsUnit.Pixel;

		/// <summary>
		/// A <see cref="Graphics"/> instance backed by a dummy device context.
		/// </summary>
		public static readonly Graphics Default = new Graphics(new DummyDeviceContext());

		/// <summary>
		/// Creates a new instance of the <see cref="Graphics"/> class with the specified device context.
		/// </summary>
		public Graphics(DeviceContexts.DeviceContext deviceContext)
		{
			_deviceContext = deviceContext;
			// Taken at construction so the first PageUnit read reports Pixel unless the context is
			// changed afterwards.
			_windowExtent = deviceContext.WindowExtent;
			_viewportExtent = deviceContext.ViewportExtent;
			_baseWindowExtent = _windowExtent;
			_baseViewportExtent = _viewportExtent;
			_mappingMode = deviceContext.MappingMode;
		}

		/// <summary>
		/// Cleans up unmanaged resources before the instance is reclaimed by GC.
		/// </summary>
		~Graphics()
		{
			Dispose(false);
		}

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources.
		/// </summary>
		public void Dispose()
		{
			GC.SuppressFinalize(this);
			Dispose(true);
		}

		/// <summary>
		/// Only the disposing path does any work; the finalizer path touches neither the callback
		/// nor the device context, whose finalization order is not guaranteed.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The disposer runs first because it restores state on the context that is
				// disposed next.
				if (_disposer != null)
					_disposer(this, EventArgs.Empty);
				DeviceContext.Dispose();
			}
		}
		#region Clip Operations
		/// <summary>
		/// Gets a rectangle that bounds the clip region of this <see cref="Graphics"/>.
		/// </summary>
		public Rectangle ClipBound
		{
			get
			{
				return DeviceContext.GetClippingBox();
			}
		}
		/// <summary>
		/// Gets the clip region of this <see cref="Graphics"/> instance.
		/// </summary>
		public Region GetClip()
		{
			// The region is left without a matrix when the universal transform is identity, so no
			// mapping is attached in the common case.
			Region region = new Region(DeviceContext.ClippingRegion);
			TransformMatrix universalTransform = this.UniversalTransform;
			if (universalTransform == TransformMatrix.Unit)
				region.TransformMatrix = null;
			else
				region.TransformMatrix = universalTransform;
			return region;
		}
		/// <summary>
		/// Updates this <see cref="Graphics"/> to the intersection of its current clip region and the specified <see cref="Rectangle"/> structure.
		/// </summary>
		public void IntersectClip(Rectangle rectangle)
		{
			SetClip(rectangle, CombineMode.Intersect);
		}
		/// <summary>
		/// Updates the clip region of this <see cref="Graphics"/> to the intersection of its current clip region and the specified <see cref="Region"/>.
		/// </summary>
		/// <param name="region"></param>
		public void IntersectClip(Region region)
		{
			SetClip(region, CombineMode.Intersect);
		}
		/// <summary>
		/// Updates the clip region of this <see cref="Graphics"/> to the portion of the existing clip region that does not intersect with the specified Rectangle.
		/// </summary>
		/// <param name="rectangle"></param>
		public void ExcludeClip(Rectangle rectangle)
		{
			SetClip(rectangle, CombineMode.Exclude);
		}
		/// <summary>
		/// Updates the clip region of this <see cref="Graphics"/> to the portion of the existing clip region that does not intersect with the specified Region.
		/// </summary>
		/// <param name="region"></param>
		public void ExcludeClip(Region region)
		{
			SetClip(region, CombineMode.Exclude);
		}
		/// <summary>
		/// Updates the clip region of this <see cref="Graphics"/> to the specified Region.
		/// </summary>
		/// <param name="region"></param>
		public void SetClip(Region region)
		{
			SetClip(region, CombineMode.Replace);
		}
		/// <summary>
		/// Updates the clip region of this graphics to the specified Rectangle.
		/// </summary>
		/// <param name="rectangle"></param>
		public void SetClip(Rectangle rectangle)
		{
			SetClip(rectangle, CombineMode.Replace);
		}
		/// <summary>
		/// Updates the clip region of this Graphics object by combining the specified Rectangle with the current clip region using the specified CombineMode.
		/// </summary>
		/// <param name="rectangle"></param>
		/// <param name="combineMode"></param>
		public void SetClip(Rectangle rectangle, CombineMode combineMode)
		{
			DeviceContext.Clip(rectangle, combineMode);
		}
		/// <summary>
		/// Updates the clip region of this Graphics object by combining the specified Region with the current clip region using the specified CombineMode.
		/// </summary>
		public void SetClip(Region region, CombineMode combineMode)
		{
			// With identity the handle goes straight to the context. Otherwise each scanned
			// rectangle has its corners mapped and is rejoined as a polygon, since rotation or
			// skew can turn a rectangle into a non-axis-aligned quadrilateral.
			TransformMatrix ut = this.UniversalTransform;
			if (ut == TransformMatrix.Unit)
			{
				DeviceContext.SetClippingRegion(region.InternalHandle, combineMode);
			}
			else
			{
				using (Region tRegion = new Region(region.InternalHandle))
				{
					// Scanned before MakeEmpty, because once emptied the rectangles are the only
					// record of the shape.
					Rectangle[] rectangles = Region.Scan(tRegion);
					tRegion.MakeEmpty();
					foreach (Rectangle rect in rectangles)
					{
						// Corners go top-left, bottom-left, bottom-right, top-right, so the
						// polygon follows the outline without crossing itself.
						Point[] points = new Point[] { rect.Location, new Point(rect.Left, rect.Bottom), new Point(rect.Right, rect.Bottom), new Point(rect.Right, rect.Top) };
						for (int i = 0; i < 4; i++)
						{
							Coordinate c = points[i];
							points[i] = ut.Transform(c);
						}
						using (Region pRegion = Region.CreatePolygonRegion(points))
						{
							tRegion.Union(pRegion);
						}
					}
					// If the scan returned no rectangles, tRegion is empty and combineMode is
					// applied with an empty region.
					DeviceContext.SetClippingRegion(tRegion.InternalHandle, combineMode);
				}
			}
		}
		/// <summary>
		/// Offsets the clipping region by a specified amount.
		/// </summary>
		public void TranslateClip(int dx, int dy)
		{
			DeviceContext.TranslateClippingRegion(dx, dy);
		}
		#endregion Clip Operations

		#region Drawing Lines
		/// <summary>
		/// Draws a line from the point (x1, y1) to the point (x2, y2) using the current Pen.
		/// </summary>
		public void DrawLine(Pen pen, Point startPoint, Point endPoint)
		{
			pen.DrawLine(DeviceContext, startPoint, endPoint);
		}
		/// <summary>
		/// Draws a cubic Bezier curve defined by four ordered pairs that represent points. The first pair specifies the start point, the second and third pairs specify the control points, and the last set specifies the end point.
		/// </summary>
		public void DrawBezier(Pen pen, Point startPoint, Point controlPoint1, Point controlPoint2, Point endPoint)
		{
			pen.DrawBezier(DeviceContext, startPoint, controlPoint1, controlPoint2, endPoint);
		}
		/// <summary>
		/// Draws a rectangle specified by a Rectangle structure, using the specified Pen.
		/// </summary>
		public void DrawRectangle(Pen pen, Rectangle rectangle)
		{
			pen.DrawRectangle(DeviceContext, rectangle);
		}
		/// <summary>
		/// Draws an ellipse defined by a bounding rectangle.
		/// </summary>
		public void DrawEllipse(Pen pen, Rectangle rectangle)
		{
			pen.DrawEllipse(DeviceContext, rectangle);
		}
		/// <summary>
		/// Draws an arc representing a portion of an ellipse specified by a <see cref="Rectangle"/>.
		/// </summary>
		public void DrawArc(Pen pen, Rectangle rectangle, float startAngle, float sweepAngle)
		{
			pen.DrawArc(DeviceContext, rectangle, startAngle, sweepAngle);
		}
		/// <summary>
		/// Draws a series of line segments that connect an array of points.
		/// </summary>
		public void DrawLines(Pen pen, Point[] points)
		{
			pen.DrawLines(DeviceContext, points);
		}
		/// <summary>
		/// Draws a series of Bezier curves from an array of points.
		/// </summary>
		public void DrawBeziers(Pen pen, Point[] points)
		{
			pen.DrawBeziers(DeviceContext, points);
		}
		#endregion Drawing Lines

		#region Filling Regions
		/// <summary>
		/// Fills the interior of a rectangle specified by a Rectangle structure.
		/// </summary>
		public void FillRectangle(Brush brush, Rectangle rectangle)
		{
			brush.FillRectangle(DeviceContext, rectangle);
		}
		/// <summary>
		/// Fills the interior of an ellipse defined also by a bounding rectangle.
		/// </summary>
		public void FillEllipse(Brush brush, Rectangle rectangle)
		{
			brush.FillEllipse(DeviceContext, rectangle);
		}
		/// <summary>
		/// Fills the interior of a pie section defined by an ellipse.
		/// </summary>
		public void FillPie(Brush brush, Rectangle rectangle, float startAngle, float sweepAngle)
		{
			brush.FillPie(DeviceContext, rectangle, startAngle, sweepAngle);
		}
		/// <summary>
		/// Fills the interior of a polygon specified by an array of points and the specified filling.
		/// </summary>
		public void FillPolygon(Brush brush, Point[] points)
		{
			brush.FillPolygon(DeviceContext, points);
		}
		/// <summary>
		/// Fills the interior of a Region with a <see cref="Brush"/>.
		/// </summary>
		public void FillRegion(Brush brush, Region region)
		{
			brush.FillRegion(DeviceContext, region);
		}
		#endregion Filling Regions

		#region CopyFromScreen
		/// <summary>
		/// Takes a snapshot of the graphic from source graphics and copies it to destination rectangle.
		/// </summary>
		public void Copy(Graphics graphics, Rectangle destRectangle, Point srcPoint)
		{
			DeviceContext.Copy(graphics.DeviceContext,
				destRectangle, srcPoint,
				RasterOperationCode.SourceCopy);
		}

		/// <summary>
		/// Takes a snapshot of the graphic from source graphics and copies it to destination rectangle.
		/// </summary>
		public void Copy(Graphics graphics, Rectangle destRectangle, Rectangle srcRectangle)
		{
			DeviceContext.Copy(graphics.DeviceContext,
				destRectangle, srcRectangle,
				RasterOperationCode.SourceCopy);
		}

		#endregion CopyFromScreen
		#region System.Drawing.Graphics Integration
		/// <summary>
		/// Creates a new <see cref="System.Drawing.Graphics"/> from a <see cref="Graphics"/> instance.
		/// </summary>
		public static System.Drawing.Graphics ToGdiplusGraphics(Graphics graphics)
		{
			return System.Drawing.Graphics.FromHdc(graphics.DeviceContext.Handle);
		}
		/// <summary>
		/// Translate a <see cref="System.Drawing.Graphics"/> instance into a <see cref="Graphics"/> instance.
		/// </summary>		
		public static Graphics FromGdiplusGraphics(System.Drawing.Graphics gdiplusGraphics)
		{
			// Probe point: (100,100) is converted from page to device space. If it moves, the GDI+
			// surface carries a mapping beyond what the values read next describe.
			var point = new System.Drawing.Point[] { new System.Drawing.Point(100, 100), new System.Drawing.Point(0, 0) };
			// HDC mode
			gdiplusGraphics.TransformPoints(System.Drawing.Drawing2D.CoordinateSpace.Device, System.Drawing.Drawing2D.CoordinateSpace.Page, point);
			var pageScale = gdiplusGraphics.PageScale;
			var pageUnit = gdiplusGraphics.PageUnit;
			var transform = (TransformMatrix)gdiplusGraphics.Transform;
			var clipBounds = gdiplusGraphics.ClipBounds;
			var result = new Graphics(new GdiplusGraphicDeviceContext(gdiplusGraphics));
			// Any difference from the defaults checked here copies the GDI+ transform, unit, scale
			// and clip bounds onto the wrapper. Otherwise the wrapper is returned with the context
			// as handed over and no disposer.
			if (point[0] != new Point(100, 100) || pageUnit != System.Drawing.GraphicsUnit.Pixel || pageScale != 0 || transform != TransformMatrix.Unit)
			{
				// Saved before any change so the disposer can return the context to the state GDI+
				// handed over.
				var state = result.DeviceContext.Save();
				// Transform is set first. It changes only graphics mode, world transform and
				// window origin, so the extent snapshot still matches and the PageUnit and
				// PageScale setters do not find the context Complex.
				result.Transform = transform;
				result.PageUnit = (GraphicsUnit)pageUnit;
				result.PageScale = pageScale;
				// Clip bounds are truncated to ints. Intersecting keeps drawing within the
				// bounding box of the GDI+ clip, not its exact shape.
				result.SetClip(new Rectangle((int)clipBounds.X, (int)clipBounds.Y, (int)clipBounds.Width, (int)clipBounds.Height), CombineMode.Intersect);
				result._disposer = (a, b) =>
					{
						result.DeviceContext.Restore(state);
					};
			}
			return result;
		}

		/// <summary>
		/// Translate a <see cref="System.Drawing.Graphics"/> instance into a <see cref="Graphics"/> instance.
		/// </summary>
		public static Graphics FromGdiplusGraphics(System.Drawing.Graphics gdiplusGraphics, bool keptClipRegion)
		{
			// Without keptClipRegion this overload behaves like the bounds-only one above.
			if (!keptClipRegion)
				return FromGdiplusGraphics(gdiplusGraphics);
			var point = new System.Drawing.Point[] { new System.Drawing.Point(100, 100), new System.Drawing.Point(0, 0) };
			// HDC mode
			gdiplusGraphics.TransformPoints(System.Drawing.Drawing2D.CoordinateSpace.Device, System.Drawing.Drawing2D.CoordinateSpace.Page, point);
			var pageScale = gdiplusGraphics.PageScale;
			var pageUnit = gdiplusGraphics.PageUnit;
			var transform = (TransformMatrix)gdiplusGraphics.Transform;
			var transformed = point[0] != new Point(100, 100) || pageUnit != System.Drawing.GraphicsUnit.Pixel || pageScale != 0 || transform != TransformMatrix.Unit;
			System.Drawing.Region gdiPlusRegion = null;
			IntPtr regionHandle = IntPtr.Zero;
			C1.Framework.Drawing.Gdi.Region region = null;
			if (transformed)
			{
				// The clip region is fetched only when state is copied; otherwise region stays
				// null and nothing here needs releasing.
				gdiPlusRegion = gdiplusGraphics.Clip;
				regionHandle = gdiPlusRegion.GetHrgn(gdiplusGraphics);
				region = new Region(regionHandle);
			}
			var result = new Graphics(new GdiplusGraphicDeviceContext(gdiplusGraphics));
			if (transformed)
			{
				var state = result.DeviceContext.Save();
				result.Transform = transform;
				result.PageUnit = (GraphicsUnit)pageUnit;
				result.PageScale = pageScale;
				result.SetClip(region, CombineMode.Intersect);
				result._disposer = (a, b) =>
					{
						// Release order: restore the context, dispose the wrapper that uses the
						// handle, then return the HRGN with ReleaseHrgn before disposing the GDI+
						// region that issued it.
						result.DeviceContext.Restore(state);
						region.Dispose();
						gdiPlusRegion.ReleaseHrgn(regionHandle);
						gdiPlusRegion.Dispose();
					};
			}
			return result;
		}
		#endregion System.Drawing.Graphics Integration

		/// <summary>
		/// Scrolls the contents of the output surface of the specified Graphics object.
		/// </summary>
		public void Scroll(int dx, int dy, Rectangle rectangle)
		{
			// An empty rectangle or a zero offset moves nothing, so no state is saved.
			if (rectangle.IsEmpty || (dx == 0 && dy == 0))
				return;

			// Save and Restore keep the temporary clip from reaching later drawing. The copy is
			// clipped to the source rectangle. Example: (0,0,100,50) with dy=10 copies to
			// (0,10,100,50), and only rows 10 to 49 land; the rest is dropped.
			var state = DeviceContext.Save();
			IntersectClip(rectangle);
			Copy(this, new Rectangle(rectangle.X + dx, rectangle.Y + dy, rectangle.Width, rectangle.Height), rectangle.Location);
			DeviceContext.Restore(state);
		}

		/// <summary>
		/// Prepends the specified translation to the transformation matrix of this <see cref="Graphics"/>.
		/// </summary>
		public void TranslateTransform(int dx, int dy)
		{
			// The window origin moves opposite to the offset. Example: origin (0,0) with dx=5,
			// dy=3 becomes (-5,-3).
			Point origin = this.DeviceContext.WindowOrigin;
			origin.Offset(-dx, -dy);
			this.DeviceContext.WindowOrigin = origin;
		}

		/// <summary>
		/// Gets or sets a <see cref="TransformMatrix"/> that defines a geometric transform for this <see cref="Graphics"/>.
		/// </summary>
		public TransformMatrix Transform
		{
			get
			{
				TransformMatrix result = TransformMatrix.Unit;
				// In compatible mode the world transform is not read, so only the window origin
				// contributes, as a translation.
				if (this.DeviceContext.GraphicsMode != GraphicsMode.Compatible)
				{
					float[] values = this.DeviceContext.WorldTransform;
					result = new TransformMatrix(values[0], values[1],
						values[2], values[3], values[4], values[5]);
				}
				Point origin = this.DeviceContext.WindowOrigin;
				result.Translate(-origin.X, -origin.Y);
				return result;
			}
			set
			{
				// A value equal to a translation by its truncated offsets goes into the window
				// origin in compatible mode. Anything else (fractional offset, scale, rotation)
				// uses advanced mode. Example: Dx=2.5 gives x=2, which does not match, so advanced
				// mode is used.
				var x = (int)value.Dx;
				var y = (int)value.Dy;
				if (value == new TransformMatrix(x, y))
				{
					this.DeviceContext.GraphicsMode = GraphicsMode.Compatible;
					this.DeviceContext.WindowOrigin = new Point(-x, -y);
				}
				else
				{
					this.DeviceContext.GraphicsMode = GraphicsMode.Advance;
					this.DeviceContext.WorldTransform = new float[] {
						value.M11, value.M12, value.M21, value.M22, value.Dx, value.Dy };
					// Reset so that an earlier origin offset is not applied on top of the world
					// transform's own Dx and Dy.
					this.DeviceContext.WindowOrigin = System.Drawing.Point.Empty;
				}
			}
		}

		/// <summary>
		/// Gets the universal <see cref="TransformMatrix"/> for <see cref="Region.TransformMatrix"/>.
		/// </summary>
		internal TransformMatrix UniversalTransform
		{
			get
			{
				// Combines Transform, the window origin, the viewport-to-window extent ratio and
				// the viewport origin into one matrix, used when mapping clip regions. Example:
				// viewport width 2 over window width 1 scales x by 2.
				var result = this.Transform;
				var dc = this.DeviceContext;
				var wo = dc.WindowOrigin;
				result.Translate(wo.X, wo.Y, TransformOrder.Append);
				Fraction<int> viewportToWindowRatioWidth = new Fraction<int>(dc.ViewportExtent.Width, dc.WindowExtent.Width);
				Fraction<int> viewportToWindowRatioHeight = new Fraction<int>(dc.ViewportExtent.Height, dc.WindowExtent.Height);
				result.Scale((float)viewportToWindowRatioWidth, (float)viewportToWindowRatioHeight);
				var vo = dc.ViewportOrigin;
				result.Translate(-vo.X, -vo.Y);
				return result;
			}
		}

		/// <summary>
		/// Tests whether the mapping mode and the extents haven't been modified in the device context.
		/// </summary>
		private bool GraphicsUnitSentinel()
		{
			DeviceContexts.DeviceContext dc = this.DeviceContext;
			var windowExtent = dc.WindowExtent;
			var mappingMode = dc.MappingMode;
			var viewportExtent = dc.ViewportExtent;
			// Any mismatch means something other than PageUnit or PageScale changed the context.
			if (mappingMode == _mappingMode
				&& windowExtent == _windowExtent
				&& viewportExtent == _viewportExtent)
				return true;
			return false;
		}

		/// <summary>
		/// Applies PageUnit &amp; PageScale to device context.
		/// </summary>
		private void SyncToDeviceContext()
		{
			// Scales are kept as integer fractions because extents are integers. Horizontal and
			// vertical start equal and differ only through DpiX and DpiY.
			var pageScale = (Fraction<int>)_pageScale;

			var verticalScale = pageScale;
			var viewportToWindowRatioWidth = new Fraction<int>(_baseViewportExtent.Width, _baseWindowExtent.Width);
			var viewportToWindowRatioHeight = new Fraction<int>(_baseViewportExtent.Height, _baseWindowExtent.Height);
			Fraction<int> nextExtentWidth, nextExtentHeight;
			switch (_pageUnit)
			{
				case GraphicsUnit.Display:
				// Pixel units set only the mapping mode; the scale alone reaches the extents.
				case GraphicsUnit.Pixel:
					DeviceContext.MappingMode = MappingMode.Text;
					break;
				case GraphicsUnit.Inch:
					var deviceXPerInch = (Fraction<int>)this.DpiX;
					var deviceYPerInch = (Fraction<int>)this.DpiY;
					pageScale *= deviceXPerInch;
					pageScale.Simplify();
					verticalScale *= deviceYPerInch;
					verticalScale.Simplify();
					break;
				case GraphicsUnit.Millimeter:
					var deviceXPerMillimeter = MeasureConversionTable.InchPerMillimeter * (Fraction<int>)this.DpiX;
					var deviceYPerMillimeter = MeasureConversionTable.InchPerMillimeter * (Fraction<int>)this.DpiY;
					pageScale *= deviceXPerMillimeter;
					pageScale.Simplify();
					verticalScale *= deviceYPerMillimeter;
					verticalScale.Simplify();
					break;
				case GraphicsUnit.Document:
					var deviceXPerDocument = MeasureConversionTable.InchPerDocument * (Fraction<int>)this.DpiX;
					var deviceYPerDocument = MeasureConversionTable.InchPerDocument * (Fraction<int>)this.DpiY;
					pageScale *= deviceXPerDocument;
					pageScale.Simplify();
					verticalScale *= deviceYPerDocument;
					verticalScale.Simplify();
					break;
				case GraphicsUnit.Point:
					var deviceXPerPrinter = MeasureConversionTable.InchPerPoint * (Fraction<int>)this.DpiX;
					var deviceYPerPrinter = MeasureConversionTable.InchPerPoint * (Fraction<int>)this.DpiY;
					pageScale *= deviceXPerPrinter;
					pageScale.Simplify();
					verticalScale *= deviceYPerPrinter;
					verticalScale.Simplify();
					break;
				case GraphicsUnit.Complex:
				default:
					throw new NotSupportedException();
			}
			// The numerator goes to the viewport extent and the denominator to the window extent.
			// Example: Inch, scale 1, DpiX 96, ratio 1/1 at construction gives viewport 96 and
			// window 1, so one unit spans 96 pixels.
			nextExtentWidth = pageScale * viewportToWindowRatioWidth;
			nextExtentWidth.Simplify();
			nextExtentHeight = verticalScale * viewportToWindowRatioHeight;
			nextExtentHeight.Simplify();
			this.DeviceContext.ViewportExtent = new System.Drawing.Size(nextExtentWidth.Numerator, nextExtentHeight.Numerator);
			this.DeviceContext.WindowExtent = new System.Drawing.Size(nextExtentWidth.Denominator, nextExtentHeight.Denominator);
			// The snapshot is refreshed after writing so the sentinel accepts this instance's own
			// changes.
			_windowExtent = this.DeviceContext.WindowExtent;
			_viewportExtent = this.DeviceContext.ViewportExtent;
			_mappingMode = this.DeviceContext.MappingMode;
		}

		/// <summary>
		/// Gets or sets the unit of measure used for page coordinates in this <see cref="Graphics"/> instance.
		/// </summary>
		/// <remarks>
		/// If the device context is changed directly, the unit becomes <see cref="GraphicsUnit.Complex"/>,
		/// and setting this property then throws.
		/// </remarks>
		/// <exception cref="NotSupportedException">Set <see cref="GraphicsUnit.Complex"/>.</exception>
		public GraphicsUnit PageUnit
		{
			get
			{
				// Complex is sticky. _pageUnit is written only here and in the setter, and the
				// setter throws once Complex is reported.
				if (_pageUnit == GraphicsUnit.Complex)
					return GraphicsUnit.Complex;
				if (GraphicsUnitSentinel())
					return _pageUnit;
				_pageUnit = GraphicsUnit.Complex;
				return GraphicsUnit.Complex;
			}
			set
			{
				// Reading PageUnit runs the sentinel, so a direct change to the context is caught
				// before anything is written.
				if (this.PageUnit == GraphicsUnit.Complex)
					throw new NotSupportedException();
				if (_pageUnit != value)
				{
					_pageUnit = value;
					SyncToDeviceContext();
				}
			}
		}

		/// <summary>
		/// Gets or sets the scaling between world units and page units for this <see cref="Graphics"/>.
		/// </summary>
		/// <remarks>
		/// If the device context is changed directly, <see cref="PageUnit"/> becomes <see cref="GraphicsUnit.Complex"/>,
		/// this property returns 0 and setting it throws.
		/// </remarks>
		/// <exception cref="NotSupportedException">when <see cref="PageUnit"/> is <see cref="GraphicsUnit.Complex"/></exception>
		public float PageScale
		{
			get
			{
				if (this.PageUnit == GraphicsUnit.Complex)
					return 0;
				return _pageScale;
			}
			set
			{
				if (this.PageUnit == GraphicsUnit.Complex)
					throw new NotSupportedException();
				// An unchanged value skips the sync, so no device context writes happen.
				if (_pageScale != value)
				{
					_pageScale = value;
					SyncToDeviceContext();
				}
			}
		}


		/// <summary>
		/// Gets the horizonatl resolution, in dots per inch, of this <see cref="Graphics"/>.
		/// </summary>
		public float DpiX
		{
			get
			{
				return this.DeviceContext.PixelsPerInchX;
			}
		}

		/// <summary>
		/// Gets the vertical resolution, in dots per inch, of this <see cref="Graphics"/>.
		/// </summary>
		public float DpiY
		{
			get
			{
				return this.DeviceContext.PixelsPerInchY;
			}
		}

		/// <summary>
		/// Draws the specified text string at the specified location with the specified <see cref="Brush"/> and <see cref="Font"/> objects and using the formatting attributes of the specified <see cref="StringFormat"/>.
		/// </summary>
		public void DrawString(string s, Font font, Brush brush, Point point, StringFormat format)
		{
			// Use a infinity value.
			DrawString(s, font, brush, new Rectangle(point, new Size(int.MaxValue, int.MaxValue)), format);
		}

		/// <summary>
		/// Draws the specified text string in the specified rectangle with the specified <see cref="Brush"/> and <see cref="Font"/> objects using the formatting attributes of the specified <see cref="StringFormat"/>.
		/// </summary>
		public void DrawString(string s, Font font, Brush brush, Rectangle layoutRectangle, StringFormat format)
		{
			var drawTextFormat = this.GetTextFormatFromStringFormat(format);
			// The font stays selected for both measuring and drawing, and the previous one is
			// reselected at the end.
			var previousFont = this.DeviceContext.SelectObject(font.Handle);

			// LineAlignment work around
			if ((format.FormatFlags & StringFormatFlags.MultiLine) != 0
				&& format.LineAlignment != StringAlignment.Near)
			{
				var size = this.DeviceContext.MeasureText(s, layoutRectangle.Size, drawTextFormat);
				switch (format.LineAlignment)
				{
					case StringAlignment.Center:
						layoutRectangle.Y += (layoutRectangle.Height - size.Height) / 2;
						break;
					case StringAlignment.Far:
						layoutRectangle.Y = layoutRectangle.Bottom - size.Height;
						break;
				}
			}

			// Specific drawing method for SolidBrush
			if (brush is SolidBrush)
			{
				// Only solid-color brushes are supported. The text color comes from the brush, and
				// the previous foreground color is put back after drawing.
				var previousColor = this.DeviceContext.SetForegroundColor((brush as SolidBrush).Color);
				this.DeviceContext.DrawText(s, layoutRectangle, drawTextFormat);
				this.DeviceContext.ForegroundColor = previousColor;
			}
			else if (brush is ColorBrush)
			{
				var previousColor = this.DeviceContext.SetForegroundColor((brush as ColorBrush).Color);
				this.DeviceContext.DrawText(s, layoutRectangle, drawTextFormat);
				this.DeviceContext.ForegroundColor = previousColor;
			}
			else
				throw new NotSupportedException();

			this.DeviceContext.SelectObject(previousFont);
		}

		/// <summary>
		/// Measures the specified string when drawn with the specified <see cref="Font"/>.
		/// </summary>
		public Size MeasureString(string s, Font font, Size layoutArea, StringFormat format)
		{
			var drawTextFormat = this.GetTextFormatFromStringFormat(format);
			var previousFont = this.DeviceContext.SelectObject(font.Handle);
			var result = this.DeviceContext.MeasureText(s, layoutArea, drawTextFormat);
			this.DeviceContext.SelectObject(previousFont);
			return result;
		}

		private TextFormat GetTextFormatFromStringFormat(StringFormat format)
		{
			TextFormat textFormat = TextFormat.Default;
			// Vertical text throws.
			if ((format.FormatFlags & StringFormatFlags.Vertical) != 0)
				throw new NotSupportedException();
			switch (format.Alignment)
			{
				case StringAlignment.Near:
					textFormat |= TextFormat.Default;
					break;
				case StringAlignment.Center:
					textFormat |= TextFormat.HorizontalCenter;
					break;
				case StringAlignment.Far:
					textFormat |= TextFormat.Right;
					break;
			}
			switch (format.LineAlignment)
			{
				case StringAlignment.Near:
					textFormat |= TextFormat.Default;
					break;
				case StringAlignment.Center:
					textFormat |= TextFormat.VerticalCenter;
					break;
				case StringAlignment.Far:
					textFormat |= TextFormat.Bottom;
					break;
			}
			if ((format.FormatFlags & StringFormatFlags.MultiLine) != 0)
			{
				// Word breaking applies only to multiline text without NoWrap. Without WordWrap,
				// NoFullWidthCharacterBreak is added as well.
				if ((format.FormatFlags & StringFormatFlags.NoWrap) == 0)
				{
					textFormat |= TextFormat.WordBreak;
					if ((format.FormatFlags & StringFormatFlags.WordWrap) == 0)
						textFormat |= TextFormat.NoFullWidthCharacterBreak;
				}
			}
			else
				textFormat |= TextFormat.SingleLine;
			// EditControl makes DrawText omit a partially visible last line.
			if ((format.FormatFlags & StringFormatFlags.LineLimit) != 0)
				textFormat |= TextFormat.EditControl;
			if ((format.FormatFlags & StringFormatFlags.NoClip) != 0)
				textFormat |= TextFormat.NoClip;
			if ((format.FormatFlags & StringFormatFlags.ExpandTabs) != 0)
			{
				textFormat |= TextFormat.ExpandTabs;
				int firstTabOffset;
				TabUnit tabUnit;
				int[] tabStops = format.GetTabStops(out firstTabOffset, out tabUnit);
				if (tabUnit == TabUnit.Character)
				{
					// Only a single character-based stop below 255 with no first offset is packed
					// into bits 8 and up; other stop lists add nothing. Example: 4 adds 0x400.
					if (tabStops != null && tabStops.Length == 1
						&& tabStops[0] < byte.MaxValue && firstTabOffset == 0)
					{
						textFormat = (TextFormat)((int)textFormat | (tabStops[0] << 8));
					}
				}
				else
					throw new NotSupportedException();
			}
			if ((format.FormatFlags & StringFormatFlags.DirectionRightToLeft) != 0)
				textFormat |= TextFormat.RightToLeft;
			// Show adds no flag, so ampersands are processed as prefixes.
			switch (format.HotkeyPrefix)
			{
				case HotkeyPrefix.None:
					textFormat |= TextFormat.NoPrefix;
					break;
				case HotkeyPrefix.Hide:
					textFormat |= TextFormat.HidePrefix;
					break;
			}
			switch (format.Trimming)
			{
				case StringTrimming.EllipsisWord:
					textFormat |= TextFormat.WordEllipsis;
					break;
				case StringTrimming.EllipsisPath:
					textFormat |= TextFormat.PathEllipsis;
					break;
				case StringTrimming.EllipsisCharacter:
					textFormat |= TextFormat.EndEllipsis;
					break;
				// These trimming modes map to no flag.
				case StringTrimming.None:
				case StringTrimming.Character:
				case StringTrimming.Word:
					break;
			}
			return textFormat;
		}
	}
}
