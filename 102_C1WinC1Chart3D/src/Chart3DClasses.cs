/*
 * Holds the designer-facing settings objects of a 3D chart: the axis collection of a chart area,
 * an enum converter that limits Z-axis annotation choices, per-bar colors and bar geometry,
 * contour styles, and a contour color collection with named palettes. Edits flow upward. Bar and
 * bar-color setters notify the owning group, a contour style raises its Changed event, and
 * color-collection edits make the linked styles collection recompute its styles.
 * Chart3DContourStyles ties a styles collection and a colors collection together by linking each
 * to the other in its constructor. A color change can therefore regenerate styles, and a styles
 * state can decide which palette is reported.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using C1.Util.Licensing;
using System.Windows.Forms;
using System.Xml;
using C1.Win.C1ChartBase;
using System.Xml.Serialization;
using C1.Util.Localization;
using System.Windows.Forms.Design;

namespace C1.Win.C1Chart3D
{
	#region Chart3DAxisCollection
	/// <summary>
	/// Read-only list of an area's axes where slots 0, 1 and 2 are X, Y and Z. The string indexer
	/// relies on that order, and SetAxis writes those slots.
	/// </summary>
	[Editor(typeof(Chart3DAxisCollectionEditor), typeof(UITypeEditor))]
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class Chart3DAxisCollection : System.Collections.ReadOnlyCollectionBase
	{
		/// <summary>
		/// Owning area. It stays null with the parameterless constructor, and SetAxis, the font
		/// properties, NotifyChanges and Draw all dereference it.
		/// </summary>
		internal Chart3DArea m_area;
		internal Chart3DAxisCollection(){}
		internal Chart3DAxisCollection(Chart3DArea area)
		{
			m_area = area;
		}
		public Chart3DAxis this[int index]
		{
			get { return (Chart3DAxis)(InnerList[index]); }
		}
		/// <summary>
		/// Only the single letters X, Y or Z in either case are recognized. Any other name returns
		/// null, and a null name throws because Equals is called on it.
		/// </summary>
		public Chart3DAxis this[string name]
		{
			get
			{
				if (name.Equals("X") || name.Equals("x"))
					return this[0];
				if (name.Equals("Y") || name.Equals("y"))
					return this[1];
				if (name.Equals("Z") || name.Equals("z"))
					return this[2];
				return null;
			}
		}
		internal void AddAxis(Chart3DAxis axis)
		{
			InnerList.Add(axis);
		}
		/// <summary>
		/// The list must already hold at least three entries, or the indexed writes throw. A null
		/// argument keeps the current axis in that slot. Each new axis is mirrored into the area's
		/// fields because Draw reads those fields, not the list.
		/// </summary>
		internal void SetAxis(Chart3DAxis axisX, Chart3DAxis axisY, Chart3DAxis axisZ)
		{
			if (axisX != null)
			{
				InnerList[0] = axisX;
				m_area.m_axisX = axisX;
			}
			if (axisY != null)
			{
				InnerList[1] = axisY;
				m_area.m_axisY = axisY;
			}
			if (axisZ != null)
			{
				InnerList[2] = axisZ;
				m_area.m_axisZ = axisZ;
			}
			// Every axis is re-owned, including the unchanged ones, so all three point at the same
			// chart and area.
			foreach (Chart3DAxis axis in this)
				axis.SetOwner(m_area.mChart, m_area);
			NotifyChanges();
		}
		[C1Description("Gets the axis title font")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Font AxisTitleFont
		{
			get { return m_area.View.AxisTitleFont; }
			set { m_area.View.AxisTitleFont = value;}
		}
		[C1Description("Gets the axis label font")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Font AxisFont
		{
			get { return m_area.View.AxisFont; }
			set { m_area.View.AxisFont = value; }
		}
		public override string ToString()
		{
			return "(Collection)";
		}
		/// <summary>
		/// Recomputes every axis's parameters and then invalidates the area, so a repaint sees the
		/// updated values.
		/// </summary>
		internal void NotifyChanges()
		{
			foreach (Chart3DAxis axis in this)
				axis.calculateParameters();
			m_area.Invalidate();
		}
		/// <summary>
		/// Draws in X, Y, Z order from the area's fields. Each axis is handed the same drawFront
		/// flag, so one call draws either the front part or the back part of every axis.
		/// </summary>
		internal void Draw(Graphics g, bool drawFront)
		{
			m_area.m_axisX.Draw(g, drawFront);
			m_area.m_axisY.Draw(g, drawFront);
			m_area.m_axisZ.Draw(g, drawFront);
		}
		public void CopyTo(Chart3DAxis[] array, int index)
		{
			InnerList.CopyTo(array, index);
		}
	}
	#endregion

	#region Chart3DAnnotationMethodTypeConverter
	/// <summary>
	/// When the edited object is a Z axis, the designer drop-down offers only Values and
	/// ValueLabels. Any other context gets the full enum list.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public class AnnoMethodTypeConverter : EnumConverter
	{
		public AnnoMethodTypeConverter() : base(typeof(C1.Win.C1Chart3D.AnnotationMethodEnum)){  }
		public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
		{
			if (context != null && context.Instance is Chart3DAxis && ((Chart3DAxis)context.Instance).AxisType == AxisTypeEnum.AxisZ)
				return new System.ComponentModel.TypeConverter.StandardValuesCollection(new AnnotationMethodEnum[] { AnnotationMethodEnum.Values, AnnotationMethodEnum.ValueLabels });
			return base.GetStandardValues(context);
		}
	}
	#endregion

	#region Chart3DBarColor
	/// <summary>
	/// Color for one bar position given by row and column. GetBarColor treats -1 in either field as
	/// a wildcard. Each setter calls NotifyChanges so the chart can repaint.
	/// </summary>
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class BarColor : Notifier, ICloneable
	{
		int m_row;
		int m_column;
		Color m_color = Color.Empty;
		public BarColor(){}

		[C1Description("Row number. If -1 then color applied to all row")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[DefaultValue(0)]
		public int Row
		{
			get
			{
				return m_row;
			}
			set
			{
				m_row = value;
				NotifyChanges();
			}
		}

		[C1Description("Column number. If -1 then color applied to all column")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[DefaultValue(0)]
		public int Column
		{
			get
			{
				return m_column;
			}
			set
			{
				m_column = value;
				NotifyChanges();
			}
		}

		[C1Description("Bar color")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public Color Color
		{
			get
			{
				return m_color;
			}
			set
			{
				m_color = value;
				NotifyChanges();
			}
		}
		#region ICloneable Members

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object Clone()
		{
			// Copies the fields directly rather than through the setters, so cloning raises no
			// change notification.
			return new BarColor(){m_color = m_color, m_column = m_column, m_row = m_row};
		}

		#endregion
	}
	#endregion

	#region Chart3DBarColors
	/// <summary>
	/// Typed list of BarColor entries. It is created with no owner, and Chart3DBar assigns its
	/// Owner.
	/// </summary>
	[Editor(typeof(BarColorCollectionEditor), typeof(UITypeEditor))]
	public class BarColorCollection : NotifiersCollection
	{
		internal BarColorCollection() : base(null)
		{
		}

		public BarColor this[int index]
		{
			get
			{
				return (BarColor)this.List[index];
			}
		}
		public int Add(BarColor bc)
		{
			return this.List.Add(bc);
		}

		public bool Contains(BarColor bc)
		{
			return this.List.Contains(bc);
		}
		public void CopyTo(BarColor[] array, int index)
		{
			this.List.CopyTo(array, index);
		}
		public int IndexOf(BarColor bc)
		{
			return this.List.IndexOf(bc);
		}
		public void Insert(int index, BarColor bc)
		{
			this.List.Insert(index, bc);
		}
		public void Remove(BarColor bc)
		{
			this.List.Remove(bc);
		}
	}
	#endregion

	#region Chart3DBar
	/// <summary>
	/// Bar geometry for a group: column and row widths in percent, fixed or histogram format per
	/// direction, the z origin, and per-bar colors.
	/// </summary>
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class Chart3DBar
	{
		Chart3DGroup m_owner;
		Chart3DData m_data;
		internal Chart3DGroup Owner
		{
			set { m_owner = value; }
		}
		internal Chart3DData Data
		{
			set { m_data = value; }
		}

		/// <summary>
		/// These defaults are also the values IsDefault compares against, so a change here must be
		/// matched there.
		/// </summary>
		double m_origin = 0;
		float m_xWidth = 80;
		float m_yWidth = 80;
		bool m_xFixed = true;
		bool m_yFixed = true;

		BarColorCollection m_colors = new BarColorCollection();

		/// <summary>
		/// m_owner is still null at this point, so the color collection starts without an owner.
		/// </summary>
		internal Chart3DBar()
		{
			m_colors.Owner = m_owner;
		}

		internal Chart3DBar(Chart3DGroup owner, Chart3DData data)
		{
			m_owner = owner;
			m_data = data;
			m_colors.Owner = m_owner;
		}

		/// <summary>
		/// Row settings go to the Y fields and column settings to the X fields. No owner is set, so
		/// NotifyChanges does nothing until Owner is assigned.
		/// </summary>
		internal Chart3DBar(float rowWidth, float colWidth, 
			bool isRowFixed, bool isColFixed)
		{
			m_yWidth = rowWidth;
			m_xWidth = colWidth;
			m_xFixed = isColFixed;
			m_yFixed = isRowFixed;
			m_colors.Owner = m_owner;
		}

		[C1Description("Bar column width(%)")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(80f)]
		[XmlAttribute]
		public float ColumnWidth
		{
			get 
			{
				return m_xWidth;
			}
			set
			{
				m_xWidth = value;
				NotifyChanges();
			}
		}
		[C1Description("Bar row width(%)")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(80f)]
		[XmlAttribute]
		public float RowWidth
		{
			get 
			{
				return m_yWidth;
			}
			set
			{
				m_yWidth = value;
				NotifyChanges();
			}
		}

		[C1Description("Is column width fixed")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(true)]
		[XmlAttribute]
		internal bool IsColFixed
		{
			get 
			{
				return m_xFixed;
			}
			set
			{
				m_xFixed = value;
				NotifyChanges();
			}
		}

		[C1Description("Is row width fixed")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(true)]
		[XmlAttribute]
		internal bool IsRowFixed
		{
			get 
			{
				return m_yFixed;
			}
			set
			{
				m_yFixed = value;
				NotifyChanges();
			}
		}
		/// <summary>
		/// Maps onto IsRowFixed. Fixed means true, and any other enum value is stored as false and
		/// read back as Histogram.
		/// </summary>
		[C1Description("Gets or sets row format")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(BarFormatEnum.Fixed)]
		[XmlAttribute]
		public BarFormatEnum RowFormat
		{
			get 
			{
				if (IsRowFixed)
					return BarFormatEnum.Fixed;
				return BarFormatEnum.Histogram;
			}
			set 
			{
				if (value == BarFormatEnum.Fixed)
					IsRowFixed = true;
				else
					IsRowFixed = false;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Same mapping as RowFormat, applied to IsColFixed.
		/// </summary>
		[C1Description("Gets or sets column format")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(BarFormatEnum.Fixed)]
		[XmlAttribute]
		public BarFormatEnum ColumnFormat
		{
			get 
			{
				if (IsColFixed)
					return BarFormatEnum.Fixed;
				return BarFormatEnum.Histogram;
			}
			set 
			{
				if (value == BarFormatEnum.Fixed)
					IsColFixed = true;
				else
					IsColFixed = false;
				NotifyChanges();
			}
		}

		/// <summary>
		/// The owner group's data is refreshed before the change is reported, so the repaint uses
		/// bars measured from the new origin.
		/// </summary>
		[C1Description("Bar origin(z-coordinate)")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(0)]
		[XmlAttribute]
		public double Origin
		{
			get
			{
				return m_origin;
			}
			set
			{
				m_origin = value;
				if (m_owner != null) m_owner.RefreshData();
				NotifyChanges();
			}
		}
		[C1Description("Gets bar color collection.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[CollectionElementType(typeof(BarColor))]
		public BarColorCollection Colors
		{
			get { return m_colors; }
		}

		/// <summary>
		/// Reports a grid layout only when data and its set exist and the layout is not Vector.
		/// </summary>
		private bool isGrid()
		{
			if (m_data == null || m_data.Set == null || m_data.Set.DataLayout == DataLayoutEnum.Vector)
				return false;
			return true;
		}

		/// <summary>
		/// Updates the first entry with exactly this column and row, or appends a new one. Calling
		/// it twice for (2,3) leaves a single entry holding the last color.
		/// </summary>
		public void SetBarColor(int column, int row, Color color)
		{
			bool addColor = true;
			for (int i = 0; i < m_colors.Count; i++)
			{
				if (m_colors[i].Column == column && m_colors[i].Row == row)
				{
					m_colors[i].Color = color;
					addColor = false;
					break;
				}
			}
			if (addColor)
			{
				BarColor bc = new BarColor();
				bc.Row = row;
				bc.Column = column;
				bc.Color = color;
				m_colors.Add(bc);
			}
			NotifyChanges();
		}

		/// <summary>
		/// Precedence is exact match first, then the first entry in list order that fixes this
		/// column with row -1 or this row with column -1, then the last (-1,-1) entry, else
		/// Color.Empty. With entries (-1,-1,Gray) and (2,-1,Blue), (2,5) gives Blue and (3,5) gives
		/// Gray.
		/// </summary>
		public Color GetBarColor(int column, int row)
		{
			int i;
			Color color = Color.Empty;
			for (i = 0; i < m_colors.Count; i++)
			{
				if (m_colors[i].Column == column && m_colors[i].Row == row)
					return m_colors[i].Color;
				else if (m_colors[i].Column == -1 && m_colors[i].Row == -1)
					color = m_colors[i].Color;
			}
			for (i = 0; i < m_colors.Count; i++)
			{
				if (m_colors[i].Column == column && m_colors[i].Row == -1)
					return m_colors[i].Color;
				else if (m_colors[i].Column == -1 && m_colors[i].Row == row)
					return m_colors[i].Color;
			}
			return color;
		}
		/// <summary>
		/// Without an owner group, changes are not propagated.
		/// </summary>
		private void NotifyChanges()
		{
			if (m_owner != null)
				m_owner.NotifyChanges();
		}
		internal bool IsDefault()
		{
			return (m_colors.Count == 0 && m_origin == 0 && m_xWidth == 80 && m_yWidth == 80 && m_xFixed && m_yFixed);
		}
	}
	#endregion

	#region Chart3DContourStyle
	/// <summary>
	/// Fill color and line style for one contour zone. The GDI+ brush and pen are created lazily,
	/// cached, and kept in step with FillColor.
	/// </summary>
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class Chart3DContourStyle : IDisposable, ICloneable
	{
		Color m_fillColor;
		SolidBrush m_fillBrush;
		Pen m_fillPen;
		/// <summary>
		/// Raised when FillColor changes to a different value or when LineStyle is replaced.
		/// </summary>
		protected internal event EventHandler Changed;
		void OnChanged(EventArgs e)
		{
			if (Changed != null)
				Changed(this, e);
		}
		Chart3DLineStyle m_lineStyle = new Chart3DLineStyle();

		/// <summary>
		/// The fill color stays at the default Color value, which is Color.Empty. Only the line
		/// color and pattern are set.
		/// </summary>
		public Chart3DContourStyle()
		{
			m_lineStyle.Color = Color.Black;
			m_lineStyle.Pattern = LinePatternEnum.Solid;
		}
		public Chart3DContourStyle(Color fillColor, Color lineColor, float width, LinePatternEnum pattern)
		{
			m_fillColor = fillColor;
			m_lineStyle.Color = lineColor;
			m_lineStyle.Thickness = width;
			m_lineStyle.Pattern = pattern;
		}

		[C1Description("Gets or set zone fill color")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public Color FillColor
		{
			get
			{
				return m_fillColor;
			}
			set
			{
				// Setting the same color raises nothing. Cached brush and pen objects are
				// recolored in place, so anyone already holding them draws with the new color.
				if (!m_fillColor.Equals(value))
				{
					m_fillColor = value;
					if (m_fillBrush != null)
						m_fillBrush.Color = m_fillColor;
					if (m_fillPen != null)
						m_fillPen.Color = m_fillColor;
					NotifyChanges();
				}
			}
		}

		[C1Description("Gets or set line style for drawing contours")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Chart3DLineStyle LineStyle
		{
			get
			{
				return m_lineStyle;
			}
			set
			{
				m_lineStyle = value;
				NotifyChanges();
			}
		}
		private void NotifyChanges()
		{
			OnChanged(EventArgs.Empty);
		}

		/// <summary>
		/// True only for a zero-thickness, black, solid line.
		/// </summary>
		internal bool isLineDefault
		{ 
			get { return (this.LineStyle.Thickness == 0 && this.LineStyle.Color == Color.Black && this.LineStyle.Pattern == LinePatternEnum.Solid); }
		}

		public override string ToString()
		{
			return "Chart3DContourStyle";
		}

		/// <summary>
		/// Created on first use. Dispose releases it and clears the field, so the next access makes
		/// a fresh brush.
		/// </summary>
		internal SolidBrush FillBrush
		{
			get
			{
				if (m_fillBrush == null)
					m_fillBrush = new SolidBrush(m_fillColor);
				return m_fillBrush;
			}
		}
		internal Pen FillPen
		{
			get
			{
				// A GDI+ pen of width 0 always draws one pixel wide, whatever the transform.
				if (m_fillPen == null)
					m_fillPen = new Pen(m_fillColor, 0);
				return m_fillPen;
			}
		}

		#region IDisposable Members

		/// <summary>
		/// Releases only the cached brush and pen. The style remains usable because both are
		/// recreated on demand.
		/// </summary>
		public void Dispose()
		{
			if (m_fillBrush != null)
			{
				m_fillBrush.Dispose();
				m_fillBrush = null;
			}
			if (m_fillPen != null)
			{
				m_fillPen.Dispose();
				m_fillPen = null;
			}
		}

		#endregion

		#region ICloneable Members

		/// <summary>
		/// Builds a new style from the current values, so the line settings go into a new
		/// line-style object rather than a shared one. Cached GDI objects and Changed handlers are
		/// not carried over.
		/// </summary>
		object ICloneable.Clone()
		{
			return new Chart3DContourStyle(FillColor, LineStyle.Color, LineStyle.Thickness, LineStyle.Pattern);
		}

		#endregion
	}
	#endregion

	#region Chart3DContourStyles
	/// <summary>
	/// Pairs a contour styles collection with its colors collection and exposes palette selection
	/// and reset.
	/// </summary>
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class Chart3DContourStyles
	{
		internal Chart3DContourStylesCollection m_styles = new Chart3DContourStylesCollection();
		internal Chart3DColorsCollection m_colors = new Chart3DColorsCollection();

		/// <summary>
		/// Cross-links the two collections. Color edits then call calcStyles on the styles
		/// collection, which can read the colors.
		/// </summary>
		internal Chart3DContourStyles()
		{
			m_styles.m_colors = m_colors;
			m_colors.m_styles = m_styles;
		}

		[C1Description("Gets colors collection for contour")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[CollectionElementType(typeof(Color))]
		public Chart3DColorsCollection Colors
		{
			get
			{
				return m_colors;
			}
		}
		/// <summary>
		/// Only a custom palette that differs from the black and red default is serialized. A named
		/// palette is restored through ColorSet instead.
		/// </summary>
		public bool ShouldSerializeColors()
		{
			return (this.ColorSet == ColorSetEnum.Custom && !m_colors.isDefault());
		}

		[C1Description("Gets or set first color for contour")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		internal Color Color1
		{
			get
			{
				return m_styles.m_color1;
			}
			set
			{
				m_styles.m_color1 = value;
			}
		}

		[C1Description("Gets or set second color for contour")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		internal Color Color2
		{
			get
			{
				return m_styles.m_color2;
			}
			set
			{
				m_styles.m_color2 = value;
			}
		}

		[C1Description("Gets contour style collection")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[CollectionElementType(typeof(Chart3DContourStyle))]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public Chart3DContourStylesCollection Styles
		{
			get
			{
				return m_styles;
			}
		}
		public bool ShouldSerializeStyles()
		{
			return !(m_styles.isDefault);
		}
		public Chart3DContourStyle this[int i]
		{
			get
			{
				return this.Styles[i];
			}
		}

		[C1Description("Gets or sets predefined colors for contour styles")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[DefaultValue(ColorSetEnum.Custom)]
		public ColorSetEnum ColorSet
		{
			// The palette is reported only while the styles are in their default state. Otherwise
			// the result is Custom.
			get 
			{
				if (m_styles.isDefault)
					return m_colors.ColorSet;
				return ColorSetEnum.Custom;
			}
			set
			{
				m_colors.ColorSet = value;
				// Styles are regenerated for any named palette, or for Custom when at least two
				// colors exist. Custom with zero or one color leaves the current styles as they
				// are.
				if (value != ColorSetEnum.Custom || (value == ColorSetEnum.Custom && m_colors.Count > 1))
					m_styles.calcStyles();
			}
		}
		internal ColorSetEnum ColorSetInternal
		{
			get
			{
				return m_colors.ColorSet;
			}
		}

		/// <summary>
		/// Restores black and red, resets the styles, and clears each level's own style so every
		/// level falls back to the regenerated styles before the contour is notified.
		/// </summary>
		public void Reset()
		{
			m_colors.Reset();
			this.Styles.resetStyles();
			if (m_styles.m_contour != null && m_styles.m_contour.Levels != null)
			{
				foreach (Chart3DContourLevel level in m_styles.m_contour.Levels)
					level.m_style = null;
				m_styles.m_contour.NotifyChanges();
			}
		}
		/// <summary>
		/// Default means nothing to serialize for colors or styles and a Custom palette.
		/// </summary>
		internal bool IsDefault()
		{
			return (!ShouldSerializeColors() && !ShouldSerializeStyles() && ColorSet == ColorSetEnum.Custom);
		}
	}
	#endregion

	#region Chart3DColorsCollection
	/// <summary>
	/// List of contour colors plus a tag naming the palette it was loaded from. The tag falls back
	/// to Custom once the contents no longer match that palette.
	/// </summary>
	[Editor(typeof(Chart3DColorsCollectionEditor), typeof(UITypeEditor))]
	public class Chart3DColorsCollection : CollectionBase
	{
		ColorSetEnum m_colorSet;
		internal Chart3DContourStylesCollection m_styles;

		/// <summary>
		/// These palette arrays are shared by all instances. Color is a value type, so loading them
		/// copies the values, and editing the collection never alters the arrays.
		/// </summary>
		internal static Color[] colorsRainbow = new Color[]{Color.Red, Color.Orange, Color.Yellow, 
														   Color.Green, Color.SkyBlue, Color.Blue, Color.Violet};

		internal static Color[] colorsRevRainbow = new Color[]{Color.Violet, Color.Blue, Color.SkyBlue, 
																  Color.Green, Color.Yellow, Color.Orange, Color.Red};
		internal static Color[] colorsBlackWhite = new Color[]{Color.Black, Color.White};
		internal static Color[] colorsWhiteBlack = new Color[]{Color.White, Color.Black};
		internal static Color[] colorsGreenBlue = new Color[]{Color.Green, Color.Blue};
		internal static Color[] colorsRedWhite = new Color[]{Color.Red, Color.White};
		internal static Color[] colorsBluePink = new Color[]{Color.Blue, Color.Pink};
		internal static Color[] colorsBlueWhiteRed = new Color[]{Color.Blue, Color.White, Color.Red};
		internal static Color[] colorsBlackRedYellow = new Color[]{Color.Black, Color.Red, Color.Yellow};
		internal static Color[] colorsGreenPurpleYellow = new Color[]{Color.Green, Color.Purple, Color.Yellow};

		/// <summary>
		/// True only when the lengths match and every color is equal in order.
		/// </summary>
		private bool checkArray(Color[] colors)
		{
			if (colors.Length != this.Count)
				return false;
			for (int i = 0; i < colors.Length; i++)
				if (!colors[i].Equals(this[i]))
					return false;
			return true;
		}
		/// <summary>
		/// Can only downgrade a named tag to Custom, for example Rainbow with item 0 edited becomes
		/// Custom. It never promotes Custom to a named palette, even when the contents happen to
		/// match one.
		/// </summary>
		private void checkColorSet()
		{
			switch (m_colorSet)
			{
				case ColorSetEnum.Rainbow:
					if (!checkArray(colorsRainbow))
						m_colorSet = ColorSetEnum.Custom;
					break;
				case ColorSetEnum.RevRainbow:
					if (!checkArray(colorsRevRainbow))
						m_colorSet = ColorSetEnum.Custom;
					break;
				case ColorSetEnum.BlackWhite:
					if (!checkArray(colorsBlackWhite))
						m_colorSet = ColorSetEnum.Custom;
					break;
				case ColorSetEnum.WhiteBlack:
					if (!checkArray(colorsWhiteBlack))
						m_colorSet = ColorSetEnum.Custom;
					break;
				case ColorSetEnum.BlackRedYellow:
					if (!checkArray(colorsBlackRedYellow))
						m_colorSet = ColorSetEnum.Custom;
					break;
				case ColorSetEnum.BluePink:
					if (!checkArray(colorsBluePink))
						m_colorSet = ColorSetEnum.Custom;
					break;
				case ColorSetEnum.BlueWhiteRed:
					if (!checkArray(colorsBlueWhiteRed))
						m_colorSet = ColorSetEnum.Custom;
					break;
				case ColorSetEnum.GreenBlue:
					if (!checkArray(colorsGreenBlue))
						m_colorSet = ColorSetEnum.Custom;
					break;
				case ColorSetEnum.GreenPurpleYellow:
					if (!checkArray(colorsGreenPurpleYellow))
						m_colorSet = ColorSetEnum.Custom;
					break;
				case ColorSetEnum.RedWhite:
					if (!checkArray(colorsRedWhite))
						m_colorSet = ColorSetEnum.Custom;
					break;
			}
		}

		/// <summary>
		/// The getter validates the tag before returning it. The setter does nothing when the tag
		/// is unchanged. Custom has no case, so choosing Custom keeps the current contents.
		/// </summary>
		internal ColorSetEnum ColorSet
		{
			get
			{
				checkColorSet();
				return m_colorSet;
			}
			set
			{
				if (value != m_colorSet)
				{
					m_colorSet = value;
					switch (value)
					{
						case ColorSetEnum.Rainbow:
							// AddRange on InnerList bypasses the insert hooks, so loading a
							// palette triggers no per-item style recalculation.
							// Chart3DContourStyles.ColorSet performs one recalculation afterwards.
							Clear();
							InnerList.AddRange(colorsRainbow);
							break;
						case ColorSetEnum.RevRainbow:
							Clear();
							InnerList.AddRange(colorsRevRainbow);
							break;
						case ColorSetEnum.BlackWhite:
							Clear();
							InnerList.AddRange(colorsBlackWhite);
							break;
						case ColorSetEnum.WhiteBlack:
							Clear();
							InnerList.AddRange(colorsWhiteBlack);
							break;
						case ColorSetEnum.BlackRedYellow:
							Clear();
							InnerList.AddRange(colorsBlackRedYellow);
							break;
						case ColorSetEnum.BluePink:
							Clear();
							InnerList.AddRange(colorsBluePink);
							break;
						case ColorSetEnum.BlueWhiteRed:
							Clear();
							InnerList.AddRange(colorsBlueWhiteRed);
							break;
						case ColorSetEnum.GreenBlue:
							Clear();
							InnerList.AddRange(colorsGreenBlue);
							break;
						case ColorSetEnum.GreenPurpleYellow:
							Clear();
							InnerList.AddRange(colorsGreenPurpleYellow);
							break;
						case ColorSetEnum.RedWhite:
							Clear();
							InnerList.AddRange(colorsRedWhite);
							break;
					}
				}
			}
		}
		internal Chart3DColorsCollection(){}

		/// <summary>
		/// Fewer than two colors are replaced by black and red. Two or more colors are kept as they
		/// are.
		/// </summary>
		internal void initDefault()
		{
			if (Count < 2)
			{
				this.Clear();
				// Adding through List fires OnInsertComplete for each color, so styles may be
				// recalculated once the count reaches two.
				this.List.Add(Color.Black);
				this.List.Add(Color.Red);
			}
		}

		/// <summary>
		/// Unlike initDefault, this resets unconditionally and also resets the tag to Custom.
		/// </summary>
		internal void Reset()
		{
			m_colorSet = ColorSetEnum.Custom;
			this.Clear();
			this.List.Add(Color.Black);
			this.List.Add(Color.Red);
		}
		internal bool isDefault()
		{
			return (this.Count == 2 && this[0].Equals(Color.Black) && this[1].Equals(Color.Red));
		}

		/// <summary>
		/// The setter writes the list directly and then calls OnSetComplete itself. Validation
		/// hooks are skipped, but style recalculation still happens when the color differs.
		/// </summary>
		public Color this[int i]
		{
			get
			{
				return (Color)this.InnerList[i];
			}
			set
			{
				Color old = (Color)this.InnerList[i];
				this.InnerList[i] = value;
				this.OnSetComplete(i, old, value);
			}
		}

		public int Add(Color clr)
		{
			return this.List.Add(clr);
		}

		public bool Contains(Color clr)
		{
			return this.List.Contains(clr);
		}

		public void CopyTo(Color[] array, int index)
		{
			this.List.CopyTo(array, index);
		}
		public int IndexOf(Color clr)
		{
			return this.List.IndexOf(clr);
		}

		public void Remove(Color clr)
		{
			this.List.Remove(clr);
		}

		public void Insert(int index, Color clr)
		{
			this.List.Insert(index, clr);
		}

		/// <summary>
		/// Re-entrancy guard that is set while calcStyles runs from onColorsChanged.
		/// </summary>
		internal bool ColorsChanging{ get; set; }

		/// <summary>
		/// Any failure while walking the owner chain counts as not initialized, so edits made
		/// during loading do not regenerate styles.
		/// </summary>
		private bool initCompleted()
		{
			bool ret = false;
			try
			{
				ret = m_styles.m_contour != null && m_styles.m_contour.Owner.Parent.chart.m_initCompleted;
			}
			catch{}
			return ret;
		}

		/// <summary>
		/// Styles are regenerated only after the chart has finished initializing, only when not
		/// already regenerating, and only with at least two colors. The tag then becomes Custom.
		/// </summary>
		private void onColorsChanged()
		{
			if (initCompleted() && !this.ColorsChanging && this.Count > 1)
			{
				this.ColorsChanging = true;
				m_styles.calcStyles();
				m_colorSet = ColorSetEnum.Custom;
				this.ColorsChanging = false;
			}
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value);
			this.onColorsChanged();
		}
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete (index, value);
			this.onColorsChanged();
		}
		/// <summary>
		/// Unlike insert and remove, there is no initialization or count check here. Writing an
		/// identical color is ignored. m_styles must be linked, which the Chart3DContourStyles
		/// constructor does.
		/// </summary>
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete (index, oldValue, newValue);
			Color old = (Color)oldValue;
			Color nw = (Color)newValue;
			if (!old.Equals(nw))
			{
				m_styles.calcStyles();
				m_colorSet = ColorSetEnum.Custom;
			}
		}
	}
	#endregion
}
