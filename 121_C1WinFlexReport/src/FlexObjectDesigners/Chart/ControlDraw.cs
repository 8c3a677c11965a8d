/*
 * Draws chart data-point markers with GDI+ and supplies small drawing helpers. SymbolDraw holds a
 * shape, size, fill color, optional outline color and width, and an optional transform. DrawPrep
 * creates the pen and brushes lazily. Each shape routine caches its vertex offsets around the
 * center in _points, and the setters clear that cache when size, shape or transform change. Draw
 * picks the shape routine, which transforms the point, builds offsets if needed, shifts them to
 * the point and paints. Utils converts twips and pixels at 96 dpi, shrinks rectangles by margins,
 * copies tooltips to child controls and builds gradient brushes.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using C1.Win.FlexReport;
using C1.Win.FlexReport.FlexObjectModel;
using C1.Win.FlexReport.FlexObjectDesigners;
using C1.Win.FlexChart;
using C1.Win.FlexReport.Chart;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
	//------------------------------------------------------------
	// element drawing
	internal class SymbolDraw
	{
		/// <summary>
		/// Private clone of the caller's matrix, owned and disposed here, and applied to each
		/// drawing point in DrawPrep.
		/// </summary>
		Matrix			    _transform;
        Color               _color;
		int				    _size;
		C1.Win.FlexReport.Chart.ChartSymbolShape              _symbolShape;

        // When doing hit testing, correct bounding box may not be available yet since point may not be drawn yet.
        // Actual size is maximum discovered size when pen width is subtracted.
        int                 _actualSize;

        // Only initialized and used when color not shared
        Brush               _brush;
        /// <summary>
        /// Main stroke pen: width 1 below size 10, otherwise size/10 with integer division; created
        /// on first draw.
        /// </summary>
        Pen                 _pen;
        /// <summary>
        /// Outline pen in Color2 and Size2, created only when Color2 is not empty. When present it
        /// takes the place of the main-pen edge on closed shapes and is drawn as a wider halo
        /// behind line shapes.
        /// </summary>
        Pen                 _pen2;
        int                 _size2 = 1;
        /// <summary>
        /// Color.Empty means no outline.
        /// </summary>
        Color               _color2 = Color.Empty;

		/// <summary>
		/// Offsets relative to the symbol center, built for whichever shape drew last. Null forces
		/// a rebuild on the next draw, so every change of shape or size must clear it.
		/// </summary>
		Point[]		        _points;

		/// <summary>
		/// 1/√2 keeps diagonal arms within the half-size, and 1/√3 and 1/3 give an equilateral
		/// triangle's half-base and centroid offset.
		/// </summary>
		const float	Sqrt2		= 1.41421356f;
		const float	DivSqrt2	= 1.0f / Sqrt2;

		const float	Sqrt3		= 1.73205081f;
		const float	DivSqrt3	= 1.0f / Sqrt3;
		const float	Div3		= 1.0f / 3.0f;

		/// <summary>
		/// Shared by the constructors. _actualSize starts at the nominal size until a draw computes
		/// the stroked extent.
		/// </summary>
		void Init(C1.Win.FlexReport.Chart.ChartSymbolShape type, Color color, int size, Matrix transform)
		{
			_symbolShape = type;
			_color = color;
			_size = size;
			_actualSize = size;
			_transform = (transform == null) ? null : transform.Clone();
		}

		/// <summary>
		/// Setting each field to null lets a later draw recreate the pens and brush; the transform
		/// is not recreated, so later draws use untransformed points.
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
			// Shape 0 and size 0 make DrawPrep return false, so nothing draws until Type and Size
			// are set.
			Init(0, Color.Black, 0, null);
		}
		public SymbolDraw(C1.Win.FlexReport.Chart.ChartSymbolShape type, Color color, int size)
		{
			Init(type, color, size, null);
		}
		public SymbolDraw(C1.Win.FlexReport.Chart.ChartSymbolShape type, Color color, int size, Matrix transform)
		{
			Init(type, color, size, transform);
		}

        /// <summary>
        /// Truncates toward zero through Utils.AsInt: 2.9 gives 2 and -2.9 gives -2.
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
			set {
                // A new color drops the pen and brush so DrawPrep rebuilds them in that color; the
                // cached offsets stay valid because geometry does not depend on color.
                if (!_color.Equals(value))
                {
					// Dispose existing GDI objects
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
				}
				_color = value; 
			}
		}

		public Color Color2
		{
			get { return _color2; }
			// Unlike Color, an existing outline pen is recolored in place rather than recreated;
			// Color.Empty removes it.
			set { 
                if (!_color2.Equals(value))
                {
                    if (_pen2 != null && value.IsEmpty)
                    {
                        _pen2.Dispose();
                        _pen2 = null;
                    }
                    else if (_pen2 != null) _pen2.Color = value;
				}
				_color2 = value; 
			}
		}

		public int Size2
		{
			get { return _size2; }
			set { 
                if (_size2 != value)
                {
                    // An existing outline pen is resized in place; Draw later caps the stored
                    // value at Size.
                    if (_pen2 != null) _pen2.Width = value;
				}
				_size2 = value; 
			}
		}

		public int Size
		{
			get { return _size; }
			set
            {
				// A new size invalidates the cached offsets and the pen, whose width derives from
				// size; the brush is kept.
				if (_size != value)
                {
					_points = null;
					// Dispose existing GDI objects
					if (_pen != null)
                    {
						_pen.Dispose();
                        _pen = null;
                    }
				}
				_size = value;
				// Resets to the nominal size until the next draw recomputes the stroked extent.
				_actualSize = _size; 
			}
		}

		public C1.Win.FlexReport.Chart.ChartSymbolShape Type
		{
			get { return _symbolShape; }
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
				// The clone keeps later changes to the caller's matrix from affecting drawing.
				_transform = (value == null) ? null : value.Clone();
				_points = null; 
			}
		}

		/// <summary>
		/// Extent used for hit testing: twice the rounded-up half-size plus half the pen width,
		/// known only after a draw. Before that it equals Size.
		/// </summary>
		internal int ActualSize
		{
			get { return _actualSize; }
		}

        /// <summary>
        /// Returns false for shape 0 or size 0, so every drawing routine then does nothing.
        /// Otherwise it makes sure the pens and brush exist and maps the point through the
        /// transform. Because pf is passed by ref, the caller gets the transformed point back.
        /// </summary>
        bool DrawPrep(ref PointF pf)
        {
            if (_symbolShape == 0 || _size == 0)
            {
                return false;
            }

            // Create GDI objects if needed
			if (_pen == null)
            {
                int sizeFactor = 1;
                // Size 25 gives a pen width of 2 and size 9 gives 1.
                if (_size >= 10)
                    sizeFactor = _size / 10;
				_pen = new Pen(_color, sizeFactor);
			}
			if (_brush == null)
            {
				_brush = new SolidBrush(_color);
			}
            if (_color2 != Color.Empty && _pen2 == null)
            {
                _pen2 = new Pen(Color2, _size2);
            }

            // Transform coordinates if needed
            if (_transform != null)
            {
                // TransformPoints works on arrays, so the single point is wrapped and unwrapped.
                PointF[] pts =
                {
                    pf
                };
                _transform.TransformPoints(pts);
                pf = pts[0];
            }

            return true;
        }

        Point[] GetAdjustedPoints(PointF p)
        {
            // The cache is cloned so _points stays relative to the center; the rounded center is
            // then added to each copy. Math.Round defaults to banker's rounding, so 2.5 gives 2
            // and 3.5 gives 4.
            Point[] points = (Point[])_points.Clone();
            for (int point = 0; point < points.Length; point++)
            {
                points[point].X += (int)Math.Round(p.X, 0);
                points[point].Y += (int)Math.Round(p.Y, 0);
            }
            return points;
        }

        internal void DrawCircle(Graphics g, PointF p, bool fill)
        {
            if (DrawPrep(ref p))
            {
                // (Re)calculate relative coordinates if size has changed
                if (_points == null)
                {
                    // (size+1)>>1 is half the size rounded up: size 7 gives 4. Here the second
                    // point holds width and height, not a corner, so a size-7 symbol spans from -4
                    // to +4, 8 pixels.
                    int rsize = (_size + 1) >> 1;
                    _points = new Point[2]
                    {
                        new Point(-rsize, -rsize),
                        new Point(rsize+rsize, rsize+rsize)
                    };
                    // Size 7 with a 1-pixel pen gives 8 + 0 = 8, since half the pen width
                    // truncates to 0.
                    _actualSize = 2 * rsize + AsInt(_pen.Width / 2f);
                }

                // Draw symbol based on absolute coordinates
                int x = (int)Math.Round(p.X, 0);
                int y = (int)Math.Round(p.Y, 0);
                // Without an outline the main pen strokes the edge and the fill is painted after
                // it, on top. With an outline the main-pen edge is skipped and the outline is
                // drawn Inset so it stays inside the shape. Alignment is then set back to Center
                // because DrawOutlineLines reuses this pen.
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
                    _pen2.Alignment = PenAlignment.Inset;
                    g.DrawEllipse(_pen2, _points[0].X + x, _points[0].Y + y, _points[1].X, _points[1].Y);
                    _pen2.Alignment = PenAlignment.Center;
                }
			}
		}

		internal void DrawSquare(Graphics g, PointF p, bool fill)
		{
            if (DrawPrep(ref p))
            {
                // (Re)calculate relative coordinates if size has changed
                if (_points == null)
                {
                    // Same layout as the circle: the top-left offset is followed by width and
                    // height, not a second corner.
                    int rsize = (_size + 1) >> 1;
                    _points = new Point[2]
                    {
                        new Point(-rsize, -rsize),
                        new Point(rsize+rsize, rsize+rsize)
                    };
                    _actualSize = 2 * rsize + AsInt(_pen.Width / 2f);
                }

                // Draw symbol based on absolute coordinates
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
                    _pen2.Alignment = PenAlignment.Inset;
                    g.DrawRectangle(_pen2, _points[0].X + x, _points[0].Y + y, _points[1].X, _points[1].Y);
                    _pen2.Alignment = PenAlignment.Center;
                }
            }
		}

		internal void DrawDiamond(Graphics g, PointF p, bool fill)
		{
            if (DrawPrep(ref p))
            {
                // (Re)calculate relative coordinates if size has changed
                if (_points == null)
                {
                    // The vertices sit at the four compass points at the half-size: size 10 gives
                    // (0,-5), (5,0), (0,5) and (-5,0).
                    int rsize = (_size + 1) >> 1;
                    _points = new Point[4]
                    {
                        new Point(0, -rsize),
                        new Point(rsize, 0),
                        new Point(0, rsize),
                        new Point(-rsize, 0)
                    };
                    _actualSize = 2 * rsize + AsInt(_pen.Width / 2f);
                }

                // Draw symbol based on absolute coordinates
                Point[] points = GetAdjustedPoints(p);

                if (_pen2 == null)
                {
                    g.DrawPolygon(_pen, points);
                }
                if (fill)
                {
                    g.FillPolygon(_brush, points);
                }
                if (_pen2 != null)
                {
                    _pen2.Alignment = PenAlignment.Inset;
                    g.DrawPolygon(_pen2, points);
                    _pen2.Alignment = PenAlignment.Center;
                }
			}
		}

		internal void DrawVerticalLine(Graphics g, PointF p)
		{
            if (DrawPrep(ref p))
            {
                // (Re)calculate relative coordinates if size has changed
                if (_points == null)
                {
                    int rsize = (_size + 1) >> 1;
                    _points = new Point[2]
                    {
                        new Point(0, -rsize),
                        new Point(0, rsize)
                    };
                    _actualSize = 2 * rsize + AsInt(_pen.Width / 2f);
                }

                // Draw symbol based on absolute coordinates
                Point[] points = GetAdjustedPoints(p);

                // With an outline, a wider halo in Color2 is drawn first and the main stroke over
                // it, both with flat caps, so the outline shows along the sides but not past the
                // ends.
                if (_pen2 != null)
                {
                    DrawOutlineLines(g, points);
                    DrawLinesWithSquareCaps(g, points);
                }
                else
                {
                    g.DrawLines(_pen, points);
                }
			}
		}

		internal void DrawHorizontalLine(Graphics g, PointF p)
		{
            if (DrawPrep(ref p))
            {
                // (Re)calculate relative coordinates if size has changed
                if (_points == null)
                {
                    int rsize = (_size + 1) >> 1;
                    _points = new Point[2]
                    {
                        new Point(-rsize, 0),
                        new Point(rsize, 0)
                    };
                    _actualSize = 2 * rsize + AsInt(_pen.Width / 2f);
                }

                // Draw symbol based on absolute coordinates
                Point[] points = GetAdjustedPoints(p);

                if (_pen2 != null)
                {
                    DrawOutlineLines(g, points);
                    DrawLinesWithSquareCaps(g, points);
                }
                else
                {
                    g.DrawLines(_pen, points);
                }
			}
		}

		internal void DrawCross(Graphics g, PointF p)
		{
            if (DrawPrep(ref p))
            {
                // (Re)calculate relative coordinates if size has changed
                if (_points == null)
                {
                    int rsize = (_size + 1) >> 1;
                    _points = new Point[4]
                    {
                        new Point(-rsize, 0),
                        new Point(rsize, 0),
                        new Point(0, -rsize),
                        new Point(0, rsize)
                    };
                    _actualSize = 2 * rsize + AsInt(_pen.Width / 2f);
                }

                // Draw symbol based on absolute coordinates
                Point[] points = GetAdjustedPoints(p);

                // Draw symbol based on absolute coordinates
                if (_pen2 != null)
                {
                    // Both halos are drawn before either main stroke, so the second arm's halo
                    // cannot cover the first arm where they cross.
                    DrawOutlineLine(g, points[0], points[1]);
                    DrawOutlineLine(g, points[2], points[3]);
                    _pen.StartCap = LineCap.Flat;
                    _pen.EndCap = LineCap.Flat;
                    g.DrawLine(_pen, points[0], points[1]);
                    g.DrawLine(_pen, points[2], points[3]);
                    _pen.StartCap = LineCap.Custom;
                    _pen.EndCap = LineCap.Custom;
                }
                else
                {
                    g.DrawLine(_pen, points[0], points[1]);
                    g.DrawLine(_pen, points[2], points[3]);
                }
			}
		}

		internal void DrawDiagCross(Graphics g, PointF p)
		{
            if (DrawPrep(ref p))
            {
                // (Re)calculate relative coordinates if size has changed
                if (_points == null)
                {
                    // Size 10 gives a half-size of 5 and r = (int)(5 × 0.707) = 3, so the arm ends
                    // at (±3, ±3) are about 4.2 from the center.
                    int rsize = (int)(((_size + 1) >> 1) * DivSqrt2);
                    _points = new Point[4]
                    {
                        new Point(-rsize, -rsize),
                        new Point(rsize, rsize),
                        new Point(-rsize, rsize),
                        new Point(rsize, -rsize)
                    };
                    _actualSize = 2 * rsize + AsInt(_pen.Width / 2f);
                }

                // Draw symbol based on absolute coordinates
                Point[] points = GetAdjustedPoints(p);

                if (_pen2 != null)
                {
                    DrawOutlineLine(g, points[0], points[1]);
                    DrawOutlineLine(g, points[2], points[3]);
                    _pen.StartCap = LineCap.Flat;
                    _pen.EndCap = LineCap.Flat;
                    g.DrawLine(_pen, points[0], points[1]);
                    g.DrawLine(_pen, points[2], points[3]);
                    _pen.StartCap = LineCap.Custom;
                    _pen.EndCap = LineCap.Custom;
                }
                else
                {
                    g.DrawLine(_pen, points[0], points[1]);
                    g.DrawLine(_pen, points[2], points[3]);
                }
			}
		}

		internal void DrawStar(Graphics g, PointF p)
		{
            if (DrawPrep(ref p))
            {
                // (Re)calculate relative coordinates if size has changed
                if (_points == null)
                {
                    int rsize = (_size + 1) >> 1;
                    // asize puts the diagonal arms at roughly the axis-arm length: size 10 gives
                    // rsize 5 and asize 3.
                    int asize = AsInt(rsize * DivSqrt2);
                    _points = new Point[8]
                    {
                        new Point(-rsize, 0),
                        new Point(rsize, 0),
                        new Point(0, -rsize),
                        new Point(0, rsize),
                        new Point(-asize, -asize),
                        new Point(asize, asize),
                        new Point(-asize, asize),
                        new Point(asize, -asize)
                    };
                    _actualSize = 2 * rsize + AsInt(_pen.Width / 2f);
                }

                // Draw symbol based on absolute coordinates
                Point[] points = GetAdjustedPoints(p);

                if (_pen2 != null)
                {
                    DrawOutlineLine(g, points[0], points[1]);
                    DrawOutlineLine(g, points[2], points[3]);
                    DrawOutlineLine(g, points[4], points[5]);
                    DrawOutlineLine(g, points[6], points[7]);
                    _pen.StartCap = LineCap.Flat;
                    _pen.EndCap = LineCap.Flat;
                    g.DrawLine(_pen, points[0], points[1]);
                    g.DrawLine(_pen, points[2], points[3]);
                    g.DrawLine(_pen, points[4], points[5]);
                    g.DrawLine(_pen, points[6], points[7]);
                    _pen.StartCap = LineCap.Custom;
                    _pen.EndCap = LineCap.Custom;
                }
                else
                {
                    g.DrawLine(_pen, points[0], points[1]);
                    g.DrawLine(_pen, points[2], points[3]);
                    g.DrawLine(_pen, points[4], points[5]);
                    g.DrawLine(_pen, points[6], points[7]);
                }
			}
		}

		internal void DrawTriangle(Graphics g, PointF p, bool fill, bool inverted)
		{
            if (DrawPrep(ref p))
            {
                // (Re)calculate relative coordinates if size has changed
                if (_points == null)
                {
                    // offset is a third of the size rounded to nearest, and rsize is half the
                    // base. Size 12 gives offset 4 and rsize 7 (6.93 + 0.5 truncated), so the apex
                    // is at (0,-8) and the base corners at (±7, 4), with the centroid at the
                    // center.
                    int offset = AsInt(_size * Div3 + 0.5);
                    int rsize = AsInt(_size * DivSqrt3 + 0.5);

                    // Negating the offset puts the apex below the center. The inversion is baked
                    // into the cached offsets, which are rebuilt only after Type, Size or
                    // Transform clears them.
                    if (inverted) offset = -offset;

                    _points = new Point[3]
                    {
                        new Point(0, -(offset+offset)),
                        new Point(rsize, offset),
                        new Point(-rsize, offset)
                    };
                    // The extent is apex-to-base height. The absolute offset is used, so the
                    // inverted variants get the same extent.
                    _actualSize = 3 * Math.Abs(offset) + AsInt(_pen.Width / 2f);
                }

                // Draw symbol based on absolute coordinates
                Point[] points = GetAdjustedPoints(p);

                // Draw symbol based on absolute coordinates
                if (_pen2 == null)
                {
                    g.DrawPolygon(_pen, points);
                }
                if (fill)
                {
                    g.FillPolygon(_brush, points);
                }
                if (_pen2 != null)
                {
                    _pen2.Alignment = PenAlignment.Inset;
                    g.DrawPolygon(_pen2, points);
                    _pen2.Alignment = PenAlignment.Center;
                }
			}
		}

		public void Draw(Graphics g, PointF pf)
		{
            // Clamps the stored outline width to the symbol size before dispatching. Box, Dot,
            // Triangle, TriangleDown and DiamondFilled draw filled; shapes not listed draw
            // nothing.
            if (_size2 > _size) _size2 = _size;

			switch (_symbolShape)	
			{
				case C1.Win.FlexReport.Chart.ChartSymbolShape.Box:                   DrawSquare(g, pf, true); break;
				case C1.Win.FlexReport.Chart.ChartSymbolShape.Dot:                   DrawCircle(g, pf, true); break;
				case C1.Win.FlexReport.Chart.ChartSymbolShape.Circle:                DrawCircle(g, pf, false); break;
				case C1.Win.FlexReport.Chart.ChartSymbolShape.Triangle:
                     DrawTriangle(g, pf, true, false);
					break;
				case C1.Win.FlexReport.Chart.ChartSymbolShape.TriangleDown:
					DrawTriangle(g, pf, true, true);
					break;
				case C1.Win.FlexReport.Chart.ChartSymbolShape.TriangleHollow:
					DrawTriangle(g, pf, false, false);
					break;
				case C1.Win.FlexReport.Chart.ChartSymbolShape.TriangleDownHollow:
					DrawTriangle(g, pf, false, true);
					break;
				case C1.Win.FlexReport.Chart.ChartSymbolShape.Square:                DrawSquare(g, pf, false); break;
				case C1.Win.FlexReport.Chart.ChartSymbolShape.Star:                  DrawStar(g, pf); break;
				case C1.Win.FlexReport.Chart.ChartSymbolShape.Diamond:               DrawDiamond(g, pf, false); break;
				case C1.Win.FlexReport.Chart.ChartSymbolShape.DiamondFilled:         DrawDiamond(g, pf, true); break;
				case C1.Win.FlexReport.Chart.ChartSymbolShape.LineVertical:          DrawVerticalLine(g, pf); break;
				case C1.Win.FlexReport.Chart.ChartSymbolShape.LineHorizontal:        DrawHorizontalLine(g, pf); break;
				case C1.Win.FlexReport.Chart.ChartSymbolShape.LineCross:             DrawCross(g, pf); break;
				case C1.Win.FlexReport.Chart.ChartSymbolShape.LineDiagonalCross:     DrawDiagCross(g, pf); break;
			}
		}

		public void Draw(Graphics g, Point p)
        {
            // The point is converted to float, so the transform and rounding apply just as for the
            // PointF overload.
            PointF pf = new PointF((float)p.X, (float)p.Y);
            Draw(g, pf);
        }

        internal void DrawOutlineLines(Graphics g, Point[] pfs)
        {
            // Temporarily widens the outline pen so it shows its own width on each side of the
            // main stroke: outline 2 and main pen 1 give 5. The width is restored afterwards so
            // closed shapes keep the configured outline, and the caps are set back to Custom.
            float Width = _pen2.Width;
            _pen2.StartCap = LineCap.Flat;
            _pen2.EndCap = LineCap.Flat;
            _pen2.Width = Width * 2 + _pen.Width;
            g.DrawLines(_pen2, pfs);
            _pen2.Width = Width;
            _pen2.StartCap = LineCap.Custom;
            _pen2.EndCap = LineCap.Custom;
        }

        internal void DrawOutlineLine(Graphics g, Point pt1, Point pt2)
        {
            DrawOutlineLines(g, new Point[2] { pt1, pt2 });
        }


        internal void DrawLinesWithSquareCaps(Graphics g, Point[] pfs)
        {
            // Flat caps make the main stroke end exactly at its endpoints, level with the halo;
            // the caps are set back to Custom afterwards.
            _pen.StartCap = LineCap.Flat;
            _pen.EndCap = LineCap.Flat;
            g.DrawLines(_pen, pfs);
            _pen.StartCap = LineCap.Custom;
            _pen.EndCap = LineCap.Custom;
        }

        internal void DrawLineWithSquareCaps(Graphics g, Point pt1, Point pt2)
        {
            DrawLinesWithSquareCaps(g, new Point[2] { pt1, pt2 });
        }

	} // class SymbolDraw


	//------------------------------------------------------------
	// drawing code utilities
	internal class Utils
	{
		/// <summary>
		/// The given text, or the control's own tooltip when none is given, is copied onto each
		/// direct child so hovering a child shows the same tip. Grandchildren are not reached, and
		/// nothing happens when neither text exists.
		/// </summary>
		public static void SetToolTipAll(ToolTip tooltip, Control control, string text)
		{
			if (string.IsNullOrEmpty(text))
                text = tooltip.GetToolTip(control);
            if (string.IsNullOrEmpty(text))
                return;
			foreach (Control c in control.Controls)
			{
				tooltip.SetToolTip(c, text);
			}
		}

		public static System.Drawing.Rectangle InnerRect(System.Drawing.Rectangle rect, System.Drawing.Printing.Margins margin)
		{
			// Rectangle is a struct passed by value, so the caller's rectangle is unchanged.
			// Margins wider than the rectangle give a negative size: width 100 with left and right
			// margins of 60 each gives -20.
			rect.X += margin.Left;
			rect.Y += margin.Top;
			rect.Width -= (margin.Left + margin.Right);
			rect.Height -= (margin.Top + margin.Bottom);
			return rect;
		}

		/// <summary>
		/// 1440 twips per inch at a fixed 96 dpi is 15 twips per pixel. 1440 twips give 96 pixels
		/// and 20 twips give 1 after truncation, while 2 pixels give back exactly 30 twips.
		/// </summary>
		const double		TwipsPerInch = 1440;
		const double		Dpi = 96;
		public static int TwipsToPixels(double value)
		{
			return Utils.AsInt(value / TwipsPerInch * Dpi);
		}
        public static double TwipsFromPixels(int value)
        {
            return value / Dpi * TwipsPerInch;
        }

        /// <summary>
        /// A plain cast truncates toward zero and does not round.
        /// </summary>
        public static int AsInt(double fval)
        {
            return (int)(fval);
        }

        public static Brush CreateGradientBrush(Color color1, Color color2, Rectangle rect, ChartGradientStyle gradientType)
		{
			Point	spt = Point.Empty;
			Point	ept = Point.Empty;

			// Null is returned for an empty color, a rectangle one pixel or less in either
			// dimension, or a style not listed. Any brush returned belongs to the caller.
			if (color1.IsEmpty || color2.IsEmpty || rect.Width <= 1 || rect.Height <= 1)
				return null;

			// The linear styles only set the end points and break to the LinearGradientBrush at
			// the end. Horizontal runs along the top edge, Vertical down the left edge,
			// DiagonalLeft from bottom-left to top-right and DiagonalRight from top-left to
			// bottom-right; the path styles return their own brushes.
			switch (gradientType)
			{
				case ChartGradientStyle.Horizontal:
					spt.X = rect.Left;
					spt.Y = rect.Top;
					ept.X = rect.Right;
					ept.Y = rect.Top;
					break;
				case ChartGradientStyle.Vertical:
					spt.X = rect.Left;
					spt.Y = rect.Top;
					ept.X = rect.Left;
					ept.Y = rect.Bottom;
					break;
				case ChartGradientStyle.DiagonalLeft:
					spt.X = rect.Left;
					spt.Y = rect.Bottom;
					ept.X = rect.Right;
					ept.Y = rect.Top;
					break;
				case ChartGradientStyle.DiagonalRight:
					spt.X = rect.Left;
					spt.Y = rect.Top;
					ept.X = rect.Right;
					ept.Y = rect.Bottom;
					break;

				case ChartGradientStyle.Radial:
					{
						// The semi-axes come out as √2 times half the width and half the height,
						// so the ellipse keeps the rectangle's aspect ratio and passes just
						// outside each corner. With width 200 and height 100: crem 4, ss ≈ 141.4
						// and ww ≈ 70.7, giving a 284 by 142 ellipse.
						int centerX = (rect.Left + rect.Right) / 2;
						int centerY = (rect.Top + rect.Bottom) / 2;
						GraphicsPath path = new GraphicsPath();
						double crem = (double)rect.Width / (double)rect.Height;
						crem *= crem;
						double rad = (float)rect.Width / 2;
						double rad2 = rad * rad;
						double rad3 = ((float)rect.Height / 2);
						rad3 *= rad3;
						double ss = Math.Sqrt(rad2 + crem * rad3);
						double ww = Math.Sqrt(rad2 / crem + rad3);
						int xx = (int)ss + 1;
						int yy = (int)ww + 1;
						path.AddEllipse(centerX - xx, centerY - yy, xx * 2, yy * 2);
						PathGradientBrush brs = new PathGradientBrush(path);
						brs.CenterPoint = new PointF(centerX, centerY);
						brs.CenterColor = color1;
						brs.SurroundColors = new Color[] { color2 };
						return brs;
					}
				case ChartGradientStyle.CornerRight:
					{
						// A single center color fades out to color2 at all four corners.
						PathGradientBrush brs = new PathGradientBrush(new Point[]
							{
								new Point(rect.Left,rect.Top),
								new Point(rect.Left,rect.Bottom),
								new Point(rect.Right,rect.Bottom),
								new Point(rect.Right,rect.Top)
							}
							);
						brs.CenterPoint = new PointF((rect.Left + rect.Right) / 2f,(rect.Top + rect.Bottom) / 2f);
						brs.CenterColor = color1;
						brs.SurroundColors = new Color[] { color2, color2, color2, color2 };
						return brs;
					}
				case ChartGradientStyle.CornersHorizontal:
					{
						// The midpoints of the left and right edges take color1, so the surround
						// fades to color2 only toward the four corners.
						int centery = (rect.Top + rect.Bottom) / 2;
						PathGradientBrush brs = new PathGradientBrush(new Point[]
							{
								new Point(rect.Left,rect.Top),
								new Point(rect.Left,centery),
								new Point(rect.Left,rect.Bottom),
								new Point(rect.Right,rect.Bottom),
								new Point(rect.Right,centery),
								new Point(rect.Right,rect.Top)
							}
							);
						brs.CenterColor = color1;
						brs.SurroundColors = new Color[] { color2, color1, color2, color2, color1, color2 };
						return brs;
					}

				case ChartGradientStyle.CornersVertical:
					{
						// The midpoints of the top and bottom edges take color1, and the corners
						// fade to color2.
						int centerx = (rect.Left + rect.Right) / 2;
						PathGradientBrush brs = new PathGradientBrush(new Point[]
							{
								new Point(rect.Left,rect.Top),
								new Point(rect.Left,rect.Bottom),
								new Point(centerx, rect.Bottom),
								new Point(rect.Right,rect.Bottom),
								new Point(rect.Right,rect.Top),
								new Point(centerx,rect.Top)
							}
							);
						brs.CenterColor = color1;
						brs.SurroundColors = new Color[] { color2, color2, color1, color2, color2, color1 };
						return brs;
					}

				case ChartGradientStyle.CornersDiagonalLeft:
					{
						// Vertices run top-left, bottom-left, bottom-right, top-right, so the
						// top-left and bottom-right corners get color1.
						PathGradientBrush brs = new PathGradientBrush(new Point[]
							{
								new Point(rect.Left,rect.Top),
								new Point(rect.Left,rect.Bottom),
								new Point(rect.Right,rect.Bottom),
								new Point(rect.Right,rect.Top)
							}
							);
						brs.CenterColor = color1;
						brs.SurroundColors = new Color[] { color1, color2, color1, color2 };
						return brs;
					}
				case ChartGradientStyle.CornersDiagonalRight:
					{
						// The same vertex order with the colors swapped puts color1 at the
						// bottom-left and top-right corners.
						PathGradientBrush brs = new PathGradientBrush(new Point[]
							{
								new Point(rect.Left,rect.Top),
								new Point(rect.Left,rect.Bottom),
								new Point(rect.Right,rect.Bottom),
								new Point(rect.Right,rect.Top)
							}
							);
						brs.CenterColor = color1;
						brs.SurroundColors = new Color[] { color2, color1, color2, color1 };
						return brs;
					}
				default:
					return null;
			} // switch (gradientType)
			// Reached only by the four linear styles, using the end points set in the switch.
			return new LinearGradientBrush(spt, ept, color1, color2);
		}

	} // class Utils
}
