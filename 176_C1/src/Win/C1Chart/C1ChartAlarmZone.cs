using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Drawing.Design; // UITypeEditor

using C1.Win.C1Chart.DataEditor;

using System.Xml.Serialization;

using C1.Util.Localization;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Defines an AlarmZone.  An AlarmZone can be a shape within a ChartPlot.
	/// </summary>
	[TypeConverter(typeof(C1.Win.C1ChartBase.HiddenPropsTypeConverter))]
	public class AlarmZone : iNotifyChanges
		{
		/// <summary>
		/// Alarm zone whose extents are X/Y data coordinates; the plot fills it in a cached pixel
		/// shape used for hit testing.
		/// </summary>
		ChartPlot m_plotarea;

		string m_name;
		AlarmZoneShapeEnum m_shape;
		int m_groupIndex;
    int m_minWidth;
    int m_minHeight;

    PolygonData m_polygonData;
 
    Color m_backColor = Color.Empty;
		Color m_foreColor = Color.Empty;
		HatchStyle m_pattern = HatchStyle.BackwardDiagonal;
    RectangleD m_extents = RectangleD.Empty;
		bool m_patternVisible;
    bool m_visible;

    internal PolygonDataSerializer m_pds;

		/// <summary>
		/// The plot sets this through setZoneCache: a PointF[] for polygons, or a RectangleD or
		/// RectangleF for rectangles and ellipses.
		/// </summary>
		object m_zoneCache;
		
		/// <summary>
		/// Constructor that takes no arguments.  This constructor is used
		/// by the designer to create your AlarmZone object.
		/// </summary>
		public AlarmZone()
			{
			m_polygonData = new PolygonData(this);
      }

    /// <summary>
    /// Constructor that creates an AlarmZone belonging to the specified ChartPlot.
    /// </summary>
    internal AlarmZone(ChartPlot plotarea)
    {
      m_plotarea = plotarea;
      m_polygonData = new PolygonData(this);
    }

    /// <summary>
    /// Every read rebuilds the serializer from the live polygon data, so it never returns a stale
    /// snapshot.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    internal PolygonDataSerializer PolygonInfo
    {
      get{
        if(m_pds != null)
          m_pds = null;

        if(m_polygonData != null)
          m_pds = new PolygonDataSerializer(m_polygonData);

        return m_pds;
      }
      set
      {
        m_pds = value;
      }
    }
		
		/// <summary>
		/// Copies the settings but not the plot area. Pending serialized polygon data on the source
		/// goes into this zone's polygon and is then cleared on the source, so it applies only
		/// once.
		/// </summary>
		internal void fromOther(AlarmZone other)
			{
			if(other == null)
				return;
		
			m_name = other.m_name;

			m_backColor = other.m_backColor;
			m_foreColor = other.m_foreColor;
			m_pattern = other.m_pattern;
			m_extents = other._extents;
      m_patternVisible = other.m_patternVisible;
      m_visible = other.m_visible;

      m_shape = other.m_shape;
      m_groupIndex = other.m_groupIndex;
      m_minWidth = other.m_minWidth;
      m_minHeight = other.m_minHeight;

      if (m_polygonData == null)
        m_polygonData = new PolygonData(this);

      if (other.m_pds != null)
      {
        other.m_pds.SetPolygonData(m_polygonData);
        other.m_pds = null;
      }
      		}

		/// <summary>
		/// A name already used in the plot, or no name at all, is replaced with the supplied one.
		/// </summary>
		internal void _init(ChartPlot plotarea, string name)
			{
			m_plotarea = plotarea;
			if(m_name == null || !IsValidName(m_name))
				m_name = name;
			}

		internal ChartPlot _plotarea
			{
			get
				{
				return m_plotarea;
				}
			}
		internal ChartGroup _group
		{
		  get
		  {
		    // Only group indexes 0 and 1 map to a chart group; any other index gives null.
		    if (m_plotarea != null)
		      if (m_groupIndex>=0 && m_groupIndex<=1)
            return m_plotarea._chart.ChartGroups[m_groupIndex];
		    return null;
		  }
		}

	  #region iNotifyChanges Members

	  /// <summary>
	  /// Function Notifies the parent that data members have changed and requests 
	  /// that the control update all views of the object.
	  /// </summary>
	  [EditorBrowsable(EditorBrowsableState.Never)]
	  public void NotifyChanges()
	  {
	    if (m_plotarea != null)
	      m_plotarea.NotifyChanges();
	  }
	  #endregion

    /// <summary>
    /// Returns null when the zone is hidden. Callers own the new brush or pen and must dispose it.
    /// </summary>
    internal Brush _getBrush()
    {
      Brush brush = null;
      if (m_visible)
      {
        if (m_patternVisible)
          brush = new HatchBrush(m_pattern, ForeColor, BackColor);
        else
          brush = new SolidBrush(BackColor);
      }
      return brush;
    }

    internal Pen _getPen()
    {
      Pen pen = null;
      if (m_visible)
        pen = new Pen(ForeColor);
      return pen;
    }

    internal RectangleD _extents
    {
      get { return m_extents; }
    }
		
	/// <summary>
	/// Gets or sets the name of the AlarmZone.  The name can be used for indexing or simple identification
	/// </summary>
	[C1Description("Gets or sets the name of the AlarmZone.  The name can be used for indexing or simple identification")]
	[RefreshProperties(RefreshProperties.Repaint)]
	public string Name
		{
		get
			{
			return m_name;
			}
		set
			{
			// Setting the same name again does not run the uniqueness check, which would otherwise
			// reject the zone's own name.
			if(!String.Equals(m_name, value))
				{
				if(!IsValidName(value))
					throw new ArgumentException(C1Localizer.GetString("Alarm zones must have unique names."));
				m_name = value;
				}
			}
		}	
	
    private bool IsValidName(string name)
		{
		// Without a plot area, any name is accepted.
		if(_plotarea != null && _plotarea.AlarmZones != null)
			{
			foreach(AlarmZone zone in _plotarea.AlarmZones)
				if(String.Equals(zone.Name, name))
					return false;
			}
		return true;
		}
    /// <summary>
    /// An empty color inherits from the plot style; it uses the given default only when the zone
    /// has no plot.
    /// </summary>
    private Color getBackColor(Color color, Color defColor)
      {
      if (color.IsEmpty)
        if (m_plotarea == null)
          color = defColor;
        else
          color = m_plotarea.Style.BackColor;
      return color;
      }

    private Color getForeColor(Color color, Color defColor)
      {
      if (color.IsEmpty)
        if (m_plotarea == null)
          color = defColor;
        else
          color = m_plotarea.Style.ForeColor;
      return color;
      }

    /// <summary>
    /// Returns null for fewer than 3 points, or when dropping the hole points would leave fewer
    /// than 3. For example, 5 points with 3 holes is rejected, while 5 points with 2 holes keeps 3.
    /// </summary>
    internal PointD[] getPolygonData(ChartData cd)
      {
      PointD[] rv = null;
      int i;
      int numHoles = 0;

      PointD[] raw = m_polygonData.getPolygonData();

      if (raw == null)
        return null;

      if ((raw == null ? 0 : raw.Length) < 3)
        return null;

      for (i = 0; i < raw.Length; i++)
        {
        if (cd.IsHole(raw[i].X) || cd.IsHole(raw[i].Y))
          numHoles++;
        }
      // numHoles >= Length - 2 means fewer than 3 valid points would remain.
      if (numHoles >= raw.Length - 2)
        return null;

      if (numHoles > 0)
        {
        int j = 0;
        rv = new PointD[raw.Length - numHoles];
        for (i = 0; i < raw.Length; i++)
          {
          if (!cd.IsHole(raw[i].X) && !cd.IsHole(raw[i].Y))
            rv[j++] = raw[i];
          }
        raw = rv;
        rv = null;
        }
      return raw;
      }
		/// <summary>gets/sets the background color of the AlarmZone.  Inherits from PlotArea</summary>
		[C1Description("Gets or sets the background color of the AlarmZone.  Inherits from PlotArea")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]  
		public Color BackColor
        {
        get
          {
          return getBackColor(m_backColor, Color.LightGray);
          }
        set
          {
          m_backColor = value;
          NotifyChanges();
          }
			}

		/// <summary>gets/sets the foreground color of the AlarmZone.  Inherits from PlotArea</summary>
		[C1Description("Gets or sets the foreground color of the AlarmZone.  Inherits from PlotArea")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]  
    public Color ForeColor
      {
      get
        {
        return getForeColor(m_foreColor, Color.Black);
        }
      set
        {
        m_foreColor = value;
        NotifyChanges();
        }
			}

		/// <summary>gets/sets whether the specified PatternStyle should be used to brush the background of the AlarmZone</summary>
		[C1Description("Gets or sets whether the specified PatternStyle should be used to brush the background of the AlarmZone")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(false)]
		[XmlAttribute]  
		public bool PatternVisible
			{
			get
				{
				return m_patternVisible;
				}
			set
				{
				m_patternVisible = value;
				NotifyChanges();
				}
			}

		/// <summary>gets/sets the pattern style to be used if PatternVisible is true.  The PatternStyle is penned in the AlarmZone ForeColor</summary>
		[C1Description("Gets or sets the pattern style to be used if PatternVisible is true.  The PatternStyle is penned in the AlarmZone ForeColor")]
		[Editor(typeof(C1.Win.C1Chart.PatternEditor), typeof(UITypeEditor))]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(HatchStyle.BackwardDiagonal)]
		[XmlAttribute]  
		public HatchStyle PatternStyle
			{
			get
				{
				return m_pattern;
				}
			set
				{
				m_pattern = value;
				NotifyChanges();
				}
			}

		/// <summary>gets/sets the visibility of the AlarmZone</summary>
		[C1Description("Gets or sets the visibility of the AlarmZone")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(false)]
		[XmlAttribute]  
		public bool Visible
			{
			get
				{
				return m_visible;
				}
			set
				{
				m_visible = value;
				NotifyChanges();
				}
			}

    /// <summary>gets/sets the near extent of the AlarmZone in X axis data coordinates.</summary>
    [C1Description("Gets or sets the near extent of the AlarmZone in X axis data coordinates.")]
    [RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]  
		public double NearExtent
      {
      get
        {
        return  m_extents.X;
        }
      set
        {
        m_extents.X = value;
        NotifyChanges();
        }
      }

    /// <summary>gets/sets the far extent of the AlarmZone in X axis data coordinates.</summary>
    [C1Description("Gets or sets the far extent of the AlarmZone in X axis data coordinates.")]
    [RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]  
		public double FarExtent
      {
      get
        {
        return m_extents.Width;
        }
      set
        {
        m_extents.Width = value;
        NotifyChanges();
        }
      }

    /// <summary>gets/sets the lower extent of the AlarmZone in Y axis data coordinates.</summary>
    [C1Description("Gets or sets the lower extent of the AlarmZone in Y axis data coordinates.")]
    [RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]  
		public double LowerExtent
      {
      get
        {
        return m_extents.Y;
        }
      set
        {
        m_extents.Y = value;
        NotifyChanges();
        }
      }

    /// <summary>gets/sets the upper extent of the AlarmZone in Y axis data coordinates.</summary>
    [C1Description("Gets or sets the upper extent of the AlarmZone in Y axis data coordinates.")]
    [RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]  
		public double UpperExtent
      {
      get
        {
        return m_extents.Height;
        }
      set
        {
        m_extents.Height = value;
        NotifyChanges();
        }
      }

    /// <summary>gets/sets the alarm zone shape.</summary>
    [C1Description("Gets or sets the shape of the AlarmZone.")]
    [RefreshProperties(RefreshProperties.All)]
    [DefaultValue(AlarmZoneShapeEnum.Rectangle)]
		[XmlAttribute]  
		public AlarmZoneShapeEnum Shape
      {
      get { return m_shape; }
      set
      {
        m_shape = value;
        NotifyChanges();
      }
    }

    /// <summary>gets/sets the data group for the AlarmZone.  The group must contain at least one data value, usually in the Y coordinate.</summary>
    [C1Description("Gets or sets the index of the data group of the AlarmZone.")]
    [RefreshProperties(RefreshProperties.All)]
    [DefaultValue(0)]
		[XmlAttribute]  
		public int GroupIndex
      {
      get { return m_groupIndex; }
      set
      {
        m_groupIndex = value;
        NotifyChanges();
      }
    }

    /// <summary>gets/sets the AlarmZone minimum width in pixels.  The default is zero.</summary>
    [C1Description("Gets or sets the AlarmZone minimum pixel width.")]
    [RefreshProperties(RefreshProperties.Repaint)]
    [DefaultValue(0)]
		[XmlAttribute]  
		public int MinWidth
      {
      get { return m_minWidth; }
      set
      {
        if (value != this.MinWidth)
        {
          // Values outside 0 to 1000 are silently ignored, yet listeners are still notified.
          if ((value >= 0) & (value <= 1000))
            m_minWidth = value;
          NotifyChanges();
        }
      }
    }

    /// <summary>gets/sets the AlarmZone minimum height in pixels.  The default is zero.</summary>
    [C1Description("Gets or sets the AlarmZone minimum pixel height.")]
    [RefreshProperties(RefreshProperties.Repaint)]
    [DefaultValue(0)]
		[XmlAttribute]  
		public int MinHeight
      {
      get { return m_minHeight; }
      set
      {
        if (value != m_minHeight)
        {
          if ((value >= 0) & (value <= 1000))
            m_minHeight = value;
          NotifyChanges();
        }
      }
    }

    /// <summary>Gets the current polygon data.</summary>
    [C1Description("Gets PolygonData object.")]
    [RefreshProperties(RefreshProperties.Repaint)]
 	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PolygonData PolygonData
      {
      get { return m_polygonData; }
      }
    #region ** internal AlarmZone use
		internal void setZoneCache(object o)
			{
			m_zoneCache = o;
			}

		/// <summary>
		/// Determines whether a point is inside an AlarmZone
		/// </summary>
		/// <param name="XCoord">input X coordinate</param>
		/// <param name="YCoord">input Y coordinate</param>
		/// <returns>bool</returns>
		public bool IsInsideZone(int XCoord, int YCoord)
			{
			// A hidden zone, or one with a group index other than 0 or 1, never reports a hit.
			if (!m_visible || m_groupIndex < 0 || m_groupIndex > 1)
				return false;

			if (m_shape == AlarmZoneShapeEnum.Polygon)
				{
				PointF[] rcPoly = m_zoneCache as PointF[];
				// A polygon needs at least 3 cached points; otherwise there is no hit.
				if (rcPoly != null && rcPoly.Length > 2)
					return baseChartUtils.IsOnAnyPolygon(rcPoly.Length, rcPoly, XCoord, YCoord);
				}
			else // (m_shape == AlarmZoneShapeEnum.Rectangle || Ellipse)
				{
				RectangleF rcInside = RectangleF.Empty;
				if (m_zoneCache is RectangleD)
					rcInside = ((RectangleD)m_zoneCache).ToRectangleF();
				else if (m_zoneCache is RectangleF)
					rcInside = (RectangleF)m_zoneCache;

				if (!rcInside.IsEmpty && rcInside.Contains(XCoord, YCoord))
					{
					if (m_shape == AlarmZoneShapeEnum.Rectangle)
						return true;
					else if (m_shape == AlarmZoneShapeEnum.Ellipse)
						{
						// Normalizes the point into ellipse space: a point is inside when
						// ((x-xc)/a)^2 + ((y-yc)/b)^2 <= 1, where a and b are the half width and
						// half height.
						double DX = (double)XCoord, DY = (double)YCoord, A, B;
						double xc, yc, AA, BB;

						A = 0.5 * rcInside.Width;
						B = 0.5 * rcInside.Height;
						xc = rcInside.X + A;
						yc = rcInside.Y + B;

						DX = (DX - xc) / A;
						DY = (DY - yc) / B;

						AA = DX * DX;
						BB = DY * DY;
						return (AA + BB) <= 1.00;
						}
					}
				}

			return false;
			}
		#endregion

    /// <summary>
    /// Returns a String[] containing the values of properties which should be hidden for the PlotAreas zone collection
    /// </summary>
    /// <returns>String[]</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public string[] GetHiddenProperties()
      {
      string[] rv = null;
      // PolygonData is shown in the property grid only for polygon zones.
      if (m_shape != AlarmZoneShapeEnum.Polygon)
        rv = new String[] 
        {"PolygonData"};
      return rv;
      }
	  }
  /// <summary>Defines alarm zone polygon coords in screen coordinates.</summary>
  [TypeConverter(typeof(C1.Win.C1ChartBase.HiddenPropsTypeConverter))]
  public class PolygonData : ChartCoordHolder
    {
    AlarmZone m_zone;
    internal PolygonSourceEnum m_source;
    internal int m_seriesIndex = -1;

    PolygonData()
      {
      }
    internal PolygonData(AlarmZone zone)
      {
      m_zone = zone;
      }

    /// <summary>Gets the polygon data.</summary>
    [TypeConverter(typeof(TypeConverter))]
    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Editor(typeof(ChartCoordTypeEditor), typeof(UITypeEditor))]
    [C1Description("Gets the current polygon data.")]
    public PolygonData PolygonCoords
      {
      get{ return this; }
      }

    /// <summary>Gets or sets the polygon source.</summary>
    [C1Description("Gets or sets the source of the polygon coordinates.")]
    [DefaultValue(PolygonSourceEnum.Arrays)]
    [RefreshProperties(RefreshProperties.All)]
    public PolygonSourceEnum PolygonSource
      {
      get
      {
        return m_source;
      }
      set
      {
        m_source = value;
        NotifyChanges();
      }
    }

    /// <summary>
    /// Gets or sets the data series index.
    /// </summary>
    [C1Description("Gets or sets the series index of the data series polygon source.")]
    [RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(-1)]
    public int SeriesIndex
    {
      get { return m_seriesIndex; }
      set
      {
        m_seriesIndex = value;
        NotifyChanges();
      }
    }
    public override string Label
      {
      get
        {
        if (m_zone != null)
          return m_zone.Name;
        else
          return base.Label;
        }
      }
    public override ChartGroup ChartGroup
      {
      get
        {
        if (m_zone != null)
          return m_zone._group;
        return null;
        }
      }
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override void NotifyChanges()
      {
      if (m_zone != null)
        m_zone.NotifyChanges();
      }
    /// <summary>
    /// Returns the polygon coordinates from the current polygon source.
    /// </summary>
    /// <returns>PointD[]</returns>
    internal PointD[] getPolygonData()
      {
      // The DataSeries source needs a non-negative index inside the group's series list; otherwise
      // the result is null.
      if(m_source == PolygonSourceEnum.Arrays)
        return PointData.CopyDataOutPD();
      if (m_source == PolygonSourceEnum.DataSeries && m_seriesIndex >= 0)
        {
        ChartGroup grp = this.ChartGroup;
        if (grp != null)
          {
          C1.Win.C1Chart.ChartDataSeriesCollection csc = grp.ChartData.SeriesList;
          if (csc != null && m_seriesIndex < csc.Count)
            return csc[m_seriesIndex].PointData.CopyDataOutPD();
          }
        }
      return null;
      }
    /// <summary>
    /// Returns a String[] containing the values of properties which should be hidden for the PlotAreas zone collection
    /// </summary>
    /// <returns>String[]</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public string[] GetHiddenProperties()
      {
      string[] rv = null;
      if (m_source == PolygonSourceEnum.Arrays)
        rv = new String[] 
        {"SeriesIndex"};
      else if(m_source == PolygonSourceEnum.DataSeries)
        rv = new String[] 
        {"X", "Y", "PointData", "PolygonCoords", "Length"};
      return rv;
      }
    }
    /// <summary>
    /// Holds polygon settings for designer serialization until fromOther applies them to a zone.
    /// </summary>
    [TypeConverter(typeof(c1ChartTypeConverter))]
    internal class PolygonDataSerializer :  CoordHolderSerializer  
      {
      PolygonSourceEnum m_source;
      int m_seriesIndex = -1;
      public PolygonDataSerializer(){}
      public PolygonDataSerializer(PolygonData pd) : base(pd)
        {
        m_seriesIndex = pd.m_seriesIndex;
        m_source = pd.m_source;
        }

      public void SetPolygonData(PolygonData pd)
        { 
        SetChartCoordHolder(pd);
        pd.m_source = m_source;
        pd.m_seriesIndex = m_seriesIndex;
        }
      [DefaultValue(PolygonSourceEnum.Arrays)]
      [System.Xml.Serialization.XmlAttribute]
      public PolygonSourceEnum PolygonSource
        {
        get{  return m_source;  }
        set{     m_source = value;    }
        }
      [DefaultValue(-1)]
      [System.Xml.Serialization.XmlAttribute]
      public int SeriesIndex
        {
        get{  return m_seriesIndex;  }
        set{     m_seriesIndex = value;    }
        }
      }
}
