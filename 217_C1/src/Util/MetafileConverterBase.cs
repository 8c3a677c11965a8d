/*
 * Plays back an EMF or EMF+ metafile one record at a time and turns each drawing record into a
 * call on an abstract method, which a derived class implements for its own output. Render resets
 * the per-playback state and converts other metafile kinds to EMF when needed. It then points GDI
 * coordinate mapping at a reference device context and lets GDI+ enumerate the records into
 * MetafileCallback. The callback decodes each record's bytes and keeps the graphics state between
 * records: selected pen, brush and font, text colors and alignment, current point, clip region,
 * world transforms and the two object tables. Every coordinate passes through ConvertPoint into
 * output points scaled by XFactor and YFactor. ClipRegion and MetaFont are helpers for the clip
 * state and for fonts built from LOGFONT data.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Drawing.Imaging;
using System.Drawing.Text;
using C1.Win.Parsing;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using System.Drawing.Drawing2D;

namespace C1.Util
{
	/// <summary>
	/// Base class for converters that play back a metafile record by record.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class MetafileConverterBase : IDisposable
	{
		#region Shared metafile constants and structures
		/// <summary>
		/// Win32 GDI flag values as they appear inside EMF records. ETO_* are text-output options
		/// tested by the text handlers, TA_* are text alignment bits, PS_* are pen style, cap, join
		/// and type bits, and the raster operation codes at the end pick how the blit records are
		/// handled.
		/// </summary>
		protected const int ETO_OPAQUE = 0x0002;
		protected const int ETO_CLIPPED = 0x0004;
		protected const int ETO_NO_RECT = 0x100;
		protected const int ETO_SMALL_CHARS = 0x200;
		protected const int ETO_PDY = 0x2000;
		protected const int ETO_GLYPH_INDEX = 0x0010;
		protected const int ETO_RTLREADING = 0x0080;
		protected const int ETO_NUMERICSLOCAL = 0x0400;
		protected const int ETO_NUMERICSLATIN = 0x0800;
		protected const int ETO_IGNORELANGUAGE = 0x1000;

		protected const int TRANSPARENT = 1;
		protected const int OPAQUE = 2;

		/// <summary>
		/// TA_LEFT and TA_TOP are both zero, so alignment is only ever tested by masking single
		/// bits, as EmfExtTextOut does with TA_UPDATECP.
		/// </summary>
		protected const int TA_LEFT = 0;
		protected const int TA_TOP = 0;
		protected const int TA_UPDATECP = 1;
		protected const int TA_RIGHT = 2;
		protected const int TA_CENTER = 6;
		protected const int TA_BOTTOM = 8;
		protected const int TA_BASELINE = 24;

		/// <summary>
		/// PS_STYLE_MASK takes the low nibble for the dash style, and PS_ENDCAP_MASK, PS_JOIN_MASK
		/// and PS_TYPE_MASK take the next nibbles; CreatePen splits a style word with these masks.
		/// </summary>
		protected const int PS_SOLID = 0x00000000;
		protected const int PS_DASH = 0x00000001;
		protected const int PS_DOT = 0x00000002;
		protected const int PS_DASHDOT = 0x00000003;
		protected const int PS_DASHDOTDOT = 0x00000004;
		protected const int PS_NULL = 0x00000005;
		protected const int PS_USERSTYLE = 0x00000007;
		protected const int PS_STYLE_MASK = 0x0000000F;

		protected const int BS_NULL = 1;

		/// <summary>
		/// The round cap and round join values are zero, so a style word with no cap or join bits
		/// yields round caps and joins in CreatePen.
		/// </summary>
		protected const int PS_ENDCAP_ROUND = 0x00000000;
		protected const int PS_ENDCAP_SQUARE = 0x00000100;
		protected const int PS_ENDCAP_FLAT = 0x00000200;
		protected const int PS_ENDCAP_MASK = 0x00000F00;
		protected const int PS_JOIN_ROUND = 0x00000000;
		protected const int PS_JOIN_BEVEL = 0x00001000;
		protected const int PS_JOIN_MITER = 0x00002000;
		protected const int PS_JOIN_MASK = 0x0000F000;
		protected const int PS_COSMETIC = 0x00000000;
		protected const int PS_GEOMETRIC = 0x00010000;
		protected const int PS_TYPE_MASK = 0x000F0000;

		/// <summary>
		/// A LOGFONT weight at or above this value makes MetaFont add the bold style; 600 and below
		/// stay regular.
		/// </summary>
		protected const int FW_BOLD = 700;

		/// <summary>
		/// Render switches the reference DC to GM_ADVANCED; text records also carry their own
		/// graphics mode, and that value picks the clipping rules in the text handlers.
		/// </summary>
		protected const int GM_COMPATIBLE = 1;
		protected const int GM_ADVANCED = 2;

		/// <summary>
		/// Only AD_CLOCKWISE is compared; any other value in a SetArcDirection record turns
		/// m_clockWiseArcs off.
		/// </summary>
		protected const int AD_COUNTERCLOCKWISE = 1;
		protected const int AD_CLOCKWISE = 2;

		/// <summary>
		/// SetPolyFillMode maps ALTERNATE to FillMode.Alternate and every other value to
		/// FillMode.Winding.
		/// </summary>
		protected const int ALTERNATE = 1;
		protected const int WINDING = 2;

		/// <summary>
		/// Raster operation codes; the blit records act only on PATCOPY, PATINVERT, SRCCOPY and
		/// SRCPAINT and draw nothing for the rest.
		/// </summary>
		protected const int SRCCOPY = 0x00CC0020;
		protected const int SRCPAINT = 0x00EE0086;
		protected const int SRCAND = 0x008800C6;
		protected const int SRCINVERT = 0x00660046;
		protected const int SRCERASE = 0x00440328;
		protected const int NOTSRCCOPY = 0x00330008;
		protected const int NOTSRCERASE = 0x001100A6;
		protected const int MERGECOPY = 0x00C000CA;
		protected const int MERGEPAINT = 0x00BB0226;
		protected const int PATCOPY = 0x00F00021;
		protected const int PATPAINT = 0x00FB0A09;
		protected const int PATINVERT = 0x005A0049;
		protected const int DSTINVERT = 0x00550009;
		protected const int BLACKNESS = 0x00000042;
		protected const int WHITENESS = 0x00FF0062;

		#endregion

		#region Private fields
		/// <summary>
		/// EMF object table from a record's handle index to the brush, pen or MetaFont it created.
		/// Stock objects are never stored here; an index with the high bit set is looked up through
		/// GetStockObject instead.
		/// </summary>
		Dictionary<int, object> _gdiHandles;
		/// <summary>
		/// Clip rectangles saved by EmfSaveDC and by the EMF+ image records, popped again on
		/// restore. The stack is created on first use, so readers check it for null before peeking.
		/// </summary>
		Stack<RectangleF> _clipStack;
		PointF _dpi;
		/// <summary>
		/// The metafile actually enumerated, which is either the input or a new EMF-only copy made
		/// by ConvertToEmf.
		/// </summary>
		Metafile _meta;
		/// <summary>
		/// Last matrix from an EMF SetWorldTransform record as six floats in XFORM order; it is
		/// also pushed and popped by SaveDC and RestoreDC.
		/// </summary>
		float[] _xform;
		Stack<float[]> _xformStack;
		EmfPlusRecordType _previousRecord;
		/// <summary>
		/// EMF+ object table from the one-byte object id to the deserialized brush, pen, path,
		/// region, image, font, string format, image attributes or custom line cap.
		/// </summary>
		Dictionary<int, object> _table;
		uint _plusSignature;
		bool _videoContext;
		bool _dualMode;
		/// <summary>
		/// EMF+ world matrix, applied first in ConvertPoint; null stands for identity.
		/// </summary>
		Matrix _transform;
		float _pageScale;
		/// <summary>
		/// Selects the scale that ConvertUnits uses to turn page units into device pixels; an EMF+
		/// header sets it to World.
		/// </summary>
		GraphicsUnit _pageUnit;
		/// <summary>
		/// Font chosen by EMF+ text records or by selecting a stock font; EmfPlusDrawString and
		/// EmfPlusDrawDriverString use it.
		/// </summary>
		Font _font;
		/// <summary>
		/// Matrices pushed by EMF+ Save and popped by Restore; an entry may be null for the
		/// identity state.
		/// </summary>
		Stack<Matrix> _transformStack;
		int _textContrast;
		PointF _renderingOrigin;
		PixelOffsetMode _pixelOffsetMode;
		TextRenderingHint _textRenderingHint;
		InterpolationMode _interpolationMode;
		CompositingMode _compositingMode;
		CompositingQuality _compositingQuality;
		SmoothingMode _smoothingMode;
		bool _antiAlias;

		/// <summary>
		/// When set, text drawn in advanced graphics mode is clipped to the current clip even if
		/// its record has no clip flag.
		/// </summary>
		protected bool m_clipAllStrings;
		/// <summary>
		/// Current clip built up by EMF and EMF+ clip records; an empty ClipRegion means no
		/// clipping at all.
		/// </summary>
		protected ClipRegion m_clipRegion;
		/// <summary>
		/// Reference DC supplied by a derived class; when it is null, Render and ConvertToEmf
		/// create a temporary one for the call.
		/// </summary>
		protected ReferenceDC m_refDC;

		/// <summary>
		/// Font chosen by the last EMF font select; the text handlers draw nothing while it is
		/// null.
		/// </summary>
		protected MetaFont m_metaFont;
		/// <summary>
		/// Current pen and brush; the EMF+ handlers swap them for the duration of one record and
		/// put them back afterwards.
		/// </summary>
		protected Pen m_pen;
		protected Brush m_brush;
		protected int m_textAlign;
		protected SolidBrush m_textBrush;
		protected SolidBrush m_bkBrush;
		/// <summary>
		/// Current point, moved by MoveToEx, LineTo and the "To" polyline and Bezier records, and
		/// used as the base of relative EMF+ points.
		/// </summary>
		protected PointF m_currPoint;
		protected int m_stretchBltMode;
		protected bool m_clockWiseArcs;

		/// <summary>
		/// Stock objects shared by every instance, built once by GetStockObject under
		/// _sysObjectsLock.
		/// </summary>
		private static Dictionary<int, object> _sysObjects;
		#endregion

		/// <summary>
		/// Gets or sets the horizontal scale factor of the output.
		/// </summary>
		protected abstract float XFactor { get; set; }

		/// <summary>
		/// Gets or sets the vertical scale factor of the output.
		/// </summary>
		protected abstract float YFactor { get; set; }

		#region Service functions
		/// <summary>
		/// Managed copy of the Win32 LOGFONT layout. MetaFont fills it field by field and hands it
		/// to Font.FromLogFont; sequential layout and a by-value face name of LF_FACESIZE
		/// characters let the marshaller build the native structure.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		internal class LOGFONT
		{
			internal int lfHeight = 0;
			internal int lfWidth = 0;
			internal int lfEscapement = 0;
			internal int lfOrientation = 0;
			internal int lfWeight = 0;
			internal byte lfItalic = 0;
			internal byte lfUnderline = 0;
			internal byte lfStrikeOut = 0;
			internal byte lfCharSet = 0;
			internal byte lfOutPrecision = 0;
			internal byte lfClipPrecision = 0;
			internal byte lfQuality = 0;
			internal byte lfPitchAndFamily = 0;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = LF_FACESIZE)]
			internal string lfFaceName;

			/// <summary>
			/// Face name length in characters; an EMF font record stores it as twice this many
			/// bytes of UTF-16.
			/// </summary>
			internal const int LF_FACESIZE = 32;
		}

		/// <summary>
		/// Represents a clipping region.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class ClipRegion
		{
			/// <summary>
			/// A null region stands for an unbounded clip. Because of that, most combining methods
			/// below take the operand as the new clip when nothing is set yet, and Transform,
			/// Translate and Reset do nothing on null.
			/// </summary>
			Region _region;

			/// <summary>
			/// Default constructor.
			/// </summary>
			public ClipRegion()
			{
				_region = null;
			}

			/// <summary>
			/// Set the region to a copy of another region.
			/// </summary>
			public void Replace(ClipRegion other)
			{
				// The source is copied through its region data, so later edits to either object do
				// not reach the other; a null or empty source clears the clip.
				if (other != null && !other.IsEmpty)
				{
					_region = new Region(other._region.GetRegionData());
				}
				else
				{
					_region = null;
				}
			}

			/// <summary>
			/// Replace the region with a rectangle.
			/// </summary>
			public void Replace(RectangleF rect)
			{			
				// An empty rectangle clears the clip instead of building a region that would hide
				// everything.
				if (rect != RectangleF.Empty)
				{
					_region = new Region(rect);
				}
				else
				{
					_region = null;
				}
			}

			/// <summary>
			/// Replace the region with a polygon.
			/// </summary>
			public void Replace(PointF[] points)
			{
				// Fewer than three points cannot enclose an area, so such input clears the clip;
				// otherwise the points become a filled path region.
				if (points != null && points.Length > 2)
				{
					_region = GetRegion(points);
				}
				else
				{
					_region = null;
				}
			}

			/// <summary>
			/// Replace the region with a path.
			/// </summary>
			public void Replace(GraphicsPath path)
			{
				if (path != null)
				{
					// The region covers the interior of the path as filled by GDI+.
					_region = new Region(path);
				}
				else
				{
					_region = null;
				}
			}

			/// <summary>
			/// Replace the region with the provided one.
			/// </summary>
			public void Replace(Region region)
			{
				if (region != null)
				{
					// Copied through GetRegionData so the caller keeps ownership of its own Region
					// and may dispose it.
					_region = new Region(region.GetRegionData());
				}
				else
				{
					_region = null;
				}
			}

			/// <summary>
			/// Intersects with the provided clip region.
			/// </summary>
			public void Intersect(ClipRegion other)
			{
				// With no clip yet the operand becomes the clip, since intersecting an unbounded
				// area with something leaves just that thing.
				if (_region != null)
				{
					_region.Intersect(other._region);
				}
				else
				{
					Replace(other);
				}
			}

			/// <summary>
			/// Intersects with the provided rectangle.
			/// </summary>
			public void Intersect(RectangleF rect)
			{
				if (_region != null)
				{
					_region.Intersect(rect);
				}
				else
				{
					Replace(rect);
				}
			}

			/// <summary>
			/// Intersects with the provided polygon.
			/// </summary>
			public void Intersect(PointF[] points)
			{
				if (_region != null)
				{
					// The polygon is turned into a path region by GetRegion before the
					// intersection.
					_region.Intersect(GetRegion(points));
				}
				else
				{
					Replace(points);
				}
			}

			/// <summary>
			/// Intersects with the provided path.
			/// </summary>
			public void Intersect(GraphicsPath path)
			{
				if (_region != null)
				{
					_region.Intersect(path);
				}
				else
				{
					Replace(path);
				}
			}

			/// <summary>
			/// Intersects with the provided region.
			/// </summary>
			public void Intersect(Region region)
			{
				if (_region != null)
				{
					_region.Intersect(region);
				}
				else
				{
					Replace(region);
				}
			}

			/// <summary>
			/// Combines with the provided clip region.
			/// </summary>
			public void Add(ClipRegion other)
			{
				// Add combines with Region.Complement, which keeps the part of the operand lying
				// outside the current region; with no clip yet the operand is taken as it is.
				if (_region != null)
				{
					_region.Complement(other._region);
				}
				else
				{
					Replace(other);
				}
			}

			/// <summary>
			/// Combines with the provided rectangle.
			/// </summary>
			public void Add(RectangleF rect)
			{
				if (_region != null)
				{
					_region.Complement(rect);
				}
				else
				{
					Replace(rect);
				}
			}

			/// <summary>
			/// Combines with the provided polygon.
			/// </summary>
			public void Add(PointF[] points)
			{
				if (_region != null)
				{
					_region.Complement(GetRegion(points));
				}
				else
				{
					Replace(points);
				}
			}

			/// <summary>
			/// Combines with the provided path.
			/// </summary>
			public void Add(GraphicsPath path)
			{
				if (_region != null)
				{
					_region.Complement(path);
				}
				else
				{
					Replace(path);
				}
			}

			/// <summary>
			/// Combines with the provided region.
			/// </summary>
			public void Add(Region region)
			{
				if (_region != null)
				{
					_region.Complement(region);
				}
				else
				{
					Replace(region);
				}
			}

			/// <summary>
			/// Removes the provided clip region.
			/// </summary>
			public void Exclude(ClipRegion other)
			{
				if (_region != null)
				{
					_region.Exclude(other._region);
				}
				else
				{
					Replace(other);
				}
			}

			/// <summary>
			/// Removes the provided rectangle.
			/// </summary>
			public void Exclude(RectangleF rect)
			{
				// new Region() covers the whole plane, so excluding a rectangle from no clip
				// leaves everything except that rectangle.
				if (_region == null)
				{
					_region = new Region();
				}
				_region.Exclude(rect);
			}

			/// <summary>
			/// Removes the provided polygon.
			/// </summary>
			public void Exclude(PointF[] points)
			{
				if (_region != null)
				{
					_region.Exclude(GetRegion(points));
				}
				else
				{
					Replace(points);
				}
			}

			/// <summary>
			/// Removes the provided path.
			/// </summary>
			public void Exclude(GraphicsPath path)
			{
				if (_region != null)
				{
					_region.Exclude(path);
				}
				else
				{
					Replace(path);
				}
			}

			/// <summary>
			/// Removes the provided region.
			/// </summary>
			public void Exclude(Region region)
			{
				if (_region != null)
				{
					_region.Exclude(region);
				}
				else
				{
					Replace(region);
				}
			}

			/// <summary>
			/// Joins the region with the provided one.
			/// </summary>
			public void Union(ClipRegion other)
			{
				// Union and Xor follow the same pattern: combine with an existing region, or take
				// the operand as the clip when none is set.
				if (_region != null)
				{
					_region.Union(other._region);
				}
				else
				{
					Replace(other);
				}
			}

			/// <summary>
			/// Joins the region with the provided rectangle.
			/// </summary>
			public void Union(RectangleF rect)
			{
				if (_region != null)
				{
					_region.Union(rect);
				}
				else
				{
					Replace(rect);
				}
			}

			/// <summary>
			/// Joins the region with the provided polygon.
			/// </summary>
			public void Union(PointF[] points)
			{
				if (_region != null)
				{
					_region.Union(GetRegion(points));
				}
				else
				{
					Replace(points);
				}
			}

			/// <summary>
			/// Joins the region with the provided path.
			/// </summary>
			public void Union(GraphicsPath path)
			{
				if (_region != null)
				{
					_region.Union(path);
				}
				else
				{
					Replace(path);
				}
			}

			/// <summary>
			/// Joins the region with the provided region.
			/// </summary>
			public void Union(Region region)
			{
				if (_region != null)
				{
					_region.Union(region);
				}
				else
				{
					Replace(region);
				}
			}

			/// <summary>
			/// Joins the region with the provided one "Xor" operation.
			/// </summary>
			public void Xor(ClipRegion other)
			{
				if (_region != null)
				{
					_region.Xor(other._region);
				}
				else
				{
					Replace(other);
				}
			}

			/// <summary>
			/// Joins the region with the provided rectangle with "Xor" operation.
			/// </summary>
			public void Xor(RectangleF rect)
			{
				if (_region != null)
				{
					_region.Xor(rect);
				}
				else
				{
					Replace(rect);
				}
			}

			/// <summary>
			/// Joins the region with the provided polygon with "Xor" operation.
			/// </summary>
			public void Xor(PointF[] points)
			{
				if (_region != null)
				{
					_region.Xor(GetRegion(points));
				}
				else
				{
					Replace(points);
				}
			}

			/// <summary>
			/// Joins the region with the provided path with "Xor" operation.
			/// </summary>
			public void Xor(GraphicsPath path)
			{
				if (_region != null)
				{
					_region.Xor(path);
				}
				else
				{
					Replace(path);
				}
			}

			/// <summary>
			/// Joins the region with the provided region with "Xor" operation.
			/// </summary>
			public void Xor(Region region)
			{
				if (_region != null)
				{
					_region.Xor(region);
				}
				else
				{
					Replace(region);
				}
			}

			/// <summary>
			/// Transforms the region by provided matrix.
			/// </summary>
			public void Transform(Matrix matrix)
			{
				// Transform and Translate only move an existing region; with no clip there is
				// nothing to move.
				if (_region != null)
				{
					_region.Transform(matrix);
				}
			}

			/// <summary>
			/// Offsets the region by the provided offsets.
			/// </summary>
			public void Translate(float dx, float dy)
			{
				if (_region != null)
				{
					_region.Translate(dx, dy);
				}
			}

			/// <summary>
			/// Makes the region empty.
			/// </summary>
			public void Reset()
			{
				// Disposing releases the GDI+ region handle; afterwards the object again means no
				// clip.
				if (_region != null)
				{
					_region.Dispose();
					_region = null;
				}
			}

			/// <summary>
			/// Gets a value that indicates whether the region is empty.
			/// </summary>
			public bool IsEmpty
			{
				get { return _region == null; }
			}

			/// <summary>
			/// Gets or sets the region as a rectangle.
			/// </summary>
			public RectangleF Rectangle
			{
				// GetRegionScans with an identity matrix splits the region into horizontal bands,
				// and only a region made of exactly one band is reported. Example: a 10 by 10
				// square gives one scan and is returned; an L shape gives two scans and yields
				// RectangleF.Empty, as does no clip.
				get
				{
					if (_region != null)
					{
						Matrix m = new Matrix();
						RectangleF[] rc = _region.GetRegionScans(m);
						if (rc.Length == 1)
						{
							return rc[0];
						}
					}
					return RectangleF.Empty;
				}
				set
				{
					// Setting RectangleF.Empty clears the clip, matching Replace(RectangleF).
					_region = (value != RectangleF.Empty) ? new Region(value) : null;
				}
			}

			/// <summary>
			/// Gets the region as an array of points.
			/// </summary>
			/// <returns>The region as an array of points.</returns>
			public PointF[] GetPoints()
			{
				// The region's scan rectangles are merged into one outline polygon by
				// GetRectPoints; with no clip an empty array comes back, which the text handlers
				// treat as no polygon.
				if (_region != null)
				{
					Matrix m = new Matrix();
					return GetRectPoints(_region.GetRegionScans(m));
				}
				return new PointF[0];
			}

			internal static bool IsRectangle(PointF[] pts)
			{
				RectangleF rc;
				return IsRectangle(pts, out rc);
			}

			/// <summary>
			/// Takes the first four points as the corners of a rectangle and compares the box
			/// spanned by diagonal 0 to 2 with the box spanned by diagonal 1 to 3; they match only
			/// for an axis-aligned rectangle. Example: (0,0),(10,0),(10,5),(0,5) gives (0,0,10,5)
			/// from both diagonals. A count not divisible by four fails at once, and rc holds the
			/// rectangle only on success.
			/// </summary>
			internal static bool IsRectangle(PointF[] pts, out RectangleF rc)
			{
				rc = RectangleF.Empty;
				if (pts.Length % 4 != 0)
					return false;
				RectangleF rc1 = new RectangleF(
					Math.Min(pts[0].X, pts[2].X),
					Math.Min(pts[0].Y, pts[2].Y),
					Math.Abs(pts[0].X - pts[2].X),
					Math.Abs(pts[0].Y - pts[2].Y)
					);
				RectangleF rc2 = new RectangleF(
					Math.Min(pts[1].X, pts[3].X),
					Math.Min(pts[1].Y, pts[3].Y),
					Math.Abs(pts[1].X - pts[3].X),
					Math.Abs(pts[1].Y - pts[3].Y)
					);
				if (rc1.IsEmpty || !rc1.Equals(rc2))
				{
					return false;
				}
				rc = rc1;
				return true;
			}

			/// <summary>
			/// Corners in clockwise screen order: top-left, top-right, bottom-right, bottom-left.
			/// </summary>
			internal static PointF[] GetRectPoints(RectangleF rc)
			{
				return new PointF[] { 
				new PointF(rc.Left, rc.Top),
				new PointF(rc.Right, rc.Top),
				new PointF(rc.Right, rc.Bottom),
				new PointF(rc.Left, rc.Bottom) };
			}

			/// <summary>
			/// Builds one outline polygon from scan rectangles. Bands starting in the upper half of
			/// the total height give their top corners and bands ending in the lower half give
			/// their bottom corners; then a greedy walk from the first point always moves to the
			/// nearest unused point. Example: one scan (0,0,10,10) has middle 5 and yields
			/// (0,0),(10,0),(10,10),(0,10), since a tie keeps the first point found.
			/// </summary>
			internal static PointF[] GetRectPoints(RectangleF[] rcs)
			{
				List<PointF> points = new List<PointF>();
				List<PointF> outList = new List<PointF>();

				float top = float.MaxValue;
				float bottom = float.MinValue;
				for (int i = 0; i < rcs.Length; i++)
				{
					RectangleF rc = rcs[i];
					top = Math.Min(top, rc.Top);
					bottom = Math.Max(bottom, rc.Bottom);
				}
				// A band that crosses the middle contributes both its top and its bottom corners.
				float middle = (top + bottom) / 2;

				for (int i = 0; i < rcs.Length; i++)
				{
					RectangleF rc = rcs[i];
					if (rc.Top <= middle)
					{
						points.Add(new PointF(rc.Left, rc.Top));
						points.Add(new PointF(rc.Right, rc.Top));
					}
					if (rc.Bottom > middle)
					{
						points.Add(new PointF(rc.Left, rc.Bottom));
						points.Add(new PointF(rc.Right, rc.Bottom));
					}
				}

				int nearestInd = 0;
				while (points.Count > 0)
				{
					PointF current = points[nearestInd];

					// Before a point is appended, the previous point is dropped while it lies on
					// the line through its neighbours within a cross-product tolerance of 1, so a
					// straight run of band edges becomes one edge. Example: (0,0),(0,5) followed
					// by (0,10) gives a cross product of 0, and (0,5) is removed.
					while (outList.Count > 1)
					{
						PointF prev2 = outList[outList.Count - 2];
						PointF prev1 = outList[outList.Count - 1];
						if (Math.Abs((prev1.X - prev2.X) * (current.Y - prev2.Y) - (current.X - prev2.X) *
							(prev1.Y - prev2.Y)) <= 1)
						{
							outList.RemoveAt(outList.Count - 1);
						}
						else
						{
							break;
						}
					}

					outList.Add(current);
					points.RemoveAt(nearestInd);

					// The nearest index refers to the list after the current point was removed;
					// the walk ends when the list is empty.
					double distance = double.MaxValue;
					for (int i = 0; i < points.Count; i++)
					{
						double length = Math.Sqrt(Math.Pow(current.X - points[i].X, 2) + Math.Pow(current.Y - points[i].Y, 2));
						if (length < distance)
						{
							distance = length;
							nearestInd = i;
						}
					}
				}
				return outList.ToArray();
			}

			/// <summary>
			/// Gets a rectangle that represents bounds of a closed polyline.
			/// </summary>
			/// <param name="pts">Polyline points.</param>
			/// <returns>A rectangle that represents polyline bounds.</returns>
			public static RectangleF GetBounds(PointF[] pts)
			{
				// Only a closed polyline with more than two points, whose first point equals its
				// last, has bounds; anything else returns RectangleF.Empty. Example:
				// (0,0),(4,0),(4,3),(0,0) gives (0,0,4,3).
				if (pts.Length <= 2 || !pts[0].Equals(pts[pts.Length - 1]))
				{
					return RectangleF.Empty;
				}
				float minX, minY, maxX, maxY;
				minX = minY = float.MaxValue;
				maxX = maxY = float.MinValue;
				for (int i = 0; i < pts.Length; i++)
				{
					if (minX > pts[i].X)
						minX = pts[i].X;
					if (maxX < pts[i].X)
						maxX = pts[i].X;
					if (minY > pts[i].Y)
						minY = pts[i].Y;
					if (maxY < pts[i].Y)
						maxY = pts[i].Y;
				}
				return new RectangleF(minX, minY, maxX - minX, maxY - minY);
			}

			/// <summary>
			/// Determines whether the point is inside a polyline.
			/// </summary>
			/// <param name="pts">Polyline points.</param>
			/// <param name="pt">Specified point.</param>
			/// <returns>True if the point is inside the polyline, false otherwise.</returns>
			public static bool IsInside(PointF[] pts, PointF pt)
			{
				// Even-odd ray casting. Each edge from pts[n] to pts[i] that straddles the point's
				// Y and crosses the horizontal line left of the point flips the result; n trails
				// i, so the first edge joins the last point to the first. Example: square
				// (0,0),(10,0),(10,10),(0,10) and point (5,5): the edges at X=10 and X=0 both
				// straddle Y=5, only the one at X=0 is left of 5, so the result is true.
				bool inside = false;
				for (int i = 0, n = pts.Length - 1; i < pts.Length; i++)
				{
					if ((pts[i].Y < pt.Y && pts[n].Y >= pt.Y) ||
						(pts[n].Y < pt.Y && pts[i].Y >= pt.Y))
					{
						if ((pts[i].X + (pt.Y - pts[i].Y) /
							(pts[n].Y - pts[i].Y) * (pts[n].X - pts[i].X)) < pt.X)
						{
							inside = !inside;
						}
					}
					n = i;
				}
				return inside;
			}

			/// <summary>
			/// Determines whether one polyline is inside another.
			/// </summary>
			/// <param name="pts1">Polyline points.</param>
			/// <param name="pts2">Specified point.</param>
			public static bool IsInside(PointF[] pts1, PointF[] pts2)
			{
				// Every point of pts2 must pass the point test against pts1; the edges of pts2 are
				// not tested, and an empty pts2 returns true.
				for (int i = 0; i < pts2.Length; i++)
				{
					if (!IsInside(pts1, pts2[i]))
					{
						return false;
					}
				}
				return true;
			}

			/// <summary>
			/// AddLines joins the points in order, and the region fills the path as if it were
			/// closed.
			/// </summary>
			private static Region GetRegion(PointF[] points)
			{
				GraphicsPath path = new GraphicsPath();
				path.AddLines(points);
				return new Region(path);
			}
		}

		/// <summary>
		/// Represents Win32 GDI font.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class MetaFont
		{
			/// <summary>
			/// _angle holds the escapement in whole degrees, and _widthCoeff holds the ratio of
			/// character width to height, which stays 1 when the LOGFONT leaves the width at zero.
			/// </summary>
			Font _font;
			float _angle;
			float _widthCoeff = 1f;

			/// <summary>
			/// Creates a new instance of the <see cref="MetaFont"/> class.
			/// </summary>
			/// <param name="mf">The <see cref="MetafileConverterBase"/> parent.</param>
			/// <param name="font">The <see cref="Font"/> class to be represented as an GDI object.</param>
			internal MetaFont(MetafileConverterBase mf, Font font)
			{
				// Wraps an existing font unchanged, with angle 0 and width coefficient 1;
				// EmfPlusDrawDriverString uses it when no EMF font was selected.
				_font = font;
			}

			/// <summary>
			/// Reads a LOGFONT from an EMF font record in field order: five 32-bit values, eight
			/// single bytes, then 64 bytes of face name. It builds a GDI+ font whose size passes
			/// through the parent's coordinate chain, so it must run during Render, while the
			/// reference DC is set.
			/// </summary>
			internal MetaFont(MetafileConverterBase mf, BinaryReader br)
			{
				LOGFONT lf = new LOGFONT();

				lf.lfHeight = br.ReadInt32();
				lf.lfWidth = br.ReadInt32();
				lf.lfEscapement = br.ReadInt32();
				lf.lfOrientation = br.ReadInt32();
				lf.lfWeight = br.ReadInt32();
				lf.lfItalic = br.ReadByte();
				lf.lfUnderline = br.ReadByte();
				lf.lfStrikeOut = br.ReadByte();
				lf.lfCharSet = br.ReadByte();
				lf.lfOutPrecision = br.ReadByte();
				lf.lfClipPrecision = br.ReadByte();
				lf.lfQuality = br.ReadByte();
				lf.lfPitchAndFamily = br.ReadByte();
				// The face name is LF_FACESIZE UTF-16 characters, twice that many bytes, and is
				// cut at the first NUL further down.
				byte[] buf = br.ReadBytes(2 * LOGFONT.LF_FACESIZE);
				lf.lfFaceName = Encoding.Unicode.GetString(buf, 0, buf.Length);

				// A weight at or above FW_BOLD counts as bold, and nonzero italic, underline and
				// strike-out bytes add those styles.
				FontStyle fs = FontStyle.Regular;
				if (lf.lfWeight >= FW_BOLD)
					fs |= FontStyle.Bold;
				if (lf.lfItalic != 0)
					fs |= FontStyle.Italic;
				if (lf.lfUnderline != 0)
					fs |= FontStyle.Underline;
				if (lf.lfStrikeOut != 0)
					fs |= FontStyle.Strikeout;

				int ind = lf.lfFaceName.IndexOf('\0');
				if (ind > -1)
				{
					lf.lfFaceName = lf.lfFaceName.Substring(0, ind);
				}

				try
				{
					// FromLogFont reads the height in the reference DC's logical units, so f.Size
					// already reflects the record's mapping; ConvertSize then carries it on to
					// output points.
					using (Font f = Font.FromLogFont(lf, mf._hdcXform))
					{
						// A face named System is replaced by the real face name cached from the
						// first System font built. The cache is static, so reads and writes happen
						// under a lock.
						if (lf.lfFaceName == "System")
						{
							lock (_systemFaceNameLock)
							{
								if (_systemFaceName != null)
								{
									lf.lfFaceName = _systemFaceName;
								}
							}
						}

						float size;
						size = mf.ConvertSize(f.Size);
						// For character set 161, when GDI+ matched a different face than
						// requested, the size is taken from the absolute LOGFONT height instead of
						// from the matched font.
						if ((lf.lfCharSet == 161) && (!f.Name.Equals(lf.lfFaceName)))
						{
							size = mf.ConvertSize(Math.Abs(lf.lfHeight));
						}

						char[] trimChars = new char[] { '\0', ' ' };
						// The new font keeps the unit, GDI character set and vertical flag of the
						// matched font, and trailing NULs and spaces are trimmed from the name.
						_font = new Font(
							lf.lfFaceName.TrimEnd(trimChars),
							size,
							fs,
							f.Unit,
							f.GdiCharSet,
							f.GdiVerticalFont);

						// The name can still be System here only when nothing was cached yet, so
						// the first resolved face becomes the cached one.
						if (lf.lfFaceName == "System" && _font != null)
						{
							lock (_systemFaceNameLock)
							{
								_systemFaceName = _font.Name;
							}
						}
					}
				}
				catch
				{
				}

				// Any exception above leaves _font null and ends up here. The font is then built
				// from the face name and the absolute LOGFONT height, with a floor of 0.5 to keep
				// the size positive; for example, a height that converts to 0.3 becomes 0.5.
				if (_font == null)
				{
					float size = mf.ConvertSize(Math.Abs(lf.lfHeight));
					if (size <= 0.5)
						size = 0.5f;
					_font = new Font(lf.lfFaceName, size, fs);
				}
				// If converting (0,100) gives a smaller Y than converting the origin, the Y axis
				// points up in the output, so the escapement sign is flipped to keep the text
				// turning the same way on screen.
				if (lf.lfEscapement != 0)
				{
					PointF p = mf.ConvertPoint(PointF.Empty);
					if (mf.ConvertPoint(new PointF(0, 100)).Y < p.Y)
					{
						lf.lfEscapement = -lf.lfEscapement;
					}
				}
				// Width over height; for example, width 6 and height 12 give 0.5. A zero in either
				// keeps 1.
				_widthCoeff = 1;
				if (lf.lfWidth != 0 && lf.lfHeight != 0)
				{
					_widthCoeff = (float)lf.lfWidth / (float)lf.lfHeight;
				}
				// Escapement is stored in tenths of a degree; integer division drops the fraction,
				// so 455 becomes 45.
				_angle = lf.lfEscapement / 10;
			}

			/// <summary>
			/// Gets <see cref="Font"/> wrapped by the <see cref="MetaFont"/> object.
			/// </summary>
			public Font Font
			{
				get { return _font; }
			}

			/// <summary>
			/// Gets font angle.
			/// </summary>
			public float FontAngle
			{
				get { return _angle; }
			}

			/// <summary>
			/// Gets string width coefficient.
			/// </summary>
			public float WidthCoeff
			{
				get { return _widthCoeff; }
			}

			/// <summary>
			/// Provide implicit conversion into the <see cref="Font"/> class.
			/// </summary>
			/// <param name="mf">The <see cref="MetaFont"/> instance that should be converted into the <b>Font</b>.</param>
			public static implicit operator Font(MetaFont mf)
			{
				// Lets a MetaFont be passed where a Font is expected; the angle and width
				// coefficient do not carry over.
				return mf.Font;
			}

			/// <summary>
			/// Shared by all MetaFont instances to resolve the System face, guarded by
			/// _systemFaceNameLock.
			/// </summary>
			static string _systemFaceName = null;
			static object _systemFaceNameLock = new object();
		}
		#endregion

		public enum Side : byte
		{
			Out = 0x00,
			In = 0x01,
			Container = 0x02,
			Xor = 0x03,
		}

		/// <summary>
		/// Guards the one-time build of _sysObjects in GetStockObject.
		/// </summary>
		static object _sysObjectsLock = new object();

		#region Construction
		/// <summary>
		/// Sets the starting EMF+ rendering state: no clip, pixel page unit and scale 1.
		/// Per-playback state such as the object tables, pen, brush and text colors is reset by
		/// Render instead.
		/// </summary>
		protected MetafileConverterBase()
		{
			m_clipAllStrings = false;
			m_clipRegion = new ClipRegion();

			_textContrast = 1000;
			_renderingOrigin = new Point(0,0);
			_pixelOffsetMode = PixelOffsetMode.None;
			_textRenderingHint = TextRenderingHint.SystemDefault;
			_interpolationMode = InterpolationMode.Default;
			_compositingMode = CompositingMode.SourceCopy;
			_compositingQuality = CompositingQuality.Default;
			_smoothingMode = SmoothingMode.Default;
			_pageUnit = GraphicsUnit.Pixel;
			_pageScale = 1;
		}

		void IDisposable.Dispose()
		{
		}
		#endregion

		#region Rendering
		/// <summary>
		/// Renders metafile.
		/// </summary>
		/// <param name="meta">Metafile to reder.</param>
		/// <remarks>
		///	The Render method converts an input metafile to an enhanced one and then 
		///	enumerates it to call an appropiate virtual method for every metafile command.
		///	The virtual method will draw requested data using a specific technology.
		/// </remarks>
		public void Render(Metafile meta)
		{
			// Passing true plays EMF+ records when the metafile contains them.
			Render(meta, true);
		}

		/// <summary>
		/// Renders metafile.
		/// </summary>
		/// <param name="meta">Metafile to reder.</param>
		/// <param name="parseEmfPlus">
		///	Indicates whether an EmfPlus section of the metafile should be played.
		///	If the parameters if false, the metafile is converted into an EMF one.
		/// </param>
		/// <remarks>
		///	The Render method converts an input metafile to an enhanced one and then 
		///	enumerates it to call an appropiate virtual method for every metafile command.
		///	The virtual method will draw requested data using a specific technology.
		/// </remarks>
		public void Render(Metafile meta, bool parseEmfPlus)
		{
			// A reference DC from the derived class is reused; otherwise a temporary one is
			// created just for this call and disposed after playback.
			if (m_refDC != null)
			{
				Render(meta, m_refDC, parseEmfPlus);
				return;
			}
			using (ReferenceDC refDC = new ReferenceDC(false))
			{
				Render(meta, refDC, parseEmfPlus);
			}
		}

		
		void Render(Metafile meta, ReferenceDC refDC, bool parseEmfPlus)
		{
			// Locking on the type object lets only one playback run at a time in the process,
			// whichever instance starts it.
			lock (typeof(MetafileConverterBase))
			{
				// Per-playback state is rebuilt: empty object tables, black text on a transparent
				// background, a transparent pen and brush, and clockwise arcs.
				_gdiHandles = new Dictionary<int, object>();
				m_textBrush = Brushes.Black as SolidBrush;
				m_bkBrush = Brushes.Transparent as SolidBrush;
				m_clockWiseArcs = true;
				_transformStack = new Stack<Matrix>();
				_table = new Dictionary<int, object>();
				m_brush = Brushes.Transparent as SolidBrush;
				m_pen = Pens.Transparent;
				
				//Get metafile resolution
				_dpi = PointF.Empty;
				try
				{
					// Reading the resolution can throw for an unusable metafile, and the error is
					// rethrown with a message. A reported resolution of 0 becomes 96 dpi, so the
					// later divisions by _dpi never divide by zero.
					_dpi = new PointF(meta.HorizontalResolution, meta.VerticalResolution);
				}
				catch(Exception exc)
				{
					throw new ApplicationException("Cannot get metafile resolution: " + exc.Message);
				}
				if (_dpi.X == 0)
					_dpi.X = 96;
				if (_dpi.Y == 0)
					_dpi.Y = 96;

				//Convert to EMF if needed
				_meta = ConvertToEmf(meta, parseEmfPlus);
				// _hdcXform must be set before enumeration, because ConvertPoint, MetaFont and the
				// mapping records all work on this DC. GM_ADVANCED makes SetWorldTransform take
				// effect on it.
				_hdcXform = refDC.Hdc;
				SetGraphicsMode(_hdcXform, GM_ADVANCED);

				// The 1x1 bitmap only supplies a Graphics for EnumerateMetafile. The callback
				// never plays records onto it, so nothing is drawn there.
				using (Bitmap bmp = new Bitmap(1, 1))
				using (Graphics g = Graphics.FromImage(bmp))
				{
					g.EnumerateMetafile(_meta, PointF.Empty,
						new Graphics.EnumerateMetafileProc(MetafileCallback));
				}
				// After playback the handle is cleared and the EMF handle table and EMF+ object
				// table are emptied, so no object leaks into the next Render.
				_hdcXform = IntPtr.Zero;
				_gdiHandles.Clear();
				_table.Clear();
			}
		}

		Metafile ConvertToEmf(Metafile meta)
		{
			return ConvertToEmf(meta, true);
		}

		Metafile ConvertToEmf(Metafile meta, bool parseEmfPlus)
		{
			// EMF is returned as it is, and EMF+ only or dual files pass through only when EMF+
			// records are to be parsed. Anything else, such as a WMF or an EMF+ file with
			// parseEmfPlus false, is redrawn into a new EMF-only metafile.
			MetafileType mt = meta.GetMetafileHeader().Type;
			if (mt == MetafileType.Emf)
			{
				return meta;
			}
			if (parseEmfPlus)
			{
				if (mt == MetafileType.EmfPlusOnly || mt == MetafileType.EmfPlusDual)
				{
					return meta;
				}
			}
			if (m_refDC != null)
			{
				return ConvertToEmf(meta, m_refDC);
			}
			using (ReferenceDC refDC = new ReferenceDC(false))
			{
				return ConvertToEmf(meta, refDC);
			}
		}

		Metafile ConvertToEmf(Metafile meta, ReferenceDC refDC)
		{
			if (meta.GetMetafileHeader().Type != MetafileType.Emf)
			{
				// The new metafile is framed in points from the source's size and resolution, and
				// the source is then drawn into it at its own size, which makes GDI+ emit plain
				// EMF records.
				SizeF szf = GetImageSizeInPoints(meta);
				RectangleF rc = new RectangleF(PointF.Empty, szf);
				Metafile newMeta = new Metafile(refDC.Hdc, rc, MetafileFrameUnit.Point, EmfType.EmfOnly);
				using (Graphics g = Graphics.FromImage(newMeta))
				{
					rc = new RectangleF(PointF.Empty, (SizeF)meta.Size);
					g.DrawImage(meta, rc);
				}
				meta = newMeta;
			}
			return meta;
		}

		/// <summary>
		/// Single-rectangle view of m_clipRegion: it reads Empty when the clip is not exactly one
		/// rectangle, and writing replaces the whole clip.
		/// </summary>
		protected RectangleF m_clipRect
		{
			get { return m_clipRegion.Rectangle; }
			set { m_clipRegion.Replace(value); }
		}

		public void SetKnownFont(Font font)
		{
		}

		public void SetPageUnit(GraphicsUnit unit)
		{
			_pageUnit = unit;
		}

		/// <summary>
		/// Pixels to points at 72 points per inch, using 96 dpi when the image reports 0 and
		/// rounding to four decimals. Example: 960 pixels at 96 dpi give 720 points.
		/// </summary>
		internal static SizeF GetImageSizeInPoints(Image img)
		{
			float dpiX = img.HorizontalResolution;
			float dpiY = img.VerticalResolution;
			if (dpiX == 0)
				dpiX = 96;
			if (dpiY == 0)
				dpiY = 96;
			float width = (float)Math.Round((float)img.Width * 72 / (float)dpiX, 4);
			float height = (float)Math.Round((float)img.Height * 72 / (float)dpiY, 4);
			return new SizeF(width, height);
		}

		/// <summary>
		/// Called with every record before the standard handling. The return value is ignored, so
		/// an override can read the record but cannot stop the default processing; br is null for a
		/// record without data.
		/// </summary>
		protected virtual bool CustomCallback(
			BinaryReader br, EmfPlusRecordType recordType, int flags)
		{
			return false;
		}

		/// <summary>
		/// Call this method to declare the current point in the record context as the specified point, to make this the logical starting point.
		/// </summary>
		protected virtual void EmfMoveTo(PointF pt){}

		/// <summary>
		/// Call this function to append a polyline (the records are listed in the order in which they appear in the abstract syntax).
		/// </summary>
		protected abstract void EmfPolygon(PointF[] points, bool close);

		/// <summary>
		/// Call this function to append polygons (the records are listed in the order in which they appear in the abstract syntax).
		/// </summary>
		protected abstract void EmfPolyPolygon(PointF[][] points, bool close);

		/// <summary>
		/// Output operations each converter implements; every coordinate they receive is already in
		/// output points scaled by XFactor and YFactor.
		/// </summary>
		protected abstract void EmfSetFillMode(FillMode mode);
		protected abstract void EmfPathCommand(EmfPlusRecordType recordType);

		protected abstract void EmfGdiComment(RectangleF rc, string comment);
		/// <summary>
		/// pt is the text reference point, rc the text bounds, rcl the clip or opaque rectangle
		/// chosen by the caller, fOptions the ETO flags after adjustment, lpdx the per-character
		/// advances or null, and pscl a clip polygon or null.
		/// </summary>
		protected abstract void EmfExtTextOut(PointF pt, RectangleF rc, RectangleF rcl, string text, int fOptions, int[] lpdx, PointF[] pscl);
		/// <summary>
		/// data points at the raw record, and the offset and size pairs locate the bitmap header
		/// and pixel bits inside it as the record stores them.
		/// </summary>
		protected abstract void EmfStretchDIBBits(BinaryReader br, IntPtr data, RectangleF rcImage, RectangleF rcClip, int dwRop, int offBmiSrc, int cbBmiSrc, int offBitsSrc, int cbBitsSrc);
		protected abstract void EmfFillRectangle(RectangleF rc);
		protected abstract void EmfDrawLine(PointF pt1, PointF pt2);
		protected abstract void EmfDrawRectangle(RectangleF rc);
		protected abstract void EmfDrawEllipse(RectangleF rc);
		protected abstract void EmfDrawRoundRectangle(RectangleF rc, SizeF corner);

		/// <summary>
		/// One overload takes start and sweep angles from EMF+ records; the other takes the radial
		/// start and end points from EMF records.
		/// </summary>
		protected abstract void EmfPieArc(RectangleF rc, float startAngle, float sweepAngle, bool pie, bool fill);
		protected abstract void EmfPieArc(RectangleF rc, PointF ptlStart, PointF ptlEnd, bool pie, bool fill);

		protected abstract void EmfPolyBezier(PointF[] points);
		protected abstract void EmfPath(GraphicsPath path, bool close);

		protected abstract void EmfDrawImage(RectangleF rc, Image img, GraphicsUnit unit);
		protected abstract void EmfDrawString(string text, Font font, Brush brush, RectangleF rc, StringFormat sf, float widthCoeff);

		/// <summary>
		/// These calls act on the reference DC, so GDI itself tracks the mapping mode, window,
		/// viewport and world transform set by EMF records; ConvertPoint reads the combined result
		/// back through LPtoDP.
		/// </summary>
		[DllImport("GDI32.DLL")]
		static extern IntPtr SaveDC(IntPtr hdc);
		[DllImport("GDI32.DLL")]
		static extern IntPtr RestoreDC(IntPtr hdc, int nSavedDC);
		[DllImport("GDI32.DLL")]
		static extern int GetTextAlign(IntPtr hdc);
		[DllImport("GDI32.DLL")]
		static extern int GetTextColor(IntPtr hdc);
		[DllImport("GDI32.DLL")]
		static extern int GetBkColor(IntPtr hdc);

		[DllImport("GDI32.DLL")]
		static extern int SetTextAlign(IntPtr hdc, int ta);
		[DllImport("GDI32.DLL")]
		static extern int SetTextColor(IntPtr hdc, int color);
		[DllImport("GDI32.DLL")]
		static extern int SetBkColor(IntPtr hdc, int color);
		[DllImport("GDI32.DLL")]
		static extern IntPtr SetWorldTransform(IntPtr hdc, float[] xform);
		[DllImport("GDI32.DLL")]
		static extern IntPtr ModifyWorldTransform(IntPtr hdc, float[] xform, int iMode);
		[DllImport("GDI32.DLL")]
		static extern IntPtr SetGraphicsMode(IntPtr hdc, int iMode);
		[DllImport("GDI32.DLL")]
		static extern int GetGraphicsMode(IntPtr hdc);
		[DllImport("GDI32.DLL")]
		static extern IntPtr ScaleViewportExtEx(IntPtr hdc, int nXnum, int nXdenom, int nYnum, int nYdenom, IntPtr lpZero);
		[DllImport("GDI32.DLL")]
		static extern IntPtr ScaleWindowExtEx(IntPtr hdc, int nXnum, int nXdenom, int nYnum, int nYdenom, IntPtr lpZero);
		[DllImport("GDI32.DLL")]
		static extern IntPtr SetViewportExtEx(IntPtr hdc, int nX, int nY, IntPtr lpZero);
		[DllImport("GDI32.DLL")]
		static extern IntPtr SetWindowExtEx(IntPtr hdc, int nX, int nY, IntPtr lpZero);
		[DllImport("GDI32.DLL")]
		static extern IntPtr SetViewportOrgEx(IntPtr hdc, int nX, int nY, IntPtr lpZero);
		[DllImport("GDI32.DLL")]
		static extern IntPtr SetWindowOrgEx(IntPtr hdc, int nX, int nY, IntPtr lpZero);
		[DllImport("GDI32.DLL")]
		static extern IntPtr SetMapMode(IntPtr hdc, int nMapMode);
		[DllImport("GDI32.DLL")]
		static extern IntPtr LPtoDP(IntPtr hdc, ref Point lpPoint, int nCount);

		/// <summary>
		/// A GDI comment is passed on only when its data is at least 20 bytes and starts with the
		/// expected signature; then a rectangle, a character count and that many UTF-16 characters
		/// follow.
		/// </summary>
		void EmfGdiComment(BinaryReader br)
		{
			int cbData = br.ReadInt32();
			if (cbData < 20)
				return;
			uint signature = br.ReadUInt32();
			if (signature != 0x88880001)
				return;
			RectangleF rc = ReadRectangle(br);
			int sz = br.ReadInt32();
			byte[] buf = br.ReadBytes(2 * sz);
			string comment = Encoding.Unicode.GetString(buf);
			EmfGdiComment(rc, comment);
		}

		/// <summary>
		/// Small text-out layout: reference point, character count, options, graphics mode and two
		/// scales, then an optional rectangle, then the characters.
		/// </summary>
		void EmfSmallTextOut(BinaryReader br)
		{
			PointF pt = ReadPoint(br);
			int len = br.ReadInt32();
			int fOptions = br.ReadInt32();
			int iGraphicsMode = br.ReadInt32();
			float exScale = br.ReadSingle();
			float eyScale = br.ReadSingle();
			// emptyText is true when ETO_NO_RECT is clear, which is when a rectangle is stored;
			// unicode is true when ETO_SMALL_CHARS is clear, which is when the characters are
			// 16-bit.
			bool emptyText = (fOptions & ETO_NO_RECT) != ETO_NO_RECT;
			bool unicode = (fOptions & ETO_SMALL_CHARS) != ETO_SMALL_CHARS;
			RectangleF rc = RectangleF.Empty;
			if (emptyText)
			{
				rc = ReadRectangle(br);
				// A stored rectangle is treated as bounds rather than as a clip, so the clip flag
				// is cleared and the clip is decided below.
				fOptions &= ~ETO_CLIPPED;
			}
			// ETO_OPAQUE fills the rectangle with the background color by swapping m_bkBrush in as
			// the current brush for one fill and then restoring the old brush.
			if ((fOptions & ETO_OPAQUE) != 0)
			{
				Brush b = m_brush;
				m_brush = m_bkBrush;
				EmfFillRectangle(rc);
				m_brush = b;
			}
			// A record with no characters still gets its opaque fill but draws no text.
			if (len == 0)
			{
				return;
			}
			PointF[] points = null;
			bool emptyOutput = rc.IsEmpty;
			// Without a clip flag, a clip is chosen from the current state. In advanced mode with
			// m_clipAllStrings set, the rectangle is cut to the clip rectangle, or the clip
			// polygon is used when the clip is not a single rectangle.
			if ((fOptions & ETO_CLIPPED) != ETO_CLIPPED)
			{
				if (m_clipAllStrings && iGraphicsMode == GM_ADVANCED)
				{
					if (m_clipRect != RectangleF.Empty)
					{
						rc = emptyOutput ? m_clipRect : RectangleF.Intersect(rc, m_clipRect);
						fOptions |= ETO_CLIPPED;
					}
					if (rc.IsEmpty && m_clipRegion != null && !m_clipRegion.IsEmpty)
					{
						points = m_clipRegion.GetPoints();
						fOptions |= ETO_CLIPPED;
					}
				}
				else if (iGraphicsMode == GM_COMPATIBLE &&
					fOptions == 0 && emptyOutput)
				{
					// In compatible mode, with no options and no rectangle, the clip rectangle is
					// used, or else the clip polygon; when the polygon comes back empty, the
					// rectangle saved by the last SaveDC is used instead.
					if (!m_clipRect.IsEmpty)
					{
						rc = m_clipRect;
						fOptions |= ETO_CLIPPED;
					}
					else if (m_clipRegion != null && !m_clipRegion.IsEmpty)
					{
						points = m_clipRegion.GetPoints();
						fOptions |= ETO_CLIPPED;
						if (points.Length == 0 && _clipStack != null && _clipStack.Count > 0)
						{
							points = null;
							rc = _clipStack.Peek();
						}
					}
				}
				else if (iGraphicsMode == GM_COMPATIBLE &&
					emptyOutput && pt.IsEmpty && !m_currPoint.IsEmpty)
				{
					// In compatible mode, a record placed at the origin with no rectangle is drawn
					// at the current point.
					pt = m_currPoint;
				}
			}
			// When no clip was found, the clip flag is cleared so the output does no clipping.
			if (rc.IsEmpty && points == null)
			{
				fOptions &= ~ETO_CLIPPED;
			}
			string str = string.Empty;
			if (unicode)
			{
				byte[] buf = br.ReadBytes(2 * len);
				str = Encoding.Unicode.GetString(buf);
			}
			else
			{
				byte[] buf = br.ReadBytes(len);
				// Single-byte text is decoded with the system default code page.
				str = Encoding.Default.GetString(buf);
			}
			// Whitespace-only text, or no selected EMF font, ends the record without output.
			if (str.Trim().Length == 0 || m_metaFont == null)
			{
				return;
			}
			EmfExtTextOut(pt, RectangleF.Empty, rc, str, fOptions, null, points);
		}

		
		/// <summary>
		/// Writes an extended text-output record to a buffer. 
		/// The character string drawn by this function is opaqued or clipped by using the background color or the application specified 
		/// opaqued rectangle, respectively.
		/// </summary>
		void EmfExtTextOut(BinaryReader br, bool unicode)
		{
			// EMR_EXTTEXTOUT layout: device bounds, graphics mode and two scales, then the EMRTEXT
			// part with reference point, character count, string offset, options, rectangle and
			// advances offset.
			RectangleF rcBounds = ReadDeviceRect(br);
			int iGraphicsMode = br.ReadInt32();
			/* float exScale =*/ br.ReadSingle();
			/* float eyScale =*/ br.ReadSingle();
			/* EmrText.emrtext */ PointF ptlReference = ReadPoint(br);
			int nChars = br.ReadInt32();
			int offString = br.ReadInt32();
			int fOptions = br.ReadInt32();
			RectangleF rcl = ReadRectangle(br);
			int offDx = br.ReadInt32();
			// With TA_UPDATECP alignment the text starts at the current point, and the stored
			// reference point is ignored.
			if ((m_textAlign & TA_UPDATECP) == TA_UPDATECP)
			{
				ptlReference = m_currPoint;
			}
			int[] lpDx = null;
			// Offsets count from the start of the record, including its 8-byte type and size
			// header, which the data buffer does not hold; that is why 8 is subtracted. Advances
			// are read only when all nChars values fit. Example: offDx 80 with 5 characters reads
			// 20 bytes from position 72, so it needs a buffer of at least 92 bytes.
			if (offDx > 8 && offDx - 8 + 4 * nChars <= br.BaseStream.Length)
			{
				lpDx = new int[nChars];
				br.BaseStream.Position = offDx - 8;
				for (int i = 0; i < nChars; i++)
				{
					lpDx[i] = br.ReadInt32();
				}
			}

			if ((fOptions & ETO_OPAQUE) != 0)
			{
				Brush b = m_brush;
				m_brush = m_bkBrush;
				EmfFillRectangle(rcl);
				m_brush = b;
			}
			if (nChars == 0)
			{
				return;
			}
			PointF[] points = null;
			bool emptyOutput = rcl.IsEmpty;
			// Without a clip flag in advanced mode with m_clipAllStrings, a record with no options
			// is clipped to its device bounds, and the clip rectangle then narrows that.
			if ((fOptions & ETO_CLIPPED) != ETO_CLIPPED)
			{
				if (m_clipAllStrings && iGraphicsMode == GM_ADVANCED)
				{
					if (fOptions == 0)
					{
						rcl = rcBounds;
						fOptions |= ETO_CLIPPED;
					}
					if (m_clipRect != RectangleF.Empty)
					{
						rcl = emptyOutput ? m_clipRect : RectangleF.Intersect(rcl, m_clipRect);
						// When the narrowed rectangle starts within 1 point of the bounds' corner,
						// its left and top are pulled back to the smaller of the two so the text
						// edge is not trimmed. Example: bounds at (10,20) and clip
						// (10.5,20.4,100,30) give (10,20,100.5,30.4).
						if (Math.Abs(rcBounds.X - rcl.X) < 1 && Math.Abs(rcBounds.Y - rcl.Y) < 1)
						{
							float left = Math.Min(rcBounds.X, rcl.X);
							float top = Math.Min(rcBounds.Y, rcl.Y);
							rcl = new RectangleF(left, top, rcl.Width + rcl.X - left, rcl.Height + rcl.Y - top);
						}
						fOptions |= ETO_CLIPPED;
					}
					if (rcl.IsEmpty && m_clipRegion != null && !m_clipRegion.IsEmpty)
					{
						points = m_clipRegion.GetPoints();
						fOptions |= ETO_CLIPPED;
					}
				}
				else if (iGraphicsMode == GM_COMPATIBLE && (fOptions == 0 || fOptions == ETO_IGNORELANGUAGE) && emptyOutput)
				{
					// In compatible mode, for records with no options (or only ETO_IGNORELANGUAGE)
					// and no rectangle, the clip rectangle is taken when the record has no bounds.
					// It is also taken when clip and bounds overlap with matching corners or
					// matching sizes within 1 point.
					if (!m_clipRect.IsEmpty)
					{
						if (rcBounds.IsEmpty)
						{
							rcl = m_clipRect;
							fOptions |= ETO_CLIPPED;
						}
						else
						{
							if (!m_clipRect.IsEmpty)
							{
								// Bounds thinner than 0.2 points in either direction end the
								// record with nothing drawn.
								if (rcBounds.Width < 0.2 || rcBounds.Height < 0.2)
									return;
							}
							RectangleF rc = RectangleF.Intersect(m_clipRect, rcBounds);
							if (!rc.IsEmpty && ((Math.Abs(rc.X - rcBounds.X) < 1 && Math.Abs(rc.Y - rcBounds.Y) < 1)
								|| (Math.Abs(rc.Width - rcBounds.Width) < 1 && Math.Abs(rc.Height - rcBounds.Height) < 1)))
							{
								rcl = m_clipRect;
								fOptions |= ETO_CLIPPED;
							}
						}
					}
					else if (m_clipRegion != null && !m_clipRegion.IsEmpty)
					{
						// With a clip that is not one rectangle, the clip polygon is used. When
						// that comes back empty, the rectangle saved by the last SaveDC is used,
						// then the record bounds; the text is dropped when neither is available.
						points = m_clipRegion.GetPoints();
						fOptions |= ETO_CLIPPED;
						if (points.Length == 0)
						{
							if (_clipStack != null && _clipStack.Count > 0)
							{
								points = null;
								rcl = _clipStack.Peek();
								if (rcl.IsEmpty)
								{
									if (rcBounds.IsEmpty)
									{
										return;
									}
									rcl = rcBounds;
								}
							}
							else
							{
								return;
							}
						}
					}
				}
			}
			else
			{
				// With an explicit clip flag, a clip rectangle lying inside the record bounds is
				// widened to the whole bounds.
				if (rcBounds.Contains(rcl))
				{
					rcl = rcBounds;
				}
				else if (!rcBounds.IsEmpty && rcl.IsEmpty)
				{
					rcl = RectangleF.Intersect(rcl, rcBounds);
				}
			}
			if (rcl.IsEmpty && points == null)
			{
				fOptions &= ~ETO_CLIPPED;
			}
			// The string is read from its own offset, also counted from the record start, since
			// reading the advances may have moved the stream.
			br.BaseStream.Position = offString - 8;
			string str = string.Empty;
			if (unicode)
			{
				byte[] buf = br.ReadBytes(2 * nChars);
				str = Encoding.Unicode.GetString(buf);
			}
			else
			{
				byte[] buf = br.ReadBytes(nChars);
				str = Encoding.Default.GetString(buf);
			}
			if (str.Trim().Length == 0 || m_metaFont == null)
			{
				return;
			}
			EmfExtTextOut(ptlReference, rcBounds, rcl, str, fOptions, lpDx, points);
		}

		/// <summary>
		/// Records an elliptical arc.
		/// </summary>
		void EmfPieArc(BinaryReader br, bool pie, bool fill)
		{
			// Bounding box, then the radial start and end points, as stored in Pie, Chord and Arc
			// records; the pie and fill flags pick the shape.
			RectangleF rc = ReadRectangle(br);
			PointF pt1 = ReadPoint(br);
			PointF pt2 = ReadPoint(br);
			EmfPieArc(rc, pt1, pt2, pie, fill);
		}

		/// <summary>
		/// Call this function to append a polyline.
		/// </summary>
		void EmfPolygon(BinaryReader br, bool shortPoints, bool close, bool useCurrent)
		{
			/*RectangleF rcBounds =*/ ReadRectangle(br);
			// The record's bounds are skipped. useCurrent makes room for the current point as the
			// first vertex, so the line continues from where the last drawing ended. Example: a
			// PolylineTo with 3 points yields 4 points and moves the current point to the last
			// stored point.
			int count = br.ReadInt32();
			if (useCurrent)
				++count;
			PointF[] points = new PointF[count];

			int ind = 0;
			if (useCurrent)
			{
				points[ind++] = m_currPoint;
			}
			for (int i = ind; i < count; i++)
			{
				// 16-bit records store each point as two shorts, the others as two 32-bit values;
				// both pass through ConvertPoint.
				points[i] = shortPoints ? ReadPointShort(br) : ReadPoint(br);
			}
			EmfPolygon(points, close);
			if (useCurrent)
			{
				m_currPoint = points[count - 1];
			}
		}

		/// <summary>
		/// Call this function to append polygons.
		/// </summary>
		void EmfPolyPolygon(BinaryReader br, bool shortPoints, bool close)
		{
			/*RectangleF rcBounds =*/ ReadRectangle(br);			
			// Layout: bounds, polygon count, total point count (skipped), one point count per
			// polygon, then all points in order. The arrays are sized from the counts first so the
			// points can be read straight into them.
			int numPoly = br.ReadInt32();
			/*int count =*/ br.ReadInt32();
			PointF[][] points = new PointF[numPoly][];

			for (int i = 0; i < numPoly; i++)
			{
				int npts = br.ReadInt32();
				points[i] = new PointF[npts];
			}
			for (int i = 0; i < numPoly; i++)
			{
				for (int j = 0; j < points[i].Length; j++)
				{
					points[i][j] = shortPoints ? ReadPointShort(br) : ReadPoint(br);
				}
			}
			EmfPolyPolygon(points, close);
		}

		/// <summary>
		/// Call this function to append a polyline of Bezier curves.
		/// </summary>
		void EmfPolyBezier(BinaryReader br, bool shortPoints, bool useCurrent)
		{
			/*RectangleF rcBounds =*/ ReadRectangle(br);
			// As with polylines, the "To" variants start from the current point and leave it at
			// the last control point.
			int count = br.ReadInt32();
			if (useCurrent)
				++count;
			PointF[] points = new PointF[count];

			int ind = 0;
			if (useCurrent)
			{
				points[ind++] = m_currPoint;
			}
			for (int i = ind; i < points.Length; i++)
			{
				points[i] = shortPoints ? ReadPointShort(br) : ReadPoint(br);
			}
			EmfPolyBezier(points);
			if (useCurrent)
			{
				m_currPoint = points[points.Length - 1];
			}
		}
		/// <summary>
		/// Fills a region by using the specified brush.
		/// </summary>
		void EmfFillRgn(BinaryReader br)
		{
			/*RectangleF rcBounds =*/ ReadDeviceRect(br);			
			/*int rgnDataSize =*/ br.ReadInt32();
			// An index with the high bit set is a stock object; any other index must exist in
			// _gdiHandles, or the lookup throws KeyNotFoundException.
			int ihBrush = br.ReadInt32();
			object o = (ihBrush & 0x80000000) == 0 ?
				_gdiHandles[ihBrush] : GetStockObject(ihBrush);
			/*int regionSize =*/ br.ReadInt32();
			/*int itemSize =*/ br.ReadInt32();
			int count = br.ReadInt32();
			Brush b = (Brush)o;
			// Only solid brushes fill anything. The brush is made current just for these fills and
			// the previous one restored. Each item is read as a type word followed by a rectangle
			// with 16-bit corners (type 8) or 32-bit corners (type 16), and other types read
			// nothing more.
			if (b != null && b is SolidBrush)
			{
				Brush oldBr = m_brush;
				m_brush = b;
				for (int j = 0; j < count; j++)
				{
					int oType = br.ReadInt32();
					RectangleF rc;
					switch(oType)
					{
						case 0x00000008:
							rc = ReadRectShort(br);
							EmfFillRectangle(rc);
							break;
						case 0x00000010:
							rc = ReadRectangle(br);
							EmfFillRectangle(rc);
							break;
					}
				}
				m_brush = oldBr;
			}
		}
		
		/// <summary>
		/// Device bounds are inclusive pixels, so one is added to the right and bottom before
		/// scaling from pixels at _dpi to points. Example at 96 dpi with factors 1: left 0 and
		/// right 95 give 0 to 72 points. This path skips ConvertPoint and all its transforms.
		/// </summary>
		public RectangleF ReadDeviceRect(BinaryReader br)
		{
			float left = br.ReadInt32() * 72 / _dpi.X * XFactor;
			float top = br.ReadInt32() * 72 / _dpi.Y * YFactor;
			float right = (br.ReadInt32() +1) * 72 / _dpi.X * XFactor;
			float bottom = (br.ReadInt32() + 1) * 72 / _dpi.Y * YFactor;
			return new RectangleF(left, top, right - left, bottom - top);
		}

		/// <summary>
		/// EMF+ rectangles are stored as float position and size; the size is measured against the
		/// converted origin, so translations cancel out of it.
		/// </summary>
		public RectangleF ReadRectangleF(BinaryReader br)
		{
			PointF pt = ReadPointF(br);
			SizeF sz = ReadSizeF(br);
			return new RectangleF(pt.X, pt.Y, sz.Width, sz.Height);
		}
		
		public RectangleF ReadRectangleS(BinaryReader br)
		{
			PointF pt = ReadPointShort(br);
			SizeF sz = ReadSizeShort(br);
			return new RectangleF(pt.X, pt.Y, sz.Width, sz.Height);
		}

		/// <summary>
		/// EMF+ float coordinates go through the full ConvertPoint chain, starting with the EMF+
		/// world matrix.
		/// </summary>
		public PointF ReadPointF(BinaryReader br)
		{
			PointF pt = PointF.Empty;
			pt.X = br.ReadSingle();
			pt.Y = br.ReadSingle();
			return ConvertPoint(pt);
		}

		/// <summary>
		/// Size is the distance between converted (w,h) and the converted origin. Example: with
		/// only a translation of (5,5), (3,4) converts to (8,9) and the origin to (5,5), giving 3
		/// by 4.
		/// </summary>
		public SizeF ReadSizeF(BinaryReader br)
		{
			PointF p0 = ConvertPoint(PointF.Empty);
			PointF pt = ReadPointF(br);
			return new SizeF(pt.X - p0.X, pt.Y - p0.Y);
		}

		/// <summary>
		/// Corners are converted first and then turned into location and size, so a mapping that
		/// flips an axis gives a negative size.
		/// </summary>
		public RectangleF ReadRectShort(BinaryReader br)
		{
			PointF p1 = ReadPointShort(br);
			PointF p2 = ReadPointShort(br);
			return new RectangleF(p1.X, p1.Y, p2.X - p1.X, p2.Y - p1.Y);
		}

		/// <summary>
		/// Reads a RECTL as top-left and bottom-right corners; as above, a flipped axis gives a
		/// negative width or height.
		/// </summary>
		public RectangleF ReadRectangle(BinaryReader br)
		{
			PointF p1 = ReadPoint(br);
			PointF p2 = ReadPoint(br);
			return new RectangleF(p1.X, p1.Y, p2.X - p1.X, p2.Y - p1.Y);
		}

		/// <summary>
		/// Integer coordinates reach ConvertPoint through the implicit Point to PointF conversion.
		/// </summary>
		public PointF ReadPoint(BinaryReader br)
		{
			Point pt = Point.Empty;
			pt.X = br.ReadInt32();
			pt.Y = br.ReadInt32();
			return ConvertPoint(pt);
		}

		public PointF ReadPointShort(BinaryReader br)
		{
			Point pt = Point.Empty;
			pt.X = br.ReadInt16();
			pt.Y = br.ReadInt16();
			return ConvertPoint(pt);
		}
		
		/// <summary>
		/// Two signed bytes, used as relative offsets by EMF+ records, converted like a point; no
		/// origin is subtracted, so the result includes any translation in the chain.
		/// </summary>
		public SizeF ReadSizeByte(BinaryReader br)
		{
			Point pt = Point.Empty;
			pt.X = br.ReadSByte();
			pt.Y = br.ReadSByte();
			PointF pf = ConvertPoint(pt);
			return new SizeF(pf.X, pf.Y);
		}

		public SizeF ReadSizeShort(BinaryReader br)
		{
			PointF p0 = ConvertPoint(PointF.Empty);
			PointF pt = ReadPointShort(br);
			return new SizeF(pt.X - p0.X, pt.Y - p0.Y);
		}

		public SizeF ReadSize(BinaryReader br)
		{
			PointF p0 = ConvertPoint(PointF.Empty);
			PointF pt = ReadPoint(br);
			return new SizeF(pt.X - p0.X, pt.Y - p0.Y);
		}
		
		/// <summary>
		/// A point count followed by that many float points.
		/// </summary>
		public PointF[] ReadPath(BinaryReader br)
		{
			List<PointF> pts = new List<PointF>();
			int count = br.ReadInt32();
			for (int j = 0; j < count; j++)
			{
				pts.Add(ReadPointF(br));
			}
			return pts.ToArray();
		}
		
		/// <summary>
		/// LOGBRUSH: style, color, hatch. BS_NULL gives a transparent brush, and every other style,
		/// hatched ones included, becomes a solid brush of the stored color.
		/// </summary>
		Brush ReadBrush(BinaryReader br)
		{
			int brushStyle = br.ReadInt32();
			int color = br.ReadInt32();
			int hatch = br.ReadInt32();
			return new SolidBrush(brushStyle == BS_NULL ? Color.Transparent : ColorTranslator.FromWin32(color));
		}

		/// <summary>
		/// LOGPEN: style, width stored as a POINT of which only X is used, and color. Only the dash
		/// style bits are passed on, so caps and joins get the round defaults.
		/// </summary>
		Pen ReadPen(BinaryReader br)
		{
			int penStyle = br.ReadInt32();
			SizeF szWidth = ReadSize(br);
			int color = br.ReadInt32();
			return CreatePen(color, szWidth.Width, penStyle & PS_STYLE_MASK, new float[] {});
		}

		/// <summary>
		/// EXTLOGPEN: the bitmap offsets and sizes are skipped, then style, width, brush style,
		/// color, hatch and the user dash entries. The width and each dash entry pass through
		/// ConvertSize.
		/// </summary>
		protected Pen ReadExtPen(BinaryReader br)
		{
			/*int offBmi =*/ br.ReadInt32();
			/*int cbBmi =*/ br.ReadInt32();
			/*int offBits =*/ br.ReadInt32();
			/*int cbBits =*/ br.ReadInt32();
			
			int style = br.ReadInt32();
			int width = br.ReadInt32();
			/*int brushStyle =*/ br.ReadInt32();
			int color = br.ReadInt32();
			/*int hatch =*/ br.ReadInt32();

			int ndata = br.ReadInt32();
			float[] pattern = new float[ndata];
			for (int i = 0; i < ndata; i++)
			{
				pattern[i] = ConvertSize(br.ReadInt32());
			}
			return CreatePen(color, ConvertSize(width), style, pattern);
		}

		protected Pen CreatePen(int color, float width, int style, float[] pattern)
		{
			// PS_NULL gives a transparent pen of the requested width; ColorTranslator.FromWin32
			// reads the COLORREF.
			Pen newPen = new Pen((style & PS_STYLE_MASK) == PS_NULL ? Color.Transparent :
				ColorTranslator.FromWin32(color), width);
			int type = style & PS_STYLE_MASK;
			switch (type)
			{
				case PS_DASH:
					newPen.DashStyle = DashStyle.Dash;
					break;
				case PS_DOT:
					newPen.DashStyle = DashStyle.Dot;
					break;
				case PS_DASHDOT:
					newPen.DashStyle = DashStyle.DashDot;
					break;
				case PS_DASHDOTDOT:
					newPen.DashStyle = DashStyle.DashDotDot;
					break;
				case PS_USERSTYLE:
                    // GDI+ rejects zero-length dash entries, so each zero is replaced by a tiny
                    // positive length that draws as a gap of almost nothing.
                    for (var j = 0; j < pattern.Length; j++)
					{
						if (pattern[j] == 0)
						{
							pattern[j] = 1e-08f;
						}
					}
					newPen.DashStyle = DashStyle.Custom;
					newPen.DashPattern = pattern;
					break;
			}
			// Caps use the bits above the dash style; a style with none of them gets round caps
			// and round dash caps.
			type = style & PS_ENDCAP_MASK;
			switch (type)
			{
				case PS_ENDCAP_ROUND:
					newPen.StartCap = newPen.EndCap = LineCap.Round;
					newPen.DashCap = DashCap.Round;
					break;
				case PS_ENDCAP_SQUARE:
					newPen.StartCap = newPen.EndCap = LineCap.Square;
					newPen.DashCap = DashCap.Flat;
					break;
				case PS_ENDCAP_FLAT:
					newPen.StartCap = newPen.EndCap = LineCap.Flat;
					newPen.DashCap = DashCap.Flat;
					break;
			}
			// The join bits work the same way, with zero meaning a round join.
			type = style & PS_JOIN_MASK;
			switch (type)
			{
				case PS_JOIN_ROUND:
					newPen.LineJoin = LineJoin.Round;
					break;
				case PS_JOIN_BEVEL:
					newPen.LineJoin = LineJoin.Bevel;
					break;
				case PS_JOIN_MITER:
					newPen.LineJoin = LineJoin.Miter;
					break;
			}
			return newPen;
		}
		
		/// <summary>
		/// Builds a MetaFont from the record's LOGFONT; it must run during Render, since the size
		/// depends on the reference DC.
		/// </summary>
		protected MetaFont ReadFont(BinaryReader br)
		{
			return new MetaFont(this, br);
		}

		/// <summary>
		/// Six floats in XFORM order: eM11, eM12, eM21, eM22, eDx, eDy.
		/// </summary>
		protected float[] ReadTransform(BinaryReader br)
		{
			float[] rg = new float[6];
			for (int i = 0; i < rg.Length; i++)
			{
				rg[i] = br.ReadSingle();
			}
			return rg;
		}

		/// <summary>
		/// The table is built once under the lock and shared by every instance; indexes 10 to 17
		/// map to a 12-point monospace or sans-serif font. The high bit marks a stock index and is
		/// stripped before the lookup; index 9 has no entry and throws. A handle without the high
		/// bit returns null.
		/// </summary>
		object GetStockObject(int handle)
		{
			lock (_sysObjectsLock)
			{
				if (_sysObjects == null)
				{
					Font f1 = new Font(FontFamily.GenericMonospace, 12);
					Font f2 = new Font(FontFamily.GenericSansSerif, 12);

					_sysObjects = new Dictionary<int, object>();
					_sysObjects.Add(0, Brushes.White);
					_sysObjects.Add(1, Brushes.LightGray);
					_sysObjects.Add(2, Brushes.Gray);
					_sysObjects.Add(3, Brushes.DarkGray);
					_sysObjects.Add(4, Brushes.Black);
					_sysObjects.Add(5, Brushes.Transparent);
					_sysObjects.Add(6, Pens.White);
					_sysObjects.Add(7, Pens.Black);
					_sysObjects.Add(8, Pens.Transparent);
					_sysObjects.Add(10, f1);
					_sysObjects.Add(11, f1);
					_sysObjects.Add(12, f2);
					_sysObjects.Add(13, f2);
					_sysObjects.Add(14, f2);
					_sysObjects.Add(15, f2);
					_sysObjects.Add(16, f1);
					_sysObjects.Add(17, f2);
					_sysObjects.Add(18, Brushes.White);
					_sysObjects.Add(19, Pens.White);
				}
			}
			if ((handle & 0x80000000) != 0)
			{
				handle = handle & 0x7FFFFFFF;
				return _sysObjects[handle];
			}
			else
			{
				return null;
			}
		}
		#endregion

		/// <summary>
		/// Handle of the reference DC during Render, and IntPtr.Zero at any other time.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IntPtr HdcXform 
		{
			get { return _hdcXform; }
		}

		IntPtr _hdcXform;

		/// <summary>
		/// SaveDC first writes the tracked text alignment and colors into the reference DC, so GDI
		/// saves them along with the mapping; the clip rectangle and world transform array go on
		/// this class's own stacks. RestoreDC passes the record's index to GDI, reads alignment and
		/// colors back and pops both stacks, clearing the state when a stack is empty. The class
		/// stacks always pop one level, whatever index the record holds.
		/// </summary>
		protected virtual void EmfPlusSaveRestoreDC(EmfPlusRecordType recordType, BinaryReader br)
		{
			IntPtr hdc = _hdcXform;
			if (recordType == EmfPlusRecordType.EmfSaveDC)
			{
				SetTextAlign(hdc, m_textAlign);
				SetTextColor(hdc, ColorTranslator.ToWin32(m_textBrush.Color));
				SetBkColor(hdc, ColorTranslator.ToWin32(m_bkBrush.Color));
				SaveDC(hdc);
				if (_clipStack == null)
					_clipStack = new Stack<RectangleF>();
				_clipStack.Push(m_clipRect);
				if (_xformStack == null)
				{
					_xformStack = new Stack<float[]>();
				}
				_xformStack.Push(_xform);
			}
			else if (recordType == EmfPlusRecordType.EmfRestoreDC)
			{
                RestoreDC(hdc, br.ReadInt32());
				m_textAlign = GetTextAlign(hdc);
				m_textBrush = new SolidBrush(ColorTranslator.FromWin32(GetTextColor(hdc)));
				m_bkBrush = new SolidBrush(ColorTranslator.FromWin32(GetBkColor(hdc)));
				if (_clipStack != null && _clipStack.Count > 0)
				{
					m_clipRect = _clipStack.Pop();
				}
				else
				{
					m_clipRect = RectangleF.Empty;
				}
				if (_xformStack != null && _xformStack.Count > 0)
				{
					_xform = _xformStack.Pop();
				}
				else
				{
					_xform = null;
				}
			}
		}

		/// <summary>
		/// EMF world transform records are applied to the reference DC, so LPtoDP in ConvertPoint
		/// includes them; only the Set form is also kept in _xform. The Modify form reads its
		/// combine mode after the matrix.
		/// </summary>
		void EmfPlusWorldTransform(EmfPlusRecordType recordType, BinaryReader br)
		{
			IntPtr hdc = _hdcXform;
			float[] xform = ReadTransform(br);
			switch (recordType)
			{
				case EmfPlusRecordType.EmfSetWorldTransform:
					SetWorldTransform(hdc, xform);
					_xform = xform;
					break;
				case EmfPlusRecordType.EmfModifyWorldTransform:
                    ModifyWorldTransform(hdc, xform, br.ReadInt32());
					break;
			}
		}
		
		/// <summary>
		/// Window and viewport extents and origins go to the reference DC unchanged. The Scale
		/// forms read four values and pass them in record order as x numerator, x denominator, y
		/// numerator, y denominator.
		/// </summary>
		void EmfPlusSetWindowViewPort(EmfPlusRecordType recordType, BinaryReader br)
		{
			IntPtr hdc = _hdcXform;
			switch (recordType)
			{
				case EmfPlusRecordType.EmfSetWindowExtEx:
				case EmfPlusRecordType.EmfSetViewportExtEx:
				case EmfPlusRecordType.EmfScaleViewportExtEx:
				case EmfPlusRecordType.EmfScaleWindowExtEx:
					int x1 = br.ReadInt32();
					int y1 = br.ReadInt32();
					int x2 = 0;
					int y2 = 0;
					if (recordType == EmfPlusRecordType.EmfScaleViewportExtEx ||
						recordType == EmfPlusRecordType.EmfScaleWindowExtEx)
					{
						x2 = br.ReadInt32();
						y2 = br.ReadInt32();
					}
					if (recordType == EmfPlusRecordType.EmfSetViewportExtEx)
					{
						SetViewportExtEx(hdc, x1, y1, IntPtr.Zero);
					}
					else if (recordType == EmfPlusRecordType.EmfSetWindowExtEx)
					{
						SetWindowExtEx(hdc, x1, y1, IntPtr.Zero);
					}
					else if (recordType == EmfPlusRecordType.EmfScaleViewportExtEx)
					{
						ScaleViewportExtEx(hdc, x1, y1, x2, y2, IntPtr.Zero);
					}
					else
					{
						ScaleWindowExtEx(hdc, x1, y1, x2, y2, IntPtr.Zero);
					}
					break;
				case EmfPlusRecordType.EmfSetWindowOrgEx:
				case EmfPlusRecordType.EmfSetViewportOrgEx:
					int x = br.ReadInt32();
					int y = br.ReadInt32();
					if (recordType == EmfPlusRecordType.EmfSetViewportOrgEx)
					{
						SetViewportOrgEx(hdc, x, y, IntPtr.Zero);
					}
					else
					{
						SetWindowOrgEx(hdc, x, y, IntPtr.Zero);
					}
					break;
			}
		}
		
		/// <summary>
		/// The map mode goes to the reference DC, which then scales every later point in LPtoDP.
		/// </summary>
		void EmfSetMapMode(BinaryReader br)
		{
			IntPtr hdc = _hdcXform;
			SetMapMode(hdc, br.ReadInt32());
		}
		#region dump utils
		/// <summary>
		/// Turns a record coordinate into output points through a fixed chain: EMF+ world matrix,
		/// page unit to device pixels at _dpi, rounding to whole pixels, LPtoDP on the reference DC
		/// (mapping mode, window, viewport and world transform), then pixels to points times
		/// XFactor and YFactor. Example: EMF+ Inch unit at 96 dpi, with no transforms and factors
		/// 1, turns 1.5 into 144 pixels and then 108 points.
		/// </summary>
		public PointF ConvertPoint(PointF ptf)
		{
			if (_transform != null)
			{
				PointF[] pts = { ptf };
				_transform.TransformPoints(pts);
				ptf = pts[0];
			}
			ptf.X = ConvertUnits(ptf.X, _dpi.X);
			ptf.Y = ConvertUnits(ptf.Y, _dpi.Y);
			// Rounding happens before LPtoDP because that call takes integer points, so sub-pixel
			// detail is lost at this step.
			Point pt = Point.Round(ptf);
			LPtoDP(_hdcXform, ref pt, 1);
			ptf.X = pt.X;
			ptf.Y = pt.Y;
			if (_xform != null && GetGraphicsMode(_hdcXform) != GM_ADVANCED)
			{
				ptf.X = (ptf.X * _xform[0] + ptf.X * _xform[1] + _xform[4]);
				ptf.Y = (ptf.X * _xform[2] + ptf.Y * _xform[3] + _xform[5]);
			}
			ptf.X = ptf.X * 72 / _dpi.X * XFactor;
			ptf.Y = ptf.Y * 72 / _dpi.Y * YFactor;
			return ptf;
		}

		/// <summary>
		/// The size is the absolute distance between converted (w,h) and the converted origin, so
		/// translations cancel and a flipped axis does not give a negative size.
		/// </summary>
		public SizeF ConvertSize(SizeF szf)
		{
			PointF p0 = ConvertPoint(PointF.Empty);
			PointF p1 = ConvertPoint(new PointF(szf.Width, szf.Height));
			return new SizeF(Math.Abs(p1.X - p0.X), Math.Abs(p1.Y - p0.Y));
		}

		/// <summary>
		/// A scalar size is measured along Y by converting (size,size); font heights, pen widths
		/// and dash lengths use it. Example: at 96 dpi with pixel page unit, identity mapping and
		/// factors 1, 96 becomes 72.
		/// </summary>
		public float ConvertSize(float size)
		{
			PointF p = ConvertPoint(PointF.Empty);
			return (float)Math.Abs(ConvertPoint(new PointF(size, size)).Y - p.Y);
		}

		/// <summary>
		/// Multiplies by dpi over the unit's count per inch: 75 for Display, 300 for Document, 1
		/// for Inch, 25.4 for Millimeter, 72 for Point and 96 for World; Pixel and anything else
		/// pass through. Example: 25.4 millimeters at 96 dpi give 96 pixels.
		/// </summary>
		private float ConvertUnits(float value, float dpi)
		{
			switch (_pageUnit)
			{
				case GraphicsUnit.Display:
					return (value * dpi) / 75F;
				case GraphicsUnit.Document:
					return (value * dpi) / 300F;
				case GraphicsUnit.Inch:
					return value * dpi;
				case GraphicsUnit.Millimeter:
					return (value * dpi) / 25.4F;
				case GraphicsUnit.Point:
					return (value * dpi) / 72F;
				case GraphicsUnit.World:
					return (value * dpi) / 96F;
				default:
					return value;
			}
		}
		#endregion

		#region EMF+ Processing
		/// <summary>
		/// GDI+ calls this for every record. The data is copied from unmanaged memory into a
		/// managed buffer read by a BinaryReader, so every handler reads from position 0 of the
		/// data, which excludes the record header. Returning true continues the enumeration.
		/// </summary>
		bool MetafileCallback(EmfPlusRecordType recordType, int flags,
			int dataSize, IntPtr data, PlayRecordCallback callbackData)
		{
			BinaryReader br = null;
			byte[] buf = null;
			if (data != IntPtr.Zero)
			{
				buf = new byte[dataSize];
				Marshal.Copy(data, buf, 0, dataSize);
				MemoryStream ms = new MemoryStream(buf);
				br = new BinaryReader(ms);
			}
			// Derived classes see every record first, including those handled below.
			CustomCallback(br, recordType, flags);
			int ihBrush, ihPen;
			RectangleF rc;
			object o;
			PointF pt1;
			SizeF sz;
			FillMode mode;
			switch (recordType)
			{
				case EmfPlusRecordType.Comment:
					EmfPlusComment(br);
					break;
				case EmfPlusRecordType.Clear:
					// Clear only stores its color as the background brush; nothing is painted.
					m_bkBrush = new SolidBrush(ReadColorPlus(br));
					break;
				case EmfPlusRecordType.DrawArc:
					EmfPlusDrawArc(flags, br);
					break;
				case EmfPlusRecordType.DrawBeziers:
					EmfPlusDrawBeziers(flags, br);
					break;
				case EmfPlusRecordType.DrawClosedCurve:
					EmfPlusDrawClosedCurve(flags, br);
					break;
				case EmfPlusRecordType.DrawCurve:
					EmfPlusDrawCurve(flags, br);
					break;
				case EmfPlusRecordType.DrawDriverString:
					EmfPlusDrawDriverString(flags, br);
					break;
				case EmfPlusRecordType.DrawEllipse:
					EmfPlusDrawEllipse(flags, br);
					break;
				case EmfPlusRecordType.DrawImage:
					EmfPlusDrawImage(flags, br);
					break;
				case EmfPlusRecordType.DrawImagePoints:
					EmfPlusDrawImagePoints(flags, br);
					break;
				case EmfPlusRecordType.DrawLines:
					EmfPlusDrawLines(flags, br);
					break;
				case EmfPlusRecordType.DrawPath:
					EmfPlusDrawPath(flags, br);
					break;
				case EmfPlusRecordType.DrawPie:
					EmfPlusDrawPie(flags, br);
					break;
				case EmfPlusRecordType.DrawRects:
					EmfPlusDrawRects(flags, br);
					break;
				case EmfPlusRecordType.DrawString:
					EmfPlusDrawString(flags, br);
					break;
				case EmfPlusRecordType.FillClosedCurve:
					EmfPlusFillClosedCurve(flags, br);
					break;
				case EmfPlusRecordType.FillEllipse:
					EmfPlusFillEllipse(flags, br);
					break;
				case EmfPlusRecordType.FillPath:
					EmfPlusFillPath(flags, br);
					break;
				case EmfPlusRecordType.FillPie:
					EmfPlusFillPie(flags, br);
					break;
				case EmfPlusRecordType.FillPolygon:
					EmfPlusFillPolygon(flags, br);
					break;
				case EmfPlusRecordType.FillRects:
					EmfPlusFillRects(flags, br);
					break;
				case EmfPlusRecordType.FillRegion:
					EmfPlusFillRegion(flags, br);
					break;
				case EmfPlusRecordType.GetDC:
					EmfPlusGetDC();
					break;
				case EmfPlusRecordType.Header:
					EmfPlusHeader(flags, br);
					break;
				case EmfPlusRecordType.MultiplyWorldTransform:
					EmfPlusMultiplyWorldTransform(flags, br);
					break;
				case EmfPlusRecordType.Object:
					EmfPlusObject(flags, br);
					break;
				case EmfPlusRecordType.OffsetClip:
					EmfPlusOffsetClip(br);
					break;
				case EmfPlusRecordType.ResetClip:
					EmfPlusResetClip();
					break;
				case EmfPlusRecordType.ResetWorldTransform:
					EmfPlusResetWorldTransform();
					break;
				case EmfPlusRecordType.Restore:
					EmfPlusRestore(br);
					break;
				case EmfPlusRecordType.RotateWorldTransform:
					EmfPlusRotateWorldTransform(flags, br);
					break;
				case EmfPlusRecordType.Save:
					EmfPlusSave(flags, br);
					break;
				case EmfPlusRecordType.ScaleWorldTransform:
					EmfPlusScaleWorldTransform(flags, br);
					break;
				case EmfPlusRecordType.SetAntiAliasMode:
					EmfPlusSetAntiAliasMode(flags);
					break;
				case EmfPlusRecordType.SetClipPath:
					EmfPlusSetClipPath(flags);
					break;
				case EmfPlusRecordType.SetClipRect:
					EmfPlusSetClipRect(flags, br);
					break;
				case EmfPlusRecordType.SetClipRegion:
					EmfPlusSetClipRegion(flags);
					break;
				case EmfPlusRecordType.SetCompositingMode:
					EmfPlusSetCompositingMode(flags);
					break;
				case EmfPlusRecordType.SetCompositingQuality:
					EmfPlusSetCompositingQuality(flags);
					break;
				case EmfPlusRecordType.SetInterpolationMode:
					EmfPlusSetInterpolationMode(flags);
					break;
				case EmfPlusRecordType.SetPageTransform:
					EmfPlusSetPageTransform(flags, br);
					break;
				case EmfPlusRecordType.SetPixelOffsetMode:
					EmfPlusSetPixelOffsetMode(flags);
					break;
				case EmfPlusRecordType.SetRenderingOrigin:
					EmfPlusSetRenderingOrigin(br);
					break;
				case EmfPlusRecordType.SetTextContrast:
					EmfPlusSetTextContrast(flags);
					break;
				case EmfPlusRecordType.SetTextRenderingHint:
					EmfPlusSetTextRenderingHint(flags);
					break;
				case EmfPlusRecordType.SetWorldTransform:
					EmfPlusSetWorldTransform(br);
					break;
				case EmfPlusRecordType.TranslateWorldTransform:
					EmfPlusTranslateWorldTransform(flags, br);
					break;
				case EmfPlusRecordType.EmfGdiComment:
					EmfGdiComment(br);
					break;
				case EmfPlusRecordType.EmfIntersectClipRect:
					// A rectangle reaching into positive space is intersected with the clip. When
					// there is no clip yet but a SaveDC rectangle is saved, that rectangle seeds
					// the clip first, so the result stays inside it.
					RectangleF rcClip = ReadRectangle(br);
					if (rcClip.Bottom > 0 && rcClip.Right > 0)
					{
						if (m_clipRegion.IsEmpty && _clipStack != null && _clipStack.Count > 0)
						{
							m_clipRegion.Intersect(_clipStack.Peek());
						}
						m_clipRegion.Intersect(rcClip);
					}
					else if (rcClip.X == 0 && rcClip.Y == 0 && rcClip.Width == 0 && rcClip.Height == 0)
					{
						// An all-zero rectangle becomes a 1x1 clip above and to the left of the
						// origin, so nothing in positive coordinates passes it.
						m_clipRegion.Replace(new RectangleF(-1, -1, 1, 1));
					}
					break;
				case EmfPlusRecordType.EmfExtSelectClipRgn:
					// Data size and combine mode come first, and a zero size removes the clip.
					// Otherwise an RGNDATA header follows (type, header size, rectangle count,
					// buffer size and bounds), then the rectangles.
					int cbRgnData = br.ReadInt32();
					int iMode = br.ReadInt32();
					if (cbRgnData == 0)
					{
						m_clipRegion.Reset();
					}
					else
					{
						/*uint type =*/ br.ReadInt32();
						/*uint size =*/ br.ReadInt32();
						int count = br.ReadInt32();
						/*int needed =*/ br.ReadInt32();
						rc = ReadRectangle(br);
						// Bounds that end in negative space clear the clip.
						if (rc.Bottom < 0 || rc.Right < 0)
						{
							//Incorrect real clipping area
							m_clipRegion.Reset();
						}
						else
						{
							// Bounds thinner than one point get half a point added on each side,
							// so a width of 0.4 becomes 1.4 and the clip keeps an area.
							float hInflate = rc.Width < 1 ? 0.5f : 0;
							float vInflate = rc.Height < 1 ? 0.5f : 0;
							rc.Inflate(hInflate, vInflate);
							PointF[] pts = ClipRegion.GetRectPoints(rc);
							// For several rectangles an outline is built. Left edges are taken in
							// reading order (top corners of rectangles starting above the middle,
							// bottom corners of those ending below it), then the right edges in
							// reverse, so the polygon runs down the left side and back up the
							// right. A single rectangle uses the inflated bounds.
							if (count > 1)
							{
								List<PointF> pfOut = new List<PointF>();
								List<PointF> pfIn = new List<PointF>();
								float middle = rc.Top + rc.Height / 2;
								for (int i = 0; i < count; i++)
								{
									RectangleF rc1 = ReadRectangle(br);
									if (rc1.Top <= middle)
									{
										pfOut.Add(new PointF(rc1.Left, rc1.Top));
										pfIn.Add(new PointF(rc1.Right, rc1.Top));
									}
									if (rc1.Bottom > middle)
									{
										pfOut.Add(new PointF(rc1.Left, rc1.Bottom));
										pfIn.Add(new PointF(rc1.Right, rc1.Bottom));
									}
								}
								for (int i = pfIn.Count - 1; i >= 0; i--)
								{
									pfOut.Add(pfIn[i]);
								}
								pts = pfOut.ToArray();
							}
							// Modes outside 1 to 5 leave the clip unchanged.
							switch (iMode)
							{
								case 1: // RGN_AND
									m_clipRegion.Intersect(pts);
									break;
								case 2: // RGN_OR
									m_clipRegion.Union(pts);
									break;
								case 3: // RGN_XOR
									m_clipRegion.Xor(pts);
									break;
								case 4: // RGN_DIFF
									m_clipRegion.Exclude(pts);
									break;
								case 5: // RGN_COPY
									m_clipRegion.Replace(pts);
									break;
							}
						}
					}
					break;
				case EmfPlusRecordType.EmfSmallTextOut:
					EmfSmallTextOut(br);
					break;
				case EmfPlusRecordType.EmfExtTextOutA:
					EmfExtTextOut(br, false);
					break;
				case EmfPlusRecordType.EmfExtTextOutW:
					EmfExtTextOut(br, true);
					break;
				case EmfPlusRecordType.EmfAlphaBlend:
					// The alpha-blend fields are read in stored order. The target comes from the
					// device bounds, and the source from the source origin plus the size read at
					// the end. The bitmap is passed on with SRCCOPY only when the byte read into
					// bConstAlphaScale equals 1; otherwise the record draws nothing.
					RectangleF rcTarget = ReadDeviceRect(br);
					PointF ptSrc = ReadPoint(br);
					/*SizeF szSrc =*/ ReadSize(br);
					byte bAlphaFormat = br.ReadByte();
					/*byte bSourceConstAlpha =*/ br.ReadByte();
					/*byte bBlendOperation =*/ br.ReadByte();
					byte bConstAlphaScale = br.ReadByte();
					/*PointF ptSrc =*/ ReadPoint(br);
					/*transformSrc =*/ ReadTransform(br);
					/*crBkColorSrc =*/ br.ReadInt32();
					/*iUsageSrc =*/ br.ReadInt32();
					int offBmiSrc = br.ReadInt32();
					int cbBmiSrc = br.ReadInt32();
					int offBitsSrc = br.ReadInt32();
					int cbBitsSrc = br.ReadInt32();
					SizeF szSrcR = ReadSize(br);
					RectangleF rcSrc = new RectangleF(ptSrc, szSrcR);
					
					if (bConstAlphaScale == 1)
					{
						EmfStretchDIBBits(br, data, rcSrc, rcTarget,
							SRCCOPY, offBmiSrc, cbBmiSrc, offBitsSrc, cbBitsSrc);
					}
					break;
				case EmfPlusRecordType.EmfSetStretchBltMode:
					// Stored for derived classes; nothing in this handling reads it.
					m_stretchBltMode = br.ReadInt32();
					break;
				case EmfPlusRecordType.EmfStretchDIBits:
					// Destination position, skipped source origin and size, bitmap offsets, usage,
					// raster op and destination size; the raster op goes to EmfStretchDIBBits as
					// it is, with the device bounds as the clip.
					rcClip = ReadDeviceRect(br);
					PointF pt = ReadPoint(br);
					/*PointF ptSrc =*/ ReadPoint(br);
					/*SizeF szSrc =*/ ReadSize(br);
					int offBitsInfo = br.ReadInt32();
					int cbBitsInfo = br.ReadInt32();
					int offBits = br.ReadInt32();
					int cbBits = br.ReadInt32();
					/*int iUsageSrc =*/ br.ReadInt32();
					int dibRop = br.ReadInt32();
					SizeF szDst = ReadSize(br);
					RectangleF rcTarget1 = new RectangleF(pt, szDst);

					EmfStretchDIBBits(br, data, rcTarget1, rcClip, dibRop,
						offBitsInfo, cbBitsInfo, offBits, cbBits);
					break;
				case EmfPlusRecordType.EmfStretchBlt:
					// PATCOPY without a source bitmap fills the destination with the current
					// brush, and SRCCOPY and SRCPAINT draw the source bitmap when a header offset
					// is present; other operations draw nothing.
					rcClip = ReadDeviceRect(br);
					PointF ptTarget = ReadPoint(br);
					SizeF szDst1 = ReadSize(br);
					int dwRop1 = br.ReadInt32();
					/*PointF ptSrc =*/ ReadPoint(br);
					/*transformSrc =*/ ReadTransform(br);
					/*crBkColorSrc =*/ br.ReadInt32();
					/*iUsageSrc =*/ br.ReadInt32();
					offBmiSrc = br.ReadInt32();
					cbBmiSrc = br.ReadInt32();
					offBitsSrc = br.ReadInt32();
					cbBitsSrc = br.ReadInt32();
					/*SizeF szSrc =*/ ReadSize(br);

					RectangleF rcTarget2 = new RectangleF(ptTarget, szDst1);

					switch (dwRop1)
					{
						case PATCOPY:
							if (cbBmiSrc == 0)
							{
								EmfFillRectangle(rcTarget2);
							}
							break;
						case SRCCOPY:
						case SRCPAINT:
							if (offBmiSrc != 0)
							{
								EmfStretchDIBBits(br, data, rcTarget2, rcClip, dwRop1,
									offBmiSrc, cbBmiSrc, offBitsSrc, cbBitsSrc);
							}
							break;
					}
					break;
				case EmfPlusRecordType.EmfBitBlt:
					rcClip = ReadDeviceRect(br);
					PointF ptTarget2 = ReadPoint(br);
					SizeF szTarget = ReadSize(br);
					int dwRop = br.ReadInt32();
					/*PointF ptlSrc =*/ ReadPoint(br);
					/*xformSrc =*/ ReadTransform(br);
					/*crBkColorSrc =*/ br.ReadInt32();
					/*iUsageSrc =*/ br.ReadInt32();
					offBmiSrc = br.ReadInt32();
					cbBmiSrc = br.ReadInt32();
					offBitsSrc = br.ReadInt32();
					cbBitsSrc = br.ReadInt32();

					//"Negative width and height values in EMR_BITBLT mean a left-right and a top-bottom reflection, respectively."
					if (szTarget.Width < 0)
					{
						// Example: X 100 with width -40 becomes X 60 with width 40, covering the
						// same pixels.
						ptTarget2.X += szTarget.Width;
						szTarget.Width = Math.Abs(szTarget.Width);
					}
					if (szTarget.Height < 0)
					{
						// The same for height: Y 50 with height -20 becomes Y 30 with height 20.
						ptTarget2.Y += szTarget.Height;
						szTarget.Height = Math.Abs(szTarget.Height);
					}

					RectangleF rcTarget3 = new RectangleF(ptTarget2, szTarget);

					switch (dwRop)
					{
						// PATCOPY with no bitmap fills the destination cut to the device bounds
						// with the current brush.
						case PATCOPY:
							if (cbBmiSrc == 0)
							{
								if (!rcClip.IsEmpty)
								{
									rcTarget3 = RectangleF.Intersect(rcClip, rcTarget3);
								}
								EmfFillRectangle(rcTarget3);
							}
							break;
						case PATINVERT:
							// PATINVERT is drawn only for a solid brush that is translucent or not
							// a gray, as a fill of that color at alpha 20 cut to the bounds;
							// opaque grays, black and white included, are skipped.
							if (cbBmiSrc == 0 && m_brush is SolidBrush)
							{
								Color c = ((SolidBrush)m_brush).Color;
								if (c.A != 255 || c.R != c.G || c.G != c.B)
								{
									if (!rcClip.IsEmpty)
									{
										rcTarget3 = RectangleF.Intersect(rcClip, rcTarget3);
									}
									Brush oldBrush = m_brush;
									m_brush = new SolidBrush(Color.FromArgb(20, c.R, c.G, c.B));
									EmfFillRectangle(rcTarget3);
									m_brush = oldBrush;
								}
							}
							break;
						case SRCCOPY:
						case SRCPAINT:
							if (offBmiSrc != 0)
							{
								EmfStretchDIBBits(br, data, rcTarget3, rcClip, dwRop,
									offBmiSrc, cbBmiSrc, offBitsSrc, cbBitsSrc);
							}
							break;
					}
					break;
				case EmfPlusRecordType.EmfCreateBrushIndirect:
					ihBrush = br.ReadInt32();
					// Dictionary.Add throws on an index already in use, so an index must be
					// deleted before a later record creates a new object with it.
					_gdiHandles.Add(ihBrush, ReadBrush(br));
					break;
				case EmfPlusRecordType.EmfCreatePen:
					ihPen = br.ReadInt32();
					_gdiHandles.Add(ihPen, ReadPen(br));
					break;
				case EmfPlusRecordType.EmfExtCreatePen:
					ihPen = br.ReadInt32();
					_gdiHandles.Add(ihPen, ReadExtPen(br));
					break;
				case EmfPlusRecordType.EmfExtCreateFontIndirect:
					int ihFont = br.ReadInt32();
					_gdiHandles.Add(ihFont, ReadFont(br));
					break;
				case EmfPlusRecordType.EmfSelectObject:
					int hObject = br.ReadInt32();
					// The selected object replaces the current slot that matches its type:
					// MetaFont, brush, pen, or a stock font, which goes to _font.
					o = (hObject & 0x80000000) == 0 ?
						_gdiHandles[hObject] : GetStockObject(hObject);
					if (o is MetaFont)
					{
						m_metaFont = o as MetaFont;
					}
					if (o is Brush)
					{
						m_brush = o as Brush;
					}
					if (o is Pen)
					{
						m_pen = o as Pen;
					}
					if (o is Font)
					{
						_font = o as Font;
					}
					break;
				case EmfPlusRecordType.EmfDeleteObject:
					int ihObject = br.ReadInt32();
					// Deleting an unknown index does nothing, and deleting the selected object
					// leaves it selected.
					_gdiHandles.Remove(ihObject);
					break;
				case EmfPlusRecordType.EmfCreateMonoBrush:
				case EmfPlusRecordType.EmfCreateDibPatternBrushPt:
					ihObject = br.ReadInt32();
					// Monochrome and DIB pattern brushes are stood in for by a plain gray brush.
					_gdiHandles.Add(ihObject, Brushes.Gray);
					break;
				case EmfPlusRecordType.EmfSetTextColor:
					m_textBrush = new SolidBrush(ColorTranslator.FromWin32(br.ReadInt32()));
					break;
				case EmfPlusRecordType.EmfSetBkColor:
					m_bkBrush = new SolidBrush(ColorTranslator.FromWin32(br.ReadInt32()));
					break;
				case EmfPlusRecordType.EmfSetTextAlign:
					m_textAlign = br.ReadInt32();
					break;
				case EmfPlusRecordType.EmfMoveToEx:
					m_currPoint = ReadPoint(br);
					EmfMoveTo(m_currPoint);
					break;
				case EmfPlusRecordType.EmfLineTo:
					pt1 = ReadPoint(br);
					// LineTo draws from the current point and then moves it to the end point.
					EmfDrawLine(m_currPoint, pt1);
					m_currPoint = pt1;
					break;
				case EmfPlusRecordType.EmfRectangle:
					EmfDrawRectangle(ReadRectangle(br));
					break;
				case EmfPlusRecordType.EmfEllipse:
					EmfDrawEllipse(ReadRectangle(br));
					break;
				case EmfPlusRecordType.EmfRoundRect:
					rc = ReadRectangle(br);
					sz = ReadSize(br);
					// The record stores the full corner ellipse width and height; halving gives
					// the radii passed on.
					sz.Width = sz.Width/2;
					sz.Height = sz.Height/2;
					EmfDrawRoundRectangle(rc, sz);
					break;
				case EmfPlusRecordType.EmfPie:
					EmfPieArc(br, true, true);
					break;
				case EmfPlusRecordType.EmfChord:
					EmfPieArc(br, false, true);
					break;
				case EmfPlusRecordType.EmfRoundArc:
				case EmfPlusRecordType.EmfArcTo:
					EmfPieArc(br, false, false);
					break;
				case EmfPlusRecordType.EmfSetArcDirection:
					int arcDirection = br.ReadInt32();
					// Any value other than AD_CLOCKWISE turns clockwise arcs off.
					m_clockWiseArcs = arcDirection == AD_CLOCKWISE;
					break;
				case EmfPlusRecordType.EmfBeginPath:
				case EmfPlusRecordType.EmfEndPath:
				case EmfPlusRecordType.EmfCloseFigure:
				case EmfPlusRecordType.EmfFillPath:
				case EmfPlusRecordType.EmfStrokeAndFillPath:
				case EmfPlusRecordType.EmfStrokePath:
				case EmfPlusRecordType.EmfSelectClipPath:
				case EmfPlusRecordType.EmfAbortPath:
					// Path brackets, fills, strokes and clip-path selection are passed on as
					// commands; the derived class keeps the path between them.
					EmfPathCommand(recordType);
					break;
				// Arguments: 16-bit points, closed shape, start at the current point.
				case EmfPlusRecordType.EmfPolygon:
					EmfPolygon(br, false, true, false);
					break;
				case EmfPlusRecordType.EmfPolyline:
					EmfPolygon(br, false, false, false);
					break;
				case EmfPlusRecordType.EmfPolyLineTo:
					EmfPolygon(br, false, false, true);
					break;
				case EmfPlusRecordType.EmfPolygon16:
					EmfPolygon(br, true, true, false);
					break;
				case EmfPlusRecordType.EmfPolyline16:
					EmfPolygon(br, true, false, false);
					break;
				case EmfPlusRecordType.EmfPolylineTo16:
					EmfPolygon(br, true, false, true);
					break;
				case EmfPlusRecordType.EmfPolyPolygon:
					EmfPolyPolygon(br, false, true);
					break;
				case EmfPlusRecordType.EmfPolyPolyline:
					EmfPolyPolygon(br, false, false);
					break;
				case EmfPlusRecordType.EmfPolyPolygon16:
					EmfPolyPolygon(br, true, true);
					break;
				case EmfPlusRecordType.EmfPolyPolyline16:
					EmfPolyPolygon(br, true, false);
					break;
				case EmfPlusRecordType.EmfPolyBezier:
					EmfPolyBezier(br, false, false);
					break;
				case EmfPlusRecordType.EmfPolyBezierTo:
					EmfPolyBezier(br, false, true);
					break;
				case EmfPlusRecordType.EmfPolyBezier16:
					EmfPolyBezier(br, true, false);
					break;
				case EmfPlusRecordType.EmfPolyBezierTo16:
					EmfPolyBezier(br, true, true);
					break;
				case EmfPlusRecordType.EmfSetPolyFillMode:
					int fillMode = br.ReadInt32();
					mode = (fillMode == ALTERNATE ?
						FillMode.Alternate : FillMode.Winding);
					EmfSetFillMode(mode);
					break;
				case EmfPlusRecordType.EmfFillRgn:
					EmfFillRgn(br);
					break;
				case EmfPlusRecordType.EmfSaveDC:
				case EmfPlusRecordType.EmfRestoreDC:
					EmfPlusSaveRestoreDC(recordType, br);
					break;
				case EmfPlusRecordType.EmfSetWorldTransform:
				case EmfPlusRecordType.EmfModifyWorldTransform:
					EmfPlusWorldTransform(recordType, br);
					break;
				case EmfPlusRecordType.EmfSetWindowExtEx:
				case EmfPlusRecordType.EmfSetWindowOrgEx:
				case EmfPlusRecordType.EmfSetViewportExtEx:
				case EmfPlusRecordType.EmfSetViewportOrgEx:
				case EmfPlusRecordType.EmfScaleViewportExtEx:
				case EmfPlusRecordType.EmfScaleWindowExtEx:
					EmfPlusSetWindowViewPort(recordType, br);
					break;
				case EmfPlusRecordType.EmfSetMapMode:
					EmfSetMapMode(br);
					break;
				// The remaining record types are recognised and ignored.
				case EmfPlusRecordType.EmfSetBrushOrgEx:
					break;
				case EmfPlusRecordType.EmfEof:
					break;
				case EmfPlusRecordType.EmfSetPixelV:
					break;
				case EmfPlusRecordType.EmfSetMapperFlags:
					break;
				case EmfPlusRecordType.EmfSetBkMode:
					break;
				case EmfPlusRecordType.EmfSetROP2:
					break;
				case EmfPlusRecordType.EmfSetColorAdjustment:
					break;
				case EmfPlusRecordType.EmfOffsetClipRgn:
					break;
				case EmfPlusRecordType.EmfSetMetaRgn:
					break;
				case EmfPlusRecordType.EmfExcludeClipRect:
					break;
				case EmfPlusRecordType.EmfAngleArc:
					break;
				case EmfPlusRecordType.EmfSelectPalette:
					break;
				case EmfPlusRecordType.EmfCreatePalette:
					break;
				case EmfPlusRecordType.EmfSetPaletteEntries:
					break;
				case EmfPlusRecordType.EmfResizePalette:
					break;
				case EmfPlusRecordType.EmfRealizePalette:
					break;
				case EmfPlusRecordType.EmfExtFloodFill:
					break;
				case EmfPlusRecordType.EmfPolyDraw:
					break;
				case EmfPlusRecordType.EmfSetMiterLimit:
					break;
				case EmfPlusRecordType.EmfFlattenPath:
					break;
				case EmfPlusRecordType.EmfWidenPath:
					break;
				case EmfPlusRecordType.EmfReserved069:
					break;
				case EmfPlusRecordType.EmfFrameRgn:
					break;
				case EmfPlusRecordType.EmfInvertRgn:
					break;
				case EmfPlusRecordType.EmfPaintRgn:
					break;
				case EmfPlusRecordType.EmfMaskBlt:
					break;
				case EmfPlusRecordType.EmfPlgBlt:
					break;
				case EmfPlusRecordType.EmfSetDIBitsToDevice:
					break;
				case EmfPlusRecordType.EmfPolyDraw16:
					break;
				case EmfPlusRecordType.EmfPolyTextOutA:
					break;
				case EmfPlusRecordType.EmfPolyTextOutW:
					break;
				case EmfPlusRecordType.EmfSetIcmMode:
					break;
				case EmfPlusRecordType.EmfCreateColorSpace:
					break;
				case EmfPlusRecordType.EmfSetColorSpace:
					break;
				case EmfPlusRecordType.EmfDeleteColorSpace:
					break;
				case EmfPlusRecordType.EmfGlsRecord:
					break;
				case EmfPlusRecordType.EmfGlsBoundedRecord:
					break;
				case EmfPlusRecordType.EmfPixelFormat:
					break;
				case EmfPlusRecordType.EmfDrawEscape:
					break;
				case EmfPlusRecordType.EmfExtEscape:
					break;
				case EmfPlusRecordType.EmfStartDoc:
					break;
				case EmfPlusRecordType.EmfForceUfiMapping:
					break;
				case EmfPlusRecordType.EmfNamedEscpae:
					break;
				case EmfPlusRecordType.EmfColorCorrectPalette:
					break;
				case EmfPlusRecordType.EmfSetIcmProfileA:
					break;
				case EmfPlusRecordType.EmfSetIcmProfileW:
					break;
				case EmfPlusRecordType.EmfPlusRecordBase:
					break;
				case EmfPlusRecordType.EndOfFile:
					break;
				case EmfPlusRecordType.MultiFormatStart:
					break;
				case EmfPlusRecordType.MultiFormatSection:
					break;
				case EmfPlusRecordType.MultiFormatEnd:
					break;
				case EmfPlusRecordType.BeginContainer:
					break;
				case EmfPlusRecordType.BeginContainerNoParams:
					break;
				case EmfPlusRecordType.EndContainer:
					break;
				case EmfPlusRecordType.Total:
					break;
			}
			_previousRecord = recordType;
			if (br != null)
			{
				// Closing the reader also closes its MemoryStream over the copied buffer.
				br.Close();
			}
			return true;
		}

		/// <summary>
		/// Moves the clip by the float distances as stored, without converting them to output
		/// units.
		/// </summary>
		void EmfPlusOffsetClip(BinaryReader br)
		{
			float dx = br.ReadSingle();
			float dy = br.ReadSingle();
			m_clipRegion.Translate(dx, dy);
		}

		void EmfPlusResetClip()
		{
			m_clipRegion.Reset();
		}
	
		/// <summary>
		/// Bits 8 to 11 hold the combine mode and the low byte holds the path's object id; an
		/// unknown id leaves the clip unchanged. Complement maps to ClipRegion.Add.
		/// </summary>
		void EmfPlusSetClipPath(int flags)
		{
			CombineMode combineMode = (CombineMode)((flags & 0xF00) >> 8);
			int ind = flags & 0xFF;
			if (_table.ContainsKey(ind))
			{
				GraphicsPath path = _table[ind] as GraphicsPath;
				switch (combineMode)
				{
					case CombineMode.Replace:
						m_clipRegion.Replace(path);
						break;
					case CombineMode.Union:
						m_clipRegion.Union(path);
						break;
					case CombineMode.Intersect:
						m_clipRegion.Intersect(path);
						break;
					case CombineMode.Exclude:
						m_clipRegion.Exclude(path);
						break;
					case CombineMode.Complement:
						m_clipRegion.Add(path);
						break;
					case CombineMode.Xor:
						m_clipRegion.Xor(path);
						break;
				}
			}
		}

		/// <summary>
		/// The rectangle is converted like other EMF+ rectangles before it is combined into the
		/// clip.
		/// </summary>
		void EmfPlusSetClipRect(int flags, BinaryReader br)
		{
			CombineMode combineMode = (CombineMode)((flags & 0xF00) >> 8);
			RectangleF rc = ReadRectangleF(br);
			switch (combineMode)
			{
				case CombineMode.Replace:
					m_clipRegion.Replace(rc);
					break;
				case CombineMode.Union:
					m_clipRegion.Union(rc);
					break;
				case CombineMode.Intersect:
					m_clipRegion.Intersect(rc);
					break;
				case CombineMode.Exclude:
					m_clipRegion.Exclude(rc);
					break;
				case CombineMode.Complement:
					m_clipRegion.Add(rc);
					break;
				case CombineMode.Xor:
					m_clipRegion.Xor(rc);
					break;
			}
		}
		
		/// <summary>
		/// Same flag layout as SetClipPath, with the id naming a region in _table.
		/// </summary>
		void EmfPlusSetClipRegion(int flags)
		{
			CombineMode combineMode = (CombineMode)((flags & 0xF00) >> 8);
			int ind = flags & 0xFF;
			if (_table.ContainsKey(ind))
			{
				Region region = _table[ind] as Region;
				switch (combineMode)
				{
					case CombineMode.Replace:
						m_clipRegion.Replace(region);
						break;
					case CombineMode.Union:
						m_clipRegion.Union(region);
						break;
					case CombineMode.Intersect:
						m_clipRegion.Intersect(region);
						break;
					case CombineMode.Exclude:
						m_clipRegion.Exclude(region);
						break;
					case CombineMode.Complement:
						m_clipRegion.Add(region);
						break;
					case CombineMode.Xor:
						m_clipRegion.Xor(region);
						break;
				}
			}
		}
		
		void EmfPlusComment(BinaryReader br)
		{
		}
		
		void EmfPlusGetDC()
		{
		}
		
		void EmfPlusHeader(int flags, BinaryReader br)
		{
			// Flag bit 0x8000 marks a dual EMF/EMF+ file, and the high bit of the version marks a
			// video-display context. The header's horizontal and vertical dpi replace the metafile
			// resolution, and the page unit becomes World, which ConvertUnits scales by dpi over
			// 96.
			_dualMode = (flags & 0x8000) != 0;
			_plusSignature = br.ReadUInt32();
			uint version = br.ReadUInt32();
			_videoContext = (version & 0x80000000) != 0;
			int x = br.ReadInt32();
			int y = br.ReadInt32();
			_dpi = new PointF(x, y);
			_pageUnit = GraphicsUnit.World;
		}
	
		/// <summary>
		/// Stroke-only records share one pattern: the brush is swapped for a transparent one and
		/// the pen for the one whose id is in the low byte, the shape is passed on, and both are
		/// put back. Flag 0x4000 means 16-bit rectangle values.
		/// </summary>
		void EmfPlusDrawArc(int flags, BinaryReader br)
		{
			bool compressed = (flags & 0x4000) != 0;
			Brush br_Brush = m_brush;
			m_brush = new SolidBrush(Color.Transparent);
			Pen br_Pen = m_pen;
			int ind = flags & 0xFF;
			if (_table.ContainsKey(ind))
			{
				m_pen = _table[ind] as Pen;
			}
            float startAngle = br.ReadSingle();
			float sweepAngle = br.ReadSingle();
			RectangleF rc = RectangleF.Empty;
			if (compressed)
			{
				rc = ReadRectangleS(br);
			}
			else
			{
				rc = ReadRectangleF(br);
			}
			EmfPieArc(rc, startAngle, sweepAngle, false, false);
			m_brush = br_Brush;
			m_pen = br_Pen;
		}
		
		/// <summary>
		/// Flag 0x100 marks relative points read as signed-byte offsets; 0x4000 marks 16-bit
		/// points, and otherwise floats are read.
		/// </summary>
		void EmfPlusDrawBeziers(int flags, BinaryReader br)
		{
			bool compressed = (flags & 0x4000) != 0;
			bool bDiff = (flags & 0x100) != 0;
			Brush br_Brush = m_brush;
			m_brush = new SolidBrush(Color.Transparent);
			Pen br_Pen = m_pen;
			int ind = flags & 0xFF;
			if (_table.ContainsKey(ind))
			{
				m_pen = _table[ind] as Pen;
			}
			var ptCount = br.ReadInt32();
			var pts = new List<PointF>();
			for (var i = 0; i < ptCount; i++)
			{
				if (bDiff)
				{
					// Each relative offset is added to the current point, not to the previous
					// point as in EmfPlusDrawLines.
					pts.Add(PointF.Add(m_currPoint, ReadSizeByte(br)));
				}
				else if (compressed)
				{
					pts.Add(ReadPointShort(br));
				}
				else
				{
					pts.Add(ReadPointF(br));
				}
			}
			var p = pts.ToArray();
			EmfPolyBezier(p);
			m_brush = br_Brush;
			m_pen = br_Pen;
		}
		
		/// <summary>
		/// Reads tension and point count, then the points in the form the flags select.
		/// </summary>
		void EmfPlusDrawClosedCurve(int flags, BinaryReader br)
		{
			bool compressed = (flags & 0x4000) != 0;
			bool diff = (flags & 0x100) != 0;
			Brush br_Brush = m_brush;
			m_brush = new SolidBrush(Color.Transparent);
			Pen br_Pen = m_pen;
			int ind = flags & 0xFF;
			if (_table.ContainsKey(ind))
			{
				m_pen = _table[ind] as Pen;
			}
			float tension = br.ReadSingle();
			var ptCount = br.ReadInt32();

			var pts = new List<PointF>();
			for (var i = 0; i < ptCount; i++)
			{
				if (diff)
				{
					pts.Add(PointF.Add(m_currPoint, ReadSizeByte(br)));
				}
				else if (compressed)
				{
					pts.Add(ReadPointShort(br));
				}
				else
				{
					pts.Add(ReadPointF(br));
				}
			}
			// The first point is repeated at the end to close the shape.
			if (pts.Count > 0)
			{
				pts.Add(pts[0]);
			}
			var p = pts.ToArray();
			// A Bezier chain needs 3k+1 points, so zero tension or any other count draws straight
			// segments. Example: three points plus the closing one give 4, one Bezier segment;
			// four plus one give 5, drawn as a polyline.
			if (tension == 0 || pts.Count < 4 || pts.Count % 3 != 1)
			{
				EmfPolygon(p, false);
			}
			else
			{
				EmfPolyBezier(p);
			}
			m_brush = br_Brush;
			m_pen = br_Pen;
		}
		
		/// <summary>
		/// Reads tension, start offset, segment count and point count, then all the points.
		/// </summary>
		void EmfPlusDrawCurve(int flags, BinaryReader br)
		{
			bool compressed = (flags & 0x4000) != 0;
			Brush br_Brush = m_brush;
			m_brush = new SolidBrush(Color.Transparent);
			Pen br_Pen = m_pen;
			int ind = flags & 0xFF;
			if (_table.ContainsKey(ind))
			{
				m_pen = _table[ind] as Pen;
			}
			float tension = br.ReadSingle();
			int offset = br.ReadInt32();
			int numSegments = br.ReadInt32();
			int count = br.ReadInt32();

			var pts = new List<PointF>();

			for (var i = 0; i < count; i++)
			{
				if (compressed)
				{
					pts.Add(ReadPointShort(br));
				}
				else
				{
					pts.Add(ReadPointF(br));
				}
			}
			var pts2 = new List<PointF>();
			// Points from offset are collected until the list holds numSegments + 1 of them, the
			// points of that many segments. Example: offset 1, two segments and five points take
			// points 1 to 3.
			for (var i = offset; i < count; i++)
			{
				pts2.Add(pts[i]);
				if (pts2.Count > numSegments)
					break;
			}
			var p = pts2.ToArray();
			if (tension == 0 || p.Length < 4 || p.Length % 3 != 1)
			{
				EmfPolygon(p, false);
			}
			else
			{
				EmfPolyBezier(p);
			}
			m_brush = br_Brush;
			m_pen = br_Pen;
		}
		
		void EmfPlusDrawDriverString(int flags, BinaryReader br)
		{
			// Flag 0x8000 means a literal ARGB color follows instead of a brush id; the low byte
			// selects the font.
			bool noColor = (flags & 0x8000) != 0;
			int ind = flags & 0xFF;
			if (_table.ContainsKey(ind))
			{
				_font = _table[ind] as Font;
			}
			Brush br_Brush = m_brush;
			if (noColor)
			{
				m_brush = new SolidBrush(ReadColorPlus(br));
			}
			else
			{
				ind = br.ReadInt32();
				if (_table.ContainsKey(ind))
				{
					m_brush = _table[ind] as Brush;
				}
			}
			int options = br.ReadInt32();
			bool matrixPresent = br.ReadInt32() == 1;
			int count = br.ReadInt32();
			List<ushort> txt = new List<ushort>();
			for (int i = 0; i < count; i++)
			{
				txt.Add(br.ReadUInt16());
			}
			// Options bit 4 means one position for the whole string, otherwise one per glyph; bit
			// 1 clear means the values are glyph indexes, marked with ETO_GLYPH_INDEX.
			int ptCount = (options & 4) != 0 ? 1 : count;
			List<PointF> pts = new List<PointF>();
			for (int i = 0; i < ptCount; i++)
			{
				pts.Add(ReadPointF(br));
			}
			if (matrixPresent)
			{
				float m11 = br.ReadSingle();
				float m12 = br.ReadSingle();
				float m21 = br.ReadSingle();
				float m22 = br.ReadSingle();
				float dx = br.ReadSingle();
				float dy = br.ReadSingle();
				Matrix transform = new Matrix(m11, m12, m21, m22, dx, dy);
			}
			PointF pt = PointF.Empty;
			PointF rPt = _renderingOrigin;
			RectangleF bounds = RectangleF.Empty;

			StringBuilder sb = new StringBuilder();
			int fOptions = 0;
			List<List<int>> dxs = new List<List<int>>();
			if ((options & 1) == 0)
			{
				fOptions |= ETO_GLYPH_INDEX;
			}
			for (int i = 0; i < txt.Count; i++)
			{
				sb.Append((char)txt[i]);
			}
			for (int i = 0; i < ptCount; i++)
			{
				if (pt.IsEmpty)
				{
					dxs.Add(new List<int>());
					pt = pts[i];
				}
			}
			// Without a selected EMF font, a MetaFont wrapping the EMF+ font is made so the text
			// output has a font; it stays selected for later records.
			if (m_metaFont == null)
			{
				m_metaFont = new MetaFont(this, _font);
			}
			string str = sb.ToString();
			// Bounds are measured on a scratch 1x1 bitmap in points, with tabs as four spaces and
			// no-break spaces as plain spaces, and widened by 10%. Example: a 100 by 12 point
			// measure gives 110 by 13.2.
			using (Bitmap bmp = new Bitmap(1, 1))
			using (Graphics g = Graphics.FromImage(bmp))
			{
				sb.Replace("\t", "    ");
				sb.Replace('\u00A0', ' ');	//NBSP
				g.PageUnit = GraphicsUnit.Point;
				SizeF sz = g.MeasureString(sb.ToString(), _font);
				bounds = new RectangleF(rPt.X, rPt.Y, sz.Width * 1.1f, sz.Height * 1.1f);
			}

			// The text is placed at the rendering origin, with the measured box as both bounds and
			// clip; the original brush is restored afterwards.
			EmfExtTextOut(rPt, bounds, bounds, str,
				fOptions, null, null);
			m_brush = br_Brush;
		}
		
		/// <summary>
		/// An ellipse is drawn as a 0 to 360 degree arc with no pie lines and no fill.
		/// </summary>
		void EmfPlusDrawEllipse(int flags, BinaryReader br)
		{
			bool compressed = (flags & 0x4000) != 0;
			Brush br_Brush = m_brush;
			m_brush = new SolidBrush(Color.Transparent);
			Pen br_Pen = m_pen;
			int ind = flags & 0xFF;
			if (_table.ContainsKey(ind))
			{
				m_pen = _table[ind] as Pen;
			}
			RectangleF rc = RectangleF.Empty;
			if (compressed)
			{
				rc = ReadRectangleS(br);
			}
			else
			{
				rc = ReadRectangleF(br);
			}
			EmfPieArc(rc, 0f, 360f, false, false);
			m_brush = br_Brush;
			m_pen = br_Pen;
		}
		

		/// <summary>
		/// The low byte holds the image id. An image-attributes id (skipped) and a unit follow,
		/// then a float rectangle and a second rectangle that is 16-bit when flag 0x4000 is set.
		/// </summary>
		void EmfPlusDrawImage(int flags, BinaryReader br)
		{
			bool compressed = (flags & 0x4000) != 0;
			int ind = flags & 0xFF;
			/*int ind2 =*/ br.ReadInt32();
			GraphicsUnit unit = (GraphicsUnit)br.ReadInt32();
			RectangleF rc = ReadRectangleF(br);
			RectangleF rcSrc = RectangleF.Empty;
			if (compressed)
			{
				rcSrc = ReadRectangleS(br);
			}
			else
			{
				rcSrc = ReadRectangleF(br);
			}
			if (_table.ContainsKey(ind))
			{
				Image img = _table[ind] as Image;
				if (img != null)
				{
					RectangleF rc2 = rcSrc;
					// When the second rectangle is empty, its location is kept and the first
					// rectangle's size is used.
					if (rc2.IsEmpty)
					{
						rc2 = new RectangleF(rcSrc.Location, rc.Size);
					}
					// The clip rectangle is replaced by the drawing rectangle during the call and
					// restored from _clipStack afterwards, so the derived class sees the image
					// rectangle as the clip.
					if (_clipStack == null)
						_clipStack = new Stack<RectangleF>();
					_clipStack.Push(m_clipRect);
					m_clipRect = rc2;
					EmfDrawImage(rc2, img, unit);
					if (_clipStack != null && _clipStack.Count > 0)
					{
						m_clipRect = _clipStack.Pop();
					}
					else
					{
						m_clipRect = RectangleF.Empty;
					}
				}
			}
		}
		
		/// <summary>
		/// Reads the attributes id, unit, a float rectangle and the destination points in the form
		/// the flags select.
		/// </summary>
		void EmfPlusDrawImagePoints(int flags, BinaryReader br)
		{
			bool compressed = (flags & 0x4000) != 0;
			bool bDiff = (flags & 0x100) != 0;
			int ind = flags & 0xFF;
			ImageAttributes attributes = null;
			int ind2 = br.ReadInt32();
			if (_table.ContainsKey(ind2))
			{
				attributes = _table[ind2] as ImageAttributes;
			}
			GraphicsUnit unit = (GraphicsUnit)br.ReadInt32();
			RectangleF rect = ReadRectangleF(br);
			int count = br.ReadInt32();
			List<PointF> points = new List<PointF>();
			for (int i = 0; i < count; i++)
			{
				if (bDiff)
				{
					points.Add(PointF.Add(m_currPoint, ReadSizeByte(br)));
				}
				else if (compressed)
				{
					points.Add(ReadPointShort(br));
				}
				else
				{
					points.Add(ReadPointF(br));
				}
			}
			if (_table.ContainsKey(ind))
			{
				Image img = _table[ind] as Image;
				if (img != null && points.Count >= 3)
				{
					PointF[] pts = points.ToArray();
					PointF ptTargetLeftTop = pts[0];
					PointF ptTargetRightTop = pts[1];
					PointF ptTargetLeftBottom = pts[2];
					// Three points describe a parallelogram, but only the top-left point, the X of
					// top-right and the Y of bottom-left are used, so skew and rotation are
					// dropped. Example: (10,10),(50,10),(10,40) give (10,10,40,30).
					RectangleF rcTarget = new RectangleF(ptTargetLeftTop.X, ptTargetLeftTop.Y,
						ptTargetRightTop.X - ptTargetLeftTop.X, ptTargetLeftBottom.Y - ptTargetLeftTop.Y);
					if (rcTarget.IsEmpty)
					{
						rcTarget = new RectangleF(ptTargetLeftTop, rect.Size);
					}
					if (attributes != null)
					{
						img = ApplyAttributes(img, attributes);
					}
					// A negative height flips the image vertically (Rotate180FlipX is a vertical
					// flip) and a negative width flips it horizontally. RotateFlip changes the
					// image object itself, which is the one held in _table unless attributes made
					// a copy.
					if (rcTarget.Height < 0)
					{
						img.RotateFlip(RotateFlipType.Rotate180FlipX);
					}
					if (rcTarget.Width < 0)
					{
						img.RotateFlip(RotateFlipType.RotateNoneFlipX);
					}
					if (_clipStack == null)
						_clipStack = new Stack<RectangleF>();
					_clipStack.Push(m_clipRect);
					m_clipRect = rcTarget;
					EmfDrawImage(rcTarget, img, unit);
					if (_clipStack != null && _clipStack.Count > 0)
					{
						m_clipRect = _clipStack.Pop();
					}
					else
					{
						m_clipRect = RectangleF.Empty;
					}

				}
			}
		}
		
		/// <summary>
		/// Flag 0x2000 closes the line. Relative points (0x100) chain: each offset is added to the
		/// previous decoded point, and the first to the current point. Example: current point (0,0)
		/// and offsets (2,1),(3,0) give (2,1),(5,1) in converted units.
		/// </summary>
		void EmfPlusDrawLines(int flags, BinaryReader br)
		{
			bool compressed = (flags & 0x4000) != 0;
			bool closed = (flags & 0x2000) != 0;
			bool bDiff = (flags & 0x100) != 0;
			Brush br_Brush = m_brush;
			m_brush = new SolidBrush(Color.Transparent);
			Pen br_Pen = m_pen;
			int ind = flags & 0xFF;
			if (_table.ContainsKey(ind))
			{
				m_pen = _table[ind] as Pen;
			}
			int count = br.ReadInt32();
			List<PointF> points = new List<PointF>();
			for (int i = 0; i < count; i++)
			{
				if (bDiff)
				{
					points.Add(PointF.Add(points.Count > 0 ? points[points.Count - 1] : m_currPoint, ReadSizeByte(br)));
				}
				else if (compressed)
				{
					points.Add(ReadPointShort(br));
				}
				else
				{
					points.Add(ReadPointF(br));
				}
			}
			PointF[] pts = points.ToArray();
			EmfPolygon(pts, closed);
			m_brush = br_Brush;
			m_pen = br_Pen;
		}

		/// <summary>
		/// The low byte is the path id, and the next value in the record is the pen id.
		/// </summary>
		void EmfPlusDrawPath(int flags, BinaryReader br)
		{
			int ind = flags & 0xFF;
			Brush br_Brush = m_brush;
			m_brush = new SolidBrush(Color.Transparent);
			Pen br_Pen = m_pen;
			int ind2 = br.ReadInt32();
			if (_table.ContainsKey(ind2))
			{
				m_pen = _table[ind2] as Pen;
			}
			if (_table.ContainsKey(ind))
			{
				GraphicsPath path = _table[ind] as GraphicsPath;
				if (path != null)
				{
					EmfPath(path, true);
				}
			}
			m_brush = br_Brush;
			m_pen = br_Pen;
		}
		
		void EmfPlusDrawPie(int flags, BinaryReader br)
		{
			bool compressed = (flags & 0x4000) != 0;
			Brush br_Brush = m_brush;
			m_brush = new SolidBrush(Color.Transparent);
			Pen br_Pen = m_pen;
			int ind = flags & 0xFF;
			if (_table.ContainsKey(ind))
			{
				m_pen = _table[ind] as Pen;
			}
            float startAngle = br.ReadSingle();
			float sweepAngle = br.ReadSingle();
			RectangleF rc = RectangleF.Empty;
			if (compressed)
			{
				rc = ReadRectangleS(br);
			}
			else
			{
				rc = ReadRectangleF(br);
			}
			EmfPieArc(rc, startAngle, sweepAngle, true, false);
			m_brush = br_Brush;
			m_pen = br_Pen;
		}

		/// <summary>
		/// Each rectangle is drawn as an outline with the record's pen and a transparent brush.
		/// </summary>
		void EmfPlusDrawRects(int flags, BinaryReader br)
		{
			bool compressed = (flags & 0x4000) != 0;
			Brush br_Brush = m_brush;
			m_brush = new SolidBrush(Color.Transparent);
			Pen br_Pen = m_pen;
			int ind = flags & 0xFF;
			if (_table.ContainsKey(ind))
			{
				m_pen = _table[ind] as Pen;
			}
			int count = br.ReadInt32();
			List<RectangleF> rects = new List<RectangleF>();
			for (int i = 0; i < count; i++)
			{
				if (compressed)
				{
					rects.Add(ReadRectangleS(br));
				}
				else
				{
					rects.Add(ReadRectangleF(br));
				}
			}
			for (int i = 0; i < rects.Count; i++)
			{
				EmfDrawRectangle(rects[i]);
			}
			m_brush = br_Brush;
			m_pen = br_Pen;
		}
		
		/// <summary>
		/// The font comes from the id in the low byte, or else from the last EMF+ font.
		/// </summary>
		void EmfPlusDrawString(int flags, BinaryReader br)
		{
			bool noColor = (flags & 0x8000) != 0;
			Font font = _font;
			float widthCoeff = 1;
			int ind = flags & 0xFF;
			if (_table.ContainsKey(ind))
			{
				font = _table[ind] as Font;
			}
			// With a world transform that has no vertical offset, the font size is run through the
			// transform and the font rebuilt at that size; widthCoeff keeps the ratio so the
			// output can undo the horizontal change. Example: size 10 under a 2x scale gives size
			// 20 and a coefficient of 0.5.
			if (_transform != null && _transform.OffsetY == 0)
			{
				PointF[] pts = { new PointF(0, font.Size) };
				_transform.TransformPoints(pts);
				float size = Math.Abs(pts[0].Y);
				if (font.Size != size)
				{
					widthCoeff = font.Size / size;
					font = new Font(font.FontFamily, size, font.Style);
				}
			}
			Brush brush = m_brush;
			if (noColor)
			{
				brush = new SolidBrush(ReadColorPlus(br));
			}
			else
			{
				int ind2 = br.ReadInt32();
				if (_table.ContainsKey(ind2))
				{
					brush = _table[ind2] as Brush;
				}
			}
			// A string format id follows the brush, and an unknown id keeps the generic default
			// format.
			StringFormat sf = StringFormat.GenericDefault;
			int ind3 = br.ReadInt32();
			if (_table.ContainsKey(ind3))
			{
				sf = _table[ind3] as StringFormat;
			}
			int count = br.ReadInt32();
			RectangleF rc = ReadRectangleF(br);
			StringBuilder sb = new StringBuilder(count);
			for (int i = 0; i < count; i++)
			{
				sb.Append((char)br.ReadUInt16());
			}
			// FitBlackBox also turns on NoWrap, and an empty layout rectangle turns on NoClip so
			// the text is not clipped away. The flags are set on the format object itself, which
			// for a table id is the stored one.
			if ((sf.FormatFlags & StringFormatFlags.FitBlackBox) != 0)
			{
				sf.FormatFlags |= StringFormatFlags.NoWrap;
			}
			if (rc.IsEmpty)
			{
				sf.FormatFlags |= StringFormatFlags.NoClip;
			}
			EmfDrawString(sb.ToString(), font, brush, rc, sf, widthCoeff);
			// The record's brush stays current after the call.
			m_brush = brush;
		}
		
		/// <summary>
		/// Fill records share one pattern: the pen is set to null so only the interior is painted,
		/// the brush comes from a literal color (flag 0x8000) or from a brush id in the record, and
		/// both are restored at the end.
		/// </summary>
		void EmfPlusFillClosedCurve(int flags, BinaryReader br)
		{
			bool noColor = (flags & 0x8000) != 0;
			bool compressed = (flags & 0x4000) != 0;
			bool diff = (flags & 0x100) != 0;
			Pen br_Pen = m_pen;
			m_pen = null;
			Brush br_Brush = m_brush;
			if (noColor)
			{
				m_brush = new SolidBrush(ReadColorPlus(br));
			}
			else
			{
				int ind = br.ReadInt32();
				if (_table.ContainsKey(ind))
				{
					m_brush = _table[ind] as Brush;
				}
			}
			float tension = br.ReadSingle();
			int count = br.ReadInt32();

			var points = new List<PointF>();
			for (var i = 0; i < count; i++)
			{
				if (diff)
				{
					points.Add(PointF.Add(m_currPoint, ReadSizeByte(br)));
				}
				else if (compressed)
				{
					points.Add(ReadPointShort(br));
				}
				else
				{
					points.Add(ReadPointF(br));
				}
			}
			if (points.Count > 0)
			{
				points.Add(points[0]);
			}
			var pts = points.ToArray();
			// Any nonzero tension sends the points to EmfPolyBezier with no point-count check.
			if (tension == 0)
			{
				EmfPolygon(pts, true);
			}
			else
			{
				EmfPolyBezier(pts);
			}
			m_brush = br_Brush;
			m_pen = br_Pen;
		}
		
		void EmfPlusFillEllipse(int flags, BinaryReader br)
		{
            bool noColor = (flags & 0x8000) != 0;
			bool compressed = (flags & 0x4000) != 0;
			Pen pn = m_pen;
			m_pen = null;
			Brush bb = m_brush;
			if (noColor)
			{
				m_brush = new SolidBrush(ReadColorPlus(br));
			}
			else
			{
				int ind = br.ReadInt32();
				if (_table.ContainsKey(ind))
				{
					m_brush = _table[ind] as Brush;
				}
			}
			RectangleF rc = RectangleF.Empty;
			if (compressed)
			{
				rc = ReadRectangleS(br);
			}
			else
			{
				rc = ReadRectangleF(br);
			}
			// A filled ellipse is a full 0 to 360 arc with fill and without pie lines.
			EmfPieArc(rc, 0, 360, false, true);
			m_brush = bb;
			m_pen = pn;
		}
		
		/// <summary>
		/// The low byte is the path id; a color or brush id follows in the record.
		/// </summary>
		void EmfPlusFillPath(int flags, BinaryReader br)
		{
			bool noColor = (flags & 0x8000) != 0;
			int ind = flags & 0xFF;
			Pen pn = m_pen;
			m_pen = null;
			Brush bb = m_brush;
			if (noColor)
			{
				m_brush = new SolidBrush(ReadColorPlus(br));
			}
			else
			{
				int ind2 = br.ReadInt32();
				if (_table.ContainsKey(ind2))
				{
					m_brush = _table[ind2] as Brush;
				}
			}
			if (_table.ContainsKey(ind))
			{
				GraphicsPath path = _table[ind] as GraphicsPath;
				EmfPath(path, true);
			}
			m_brush = bb;
			m_pen = pn;
		}

		void EmfPlusFillPie(int flags, BinaryReader br)
		{
            bool noColor = (flags & 0x8000) != 0;
			bool compressed = (flags & 0x4000) != 0;
			Pen pn = m_pen;
			m_pen = null;
			Brush bb = m_brush;
			if (noColor)
			{
				m_brush = new SolidBrush(ReadColorPlus(br));
			}
			else
			{
				int ind = br.ReadInt32();
				if (_table.ContainsKey(ind))
				{
					m_brush = _table[ind] as Brush;
				}
			}
			float startAngle = br.ReadSingle();
			float sweepAngle = br.ReadSingle();
			RectangleF rc = RectangleF.Empty;
			if (compressed)
			{
				rc = ReadRectangleS(br);
			}
			else
			{
				rc = ReadRectangleF(br);
			}
			EmfPieArc(rc, startAngle, sweepAngle, true, true);
			m_brush = bb;
			m_pen = pn;
		}

		/// <summary>
		/// Points are read as in the draw records, and the first is repeated at the end to close
		/// the polygon.
		/// </summary>
		void EmfPlusFillPolygon(int flags, BinaryReader br)
		{
			bool noColor = (flags & 0x8000) != 0;
			bool compressed = (flags & 0x4000) != 0;
			bool bDiff = (flags & 0x100) != 0;
			Pen br_Pen = m_pen;
			m_pen = null;
			Brush br_Brush = m_brush;
			if (noColor)
			{
				m_brush = new SolidBrush(ReadColorPlus(br));
			}
			else
			{
				int ind = br.ReadInt32();
				if (_table.ContainsKey(ind))
				{
					m_brush = _table[ind] as Brush;
				}
			}
			int count = br.ReadInt32();
			List<PointF> points = new List<PointF>();
			for (int i = 0; i < count; i++)
			{
				if (bDiff)
				{
					points.Add(PointF.Add(m_currPoint, ReadSizeByte(br)));
				}
				else if (compressed)
				{
					points.Add(ReadPointShort(br));
				}
				else
				{
					points.Add(ReadPointF(br));
				}
			}
			if (points.Count > 0)
			{
				points.Add(points[0]);
			}
			PointF[] pts = points.ToArray();
			EmfPolygon(pts, true);
			m_brush = br_Brush;
			m_pen = br_Pen;
		}
		
		/// <summary>
		/// Each rectangle is filled with the record's brush and no pen.
		/// </summary>
		void EmfPlusFillRects(int flags, BinaryReader br)
		{
			bool noColor = (flags & 0x8000) != 0;
			bool compressed = (flags & 0x4000) != 0;
			Pen pn = m_pen;
			m_pen = null;
			Brush bb = m_brush;
			if (noColor)
			{
				m_brush = new SolidBrush(ReadColorPlus(br));
			}
			else
			{
				int ind = br.ReadInt32();
				if (_table.ContainsKey(ind))
				{
					m_brush = _table[ind] as Brush;
				}
			}
			int count = br.ReadInt32();
			List<RectangleF> rects = new List<RectangleF>();

			for (int i = 0; i < count; i++)
			{
				if (compressed)
				{
					rects.Add(ReadRectangleS(br));
				}
				else
				{
					rects.Add(ReadRectangleF(br));
				}
			}
			for (int i = 0; i < rects.Count; i++)
			{
				EmfFillRectangle(rects[i]);
			}
			m_brush = bb;
			m_pen = pn;
		}
		
		void EmfPlusFillRegion(int flags, BinaryReader br)
		{
            bool noColor = (flags & 0x8000) != 0;
			int ind = flags & 0xFF;
			Pen pn = m_pen;
			m_pen = null;
			Brush bb = m_brush;
			if (noColor)
			{
				m_brush = new SolidBrush(ReadColorPlus(br));
			}
			else
			{
				int ind2 = br.ReadInt32();
				if (_table.ContainsKey(ind2))
				{
					m_brush = _table[ind2] as Brush;
				}
			}
			if (_table.ContainsKey(ind))
			{
				Region rgn = _table[ind] as Region;
				Matrix m = new Matrix();
				foreach (RectangleF rc in rgn.GetRegionScans(m))
				{
				}
			}
			m_brush = bb;
			m_pen = pn;
		}
		
		/// <summary>
		/// Bits 8 to 14 give the object type and the low byte the id. An existing entry with that
		/// id is removed first, so a later definition replaces the earlier one, and the new object
		/// is stored for draw records to look up. Type 0 and unknown types store nothing.
		/// </summary>
		void EmfPlusObject(int flags, BinaryReader br)
		{
			byte tp = (byte)((flags & 0x7F00) >> 8);
			byte ind = (byte)(flags & 0xFF);
			if (_table.ContainsKey(ind))
			{
				_table.Remove(ind);
			}
			switch (tp)
			{
				case 1: // brush
					Brush brush = ReadBrushPlus(br);
					_table.Add(ind, brush);
					break;
				case 2: // pen
					Pen pn = ReadPenPlus(br);
					_table.Add(ind, pn);
					break;
				case 3: // path
					GraphicsPath path = ReadPathPlus(br);
					_table.Add(ind, path);
					break;
				case 4: // region
					Region region = ReadRegionPlus(br);
					_table.Add(ind, region);
					break;
				case 5: // image
					Image img = ReadImagePlus(br);
					_table.Add(ind, img);
					break;
				case 6: // font
					Font font = ReadFontPlus(br);
					_table.Add(ind, font);
					break;
				case 7: // string format
					StringFormat sf = ReadStringFormatPlus(br);
					_table.Add(ind, sf);
					break;
				case 8: // image attributes
					ImageAttributes ia = ReadImageAttributePlus(br);
					_table.Add(ind, ia);
					break;
				case 9: // custom line cap
					CustomLineCap lc = ReadCustomLineCapPlus(br);
					_table.Add(ind, lc);
					break;
				case 0: // invalid
					break;
			}
		}

		void EmfPlusSerializableObject(int flags, int size, BinaryReader br)
		{
			/*Guid guid =*/ new Guid(br.ReadBytes(16));
			int valueSize = br.ReadInt32();
			/*byte[] value =*/ br.ReadBytes(valueSize);
		}
        #endregion

		#region EMF+ Deserializing
		/// <summary>
		/// A 32-bit ARGB value.
		/// </summary>
		Color ReadColorPlus(BinaryReader br)
		{
			return Color.FromArgb(br.ReadInt32());
		}

		/// <summary>
		/// Reads version and type and builds the GDI+ brush; any type or layout not handled ends in
		/// a black solid brush.
		/// </summary>
		Brush ReadBrushPlus(BinaryReader br)
		{
			uint version = br.ReadUInt32();
			int type = br.ReadInt32();
			switch (type)
			{
				case 0: // solid color
					return new SolidBrush(ReadColorPlus(br));
				case 1: // hatch fill
					return new HatchBrush((HatchStyle)br.ReadUInt32(),
									ReadColorPlus(br), ReadColorPlus(br));
				case 2: // texture fill
					int attr = br.ReadInt32();
					WrapMode wrapMode = (WrapMode)br.ReadInt32();
					Matrix matrix = null;
					// Attribute bit 0x02 means a transform matrix follows before the image.
					if ((attr & 0x02) != 0)
					{
						float m11 = br.ReadSingle();
						float m12 = br.ReadSingle();
						float m21 = br.ReadSingle();
						float m22 = br.ReadSingle();
						float dx = br.ReadSingle();
						float dy = br.ReadSingle();
						matrix = new Matrix(m11, m12, m21, m22, dx, dy);
					}
					// The texture image is read with ReadImagePlus and copied into a Bitmap for
					// the brush.
					Bitmap img = new Bitmap(ReadImagePlus(br));
					TextureBrush brush = new TextureBrush(img, wrapMode);
					if (matrix != null)
					{
						brush.MultiplyTransform(matrix);
					}
					return brush;
				case 3: // path gradient
					attr = br.ReadInt32();
					// Only read when attribute bit 0x01 is set: wrap mode, center color, center
					// point, a count, that many color and point pairs, then a boundary path. A
					// missing boundary falls through to the black brush.
					if ((attr & 0x01) != 0)
					{
						wrapMode = (WrapMode)br.ReadInt32();
						Color centerColor = ReadColorPlus(br);
						PointF ptCenterPt = ReadPointF(br);
						int count = br.ReadInt32();
						Color[] colors = new Color[count];
						PointF[] points = new PointF[count];
						for (int i = 0; i < count; i++)
						{
							colors[i] = ReadColorPlus(br);
							points[i] = ReadPointF(br);
						}
						PointF[] path = ReadPath(br);
						if (path.Length > 0)
						{
							PathGradientBrush br1 = new PathGradientBrush(path, wrapMode);
							if (count > 0)
							{
								float[] pos = new float[count];
								ColorBlend cb = new ColorBlend();
								cb.Colors = colors;
								cb.Positions = pos;
							}
							br1.CenterColor = centerColor;
							br1.CenterPoint = ptCenterPt;
							if ((attr & 0x02) != 0)
							{
								float m11 = br.ReadSingle();
								float m12 = br.ReadSingle();
								float m21 = br.ReadSingle();
								float m22 = br.ReadSingle();
								float dx = br.ReadSingle();
								float dy = br.ReadSingle();
								Matrix m = new Matrix(m11, m12, m21, m22, dx, dy);
								br1.MultiplyTransform(m);
							}
							return br1;
						}
					}
					break;
				case 4: // linear gradient
					/*attr =*/ br.ReadInt32();
					// Wrap mode, rectangle, start and end colors and eight skipped bytes; the
					// brush always runs horizontally.
					wrapMode = (WrapMode)br.ReadInt32();
					RectangleF rc = ReadRectangleF(br);
					Color c1 = ReadColorPlus(br);
					Color c2 = ReadColorPlus(br);
					/*long res =*/ br.ReadInt64();
					LinearGradientMode lm = LinearGradientMode.Horizontal;
					return new LinearGradientBrush(rc, c1, c2, lm) { WrapMode = wrapMode };
			}
			return new SolidBrush(Color.Black);
		}

		/// <summary>
		/// Pen data: version, type, attribute flags, alignment (skipped) and width, then the
		/// optional fields in the fixed order of their flag bits, and the pen's brush last.
		/// </summary>
		Pen ReadPenPlus(BinaryReader br)
		{
			// Read GpPenData
			/*uint version =*/ br.ReadUInt32();
			/*uint penType =*/ br.ReadUInt32();
			uint attr = br.ReadUInt32();
			/*int align =*/ br.ReadInt32();
            // The width is converted with ConvertSize like other EMF+ sizes.
            float width = ConvertSize(br.ReadSingle());

			// The current brush only serves to create the pen; color or brush come from the brush
			// read at the end.
			Pen pen = new Pen(m_brush, width);
			if ((attr & 0x01) != 0)
			{
				// GpPenMatrix
				float m11 = br.ReadSingle();
				float m12 = br.ReadSingle();
				float m21 = br.ReadSingle();
				float m22 = br.ReadSingle();
				float dx = br.ReadSingle();
				float dy = br.ReadSingle();
				Matrix matrix = new Matrix(m11, m12, m21, m22, dx, dy);
				pen.MultiplyTransform(matrix);
			}
			if ((attr & 0x02) != 0)
			{
				pen.StartCap = (LineCap)br.ReadInt32();
			}
			if ((attr & 0x04) != 0)
			{
				pen.EndCap = (LineCap)br.ReadInt32();
			}
			if ((attr & 0x08) != 0)
			{
				pen.LineJoin = (LineJoin)br.ReadInt32();
			}
			if ((attr & 0x10) != 0)
			{
				pen.MiterLimit = br.ReadSingle();
			}
			if ((attr & 0x20) != 0)
			{
				pen.DashStyle = (DashStyle)br.ReadInt32();
			}
			if ((attr & 0x40) != 0)
			{
				pen.DashCap = (DashCap)br.ReadInt32();
			}
			if ((attr & 0x80) != 0)
			{
				pen.DashOffset = br.ReadSingle();
			}
			if ((attr & 0x100) != 0)
			{
				uint count = br.ReadUInt32();
				List<float> f = new List<float>();
				for (int i = 0; i < count; i++)
				{
					f.Add(br.ReadSingle());
				}
				pen.DashPattern = f.ToArray();
			}
			if ((attr & 0x200) != 0)
			{
				pen.Alignment = (PenAlignment)br.ReadInt32();
			}
			if ((attr & 0x400) != 0)
			{
				uint count = br.ReadUInt32();
				List<float> f = new List<float>();
				for (int i = 0; i < count; i++)
				{
					f.Add(br.ReadSingle());
				}
				pen.CompoundArray = f.ToArray();
			}
			if ((attr & 0x800) != 0)
			{
				// A 32-bit size precedes each custom cap and is skipped.
				br.ReadUInt32();
				pen.CustomStartCap = ReadCustomLineCapPlus(br);
			}
			if ((attr & 0x1000) != 0)
			{
				br.ReadUInt32();
				pen.CustomEndCap = ReadCustomLineCapPlus(br);
			}

			// A linear gradient gives the pen its first color. Any other brush, solid ones
			// included, is set as the pen's brush, after a solid brush has also set the color.
			Brush brush = ReadBrushPlus(br);
			if (brush is SolidBrush)
			{
				pen.Color = ((SolidBrush)brush).Color;
			}
			if (brush is LinearGradientBrush)
			{
				pen.Color = ((LinearGradientBrush)brush).LinearColors[0];
			}
			else
			{
				pen.Brush = brush;
			}
			return pen;
		}

		/// <summary>
		/// Version, point count and a 16-bit flag word with a skipped word, then the points in the
		/// form the flags select. With flag 0x1000, one type byte per point follows and runs of
		/// equal type become line or Bezier segments; without it, all points form one closed
		/// polyline.
		/// </summary>
		GraphicsPath ReadPathPlus(BinaryReader br)
		{
			br.ReadUInt32();
			GraphicsPath path = new GraphicsPath();
			int count = br.ReadInt32();
			ushort flags = br.ReadUInt16();
			br.ReadUInt16();
			bool compressed = (flags & 0x4000) != 0;
			bool bCompress = (flags & 0x1000) != 0;
			bool bDiff = (flags & 0x100) != 0;
			PointF[] points = new PointF[count];
			byte[] tp = new byte[count];
			for(int i = 0; i < count; i++)
			{
				if (bDiff)
				{
					points[i] = PointF.Add(m_currPoint, ReadSizeByte(br));
				}
				else if (compressed)
				{
					points[i] = ReadPointShort(br);
				}
				else
				{
					points[i] = ReadPointF(br);
				}
			}
			if (bCompress)
			{
				for (int i = 0; i < points.Length; i++)
				{
					tp[i] = br.ReadByte();
				}
				// Type 0 (figure start) matches the initial lastType, so a start point stays in
				// pts and opens the next run. Example: types 0,1,1,0x81 give one AddLines over all
				// four points and a CloseFigure. i runs one past the end to flush the last run.
				byte lastType = 0;
				List<PointF> pts = new List<PointF>();
				for (int i = 0; i <= points.Length; i++)
				{
					// A figure's closing point (its type with 0x80) joins the group before it.
					if (i < points.Length && (lastType == tp[i] || (lastType | 0x80) == tp[i]))
					{
						pts.Add(points[i]);
						lastType = tp[i];
					}
					else
					{
						switch (lastType)
						{
							case 0x01:
								path.AddLines(pts.ToArray());
								pts.Clear();
								break;
							case 0x03:
								path.AddBeziers(pts.ToArray());
								pts.Clear();
								break;
							case 0x81:
								path.AddLines(pts.ToArray());
								path.CloseFigure();
								pts.Clear();
								break;
							case 0x83:
								path.AddBeziers(pts.ToArray());
								path.CloseFigure();
								pts.Clear();
								break;
						}
						if (i == points.Length)
						{
							break;
						}
						lastType = tp[i];
						pts.Add(points[i]);
					}
				}
			}
			else
			{
				path.AddLines(points);
				path.CloseFigure();
			}
			return path;
		}

		/// <summary>
		/// Version, then the child count, read as count plus one nodes. Rectangle and path nodes
		/// are held until the next combine node applies them to the region and clears them, while
		/// empty and infinite nodes reset the region at once. A new Region starts infinite.
		/// </summary>
		Region ReadRegionPlus(BinaryReader br)
		{
			uint version = br.ReadUInt32();
			Region region = new Region();
			int count = 1 + br.ReadInt32();
			GraphicsPath path = null;
			RectangleF rect = RectangleF.Empty;
			for (int i = 0; i < count; i++)
			{
				int type = br.ReadInt32();
				switch (type)
				{
					case 1: // and
						if (path != null)
						{
							region.Intersect(path);
							path = null;
						}
						else if (rect != RectangleF.Empty)
						{
							region.Intersect(rect);
							rect = RectangleF.Empty;
						}
						break;
					case 2: // or
						if (path != null)
						{
							region.Union(path);
							path = null;
						}
						else if (rect != RectangleF.Empty)
						{
							region.Union(rect);
							rect = RectangleF.Empty;
						}
						break;
					case 3: // xor
						if (path != null)
						{
							region.Xor(path);
							path = null;
						}
						else if (rect != RectangleF.Empty)
						{
							region.Xor(rect);
							rect = RectangleF.Empty;
						}
						break;
					case 4: // exclude
						if (path != null)
						{
							region.Exclude(path);
							path = null;
						}
						else if (rect != RectangleF.Empty)
						{
							region.Exclude(rect);
							rect = RectangleF.Empty;
						}
						break;
					case 5: // complement
						if (path != null)
						{
							region.Complement(path);
							path = null;
						}
						else if (rect != RectangleF.Empty)
						{
							region.Complement(rect);
							rect = RectangleF.Empty;
						}
						break;
					case 0x10000000: // rectangle data
						rect = ReadRectangleF(br);
						break;
					// A path node carries a 32-bit size before the path data.
					case 0x10000001: // path data
						/*int size =*/ br.ReadInt32();
						path = ReadPathPlus(br);
						break;
					case 0x10000002: // empty
						region.MakeEmpty();
						break;
					case 0x10000003: // infinite
						region.MakeInfinite();
						break;
				}
			}
			return region;
		}

		/// <summary>
		/// Em size, unit, style, a reserved word, then the name length in characters and the UTF-16
		/// name.
		/// </summary>
		Font ReadFontPlus(BinaryReader br)
		{
			/*uint version =*/ br.ReadUInt32();
			float size = br.ReadSingle();
			GraphicsUnit unit = (GraphicsUnit)br.ReadInt32();
			FontStyle fs = (FontStyle)br.ReadInt32();
			/*uint reserved =*/ br.ReadUInt32();
			int count = br.ReadInt32();
			byte[] buf = br.ReadBytes(count * 2);
			string name = Encoding.Unicode.GetString(buf);
			return new Font(name, size, fs, unit);
		}

		/// <summary>
		/// Checks that height rows of stride bytes, the last only as long as its pixels need, fit
		/// in the buffer; long arithmetic keeps large values from overflowing. Example: width 10 at
		/// 32 bits per pixel needs 40 bytes per row, so stride 40 and height 5 need 4 × 40 + 40 =
		/// 200 bytes.
		/// </summary>
		private static bool IsBitmapDataInBounds(int width, int height, int stride, PixelFormat pf, int length)
		{
			if (width <= 0 || height <= 0 || stride <= 0)
				return false;
			long rowBytes = ((long)width * Image.GetPixelFormatSize(pf) + 7) / 8;
			if (rowBytes <= 0 || stride < rowBytes)
				return false;
			return (long)stride * (height - 1) + rowBytes <= length;
		}

		Image ReadImagePlus1(BinaryReader br)
		{
			/*uint version =*/ br.ReadUInt32();
			int totalRecord = (int)br.BaseStream.Length;
			int typeImage = br.ReadInt32();
			Image img = null;
			if (typeImage == 1)
			{
				int width = br.ReadInt32();
				int height = br.ReadInt32();
				int stride = br.ReadInt32();
				uint format = br.ReadUInt32();
				bool compressed = br.ReadInt32() == 1;
				byte[] buf = br.ReadBytes(totalRecord - 24);

				if (compressed)
				{
					using (MemoryStream ms = new MemoryStream(buf))
					{
						img = Image.FromStream(ms);
					}
				}
				else
				{
					PixelFormat pf = (PixelFormat)format;
					if (!IsBitmapDataInBounds(width, height, stride, pf, buf.Length))
					{
						return null;
					}
					GCHandle h = GCHandle.Alloc(buf, GCHandleType.Pinned);
					try
					{
						img = new Bitmap(width, height, stride, pf, h.AddrOfPinnedObject());
					}
					finally
					{
						h.Free();
					}
				}
			}
			else if (typeImage == 2)
			{
				/*int signature =*/ br.ReadInt32();
				int size = br.ReadInt32();

				using (MemoryStream ms = new MemoryStream(br.ReadBytes(size)))
				{
						try
						{
							img = Image.FromStream(ms);
						}
						catch(Exception)
						{
							img = null;
						}
				}
			}
			return img;
		}
		/// <summary>
		/// Version and image type follow; type 1 is a bitmap, type 2 a metafile, and anything else
		/// yields null.
		/// </summary>
		Image ReadImagePlus(BinaryReader br)
		{
			/*uint version =*/ br.ReadUInt32();
			int totalRecord = (int)br.BaseStream.Length;
			int typeImage = br.ReadInt32();
			Image img = null;
			if (typeImage == 1)
			{
				int width = br.ReadInt32();
				int height = br.ReadInt32();
				int stride = br.ReadInt32();
				uint format = br.ReadUInt32();
				bool compressed = br.ReadInt32() == 1;
				// Twenty-eight header bytes have been read so far. ReadBytes stops at the end of
				// the stream, so asking for the length minus 24 returns all remaining pixel data.
				byte[] buf = br.ReadBytes(totalRecord - 24);

				if (compressed)
				{
					// The stream stays open because GDI+ keeps reading from it for the life of an
					// image loaded with Image.FromStream.
					MemoryStream ms = new MemoryStream(buf);
					img = Image.FromStream(ms);
				}
				else
				{
					PixelFormat pf = (PixelFormat)format;
					// Raw pixels are checked against width, height, stride and format first; data
					// that is too short yields null.
					if (!IsBitmapDataInBounds(width, height, stride, pf, buf.Length))
					{
						return null;
					}
					GCHandle h = GCHandle.Alloc(buf, GCHandleType.Pinned);
					try
					{
						// The buffer is pinned only while the wrapping bitmap exists. Copying into
						// a new Bitmap gives an image that owns its pixels, so the pin can be
						// freed afterwards.
						using (Bitmap tmp = new Bitmap(width, height, stride, pf, h.AddrOfPinnedObject()))
						{
							img = new Bitmap(tmp);
						}
					}
					finally
					{
						h.Free();
					}
				}
			}
			else if (typeImage == 2)
			{
				/*int signature =*/ br.ReadInt32();
				int size = br.ReadInt32();

				// Metafile data is a signature (skipped), a byte size and the data; data that
				// cannot be decoded yields null.
				MemoryStream ms = new MemoryStream(br.ReadBytes(size));
				try
				{
					img = Image.FromStream(ms);
				}
				catch(Exception)
				{
					img = null;
				}
			}
			return img;
		}

        /// <summary>
        /// Fixed fields come in stored order, then the counts for tab stops and character ranges,
        /// whose values follow after all fixed fields. Language, alignment, hotkey handling,
        /// trimming, tab stops and digit substitution are applied to the new format.
        /// </summary>
        StringFormat ReadStringFormatPlus(BinaryReader br)
		{
			/*uint version =*/ br.ReadUInt32();
			StringFormatFlags formatFlags = (StringFormatFlags)br.ReadInt32();
			int language = br.ReadInt32();
			StringAlignment align = (StringAlignment)br.ReadInt32();
			StringAlignment lineAlign = (StringAlignment)br.ReadInt32();
			StringDigitSubstitute digitSbt = (StringDigitSubstitute)br.ReadInt32();
			int digitLang = br.ReadInt32();
			float firstLine = br.ReadSingle();
			HotkeyPrefix hotkeyPrefix = (HotkeyPrefix)br.ReadInt32();
			float leading = br.ReadSingle();
			float trailing = br.ReadSingle();
			float gap = br.ReadSingle();
			StringTrimming trimming = (StringTrimming)br.ReadInt32();
			int tabCount = br.ReadInt32();
			float[] tabs = new float[tabCount];
			int rangeCount = br.ReadInt32();
			CharacterRange[] ranges = new CharacterRange[rangeCount];

			for (int i = 0; i < tabCount; i++)
			{
				tabs[i] = br.ReadSingle();
			}
			for (int i = 0; i < rangeCount; i++)
			{
				ranges[i].First = br.ReadInt32();
				ranges[i].Length = br.ReadInt32();
			}
			StringFormat sf = new StringFormat(formatFlags, language);
			sf.Trimming = trimming;
			sf.Alignment = align;
			sf.LineAlignment = lineAlign;
			sf.HotkeyPrefix = hotkeyPrefix;
			sf.SetTabStops(firstLine, tabs);
			sf.SetDigitSubstitution(digitLang, digitSbt);
			// SetMeasurableCharacterRanges is only called when ranges exist.
			if (rangeCount > 0)
				sf.SetMeasurableCharacterRanges(ranges);
			return sf;
		}

		/// <summary>
		/// Only the wrap mode and clamp color are applied to the attributes.
		/// </summary>
		ImageAttributes ReadImageAttributePlus(BinaryReader br)
		{
			/*uint version =*/ br.ReadUInt32();
			/*int reserved1 =*/ br.ReadInt32();
			WrapMode wrap = (WrapMode)br.ReadInt32();
			Color clampColor = ReadColorPlus(br);
			int hasClampColor = br.ReadInt32();
			int objectClamp = br.ReadInt32();
			bool clamp = hasClampColor != 0;
			ImageAttributes ia = new ImageAttributes();
			ia.SetWrapMode(wrap, clampColor);
			return ia;
		}

        /// <summary>
        /// Type 1 is an adjustable arrow: width, height, middle inset, fill flag, stroke caps,
        /// join, miter, width scale and two points. Other types read cap flags and base cap data;
        /// bit 1 adds a fill path and bit 2 a stroke path, each preceded by a skipped 32-bit value.
        /// </summary>
        private CustomLineCap ReadCustomLineCapPlus(BinaryReader br)
        {
            /*int version =*/ br.ReadUInt32();
            int type = br.ReadInt32();
			if (type == 1)
			{
				float width = br.ReadSingle();
				float height = br.ReadSingle();
				float middle = br.ReadSingle();
				bool fill = br.ReadInt32() == 1;
				LineCap startCap = (LineCap)br.ReadInt32();
				LineCap endCap = (LineCap)br.ReadInt32();
				LineJoin join = (LineJoin)br.ReadInt32();
				float miter = br.ReadSingle();
				float scale = br.ReadSingle();
				PointF off = ReadPointF(br);
				PointF wo = ReadPointF(br);
				AdjustableArrowCap cap = new AdjustableArrowCap(width, height) {MiddleInset = middle, Filled= fill, WidthScale = scale, StrokeJoin = join };
				cap.SetStrokeCaps(startCap, endCap);
				return cap;
			}
			else
			{
				int capFlags = br.ReadInt32();
				LineCap baseCap = (LineCap)br.ReadInt32();
				float baseInset = br.ReadSingle();
				LineCap startCap = (LineCap)br.ReadInt32();
				LineCap endCap = (LineCap)br.ReadInt32();
				LineJoin join = (LineJoin)br.ReadInt32();
				/*float miter =*/ br.ReadSingle();
				float scale = br.ReadSingle();
				/*PointF off =*/ ReadPointF(br);
				/*PointF wo =*/ ReadPointF(br);
				GraphicsPath fillPath = null;
				GraphicsPath strokePath = null;
				if ((capFlags & 1) != 0)
				{
					/*int fillPathType =*/ br.ReadInt32();
					fillPath = ReadPathPlus(br);
				}
				if ((capFlags & 2) != 0)
				{
					/*int strokePathType =*/ br.ReadInt32();
					strokePath = ReadPathPlus(br);
				}
				CustomLineCap lc = new CustomLineCap(fillPath, strokePath, baseCap) { BaseInset = baseInset, StrokeJoin = join, WidthScale = scale };
				lc.SetStrokeCaps(startCap, endCap);
				return lc;
			}
        }

		/// <summary>
		/// Bits 8 to 14 give the smoothing mode, and bit 15 turns antialiasing on.
		/// </summary>
		void EmfPlusSetAntiAliasMode(int flags)
		{
			_smoothingMode = (SmoothingMode)((flags & 0x7F00) >> 8);
			_antiAlias = (flags & 0x8000) != 0;
		}

		/// <summary>
		/// The compositing, quality, interpolation and pixel offset records keep their value in
		/// bits 8 to 15 of the flags, and the value is stored for derived classes.
		/// </summary>
		void EmfPlusSetCompositingMode(int flags)
		{
			_compositingMode = (CompositingMode)((flags & 0xFF00) >> 8);
		}

		void EmfPlusSetCompositingQuality(int flags)
		{
			_compositingQuality = (CompositingQuality)((flags & 0xFF00) >> 8);
		}

		void EmfPlusSetInterpolationMode(int flags)
		{
			_interpolationMode = (InterpolationMode)((flags & 0xFF00) >> 8);
		}

		void EmfPlusSetPixelOffsetMode(int flags)
		{
			_pixelOffsetMode = (PixelOffsetMode)((flags & 0xFF00) >> 8);
		}

		void EmfPlusSetRenderingOrigin(BinaryReader br)
		{
			// Read as 32-bit integers and converted like EMF points; EmfPlusDrawDriverString
			// places its text there.
			_renderingOrigin = ReadPoint(br);
		}
	
		void EmfPlusSetTextContrast(int flags)
		{
			// Contrast sits in bits 4 to 15; for example, flags 0x0640 give 0x064, which is 100.
			_textContrast = (flags & 0xFFF0) >> 4;
		}
	
		void EmfPlusSetTextRenderingHint(int flags)
		{
			_textRenderingHint = (TextRenderingHint)((flags & 0xFF00) >> 8);
		}
	
		/// <summary>
		/// The current EMF+ world matrix is cloned and pushed. The save id is read, but Restore
		/// pops in order rather than by id.
		/// </summary>
		void EmfPlusSave(int flags, BinaryReader br)
		{
			/*int ind =*/ br.ReadInt32();
			_transformStack.Push(_transform != null ? _transform.Clone() : null);
		}
		
		void EmfPlusBeginContainer(BinaryReader br)
		{
			/*int ind1=*/ br.ReadInt32();
			/*int ind2=*/ br.ReadInt32();
		}
		
		void EmfPlusBeginContainerNoParams(int flags)
		{
		}
		
		void EmfPlusEndContainer(int flags)
		{
		}
		
		void EmfPlusRestore(BinaryReader br)
		{
			/*int ind =*/ br.ReadInt32();
			// Every Restore needs an earlier Save, since popping an empty stack throws
			// InvalidOperationException; a pushed null brings back the identity state.
			_transform = _transformStack.Pop();
		}

		void EmfPlusSave(BinaryReader br)
		{
			/*int ind =*/ br.ReadInt32();
		}

		void EmfPlusSetTSClip(int flags, BinaryReader br)
		{
			bool alt = (flags & 0x0001) != 0;
			int count = (flags & 0xFFFE) >> 1;
			List<RectangleF> rects = new List<RectangleF>();
			for (int i = 0; i < count; i++)
			{
				if (alt)
				{
					rects.Add(ReadRectangleS(br));
				}
				else
				{
					rects.Add(ReadRectangleF(br));
				}
			}
		}

		void EmfPlusSetTSGraphics(int flags, BinaryReader br)
		{
			/*uint version =*/ br.ReadByte();
			/*uint antiAliasingMode =*/ br.ReadByte();
			/*uint textContrastMode =*/ br.ReadByte();
			/*uint textRenderingMode =*/ br.ReadByte();

			/*uint compositingMode =*/ br.ReadUInt16();
			/*uint compositingQuality =*/ br.ReadUInt16();
			/*uint interpolationMode =*/ br.ReadUInt16();

			/*uint pixelOffsetMode =*/ br.ReadByte();
			/*uint fill =*/ br.ReadByte();

			float m11 = br.ReadSingle();
			float m12 = br.ReadSingle();
			float m21 = br.ReadSingle();
			float m22 = br.ReadSingle();
			float dx = br.ReadSingle();
			float dy = br.ReadSingle();
			Matrix m = new Matrix(m11, m12, m21, m22, dx, dy);
		}

		/// <summary>
		/// Flag 0x2000 appends the matrix, applying it after the current transform; otherwise it is
		/// prepended. With no transform yet, the matrix is taken as it is.
		/// </summary>
		void EmfPlusMultiplyWorldTransform(int flags, BinaryReader br)
		{
			float m11 = br.ReadSingle();
			float m12 = br.ReadSingle();
			float m21 = br.ReadSingle();
			float m22 = br.ReadSingle();
			float dx = br.ReadSingle();
			float dy = br.ReadSingle();
			Matrix m = new Matrix(m11, m12, m21, m22, dx, dy);
			if (_transform == null)
			{
				_transform = m;
			}
			else
			{
				_transform.Multiply(m, (flags & 0x2000) != 0 ? MatrixOrder.Append : MatrixOrder.Prepend);
			}
		}

		/// <summary>
		/// After disposal and null, ConvertPoint skips the world matrix step.
		/// </summary>
		void EmfPlusResetWorldTransform()
		{
			if (_transform != null)
			{
				_transform.Dispose();
			}
			_transform = null;
		}

		/// <summary>
		/// Rotation is appended, so it acts after the existing transform, while Scale and Translate
		/// below use Matrix's default of prepending.
		/// </summary>
		void EmfPlusRotateWorldTransform(int flags, BinaryReader br)
		{
			float angle = br.ReadSingle();
			if (_transform == null)
			{
				_transform = new Matrix();
			}
			_transform.Rotate(angle, MatrixOrder.Append);
		}

		void EmfPlusScaleWorldTransform(int flags, BinaryReader br)
		{
			float scaleX = br.ReadSingle();
			float scaleY = br.ReadSingle();
			if (_transform == null)
			{
				_transform = new Matrix();
			}
			_transform.Scale(scaleX, scaleY);
		}

		void EmfPlusSetPageTransform(int flags, BinaryReader br)
		{
			// The page unit comes from the low byte of the flags, and the scale value follows in
			// the record.
			_pageUnit = (GraphicsUnit)(flags & 0xFF);
			_pageScale = br.ReadSingle();
		}

		void EmfPlusSetWorldTransform(BinaryReader br)
		{
			float m11 = br.ReadSingle();
			float m12 = br.ReadSingle();
			float m21 = br.ReadSingle();
			float m22 = br.ReadSingle();
			float dx = br.ReadSingle();
			float dy = br.ReadSingle();
			_transform = new Matrix(m11, m12, m21, m22, dx, dy);
		}

		/// <summary>
		/// Matrix.Translate prepends by default, so the offset is applied in the space before the
		/// existing transform.
		/// </summary>
		void EmfPlusTranslateWorldTransform(int flags, BinaryReader br)
		{
			float dx = br.ReadSingle();
			float dy = br.ReadSingle();
			if (_transform == null)
			{
				_transform = new Matrix();
			}
			_transform.Translate(dx, dy);
		}
		#endregion

		/// <summary>
		/// Fills a given <see cref="Image">image</see> with the specified <see cref="ImageAttributes">attributes</see>.
		/// </summary>
		/// <param name="img">The <see cref="Image"/> that should be processed.</param>
		/// <param name="ia">The <see cref="ImageAttributes"/> to be applied.</param>
		/// <returns>A filled image with specified attributes.</returns>
		/// <remarks>
		/// For some reason, a <see cref="Graphics"/> object doesn'n apply attributes to a metafile.
		/// So we should create an intermediate <see cref="Bitmap"/> object.
		/// </remarks>
		internal static Image ApplyAttributes(Image img, ImageAttributes ia)
		{
			// Metafiles and null attributes return the input image. Other images are drawn once
			// through the attributes into a new bitmap of the same pixel size, which is returned
			// to the caller.
			if (ia == null || img is Metafile)
			{
				return img;
			}
			int width = img.Width;
			int height = img.Height;
			Bitmap bmp = new Bitmap(width, height);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.DrawImage(img, new Rectangle(0, 0, width, height), 
					0, 0, width, height, GraphicsUnit.Pixel, ia);
			}
			return bmp;
		}

		internal float GetAngleFromTrasform()
		{
			return GetAngleFromMatrix(_transform);
		}

		/// <summary>
		/// The angle comes from the second and fourth matrix elements through atan2, in degrees,
		/// moved into 0 to 360. Example: a 30 degree rotation has elements 0.5 and 0.866, giving
		/// 30, and -90 degrees comes out as 270. Scaling and shear also affect the result, and a
		/// null matrix gives 0.
		/// </summary>
		internal static float GetAngleFromMatrix(Matrix matrix)
		{
			if (matrix == null || matrix.Elements == null || matrix.Elements.Length != 6)
			{
				return 0;
			}
			float[] elem = matrix.Elements;
			//Rotation matrix
			float angle = (float)(Math.Atan2(elem[1], elem[3]) * 180 / Math.PI);
			while (angle < 0)
			{
				angle = 360 + angle;
			}
			return angle;
		}
	}
}
