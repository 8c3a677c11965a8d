/*
 * Draws chart marker symbols with GDI+. The caller sets Type, Color, Size, an optional outline
 * through Color2 and Size2, and an optional Transform. Draw then dispatches on the shape to one of
 * the draw methods. Each draw method first calls drawPrep, which lazily creates the pens and brush
 * and maps the center through the transform. It then builds the symbol's offsets around the origin
 * once and caches them in m_points until Size, Type or Transform changes, before moving them to
 * the rounded center. When Color2 is set, an outline pen replaces the plain border: it is drawn
 * outset for closed shapes, or as a wider stroke under the main pen for line shapes.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.C1ChartBase
{
    internal class baseSymbolDraw
    {
        // fields
        private Matrix m_transform;
        private Color m_color;
        private int m_size;
        private SymbolShapeEnum m_SymbolShape;

        /// <summary>
        /// Extent reported by actualSize. Setting Size resets it to Size, and the next draw that
        /// rebuilds m_points sets it to the shape extent plus half the pen width.
        /// </summary>
        private int m_actualSize;
        private Brush m_brush;
        private Pen m_pen;
        /// <summary>
        /// Outline pen, created by drawPrep only while Color2 is not empty.
        /// </summary>
        private Pen m_pen2;
        /// <summary>
        /// Symbol offsets relative to the center; null means the next draw rebuilds them.
        /// </summary>
        private Point[] m_points;

        /// <summary>
        /// Color.Empty means no outline, so symbols are drawn with the plain m_pen border.
        /// </summary>
        private Color m_color2 = Color.Empty;
        private int m_size2 = 1;

        /// <summary>
        /// Float forms of √2, 1/√2, √3, 1/√3 and 1/3 used by the shape geometry.
        /// </summary>
        private const float Sqrt2 = 1.4142135f;
        private const float divSqrt2 = 0.70710677f;
        private const float Sqrt3 = 1.7320508f;
        private const float divSqrt3 = 0.57735026f;
        private const float div3 = 0.333333334f;

        // private functions
        private void init(SymbolShapeEnum type, Color color, int size, Matrix transform)
        {		
            // The transform is cloned, so later changes to the caller's matrix do not affect this
            // symbol.
            m_SymbolShape = type;
            m_color = color;
            m_size = size;
            m_actualSize = size;
            if(transform == null) m_transform = null;
            else m_transform = transform.Clone();
        }

        /// <summary>
        /// Each GDI object is set to null after disposal, so drawPrep recreates it if drawing
        /// continues and a second Dispose does nothing.
        /// </summary>
        public void Dispose()
        {
            if(m_transform != null)
            {
                m_transform.Dispose();			
                m_transform = null;			
            }

            if(m_brush != null)
            {
                m_brush.Dispose();			
                m_brush = null;			
            }
            
            if(m_pen != null)
            {
                m_pen.Dispose();			
                m_pen = null;			
            }

            if(m_pen2 != null)
            {
                m_pen2.Dispose();			
                m_pen2 = null;			
            }
        }

        // constructors
        public baseSymbolDraw()
        {
            init(SymbolShapeEnum.None, Color.Black, 0, null);
        }
        public baseSymbolDraw(SymbolShapeEnum type, Color color, int size)
        {
            init(type, color, size, null);
        }
        public baseSymbolDraw(SymbolShapeEnum type, Color color, int size, Matrix transform)
        {
            init(type, color, size, transform);
        }

        /// <summary>
        /// Both overloads pass straight through to baseChartUtils.AsInt.
        /// </summary>
        internal int asInt(float fval)
        {
            return baseChartUtils.AsInt(fval);
        }

        internal int asInt(double fval)
        {
            return baseChartUtils.AsInt(fval);
        }

        // public properties
        public Color Color
        {
            get{return m_color;}
            set
            {
                // Brush and pen are dropped only when the color really changes, and drawPrep
                // recreates them in the new color. The outline pen is left alone because it uses
                // Color2.
                if(!m_color.Equals(value))
                {
                    if (m_brush!=null)
                    {
                        m_brush.Dispose();
                        m_brush = null;
                    }
                    if (m_pen!=null)
                    {
                        m_pen.Dispose();
                        m_pen = null;
                    }
                }
                m_color = value;
            }
        }

        public Color Color2
        {
            get{return m_color2;}
            set
            {
                // This only updates an outline pen that already exists; if there is none, drawPrep
                // creates it on the next draw. Setting Empty disposes the pen, so shapes go back
                // to the plain border.
                if (!m_color2.Equals(value) && (m_pen2 != null))
                {
                    if (value.IsEmpty)
                    {
                        m_pen2.Dispose();
                        m_pen2 = null;
                    }
                    else m_pen2.Color = value;
                }
                m_color2 = value;
            }
        }

        public int Size2
        {
            get{return m_size2;}
            set
            {
                // Updates the width of an existing outline pen; otherwise the value takes effect
                // when drawPrep creates the pen.
                if (m_size2 != value && (m_pen2 != null)) m_pen2.Width = value;
                m_size2 = value;
            }
        }

        public int Size
        {
            get{return m_size;}
            set
            {
                // The pen width depends on Size, so both the pen and the cached offsets are
                // dropped; the brush does not depend on size and is kept.
                if (m_size != value)
                {
                    m_points = null;
                    if (m_pen!=null)
                    {
                        m_pen.Dispose();
                        m_pen = null;
                    }
                }

                m_size = value;
                // actualSize falls back to the raw size until the next rebuild recomputes it.
                m_actualSize = m_size;
            }
        }

        public SymbolShapeEnum Type
        {
            get{return m_SymbolShape;}
            set
            {
                // Each shape has its own offset layout, so a type change forces a rebuild.
                if(m_SymbolShape != value) m_points = null;
                m_SymbolShape = value;
            }
        }

        public Matrix Transform
        {
            get{return m_transform;}
            set
            {
                // The offsets do not use the matrix, but they are still cleared here, so the next
                // draw rebuilds them and recomputes actualSize.
                if (value == null)
                {
                    m_transform=null;
                }
                else
                {
                    m_transform = value.Clone();
                }
                m_points = null;
            }
        }

        /// <summary>
        /// Returns false, and nothing is drawn, when the shape is None or the size is 0. Only the
        /// center point is transformed, while the offsets stay in pixels, so the symbol keeps its
        /// size under scaling.
        /// </summary>
        private bool drawPrep(ref PointF pf)
        {
            if(m_SymbolShape == SymbolShapeEnum.None || m_size == 0) return false;
            if(m_pen == null) 
            {
                // Integer division sets the pen width: 1 for sizes below 10, otherwise size/10.
                // For example, size 25 gives width 2.
                int a = 1;
                if(m_size >= 10) a = m_size/10;
                m_pen = new Pen(m_color, a);
            }
            if(m_brush == null) m_brush = new SolidBrush(m_color);
            if(!m_color2.IsEmpty && m_pen2 == null) m_pen2 = new Pen(m_color2, m_size2);
            // The point is passed by ref, so the caller's copy also becomes the transformed center
            // used for placement.
            if(m_transform != null)
            {
                PointF [] pfs = {pf};
                m_transform.TransformPoints(pfs);
                pf = pfs[0];
            }
            return true;
        }

        private Point [] getAdjustedPoints(PointF p)
        {
            // The cache is cloned so the stored offsets stay relative to the origin. The center is
            // rounded before it is added; for example, (10.6, 3.4) adds (11, 3) to every offset.
            Point[] pts = (Point[])m_points.Clone();
            for (int i=0;i<pts.Length;i++)
            {
                // round before converting from float to int
                pts[i].X += (int)Math.Round(p.X, 0);
                pts[i].Y += (int)Math.Round(p.Y, 0);
            }
            return pts;
        }

        // drawing functions (internal)
        internal void drawCircle(Graphics g, PointF p, bool fill)
        {
            if(!drawPrep(ref p)) return;
            int x, y;
            if(m_points == null)
            {
                // The shift halves the size rounding up; size 7 gives r = 4. m_points[0] is the
                // top-left offset and m_points[1] holds the width and height 2r, not a corner.
                int r = (m_size + 1) >> 1;
                m_points = new Point[]{new Point(-r, -r), new Point(r+r, r+r)};
                m_actualSize = 2*r + asInt(m_pen.Width/2);
            }
            x = (int)Math.Round(p.X, 0);
            y = (int)Math.Round(p.Y, 0);
            // With an outline, the plain border is skipped. The outset outline drawn after the
            // fill takes its place and lies on top of the fill edge.
            if (m_pen2 == null)
                g.DrawEllipse(m_pen, m_points[0].X+x, m_points[0].Y+y, m_points[1].X, m_points[1].Y);

            if(fill) g.FillEllipse(m_brush, m_points[0].X+x, m_points[0].Y+y, m_points[1].X, m_points[1].Y);

            if (m_pen2 != null)
            {
                // Outset puts the outline just outside the shape edge. The pen is reset to Center
                // because DrawOutlineLines uses the same pen for line symbols.
                m_pen2.Alignment = PenAlignment.Outset;
                g.DrawEllipse(m_pen2, m_points[0].X + x, m_points[0].Y + y, m_points[1].X, m_points[1].Y);
                m_pen2.Alignment = PenAlignment.Center;
            }
        }
        internal void drawSquare(Graphics g, PointF p, bool fill)
        {
            if(!drawPrep(ref p)) return;
            int x, y;
            if(m_points == null)
            {
                // Same box layout as the circle: the top-left offset, then the width and height,
                // both 2r.
                int r = (m_size + 1) >> 1;
                m_points = new Point[]{new Point(-r, -r), new Point(r+r, r+r)};
                m_actualSize = 2*r + asInt(m_pen.Width/2);
            }
            x = (int) Math.Round(p.X, 0);
            y = (int) Math.Round(p.Y, 0);
            if (m_pen2 == null) g.DrawRectangle(m_pen, m_points[0].X+x, m_points[0].Y+y, m_points[1].X, m_points[1].Y);

            if(fill) g.FillRectangle(m_brush, m_points[0].X + x, m_points[0].Y + y, m_points[1].X, m_points[1].Y);

            if (m_pen2 != null)
            {
                m_pen2.Alignment = PenAlignment.Outset;
                g.DrawRectangle(m_pen2, m_points[0].X + x, m_points[0].Y + y, m_points[1].X, m_points[1].Y);
                m_pen2.Alignment = PenAlignment.Center;
            }

        }
        internal void drawDiamond(Graphics g, PointF p, bool fill)
        {
            if(!drawPrep(ref p)) return;
            if(m_points == null)
            {
                int r = (m_size + 1) >> 1;
                // Vertices run top, right, bottom, left, each at distance r from the center.
                m_points = new Point[]{new Point(0, -r), new Point(r, 0), new Point(0, r), new Point(-r, 0)};
                m_actualSize = 2*r + asInt(m_pen.Width/2);
            }
            Point [] pts = getAdjustedPoints(p);
            if (m_pen2 == null) g.DrawPolygon(m_pen, pts);
            if(fill) g.FillPolygon(m_brush, pts);
            if (m_pen2 != null)
            {
                m_pen2.Alignment = PenAlignment.Outset;
                g.DrawPolygon(m_pen2, pts);
                m_pen2.Alignment = PenAlignment.Center;
            }
        }
        internal void drawVerticalLine(Graphics g, PointF p)
        {
            if(!drawPrep(ref p)) return;
            if(m_points == null)
            {
                int r = (m_size + 1) >> 1;
                m_points = new Point[]{new Point(0, -r), new Point(0, r)};
                m_actualSize = 2*r + asInt(m_pen.Width/2);
            }
            // The wider outline is drawn first and the main pen on top with square caps, so the
            // outline shows as a border along both sides and past both ends.
            if (m_pen2 != null)
            {
                DrawOutlineLines(g, getAdjustedPoints(p));
                DrawLinesWithSquareCaps(g, getAdjustedPoints(p));
                return;
            }
            // Without an outline, the two-point line is drawn with the pen's flat caps and ends
            // exactly at ±r.
            g.DrawLines(m_pen, getAdjustedPoints(p));
        }

        internal void drawHorizontalLine(Graphics g, PointF p)
        {
            if(!drawPrep(ref p)) return;
            if(m_points == null)
            {
                int r = (m_size + 1) >> 1;
                m_points = new Point[]{new Point(-r, 0), new Point(r, 0)};
                m_actualSize = 2*r + asInt(m_pen.Width/2);
            }
            if (m_pen2 != null)
            {
                DrawOutlineLines(g, getAdjustedPoints(p));
                DrawLinesWithSquareCaps(g, getAdjustedPoints(p));
                return;
            }
            g.DrawLines(m_pen, getAdjustedPoints(p));
        }
        internal void drawCross(Graphics g, PointF p)
        {
            if(!drawPrep(ref p)) return;
            if(m_points == null)
            {
                int r = (m_size + 1) >> 1;
                // Points 0–1 form the horizontal arm and 2–3 the vertical arm, and they are drawn
                // as two separate lines.
                m_points = new Point[]{new Point(-r, 0), new Point(r, 0),
                                     new Point(0, -r), new Point(0, r)};
                m_actualSize = 2*r + asInt(m_pen.Width/2);
            }
            Point []pts = getAdjustedPoints(p);
            if (m_pen2 != null)
            {
                DrawOutlineLine(g, pts[0], pts[1]);
                DrawOutlineLine(g, pts[2], pts[3]);
                // m_pen is shared by all shapes, so the square caps are set only for these strokes
                // and then put back to Flat.
                m_pen.StartCap = LineCap.Square;
                m_pen.EndCap = LineCap.Square;
                g.DrawLine(m_pen, pts[0], pts[1]);
                g.DrawLine(m_pen, pts[2], pts[3]);
                m_pen.StartCap = LineCap.Flat;
                m_pen.EndCap = LineCap.Flat;
                return;
            }
            g.DrawLine(m_pen, pts[0], pts[1]);
            g.DrawLine(m_pen, pts[2], pts[3]);
        }

        internal void drawDiagCross(Graphics g, PointF p)
        {
            if(!drawPrep(ref p)) return;
            if(m_points == null)
            {
                // Scaling by 1/√2 keeps the diagonal arm tips about the half-size away from the
                // center. Size 10 gives 5 × 0.7071 = 3.53, which the cast truncates to 3.
                int r = (int)(((m_size + 1) >> 1) * divSqrt2);
                m_points = new Point[]{new Point(-r, -r), new Point(r, r), new Point(-r, r), new Point(r, -r)};
                m_actualSize = 2*r + asInt(m_pen.Width/2);
            }
            Point []pts = getAdjustedPoints(p);
            if (m_pen2 != null)
            {
                DrawOutlineLine(g, pts[0], pts[1]);
                DrawOutlineLine(g, pts[2], pts[3]);
                m_pen.StartCap = LineCap.Square;
                m_pen.EndCap = LineCap.Square;
                g.DrawLine(m_pen, pts[0], pts[1]);
                g.DrawLine(m_pen, pts[2], pts[3]);
                m_pen.StartCap = LineCap.Flat;
                m_pen.EndCap = LineCap.Flat;
                return;
            }
            g.DrawLine(m_pen, pts[0], pts[1]);
            g.DrawLine(m_pen, pts[2], pts[3]);
        }

        internal void drawStar(Graphics g, PointF p)
        {
            if(!drawPrep(ref p)) return;
            if(m_points == null)
            {
                int r = (m_size + 1) >> 1;
                // dr puts the diagonal tips at distance about r, so all four arms of the star have
                // roughly equal length.
                int dr = asInt(r*divSqrt2);
                m_points = new Point[]{new Point(-r, 0), new Point(r, 0), // horizontal line
                                     new Point(0, -r), new Point(0, r), // vertical line
                                     new Point(-dr, -dr), new Point(dr, dr), // positive diagonal
                                     new Point(-dr, dr), new Point(dr, -dr)}; // negative diagonal
                m_actualSize = 2*r + asInt(m_pen.Width/2);
            }
            Point []pts = getAdjustedPoints(p);
            if (m_pen2 != null)
            {
                DrawOutlineLine(g, pts[0], pts[1]);
                DrawOutlineLine(g, pts[2], pts[3]);
                DrawOutlineLine(g, pts[4], pts[5]);
                DrawOutlineLine(g, pts[6], pts[7]);
                m_pen.StartCap = LineCap.Square;
                m_pen.EndCap = LineCap.Square;
                g.DrawLine(m_pen, pts[0], pts[1]);
                g.DrawLine(m_pen, pts[2], pts[3]);
                g.DrawLine(m_pen, pts[4], pts[5]);
                g.DrawLine(m_pen, pts[6], pts[7]);
                m_pen.StartCap = LineCap.Flat;
                m_pen.EndCap = LineCap.Flat;
                return;
            }
            g.DrawLine(m_pen, pts[0], pts[1]);
            g.DrawLine(m_pen, pts[2], pts[3]);
            g.DrawLine(m_pen, pts[4], pts[5]);
            g.DrawLine(m_pen, pts[6], pts[7]);
        }
        internal void drawTriangle(Graphics g, PointF p, bool fill, bool inverted)
        {
            if(!drawPrep(ref p)) return;
            if(m_points == null)
            {
                // dr is about a third of the size and dr2 about size/√3. The apex sits at −2dr and
                // the base at +dr, so the centroid falls on the center. For example, dr 4 and dr2
                // 7 give (0,-8), (7,4), (-7,4).
                int dr = asInt(m_size*div3 + .5);
                int dr2 = asInt(m_size*divSqrt3 + .5);
                if (inverted) dr = -dr;
                // Negating dr mirrors the points vertically. With dr −4 the apex moves to (0,8)
                // and the base to y = −4.
                m_points = new Point[]{new Point(0, -(dr + dr)), new Point(dr2, dr), new Point(-dr2, dr)};
                m_actualSize = 3*dr + asInt(m_pen.Width/2);
            }
            Point [] pts = getAdjustedPoints(p);
            if (m_pen2 == null) g.DrawPolygon(m_pen, pts);

            if(fill) g.FillPolygon(m_brush, pts);

            if (m_pen2 != null)
            {
                m_pen2.Alignment = PenAlignment.Outset;
                g.DrawPolygon(m_pen2, pts);
                m_pen2.Alignment = PenAlignment.Center;
            }
        }

        internal int actualSize
        {
            get{return m_actualSize;}
        }

        // public drawing functions
        public void Draw(Graphics g, PointF pf)
        {
            // Keeps the outline width no larger than the symbol size before drawing.
            if (m_size2 > m_size) m_size2 = m_size;
            switch(m_SymbolShape)
            {
                // None draws nothing, which matches drawPrep returning false for that shape.
                case SymbolShapeEnum.None: break;
                case SymbolShapeEnum.Box: drawSquare(g, pf, true); break;
                case SymbolShapeEnum.Dot: drawCircle(g, pf, true); break;
                case SymbolShapeEnum.Circle: drawCircle(g, pf, false); break;
                case SymbolShapeEnum.Tri: drawTriangle(g, pf, true, false); break;
                case SymbolShapeEnum.InvertedTri: drawTriangle(g, pf, true, true); break;
                case SymbolShapeEnum.OpenTri: drawTriangle(g, pf, false, false); break;
                case SymbolShapeEnum.OpenInvertedTri: drawTriangle(g, pf, false, true); break;
                case SymbolShapeEnum.Square: drawSquare(g, pf, false); break;
                case SymbolShapeEnum.Star: drawStar(g, pf); break;
                case SymbolShapeEnum.OpenDiamond: drawDiamond(g, pf, false); break;
                case SymbolShapeEnum.Diamond: drawDiamond(g, pf, true); break;
                case SymbolShapeEnum.VerticalLine: drawVerticalLine(g, pf); break;
                case SymbolShapeEnum.HorizontalLine: drawHorizontalLine(g, pf); break;
                case SymbolShapeEnum.Cross: drawCross(g, pf); break;
                case SymbolShapeEnum.DiagCross: drawDiagCross(g, pf); break;
            }
        }
        public void Draw(Graphics g, Point p)
        {
            // The integer overload converts to PointF and uses the same path.
            PointF pf = new PointF(p.X, p.Y);
            Draw(g, pf);
        }

        internal void DrawOutlineLines(Graphics g, Point[] pfs)
        {
            // The outline pen is widened temporarily to twice its width plus the main pen width,
            // so the main stroke drawn on top leaves the outline width visible on each side. For
            // example, a main pen of 2 and an outline of 3 give 8. Width and caps are restored
            // afterwards.
            float save = m_pen2.Width;
            m_pen2.StartCap = LineCap.Square;
            m_pen2.EndCap = LineCap.Square;
            // The square caps also extend the outline past the line ends, matching the
            // square-capped main stroke drawn over it.
            m_pen2.Width = save*2 + m_pen.Width;
            g.DrawLines(m_pen2, pfs);
            m_pen2.Width = save;
            m_pen2.StartCap = LineCap.Flat;
            m_pen2.EndCap = LineCap.Flat;
        }
        internal void DrawOutlineLine(Graphics g, Point pt1, Point pt2)
        {
            DrawOutlineLines(g, new Point[] {pt1,pt2});
        }
        internal void DrawLinesWithSquareCaps(Graphics g, Point[] pfs)
        {
            // Square caps reach half the pen width beyond each end, so the main stroke covers the
            // outline's inner ends evenly.
            m_pen.StartCap = LineCap.Square;
            m_pen.EndCap = LineCap.Square;
            g.DrawLines(m_pen, pfs);
            m_pen.StartCap = LineCap.Flat;
            m_pen.EndCap = LineCap.Flat;
        }
        /// <summary>
        /// A two-point convenience form of DrawLinesWithSquareCaps.
        /// </summary>
        internal void DrawLineWithSquareCaps(Graphics g, Point pt1, Point pt2)
        {
            DrawLinesWithSquareCaps(g, new Point[] { pt1, pt2 });
        }
    }
}
