namespace C1.Win.C1Chart3D
{
    using C1.Win.C1ChartBase;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Drawing.Drawing2D;
    using System.Drawing.Text;
    using System.Drawing.Imaging;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using System.Xml.Serialization;
    using C1.Util.Localization;

    /// <summary>
    /// Defines data associated with the label attachment method.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Chart3DAttachMethodData
    {
        /// <summary>
        /// Creates a new instance of the <see cref="Chart3DAttachMethodData"/> class.
        /// </summary>
        internal Chart3DAttachMethodData()
        {
        }

        internal Chart3DAttachMethodData(iChartRect owner)
        {
            m_owner = owner;
        }

        private iChartRect m_owner;
        /// <summary>
        /// -1 is the default for every coordinate and index, and these are the values left out of
        /// serialization.
        /// </summary>
        private float m_x = -1, m_y = -1, m_z = -1;
        private int m_series = -1, m_point = -1;

        internal void NotifyChanges()
        {
            // Only a Chart3DLabel owner is notified. Any other owner type gets no change
            // notification.
            if (m_owner != null && m_owner as Chart3DLabel != null)
            {
                ((Chart3DLabel)m_owner).NotifyChanges();
            }
        }

        internal void setOwner(iChartRect owner)
        {
            m_owner = owner;
        }

        /// <summary>
        /// Gets or sets the X coordinate (data or client) when the label's <see cref="Chart3DLabel.AttachMethod"/> property
        /// specifies <see cref="AttachMethodEnum.Coordinate"/> or <see cref="AttachMethodEnum.DataCoordinate"/> attachment.
        /// </summary>
        [XmlAttribute, DefaultValue(-1f), RefreshProperties(RefreshProperties.Repaint), C1Description("Gets or sets the X coordinate (data or client) when the label AttachMethod property specifies Coordinate or DataCoordinate attachment.")]
        public float X
        {
            get { return m_x; }
            set { m_x = value; NotifyChanges(); }
        }

        /// <summary>
        /// Gets or sets the Y coordinate (data or client) when the label's <see cref="Chart3DLabel.AttachMethod"/> property
        /// specifies <see cref="AttachMethodEnum.Coordinate"/> or <see cref="AttachMethodEnum.DataCoordinate"/> attachment.
        /// </summary>
        [XmlAttribute, DefaultValue(-1f), RefreshProperties(RefreshProperties.Repaint), C1Description("Gets or sets the Y coordinate (data or client) when the label AttachMethod property specifies Coordinate or DataCoordinate attachment.")]
        public float Y
        {
            get { return m_y; }
            set { m_y = value; NotifyChanges(); }
        }

        /// <summary>
        /// Gets or sets the Z data coordinate when the label's <see cref="Chart3DLabel.AttachMethod"/> property
        /// specifies <see cref="AttachMethodEnum.DataCoordinate"/> attachment.
        /// </summary>
        [XmlAttribute, DefaultValue(-1f), RefreshProperties(RefreshProperties.Repaint), C1Description("Gets or sets the Z data coordinate when the label AttachMethod property specifies DataCoordinate attachment.")]
        public float Z
        {
            get { return m_z; }
            set { m_z = value; NotifyChanges(); }
        }

        /// <summary>
        /// Gets or sets the series index of the data point to attach a label when the label's <see cref="Chart3DLabel.AttachMethod"/> property
        /// specifies <see cref="AttachMethodEnum.DataIndex"/> attachment, and data layout specified is point layout.
        /// </summary>
        [XmlAttribute, DefaultValue(-1), RefreshProperties(RefreshProperties.Repaint), C1Description("Gets or sets the series index of the data point to attach a label when the label AttachMethod property specifies DataIndex attachment and data layout specified is point layout.")]
        public int SeriesIndex
        {
            get { return m_series; }
            set { m_series = value; NotifyChanges(); }
        }

        /// <summary>
        /// Gets or sets the point index of the data point to attach a label when the label's <see cref="Chart3DLabel.AttachMethod"/> property
        /// specifies <see cref="AttachMethodEnum.DataIndex"/> attachment and data layout specified is point layout.
        /// </summary>
        [XmlAttribute, DefaultValue(-1), RefreshProperties(RefreshProperties.Repaint), C1Description("Gets or sets the point index of the data point to attach a label when the label AttachMethod property specifies DataIndex attachment and data layout specified is point layout.")]
        public int PointIndex
        {
            get { return m_point; }
            set { m_point = value; NotifyChanges(); }
        }

        /// <summary>
        /// Gets or sets the Column of the data point to attach a label when the label's <see cref="Chart3DLabel.AttachMethod"/> property
        /// specifies <see cref="AttachMethodEnum.DataIndex"/> attachment and data layout is regular or irregular grid.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), RefreshProperties(RefreshProperties.Repaint), C1Description("Gets or sets the Column of the data point to attach a label when the label AttachMethod property specifies DataIndex attachment and data layout is regular or irregular grid.")]
        public int Column
        {
            // Column and Row share storage with SeriesIndex and PointIndex and only rename them
            // for grid layouts. Setting either one changes the other.
            get { return m_series; }
            set { m_series = value; NotifyChanges(); }
        }

        /// <summary>
        /// Gets or sets the Row of the data point to attach a label when the label's <see cref="Chart3DLabel.AttachMethod"/> property
        /// specifies <see cref="AttachMethodEnum.DataIndex"/> attachment and data layout is regular or irregular grid.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), RefreshProperties(RefreshProperties.Repaint), C1Description("Gets or sets the Row of the data point to attach a label when the label AttachMethod property specifies DataIndex attachment and data layout is regular or irregular grid.")]
        public int Row
        {
            get { return m_point; }
            set { m_point = value; NotifyChanges(); }
        }
    }

