/*
 * Holds the contour and zone settings of one 3D chart group and draws them. The settings are a
 * sorted list of levels, each pairing a value with a style, and flags for isolines (contoured) and
 * filled bands (zoned). Each setter calls NotifyChanges. That runs calculate, which resizes the
 * list, spaces the values evenly between the data's contour minimum and maximum in auto mode,
 * assigns styles, and marks the chart dirty. RestartCache copies level values into vals, which the
 * surface draw methods and ToColor index by level position. The draw methods clip a triangle or
 * cell into level bands and lines.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;
using System.Xml.Serialization;
using C1.Util.Licensing;
using C1.Util.Localization;
using C1.Win.C1ChartBase;

// ReSharper disable RemovedRedundantCast
// ReSharper disable DoNotCallOverridableMethodsInConstructor
// ReSharper disable VirtualMemberCallInContructor

namespace C1.Win.C1Chart3D
{
    /// <summary>
    /// ExpandableObjectConverter lets a property grid show this object as an expandable node with
    /// its child properties.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Chart3DContour : INotifyChanges
    {
        /// <summary>
        /// Group this contour belongs to. It stays null after the parameterless constructor, and
        /// then ContourMethod and NotifyInternal skip their chart updates.
        /// </summary>
        private Chart3DGroup m_owner = null;
        private Chart3DData m_data;
        /// <summary>
        /// Style list shared through the owner's parent. Only the Owner setter fills it, and
        /// calculate does nothing while it is null.
        /// </summary>
        private Chart3DContourStyles m_styles = null;
        private bool m_isContoured = false;
        private bool m_isZoned = false;
        private ZoneMethodEnum m_zoneMethod = ZoneMethodEnum.Contours;
        private ContourMethodEnum m_contourMethod = ContourMethodEnum.Default;
        /// <summary>
        /// Level count. In auto mode calculate grows or trims m_levels to this count; in manual
        /// mode calculate overwrites it with the collection's count.
        /// </summary>
        private int m_nLevels = 10;
        /// <summary>
        /// Level values filled by RestartCache. The surface draw methods and ToColor index it with
        /// the same positions as m_levels.
        /// </summary>
        private double[] vals;

        internal Chart3DGroup Owner
        {
            get { return m_owner; }
            // Dereferences value.Parent, so a null owner throws. It also links the shared style
            // collection back to this contour.
            set
            {
                m_owner = value;
                m_styles = m_owner.Parent.ContourStyles;
                m_styles.Styles.m_contour = this;
            }
        }


        internal Chart3DData Data
        {
            set { m_data = value; }
        }
        /// <summary>
        /// Levels in ascending value order once calculate or the Levels getter has sorted them.
        /// Drawing walks them by index.
        /// </summary>
        private Chart3DContourLevelsCollection m_levels = new Chart3DContourLevelsCollection();
        /// <summary>
        /// When true, calculate spaces values evenly and reassigns every style. When false, values
        /// come from Distribution and only levels without a style receive one.
        /// </summary>
        internal bool m_autoDistribution = true;

        /// <summary>
        /// The owner is stored in the field, not through the Owner setter, so m_styles is still
        /// null here and the calculate call below returns at once.
        /// </summary>
        internal Chart3DContour(Chart3DGroup owner, Chart3DData data)
        {
            this.m_owner = owner;
            this.m_data = data;
            init();
            calculate();
        }

        /// <summary>
        /// Leaves owner and data unset. Owner and Data have to be assigned before calculate can do
        /// any work.
        /// </summary>
        internal Chart3DContour()
        {
            init();
        }

        private void init()
        {
            // Back link from the collection to this contour.
            m_levels.m_contour = this;
        }

        internal Chart3DContourStyles Styles
        {
            get { return m_styles; }
        }

        /// <summary>
        /// Gets levels list
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Gets levels list")]
        public Chart3DContourLevelsCollection Levels
        {
            get
            {
                // Sorts on every read, so callers of this getter see levels in ascending value
                // order.
                m_levels.Sort();
                return m_levels;
            }
        }
        /// <summary>
        /// Gets or sets array of levels for contour calculation
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [Browsable(false)]
        [C1Description("Gets or sets array of levels for contour calculation")]
        public double[] Distribution
        {
            get
            {
                // In auto mode an empty array is returned, so only manually set levels are exposed
                // here.
                if (!m_autoDistribution) return m_levels.getValues();
                return new double[0];
            }
            set
            {
                // Ignored while AutoDistribution is true, so that flag has to be cleared first.
                // Values are handed to AddRange and then calculate runs through NotifyChanges.
                if (!m_autoDistribution)
                {
                    m_levels.AddRange(value);
                    NotifyChanges();
                }
            }
        }
        /// <summary>
        /// Auto calculation of contour levels
        /// </summary>
        [DefaultValue(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [C1Description("Auto calculation of contour levels")]
        [XmlAttribute()]
        public bool AutoDistribution
        {
            get 
            {
                return m_autoDistribution; 
            }
            set 
            {
                // Turning auto mode on makes the following calculate overwrite every level value
                // and style.
                m_autoDistribution = value;
                NotifyChanges();
            }
        }
        /// <summary>
        /// Gets or sets whether the chart is contoured.
        /// </summary>
        [DefaultValue(false)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [C1Description("Gets or sets whether the chart is contoured.")]
        [XmlAttribute()]
        public bool IsContoured
        {
            get { return m_isContoured; }
            set
            {
                m_isContoured = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets whether the chart is zoned.
        /// </summary>
        [DefaultValue(false)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [C1Description("Gets or sets whether the chart is zoned.")]
        [XmlAttribute()]
        public bool IsZoned
        {
            get { return m_isZoned; }
            set
            {
                m_isZoned = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets zone calculation method
        /// </summary>
        [ DefaultValue(ZoneMethodEnum.Contours)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [C1Description("Gets or sets zone calculation method")]
        [XmlAttribute()]
        public ZoneMethodEnum ZoneMethod
        {
            get { return m_zoneMethod; }
            set
            {
                m_zoneMethod = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets the contour calculation method.
        /// </summary>
        [DefaultValue(ContourMethodEnum.Default)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [C1Description("Gets or sets the contour calculation method.")]
        [XmlAttribute()]
        public ContourMethodEnum ContourMethod
        {
            get { return m_contourMethod; }
            set
            {
                m_contourMethod = value;
                if (m_owner != null)
                {
                    // The owner reloads its data first, so the recalculation in NotifyChanges sees
                    // data produced by the new method.
                    m_owner.RefreshData();
                }
                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets numbers of contours
        /// </summary>
        [DefaultValue(10)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [C1Description("Gets or sets numbers of contours")]
        [XmlAttribute()]
        public int NumLevels
        {
            get { return m_nLevels; }
            set
            {
                // Unchanged values and values outside 1..1000 are ignored silently; for example, 0
                // or 2000 leaves the count as it was. A valid new count switches back to auto
                // distribution. calculate runs here and again inside NotifyChanges.
                if (m_nLevels != value && value > 0 && value <= 1000)
                {
                    m_nLevels = value;
                    m_autoDistribution = true;
                    calculate();
                    NotifyChanges();
                }
            }
        }

        /// <summary>
        /// Example: with minimum 0, maximum 100 and 5 levels, step z is 25, giving 0, 25, 50, 75
        /// and 100; the last is set to maxVal directly. Style index is
        /// counter*(styleCount-1)/(levelCount-1) in integer math, so 10 styles over 5 levels pick
        /// 0, 2, 4, 6 and 9.
        /// </summary>
        private void calculate()
        {
            if (m_styles == null)
            {
                return;
            }
            // Generates the shared styles when the list is empty, so the style lookup below has
            // entries to pick from.
            if (Styles.Styles.Count == 0) Styles.Styles.calcStyles();
            if (m_autoDistribution)
            {
                if (m_nLevels > m_levels.Count)
                {
                    int n = m_nLevels - m_levels.Count;
                    for (int i = 0; i < n; i++)
                    {
                        m_levels.Add(new Chart3DContourLevel());
                    }
                }
                else if (m_nLevels < m_levels.Count)
                {
                    int n = m_levels.Count - m_nLevels;
                    for (int i = 0; i < n; i++)
                    {
                        m_levels.RemoveAt(m_levels.Count - 1);
                    }
                }
            }
            else
            {
                // Manual mode keeps the user's levels, sorted, and takes their count as the level
                // count.
                m_levels.Sort();
                m_nLevels = m_levels.Count;
            }

            double minVal = m_data.GetMinContour();
            double maxVal = m_data.GetMaxContour();

            // With a single level this divides by zero. That level still gets maxVal, because
            // counter 0 equals m_nLevels - 1.
            double z = (maxVal - minVal) / ((double) m_nLevels - 1);
            int counter = 0;

            foreach (object o in m_levels)
            {
                Chart3DContourLevel cl = null;
                if (o is Chart3DContourLevel)
                {
                    cl = (Chart3DContourLevel)o;
                }
                if (m_autoDistribution)
                {
                    if (counter == m_nLevels - 1)
                    {
                        cl.m_level = maxVal;
                    }
                    else
                    {
                        cl.m_level = minVal + z * counter;
                    }
                }
                // In manual mode a level keeps a style it already has. A lone level takes the
                // first style, which avoids dividing by zero in the index formula.
                if (m_autoDistribution || cl.Style == null)
                    if(m_levels.Count!=1)
                        cl.Style = Styles[counter * (Styles.Styles.Count - 1) / (m_levels.Count - 1)];
                    else
                        cl.Style = Styles[0];
                counter++;

            }
        }

        /// <summary>
        /// Scratch polygons held per instance and reused between draw calls. poly1 is also the clip
        /// polygon in DrawSurfaceContour.
        /// </summary>
        System.Drawing.PointF[] poly1 = new System.Drawing.PointF[4];
        System.Drawing.PointF[] poly2 = new System.Drawing.PointF[4];
        System.Drawing.PointF[] poly3 = new System.Drawing.PointF[3];

        /// <summary>
        /// One pen shared by all instances. Color and width are set just before each use.
        /// </summary>
        static System.Drawing.Pen pen = new System.Drawing.Pen(Color.Empty, 0);
        /// <summary>
        /// Paints bands and lines on the two side faces of a bar spanning heights z1..z2, using its
        /// first three footprint points (faces 0-1 and 1-2). Each level's scaled height gives one
        /// horizontal edge per face. From the second edge on, the strip between this edge and the
        /// previous one is filled and/or outlined. Levels are walked in collection order, which
        /// calculate leaves ascending.
        /// </summary>
        internal void DrawBarContour(System.Drawing.Graphics g, Chart3DView view, System.Drawing.PointF[] points,
                                              double z1, double z2, bool isShaded)
        {
            if (!m_isContoured && !m_isZoned)
            {
                return;
            }

            Pen p = new System.Drawing.Pen(System.Drawing.Color.Empty);
            SolidBrush brush = new SolidBrush(Color.Empty);
            c1Chart3DVector v1 = new c1Chart3DVector();
            c1Chart3DVector v2 = new c1Chart3DVector();
            c1Chart3DVector v3 = new c1Chart3DVector();

            // Stays true until one edge exists, so no strip is drawn from an undefined previous
            // edge.
            bool f = true;
            bool first = false;
            int count = m_levels.Count;
            for (int i = 0; i < count; i++)
            {
                double val = view.ScaleValue(AxisTypeEnum.AxisZ, this[i].Level);

                // Example: scaled levels 5, 15 and 25 with z1 = 10. Level 5 is kept because the
                // next one, 15, is not below z1, and it is clamped to 10. The first strip is then
                // 10..15 in level 5's style.
                if (val < z1)
                {
                    if (i != count - 1
                        && view.ScaleValue(AxisTypeEnum.AxisZ, this[i + 1].Level) < z1)
                        continue;
                    val = z1;
                }
                // A level above the bar top is clamped to z2. Its strip is still drawn, and the
                // loop then stops.
                if (val > z2)
                {
                    val = z2;
                    first = true;
                }

                v1.Setup(points[0].X, points[0].Y, val);
                v2.Setup(points[1].X, points[1].Y, val);
                v3.Setup(points[2].X, points[2].Y, val);
                // Transforming by view.m_MatText yields the 2D coordinates that the polygons and
                // lines below use.
                v1.Multiply(view.m_MatText);
                v2.Multiply(view.m_MatText);
                v3.Multiply(view.m_MatText);

                poly1[0].X = (float)v1.x;
                poly1[1].X = (float)v2.x;
                poly1[0].Y = (float)v1.y;
                poly1[1].Y = (float)v2.y;
                poly2[0].X = (float)v2.x;
                poly2[1].X = (float)v3.x;
                poly2[0].Y = (float)v2.y;
                poly2[1].Y = (float)v3.y;

                if (!f)
                {
                    // The strip takes the fill of its lower level when shaded, otherwise the view
                    // background.
                    if (isShaded)
                        brush.Color = this[i - 1].Style.FillColor;
                    else
                        brush.Color = view.BackColor;
                    if (m_isZoned)
                    {
                        g.FillPolygon(brush, poly1);
                        g.FillPolygon(brush, poly2);
                    }
                    if (m_isContoured)
                    {
                        // The upper edge uses the current level's line color, the lower edge the
                        // previous level's.
                        p.Color = this[i].Style.LineStyle.Color;
                        p.Width = 0;
                        g.DrawLine(p, poly1[0], poly1[1]);
                        g.DrawLine(p, poly2[0], poly2[1]);
                        p.Color = this[i - 1].Style.LineStyle.Color;
                        p.Width = 0;
                        g.DrawLine(p, poly1[2], poly1[3]);
                        g.DrawLine(p, poly2[2], poly2[3]);
                    }
                }
                if (first)
                    break;

                // Copies the current edge into vertices 3 and 2 in reverse order, so the next
                // strip is a non-crossing quad from this edge to the next one.
                poly1[3].X = poly1[0].X;
                poly1[2].X = poly1[1].X;
                poly1[3].Y = poly1[0].Y;
                poly1[2].Y = poly1[1].Y;

                poly2[3].X = poly2[0].X;
                poly2[2].X = poly2[1].X;
                poly2[3].Y = poly2[0].Y;
                poly2[2].Y = poly2[1].Y;

                f = false;
            }

        }
        /// <summary>
        /// Half-open range either way round: (5,10) and (10,5) both cover [5,10).
        /// </summary>
        private bool isInRange(double val1, double val2, double val)
        {
            return (val >= val1 && val < val2) || (val >= val2 && val < val1);
        }
        /// <summary>
        /// Interpolates along edge p1-p2 where D equals z: t = (z - p1.D)/(p2.D - p1.D), so D
        /// values 0 and 10 with z = 4 give t = 0.4. When z1 is float.MaxValue the point's own Z is
        /// interpolated, otherwise z1 is used as a fixed height. On false, v is left untouched.
        /// </summary>
        private bool intersect(Chart3DView view, C1Chart3DPoint p1, C1Chart3DPoint p2, double z, ref c1Chart3DVector v, double z1)
        {

            if (isInRange(p1.D, p2.D, z))
            {
                double t = (z - p1.D) / (p2.D - p1.D);
                if (z1 == float.MaxValue)
                    v.Setup(p1.X + t * (p2.X - p1.X), p1.Y + t * (p2.Y - p1.Y), p1.Z + t * (p2.Z - p1.Z));
                else v.Setup(p1.X + t * (p2.X - p1.X), p1.Y + t * (p2.Y - p1.Y), z1);
                v.Multiply(view.m_MatTotal);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Has to run after levels change, because the draw methods and ToColor read vals, not
        /// m_levels.
        /// </summary>
        internal void RestartCache()
        {
            if(m_levels != null)
            {
                vals = m_levels.getAllValues(vals);
            }
        }

        /// <summary>
        /// Paints level bands and isolines on one triangle, treating points3D[0] as the highest D
        /// and points3D[2] as the lowest. When z is not float.MaxValue the triangle is drawn
        /// flattened at height z using pointsFloor; otherwise its projected SX/SY are used. poly1
        /// starts as the whole triangle, with the last vertex doubled. Each level that cuts the
        /// triangle replaces vertices with crossing points, so the fill covers the part at or above
        /// that level. Later levels paint over earlier ones.
        /// </summary>
        internal void DrawSurfaceContour(System.Drawing.Graphics g, Chart3DView view, SolidBrush brush, Tri tri, double z,
                                        bool isContoured, bool isZoned, bool isShaded, System.Drawing.SolidBrush brushBack)
        {
            if (!isContoured && !isZoned)
            {
                return;
            }

            var v1 = new c1Chart3DVector();
            var v2 = new c1Chart3DVector();

            if (z != float.MaxValue)
            {
                poly1[0] = tri.pointsFloor[0];
                poly1[1] = tri.pointsFloor[1];
                poly1[2] = tri.pointsFloor[2];
                poly1[3] = tri.pointsFloor[2];
            }
            else
            {
                poly1[0].X = tri.points3D[0].SX;
                poly1[0].Y = tri.points3D[0].SY;
                poly1[1].X = tri.points3D[1].SX;
                poly1[1].Y = tri.points3D[1].SY;
                poly1[2].X = tri.points3D[2].SX;
                poly1[3].X = tri.points3D[2].SX;
                poly1[2].Y = tri.points3D[2].SY;
                poly1[3].Y = tri.points3D[2].SY;
            }
            double D1 = tri.points3D[0].D;
            double D2 = tri.points3D[1].D;
            double D3 = tri.points3D[2].D;

            Pen fillPen = null;
            // 1 divided by the transform's X scale keeps lines about one device pixel wide; at
            // scale 2 this is 0.5 world units.
            float lineWidth = 1f/g.Transform.Elements[0];

            // Paints the background when there are no levels or the lowest vertex lies below the
            // first level. Bands drawn later overdraw it.
            if ((m_levels.Count == 0 || D3 < vals[0]) & isShaded)
            {
                g.FillPolygon(brushBack, poly1);
            }

            int num = m_levels.Count;
            for (int i = 0, n = num; i < n; i++)
            {
                double a1 = vals[i];
                // a2 is the next level. For the last level it is 0, and every check that reads a2
                // is guarded by i != num - 1.
                double a2 = (i != num - 1) ? vals[i + 1] : (double)0;

                // Example with D = 30, 20, 10 and levels 0, 5, 12, 25, 40. Level 0 is skipped
                // because the next level, 5, is below 10. Level 5 fills the whole triangle. Level
                // 12 fills the part above 12, and level 25 the part above 25. Level 40 exceeds D1
                // and stops the loop.
                if (a1 > D1)
                {
                    break;
                }
                // This band ends below the triangle's lowest vertex, so it does not touch the
                // triangle.
                if (i != num - 1 && a2 < D3)
                    continue;

                // With zoned, shaded, non-Cells drawing, each level's own brush and pen replace
                // the passed brush. Otherwise one brush serves every band.
                if (isZoned & isShaded && ZoneMethod != ZoneMethodEnum.Cells)
                {
                    Chart3DContourStyle style = m_levels[i].Style;
                    brush = style.FillBrush;
                    fillPen = style.FillPen;
                    fillPen.Width = lineWidth;
                }

                // For isolines alone over a translucent brush, opaque copies of the brush and pen
                // are made.
                if (isContoured && !isZoned && brush != null)
                {
                    if (brush.Color.A != (byte)255)
                    {
                        // create opaque variants of brush and contour pen
                        brush = new SolidBrush(Color.FromArgb(255, brush.Color));
                        fillPen = new Pen(brush.Color, lineWidth);
                    }
                }

                // Without a style pen, the pen is derived from the brush color.
                if (fillPen == null && brush != null)
                {
                    fillPen = new Pen(brush.Color, lineWidth);
                }

                // When the last level lies at or below the lowest vertex, the whole triangle is
                // above the top band and is painted with brushBack.
                if (i == num - 1)
                {
                    if (brushBack != null && a1 <= D3)
                    {
                        g.FillPolygon(brushBack, poly1);
                        break;
                    }
                }

                // The triangle lies wholly between this level and the next, so a single fill
                // finishes it.
                if (i != num - 1 && a1 <= D3 && a2 >= D1)
                {
                    if (brush == null)
                    {
                        break;
                    }
                    g.FillPolygon(brush, poly1);
                    break;
                }

                // The band starts below the triangle and ends inside it. The whole triangle is
                // filled, and the next level paints over the upper part.
                if (i != num - 1 && a1 < D3 && a2 >= D3 && a2 < D1)
                {
                    if (brush == null)
                    {
                        continue;
                    }
                    g.FillPolygon(brush, poly1);
                    continue;
                }
                

                if (isContoured)
                {
                    // The static pen takes this level's isoline color.
                    pen.Color = this[i].Style.LineStyle.Color;
                    pen.Width = lineWidth;
                }

                if (a1 >= D3 && a1 < D2)
                {
                    intersect(view, tri.points3D[2], tri.points3D[0], a1, ref v1, z);
                    intersect(view, tri.points3D[2], tri.points3D[1], a1, ref v2, z);

                    poly1[2].X = (float)v2.x;
                    poly1[2].Y = (float)v2.y;
                    poly1[3].X = (float)v1.x;
                    poly1[3].Y = (float)v1.y;


                    if (brush != null)
                    {
                        // Above the top level, the clipped region is painted with brushBack
                        // instead of the band brush, and its two side edges are stroked in that
                        // color as well.
                        if (i == num - 1)
                        {
                            // need backward pass
                            if (brushBack != null)
                            {
                                g.FillPolygon(brushBack, poly1);
                                using (Pen p = new Pen(brushBack, lineWidth))
                                {
                                    g.DrawLine(p, poly1[0].X, poly1[0].Y, poly1[3].X, poly1[3].Y);
                                    g.DrawLine(p, poly1[1].X, poly1[1].Y, poly1[2].X, poly1[2].Y);
                                }
                            }
                        }
                        else
                        {
                            g.FillPolygon(brush, poly1);
                            // Without isolines, the fill pen strokes the band polygon's two side
                            // edges.
                            if (!isContoured)
                            {
                                g.DrawLine(fillPen, poly1[0].X, poly1[0].Y, poly1[3].X, poly1[3].Y);
                                g.DrawLine(fillPen, poly1[1].X, poly1[1].Y, poly1[2].X, poly1[2].Y);
                            } 
                        }
                    }

                    if (isContoured && pen != null)
                    {
                        // The isoline segment joins the crossings on edges 2-0 and 2-1.
                        g.DrawLine(pen, (float)v1.x, (float)v1.y,
                                         (float)v2.x, (float)v2.y);
                    }
                }

                // A level between D2 and D1 cuts off only the top corner. Setting vertex 1 to that
                // corner turns poly1 into the triangle p0, v2, v1.
                if (a1 >= D2 && a1 < D1)
                {

                    intersect(view, tri.points3D[2], tri.points3D[0], a1, ref v1, z);
                    intersect(view, tri.points3D[1], tri.points3D[0], a1, ref v2, z);

                    if (z != float.MaxValue)
                    {
                        poly1[1] = tri.pointsFloor[0];
                    }
                    else
                    {
                        poly1[1].X = tri.points3D[0].SX;
                        poly1[1].Y = tri.points3D[0].SY;
                    }

                    poly1[2].X = (float)v2.x;
                    poly1[2].Y = (float)v2.y;
                    poly1[3].X = (float)v1.x;
                    poly1[3].Y = (float)v1.y;

                    if (brush != null)
                    {
                        if (i == num - 1)
                        {
                            // need backward pass
                            if (brushBack != null)
                            {
                                g.FillPolygon(brushBack, poly1);
                                using (Pen p = new Pen(brushBack, lineWidth))
                                {
                                    g.DrawLine(p, poly1[0].X, poly1[0].Y, poly1[3].X, poly1[3].Y);
                                    g.DrawLine(p, poly1[1].X, poly1[1].Y, poly1[2].X, poly1[2].Y);
                                }
                            }
                        }
                        else
                        {
                            g.FillPolygon(brush, poly1);
                            if (!isContoured)
                            {
                                g.DrawLine(fillPen, poly1[0].X, poly1[0].Y, poly1[3].X, poly1[3].Y);
                                g.DrawLine(fillPen, poly1[1].X, poly1[1].Y, poly1[2].X, poly1[2].Y);
                            }
                        }
                    }

                    if (isContoured && pen != null)
                    {
                        g.DrawLine(pen, (float)v1.x, (float)v1.y,
                                         (float)v2.x, (float)v2.y);
                    }
                }


            }
        }

        /// <summary>
        /// Draws isolines for a four-corner cell. When not zoned, one triangle of the cell is first
        /// painted as background: the tri.first case uses corners p1, p2 and p3, back faces use the
        /// owner's bottom elevation brush, and the others use corners p1, p3 and p4. Each level is
        /// then traced through the cell with MarchingSquares.CreateContour at that level's value.
        /// </summary>
        internal void DrawSurfaceContourIsolines(System.Drawing.Graphics g, Chart3DView view, SolidBrush brush, Tri tri, double z,
                                        bool isContoured, bool isZoned, bool isShaded, System.Drawing.SolidBrush brushBack)
        {
            if (!isContoured && !isZoned)
            {
                return;
            }

            // Cells without corner data are skipped.
            if (tri.p1 == null)
            {
                return;
            }

            int levelsCount = m_levels.Count;

            PointF p1 = new PointF(tri.p1.SX, tri.p1.SY);
            PointF p2 = new PointF(tri.p4.SX, tri.p4.SY);
            PointF p3 = new PointF(tri.p3.SX, tri.p3.SY);
            PointF p4 = new PointF(tri.p2.SX, tri.p2.SY);

            if (!isZoned)
            {
                if (tri.first)
                {
                    if (brushBack != null)
                    {
                        g.FillPolygon(brush, new[] {p1, p4, p3});
                    }
                }
                else if (tri.isBackFace)
                {
                    // fill behind for isolines
                    g.FillPolygon(m_owner.Elevation.m_brushBottom, new[] {p1, p3, p2});
                }
                else if (brush != null)
                {
                    g.FillPolygon(brush, new[] { p1, p3, p2 });
                }
            }

            for (int i = 0; i < levelsCount; i++ )
            {
                double minValue = vals[i];

                var points1 = new PointF(tri.p1.SX, tri.p1.SY);
                var points2 = new PointF(tri.p4.SX, tri.p4.SY);
                var points3 = new PointF(tri.p3.SX, tri.p3.SY);
                var points4 = new PointF(tri.p2.SX, tri.p2.SY);

                var points = MarchingSquares.CreateContour(points1, points2, points3, points4, tri.p1.Z, tri.p4.Z, tri.p3.Z, tri.p2.Z, minValue);
                var contour = points.Contour;

                if (isContoured && contour.Count > 0)
                {
                    pen.Color = this[i].Style.LineStyle.Color;
                    // Width 0 makes GDI+ draw a one-pixel line whatever the transform.
                    pen.Width = 0;

                    // contour holds segment endpoints in pairs, so each step of 2 draws one
                    // segment.
                    for (int j = 0; j < contour.Count; j = j + 2)
                    {
                        g.DrawLine(pen, contour[j], contour[j + 1]);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the band polygons of one cell for each pair of adjacent levels, which gives
        /// levelsCount - 1 bands, with CreateIsobands3D. All polygons are collected as Figures and
        /// ordered by mean Z. The list is reversed when the angle between the Z axis and the eye
        /// position is positive. Each figure is then projected with m_MatTotal, filled when zoned
        /// and outlined when contoured, in that order.
        /// </summary>
        internal void DrawSurfaceContourIsobands(System.Drawing.Graphics g, Chart3DView view, SolidBrush brush, Tri tri, double z,
                                        bool isContoured, bool isZoned, bool isShaded, System.Drawing.SolidBrush brushBack)
        {
            if (!isContoured && !isZoned)
            {
                return;
            }

            if (tri.p1 == null)
            {
                return;
            }

            int levelsCount = m_levels.Count;

            System.Collections.Generic.List<Figure> figures = new System.Collections.Generic.List<Figure>();

            for (int i = 0; i < levelsCount-1; i++)
            {
                var style = m_levels[i].Style;
                var lineBrush = style.FillBrush;
                double minValue = vals[i];
                double maxValue = (i != levelsCount - 1) ? vals[i + 1] : minValue;

                var fillPoints = MarchingSquares.CreateIsobands3D(tri.p1, tri.p4, tri.p3, tri.p2, tri.p1.Z, tri.p4.Z, tri.p3.Z, tri.p2.Z, minValue, maxValue);

                foreach (Zone polygon in fillPoints.Zones)
                {
                    figures.Add(new Figure(lineBrush, style.LineStyle.Color, polygon.Points, polygon.Lines, view));
                }
            }

            // CompareTo sorts descending, so the figure with the largest mean Z comes first.
            figures.Sort();

            var vect = new c1Chart3DVector(0, 0, 1);
            var angle = vect.angle(view.m_vectorEyePosition);
            if (angle > 0)
            {
                // The reversal puts the smallest mean Z first for viewpoints at a positive angle
                // to the Z axis.
                figures.Reverse();
            }



            foreach (var figure in figures)
            {
                var n = figure.Points.Length;
                var polygon = new PointF[figure.Points.Length];

                for (int k = 0; k < n; k++)
                {
                    P3 p = figure.Points[k];
                    var v = new c1Chart3DVector(p.X, p.Y, p.Z);
                    v.Multiply(view.m_MatTotal);
                    polygon[k] = new PointF((float)v.x, (float) v.y);
                }

                if (isZoned)
                {
                    g.FillPolygon(figure.Fill, polygon);
                }

                if (isContoured && figure.Lines != null)
                {
                    pen.Color = figure.Stroke;
                    pen.Width = 0;

                    for (int i = 0; i < figure.Lines.Length; i = i + 2)
                    {
                        // Lines indexes the projected points two at a time, one outline edge per
                        // pair.
                        g.DrawLine(pen, polygon[figure.Lines[i]], polygon[figure.Lines[i + 1]]);
                    }
                }
            }
        }

        /// <summary>
        /// One band polygon: its fill brush, outline color, 3D points and outline index pairs. dist
        /// is the mean Z of its points and is used only for ordering; points at Z 1, 2 and 6 give
        /// dist 3.
        /// </summary>
        private sealed class Figure : IComparable<Figure>
        {
            private double dist = float.MaxValue;

            public System.Drawing.Brush Fill { get; private set; }

            public System.Drawing.Color Stroke { get; private set; }

            public P3[] Points { get; private set; }

            public int[] Lines { get; private set; }

            public Figure(System.Drawing.Brush fill, System.Drawing.Color stroke, P3[] points, int[] lines, Chart3DView view)
            {
                Fill = fill;
                Stroke = stroke;
                Points = points;
                Lines = lines;

                int length = points.Length;
                double cx = 0, cy = 0, cz = 0;

                for (int i = 0; i < length; i++)
                {
                    P3 p = points[i];
                    cx += p.X;
                    cy += p.Y;
                    cz += p.Z;
                }

                cx /= length;
                cy /= length;
                cz /= length;

                var p3d = new P3(cx, cy, cz);

                dist = p3d.Z;
            }

            /// <summary>
            /// Orders by descending dist. Equal distances compare as 0, so Sort may place such
            /// figures in either order.
            /// </summary>
            public int CompareTo(Figure other)
            {
                if (dist > other.dist)
                {
                    return -1;
                }
                if (dist < other.dist)
                {
                    return 1;
                }
                return 0;
            }
        }

        /// <summary>
        /// Draws the grid edges of one cell. Row edges are p1–p2 and p3–p4, column edges p2–p3 and
        /// p1–p4, in tri's naming. Each flag value from 1 to 4 suppresses one row edge and one
        /// column edge; any other value draws all four.
        /// </summary>
        internal void DrawSurfaceMeshesMS(Graphics g, Tri tri, Pen pen, bool isRow, bool isColumn)
        {
            if (pen != null)
            {
                PointF p1 = new PointF(tri.p1.SX, tri.p1.SY);
                PointF p2 = new PointF(tri.p4.SX, tri.p4.SY);
                PointF p3 = new PointF(tri.p3.SX, tri.p3.SY);
                PointF p4 = new PointF(tri.p2.SX, tri.p2.SY);

                if(isRow)
                {
                    if(tri.flag != 4 && tri.flag != 3)
                    {
                        g.DrawLine(pen, p1, p4);
                    }
                    if(tri.flag != 1 && tri.flag != 2)
                    {
                        g.DrawLine(pen, p3, p2);
                    }
                }
                if(isColumn)
                {
                    if(tri.flag != 1 && tri.flag != 4)
                    {
                        g.DrawLine(pen, p4, p3);
                    }
                    if(tri.flag != 2 && tri.flag != 3)
                    {
                        g.DrawLine(pen, p1, p2);
                    }
                }
            }
        }
        /// <summary>
        /// Returns the largest NicePrecision over the gaps between consecutive levels, or
        /// int.MinValue when there are fewer than two levels.
        /// </summary>
        private int getPrec()
        {
            int prec = int.MinValue;
            for (int i = 0; i < NumLevels - 1; i++)
            {
                int k = baseChartUtils.NicePrecision(m_levels[i + 1].Level - m_levels[i].Level);
                if (k > prec)
                    prec = k;
            }
            return prec;
        }
        /// <summary>
        /// Width of the longest formatted value among the first NumLevels - 1 levels. Digits are
        /// prec + 1, capped at 15, the most Math.Round accepts.
        /// </summary>
        private int getLen(int prec, string format)
        {
            int retval = 0;
            for (int i = 0; i < NumLevels - 1; i++)
            {
                double a = Math.Round(m_levels[i].Level, prec + 1 > 15 ? 15 : prec + 1);
                int l = a.ToString(format, System.Globalization.CultureInfo.CurrentCulture).Length;
                if (l > retval)
                    retval = l;
            }
            return retval;
        }
        internal bool isLegend
        {
            get
            {
                // Zoned drawing with at most one level has no band to list, so no legend is shown.
                if (NumLevels <= 1 && m_isZoned == true)
                    return false;
                return true;
            }
        }
        /// <summary>
        /// Legend text for entry i. Continuous entries show one level value for i in
        /// 0..NumLevels-1. Discrete entries show levels i and i+1 joined by separator, for i in
        /// 0..NumLevels-2. Any other combination returns an empty string. A leading '-' in format
        /// marks a reversed legend: the '-' is dropped and no left padding is applied.
        /// </summary>
        internal string getString(int i, LegendTypeEnum type, string format, string separator)
        {
            string res = "";
            m_levels.Sort();
            if (m_levels.Count == 0)
                return res;
            int prec = getPrec();
            // Math.Round throws on negative digit counts, so prec is kept at -1 or more to keep
            // prec + 1 non-negative.
            if (prec < -1)
                prec = -1;

            int len = getLen(prec, format);
            double a;
            bool revLegend = (format != null && format.Length > 0 && format[0] == '-');
            if (revLegend)
                format = format.Substring(1);
            if (type == LegendTypeEnum.Continuous && NumLevels > 1 && i >= 0 && i < NumLevels)
            {
                a = Math.Round(Levels[i].Level, prec + 1 > 15 ? 15 : prec + 1);
                res = a.ToString(format, System.Globalization.CultureInfo.CurrentCulture);
                if (!revLegend)
                    res = res.PadLeft(len);
            }
            if (type == LegendTypeEnum.Discrete && i >= 0 && i < NumLevels - 1)
            {
                a = Math.Round(Levels[i].Level, prec + 1 > 15 ? 15 : prec + 1);
                double b = Math.Round(Levels[i + 1].Level, prec + 1 > 15 ? 15 : prec + 1);
                if (revLegend)
                    res = a.ToString(format, System.Globalization.CultureInfo.CurrentCulture) + separator
                            + b.ToString(format, System.Globalization.CultureInfo.CurrentCulture);
                else
                    res = a.ToString(format, System.Globalization.CultureInfo.CurrentCulture).PadLeft(len) + separator
                            + b.ToString(format, System.Globalization.CultureInfo.CurrentCulture).PadLeft(len);
            }
            return res;
        }
        /// <summary>
        /// Gets level at index
        /// </summary>
        public Chart3DContourLevel this[int i]
        {
            // An index at or past the end returns null instead of throwing.
            get
            {
                if (m_levels != null && i < m_levels.Count)
                    return (Chart3DContourLevel)m_levels[i];
                return null;
            }
        }

        #region INotifyChanges
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void NotifyChanges()
        {
            // Recalculates levels and styles before marking the chart, so the next paint sees
            // current values.
            calculate();
            NotifyInternal();
        }

        internal void NotifyInternal()
        {
            // Works only while linked to a chart. The dirty flag is always set there, but a
            // repaint is requested only when the chart has a legend.
            if (m_owner != null && m_owner.Parent != null && m_owner.Parent.chart != null)
            {
                m_owner.Parent.chart.Dirty = true;
                if (m_owner.Parent.chart.Legend != null)
                    m_owner.Parent.chart.Invalidate();
            }
        }
        #endregion

        /// <summary>
        /// Returns the fill color of the band containing val, where band i covers [vals[i],
        /// vals[i+1]). With vals 0, 10 and 20: 5 gives level 0, 10 gives level 1, exactly 20 gives
        /// level 2, and 25 or -1 gives defColor.
        /// </summary>
        internal Color ToColor(double val, Color defColor)
        {
            if (vals.Length == 0)
                return defColor;
            if (vals[0] > val)
                return defColor;
            int idx = m_levels.Count - 1;
            for (int i = 0; i < idx; i++)
            {
                if (vals[i] <= val && vals[i + 1] > val)
                    return this[i].Style.FillColor;
                }
            if (this[idx].Level == val)
                return this[idx].Style.FillColor;
            return defColor;
        }

        /// <summary>
        /// True when the fields match their declared defaults. ContourMethod is not among the
        /// compared fields.
        /// </summary>
        internal bool IsDefault()
        {
            return m_nLevels == 10
                && m_autoDistribution == true
                && m_isContoured == false
                && m_isZoned == false
                && m_zoneMethod == ZoneMethodEnum.Contours;
        }

    }

    /// <summary>
    /// Represents level in contour collection
    /// </summary>
    [TypeConverter(typeof(C1ChartBase.c1ChartTypeConverter))]
    public class Chart3DContourLevel : IComparable
    {
        /// <summary>
        /// Assigned by Chart3DContour.calculate when auto distribution is on or when it is still
        /// null.
        /// </summary>
        internal Chart3DContourStyle m_style = null;
        internal double m_level = 0;
        /// <summary>
        /// Occurs when property value changed
        /// </summary>
        protected internal event EventHandler Changed;

        /// <summary>
        /// Raised only by the Level setter; changing Style raises nothing.
        /// </summary>
        private void OnChanged(EventArgs e)
        {
            if (Changed != null)
                Changed(this, e);
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Chart3DContourLevel"/> class.
        /// </summary>
        public Chart3DContourLevel()
            : base()
        {
        }
        /// <summary>
        /// Creates a level with a given value and no style.
        /// </summary>
        internal Chart3DContourLevel(double level)
            : base()
        {
            m_level = level;
        }
        /// <summary>
        /// Compares this level with specific 
        /// </summary>
        /// <param name="obj">Object to compare</param>
        public int CompareTo(object obj)
        {
            // Orders levels ascending by value. A non-level argument throws on the cast.
            Chart3DContourLevel cl = (Chart3DContourLevel)obj;
            if (m_level < cl.m_level)
                return -1;
            else if (m_level > cl.m_level)
                return 1;
            return 0;
        }

        /// <summary>
        /// Gets or set level value
        /// </summary>
        [C1Description("Gets or set level value")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [XmlAttribute()]
        public double Level
        {
            get { return m_level; }
            set
            {
                // Changed is raised even when the value does not change.
                m_level = value;
                OnChanged(EventArgs.Empty);
            }
        }
        /// <summary>
        /// Gets or sets level style
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [C1Description("Gets or sets level style")]
        public Chart3DContourStyle Style
        {
            get { return m_style; }
            set
            {
                m_style = value;
            }
        }
        /// <summary>
        /// A level of 5 prints as "Level:{5}", using the current culture's number format.
        /// </summary>
        public override string ToString()
        {
            return "Level:{" + m_level.ToString(
                System.Globalization.CultureInfo.CurrentCulture) + "}";
        }
    }
}
