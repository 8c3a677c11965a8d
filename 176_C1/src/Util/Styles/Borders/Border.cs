/*
 * Draws a rectangular frame with one brush, giving each side its own width and optionally rounding
 * the corners, and reports how much room the frame takes. Callers set the brush, style and insets
 * through a constructor and may change radii and thickness. They then call Render to paint, and
 * InnerRect or InnerRectInternal to find the area left inside. Render chooses one of three drawing
 * modes: plain strips, mitred trapezoids, or a rounded outline that RenderRound builds from two
 * paths. AdjustRadiuses clamps the stored radii to the target rectangle before every rounded use.
 * The Smoother helper turns on antialiasing for rounded fills and restores the previous mode
 * afterwards.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Util.Styles.Borders
{
    /// <summary>
    /// The border owns its brush. Dispose releases it, even when it was passed into a constructor,
    /// and the Color setter disposes the old brush.
    /// </summary>
    class Border : IDisposable
    {
        /// <summary>
        /// One fill for every side. When it is null nothing is drawn and IsOpaque reports false.
        /// </summary>
        protected internal Brush m_Brush;
        /// <summary>
        /// Width of each side in pixels, in Margins order: left, right, top, bottom. A side of zero
        /// width is skipped when drawing.
        /// </summary>
        protected internal System.Drawing.Printing.Margins m_Insets = new System.Drawing.Printing.Margins(0,0,0,0);
        protected internal BorderStyleEnum m_BorderStyle = BorderStyleEnum.None;
        /// <summary>
        /// Reference width that the Thickness setter rescales the insets against. Constructors that
        /// take four separate widths leave it at 1.
        /// </summary>
        protected internal int m_Thickness = 1;
        /// <summary>
        /// Corner radii as CreatePath places them: rad0 top-left, rad1 top-right, rad2
        /// bottom-right, rad3 bottom-left. They are stored unclamped, and AdjustRadiuses limits
        /// them for each rectangle.
        /// </summary>
        internal int m_rad0;
        internal int m_rad1;
        internal int m_rad2;
        internal int m_rad3;
        /// <summary>
        /// Sets how RenderRound and FillGradientPie place the inner edge of a rounded side. When
        /// set, the inner corner arcs keep the full diameter and are shifted inward. Otherwise they
        /// shrink by twice the side widths.
        /// </summary>
        internal bool m_isOuter;
        /// <summary>
        /// When false, Render draws four overlapping rectangles. When true, it draws mitred
        /// trapezoids or the rounded outline.
        /// </summary>
        internal bool m_beveled = true;
        /// <summary>
        /// Second colour blended into the corner where a one-sided rounded border ends. Empty turns
        /// the blend off.
        /// </summary>
        internal Color m_color2 = System.Drawing.Color.Empty;

        /// <summary>
        /// Shared by the constructors. Each caller sets the insets separately afterwards.
        /// </summary>
        private void _init(BorderStyleEnum bs, Brush brush, int thickness)
        {
            m_BorderStyle = bs;
            m_Brush = brush;
            m_Thickness = thickness;
        }

        /// <summary>
        /// Leaves the style at None with no brush, so Render draws nothing until the fields are
        /// set.
        /// </summary>
        public Border()
        {
        }
        /// <summary>
        /// Gives all four sides the same width and uses the caller's brush, which this border will
        /// dispose.
        /// </summary>
        public Border(Brush brush, int thickness)
        {
            _init(BorderStyleEnum.Solid, brush, thickness);
            m_Insets = new System.Drawing.Printing.Margins(thickness, thickness, thickness, thickness);
        }
        public Border(BorderStyleEnum bstyle, Brush brush, int thickness)
        {
            _init(bstyle, brush, thickness);
            m_Insets = new System.Drawing.Printing.Margins(thickness, thickness, thickness, thickness);
        }
        /// <summary>
        /// Gives each side its own width but leaves Thickness at 1, so a later Thickness of 2
        /// doubles every side.
        /// </summary>
        public Border(Brush brush, int left, int right, int top, int bottom)
        {
            _init(BorderStyleEnum.Solid, brush, 1);
            m_Insets = new System.Drawing.Printing.Margins(left, right, top, bottom);
        }
        /// <summary>
        /// Wraps the colour in a new SolidBrush, which Dispose later releases.
        /// </summary>
        public Border(Color color, int thickness)
        {
            _init(BorderStyleEnum.Solid, new SolidBrush(color), thickness);
            m_Insets = new System.Drawing.Printing.Margins(thickness, thickness, thickness, thickness);
        }
        public Border(BorderStyleEnum bstyle, Color color, int thickness)
        {
            _init(bstyle, new SolidBrush(color), thickness);
            m_Insets = new System.Drawing.Printing.Margins(thickness, thickness, thickness, thickness);
        }
        public Border(Color color, int left, int right, int top, int bottom)
        {
            _init(BorderStyleEnum.Solid, new SolidBrush(color), 1);
            m_Insets = new System.Drawing.Printing.Margins(left, right, top, bottom);
        }

        public BorderStyleEnum BorderStyle
        {
            get { return m_BorderStyle; }
        }

        public virtual Color Color
        {
            get
            {
                // Only a SolidBrush has a single colour to report. Any other brush, or no brush,
                // reads as Transparent.
                if(m_Brush is SolidBrush)
                    return ((SolidBrush)m_Brush).Color;
                return System.Drawing.Color.Transparent;
            }
            set
            {
                // Any brush, including a non-solid one, is replaced by a new SolidBrush, and the
                // old one is disposed first.
                if(m_Brush != null) m_Brush.Dispose();
                m_Brush = new SolidBrush(value);
            }
        }

        public virtual int Thickness 
        {
            get { return m_Thickness; }
            set { 
                // Zero or negative values become 1.
                if(value <= 0) value = 1;
                if(value != m_Thickness)
                {
                    // Each inset is scaled by new thickness over old using truncating integer
                    // division. Insets (0,1,0,1) at thickness 1 set to 3 become (0,3,0,3). An
                    // inset of 1 at thickness 3 set to 2 becomes 1*2/3 = 0.
                    m_Insets.Left = intDiv(m_Insets.Left * value, m_Thickness);
                    m_Insets.Right = intDiv(m_Insets.Right * value, m_Thickness);
                    m_Insets.Top = intDiv(m_Insets.Top * value, m_Thickness);
                    m_Insets.Bottom = intDiv(m_Insets.Bottom * value, m_Thickness);
                    // Updated last, because the scaling above divides by the old value.
                    m_Thickness = value;
                }
            }
        }

        /// <summary>
        /// Returns the area left for content. The margins are removed first. For rounded borders
        /// that are not Opaque, it then cuts the full radius from the left and right and half the
        /// radius from the top and bottom.
        /// </summary>
        public Rectangle InnerRect(Rectangle r)
        {
            System.Drawing.Printing.Margins m = GetInsets();
            Rectangle result = StyleContext.InnerRect(r, m);

            if (IsRounded && (BorderStyle != BorderStyleEnum.Opaque))
            {
                int rad0, rad1, rad2, rad3;
                AdjustRadiuses(r, out rad0, out rad1, out rad2, out rad3);
                // Example: a 100x40 rectangle with all radii 8 (the cap is 20) gets X moved by 8
                // and Y by 4 beyond the margins. Its width shrinks by 16 and its height by 8.
                int dH = Math.Max(rad0, rad3);
                int dW = Math.Max(rad1, rad2);
                int dY = Math.Max(rad0, rad1) / 2;
                int dX = Math.Max(rad2, rad3) / 2;

                result.X += dH;
                result.Y += dY;
                result.Width -= dH + dW;
                result.Height -= dY + dX;
			}
            return result;
        }

        /// <summary>
        /// Removes the margins only, with no corner allowance. BorderCompound uses this to place
        /// its inner border just inside the outer one.
        /// </summary>
        public Rectangle InnerRectInternal(Rectangle r)
        {
            System.Drawing.Printing.Margins m = GetInsets();
            return StyleContext.InnerRect(r, m);
        }

        /// <summary>
        /// Integer division that truncates toward zero; the Thickness setter uses it.
        /// </summary>
        public int intDiv(int num, int dvr)
        {
            return num / dvr;
        }

        /// <summary>
        /// Truncates toward zero, so -1.7 becomes -1.
        /// </summary>
        public int asInt(float fval)
        {
            return (int)fval;
        }

        public int asInt(double fval)
        {
            return (int)fval;
        }

        /// <summary>
        /// Checks only that a brush is held; the style and insets are not considered.
        /// </summary>
        public virtual bool IsOpaque()
        {
            return (m_Brush != null);
        }
        /// <summary>
        /// Returns a copy so Render can clamp the sides without changing the stored insets.
        /// </summary>
        public virtual System.Drawing.Printing.Margins GetInsets()
        {
            return (System.Drawing.Printing.Margins)m_Insets.Clone();
        }
        /// <summary>
        /// Paints the frame into r. Nothing is drawn for the Empty or None styles, when there is no
        /// brush, or when r has zero or negative size.
        /// </summary>
        public virtual void Render(Graphics g, Rectangle r)
        {
            if((m_BorderStyle == BorderStyleEnum.Empty)
                || (m_BorderStyle == BorderStyleEnum.None))
                return;
            
            int w = r.Width;
            int h = r.Height;
            if((m_Brush == null) || (w <= 0)|| (h <= 0))
                return;
            // The Opaque style turns smoothing off for the drawing below; saveMode keeps the
            // earlier mode so it can be put back.
            SmoothingMode saveMode = g.SmoothingMode;
            if (m_BorderStyle == BorderStyleEnum.Opaque && saveMode != SmoothingMode.None)
            {
                g.SmoothingMode = SmoothingMode.None;
            }
            System.Drawing.Printing.Margins m = GetInsets();
            // Clamps each side to the rectangle size so an inset cannot reach past r. For example,
            // a 12-pixel left side in an 8-pixel-wide r becomes 8.
            if (m.Left > w) m.Left = w;
            if (m.Right > w) m.Right = w;
            if (m.Top > h) m.Top = h;
            if (m.Bottom > h) m.Bottom = h;
            if (!m_beveled)
            {
                // Each strip spans the full length of r, so the same brush paints the corner
                // squares twice.
                if(m.Left > 0)
                    g.FillRectangle(m_Brush, r.X, r.Y, m.Left, r.Height);
                if(m.Top > 0)
                    g.FillRectangle(m_Brush, r.X, r.Y, r.Width, m.Top);
                if(m.Right > 0)
                    g.FillRectangle(m_Brush, r.X + r.Width - m.Right, r.Y, m.Right, r.Height);
                if(m.Bottom > 0)
                    g.FillRectangle(m_Brush, r.X, r.Y + r.Height - m.Bottom, r.Width, m.Bottom);
            }
            else
            {
                // Opaque style ignores rounded corners and falls through to the straight
                // trapezoids.
                if (IsRounded && (BorderStyle != BorderStyleEnum.Opaque))
                {
                    using(new Smoother(g))
                    {
                        RenderRound(g, r, m);
                    }
                }
                else
                {
                    // One four-point buffer is reused for every side. Each block overwrites all
                    // four points before filling.
                    Point[] pts = (Point[])Array.CreateInstance(typeof(Point), 4);
                    int ind = 0;
                    // Draws the left side as a trapezoid. Its outer edge runs along r.Left, and
                    // its inner edge is stepped in by the top and bottom widths so the corners
                    // meet on a diagonal. Where a neighbouring side is zero, the side's own width
                    // is used, giving a 45-degree end. Example: r = (0,0,10,10) with left 2, top 3
                    // and bottom 0 gives (0,0),(2,3),(2,8),(0,10).
                    if (m.Left > 0)
                    {
                        ind = m.Left;
                        pts[0].X = r.Left;
                        pts[0].Y = r.Top;
                        pts[1].X = pts[0].X + ind;
                        pts[1].Y = pts[0].Y;
                        if (m.Top > 0) pts[1].Y += m.Top; else pts[1].Y += ind;
                        pts[2].X = pts[1].X;
                        pts[2].Y = r.Bottom;
                        if (m.Bottom > 0) pts[2].Y -= m.Bottom; else pts[2].Y -= ind;
                        pts[3].X = pts[0].X;
                        pts[3].Y = r.Bottom;
                        g.FillPolygon(m_Brush, pts);
                    }
                    // Draws the top side in the same way. Its inner corners are stepped in by the
                    // left and right widths, or by the top width where a neighbour is zero.
                    if (m.Top > 0)
                    {
                        ind = m.Top;
                        pts[0].X = r.Left;
                        pts[0].Y = r.Top;
                        pts[1].X = pts[0].X;
                        if (m.Left > 0) pts[1].X += m.Left; else pts[1].X += ind;
                        pts[1].Y = pts[0].Y + ind;
                        pts[2].X = r.Right;
                        if (m.Right > 0) pts[2].X -= m.Right; else pts[2].X -= ind;
                        pts[2].Y = pts[1].Y;
                        pts[3].X = r.Right;
                        pts[3].Y = pts[0].Y;
                        g.FillPolygon(m_Brush, pts);
                    }
                    // Draws the right side, measured inward from r.Right.
                    if (m.Right > 0)
                    {
                        ind = m.Right;
                        pts[0].X = r.Right;
                        pts[0].Y = r.Top;
                        pts[1].X = pts[0].X - ind;
                        pts[1].Y = pts[0].Y;
                        if (m.Top > 0) pts[1].Y += m.Top; else pts[1].Y += ind;
                        pts[2].X = pts[1].X;
                        pts[2].Y = r.Bottom;
                        if (m.Bottom > 0) pts[2].Y -= m.Bottom; else pts[2].Y -= ind;
                        pts[3].X = pts[0].X;
                        pts[3].Y = r.Bottom;
                        g.FillPolygon(m_Brush, pts);
                    }
                    // Draws the bottom side, measured upward from r.Bottom.
                    if (m.Bottom > 0)
                    {
                        ind = m.Bottom;
                        pts[0].X = r.Left;
                        pts[0].Y = r.Bottom;
                        pts[1].X = pts[0].X;
                        if (m.Left > 0) pts[1].X += m.Left; else pts[1].X += ind;
                        pts[1].Y = pts[0].Y - ind;
                        pts[2].X = r.Right;
                        if (m.Right > 0) pts[2].X -= m.Right; else pts[2].X -= ind;
                        pts[2].Y = pts[1].Y;
                        pts[3].X = r.Right;
                        pts[3].Y = pts[0].Y;
                        g.FillPolygon(m_Brush, pts);
                    }
                }
                // Restores the smoothing mode saved at the start.
                if (g.SmoothingMode != saveMode)
                {
                    g.SmoothingMode = saveMode;
                }
            }
        }

        /// <summary>
        /// Builds path0 along the outer edge of the drawn sides and path2 along their inner edge,
        /// then fills the region between them. A border with a left width draws the left side and
        /// the top. A border with a right width draws the right side and the bottom. The top and
        /// bottom widths only set how far the inner edge sits from the horizontal run.
        /// </summary>
        void RenderRound(Graphics g, Rectangle r, System.Drawing.Printing.Margins m)
        {
            int ind = 0, hor = 0;
            int rad0, rad1, rad2, rad3;
            AdjustRadiuses(r, out rad0, out rad1, out rad2, out rad3);
            int rad;
            int radW, radH;
            float st, swrt;
            GraphicsPath path0 = new GraphicsPath();
            GraphicsPath path2 = new GraphicsPath();

            // ind is the width of the side being drawn and hor is the width of the neighbouring
            // horizontal side. When one of them is zero it takes the other's value, so the inner
            // edge still keeps a distance.
            if (m.Left > 0)
            {
                ind = m.Left;
                hor = m.Bottom;
                if (ind == 0) ind = hor;
                if (hor == 0) hor = ind;
                // An arc is given by its bounding box, so the diameter is twice the clamped
                // radius.
                rad = rad3 * 2;
                st = 90f;
                swrt = 90f;
                // With no right side, this border draws only 134 to 180 degrees of the bottom-left
                // corner. The rest of that corner is covered only by the gradient pie at the end,
                // and only when m_color2 is set.
                if (m.Right == 0)
                {
                    st = 134f;
                    swrt = 46f;
                }
                if (rad > 0)
                {
                    path0.AddArc(r.Left, r.Bottom - rad, rad, rad, st, swrt);
                }
                else
                {
                    // A zero-length line keeps a square corner as a point in the path, so the next
                    // segment joins there.
                    path0.AddLine(r.Left, r.Bottom, r.Left, r.Bottom);
                }

                // Outer mode keeps the full diameter for the inner arc and shifts it inward by ind
                // and hor.
                if (m_isOuter)
                {
                    if (rad > 0)
                    {
                        path2.AddArc(r.Left + ind, r.Bottom - rad - hor, rad, rad, st, swrt);
                    }
                    else
                    {
                        path2.AddLine(r.Left + ind, r.Bottom - hor, r.Left + ind, r.Bottom - hor);
                    }
                }
                else
                {
                    // Inner mode shrinks the inner arc by twice the side widths. If no positive
                    // size is left, the corner collapses to a single point. Example: radius 6 with
                    // widths 2 turns a 12-pixel arc box into 8.
                    radW = rad - 2 * ind;
                    radH = rad - 2 * hor;
                    if (radW > 0 && radH > 0)
                    {
                        path2.AddArc(r.Left + ind, r.Bottom - rad + hor, radW, radH, st, swrt);
                    }
                    else
                    {
                        path2.AddLine(r.Left + ind, r.Bottom - hor, r.Left + ind, r.Bottom - hor);
                    }
                }
                ind = m.Left;
                hor = m.Top;
                if (ind == 0) ind = hor;
                if (hor == 0) hor = ind;
                rad = rad0 * 2;
                if (rad > 0)
                {
                    path0.AddArc(r.Left, r.Top, rad, rad, 180, 90);
                }
                else
                {
                    path0.AddLine(r.Left, r.Top, r.Left, r.Top);
                }
                if (m_isOuter)
                {
                    if (rad > 0)
                    {
                        path2.AddArc(r.Left + ind, r.Top + hor, rad, rad, 180, 90);
                    }
                    else
                    {
                        path2.AddLine(r.Left + ind, r.Top + hor, r.Left + ind, r.Top + hor);
                    }
                }
                else
                {
                    radW = rad - 2 * ind;
                    radH = rad - 2 * hor;
                    if (radW > 0 && radH > 0)
                    {
                        path2.AddArc(r.Left + ind, r.Top + hor, radW, radH, 180, 90);
                    }
                    else
                    {
                        path2.AddLine(r.Left + ind, r.Top + hor, r.Left + ind, r.Top + hor);
                    }
                }
            }
            if (m.Right > 0)
            {
                ind = m.Right;
                hor = m.Top;
                if (ind == 0) ind = hor;
                if (hor == 0) hor = ind;
                rad = rad1 * 2;
                st = 270f;
                swrt = 90f;
                // Mirrors the left case: with no left side, only 314 to 360 degrees of the
                // top-right corner are drawn.
                if (m.Left == 0)
                {
                    st = 314f;
                    swrt = 46f;
                }
                if (rad > 0)
                {
                    path0.AddArc(r.Right - rad, r.Top, rad, rad, st, swrt);
                }
                else
                {
                    path0.AddLine(r.Right, r.Top, r.Right, r.Top);
                }

                if (m_isOuter)
                {
                    if (rad > 0)
                    {
                        path2.AddArc(r.Right - rad - ind, r.Top + hor, rad, rad, st, swrt);
                    }
                    else
                    {
                        path2.AddLine(r.Right - ind, r.Top + hor, r.Right - ind, r.Top + hor);
                    }
                }
                else
                {
                    radW = rad - 2 * ind;
                    radH = rad - 2 * hor;
                    if (radW > 0 && radH > 0)
                    {
                        path2.AddArc(r.Right - rad + hor, r.Top + ind, radW, radH, st, swrt);
                    }
                    else
                    {
                        path2.AddLine(r.Right - hor, r.Top + ind, r.Right - hor, r.Top + ind);
                    }
                }
                ind = m.Right;
                hor = m.Bottom;
                if (ind == 0) ind = hor;
                if (hor == 0) hor = ind;
                rad = rad2 * 2;
                if (rad > 0)
                {
                    path0.AddArc(r.Right - rad, r.Bottom - rad, rad, rad, 0, 90);
                }
                else
                {
                    path0.AddLine(r.Right, r.Bottom, r.Right, r.Bottom);
                }
                if (m_isOuter)
                {
                    if (rad > 0)
                    {
                        path2.AddArc(r.Right - rad - ind, r.Bottom - rad - hor, rad, rad, 0, 90);
                    }
                    else
                    {
                        path2.AddLine(r.Right - ind, r.Bottom - hor, r.Right - ind, r.Bottom - hor);
                    }
                }
                else
                {
                    radW = rad - 2 * ind;
                    radH = rad - 2 * hor;
                    if (radW > 0 && radH > 0)
                    {
                        path2.AddArc(r.Right - rad + ind, r.Bottom - rad + hor, radW, radH, 0, 90);
                    }
                    else
                    {
                        path2.AddLine(r.Right - ind, r.Bottom - hor, r.Right - ind, r.Bottom - hor);
                    }
                }
                // For a border with only a right width, this adds the run along the bottom between
                // the two lower corners. The outer edge is at r.Bottom and the inner edge at
                // r.Bottom - hor.
                if (m.Left <= 0)
                {
                    path0.AddLine(r.Right - rad2, r.Bottom, r.Left + rad3, r.Bottom);
                    if (m.Right > rad3 && !m_isOuter)
                    {
                        path0.AddLine(r.Left + rad3, r.Bottom, r.Left + rad3, r.Bottom - rad3);
                    }
                    // In outer mode with a bottom-left radius, the inner edge bends through the
                    // first 45 degrees of that corner instead of stopping straight.
                    if (ind > rad3 && m_isOuter && rad3 > 0)
                    {
                        path2.AddLine(r.Right - Math.Max(rad2, m.Right), r.Bottom - hor, r.Left + rad3 + m.Right, r.Bottom - hor);
                        path2.AddArc(r.Left + m.Right, r.Bottom - hor - rad3 * 2, rad3 * 2, rad3 * 2, 90, 45);
                        path2.AddLine(r.Left + rad3, r.Bottom - rad3, r.Left + rad3, r.Bottom - rad3);
                    }
                    else
                    {
                        path2.AddLine(r.Right - Math.Max(rad2, m.Right), r.Bottom - hor, r.Left + Math.Max(rad3, m.Right), r.Bottom - hor);
                    }
                }
            }
            else
            {
                // With no right width, the outer edge runs along the top between the two upper
                // corners.
                path0.AddLine(r.Left + rad0, r.Top, r.Right - rad1, r.Top);
                if (m.Left > rad1 && !m_isOuter)
                {
                    path0.AddLine(r.Right - rad1, r.Top, r.Right - rad1, r.Top + rad1);
                }
                if (ind > rad1 && m_isOuter && rad1 > 0)
                {
                    path2.AddLine(r.Left + Math.Max(rad0, m.Left), r.Top + hor, r.Right - rad1 - m.Left, r.Top + hor);
                    path2.AddArc(r.Right - m.Left - rad1 * 2, r.Top + hor, rad1 * 2, rad1 * 2, 270, 45);
                    path2.AddLine(r.Right - rad1, r.Top + rad3, r.Right - rad1, r.Top + rad1);
                }
                else
                {
                    path2.AddLine(r.Left + Math.Max(rad0, m.Left), r.Top + hor, r.Right - Math.Max(rad1, m.Left), r.Top + hor);
                }
            }

            // A border with only one side is a single open band. The inner path is reversed and
            // appended as a connected part of the same figure, so the outline goes out along one
            // edge and back along the other before being filled.
            if (m.Left == 0 || m.Right == 0)
            {
                path2.Reverse();
                path0.AddPath(path2, true);
                g.FillPath(m_Brush, path0);
                // Blends the whole corner where this border's arc stops, going from m_color2 to
                // Color across the corner's sweep.
                if (m.Left > 0 && !m_color2.IsEmpty && rad3 > 0)
                {
                    FillGradientPie(g, r.Left, r.Bottom - rad3 * 2, rad3 * 2, rad3 * 2, 90, 90, m.Left);
                }
                if (m.Right > 0 && !m_color2.IsEmpty && rad1 > 0)
                {
                    FillGradientPie(g, r.Right - rad1 * 2, r.Top, rad1 * 2, rad1 * 2, 270, 90, m.Right);
                }
            }
            else
            {
                // With both left and right widths, the outer and inner outlines become two closed
                // figures. The path's default alternate fill mode leaves the inner figure as a
                // hole, giving a ring.
                path0.CloseFigure();
                path2.CloseFigure();
                path0.AddPath(path2, false);
                g.FillPath(m_Brush, path0);
            }
            path2.Dispose();
            path0.Dispose();
        }

        /// <summary>
        /// True when any stored radius is positive. The rounded drawing modes are chosen on this
        /// test, before any clamping.
        /// </summary>
        internal bool IsRounded
        {
            get
            {
                return m_rad0 > 0 || m_rad1 > 0 || m_rad2 > 0 || m_rad3 > 0;
            }
        }

        /// <summary>
        /// Largest stored radius, before clamping.
        /// </summary>
        internal int GetMaxRadius()
        {
            return Math.Max(Math.Max(m_rad0, m_rad1), Math.Max(m_rad2, m_rad3));
        }

        /// <summary>
        /// Raw values; clamping happens only at draw time, in AdjustRadiuses.
        /// </summary>
        public virtual int Rad0 { get { return m_rad0; } set { m_rad0 = value; } }
        public virtual int Rad1 { get { return m_rad1; } set { m_rad1 = value; } }
        public virtual int Rad2 { get { return m_rad2; } set { m_rad2 = value; } }
        public virtual int Rad3 { get { return m_rad3; } set { m_rad3 = value; } }

        /// <summary>
        /// Takes the midpoint of each channel, alpha included, with integer division truncating
        /// toward zero. Red 0 and 255 give 127.
        /// </summary>
        internal Color MixColors2(Color clr1, Color clr2)
        {
            int r1 = clr1.R;
            int r2 = clr2.R;
            int g1 = clr1.G;
            int g2 = clr2.G;
            int b1 = clr1.B;
            int b2 = clr2.B;
            int a1 = clr1.A;
            int a2 = clr2.A;
            return Color.FromArgb(a1 + (a2 - a1) / 2, r1 + (r2 - r1) / 2, g1 + (g2 - g1) / 2, b1 + (b2 - b1) / 2);
        }

        /// <summary>
        /// Linear blend from clr1 at ratio 0 to clr2 at ratio 1. The ratio is clamped to that range
        /// and each channel is truncated, so 0 to 255 at 0.5 gives 127.
        /// </summary>
        public Color MixColors2(Color clr1, Color clr2, float ratio)
        {
            if (ratio < 0)
                ratio = 0;
            if (ratio > 1)
                ratio = 1;
            
            int r1 = clr1.R;
            int r2 = clr2.R;
            int g1 = clr1.G;
            int g2 = clr2.G;
            int b1 = clr1.B;
            int b2 = clr2.B;
            int a1 = clr1.A;
            int a2 = clr2.A;
            return Color.FromArgb((int)(a1 + (a2 - a1) * ratio),
                (int)(r1 + (r2 - r1) * ratio), 
                (int)(g1 + (g2 - g1) * ratio), 
                (int)(b1 + (b2 - b1) * ratio));
        }

        /// <summary>
        /// Fills a pie or ring sector from angle sa through sw degrees in Math.Min(w,h) slices,
        /// each slice a step further from m_color2 toward Color. Each slice starts half a degree
        /// early and is half a degree wider, so neighbouring slices overlap. Example: a 16x16 box
        /// sweeping 90 degrees gives 16 slices of 5.625 degrees.
        /// </summary>
        internal void FillGradientPie(Graphics g, int x, int y, int w, int h, 
            float sa, float sw, int dr)
        {
            // Size of the inner arc box in inner mode. When dr is zero or this size is not
            // positive, plain pie slices are drawn instead.
            int wrad = w - dr * 2;
            int hrad = h - dr * 2;
            int numPixels = Math.Min(w, h);
            float step = sw / (numPixels);
            SolidBrush br = new SolidBrush(m_color2);
            for(int i = 0; i < numPixels; i++)
            {
                // The ratio i/(numPixels-1) runs from 0 on the first slice to 1 on the last.
                br.Color = MixColors2(m_color2, Color, (float)i / (numPixels - 1));
                if (dr > 0 && wrad > 0 && hrad > 0)
                {
                    GraphicsPath path = new GraphicsPath();
                    path.AddArc(x, y, w, h, sa + step * i - 0.5f, step + 0.5f);
                    // Reversed so the inner arc appended next continues from the outer arc's end,
                    // closing the slice into a band.
                    path.Reverse();
                    if (m_isOuter)
                    {
                        // Outer mode shifts the same-size arc inward. For the top-right corner
                        // (start angle above 180) the shift is left and down; otherwise, for the
                        // bottom-left corner, it is right and up.
                        if (sa > 180)
                        {
                            path.AddArc(x - dr, y + dr, w, h, sa + step * i - 0.5f, step + 0.5f);
                        }
                        else
                        {
                            path.AddArc(x + dr, y - dr, w, h, sa + step * i - 0.5f, step + 0.5f);
                        }
                    }
                    else
                        path.AddArc(x+dr, y+dr, wrad, hrad, sa + step * i - 0.5f, step + 0.5f);
                    
                    g.FillPath(br, path);
                    path.Dispose();
                }
                else
                    g.FillPie(br, x, y, w, h, sa + step * i - 0.5f, step + 0.5f);
            }
            br.Dispose();
        }

        /// <summary>
        /// Fills r with the caller's brush, following the same rounded outline the border uses, and
        /// skips empty rectangles. The brush is not disposed here.
        /// </summary>
        public void FillRectangle(Graphics g, Brush br, Rectangle r)
        {
            if (r.Width > 0 && r.Height > 0)
            {
                if (IsRounded && (BorderStyle != BorderStyleEnum.Opaque))
                {

                    // When filled, CreatePath's open figure is treated as closed.
                    GraphicsPath path = CreatePath(r);
                    using (new Smoother(g))
                    {
                        g.FillPath(br, path);
                    }
                    path.Dispose();
                }
                else
                {
                    g.FillRectangle(br, r);
                }
            }
        }

        /// <summary>
        /// Traces the outline of r with clamped corner arcs, in the order bottom-left, top-left,
        /// top-right, bottom-right. Straight edges join successive segments. The caller owns the
        /// returned path and must dispose it.
        /// </summary>
        internal GraphicsPath CreatePath(Rectangle r)
        {
            int rad0, rad1, rad2, rad3;
            AdjustRadiuses(r, out rad0, out rad1, out rad2, out rad3);

            GraphicsPath path = new GraphicsPath();
            if (rad3 > 0)
            {
                path.AddArc(r.Left, r.Bottom - rad3 * 2, rad3 * 2, rad3 * 2, 90.0f, 90.0f);
            }
            else
            {
                path.AddLine(r.Left, r.Bottom, r.Left, r.Bottom);
            }

            if (rad0 > 0)
            {
                path.AddArc(r.Left, r.Top, rad0 * 2, rad0 * 2, 180.0f, 90.0f);
            }
            else
            {
                path.AddLine(r.Left, r.Top, r.Left, r.Top);
            }

            if (rad1 > 0)
            {
                path.AddArc(r.Right - rad1 * 2, r.Top, rad1 * 2, rad1 * 2, 270.0f, 90.0f);
            }
            else
            {
                path.AddLine(r.Right, r.Top, r.Right, r.Top);
            }

            if (rad2 > 0)
            {
                path.AddArc(r.Right - rad2 * 2, r.Bottom - rad2 * 2, rad2 * 2, rad2 * 2, 0.0f, 90.0f);
            }
            else
            {
                path.AddLine(r.Right, r.Bottom, r.Right, r.Bottom);
            }
            return path;
        }
        
        /// <summary>
        /// Limits each radius to half the shorter side so its arc box, twice the radius, fits. A
        /// 30x20 rectangle caps radii at 10, so a stored 15 becomes 10 and a stored 4 stays 4.
        /// </summary>
        internal void AdjustRadiuses(Rectangle rect, out int rad0, out int rad1, out int rad2, out int rad3)
        {
            int maxRad = Math.Min(rect.Width, rect.Height) / 2;
            rad0 = Math.Min(maxRad, m_rad0);
            rad1 = Math.Min(maxRad, m_rad1);
            rad2 = Math.Min(maxRad, m_rad2);
            rad3 = Math.Min(maxRad, m_rad3);
        }

        /// <summary>
        /// Releases and clears the brush; a second call does nothing.
        /// </summary>
        public virtual void Dispose()
        {
            if(m_Brush != null)
            {
                m_Brush.Dispose();
                m_Brush = null;
            }
        }

        /// <summary>
        /// Switches a Graphics to antialiasing for the length of a using block and restores the
        /// previous mode on Dispose. The private constructor means a Graphics must always be
        /// supplied.
        /// </summary>
        protected internal class Smoother : IDisposable
        {
            private Graphics _g;
            private SmoothingMode _sm = SmoothingMode.AntiAlias;
            private Smoother(){}
            public Smoother(Graphics g)
            {
                _g = g;
                _sm = g.SmoothingMode;
                // If antialiasing is already on, nothing is changed, and Dispose has nothing to
                // undo.
                if(_sm != SmoothingMode.AntiAlias)
                    g.SmoothingMode = SmoothingMode.AntiAlias;
            }
        
            public void Dispose()
            {
                if(_sm != SmoothingMode.AntiAlias)
                    _g.SmoothingMode = _sm;
            }
        }
    }
}
