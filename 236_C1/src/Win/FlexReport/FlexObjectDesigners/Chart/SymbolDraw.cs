/*
 * Draws chart point markers (box, circle, diamond, triangles, star, bars and crosses) with GDI+,
 * centred on a given point. A caller sets the shape, colour and size, and optionally an outline
 * colour and width (Color2, Size2) and a transform, then calls Draw, which switches on the shape
 * to one of the Draw* methods. Each of those goes through DrawPrep, which creates the pens and
 * brush on demand and maps the centre through the transform. It then builds the shape's vertices
 * relative to the origin and caches them in _points. Property setters drop the cached pens, brush
 * or vertices when a value they depend on changes, so they are rebuilt on the next draw, and
 * Dispose releases them.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.FlexReport.Chart;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
    internal class SymbolDraw
	{
		/// <summary>
		/// Private clone of the matrix passed in. Only the symbol's centre is mapped through it,
		/// not the vertices, so the marker keeps its pixel size.
		/// </summary>
		Matrix _transform;

		Color _color;
		/// <summary>
		/// Outline colour. Color.Empty, the default, means no outline: DrawPrep then leaves _pen2
		/// null, which selects the plain drawing path in every Draw* method.
		/// </summary>
		Color _color2 = Color.Empty;
		int _size;
		/// <summary>
		/// Outline width in pixels. Draw clamps it to _size before drawing.
		/// </summary>
		int _size2 = 1;
		ChartSymbolShape _symbolShape;

		// This is the size needed to draw the symbol. It may be different from
		// _size due to the drawing of the outline.
		int _actualSize = 0;

		/// <summary>
		/// Drawing resources created on demand by DrawPrep and shared by all shapes: _brush fills,
		/// _pen strokes the symbol and _pen2 strokes the outline.
		/// </summary>
		Brush _brush = null;
        Pen _pen = null;
        Pen _pen2 = null;
		/// <summary>
		/// Vertices of the current shape relative to the centre, built by the first Draw* call and
		/// reused until Size, Type or Transform changes. In the two-point box and circle form, the
		/// second entry holds the width and height, not a second corner.
		/// </summary>
		Point[] _points = null;

		/// <summary>
		/// DivSqrt2 scales the ends of diagonal arms so that (p·0.707, p·0.707) lies at distance p,
		/// like a straight arm. Div3 and DivSqrt3 size the triangle.
		/// </summary>
		private const float Sqrt2 = 1.4142135f;
		private const float DivSqrt2 = 0.70710677f;
		private const float Sqrt3 = 1.7320508f;
		private const float DivSqrt3 = 0.57735026f;
		private const float Div3 = 0.33333334f;

		/// <summary>
		/// Shared by all constructors. _actualSize starts equal to size and is refined by the first
		/// draw to include the pen width.
		/// </summary>
		private void Init(ChartSymbolShape type, Color color, int size, Matrix transform)
		{
			_symbolShape = type;
			_color = color;
			_size = size;
			_actualSize = size;
			_transform = transform == null ? null : transform.Clone();
		}

		/// <summary>
		/// Releases the cloned transform and the pens and brush. A later draw would recreate the
		/// pen and brush through DrawPrep, but without the transform.
		/// </summary>
		public void Dispose()
		{
			if (_transform != null)
			{
				_transform.Dispose();
				_transform = null;
			}

			if (_brush != null)
			{
				_brush.Dispose();
				_brush = null;
			}

			if (_pen != null)
			{
				_pen.Dispose();
				_pen = null;
			}

			if (_pen2 != null)
			{
				_pen2.Dispose();
				_pen2 = null;
			}
		}

		public SymbolDraw()
		{
			Init(ChartSymbolShape.None, Color.Black, 0, null);
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public SymbolDraw(ChartSymbolShape type, Color color, int size)
		{
			Init(type, color, size, null);
		}
		
		/// <summary>
		/// Constructor.
		/// </summary>
		public SymbolDraw(ChartSymbolShape type, Color color, int size, Matrix transform)
		{
			Init(type, color, size, transform);
		}

		/// <summary>
		/// Truncates toward zero through Utils.AsInt, so 0.5 becomes 0 and 5.7 becomes 5.
		/// </summary>
		internal int AsInt(float fval)
		{
			return Utils.AsInt(fval);
		}

		internal int AsInt(double fval)
		{
			return Utils.AsInt(fval);
		}

		public Color Color
		{
			get { return _color; }
			// _brush and _pen both take their colour when created, so a change disposes them and
			// DrawPrep recreates them in the new colour. Setting the same colour keeps them.
			set
			{
				if (!(_color.Equals(value)))
				{
					if (_brush != null)
					{
						// Create a new one next time we draw.
						_brush.Dispose();
						_brush = null;
					}

					if (_pen != null)
					{
						// Create a new one next time we draw.
						_pen.Dispose();
						_pen = null;
					}
				}

				_color = value;
			}
		}

		public Color Color2
		{
			get { return _color2; }
			set
			{
				// When no outline pen exists yet, only the field changes, and DrawPrep creates the
				// pen with this colour on the next draw.
				if (!(_color2.Equals(value)))
				{
					// The outline pen is updated in place rather than recreated, because its width
					// and colour are its only state; Color.Empty removes it.
					if (_pen2 != null)
					{
						if (value.IsEmpty)
						{
							_pen2.Dispose();
							_pen2 = null;
						}
						else
						{
							_pen2.Color = value;
						}
					}
				}

				_color2 = value;
			}
		}

		/// <summary>
		/// Gets or sets the outline width. The outline is not included in the size.
		/// </summary>
		public int Size2
		{
			get { return _size2; }
			// The outline pen's width is updated in place. If there is no pen yet, DrawPrep uses
			// the new width when it creates one.
			set
			{
				if (_size2 != value)
				{
					if (_pen2 != null)
					{
						_pen2.Width = value;
					}
				}

				_size2 = value;
			}
		}

		public int Size
		{
			get { return _size; }
			// The vertices and the main pen width both derive from the size, so a change drops
			// both. _actualSize falls back to the raw size until the next draw recomputes it.
			set 
			{
				if (_size != value)
				{
					_points = null;

					if (_pen != null)
					{
						// Create a new one next time we draw.
						_pen.Dispose();
						_pen = null;
					}
				}

				_size = value;
				_actualSize = _size;
			}
		}

		public ChartSymbolShape Type
		{
			get { return _symbolShape; }
			// Every shape writes its own vertex layout into the shared _points, so switching shape
			// must drop the cache or the new shape would reuse the old vertices.
			set
			{
				if (_symbolShape != value)
				{
					_points = null;
				}

				_symbolShape = value; 
			}
		}

        public Matrix Transform
        {
			get { return _transform; }
			set 
			{ 
				// The matrix is cloned, so later changes to the caller's matrix have no effect
				// until it is assigned again.
				_transform = value == null ? null : value.Clone();
				_points = null;
			}
		}

		/// <summary>
		/// This is the extent of the symbol drawing. It is set during the drawing of the symbol.
		/// </summary>
        /// <remarks>This is really the size needed to draw the symbol. It may be different from
		/// _size due to the drawing of the outline.</remarks>
		internal int ActualSize
		{
			// For a circle of size 25 the pen is 2 wide, so after the first draw this reads 2·13 +
			// 1 = 27. Before any draw it equals Size.
			get { return _actualSize; }
		}

		/// <summary>
		/// Sets Pen and Brush. Sets the translated point. Returns <b>false</b>
		/// if nothing should be drawn.
		/// </summary>
		bool DrawPrep(ref PointF pf)
		{
			// A None shape or a zero size draws nothing and creates no resources.
			if (_symbolShape == ChartSymbolShape.None || _size == 0)
			{
				// Nothing to draw.
				return false;
			}

			// Pen width grows with the symbol: it is 1 below size 10 and otherwise size/10
			// truncated, so size 25 gives 2.
			if (_pen == null)
			{
				int width = 1;

				if (_size >= 10)
				{
					width = _size / 10; 
				}
				_pen = new Pen(_color, (float)width);
			}

			if (_brush == null)
			{
				_brush = new SolidBrush(_color);
			}
			// The outline pen exists only while Color2 is set, and its presence switches the Draw*
			// methods into outline mode.
			if ((!_color2.IsEmpty) && _pen2 == null)
				_pen2 = new Pen(_color2, (float)_size2);

			// Only the centre point is transformed. The ref parameter hands the mapped point back
			// to the calling Draw* method.
			if (_transform != null)
			{
				PointF[] pfs = new PointF[] { pf };
				_transform.TransformPoints(pfs);
				pf = pfs[0];
			}

			return true;
		}

		/// <summary>
		/// Translate our points to the position specified by p. Note that DrawPrep should
		/// be called first, as the translation is done there.
		/// </summary>
		Point[] GetAdjustedPoints(PointF p)
		{
			// Clones the array so the cached origin-relative vertices stay untouched. Each
			// coordinate of the centre is rounded once, so (10.4, 7.6) shifts every vertex by (10,
			// 8).
			Point[] adjusted = (Point[])_points.Clone();

			for (int i = 0; i < adjusted.Length; i++)
			{
				adjusted[i].X += (int)Math.Round(p.X, 0);
				adjusted[i].Y += (int)Math.Round(p.Y, 0);
			}

			return adjusted;
		}
		
		/// <param name="p">The center of the circle.</param>
		internal void DrawCircle(Graphics g, PointF p, bool fill)
		{
			if (DrawPrep(ref p))
			{
				if (_points == null)
				{
					// (size+1)>>1 is half the size rounded up. Size 9 gives 5, so the box starts
					// at (-5,-5) with width and height 10, and _actualSize is 10 plus half the pen
					// width truncated, which is 0 for a 1-pixel pen.
					int plusone = (_size + 1) >> 1;
					_points = new Point[] 
						{
							new Point(-plusone, -plusone), 
							new Point(plusone + plusone, plusone + plusone)
						};
					_actualSize = (2 * plusone) + AsInt(_pen.Width / 2);
				}

				int x = (int)Math.Round(p.X, 0);
				int y = (int)Math.Round(p.Y, 0);

				// With an outline, the main pen stroke is skipped and the fill sits directly
				// inside the outline. An unfilled circle with an outline therefore shows only the
				// outline.
				if (_pen2 == null)
				{
					g.DrawEllipse(_pen, _points[0].X + x, _points[0].Y + y, _points[1].X, _points[1].Y);
				}

				if (fill)
				{
					g.FillEllipse(_brush, _points[0].X + x, _points[0].Y + y, _points[1].X, _points[1].Y);
				}

				if (_pen2 != null)
				{
					// Outset alignment is set only for this stroke and restored to Center, because
					// _pen2 is shared with the line shapes, whose outline strokes are widened and
					// centred instead.
					_pen2.Alignment = PenAlignment.Outset;
					g.DrawEllipse(_pen2, _points[0].X + x, _points[0].Y + y, _points[1].X, _points[1].Y);
					_pen2.Alignment = PenAlignment.Center;
				}
			}
		}

		internal void DrawSquare(Graphics g, PointF p, bool fill)
		{
			if (DrawPrep(ref p))
			{
				if (_points == null)
				{
					// Same layout as the circle: the corner is at (-plusone,-plusone), then the
					// width and height are 2·plusone, so size 9 gives a 10×10 box.
					int plusone = (_size + 1) >> 1;
					_points = new Point[] 
						{
							new Point(-plusone, -plusone), 
							new Point(plusone + plusone, plusone + plusone)
						};
					_actualSize = (2 * plusone) + AsInt(_pen.Width / 2);
				}

				int x = (int)Math.Round(p.X, 0);
				int y = (int)Math.Round(p.Y, 0);

				if (_pen2 == null)
				{
					g.DrawRectangle(_pen, _points[0].X + x, _points[0].Y + y, _points[1].X, _points[1].Y);
				}

				if (fill)
				{
					g.FillRectangle(_brush, _points[0].X + x, _points[0].Y + y, _points[1].X, _points[1].Y);
				}

				if (_pen2 != null)
				{
					_pen2.Alignment = PenAlignment.Outset;
					g.DrawRectangle(_pen2, _points[0].X + x, _points[0].Y + y, _points[1].X, _points[1].Y);					
					_pen2.Alignment = PenAlignment.Center;
				}
			}
		}

		internal void DrawDiamond(Graphics g, PointF p, bool fill)
		{
			if (DrawPrep(ref p))
			{
				if (_points == null)
				{
					// Four vertices on the axes at distance plusone. Size 9 gives (0,-5), (5,0),
					// (0,5) and (-5,0).
					int plusone = (_size + 1) >> 1;
					_points = new Point[] 
						{
							new Point(0, -plusone),
							new Point(plusone, 0),
							new Point(0, plusone),
							new Point(-plusone, 0)
						};
					_actualSize = (2 * plusone) + AsInt(_pen.Width / 2);
				}

				Point[] adjusted = GetAdjustedPoints(p);

				if (_pen2 == null)
				{
					g.DrawPolygon(_pen, adjusted);
				}

				if (fill)
				{
					g.FillPolygon(_brush, adjusted);
				}

				if (_pen2 != null)
				{
					_pen2.Alignment = PenAlignment.Outset;
					g.DrawPolygon(_pen2, adjusted);
					_pen2.Alignment = PenAlignment.Center;
				}
			}
		}

		internal void DrawVerticalLine(Graphics g, PointF p)
		{
			if (DrawPrep(ref p))
			{
				if (_points == null)
				{
					// A segment from (0,-plusone) to (0,plusone), so size 9 gives a bar 10 pixels
					// long.
					int plusone = (_size + 1) >> 1;
					_points = new Point[]
						{
							new Point(0, - plusone),
							new Point(0, plusone)
						};
					_actualSize = (2 * plusone) + AsInt(_pen.Width / 2);
				}

				Point[] adjusted = GetAdjustedPoints(p);

				// Outline mode draws a wider line underneath and then the main line over it, both
				// with square caps so the outline also extends past the ends.
				if (_pen2 != null)
				{
					DrawOutlineLines(g, adjusted);
					DrawLinesWithSquareCaps(g, adjusted);
				}
				else
				{
					g.DrawLines(_pen, adjusted);
				}
			}
		}

		internal void DrawHorizontalLine(Graphics g, PointF p)
		{
			if (DrawPrep(ref p))
			{
				if (_points == null)
				{
					// Same as the vertical bar turned on its side.
					int plusone = (_size + 1) >> 1;
					_points = new Point[]
						{
							new Point(-plusone, 0),
							new Point(plusone, 0)
						};
					_actualSize = (2 * plusone) + AsInt(_pen.Width / 2);
				}

				Point[] adjusted = GetAdjustedPoints(p);

				if (_pen2 != null)
				{
					DrawOutlineLines(g, adjusted);
					DrawLinesWithSquareCaps(g, adjusted);
				}
				else
				{
					g.DrawLines(_pen, adjusted);
				}
			}
		}

		internal void DrawCross(Graphics g, PointF p)
		{
			if (DrawPrep(ref p))
			{
				if (_points == null)
				{
					// Points 0–1 form the horizontal arm and points 2–3 the vertical arm.
					int plusone = (_size + 1) >> 1;
					_points = new Point[] 
						{
							new Point(-plusone, 0),
							new Point(plusone, 0),
							new Point(0, -plusone), 
							new Point(0, plusone)
						};
					_actualSize = (2 * plusone) + AsInt(_pen.Width / 2);
				}

				Point[] adjusted = GetAdjustedPoints(p);

				if (_pen2 != null)
				{
					DrawOutlineLine(g, adjusted[0], adjusted[1]);
					DrawOutlineLine(g, adjusted[2], adjusted[3]);
					// Square caps make the main line reach as far as the outline's caps. The caps
					// are reset to Flat because _pen is shared with the plain drawing path.
					_pen.StartCap = LineCap.Square;
					_pen.EndCap = LineCap.Square;
					g.DrawLine(_pen, adjusted[0], adjusted[1]);
					g.DrawLine(_pen, adjusted[2], adjusted[3]);
					_pen.StartCap = LineCap.Flat;
					_pen.EndCap = LineCap.Flat;
				}
				else
				{
					g.DrawLine(_pen, adjusted[0], adjusted[1]);
					g.DrawLine(_pen, adjusted[2], adjusted[3]);
				}
			}
		}

		internal void DrawDiagCross(Graphics g, PointF p)
		{
			if (DrawPrep(ref p))
			{
				if (_points == null)
				{
					int plusone = (_size + 1) >> 1;
					// Arm ends are pulled in by 1/√2 so each diagonal arm is as long as a straight
					// arm. Size 9 gives plusone 5, then (int)(5·0.707) = 3, so the ends lie at
					// (±3, ±3) and _actualSize is 6 plus half the pen width.
					plusone = (int)(plusone * DivSqrt2); // sqrt(2)/ 2
					_points = new Point[] 
						{
							new Point(-plusone, -plusone),
							new Point(plusone, plusone),
							new Point(-plusone, plusone), 
							new Point(plusone, -plusone)
						};
					_actualSize = (2 * plusone) + AsInt(_pen.Width / 2);
				}

				Point[] adjusted = GetAdjustedPoints(p);

				if (_pen2 != null)
				{
					DrawOutlineLine(g, adjusted[0], adjusted[1]);
					DrawOutlineLine(g, adjusted[2], adjusted[3]);
					_pen.StartCap = LineCap.Square;
					_pen.EndCap = LineCap.Square;
					g.DrawLine(_pen, adjusted[0], adjusted[1]);
					g.DrawLine(_pen, adjusted[2], adjusted[3]);
					_pen.StartCap = LineCap.Flat;
					_pen.EndCap = LineCap.Flat;
				}
				else
				{
					g.DrawLine(_pen, adjusted[0], adjusted[1]);
					g.DrawLine(_pen, adjusted[2], adjusted[3]);
				}
			}
		}

		internal void DrawStar(Graphics g, PointF p)
		{
			if (DrawPrep(ref p))
			{
				if (_points == null)
				{
					int plusone = (_size + 1) >> 1;
					// Points 0–3 are the straight arms and points 4–7 the diagonal arms pulled in
					// by 1/√2; size 9 gives 5 and 3. _actualSize uses the reach of the straight
					// arms.
					int plusone2 = AsInt(plusone * DivSqrt2); // sqrt(2)/ 2
					_points = new Point[] 
						{
							new Point(-plusone, 0),
							new Point(plusone, 0),
							new Point(0, -plusone), 
							new Point(0, plusone),
							new Point(-plusone2, -plusone2),
							new Point(plusone2, plusone2),
							new Point(-plusone2, plusone2), 
							new Point(plusone2, -plusone2)
						};
					_actualSize = (2 * plusone) + AsInt(_pen.Width / 2);
				}

				Point[] adjusted = GetAdjustedPoints(p);

				if (_pen2 != null)
				{
					DrawOutlineLine(g, adjusted[0], adjusted[1]);
					DrawOutlineLine(g, adjusted[2], adjusted[3]);
					DrawOutlineLine(g, adjusted[4], adjusted[5]);
					DrawOutlineLine(g, adjusted[6], adjusted[7]);
					_pen.StartCap = LineCap.Square;
					_pen.EndCap = LineCap.Square;
					g.DrawLine(_pen, adjusted[0], adjusted[1]);
					g.DrawLine(_pen, adjusted[2], adjusted[3]);
					g.DrawLine(_pen, adjusted[4], adjusted[5]);
					g.DrawLine(_pen, adjusted[6], adjusted[7]);
					_pen.StartCap = LineCap.Flat;
					_pen.EndCap = LineCap.Flat;
				}
				else
				{
					g.DrawLine(_pen, adjusted[0], adjusted[1]);
					g.DrawLine(_pen, adjusted[2], adjusted[3]);
					g.DrawLine(_pen, adjusted[4], adjusted[5]);
					g.DrawLine(_pen, adjusted[6], adjusted[7]);
				}
			}
		}

		internal void DrawTriangle(Graphics g, PointF p, bool fill, bool inverted)
		{
			if (DrawPrep(ref p))
			{
				if (_points == null)
				{
					// For size 9, plusone = AsInt(3.0 + 0.5) = 3 and plusone2 = AsInt(5.196 + 0.5)
					// = 5. This gives the apex (0,-6) and base corners (±5, 3), so the centre sits
					// a third of the height up from the base.
					int plusone = AsInt((_size * Div3) + 0.5D);
					// Take height from inscribed circle, assume height is three time size of inscribed circle.
					int plusone2 = AsInt((_size * DivSqrt3) + 0.5D);

					if (inverted)
					{
						// Inverting flips the vertical offsets. The triangle then points down.
						plusone = -plusone;
					}

					_points = new Point[] 
						{
							new Point(0, -(plusone + plusone)),
							new Point(plusone2, plusone), 
							new Point(-plusone2, plusone)
						};
					// The triangle is 3·plusone tall. Abs keeps the extent positive when inverting
					// has made plusone negative.
					_actualSize = (3 * Math.Abs(plusone)) + AsInt(_pen.Width / 2);
				}

				Point[] adjusted = GetAdjustedPoints(p);

				if (_pen2 == null)
				{
					g.DrawPolygon(_pen, adjusted);
				}

				if (fill)
				{
					g.FillPolygon(_brush, adjusted);
				}

				if (_pen2 != null)
				{
					_pen2.Alignment = PenAlignment.Outset;
					g.DrawPolygon(_pen2, adjusted);
					_pen2.Alignment = PenAlignment.Center;
				}
			}
		}

		public void Draw(Graphics g, PointF pf)
		{
			// Keep the outline within our size. The idea is that the size
			// includes the outline within.
			if (_size2 > _size)
			{
				_size2 = _size;
			}

			// TriangleRight and TriangleRightNoFill pass inverted = true and draw a downward
			// triangle, while the Left variants point up. Shapes not listed here draw nothing.
			switch (_symbolShape)
			{
				case ChartSymbolShape.None:
					break;
				case ChartSymbolShape.Box:
					DrawSquare(g, pf, true);
					break;
				case ChartSymbolShape.Circle:
					DrawCircle(g, (System.Drawing.PointF)pf, true);
					break;
				case ChartSymbolShape.CircleNoFill:
					DrawCircle(g, (System.Drawing.PointF)pf, false);
					break;
				case ChartSymbolShape.TriangleLeft:
					DrawTriangle(g, pf, true, false);
					break;
				case ChartSymbolShape.TriangleRight:
					DrawTriangle(g, pf, true, true);
					break;
				case ChartSymbolShape.TriangleLeftNoFill:
					DrawTriangle(g, pf, false, false);
					break;
				case ChartSymbolShape.TriangleRightNoFill:
					DrawTriangle(g, pf, false, true);
					break;
				case ChartSymbolShape.SquareNoFill:
					DrawSquare(g, pf, false);
					break;
				case ChartSymbolShape.Star:
					DrawStar(g, pf);
					break;
				case ChartSymbolShape.DiamondNoFill:
					DrawDiamond(g, pf, false);
					break;
				case ChartSymbolShape.Diamond:
					DrawDiamond(g, pf, true);
					break;
				case ChartSymbolShape.Bar:
					DrawVerticalLine(g, pf);
					break;
				case ChartSymbolShape.HBar:
					DrawHorizontalLine(g, pf);
					break;
				case ChartSymbolShape.Cross: 
					DrawCross(g, pf);
					break;
				case ChartSymbolShape.DiagCross:
					DrawDiagCross(g, pf);
					break;
			}
		}

		public void Draw(Graphics g, Point p)
		{
			// The integer overload converts the point to PointF and shares the same path.
			PointF pf = new PointF(p.X, p.Y);

			Draw(g, pf);
		}

		/// <summary>
		/// The outline is one stroke of width 2·Size2 plus the main pen width, so Size2 pixels show
		/// on each side once the main line is drawn over it. A main pen of 1 and a Size2 of 2 give
		/// a 5-pixel stroke. Width and caps are restored because _pen2 is shared with the filled
		/// shapes.
		/// </summary>
		internal void DrawOutlineLines(Graphics g, Point[] pfs)
		{
			float w = _pen2.Width;
			_pen2.StartCap = LineCap.Square;
			_pen2.EndCap = LineCap.Square;
			_pen2.Width = (w * 2) + _pen.Width; // the outline is composed of pen2
			g.DrawLines(_pen2, pfs);
			_pen2.Width = w;
			_pen2.StartCap = LineCap.Flat;
			_pen2.EndCap = LineCap.Flat;
		}

		internal void DrawOutlineLine(Graphics g, Point pt1, Point pt2)
		{
			DrawOutlineLines(g, new Point[] { pt1, pt2 });
		}

        /// <summary>
        /// Square caps extend the main line half its width past each end, matching the outline's
        /// caps. The caps go back to Flat for the plain path.
        /// </summary>
        internal void DrawLinesWithSquareCaps(Graphics g, Point[] pfs)
		{
			_pen.StartCap = LineCap.Square;
			_pen.EndCap = LineCap.Square;
			g.DrawLines(_pen, pfs);
			_pen.StartCap = LineCap.Flat;
			_pen.EndCap = LineCap.Flat;
		}

		internal void DrawLineWithSquareCaps(Graphics g, Point pt1, Point pt2)
		{
            DrawLinesWithSquareCaps(g, new Point[] { pt1, pt2 });
		}
	}
}