    /// <summary>
    /// Defines a text label in the chart.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Chart3DLabel : baseChartRect, IDisposable
    {
        internal C1Chart3D mChart
        {
            set
            {
                // The attach data is re-pointed at this label each time it joins a chart. Its
                // edits then mark the chart dirty.
                m_owner = value;
                m_attachData.setOwner(this);
            }
            get
            {
                return (C1Chart3D)m_owner;
            }
        }

        private AttachMethodEnum m_attachMethod;
        private Chart3DAttachMethodData m_attachData = new Chart3DAttachMethodData();
        private bool m_connected;
        private int m_offset;
        private LabelView3DEnum m_view3D;
        private Point[] m_pointConnect = new Point[2] { Point.Empty, Point.Empty };
        private bool m_valid = true;

        internal string m_name;
        private LabelCompassEnum m_lcompass = LabelCompassEnum.East;

        private Style m_style = null;

        private string m_styleName = string.Empty;

        /// <summary>
        /// Creates a new instance of the <see cref="Chart3DLabel"/> object.
        /// </summary>
        public Chart3DLabel()
        {
            this.m_regionCode = 6;
        }

        internal Chart3DLabel(string text, bool visible, bool connected,
            int offset, LabelCompassEnum lcompass, LabelView3DEnum view3D,
            AttachMethodEnum method, Chart3DAttachMethodData data)
        {
            AttachMethod = method;
            m_attachData = data;
            m_text = text;
            m_visible = visible;
            m_connected = connected;
            m_offset = offset;
            m_lcompass = lcompass;
            m_view3D = view3D;
            this.m_regionCode = 6;
        }

        /// <summary>
        /// Removes the chart style from its context. If the style was already released, calling
        /// this again does nothing.
        /// </summary>
        public void Dispose()
        {
            // remove from the context & dispose.
            if (this.m_ChartStyle != null)
            {
                this.m_ChartStyle.RemoveFromContext();
                this.m_ChartStyle = null;
            }
        }

        /// <summary>
        /// Gets or sets the attachment data for the label.
        /// </summary>
        [C1Description("Gets or sets the attachment data for the label")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public Chart3DAttachMethodData AttachMethodData
        {
            get { return m_attachData; }
            set { m_attachData = value; m_attachData.setOwner(this); NotifyChanges(); }
        }

        /// <summary>
        /// Gets or sets the label attachment method.
        /// </summary>
        [C1Description("Gets or sets the label attachment method")]
        [RefreshProperties(RefreshProperties.All)]
        [XmlAttribute, DefaultValue(AttachMethodEnum.Coordinate)]
        public AttachMethodEnum AttachMethod
        {
            get { return m_attachMethod; }
            set { m_attachMethod = value; NotifyChanges(); }
        }

        /// <summary>
        /// Gets or sets the label name.
        /// </summary>
        [C1Description("Gets or sets the label name")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [XmlAttribute]
        public string Name
        {
            // Falls back to Text, and then to ToString, when no name is set. The getter therefore
            // never returns null, but only an explicit name gets serialized.
            get { return m_name == null ? ((m_text == null || m_text.Equals(string.Empty)) ? this.ToString() : m_text) : m_name; }
            set { m_name = value; }
        }

        /// <summary>
        /// Bollean function used to check whether the Name property should be serialized.
        /// </summary>
        /// <returns>True if the property should be serialized.</returns>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeName()
        {
            return m_name != null && m_name != string.Empty;
        }

        /// <summary>
        /// Gets or sets whether a connecting line is drawn to an associated data point.
        /// </summary>
        [C1Description("Gets or sets whether a connecting line is drawn to an associated data point")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [XmlAttribute, DefaultValue(false)]
        public bool Connected
        {
            get { return m_connected; }
            set { m_connected = value; NotifyChanges(); }
        }

        /// <summary>
        /// Gets or sets the offset distance from an associated data point.
        /// </summary>
        [C1Description("Gets or sets the offset distance from an associated data point")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [XmlAttribute, DefaultValue(0)]
        public int Offset
        {
            get { return m_offset; }
            set { m_offset = value; NotifyChanges(); }
        }

        /// <summary>
        /// Gets or sets the position of the label relative it's specified location.
        /// </summary>
        [C1Description("Gets or sets the position of the label relative it's specified location")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [XmlAttribute, DefaultValue(LabelCompassEnum.East)]
        public LabelCompassEnum LabelCompass
        {
            get { return m_lcompass; }
            set { m_lcompass = value; NotifyChanges(); }
        }

        /// <summary>
        /// Gets or sets the 3D-view plane of the label.
        /// </summary>
        [C1Description("Gets or sets the 3D-view plane of the label")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [XmlAttribute, DefaultValue(LabelView3DEnum.None)]
        public LabelView3DEnum View3D
        {
            get { return m_view3D; }
            set { m_view3D = value; NotifyChanges(); }
        }

        /// <summary>
        /// Gets or sets the chart label style name.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        [XmlAttribute]
        public string StyleName
        {
            get { return m_styleName; }
            set
            {
                // The style name can be set only once, before a chart style is attached. Later
                // assignments are ignored silently.
                if (this.m_ChartStyle == null && this.m_styleName.Equals(System.String.Empty))
                    this.m_styleName = value;
            }
        }

        /// <summary>
        /// Notifies the owner of the chart label that properties have changed.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public override void NotifyChanges()
        {
            if (mChart != null)
                mChart.Dirty = true;
            base.NotifyChanges();
        }

        /// <summary>
        /// Runs after m_location holds the anchor and m_size is known. It moves the label's
        /// top-left corner so the label lies on the compass side of the anchor. Then it pushes the
        /// label and the end of the connector out by m_offset along the compass direction. Example:
        /// East, Offset 10 and height 20 moves Y up by 10 and X right by 10.
        /// </summary>
        private void setupPosition()
        {
            PointF connectFactor = PointF.Empty;
            switch (m_lcompass)
            {
                case LabelCompassEnum.North:
                    connectFactor.X = 0;
                    connectFactor.Y = (float)-1.0;
                    m_location.X -= m_size.Width / 2;
                    m_location.Y -= m_size.Height;
                    break;
                case LabelCompassEnum.NorthEast:
                    connectFactor.X = (float)Math.Sqrt(2) / 2;
                    connectFactor.Y = (float)-Math.Sqrt(2) / 2;
                    m_location.Y -= m_size.Height;
                    break;
                case LabelCompassEnum.East:
                    connectFactor.X = 1;
                    connectFactor.Y = 0;
                    m_location.Y -= m_size.Height / 2;
                    break;
                case LabelCompassEnum.SouthEast:
                    connectFactor.X = (float)Math.Sqrt(2) / 2;
                    connectFactor.Y = (float)Math.Sqrt(2) / 2;
                    break;
                case LabelCompassEnum.South:
                    connectFactor.X = 0;
                    connectFactor.Y = 1;
                    m_location.X -= m_size.Width / 2;
                    break;
                case LabelCompassEnum.SouthWest:
                    connectFactor.X = -(float)Math.Sqrt(2) / 2;
                    connectFactor.Y = (float)Math.Sqrt(2) / 2;
                    m_location.X -= m_size.Width;
                    break;
                case LabelCompassEnum.West:
                    // West uses a factor of -√2/2 horizontally, not -1, so its offset shift is
                    // shorter than East's (Offset 10 moves X by -7 rather than -10).
                    connectFactor.X = -(float)Math.Sqrt(2) / 2;
                    connectFactor.Y = 0;
                    m_location.Y -= m_size.Height / 2;
                    m_location.X -= m_size.Width;
                    break;
                case LabelCompassEnum.NorthWest:
                    connectFactor.X = -(float)Math.Sqrt(2) / 2;
                    connectFactor.Y = -(float)Math.Sqrt(2) / 2;
                    m_location.X -= m_size.Width;
                    m_location.Y -= m_size.Height;
                    break;
                // Any value not listed is placed like North.
                default:
                    connectFactor.X = 0;
                    connectFactor.Y = (float)-1.0;
                    m_location.X -= m_size.Width / 2;
                    m_location.Y -= m_size.Height;
                    break;
            }

            // Each shift is truncated to an int, so on the diagonals Offset 10 moves each axis by
            // 7.
            int shiftOffset = (int)(connectFactor.X * m_offset);
            m_location.X += shiftOffset; m_pointConnect[1].X += shiftOffset;

            shiftOffset = (int)(connectFactor.Y * m_offset);
            m_location.Y += shiftOffset; m_pointConnect[1].Y += shiftOffset;
        }

        /// <summary>
        /// Automatically sets the default position of the chart label based on the attachment method and label compass.
        /// </summary>
        /// <param name="g">The graphics to use.</param>
        /// <param name="r">The space available to draw the label.</param>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public override void AutoPosition(Graphics g, Rectangle r)
        {
            // Both connector ends start empty. They get set only when there is a non-zero offset,
            // and setupPosition then moves only the second end.
            m_pointConnect[0] = Point.Empty; m_pointConnect[1] = Point.Empty;
            m_valid = true;

            int pxX = 0, pxY = 0;
            switch (m_attachMethod)
            {
                case AttachMethodEnum.Coordinate:   // based on X,Y absolute position
                    m_location = Point.Round( new PointF(AttachMethodData.X + r.X, AttachMethodData.Y + r.Y));
                    if (m_offset != 0)
                    {
                        m_pointConnect[0] = m_location;
                        m_pointConnect[1] = m_location;
                    }
                    break;

                case AttachMethodEnum.DataCoordinate:
                    Point locationPt = Point.Empty;
                    // A data point outside the axis cube marks the label invalid. Its location is
                    // left unchanged, but Draw skips it anyway.
                    if (!((C1Chart3D)mChart).ChartArea.isInCube(AttachMethodData.X, AttachMethodData.Y, AttachMethodData.Z))
                        m_valid = false;
                    else
                    {
                        if (mChart.ChartGroups[0].ChartData.DataCoordToCoord(AttachMethodData.X, AttachMethodData.Y, AttachMethodData.Z, ref pxX, ref pxY))
                        {
                            locationPt = new Point(pxX, pxY);
                        }
                        // A result of exactly (0,0) is treated as a failed conversion, so a point
                        // that really maps to the client origin is also hidden.
                        if (locationPt.Equals(Point.Empty))
                        {
                            m_location = Point.Empty;
                            m_valid = false;
                        }
                        else
                            m_location = locationPt;

                        if (m_offset != 0)
                        {
                            m_pointConnect[0] = m_location;
                            m_pointConnect[1] = m_location;
                        }
                    }
                    break;

                case AttachMethodEnum.DataIndex:
                    Point loc = Point.Empty;
                    try
                    {
                        if (mChart.ChartGroups[0].ChartData.DataIndexToCoord(AttachMethodData.SeriesIndex, AttachMethodData.PointIndex, ref pxX, ref pxY))
                        {
                            loc = new Point(pxX, pxY);
                        }
                    }
                    catch (Exception) { }
                    if (loc.Equals(Point.Empty))
                    {
                        m_location = Point.Empty;
                        m_valid = false;
                        // Returns early, so size and compass placement are skipped for an index
                        // that cannot be resolved.
                        return;
                    }
                    else
                        m_location = loc;

                    if (m_offset != 0)
                    {
                        m_pointConnect[0] = m_location;
                        m_pointConnect[1] = m_location;
                    }
                    break;

                default:
                    m_location = m_locationDefault;
                    break;
            }

            // A default size of -1 in either dimension means measure the content. Any other value
            // is used as given.
            m_size = m_sizeDefault;
            if (m_size.Height == -1 || m_size.Width == -1)
                m_size = GetContentSize(g, m_size);

            this.setupPosition();
        }

        private void Draw3D(Graphics g)
        {
            float x = 0, y = 0, z = 0;
            switch (m_attachMethod)
            {
                case AttachMethodEnum.DataCoordinate:
                    x = this.AttachMethodData.X;
                    y = this.AttachMethodData.Y;
                    z = this.AttachMethodData.Z;
                    break;

                case AttachMethodEnum.DataIndex:
                    C1Chart3DPoint pt =
                        mChart.ChartGroups[0].ChartData.Set.getPoint(this.AttachMethodData.SeriesIndex, this.AttachMethodData.PointIndex);
                    // If no point exists at these indexes, nothing is drawn and the old polygon is
                    // kept.
                    if (pt == null)
                        return;
                    x = (float)pt.X;
                    y = (float)pt.Y;
                    z = (float)pt.Z;
                    break;
            }

            // The text is anchored at the top of the Z axis above the data point, while the
            // connector below runs down to the point's real Z.
            c1Chart3DVector labPt = new c1Chart3DVector(x, y, mChart.ChartArea.AxisZ.Max);
            labPt.Multiply(mChart.ChartArea.View.m_MatScale);
            c1Chart3DMatrix m = new c1Chart3DMatrix();
            m.Multiply(mChart.ChartArea.View.m_MatText);
            m.Translate(labPt.x, labPt.y, 1);
            switch (m_view3D)
            {
                case LabelView3DEnum.XZ:
                    m.Rotate(AxisTypeEnum.AxisX, -(float)Math.PI / 2);
                    break;

                case LabelView3DEnum.YZ:
                    m.Rotate(AxisTypeEnum.AxisX, -(float)Math.PI / 2);
                    m.Rotate(AxisTypeEnum.AxisY, (float)Math.PI / 2);
                    break;
            }
            // The view's 2D transform is applied to g for the text and the connector, and
            // ResetTransform clears it afterwards. Any transform the caller had set is therefore
            // lost.
            g.MultiplyTransform(mChart.ChartArea.View.m_Mat2d);
            this.m_pts = mChart.ChartArea.View.DrawString3DEx(g, Text,
                Style._style, m, 0, 0, LabelCompass);
            // The polygon returned in world space is converted to page coordinates so that
            // GetPolygon reports positions on screen.
            if (m_pts != null)
                g.TransformPoints(CoordinateSpace.World, CoordinateSpace.Page, m_pts);

            if (Connected)
            {
                c1Chart3DVector pt1 = new c1Chart3DVector(x, y, z);
                c1Chart3DVector pt2 = new c1Chart3DVector(x, y, mChart.ChartArea.AxisZ.Max);
                pt1.Multiply(mChart.ChartArea.View.m_MatTotal);
                pt2.Multiply(mChart.ChartArea.View.m_MatTotal);
                Pen p = new Pen(Style.ForeColor, 0);
                g.DrawLine(p, (float)pt1.x, (float)pt1.y, (float)pt2.x, (float)pt2.y);
                p.Dispose();
            }

            g.ResetTransform();
        }

        /// <summary>
        /// Draws chart label.
        /// </summary>
        /// <param name="g">The graphics to use.</param>
        /// <param name="r">The region to draw on.</param>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public override void Draw(Graphics g, Rectangle r)
        {
            // The 3D path is used only for data-attached labels with a view plane. Coordinate
            // labels always take the flat path, whatever View3D is set to.
            if (m_attachMethod != AttachMethodEnum.Coordinate &&
                m_view3D != LabelView3DEnum.None)
            {
                Draw3D(g);
            }
            else
            {
                // Position is recalculated on every draw, so attached labels follow changes in
                // data and view.
                this.AutoPosition(g, r);
                if (m_valid)
                {
                    base.Draw(g, r);
                    if (m_connected && m_offset != 0 && !m_pointConnect.Equals(Point.Empty))
                    {
                        Pen p = new System.Drawing.Pen(this.Style.ForeColor);
                        g.DrawLine(p, m_pointConnect[0], m_pointConnect[1]);
                        p.Dispose();
                    }
                }
            }
        }

        internal C1ChartBase.baseChartStyle baseStyle
        {
            get { return base.Style; }
        }

        /// <summary>
        /// Gets the Style object of the label.
        /// </summary>
        [C1Description("Gets the Style object of the label.")]
        public Style Style
        {
            get
            {
                // Wrapped lazily and cached. It stays null until a chart style is attached, and
                // once created it is not rebuilt if m_ChartStyle changes.
                if (m_style == null && m_ChartStyle != null) m_style = new Style(m_ChartStyle);
                return m_style;
            }
        }

        PointF[] m_pts;
        /// <summary>
        /// Gets the polygon shape of the label.
        /// </summary>
        /// <returns>An array of points the define the polygon.</returns>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public Point[] GetPolygon()
        {
            if (m_pts != null)
            {
                // Each point is rounded to the nearest pixel. Returns null until a 3D draw has
                // produced a polygon.
                Point[] points = (Point[])Array.CreateInstance(typeof(Point), m_pts.Length);
                for (int i = 0; i < m_pts.Length; i++)
                    points[i] = new Point((int)Math.Round(m_pts[i].X), (int)Math.Round(m_pts[i].Y));
                return points;
            }
            return null;
        }

        /// <summary>
        /// Gets the default (non-automatic) location of the chart label.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public Point LocationDefault
        {
            get { return m_locationDefault; }
        }

        /// <summary>
        /// Gets the location of the chart label.
        /// </summary>
        [C1Description("Gets the location of the label.")]
        public Point Location
        {
            get { return m_location; }
        }

        /// <summary>
        /// Gets or sets the default (non-automatic) size of the chart label.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        [XmlAttribute]
        public Size SizeDefault
        {
            get { return m_sizeDefault; }
            set { m_sizeDefault = value; NotifyChanges(); }
        }

        /// <summary>
        /// Gets the size of the chart label.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Gets the size of the label.")]
        public Size Size
        {
            // The getter returns the size from the last layout, while the setter changes
            // SizeDefault. A value that was set is seen only after the next AutoPosition.
            get { return m_size; }
            set { m_sizeDefault = value; NotifyChanges(); }
        }

        /// <summary>
        /// Provides a string description for the specified <see cref="Chart3DLabel"/> object.
        /// </summary>
        /// <returns>The name of the object. If the name of the object is null or empty then the text representation is given.</returns>
        public override string ToString()
        {
            return m_name != null && m_name.Length > 0 ? m_name : "Chart3DLabel";
        }
    }
}
