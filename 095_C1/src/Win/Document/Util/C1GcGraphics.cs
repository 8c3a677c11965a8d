/*
 * Implements the export drawing surface on top of a GrapeCity Documents GcGraphics. Fills,
 * outlines, images, glyph runs and clips go to the native surface, and the stored 3x2 matrix is
 * pushed to it before each draw by BeginTransform. Paths are built through PdfPathSink, which
 * feeds two things at once: a GDI+-style point and type list inside PdfPath, and the native path.
 * For the list, arcs are turned into cubic Bézier segments. Images are decoded with System.Drawing
 * into PdfBitmap objects, kept so Dispose can free them, and re-encoded for the native surface
 * when drawn. Clips are pushed on the native surface, and their handles are kept per region object
 * until removal pops them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using C1.Util.DX.DirectWrite;
using DGI = GrapeCity.Documents.Drawing;
using GDT = GrapeCity.Documents.Text;
using RectF = System.Drawing.RectangleF;

namespace C1.Win.Document.Util
{
	/// <summary>
	/// Drawing target backed by a GcGraphics; NativeGraphics must be assigned, in the constructor
	/// or later, before any drawing or path creation, since every one of those members reads it.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class C1GcGraphics : C1DXExportGraphics
	{
		private const double RadiansPerDegree = 0.017453292519943295;

		private const double DoublePI = 6.283185307179586;

		/// <summary>
		/// Font faces owned by this object; Dispose disposes every key and then empties the map.
		/// </summary>
		private Dictionary<C1.Util.DX.DirectWrite.FontFace, GDT.Font> _fontFaces;

		/// <summary>
		/// Every image created through InternalCreateImage is added here so that Dispose can
		/// release its decoded image.
		/// </summary>
		private List<INativeImage> _bitmaps;

		/// <summary>
		/// Current transform in float form; the NativeGraphics setter, BeginTransform and the
		/// Transform setter copy it onto the native surface.
		/// </summary>
		private C1.Util.DX.Matrix3x2 _matrix;

		/// <summary>
		/// While nonzero, the Transform setter stores no new matrix; an identity matrix clears it
		/// first, so identity is always accepted.
		/// </summary>
		private float _rotateAngle;

		/// <summary>
		/// Horizontal factor set by PageScale and applied by ToScaledRectangle; starts at 1.
		/// </summary>
		private double _xScale;

		private double _yScale;

		/// <summary>
		/// Native clip handles keyed by the clip region object that created them, so
		/// InternalRemoveClip can pop the matching clip.
		/// </summary>
		private Dictionary<object, DGI.GcGraphics.Clip> _dic = new Dictionary<object, DGI.GcGraphics.Clip>();

		internal override DGI.GcGraphics NativeGraphics
		{
			get
			{
				return base.NativeGraphics;
			}
			// Re-applies the stored matrix whenever the native surface is replaced, so a transform
			// set earlier carries over to the new target.
			set
			{
				base.NativeGraphics = value;
				this.NativeGraphics.Transform = new System.Numerics.Matrix3x2(this._matrix.M11, this._matrix.M12, this._matrix.M21, this._matrix.M22, this._matrix.M31, this._matrix.M32);
			}
		}

		/// <summary>
		/// Starts with the identity matrix and unit scales; the native surface is optional here but
		/// is required before drawing.
		/// </summary>
		internal C1GcGraphics(DGI.GcGraphics graphics = null)
		{
			this._fontFaces = new Dictionary<C1.Util.DX.DirectWrite.FontFace, GDT.Font>();
			this._bitmaps = new List<INativeImage>();
			this._matrix = C1.Util.DX.Matrix3x2.Identity;
			this._xScale = (this._yScale = 1.0);
			if (graphics != null)
			{
				this.NativeGraphics = graphics;
			}
		}

		/// <summary>
		/// Drops only leading zero entries and keeps the rest in order, e.g. {0, 0, 2, 0, 1} gives
		/// {2, 0, 1}; null stays null and an all-zero pattern gives an empty array.
		/// </summary>
		private static float[] ToDashArray(float[] value)
		{
			if (value == null)
			{
				return null;
			}
			List<float> list = new List<float>();
			for (int i = 0; i < value.Length; i++)
			{
				if (list.Count != 0 || value[i] != 0f)
				{
					list.Add(value[i]);
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// Maps each of the five named styles to its System.Drawing counterpart; any other value
		/// throws ArgumentOutOfRangeException.
		/// </summary>
		private static System.Drawing.Drawing2D.DashStyle ToDashStyle(C1.Win.Document.DashStyle lineStyle)
		{
			if (lineStyle == C1.Win.Document.DashStyle.Solid)
			{
				return System.Drawing.Drawing2D.DashStyle.Solid;
			}
			if (lineStyle == C1.Win.Document.DashStyle.Dash)
			{
				return System.Drawing.Drawing2D.DashStyle.Dash;
			}
			if (lineStyle == C1.Win.Document.DashStyle.Dot)
			{
				return System.Drawing.Drawing2D.DashStyle.Dot;
			}
			if (lineStyle == C1.Win.Document.DashStyle.DashDot)
			{
				return System.Drawing.Drawing2D.DashStyle.DashDot;
			}
			if (lineStyle != C1.Win.Document.DashStyle.DashDotDot)
			{
				throw new ArgumentOutOfRangeException(nameof(lineStyle));
			}
			return System.Drawing.Drawing2D.DashStyle.DashDotDot;
		}

		/// <summary>
		/// Multiplies position and size by the page scale, e.g. bounds (10, 20, 30, 40) with scales
		/// 2 and 0.5 give (20, 10, 60, 20).
		/// </summary>
		private RectF ToScaledRectangle(C1.Win.Interop.Rect bounds)
		{
			return new RectF((float)(bounds.X * this._xScale), (float)(bounds.Y * this._yScale), (float)(bounds.Width * this._xScale), (float)(bounds.Height * this._yScale));
		}

		private static RectF ToRectangle(C1.Win.Interop.Rect bounds)
		{
			return new RectF((float)bounds.X, (float)bounds.Y, (float)bounds.Width, (float)bounds.Height);
		}

		/// <summary>
		/// Base cleanup runs first; on explicit disposal every tracked bitmap drops its image and
		/// every cached font face is disposed before both collections are emptied.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (disposing)
			{
				foreach (C1GcGraphics.PdfBitmap pdfBitmap in this._bitmaps)
				{
					if (pdfBitmap != null)
					{
						pdfBitmap.Clear();
					}
				}
				foreach (C1.Util.DX.DirectWrite.FontFace fontFace in this._fontFaces.Keys)
				{
					fontFace.Dispose();
				}
				this._fontFaces.Clear();
				this._bitmaps.Clear();
			}
		}

		protected override void InternalFillPath(C1Brush brush, IPath path)
		{
			// The stored matrix is pushed before drawing so the path is placed in the current
			// transform.
			this.BeginTransform();
			if (brush is C1SolidBrush)
			{
				C1GcGraphics.PdfPath pdfPath = (C1GcGraphics.PdfPath)path;
				this.NativeGraphics.FillPath(pdfPath._gcIPath, new DGI.SolidBrush(((C1SolidBrush)brush).Color), default(RectF?), default(System.Numerics.Matrix3x2?));
			}
			this.EndTransform();
		}

		/// <summary>
		/// Solid brushes are filled natively; other brushes are rendered to an image at 96 dpi
		/// sized to the bounds, after a closed figure of four quarter arcs starting at the left
		/// midpoint is built.
		/// </summary>
		protected override void InternalFillEllipse(C1Brush brush, C1.Win.Interop.Rect bounds)
		{
			this.BeginTransform();
			if (brush is C1SolidBrush)
			{
				this.NativeGraphics.FillEllipse(bounds.ToRectangleF(), new DGI.SolidBrush(((C1SolidBrush)brush).Color), default(RectF?), default(System.Numerics.Matrix3x2?));
			}
			else
			{
				using (C1GcGraphics.PdfPath pdfPath = new C1GcGraphics.PdfPath(this.NativeGraphics))
				{
					using (IPathSink pathSink = pdfPath.Open())
					{
						pathSink.BeginFigure(new C1.Win.Interop.Point(bounds.Left, bounds.Top + bounds.Height / 2.0), FigureBegin.Filled);
						pathSink.AddArc(EllipsePartShape.GetArcSegment(bounds, 0f, 90f));
						pathSink.AddArc(EllipsePartShape.GetArcSegment(bounds, 90f, 180f));
						pathSink.AddArc(EllipsePartShape.GetArcSegment(bounds, 180f, 270f));
						pathSink.AddArc(EllipsePartShape.GetArcSegment(bounds, 270f, 360f));
						pathSink.EndFigure(FigureEnd.Closed);
						using (C1Image brushImage = this.GetBrushImage(brush, new C1.Win.Interop.Point(96.0, 96.0), new C1.Win.Interop.Size(bounds.Width, bounds.Height)))
						{
							// The bounds act as both destination and clip for the brush image.
							this.DrawImage(brushImage, bounds, new C1.Win.Interop.Rect?(bounds), ImageAlign.Default);
						}
					}
				}
			}
			this.EndTransform();
		}

		/// <summary>
		/// Solid brushes fill natively; any other brush is rendered as a 96 dpi image the size of
		/// the bounds and drawn into them.
		/// </summary>
		protected override void InternalFillRectangle(C1Brush brush, C1.Win.Interop.Rect bounds)
		{
			this.BeginTransform();
			if (brush is C1SolidBrush)
			{
				using (new SolidBrush(((C1SolidBrush)brush).Color))
				{
					this.NativeGraphics.FillRectangle(bounds.ToRectangleF(), new DGI.SolidBrush(((C1SolidBrush)brush).Color), default(RectF?), default(System.Numerics.Matrix3x2?));
				}
			}
			else
			{
				using (C1Image brushImage = this.GetBrushImage(brush, new C1.Win.Interop.Point(96.0, 96.0), new C1.Win.Interop.Size(bounds.Width, bounds.Height)))
				{
					this.DrawImage(brushImage, bounds, new C1.Win.Interop.Rect?(bounds), ImageAlign.Default);
				}
			}
			this.EndTransform();
		}

		/// <summary>
		/// Coordinates and width come in as doubles and are narrowed to float for the native call.
		/// </summary>
		protected override void InternalDrawLine(double x1, double y1, double x2, double y2, Color lineColor, double lineWidth, PenStyle penStyle)
		{
			this.BeginTransform();
			Pen pen = new Pen(lineColor, (float)lineWidth);
			if (penStyle.DashPattern != null)
			{
				pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
				pen.DashPattern = penStyle.DashPattern;
			}
			else
			{
				pen.DashStyle = C1GcGraphics.ToDashStyle(penStyle.DashStyle);
			}
			this.NativeGraphics.DrawLine(System.Convert.ToSingle(x1), System.Convert.ToSingle(y1), System.Convert.ToSingle(x2), System.Convert.ToSingle(y2), lineColor, System.Convert.ToSingle(lineWidth), DGI.DashStyle.Solid);
			this.EndTransform();
		}

		protected override void InternalDrawEllipse(C1.Win.Interop.Rect bounds, Color color, double lineWidth, PenStyle penStyle)
		{
			this.BeginTransform();
			Pen pen = new Pen(color, (float)lineWidth);
			if (penStyle.DashPattern != null)
			{
				pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
				pen.DashPattern = penStyle.DashPattern;
			}
			else
			{
				pen.DashStyle = C1GcGraphics.ToDashStyle(penStyle.DashStyle);
			}
			// The dash pattern array goes straight to the native call, so it is null whenever only
			// a named dash style is set.
			this.NativeGraphics.DrawEllipse(bounds.ToRectangleF(), color, System.Convert.ToSingle(lineWidth), penStyle.DashPattern);
			this.EndTransform();
		}

		protected override void InternalDrawRectangle(C1.Win.Interop.Rect bounds, Color color, double lineWidth, PenStyle penStyle)
		{
			this.BeginTransform();
			Pen pen = new Pen(color, (float)lineWidth);
			if (penStyle.DashPattern != null)
			{
				pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
				pen.DashPattern = penStyle.DashPattern;
			}
			else
			{
				pen.DashStyle = C1GcGraphics.ToDashStyle(penStyle.DashStyle);
			}
			this.NativeGraphics.DrawRectangle(bounds.ToRectangleF(), color, (float)lineWidth, penStyle.DashPattern);
			this.EndTransform();
		}

		/// <summary>
		/// The path must come from CreatePath of this class, because its native path is read
		/// through a cast to PdfPath.
		/// </summary>
		protected override void InternalDrawPath(IPath path, Color color, double lineWidth, PenStyle penStyle)
		{
			this.BeginTransform();
			Pen pen = new Pen(color, (float)lineWidth);
			if (penStyle.DashPattern != null)
			{
				pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
				// Leading zeros are trimmed from the dash pattern here, unlike the line, ellipse
				// and rectangle outlines.
				pen.DashPattern = C1GcGraphics.ToDashArray(penStyle.DashPattern);
			}
			else
			{
				pen.DashStyle = C1GcGraphics.ToDashStyle(penStyle.DashStyle);
			}
			this.NativeGraphics.DrawPath((path as C1GcGraphics.PdfPath)._gcIPath, (DGI.Pen)color);
			this.EndTransform();
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void BeginTransform()
		{
			if (this._matrix != C1.Util.DX.Matrix3x2.Identity)
			{
				this.NativeGraphics.Transform = new System.Numerics.Matrix3x2(this._matrix.M11, this._matrix.M12, this._matrix.M21, this._matrix.M22, this._matrix.M31, this._matrix.M32);
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void EndTransform()
		{
		}

		/// <summary>
		/// Each region gets its own native clip handle, stored under the region itself; pushing the
		/// same region twice makes Dictionary.Add throw.
		/// </summary>
		protected override void InternalSetClip(IClipRegion clipRegion)
		{
			if (clipRegion is C1GcGraphics.PathClipRegion)
			{
				C1GcGraphics.PdfPath path = ((C1GcGraphics.PathClipRegion)clipRegion).Path;
				this._dic.Add(clipRegion, this.NativeGraphics.PushClip(path._gcIPath));
			}
			else if (clipRegion is C1GcGraphics.RectClipRegion)
			{
				C1.Win.Interop.Rect bounds = ((C1GcGraphics.RectClipRegion)clipRegion).Bounds;
				// The rectangle's corners are collected and turned back into a rectangle whose
				// width is right minus left and height is bottom minus top.
				PointF[] points = new PointF[]
				{
					bounds.TopLeft.ToPointF(),
					bounds.TopRight.ToPointF(),
					bounds.BottomRight.ToPointF(),
					bounds.BottomLeft.ToPointF(),
					bounds.TopLeft.ToPointF()
				};
				this._dic.Add(clipRegion, this.NativeGraphics.PushClip(new RectF(points[0].X, points[0].Y, points[1].X - points[0].X, points[3].Y - points[0].Y)));
			}
		}

		/// <summary>
		/// Disposing the stored handle pops that native clip; a region that was never pushed throws
		/// KeyNotFoundException on lookup.
		/// </summary>
		protected internal override void InternalRemoveClip(IClipRegion clipRegion)
		{
			DGI.GcGraphics.Clip clip = this._dic[clipRegion];
			clip.Dispose();
			this._dic.Remove(clipRegion);
		}

		/// <summary>
		/// The image must be one created by this class, since it is drawn through the NativeImage
		/// cast.
		/// </summary>
		internal override void InternalDrawImage(INativeImage image, C1.Win.Interop.Rect dstRect)
		{
			this.BeginTransform();
			((C1GcGraphics.NativeImage)image).Draw(this.NativeGraphics, dstRect);
			this.EndTransform();
		}

		/// <summary>
		/// The bitmap is also tracked so that Dispose can free its image later.
		/// </summary>
		internal override INativeImage InternalCreateImage(C1Image image)
		{
			C1GcGraphics.PdfBitmap pdfBitmap = new C1GcGraphics.PdfBitmap(image);
			this._bitmaps.Add(pdfBitmap);
			return pdfBitmap;
		}

		/// <summary>
		/// GcBitmap sources are rejected with NotSupportedException on this target.
		/// </summary>
		internal override INativeImage InternalCreateImage(GrapeCity.Documents.Imaging.GcBitmap image)
		{
			throw new NotSupportedException();
		}

		protected override void DrawGlyphs(C1.Win.Interop.Point pt, GlyphRun glyphRun, GlyphRunDescription glyphRunDescription, Color color, MeasuringMode measuringMode, string fontName)
		{
			// An invalid subset from the glyph run's face is swapped for one looked up by name,
			// bold and italic; if that lookup returns null the original is kept.
			C1.Util.FontSubSet fontSubSet = DXFontSubSet.GetFontSubSet(glyphRun.FontFace, false);
			if (fontSubSet.IsInvalid)
			{
				bool fontBold = fontSubSet.FontBold;
				bool fontItalic = fontSubSet.FontItalic;
				C1.Util.FontSubSet fontSubSet2 = C1.Util.FontSubSet.GetFontSubSet(fontSubSet.FontName, fontBold, fontItalic);
				if (fontSubSet2 != null)
				{
					fontSubSet = fontSubSet2;
				}
			}
			short[] indices = glyphRun.Indices;
			// Glyph space is one em, y up: the advances are given in ems and the transform scales
			// by the font size, flips y and moves the run to its origin before the current matrix.
			float[] advances = Array.ConvertAll(glyphRun.Advances, advance => advance / glyphRun.FontSize);
			// System.Numerics multiplies row vectors, so scale applies first, then the move to pt,
			// then the stored matrix. With size 12 and pt (100, 50), the em point (0.5, 1) becomes
			// (6, -12) and then (106, 38).
			System.Numerics.Matrix3x2 transform = System.Numerics.Matrix3x2.CreateScale(glyphRun.FontSize, -glyphRun.FontSize) * System.Numerics.Matrix3x2.CreateTranslation((float)pt.X, (float)pt.Y) * ((this._matrix == C1.Util.DX.Matrix3x2.Identity) ? System.Numerics.Matrix3x2.Identity : new System.Numerics.Matrix3x2(this._matrix.M11, this._matrix.M12, this._matrix.M21, this._matrix.M22, this._matrix.M31, this._matrix.M32));
			List<ushort> list = new List<ushort>();
			// Glyph ids are cast from short to ushort without loss of bits, so -1 becomes 65535.
			foreach (short index in indices)
			{
				list.Add((ushort)index);
			}
			// A new font is created from the family name and style on every call.
			GDT.Font font = new GDT.Font(fontSubSet.FontFamilyName) { FontBold = fontSubSet.FontBold, FontItalic = fontSubSet.FontItalic };
			this.NativeGraphics.DrawGlyphs(font, list.ToArray(), advances, (string[])null, indices.Length, color, transform);
		}

		/// <summary>
		/// Fills with a plain color; the path must be a PdfPath from CreatePath.
		/// </summary>
		public override void FillPath(Color color, IPath path)
		{
			this.BeginTransform();
			C1GcGraphics.PdfPath pdfPath = (C1GcGraphics.PdfPath)path;
			this.NativeGraphics.FillPath(pdfPath._gcIPath, new DGI.SolidBrush(color), default(RectF?), default(System.Numerics.Matrix3x2?));
			this.EndTransform();
		}

		/// <summary>
		/// Only stores the factors; they take effect through ToScaledRectangle.
		/// </summary>
		public void PageScale(double sx, double sy)
		{
			this._xScale = sx;
			this._yScale = sy;
		}

		/// <summary>
		/// Clears both the stored matrix and the native transform, since BeginTransform alone never
		/// writes identity.
		/// </summary>
		public void Reset()
		{
			this._matrix = C1.Util.DX.Matrix3x2.Identity;
			this.NativeGraphics.Transform = System.Numerics.Matrix3x2.Identity;
		}

		public override IClipRegion CreateClipRegion(IPath graphicsPath)
		{
			return new C1GcGraphics.PathClipRegion(graphicsPath);
		}

		public override IClipRegion CreateClipRegion(C1.Win.Interop.Rect bounds)
		{
			return new C1GcGraphics.RectClipRegion(bounds);
		}

		/// <summary>
		/// The new path creates its native path from the current NativeGraphics, so that surface
		/// must already be set.
		/// </summary>
		public override IPath CreatePath()
		{
			return new C1GcGraphics.PdfPath(this.NativeGraphics);
		}

		public override void FillEllipse(Color color, C1.Win.Interop.Rect bounds)
		{
			this.BeginTransform();
			this.NativeGraphics.FillEllipse(bounds.ToRectangleF(), new DGI.SolidBrush(color), default(RectF?), default(System.Numerics.Matrix3x2?));
			this.EndTransform();
		}

		public override void FillRectangle(Color color, C1.Win.Interop.Rect bounds)
		{
			this.BeginTransform();
			this.NativeGraphics.FillRectangle(bounds.ToRectangleF(), new DGI.SolidBrush(color), default(RectF?), default(System.Numerics.Matrix3x2?));
			this.EndTransform();
		}

		/// <summary>
		/// Reads widen the float matrix to doubles; writes narrow each element to float.
		/// </summary>
		public override C1.Win.Interop.Matrix Transform
		{
			get
			{
				C1.Util.DX.Matrix3x2 matrix = this._matrix;
				return new C1.Win.Interop.Matrix((double)matrix.M11, (double)matrix.M12, (double)matrix.M21, (double)matrix.M22, (double)matrix.M31, (double)matrix.M32);
			}
			set
			{
				C1.Util.DX.Matrix3x2 matrix = new C1.Util.DX.Matrix3x2((float)value.M11, (float)value.M12, (float)value.M21, (float)value.M22, (float)value.OffsetX, (float)value.OffsetY);
				if (this._rotateAngle != 0f && matrix == C1.Util.DX.Matrix3x2.Identity)
				{
					this._rotateAngle = 0f;
				}
				if (this._rotateAngle == 0f)
				{
					this._matrix = matrix;
					this.NativeGraphics.Transform = new System.Numerics.Matrix3x2(matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.M31, matrix.M32);
				}
			}
		}

		/// <summary>
		/// Bookmarks and hyperlinks produce no output on this target.
		/// </summary>
		public override void WriteBookmark(string bookmark, C1.Win.Interop.Rect bounds)
		{
		}

		public override void WriteHyperlink(C1Hyperlink hyperlink, C1.Win.Interop.Rect bounds)
		{
		}

		/// <summary>
		/// Maps the unit x vector through the stored matrix and measures the angle between the
		/// original and mapped vectors, giving the rotation the matrix applies to the x axis.
		/// </summary>
		internal double Angle
		{
			get
			{
				C1.Util.DX.Point2F point2F = new C1.Util.DX.Point2F(1f, 0f);
				C1.Util.DX.Point2F point2F2 = C1.Util.DX.Matrix3x2.TransformPoint(ref this._matrix, point2F);
				return C1.Util.DX.Vector2.AngleBetween(new C1.Util.DX.Vector2(1f, 0f), new C1.Util.DX.Vector2(point2F2.X, point2F2.Y));
			}
		}

		/// <summary>
		/// Contract for images that InternalDrawImage draws on the native surface.
		/// </summary>
		private abstract class NativeImage : INativeImage, IDisposable
		{
			public abstract C1.Win.Interop.Size GetSize();

			public abstract void Dispose();

			public abstract void Draw(DGI.GcGraphics graphics, C1.Win.Interop.Rect dstRect);
		}

		private class PdfBitmap : C1GcGraphics.NativeImage
		{
			/// <summary>
			/// EMF data is read as a Metafile when the cast succeeds; on any failure the stream is
			/// decoded again and drawn at twice its pixel size onto a transparent 32-bit bitmap,
			/// while _size keeps the original size.
			/// </summary>
			public PdfBitmap(C1Image image)
			{
				if (image.Format == C1ImageFormat.Emf)
				{
					try
					{
						this._img = (Metafile)Image.FromStream(image.GetData());
						this._size = new C1.Win.Interop.Size((double)this._img.Width, (double)this._img.Height);
						return;
					}
					catch
					{
						Image source = Image.FromStream(image.GetData());
						this._size = new C1.Win.Interop.Size((double)source.Width, (double)source.Height);
						int width = source.Width * 2;
						int height = source.Height * 2;
						Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
						using (Graphics graphics = Graphics.FromImage(bitmap))
						{
							SolidBrush solidBrush = new SolidBrush(Color.FromArgb(0, 255, 255, 255));
							graphics.FillRectangle(solidBrush, 0, 0, width, height);
							graphics.DrawImage(source, 0, 0, width, height);
						}
						this._img = bitmap;
						return;
					}
				}
				this._img = Image.FromStream(image.GetData());
				this._size = new C1.Win.Interop.Size((double)this._img.Width, (double)this._img.Height);
			}

			/// <summary>
			/// Frees the decoded image; calling it again is harmless because the field is nulled.
			/// </summary>
			internal void Clear()
			{
				if (this._img != null)
				{
					this._img.Dispose();
				}
				this._img = null;
			}

			/// <summary>
			/// Returns zero when cleared and the stored size for metafiles; raster sizes are
			/// converted to 96 dpi units, with zero resolution read as 96, e.g. 300 pixels at 192
			/// dpi give 150.
			/// </summary>
			public override C1.Win.Interop.Size GetSize()
			{
				if (this._img == null)
				{
					return new C1.Win.Interop.Size(0.0, 0.0);
				}
				if (this._img is Metafile)
				{
					return this._size;
				}
				float horizontalResolution = this._img.HorizontalResolution;
				float verticalResolution = this._img.VerticalResolution;
				double width = this._size.Width;
				double height = this._size.Height;
				if (horizontalResolution == 0f)
				{
					horizontalResolution = 96f;
				}
				if (verticalResolution == 0f)
				{
					verticalResolution = 96f;
				}
				return new C1.Win.Interop.Size(Math.Round(width * 96.0 / (double)horizontalResolution, 4), Math.Round(height * 96.0 / (double)verticalResolution, 4));
			}

			public override void Dispose()
			{
			}

			/// <summary>
			/// The image is re-encoded into a memory stream, metafiles as PNG and others in their
			/// own format, then loaded as a native image and scaled into the destination, which
			/// also serves as its clip.
			/// </summary>
			public override void Draw(DGI.GcGraphics graphics, C1.Win.Interop.Rect dstRect)
			{
				if (this._img != null)
				{
					MemoryStream memoryStream = new MemoryStream();
					this._img.Save(memoryStream, ImageFormat.Emf.Equals(this._img.RawFormat) ? ImageFormat.Png : this._img.RawFormat);
					memoryStream.Position = 0L;
					DGI.Image image = DGI.Image.FromStream(memoryStream, true, 0);
					graphics.DrawImage(image, dstRect.ToRectangleF(), new RectF?(dstRect.ToRectangleF()), DGI.ImageAlign.ScaleImage, 1f);
				}
			}

			private C1.Win.Interop.Size _size;

			private Image _img;
		}

		/// <summary>
		/// Wraps a path for clipping; the path must be a PdfPath, and disposing the region leaves
		/// the path untouched.
		/// </summary>
		private class PathClipRegion : IClipRegion, IDisposable
		{
			private IPath _path;

			public PathClipRegion(IPath path)
			{
				this._path = path;
			}

			public C1GcGraphics.PdfPath Path
			{
				get
				{
					return (C1GcGraphics.PdfPath)this._path;
				}
			}

			public void Dispose()
			{
			}
		}

		private class RectClipRegion : IClipRegion, IDisposable
		{
			private C1.Win.Interop.Rect _bounds;

			public RectClipRegion(C1.Win.Interop.Rect bounds)
			{
				this._bounds = bounds;
			}

			public C1.Win.Interop.Rect Bounds
			{
				get
				{
					return this._bounds;
				}
			}

			/// <summary>
			/// Resets the stored bounds to Empty.
			/// </summary>
			public void Dispose()
			{
				if (this._bounds != C1.Win.Interop.Rect.Empty)
				{
					this._bounds = C1.Win.Interop.Rect.Empty;
				}
			}
		}

		/// <summary>
		/// Holds two parallel forms of one path: a GDI+-style point and type list filled by
		/// PdfPathSink, and the native path that all drawing calls use.
		/// </summary>
		private class PdfPath : IPath, IDisposable
		{
			private List<C1.Win.Interop.Point> _points;

			private List<byte> _types;

			public byte[] Types
			{
				get
				{
					return this._types.ToArray();
				}
			}

			public FillMode FillMode { get; internal set; }

			public PointF[] Points
			{
				get
				{
					PointF[] array = new PointF[this._points.Count];
					for (int i = 0; i < array.Length; i++)
					{
						array[i] = this._points[i].ToPointF();
					}
					return array;
				}
			}

			/// <summary>
			/// Builds a new GraphicsPath on each read from the point and type lists; Winding maps
			/// to Winding and any other mode maps to Alternate.
			/// </summary>
			public System.Drawing.Drawing2D.GraphicsPath Path
			{
				get
				{
					return new System.Drawing.Drawing2D.GraphicsPath(this.Points, this.Types, (this.FillMode == C1.Win.Document.Util.FillMode.Winding) ? System.Drawing.Drawing2D.FillMode.Winding : System.Drawing.Drawing2D.FillMode.Alternate);
				}
			}

			public bool Fill { get; internal set; }

			public PdfPath(DGI.GcGraphics gcGraphics)
			{
				this._points = new List<C1.Win.Interop.Point>();
				this._types = new List<byte>();
				this._gcIPath = gcGraphics.CreatePath();
			}

			public IPathSink Open()
			{
				return new C1GcGraphics.PdfPathSink(this);
			}

			public C1.Win.Interop.Rect GetBounds(C1.Win.Interop.Matrix matrix)
			{
				throw new NotSupportedException();
			}

			/// <summary>
			/// Empties both lists and disposes the native path, so the path cannot be drawn
			/// afterwards.
			/// </summary>
			public void Dispose()
			{
				this._points.Clear();
				this._types.Clear();
				((IDisposable)this._gcIPath).Dispose();
			}

			/// <summary>
			/// Points and types are appended together, so both lists always have the same length.
			/// </summary>
			public void Add(C1.Win.Interop.Point pt, byte type)
			{
				this._points.Add(pt);
				this._types.Add(type);
			}

			/// <summary>
			/// With more than two entries, sets the close-subpath flag on the last type: a line end
			/// (1) becomes 129 and a Bézier end (3) becomes 131; other types and shorter paths are
			/// left unchanged.
			/// </summary>
			public void Close()
			{
				if (this._types.Count > 2)
				{
					int last = this._types.Count - 1;
					if (this._types[last] == 1)
					{
						this._types[last] = 129;
						return;
					}
					if (this._types[last] == 3)
					{
						this._types[last] = 131;
					}
				}
			}

			internal DGI.IPath _gcIPath;
		}

		/// <summary>
		/// Writes figures into a PdfPath, updating its point list and its native path together; _pt
		/// tracks the current point and _type the type with which that point is recorded next.
		/// </summary>
		private class PdfPathSink : IPathSink, IDisposable
		{
			public PdfPathSink(C1GcGraphics.PdfPath path)
			{
				this._path = path;
				this._gcIPath = path._gcIPath;
			}

			/// <summary>
			/// Native calls are skipped once the sink is disposed, because its native path
			/// reference is then null.
			/// </summary>
			public void SetFillMode(FillMode fillMode)
			{
				this._path.FillMode = fillMode;
				DGI.IPath gcIPath = this._gcIPath;
				if (gcIPath == null)
				{
					return;
				}
				gcIPath.SetFillMode(fillMode);
			}

			public void BeginFigure(C1.Win.Interop.Point point, FigureBegin figureBegin)
			{
				C1.Win.Interop.Point pt = point;
				// Type 0 marks the figure start, so the first segment records this point as a
				// start point.
				this._type = 0;
				this._ptStart = (this._pt = pt);
				this._path.Fill = figureBegin == FigureBegin.Filled;
				DGI.IPath gcIPath = this._gcIPath;
				if (gcIPath == null)
				{
					return;
				}
				gcIPath.BeginFigure(point.ToPointF());
			}

			/// <summary>
			/// An open figure only flags its last point and resets the pending type; a closed one
			/// first appends the start point as a line. Either way the native figure is closed and
			/// ended.
			/// </summary>
			public void EndFigure(FigureEnd figureEnd)
			{
				if (figureEnd == FigureEnd.Open)
				{
					this._path.Close();
					this._type = 0;
				}
				else if (figureEnd == FigureEnd.Closed)
				{
					this._path.Add(this._ptStart, 1);
					this._path.Close();
				}
				DGI.IPath gcIPath = this._gcIPath;
				if (gcIPath != null)
				{
					gcIPath.Close();
				}
				DGI.IPath gcIPath2 = this._gcIPath;
				if (gcIPath2 == null)
				{
					return;
				}
				gcIPath2.EndFigure(figureEnd);
			}

			/// <summary>
			/// Returns the angle from u to v measured counter-clockwise in the range [0, 2π), e.g.
			/// u (1, 0) to v (0, 1) gives π/2, and u (0, 1) to v (1, 0) gives 3π/2.
			/// </summary>
			private static double CalculateVectorAngle(double ux, double uy, double vx, double vy)
			{
				double angleU = Math.Atan2(uy, ux);
				double angleV = Math.Atan2(vy, vx);
				if (angleV >= angleU)
				{
					return angleV - angleU;
				}
				return DoublePI - (angleU - angleV);
			}

			/// <summary>
			/// Converts an endpoint arc into center form and writes it to the list as cubic Béziers
			/// of at most a quarter turn each; the native path receives the original arc
			/// parameters.
			/// </summary>
			public void AddArc(ArcSegment arcSegment)
			{
				C1.Win.Interop.Point start = this._pt;
				C1.Win.Interop.Point end = arcSegment.Point;
				double width = arcSegment.Size.Width;
				double height = arcSegment.Size.Height;
				// An arc whose end equals the current point adds nothing.
				if (start == end)
				{
					return;
				}
				// With both radii zero, the arc is recorded as a straight line to its end point,
				// and the method returns there.
				if (width == 0.0 && height == 0.0)
				{
					this._path.Add(end, 1);
					return;
				}
				double sinAngle = Math.Sin(arcSegment.RotationAngle * RadiansPerDegree);
				double cosAngle = Math.Cos(arcSegment.RotationAngle * RadiansPerDegree);
				// Half the vector from end to start, rotated into the ellipse's own axes.
				double x1 = cosAngle * (start.X - end.X) / 2.0 + sinAngle * (start.Y - end.Y) / 2.0;
				double y1 = -sinAngle * (start.X - end.X) / 2.0 + cosAngle * (start.Y - end.Y) / 2.0;
				double coefficient;
				double numerator = width * width * height * height - width * width * y1 * y1 - height * height * x1 * x1;
				float radiusX = (float)width;
				float radiusY = (float)height;
				// A negative value means the radii cannot reach both points; scaling both by the
				// square root of x1²/rx² + y1²/ry² makes them just fit, and the center falls on
				// the chord midpoint.
				if (numerator < 0.0)
				{
					float scale = (float)Math.Sqrt(1.0 - numerator / (width * width * height * height));
					radiusX *= scale;
					radiusY *= scale;
					coefficient = 0.0;
				}
				else
				{
					// The sign picks which of the two possible centers is used, from the large-arc
					// and sweep-direction flags.
					bool negative = (arcSegment.ArcSize == ArcSize.Large && arcSegment.SweepDirection == SweepDirection.Clockwise) || (arcSegment.ArcSize == ArcSize.Small && arcSegment.SweepDirection == SweepDirection.CounterClockwise);
					coefficient = (negative ? -1.0 : 1.0) * Math.Sqrt(numerator / (width * width * y1 * y1 + height * height * x1 * x1));
				}
				double centerX1 = coefficient * radiusX * y1 / radiusY;
				double centerY1 = -coefficient * radiusY * x1 / radiusX;
				double centerX = cosAngle * centerX1 - sinAngle * centerY1 + (start.X + end.X) / 2.0;
				double centerY = sinAngle * centerX1 + cosAngle * centerY1 + (start.Y + end.Y) / 2.0;
				// Start angle and sweep are measured on the unit circle, after each axis is
				// divided by its radius; the sweep ends at the reflected point (-x1, -y1).
				double theta = PdfPathSink.CalculateVectorAngle(1.0, 0.0, (x1 - centerX1) / radiusX, (y1 - centerY1) / radiusY);
				double sweep = PdfPathSink.CalculateVectorAngle((x1 - centerX1) / radiusX, (y1 - centerY1) / radiusY, (-x1 - centerX1) / radiusX, (-y1 - centerY1) / radiusY);
				// The sweep is turned negative for counter-clockwise arcs and positive for
				// clockwise ones.
				if (arcSegment.SweepDirection == SweepDirection.CounterClockwise && sweep > 0.0)
				{
					sweep -= DoublePI;
				}
				else if (arcSegment.SweepDirection == SweepDirection.Clockwise && sweep < 0.0)
				{
					sweep += DoublePI;
				}
				// One segment per started quarter turn, e.g. a sweep of 100° gives 2 segments of
				// 50°.
				int segments = (int)Math.Ceiling(Math.Abs(sweep / 1.5707963267948966));
				double delta = sweep / segments;
				// The standard handle length for a circular-arc Bézier, 4/3·tan(δ/4), written
				// through sines; a quarter turn gives about 0.5523.
				double control = 2.6666666666666665 * Math.Sin(delta / 4.0) * Math.Sin(delta / 4.0) / Math.Sin(delta / 2.0);
				double x = start.X;
				double y = start.Y;
				for (int i = 0; i < segments; i++)
				{
					double cosTheta1 = Math.Cos(theta);
					double sinTheta1 = Math.Sin(theta);
					double theta2 = theta + delta;
					double cosTheta2 = Math.Cos(theta2);
					double sinTheta2 = Math.Sin(theta2);
					double endX = cosAngle * radiusX * cosTheta2 - sinAngle * radiusY * sinTheta2 + centerX;
					double endY = sinAngle * radiusX * cosTheta2 + cosAngle * radiusY * sinTheta2 + centerY;
					// The handles run along the ellipse tangent at each end of the segment, scaled
					// by the handle length.
					double dx1 = control * (-cosAngle * radiusX * sinTheta1 - sinAngle * radiusY * cosTheta1);
					double dy1 = control * (-sinAngle * radiusX * sinTheta1 + cosAngle * radiusY * cosTheta1);
					double dxEnd = control * (cosAngle * radiusX * sinTheta2 + sinAngle * radiusY * cosTheta2);
					double dyEnd = control * (sinAngle * radiusX * sinTheta2 - cosAngle * radiusY * cosTheta2);
					// Coordinates are rounded through float so that later comparisons with _pt
					// match the stored values.
					C1.Win.Interop.Point segmentStart = new C1.Win.Interop.Point((double)((float)x), (double)((float)y));
					if (this._pt != segmentStart || this._type != 1)
					{
						this._path.Add(segmentStart, this._type);
					}
					this._type = 3;
					this._path.Add(new C1.Win.Interop.Point((double)((float)(x + dx1)), (double)((float)(y + dy1))), this._type);
					this._path.Add(new C1.Win.Interop.Point((double)((float)(endX + dxEnd)), (double)((float)(endY + dyEnd))), this._type);
					this._path.Add(new C1.Win.Interop.Point((double)((float)endX), (double)((float)endY)), this._type);
					this._type = 1;
					theta = theta2;
					x = (float)endX;
					y = (float)endY;
				}
				// The current point becomes the last computed end, not the arc's nominal end
				// point.
				this._pt = new C1.Win.Interop.Point(x, y);
				this._gcIPath.AddArc(new DGI.ArcSegment
				{
					ArcSize = arcSegment.ArcSize,
					Point = arcSegment.Point.ToPointF(),
					RotationAngle = arcSegment.RotationAngle,
					Size = new SizeF((float)arcSegment.Size.Width, (float)arcSegment.Size.Height),
					SweepDirection = arcSegment.SweepDirection
				});
			}

			/// <summary>
			/// The current point is recorded with its pending type first, unless the target equals
			/// it and the pending type is already a line; then the line end follows with type 1.
			/// </summary>
			public void AddLine(C1.Win.Interop.Point pointTo)
			{
				C1.Win.Interop.Point point = pointTo;
				if (this._pt != point || this._type != 1)
				{
					this._path.Add(this._pt, this._type);
				}
				this._type = 1;
				this._path.Add(point, this._type);
				this._pt = point;
				this._gcIPath.AddLine(pointTo.ToPointF());
			}

			/// <summary>
			/// The current point is recorded first unless it equals the first control point after a
			/// line; the two controls and the end follow with type 3.
			/// </summary>
			public void AddBeizer(C1.Win.Interop.Point p1, C1.Win.Interop.Point p2, C1.Win.Interop.Point endPoint)
			{
				C1.Win.Interop.Point point = p1;
				if (this._pt != point || this._type != 1)
				{
					this._path.Add(this._pt, this._type);
				}
				this._type = 3;
				this._path.Add(p1, this._type);
				this._path.Add(p2, this._type);
				this._path.Add(endPoint, this._type);
				this._pt = endPoint;
				this._gcIPath.AddBezier(p1.ToPointF(), p2.ToPointF(), endPoint.ToPointF());
			}

			/// <summary>
			/// Records the current point, the control point and the end, all with type 3, and then
			/// moves the current point to the end.
			/// </summary>
			public void AddQuadraticBeizer(C1.Win.Interop.Point p1, C1.Win.Interop.Point p2)
			{
				this._type = 3;
				this._path.Add(this._pt, this._type);
				this._path.Add(p1, this._type);
				this._path.Add(p2, this._type);
				this._pt = p2;
				this._gcIPath.AddQuadraticBezier(p1.ToPointF(), p2.ToPointF());
			}

			/// <summary>
			/// Flags the last list point as closing and closes the native path.
			/// </summary>
			public void Close()
			{
				this._path.Close();
				this._gcIPath.Close();
			}

			public void Dispose()
			{
				// The native path belongs to the PdfPath, which is filled or drawn after its sink
				// is closed and disposes it itself; the sink only lets go of it.
				this._gcIPath = null;
			}

			private const double RadiansPerDegree = 0.017453292519943295;

			private const double DoublePI = 6.283185307179586;

			private C1.Win.Interop.Point _ptStart;

			private C1.Win.Interop.Point _pt;

			private C1GcGraphics.PdfPath _path;

			private DGI.IPath _gcIPath;

			private byte _type;
		}
	}
}
