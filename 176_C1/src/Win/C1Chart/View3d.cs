/*
 * Holds the 3D view settings of a chart plot area (elevation, rotation, depth and shading) and
 * turns them into screen offsets used to draw extruded bars, cylinders, cones and pyramids with
 * GDI+. CalculateDeltas converts the angles and depth into a total pixel offset (m_dx, m_dy) and
 * splits it evenly among the 3D chart groups (m_dxg, m_dyg). The drawing methods read those last
 * computed offsets: the signs of m_dx and m_dy, and whether the chart area is inverted, choose a
 * case code, and a depth multiple of the per-group offset sets how far each shape extrudes. Each
 * drawing method returns the faces it painted as IndexedPoly shapes. Property setters clamp their
 * values and call NotifyChanges so the chart area, legend and label arrangement are updated.
 */
#pragma warning disable 618

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.ComponentModel;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Represents the 3D view settings of the chart plot area.
	/// </summary>
	[TypeConverter(typeof(C1.Win.C1ChartBase.c1ChartTypeConverter))]
	public class View3D
	{
		/// <summary>
		/// Elevation and rotation are in degrees and depth is a percentage of the plot width;
		/// rotation is kept in -45..45, depth in 0..100, and elevation in a range that
		/// adjustElevation picks from the chart type.
		/// </summary>
		int m_elevation, m_rotation, m_depth;
		/// <summary>
		/// Every member except NotifyChanges dereferences this owner without a null check, to reach
		/// the chart, the chart area and the plot size.
		/// </summary>
		internal ChartPlot m_plotarea;   // plotarea is owner of view3d element
		/// <summary>
		/// m_dx and m_dy are the total projection offset in pixels; m_dxg and m_dyg are the share
		/// of it given to one 3D chart group.
		/// </summary>
		float m_dx, m_dy, m_dxg, m_dyg;
		/// <summary>
		/// Number of chart groups counted as 3D in the last CalculateDeltas call.
		/// </summary>
		int m_n3d;
        /// <summary>
        /// Brightness fractions used by ShadeColor and ShadeBrush: vertical faces change by 30
        /// percent and horizontal faces by 10 percent.
        /// </summary>
        float shadeVert = 0.3f, shadeHor = 0.1f;
        ShadingEnum m_shading = ShadingEnum.ColorDark;
      

		/// <summary>
		/// Only the owner is stored; depth, elevation and rotation start at zero, so Is3D is false
		/// until they are set.
		/// </summary>
		internal View3D(ChartPlot plotarea)
		{
			m_plotarea = plotarea;
		}

        /// <summary>
        /// A pie needs only a positive depth, while other chart types also need a non-zero angle;
        /// for example Depth 20 with Elevation 0 and Rotation 0 is 3D only for a pie.
        /// </summary>
        internal bool Is3D
        {
            get
            {
                if (m_plotarea._chart.ChartGroups[0].ChartType == Chart2DTypeEnum.Pie)
                    return (m_depth > 0);
                else
                    return (m_depth > 0 && (m_elevation != 0 || m_rotation != 0));
            }
        }

        /// <summary>
        /// Tests the sign of the offset along the X axis direction: a normal chart checks m_dx, and
        /// it is true for m_dx &lt; 0, or m_dx &gt; 0 when the axis is reversed. An inverted chart
        /// runs X vertically, so it checks m_dy instead, with the opposite sign.
        /// </summary>
        internal bool IsReverseOrder
        {
            get
            {
                if (!Is3D) return false;
                if (m_plotarea._chartarea.Inverted)
                {
                    if (m_plotarea._chartarea.AxisX.Reversed)
                        return (m_dy < 0);
                    else
                        return (m_dy > 0);
                }
                else
                {
                    if (m_plotarea._chartarea.AxisX.Reversed)
                        return (m_dx > 0);
                    else
                        return (m_dx < 0);
                }
            }
        }

        /// <summary>
        /// The stacked counterpart checks the offset along the given Y axis: m_dy for a normal
        /// chart and m_dx for an inverted one, with the test flipped when that axis is reversed.
        /// </summary>
        internal bool IsReverseOrderStacked(ChartAxis yaxis)
        {
            if (!Is3D) return false;
            if (m_plotarea._chartarea.Inverted)
            {
                if (yaxis.Reversed)
                    return (m_dx > 0);
                else
                    return (m_dx < 0);
            }
            else
            {
                if (yaxis.Reversed)
                    return (m_dy < 0);
                else
                    return (m_dy > 0);
            }
        }

        /// <summary>
        /// Only the total offsets are zeroed; the per-group offsets and the group count keep their
        /// last values.
        /// </summary>
        internal void ClearDeltas()
        {
            m_dx = 0; m_dy = 0;
        }  

		/// <summary>
		/// Must run before the drawing methods, because they read m_dx, m_dy, m_dxg and m_dyg as
		/// computed here.
		/// </summary>
		internal void CalculateDeltas()
		{
			// Elevation is clamped again here because the chart type, and so the allowed range,
			// may have changed since Elevation was set.
			adjustElevation();

			double SinAngle = Math.Sin(m_rotation * Math.PI / 180);
			double SinTilt = Math.Sin(m_elevation * Math.PI /180);
			double CosTilt = Math.Cos(m_elevation * Math.PI / 180);

            // The depth fraction of the width is reduced by (1 + |sin rotation| * cos elevation *
            // depth/100), so the front face plus the horizontal offset still fit in the width. For
            // example, with width 400, depth 20, rotation 30 and elevation 0, the divisor is 1.1,
            // len is about 72.7, m_dx is about 36.4 and m_dy is 0.
            double len = m_plotarea.Size.Width / ( 1+Math.Abs(SinAngle)*CosTilt*m_depth*0.01 ) * m_depth * 0.01;

            m_dx = (float)(len * SinAngle * CosTilt);
            // Positive elevation gives a negative m_dy, which moves the back face upward on screen
            // because GDI+ y grows downward.
            m_dy = (float)(-len * SinTilt);

            // Limits the vertical offset to 75 percent of the plot height and scales m_dx by the
            // same factor to keep the direction; for example, height 100 and m_dy -90 give k =
            // 75/90, and m_dy becomes -75.
            float a = (float)Math.Abs(m_dy);
            if (a > m_plotarea.Size.Height * 0.75f)
            {
                float k = m_plotarea.Size.Height * 0.75f / a;
                m_dy *= k;
                m_dx *= k;
            }
			ChartGroups groups = m_plotarea._chart.ChartGroups;

			// The offset is divided evenly among the groups that report Is3DPlot, so each 3D group
			// gets one slice of the depth.
			int n3d = 0;
			foreach (ChartGroup cg in groups.ChartGroupsCollection)
				if (cg.Is3DPlot) n3d++;
			if (n3d != 0)
            {
				m_dxg = m_dx / n3d;
				m_dyg = m_dy / n3d;
			}
            else
                m_dxg = m_dyg = m_dy = m_dx = 0;
			m_n3d = n3d;
		}
 
        /// <summary>
        /// Clears the label arrangement cache and tells the chart area and legend that the view
        /// changed; it does nothing when there is no owner.
        /// </summary>
        private void NotifyChanges()
        {
			if (m_plotarea != null)
            {
				C1Chart p = m_plotarea._chart;
                if (p.ChartLabels!=null) p.ChartLabels.ClearArrangmentCache();
				m_plotarea._chartarea.NotifyChanges();
				p.m_legend.NotifyChanges();
            }
        }

		/// <summary>
		/// A pie in group 0 or group 1 restricts elevation to 5..85; any other case uses -45..45.
		/// Both ChartGroups[0] and ChartGroups[1] are indexed.
		/// </summary>
		internal void adjustElevation()
		{
            if (m_plotarea._chart.ChartGroups[0].ChartType == Chart2DTypeEnum.Pie || m_plotarea._chart.ChartGroups[1].ChartType == Chart2DTypeEnum.Pie) // for pie chart only
            {
                m_elevation = AdjustToLimits(m_elevation, 5, 85);
                return;
            }

			m_elevation = AdjustToLimits(m_elevation, -45, 45);
		}

		/// <summary>
		/// Gets or sets the apparent degree of inclination of the eye-point above the X-axis.
		/// </summary>
		[C1.Util.Localization.C1Description("Gets or sets the apparent degree of inclination of the eye-point above the X-axis.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Elevation
		{
			get
			{
				return m_elevation;
			}
			set
			{
				// The raw value is stored and then clamped by adjustElevation, so the stored
				// result depends on the current chart type.
				m_elevation = value;
				adjustElevation();
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the apparent degree of rotation of the eye-point to the right of the Y-axis.
		/// </summary>
		[C1.Util.Localization.C1Description("Gets or sets the apparent degree of rotation of the eye-point to the right of the Y-axis.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Rotation
		{
			get
			{
				return m_rotation;
			}
			set
			{
				// Rotation has one fixed range and no pie-specific limits.
				m_rotation = AdjustToLimits(value, -45, 45);
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the apparent chart depth as a percentage of chart width.
		/// </summary>
		[C1.Util.Localization.C1Description("Gets or sets the apparent chart depth as a percentage of chart width.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Depth
		{
			get
			{
				return m_depth;
			}
			set
			{
				// Depth is clamped to 0..100 and elevation is clamped again before observers are
				// notified.
				m_depth = AdjustToLimits(value, 0, 100);
				adjustElevation();
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the type of shading applied to 3D areas of the chart.
		/// </summary>
		[C1.Util.Localization.C1Description("Gets or sets the type of shading applied to 3D areas of the chart.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ShadingEnum Shading
		{
            get { return m_shading; }
			set
			{
                // The new shading is only stored and announced; it takes effect when ShadeColor or
                // ShadeBrush is next called.
                m_shading = value;
                NotifyChanges();
			}
		}

		/// <summary>
		/// Gets the distance on the X-axis between 3D features in adjacent chart groups.
		/// </summary>
		internal float DeltaX
		{
			get
			{
				return m_dx;
			}
		}

		/// <summary>
		/// Gets the distance on the Y-axis between 3D features in adjacent chart groups.
		/// </summary>
		internal float DeltaY
		{
			get
			{
				return m_dy;
			}
		}

		/// <summary>
		/// Offset of one 3D group along X; the drawing methods multiply it by their depth argument.
		/// </summary>
		internal float DeltaXG
		{
			get
			{
				return m_dxg;
			}
		}

		internal float DeltaYG
		{
			get
			{
				return m_dyg;
			}
		}

		/// <summary>
		/// Zero when CalculateDeltas found no 3D group.
		/// </summary>
		internal int Num3DGroups
		{
			get
			{
				return m_n3d;
			}
		}

        // Draws 3d object
        internal IndexedPoly[] DrawBar3D(Graphics g, Pen pen, Brush brush, RectangleF rf, bool drawHor3DPlane, float depth)
        {
            // The offset direction chooses the case: 0 is right and up, 1 is left and up, 2 is
            // right and down, 3 is left and down. If either offset is NaN, every comparison fails
            // and null is returned.
            if (m_dx >= 0 && m_dy < 0) return Draw3DBarInternal(g, pen, brush, rf, 0, drawHor3DPlane, depth);
            if (m_dx < 0 && m_dy < 0) return Draw3DBarInternal(g, pen, brush, rf, 1, drawHor3DPlane, depth);
            if (m_dx >= 0 && m_dy >= 0) return Draw3DBarInternal(g, pen, brush, rf, 2, drawHor3DPlane, depth);
            if (m_dx < 0 && m_dy >= 0) return Draw3DBarInternal(g, pen, brush, rf, 3, drawHor3DPlane, depth);
            return null;
        }

		/// <summary>
		/// Draws the side faces of an extruded rectangle. ptl is the front corner on the side the
		/// offset points to, where the visible faces start, and pbr is the opposite corner, from
		/// which the back edges are drawn. Returns one face per drawn side.
		/// </summary>
		private IndexedPoly[] Draw3DBarInternal(Graphics g, Pen pen, Brush brush, RectangleF rf, int code, bool drawHor3DPlane, float depth)
		{
            // A depth of 1 extrudes by exactly one group's slice; larger values span several
            // slices.
            float dx = m_dxg * depth;  
            float dy = m_dyg * depth;     
            PointF[] ph = new PointF[5];
            PointF ptl = PointF.Empty, pbr = PointF.Empty;
            switch (code)
            {
                // Case 0, offset right and up: the faces attach at the top-right corner, and the
                // back edges start at the bottom-left.
                case 0:
                    ptl = new PointF(rf.Right, rf.Top);
                    pbr = new PointF(rf.Left, rf.Bottom);
                    break;
                case 1:
                    ptl = new PointF(rf.Left, rf.Top);
                    pbr = new PointF(rf.Right, rf.Bottom);
                    break;
                case 2:
                    ptl = new PointF(rf.Right, rf.Bottom);
                    pbr = new PointF(rf.Left, rf.Top);
                    break;
                case 3:
                    ptl = new PointF(rf.Left, rf.Bottom);
                    pbr = new PointF(rf.Right, rf.Top);
                    break;
            }

			IndexedPoly[] ip = null;

			// The array has one slot per face drawn: two when the horizontal plane is requested,
			// otherwise one.
			int count = 2;
			if (!drawHor3DPlane) count = 1;
			ip = new IndexedPoly[count];
            
			bool drawFace = true;

			SmartBrush sbtrush = new SmartBrush(brush);
			// The back edges are drawn before the faces are filled, so the faces paint over the
			// parts they cover.
			if (pen!=null && drawFace)
            {
				g.DrawLine(pen, pbr.X, pbr.Y, pbr.X + dx, pbr.Y + dy);
				pbr.X += dx; pbr.Y += dy;
				float width = rf.Width, height = rf.Height;
				// The signs make the back edges run from the shifted corner along the back face;
				// for example, in case 1 pbr is the bottom-right corner and dx < 0, so the width
				// edge goes left.
				if (dx < 0) width = -width;
				if (dy >= 0) height = -height;
				g.DrawLine(pen, pbr.X, pbr.Y, pbr.X + width, pbr.Y);
				g.DrawLine(pen, pbr.X, pbr.Y, pbr.X, pbr.Y - height);
			}

			// ph is a closed quadrilateral whose first and last points are both ptl; ph[1] is ptl
			// moved by the offset.
			ph[0].X = ptl.X; ph[0].Y = ptl.Y;
			ph[4].X = ptl.X; ph[4].Y = ptl.Y;
            ph[1].X = ptl.X + dx; ph[1].Y = ptl.Y + dy;
			// The horizontal face spans the width from ptl. It is drawn when requested, and always
			// on an inverted chart, where it serves as the vertical side face.
			if (drawHor3DPlane || this.m_plotarea._chartarea.Inverted) // horizontal/vertical 3D plane
            {
				// A non-negative m_dx puts ptl on the right edge, so the face extends left across
				// the width.
				if (m_dx >= 0)
                {
					ph[2].X = ph[1].X - rf.Width;
					ph[3].X = ph[0].X - rf.Width;
				}
				else
                {
					ph[2].X = ph[1].X + rf.Width;
					ph[3].X = ph[0].X + rf.Width;
				}
				ph[2].Y = ph[1].Y;
				ph[3].Y = ph[0].Y;
                // The shaded brush may be a new object; it is disposed only when it is not the
                // caller's brush.
                Brush b = ShadeBrush(sbtrush, PlaneEnum.Horizontal);
				if (b != null)
                {
					g.FillPolygon(b, ph);
					if (!b.Equals(brush)) b.Dispose();
				}
				if (pen != null)
                    g.DrawPolygon(pen, ph);

				// ph is cloned because the vertical face below reuses the same array; this face
				// goes in the last slot.
				ip[count - 1] = new IndexedPoly((PointF[])ph.Clone());
			}
			
			// When drawHor3DPlane is false on an inverted chart, only the horizontal face above is
			// drawn, and it lands in slot 0 because count is 1.
			if (drawHor3DPlane || !this.m_plotarea._chartarea.Inverted) // !drawHor3DPlane - vertical 3D plane
            {
				// A non-negative m_dy puts ptl on the bottom edge (cases 2 and 3), so the face
				// extends up by the height.
				if (m_dy >= 0)
                {
					ph[2].Y = ph[1].Y - rf.Height;
					ph[3].Y = ph[0].Y - rf.Height;
				}
				else
                {
					ph[2].Y = ph[1].Y + rf.Height;
					ph[3].Y = ph[0].Y + rf.Height;
				}
				ph[2].X = ph[1].X;
				ph[3].X = ph[0].X;
                Brush b = ShadeBrush(sbtrush, PlaneEnum.Vertical);
				if (b != null)
                {
					g.FillPolygon(b, ph);
					if (!b.Equals(brush)) b.Dispose();
				}
				if (pen != null)
                    g.DrawPolygon(pen, ph);

				ip[0] = new IndexedPoly(ph);
			}
			sbtrush.RestoreBrush();
			return ip;
		}

		/// <summary>
		/// Rectangles one pixel or less in either dimension are skipped with null. An inverted
		/// chart picks code 1 or 3 from the sign of m_dx alone, and a normal chart picks code 0 or
		/// 2 from the sign of m_dy alone.
		/// </summary>
		internal IndexedPoly[] DrawCyl3D(Graphics g, Pen pen, Brush brush, RectangleF rf, float depth)
		{
            if (rf.Width <= 1 || rf.Height <= 1) return null;
            if (this.m_plotarea._chartarea.Inverted)
            {
                if (m_dx >= 0 && m_dy < 0) return DrawCyl3DInternal(g, pen, brush, rf, 1, depth);
                if (m_dx < 0 && m_dy < 0) return DrawCyl3DInternal(g, pen, brush, rf, 3, depth);
                if (m_dx >= 0 && m_dy >= 0) return DrawCyl3DInternal(g, pen, brush, rf, 1, depth);
                if (m_dx < 0 && m_dy >= 0) return DrawCyl3DInternal(g, pen, brush, rf, 3, depth);
            }
            else
            {
                if (m_dx >= 0 && m_dy < 0) return DrawCyl3DInternal(g, pen, brush, rf, 0, depth);
                if (m_dx < 0 && m_dy < 0) return DrawCyl3DInternal(g, pen, brush, rf, 0, depth);
                if (m_dx >= 0 && m_dy >= 0) return DrawCyl3DInternal(g, pen, brush, rf, 2, depth);
                if (m_dx < 0 && m_dy >= 0) return DrawCyl3DInternal(g, pen, brush, rf, 2, depth);
            }
			return null;
		}

		/// <summary>
		/// Builds one elliptical end of the cylinder by mapping a circle in rb onto a sheared
		/// parallelogram. The Matrix(rect, points) overload sends the rectangle's upper-left,
		/// upper-right and lower-left corners to the three points. It then joins half of that
		/// ellipse to its copy translated by centralMatr to form the side band.
		/// </summary>
		private IndexedPoly[] DrawCyl3DInternal(Graphics g, Pen pen, Brush brush, RectangleF rf, int code, float depth)
		{
            float dx = m_dxg * depth;
            float dy = m_dyg * depth;
            
            RectangleF rb = RectangleF.Empty;
            Matrix centralprojb = null;
			Matrix centralMatr = new Matrix();
            // The arc's start angle sets where the flattened ellipse's point list begins, and so
            // which arc between the two extreme points is the contiguous index range picked below.
            float startAngle = -90;

            switch (code)
            {
                // Case 0: the end strip lies above rf, |dy| tall, with its top edge shifted by dx;
                // the translation by rf.Height gives the other end at the bottom.
                case 0:
                    // projection for bottom
                    rb = AdjustRect(new RectangleF(rf.X, rf.Y + dy, rf.Width, Math.Abs(dy)));
                    centralprojb = new Matrix(rb, new PointF[]{
                        new PointF(rb.X + dx, rb.Y),
                        new PointF(rb.Right + dx, rb.Y),
                        new PointF(rb.Left, rb.Bottom)});
                    centralMatr.Translate(0, rf.Height);                 
                    break;
                // Case 1 is inverted, so the cylinder runs along X: the strip is |dx| wide at the
                // left edge and sheared by dy, and the copy moves right by the width.
                case 1:
                    // projection for bottom
                    rb = AdjustRect(new RectangleF(rf.X, rf.Y, Math.Abs(dx), rf.Height));
                    centralprojb = new Matrix(rb, new PointF[]{
                        new PointF(rb.X, rb.Y),
                        new PointF(rb.Right, rb.Y + dy),
                        new PointF(rb.Left, rb.Bottom)});
                    centralMatr.Translate(rf.Width, 0);
                    startAngle = 0;
                    break;
                // Case 2: the strip starts at rf's top edge and extends |dy| down, with its bottom
                // edge shifted by dx.
                case 2:
                    // projection for bottom
                    rb = AdjustRect(new RectangleF(rf.X, rf.Y, rf.Width, Math.Abs(dy)));
                    centralprojb = new Matrix(rb, new PointF[]{
                        new PointF(rb.X, rb.Y),
                        new PointF(rb.Right, rb.Y),
                        new PointF(rb.Left + dx, rb.Bottom)});
                    centralMatr.Translate(0, rf.Height);
                    startAngle = 90f;
                    break;
                // Case 3: dx is negative, so the strip starts dx to the left of rf.
                case 3:
                    // projection for bottom
                    rb = AdjustRect(new RectangleF(rf.X + dx, rf.Y, Math.Abs(dx), rf.Height));
                    centralprojb = new Matrix(rb, new PointF[]{
                        new PointF(rb.X, rb.Y + dy),
                        new PointF(rb.Right, rb.Y),
                        new PointF(rb.Left, rb.Bottom + dy)});
                    centralMatr.Translate(rf.Width, 0);
                    startAngle = 180f;
                    break;
                default:
                    return null;
            }

            GraphicsPath pathb = new GraphicsPath(FillMode.Winding);    // bottom
			GraphicsPath patht = null;                                  // top
			PointF[] polyb = new PointF[4];
            pathb.AddArc(rb, startAngle, 360f);
			pathb.Transform(centralprojb);
			// Flatten replaces the Bezier curves with line segments, so PathPoints lie on the
			// ellipse and can be searched for extremes.
			pathb.Flatten();	// make ellipse
			
			PointF[] poly = pathb.PathPoints; byte[] types = pathb.PathTypes;
			int ip = 0, iMax = 0;
			switch (code)
			{
				case 0:
				case 2:
					// For vertical cylinders, finds the leftmost and rightmost ellipse points, the
					// silhouette edges of the side; on a tie the first point found is kept.
					for (int i = 0; i < poly.Length; i++)
					{
						if (i == 0 || poly[i].X < polyb[0].X)
						{
							polyb[0].X = poly[i].X;
							polyb[0].Y = poly[i].Y;
							ip = i;
						}
						if (i == 0 || poly[i].X > polyb[1].X)
						{
							polyb[1].X = poly[i].X;
							polyb[1].Y = poly[i].Y;
							iMax = i;
						}
					}
                    polyb[2] = new PointF(polyb[1].X, polyb[1].Y + rf.Height);
					polyb[3] = new PointF(polyb[0].X, polyb[0].Y + rf.Height);

					break;
				case 1:
				case 3:
					// For horizontal cylinders, the topmost and bottommost points are the
					// silhouette edges instead.
					for (int i = 0; i < poly.Length; i++)
					{
						if (i == 0 || poly[i].Y < polyb[0].Y)
						{
							polyb[0].X = poly[i].X;
							polyb[0].Y = poly[i].Y;
							ip = i;
						}
						if (i == 0 || poly[i].Y > polyb[1].Y)
						{
							polyb[1].X = poly[i].X;
							polyb[1].Y = poly[i].Y;
							iMax = i;
						}
					}
                    polyb[2] = new PointF(polyb[1].X + rf.Width, polyb[1].Y);
					polyb[3] = new PointF(polyb[0].X + rf.Width, polyb[0].Y);
					break;
			}

			// construct vertical plane of cylinder
			patht = (GraphicsPath)pathb.Clone();
			// The cloned ellipse is moved by the bar length to become the other end.
			patht.Transform(centralMatr);		// get top. move bottom to top

			// After this swap, pathb holds the end on the side the offset points to, which is
			// filled last as the cap; patht is the other end and is only outlined.
			if (code == 1 || code == 2)
			{
				GraphicsPath pbb = pathb;
				pathb = patht;
				patht = pbb;
			}
            
	        ArrayList pl = new ArrayList(), tpl = new ArrayList();
	        // Takes the ellipse points between the two extremes in index order, whichever index is
	        // smaller; this is half of the ellipse.
	        if (iMax < ip) 
			{
				for (int i = iMax; i <= ip; i++)
				{
					pl.Add(poly[i]);
					tpl.Add(types[i]);
				}
			} 
			else
			{
				for (int i = ip; i <= iMax; i++)
				{
					pl.Add(poly[i]);
					tpl.Add(types[i]);
				}
			}
	        // The half ellipse and its translated copy, reversed and appended with a connecting
	        // line, form a closed outline of the side band.
	        GraphicsPath pp = new GraphicsPath((PointF[])pl.ToArray(typeof(PointF)),(byte[])tpl.ToArray(typeof(byte)));
	        GraphicsPath pgt = (GraphicsPath)pp.Clone();
			pgt.Transform(centralMatr);
			pgt.Reverse();
			pp.AddPath(pgt,true);
			pp.CloseFigure();

			// The far end is outlined first, so the side fill covers the part hidden behind it.
			if (pen != null) g.DrawPath(pen, patht);

			FillStyleBrush fsb = null;
			// A FillStyleBrush is asked for a brush sized to the side band's bounds; for the cap,
			// it is then asked again without bounds.
			if (brush != null && brush is FillStyleBrush) 
			{
				fsb = (FillStyleBrush)brush;
				brush = fsb.GetBrush(pp.GetBounds());
			}
			if (brush != null) g.FillPath(brush, pp);
	        if (pen != null) g.DrawPath(pen, pp);

			if (brush != null)
			{
				if (fsb != null) brush = fsb.GetBrush();
                SmartBrush sbtrush = new SmartBrush(brush);
                // Hatching is turned off for the shaded cap.
                sbtrush.AllowHatching = false;
                Brush b = ShadeBrush(sbtrush, PlaneEnum.Horizontal);
				if (b != null)
                {
					g.FillPath(b, pathb);
					if (!b.Equals(brush)) b.Dispose();
				}
                sbtrush.RestoreBrush();
			}

			if (pen != null) g.DrawPath(pen, pathb);
            
            // cleaning
			pgt.Dispose(); patht.Dispose();
			centralprojb.Dispose(); centralMatr.Dispose();

			// Returns the side band first and the cap second.
			return new IndexedPoly[]{new PathPoly(pp), new PathPoly(pathb)};
		}

        /// <summary>
        /// Uses the same size guard and code choice as DrawCyl3D. top and bottom are the
        /// coordinates of the full stacked shape's ends (equal when not stacked), isPyramid selects
        /// flat faces, and yreversed flips the apex to the other end.
        /// </summary>
        internal IndexedPoly[] DrawCone3D(Graphics g, Pen pen, Brush brush, RectangleF rf, float depth, float top, float bottom, bool isPyramid, bool yreversed)
        {
            if (rf.Width <= 1 || rf.Height <= 1) return null;
            if (this.m_plotarea._chartarea.Inverted)
            {
                if (m_dx >= 0 && m_dy < 0) return DrawCone3DInternal(g, pen, brush, rf, 1, depth, top, bottom, isPyramid, yreversed);
                if (m_dx < 0 && m_dy < 0) return DrawCone3DInternal(g, pen, brush, rf, 3, depth, top, bottom, isPyramid, yreversed);
                if (m_dx >= 0 && m_dy >= 0) return DrawCone3DInternal(g, pen, brush, rf, 1, depth, top, bottom, isPyramid, yreversed);
                if (m_dx < 0 && m_dy >= 0) return DrawCone3DInternal(g, pen, brush, rf, 3, depth, top, bottom, isPyramid, yreversed);
            }
            else
            {
                if (m_dx >= 0 && m_dy < 0) return DrawCone3DInternal(g, pen, brush, rf, 0, depth, top, bottom, isPyramid, yreversed);
                if (m_dx < 0 && m_dy < 0) return DrawCone3DInternal(g, pen, brush, rf, 0, depth, top, bottom, isPyramid, yreversed);
                if (m_dx >= 0 && m_dy >= 0) return DrawCone3DInternal(g, pen, brush, rf, 2, depth, top, bottom, isPyramid, yreversed);
                if (m_dx < 0 && m_dy >= 0) return DrawCone3DInternal(g, pen, brush, rf, 2, depth, top, bottom, isPyramid, yreversed);
            }
            return null;
        }

        /// <summary>
        /// Finds the visible part of a projected base ellipse. For vertical codes it takes the
        /// points at the smallest and largest angle seen from the apex cp, which are the tangent
        /// points of the cone's silhouette lines; when y is not reversed, rf.Height is subtracted
        /// from the Y difference. Horizontal codes use the topmost and bottommost points, like the
        /// cylinder. The extremes are written into poly, and the points between them are returned
        /// as an open path.
        /// </summary>
        private GraphicsPath GetConeBase(RectangleF rf, GraphicsPath gp, PointF cp, ref PointF[] poly, int code, bool yreversed)
        {
            PointF[] pp = gp.PathPoints; byte[] types = gp.PathTypes;
            int ip = 0, iMax = 0;
            double minAngle = 0, maxAngle = 0, curAngle;
            switch (code)
            {
                case 0:
                case 2:
                    for (int i = 0; i < pp.Length; i++)
                    {
                        curAngle = Math.Atan2(cp.Y - pp[i].Y - (yreversed ? 0 : rf.Height), cp.X - pp[i].X);
                        if (i == 0 || curAngle < minAngle)
                        {
                            poly[0].X = pp[i].X;
                            poly[0].Y = pp[i].Y;
                            ip = i;
                            minAngle = curAngle;
                        }
                        if (i == 0 || curAngle > maxAngle)
                        {
                            poly[1].X = pp[i].X;
                            poly[1].Y = pp[i].Y;
                            iMax = i;
                            maxAngle = curAngle;
                        }
                    }
                    poly[2] = new PointF(poly[1].X, poly[1].Y + rf.Height);
                    poly[3] = new PointF(poly[0].X, poly[0].Y + rf.Height);
                    break;
                case 1:
                case 3:
                    for (int i = 0; i < pp.Length; i++)
                    {
                        if (i == 0 || pp[i].Y < poly[0].Y)
                        {
                            poly[0].X = pp[i].X;
                            poly[0].Y = pp[i].Y;
                            ip = i;
                        }
                        if (i == 0 || pp[i].Y > poly[1].Y)
                        {
                            poly[1].X = pp[i].X;
                            poly[1].Y = pp[i].Y;
                            iMax = i;
                        }
                    }
                    poly[2] = new PointF(poly[1].X + rf.Width, poly[1].Y);
                    poly[3] = new PointF(poly[0].X + rf.Width, poly[0].Y);
                    break;
            }

            // get visible ellipse part
            ArrayList pl = new ArrayList(), tpl = new ArrayList();
            if (iMax < ip)
            {
                for (int i = iMax; i <= ip; i++)
                {
                    pl.Add(pp[i]);
                    tpl.Add(types[i]);
                }
            }
            else
            {
                for (int i = ip; i <= iMax; i++)
                {
                    pl.Add(pp[i]);
                    tpl.Add(types[i]);                    
                }
            }
            return new GraphicsPath((PointF[])pl.ToArray(typeof(PointF)), (byte[])tpl.ToArray(typeof(byte)));
        }

        /// <summary>
        /// Grows either dimension below 1 up to 1, so a mapping Matrix built from the rectangle has
        /// a source with area.
        /// </summary>
        private RectangleF AdjustRect(RectangleF r)
        {
            if (r.Width < 1) r.Width = 1;
            if (r.Height < 1) r.Height = 1;
            return r;
        }
        
		/// <summary>
		/// Draws a cone, a pyramid, or a truncated piece of one when stacked. Each end is projected
		/// as in DrawCyl3DInternal and then shrunk toward its center in proportion to its distance
		/// from the apex.
		/// </summary>
		private IndexedPoly[] DrawCone3DInternal(Graphics g, Pen pen, Brush brush, RectangleF rf, int code,
			float depth, float top, float bottom, bool isPyramid, bool yreversed)
		{
            float dx = m_dxg * depth;
            float dy = m_dyg * depth;

            RectangleF rb = RectangleF.Empty, rt = RectangleF.Empty;
            Matrix centralprojb = null;
            Matrix centralMatr = new Matrix();
            Matrix hmatr = null;
            float startAngle = -90;

            // When stacked, kg is the fraction of the full base size at this segment's bottom
            // edge; for example, top 100, bottom 300 and rf.Bottom 200 give kg 0.5, and rf.Top 150
            // gives kg2 0.25.
            bool isStack = (top != bottom);
            float kg = isStack ? (rf.Bottom-top)/(bottom-top) : 1;
            if (kg == 0) kg = 1;
            float kg2 = 1f;
            if (isStack) kg2 = (rf.Top - top) / (bottom - top);

            switch (code)
            {
                case 0:
                    // projection for bottom
                    rb = AdjustRect(new RectangleF(rf.X, rf.Y + dy + rf.Height, rf.Width, Math.Abs(dy)));
                    centralprojb = new Matrix(rb, new PointF[]{                        
                        new PointF(rb.X + dx, rb.Y),
                        new PointF(rb.Right + dx, rb.Y),
                        new PointF(rb.Left, rb.Bottom)});
                    // A negative inflate of half of (1 - kg) of each dimension on each side scales
                    // the rectangle by kg about its center; a width of 40 with kg 0.5 becomes 20.
                    // The matrix was built from the unshrunk rectangle, so the smaller ellipse
                    // stays centred in the same projection.
                    rb.Inflate(-0.5f * (1f - kg) * rb.Width, -0.5f * (1f - kg) * rb.Height);
                    centralMatr.Translate(0, rf.Height);
                    // second pyramid, stacked charts
                    if (isStack)
                    {
                        // The second projected end, at the segment's top edge, scaled by kg2.
                        rt = AdjustRect(new RectangleF(rf.X, rf.Y + dy, rf.Width, Math.Abs(dy)));
                        hmatr = new Matrix(rt, new PointF[]{                        
                        new PointF(rt.X + dx, rt.Y),
                        new PointF(rt.Right + dx, rt.Y),
                        new PointF(rt.Left, rt.Bottom)});
                        rt.Inflate(-0.5f * (1f - kg2) * rt.Width, -0.5f * (1f - kg2) * rt.Height);
                    }
                    
                    break;
                case 1:
                    // projection for bottom
                    kg = isStack ? (rf.Left - top) / (bottom - top) : 1;
                    rb = AdjustRect(new RectangleF(rf.X, rf.Y, Math.Abs(dx), rf.Height));
                    centralprojb = new Matrix(rb, new PointF[]{
                        new PointF(rb.X, rb.Y),
                        new PointF(rb.Right, rb.Y + dy),
                        new PointF(rb.Left, rb.Bottom)});
                    rb.Inflate(-0.5f * (1f - kg) * rb.Width, -0.5f * (1f - kg) * rb.Height);
                    centralMatr.Translate(rf.Width, 0);
                    startAngle = 0;
                    if (isStack)
                    {
                        kg2 = isStack ? (rf.Right - top) / (bottom - top) : 1;
                        rt = AdjustRect(new RectangleF(rf.X + rf.Width, rf.Y, Math.Abs(dx), rf.Height));
                        hmatr = new Matrix(rt, new PointF[]{
                                      new PointF(rt.X, rt.Y),
                                      new PointF(rt.Right, rt.Y + dy),
                                      new PointF(rt.Left, rt.Bottom)});
                        rt.Inflate(-0.5f * (1f - kg2) * rt.Width, -0.5f * (1f - kg2) * rt.Height);
                    }                    
                    break;
                case 2:
                    // projection for bottom
                    rb = AdjustRect(new RectangleF(rf.X, rf.Y + rf.Height, rf.Width, Math.Abs(dy)));
                    centralprojb = new Matrix(rb, new PointF[]{
                        new PointF(rb.X, rb.Y),
                        new PointF(rb.Right, rb.Y),
                        new PointF(rb.Left + dx, rb.Bottom)});
                    rb.Inflate(-0.5f * (1f - kg) * rb.Width, -0.5f * (1f - kg) * rb.Height);
                    // second pyramid, stacked charts
                    
                    if (isStack)
                    {
                        rt = AdjustRect(new RectangleF(rf.X, rf.Y, rf.Width, Math.Abs(dy)));
                        hmatr = new Matrix(rt, new PointF[]{
                        new PointF(rt.X, rt.Y),
                        new PointF(rt.Right, rt.Y),
                        new PointF(rt.Left + dx, rt.Bottom)});
                        rt.Inflate(-0.5f * (1f - kg2) * rt.Width, -0.5f * (1f - kg2) * rt.Height);
                    }
                    centralMatr.Translate(0, rf.Height);
                    
                    // A reversed, non-stacked shape starts the arc on the opposite side.
                    startAngle = (yreversed && !isStack) ? 270 : 90;                    
                    break;
                case 3:
                    // projection for bottom
                    kg = isStack ? (rf.Left - top) / (bottom - top) : 1;
                    rb = AdjustRect(new RectangleF(rf.X + dx, rf.Y, Math.Abs(dx), rf.Height));
                    centralprojb = new Matrix(rb, new PointF[]{
                        new PointF(rb.X, rb.Y + dy),
                        new PointF(rb.Right, rb.Y),
                        new PointF(rb.Left, rb.Bottom + dy)});
                    centralMatr.Translate(rf.Width, 0);
                    startAngle = (yreversed && !isStack) ? 0 : 180;
                    rb.Inflate(-0.5f * (1f - kg) * rb.Width, -0.5f * (1f - kg) * rb.Height);
                    
                    if (isStack)
                    {
                        kg2 = isStack ? (rf.Right - top) / (bottom - top) : 1;
                        rt = AdjustRect(new RectangleF(rf.X + rf.Width + dx, rf.Y, Math.Abs(dx), rf.Height));
                        hmatr = new Matrix(rt, new PointF[]{
                        new PointF(rt.X, rt.Y + dy),
                        new PointF(rt.Right, rt.Y),
                        new PointF(rt.Left, rt.Bottom + dy)});
                        rt.Inflate(-0.5f * (1f - kg2) * rt.Width, -0.5f * (1f - kg2) * rt.Height);
                    }
                    
                    break;
                default:
                    return null;
            }

            GraphicsPath pathb = new GraphicsPath(FillMode.Winding);    // bottom
            GraphicsPath patht = null;                                  // top
			PointF[] polyb = new PointF[4];
            // The apex starts at the projected center of the base. A stacked shape then moves it
            // to the shared tip, top plus half the offset, so every segment tapers toward one
            // point; otherwise it is moved by the bar length.
            PointF[] centralPoint = new PointF[] { new PointF(rb.X + 0.5f * rb.Width, rb.Y + 0.5f * rb.Height) };
            centralprojb.TransformPoints(centralPoint);

            if (isStack)
            {
                if (code == 0 || code == 2) centralPoint[0].Y = top + dy * 0.5f;
                else centralPoint[0].X = top + dx * 0.5f;
            }
            else
            {
                if (code == 0 || code == 2) centralPoint[0].Y -= rf.Height;
                else centralPoint[0].X += rf.Width;
            }

            GraphicsPath poltop = null;
            // For a stacked, reversed shape whose ratio is 0 or 1, the top end becomes the base,
            // and rt is cleared so no second end is drawn.
            if (isStack && yreversed)
            {
                if (kg == 1 || kg == 0)
                {
                    rb = rt;
                    centralprojb = hmatr;
                    rt = RectangleF.Empty;
                }
            }

		    // A pyramid picks a row of corner indices from the offset direction (with 4 added for
		    // an inverted chart): i and j bound the first side face and k and l bound the shaded
		    // one. When either offset is zero, the row index stays 0 (plus 4 when inverted).
		    if (isPyramid)
			{
				int pcode = 0;
				if (dx > 0 && dy < 0) pcode = 0;
				else if (dx > 0 && dy > 0) pcode = 1;
				else if (dx < 0 && dy > 0) pcode = 2;
				else if (dx < 0 && dy < 0) pcode = 3;
                if (m_plotarea._chartarea.Inverted) pcode = pcode + 4;
				int[][] arr = new int[][] {
											   new int[] {3, 2, 2, 1},
											   new int[] {0, 1, 1, 2},
											   new int[] {1, 0, 0, 3},
											   new int[] {2, 3, 3, 0},
											   new int[] {0, 3, 1, 0},
											   new int[] {3, 0, 2, 3},
											   new int[] {2, 3, 1, 2},
											   new int[] {1, 0, 2, 1}
										   };
				
				
				// pyramid
				pathb.AddRectangle(rb);
				// The projected base rectangle has four corner points, indexed by the table row.
				pathb.Transform(centralprojb);

                // A reversed, non-stacked pyramid moves its base to the other end of the bar and
                // its apex back by the same length.
                if (yreversed && !isStack)
                {
                    using (Matrix shift = new Matrix())
                    {
                        if (code % 2 == 0)
                        {
                            shift.Translate(0, -rf.Height);
                            centralPoint[0].Y += rf.Height;
                        }
                        else
                        {
                            shift.Translate(rf.Width, 0);
                            centralPoint[0].X -= rf.Width;
                        }
                        pathb.Transform(shift);
                    }
                }
				
				PointF[] poly = pathb.PathPoints;
				
                poltop = new GraphicsPath();
				int i = arr[pcode][0], 
					j = arr[pcode][1], 
					k = arr[pcode][2], 
					l = arr[pcode][3];
				GraphicsPath pp = new GraphicsPath();

                // A stacked segment with a usable top rectangle has quadrilateral faces between
                // matching base and top corners. When y is reversed, the top rectangle becomes the
                // drawn base.
                if (isStack && rt.Width > 1 && rt.Height > 1)
                {
                    patht = new GraphicsPath();
                    patht.AddRectangle(rt);
                    patht.Transform(hmatr);
                    PointF[] polyc = patht.PathPoints;
                    if (yreversed)
                    {
                        PointF[] sw = polyc; polyc = poly; poly = sw;
                        pathb.Dispose(); pathb = patht;
                    }
                    else
                        patht.Dispose();
                    poltop.AddPolygon(new PointF[] { poly[i], poly[j], polyc[j], polyc[i] });
                    pp.AddPolygon(new PointF[] { poly[k], poly[l], polyc[l], polyc[k] });
                }
                else
                {
                    // Otherwise each side face is a triangle from two base corners to the apex.
                    poltop.AddPolygon(new PointF[] { poly[i], centralPoint[0], poly[j] });
                    pp.AddPolygon(new PointF[] { poly[k], centralPoint[0], poly[l] });
                }
                
                FillStyleBrush fsb = null;
                if (brush != null && brush is FillStyleBrush)
                {
                    fsb = (FillStyleBrush)brush;
                    brush = fsb.GetBrush();
                }
                // The base is drawn first, then the unshaded face with a brush sized to its
                // bounds, then the vertically shaded face, so later faces cover earlier ones.
                if (brush != null) g.FillPath(brush, pathb);                
                if (pen != null) g.DrawPath(pen, pathb);
                if (brush != null)
                {
                    if (fsb != null) brush = fsb.GetBrush(poltop.GetBounds());
                    g.FillPath(brush, poltop);
                }
			
                if (pen != null) g.DrawPath(pen, poltop);

                if (brush!=null)
                {
                    if (fsb != null) brush = fsb.GetBrush();
                    SmartBrush sbtrush = new SmartBrush(brush);
                    sbtrush.AllowHatching = false;
                    Brush b = ShadeBrush(sbtrush, PlaneEnum.Vertical);
                    if (b != null)
                    {
                        g.FillPath(b, pp);
                        if (!b.Equals(brush)) b.Dispose();
                    }

                    sbtrush.RestoreBrush();
                }

                if (pen != null) g.DrawPath(pen, pp);
				
				// Returns the base, the unshaded face and the shaded face.
				return new IndexedPoly[]{new PathPoly(pathb), new PathPoly(poltop), new PathPoly(pp)};
			}
             
            pathb.AddArc(rb, startAngle, 360f);
            pathb.Transform(centralprojb);
            pathb.Flatten();
            // poltop starts as the visible arc of the base ellipse.
            poltop = GetConeBase(rf, pathb, centralPoint[0], ref polyb, code, yreversed);

            // For a frustum, the visible arc of the top ellipse is reversed and appended with a
            // connecting line, so the two arcs form a closed side band.
            if (isStack && rt.Width>1 && rt.Height>1)
            {
                patht = new GraphicsPath(FillMode.Winding);
                patht.AddArc(rt, startAngle, 360f);
                patht.Transform(hmatr);
                patht.Flatten();
                GraphicsPath pp = GetConeBase(rf, patht, centralPoint[0], ref polyb, code, yreversed);
                // join two parts, overlap accepted
                pp.Reverse();
                poltop.AddPath(pp, true);
                poltop.CloseFigure();
                if (yreversed)
                {
                    pathb.Dispose(); pathb = patht;
                }
                else
                    patht.Dispose();
            }
            else if (!pathb.IsVisible(centralPoint[0]))   // create small sectors
            {
                poltop.AddLine(poltop.GetLastPoint(), centralPoint[0]);
                poltop.AddLine(centralPoint[0], poltop.PathPoints[0]);
            }

            // A reversed, non-stacked cone rotates its side 180 degrees about a point half the bar
            // length from the apex and shifts the base by the full length. For codes 0 and 1, the
            // two paths then swap roles.
            if (yreversed)
            {
                if (!isStack)
                {
                    float xShif = 0f, yShif = 0f;
                    Matrix m = new Matrix();
                    if (code % 2 == 0)
                    {
                        yShif = rf.Height;
                        m.RotateAt(180, new PointF(centralPoint[0].X, centralPoint[0].Y + rf.Height * .5f), MatrixOrder.Append);
                    }
                    else
                    {
                        xShif = rf.Width;
                        m.RotateAt(180, new PointF(centralPoint[0].X - rf.Width * .5f, centralPoint[0].Y), MatrixOrder.Append);
                    }
                    poltop.Transform(m);
                    m.Reset();
                    m.Translate(xShif, -yShif);
                    pathb.Transform(m);
                    if (code != 2 && code != 3)
                    {
                        GraphicsPath gp = pathb; pathb = poltop; poltop = gp;
                    }
                }                
            }
            else if (code == 2)
            {
                GraphicsPath swap = pathb;
                pathb = poltop;
                poltop = swap;
            }
            
            {
                FillStyleBrush fsb = null;
                if (brush != null && brush is FillStyleBrush)
                {
                    fsb = (FillStyleBrush)brush;
                    brush = fsb.GetBrush(poltop.GetBounds());
                }
                // pathb gets the plain brush and poltop the brush sized to poltop's bounds, filled
                // in that order.
                if (brush != null) g.FillPath((fsb != null) ? fsb.GetBrush() : brush, pathb);
                if (pen != null) g.DrawPath(pen, pathb);
                if (brush != null) g.FillPath(brush, poltop);
                if (pen != null) g.DrawPath(pen, poltop);

                // Returns the shape filled first and then the shape filled over it.
                return new IndexedPoly[] { new PathPoly(pathb), new PathPoly(poltop)};
            }
        }

        #region Shading

        // changes brightness of color in specified percantage
        // val is from 0 to 2
        private Color ChangeBrightness(Color clr, float val)
        {
            // Multiplies each color channel by val, truncates, and clamps to 0..255, keeping
            // alpha; for example, (200, 100, 50) times 1.3 gives (255, 130, 65).
            return Color.FromArgb(clr.A, AdjustToLimits((int)(clr.R*val), 0, 255),
                AdjustToLimits((int)(clr.G*val), 0, 255), AdjustToLimits((int)(clr.B*val), 0, 255));
        }

        /// <summary>
        /// Inclusive clamp that assumes minv is not above maxv.
        /// </summary>
        private int AdjustToLimits(int val, int minv, int maxv)
		{
			if (val < minv) return minv;
			if (val > maxv) return maxv;
			return val;
		}

        /// <summary>
        /// ColorDark darkens and any other value except NoShading lightens: vertical faces by 30
        /// percent and horizontal ones by 10 percent, so 200 on a vertical ColorDark face becomes
        /// 140. A plane that is neither vertical nor horizontal is returned unchanged.
        /// </summary>
        internal Color ShadeColor(Color clr, PlaneEnum plane)
        {
            if (m_shading == ShadingEnum.NoShading) return clr;
            if (plane == PlaneEnum.Vertical)
            {
                if (m_shading == ShadingEnum.ColorDark)
                    return ChangeBrightness(clr, 1 - shadeVert);
                else
                    return ChangeBrightness(clr, 1 + shadeVert);
            }
            else if (plane == PlaneEnum.Horizontal)
            {
                if (m_shading == ShadingEnum.ColorDark)
                    return ChangeBrightness(clr, 1 - shadeHor);
                else
                    return ChangeBrightness(clr, 1 + shadeHor);
            }
            return clr;
        }

        /// <summary>
        /// Follows the same rules through the smart brush, but returns null for a plane that is
        /// neither vertical nor horizontal, which is why the callers test for null before filling.
        /// </summary>
        internal Brush ShadeBrush(SmartBrush smb, PlaneEnum plane)
        {
            if (m_shading == ShadingEnum.NoShading) return smb.Brush;
            if (plane == PlaneEnum.Vertical)
            {
                if (m_shading == ShadingEnum.ColorDark)
                    return smb.ChangeBrightness(1 - shadeVert);
                else
                    return smb.ChangeBrightness(1 + shadeVert);
            }
            else if (plane == PlaneEnum.Horizontal)
            {
                if (m_shading == ShadingEnum.ColorDark)
                    return smb.ChangeBrightness(1 - shadeHor);
                else
                    return smb.ChangeBrightness(1 + shadeHor);
            }
            return null;
        }

        #endregion

        #region internals
        /// <summary>
        /// Sets all four values without notifying observers. Depth and rotation are clamped, but
        /// elevation is stored as given until the next adjustElevation call, from CalculateDeltas
        /// or a setter.
        /// </summary>
        internal void SetValues(int depth, int elev, int rot, ShadingEnum shading)
        {
            m_depth = AdjustToLimits(depth, 0, 100);
            m_elevation = elev;
            m_rotation = AdjustToLimits(rot, -45, 45);
            m_shading = shading;
        }
        #endregion
    }
}

#pragma warning restore 618
