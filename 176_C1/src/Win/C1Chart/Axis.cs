using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Xml.Serialization;
using C1.Util.Licensing;
using C1.Util.Localization;
using C1.Win.C1Chart.Designer;

namespace C1.Win.C1Chart
{

	
	/// <summary>
	/// Defines the Axes on the chart
	/// </summary>
	[TypeConverter(typeof(C1.Win.C1ChartBase.HiddenPropsTypeConverter))]
	public class Axis
	{
#region Fields and Setup
		internal ChartAxis m_axis;
        internal Boolean m_nocalc;
        internal Axis()
        {
            // Axes built without a ChartAxis start with m_nocalc set, so Compass writes go
            // straight through without any alignment logic.
            this.m_axis = new ChartAxis();
            this.m_nocalc = true;
        }
		/// <summary>
		/// m_nocalc stays false here, so Compass setters on wrapped axes run the vertical/circular
		/// checks below.
		/// </summary>
		internal Axis(ChartAxis axis)
		{
			m_axis = axis;
		}

        /// <summary>
        /// Internal accessor to the wrapped ChartAxis; every public member of this class forwards
        /// to that object.
        /// </summary>
        internal ChartAxis _axis
        {
            get
            {
                return m_axis;
            }
        }

        /// <summary>
        /// Null in gives null out, so callers can wrap an optional ChartAxis without testing it
        /// first.
        /// </summary>
        internal static Axis newAxisFromChartAxis(ChartAxis axis)
        {
            if (axis == null)
            {
                return null;
            }
            else
            {
                return new Axis(axis);
            }
        }

        /// <summary>
        /// Returns the rectangle of the axis (whatever appears inside the axis: ticks, etc..
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public Rectangle GetAxisRect()
        {
            // A circular X axis is drawn from its own rectangle; every other axis uses the plain
            // axis rectangle.
            if (m_axis._isAxisX && m_axis._isCircular) return m_axis._circularRect; else return m_axis._rect;
        }
		
#endregion
#region Properties
		
		/// <summary>
		/// Gets or sets the forecolor.  Inherits from the ChartArea.
		/// </summary>
        [C1Description("Gets or sets the forecolor.  Inherits from the ChartArea.")]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		[ChartPropertyPage("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Drawing.Color ForeColor
		{
			get
			{
				return m_axis.Style.ForeColor;				
			}
			set
			{
				m_axis.Style.ForeColor = value;
			}
		}
		/// <summary>
		/// Determines whether ForeColor should be serialized.
		/// </summary>
		public bool ShouldSerializeForeColor()
		{
            // Serialize only when the style holds its own value; an inherited ChartArea colour is
            // left out.
            return this.m_axis.Style._ForeColorSpecialized();
		}

        /// <summary>
        /// Clears the axis's own colour so it inherits from the ChartArea again.
        /// </summary>
        public void ResetForeColor()
		{
            m_axis.Style._ForeColorReset();
        }
		/// <summary>
		/// Gets or sets the font object.  Inherits from the ChartArea.
		/// </summary>
        [C1Description("Gets or sets the font object.  Inherits from the ChartArea.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[ChartPropertyPage("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Drawing.Font Font
		{
			get
			{
                return m_axis.Style.Font;
			}
			set
			{
				m_axis.Style.Font = value;
			}
		}
		/// <summary>
		/// Determines whether Font should be serialized.
		/// </summary>
		public bool ShouldSerializeFont()
		{
            // Serialize only when the font was set on this axis rather than inherited.
            return this.m_axis.Style._FontSpecialized();
		}
        /// <summary>
        /// Resets the property to the default value.
        /// </summary>
        public void ResetFont()
        {
            m_axis.Style._FontReset();
        }
		/// <summary>
		/// Gets or sets the text alignment within the axis display.  Inherits from the ChartArea.
		/// </summary>
        [C1Description("Gets or sets the text alignment within the axis display.  Inherits from the ChartArea.")]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public StringAlignment Alignment
		{
			get
			{
                return m_axis._alignment;
            }
			set
			{
                m_axis._alignment = value;
			}
		}

		/// <summary>
		/// Determines whether Alignment should be serialized.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public bool ShouldSerializeAlignment()
        {
            // Center counts as the default, so ShouldSerializeAlignment and ResetAlignment must
            // both use StringAlignment.Center.
            return this.m_axis._alignment != StringAlignment.Center;
        }
        /// <summary>
        /// Resets Alignment to the default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public void ResetAlignment()
	    {
            m_axis._alignment = StringAlignment.Center;
	    }
		
		/// <summary>
		/// Gets or sets the rotational orientation of the textual caption of the axis
		/// </summary>
        [C1Description("Gets or sets the rotational orientation of the textual caption of the axis")]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RotationEnum Rotation
		{
			get
			{
                // The public RotationEnum and the style's RotationEnum are cast by value, so both
                // enums need matching members.
                return (RotationEnum)m_axis.Style.Rotation;
			}
			set
			{
                m_axis.Style.Rotation = (C1.Util.Styles.RotationEnum)value ;
			}
		}
		
		/// <summary>
		/// Gets or sets the textual caption of the axis
		/// </summary>
        [C1Description("Gets or sets the textual caption of the axis")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[ChartPropertyPage("Appearance")]
		[DefaultValue("")]
		public string Text
		{
			get
			{
                return m_axis.Text;
			}
			set
			{
                m_axis.Text = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the maximum value of the axis
		/// </summary>
        [C1Description("Gets or sets the maximum value of the axis")]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		public double Max
		{
			get
			{
                return m_axis.Max;
			}
			set
			{
                m_axis.Max = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the minimum value of the axis
		/// </summary>
        [C1Description("Gets or sets the minimum value of the axis")]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		public double Min
		{
			get
			{
                return m_axis.Min;
			}
			set
			{
                m_axis.Min = value;
			}
		}
		
		/// <summary>
		/// Gets the axis name (X, Y or Y2)
		/// </summary>
        [C1Description("Gets the axis name (X, Y or Y2)")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Name
		{
			get
			{
                return m_axis.Name;
			}
		}
		/// <summary>
		/// Returns the axis name. Used by Visual Studio in the in-place editor.
		/// </summary>
		public override string ToString()
		{
            return m_axis.Name;
		}
		
		/// <summary>
		/// Gets or sets the clockwise angle of rotation for the axis annotations
		/// </summary>
        [C1Description("Gets or sets the clockwise angle of rotation for the axis annotations")]
		[XmlAttribute]
		[DefaultValue(0)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int AnnotationRotation
		{
			get
			{
                return m_axis.AnnotationRotation;
			}
			set
			{
                m_axis.AnnotationRotation = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the annotation format
		/// </summary>
        [C1Description("Gets or sets the annotation format")]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		public virtual FormatEnum AnnoFormat
		{
			get
			{
                return m_axis.AnnoFormat;
			}
			set
			{
                m_axis.AnnoFormat = value;
				
			}
		}

		/// <summary>
		/// Determines whether AnnoFormat should be serialized.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public bool ShouldSerializeAnnoFormat()
	    {
            // NumericGeneral is the default here and in ResetAnnoFormat; change both together.
            return this.m_axis.AnnoFormat != FormatEnum.NumericGeneral;
        }
		/// <summary>
		/// Resets AnnoFormat to the default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
        public void ResetAnnoFormat()
		{
            m_axis.AnnoFormat = FormatEnum.NumericGeneral;
		}
		
		/// <summary>
		/// Gets or sets the annotation format string used with manual formats
		/// </summary>
        [C1Description("Gets or sets the annotation format string used with manual formats")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue("")]
		public virtual string AnnoFormatString
		{
			get
			{
                return m_axis.AnnoFormatString;
			}
			set
			{
                m_axis.AnnoFormatString = value;
			}
		}
		
		/// <summary>
		/// Gets or sets whether the annotation text is displayed vertically.  AnnoVerticalText allows some double byte characters to be rendered from top to bottom instead of left to right. For single byte characters AnnoVerticalText appears as rotated text, 90 degrees in the clockwise direction.
		/// </summary>
        [C1Description("Gets or sets whether the annotation text is displayed vertically.  AnnoVerticalText allows some double byte characters to be rendered from top to bottom instead of left to right. For single byte characters AnnoVerticalText appears as rotated text, 90 degrees in the clockwise direction.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(false)]
		public virtual bool AnnoVerticalText
		{
			get
			{
                return m_axis.AnnoVerticalText;
			}
			set
			{
                m_axis.AnnoVerticalText = value;
			}
		}
		
		/// <summary>
		/// Gets or sets whether the label text is displayed vertically.  VerticalText allows some double byte characters to be rendered from top to bottom instead of left to right. For single byte characters VerticalText appears as rotated text, 90 degrees in the clockwise direction.
		/// </summary>
        [C1Description("Gets or sets whether the label text is displayed vertically.  VerticalText allows some double byte characters to be rendered from top to bottom instead of left to right. For single byte characters VerticalText appears as rotated text, 90 degrees in the clockwise direction.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool VerticalText
		{
			get
			{
                return m_axis.VerticalText;
			}
			set
			{
                m_axis.VerticalText = value;
			}
		}
		
		/// <summary>
		/// Get or sets the thickness of the axis in pixels
		/// </summary>
        [C1Description("Get or sets the thickness of the axis in pixels")]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(2)]
		public int Thickness
		{
			get
			{
                return m_axis.Thickness;
			}
			set
			{
                m_axis.Thickness = value;
			}
		}
		
		/// <summary>
		/// Get or sets whether the axis is normal or reversed (ascending or descending)
		/// </summary>
        [C1Description("Get or sets whether the axis is normal or reversed (ascending or descending)")]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(false)]
		public bool Reversed
		{
			get
			{
                return m_axis.Reversed;
			}
			set
			{
                m_axis.Reversed = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the units between major tick marks. Setting this value turns off AutoMajor.
		/// </summary>
        [C1Description("Gets or sets the units between major tick marks. Setting this value turns off AutoMajor.")]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		public double UnitMajor
		{
			get
			{
                return m_axis.UnitMajor;
			}
			set
			{
                m_axis.UnitMajor = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the units between minor tick marks. Setting this value turns off AutoMinor.
		/// </summary>
        [C1Description("Gets or sets the units between minor tick marks. Setting this value turns off AutoMinor.")]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		public double UnitMinor
		{
			get
			{
                return m_axis.UnitMinor;
			}
			set
			{
                m_axis.UnitMinor = value;
			}
		}
		
		/// <summary>
		/// Get or sets whether major tick mark values are calculated automatically
		/// </summary>
        [C1Description("Get or sets whether major tick mark values are calculated automatically")]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool AutoMajor
		{
			get
			{
                return m_axis.AutoMajor;
			}
			set
			{
                m_axis.AutoMajor = value;
			}
		}
		
		/// <summary>
		/// Get or sets whether minor tick mark values are calculated automatically
		/// </summary>
        [C1Description("Get or sets whether minor tick mark values are calculated automatically")]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool AutoMinor
		{
			get
			{
                return m_axis.AutoMinor;
			}
			set
			{
                m_axis.AutoMinor = value;
			}
		}
		
		/// <summary>
		/// Gets or sets whether the axis maximum value is calculated automatically
		/// </summary>
        [C1Description("Gets or sets whether the axis maximum value is calculated automatically")]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool AutoMax
		{
			get
			{
                return m_axis.AutoMax;
			}
			set
			{
                m_axis.AutoMax = value;
			}
		}
		
		/// <summary>
		/// Gets or sets whether the axis minimum value is calculated automatically
		/// </summary>
        [C1Description("Gets or sets whether the axis minimum value is calculated automatically")]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool AutoMin
		{
			get
			{
                return m_axis.AutoMin;
			}
			set
			{
                m_axis.AutoMin = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the type of major tick mark
		/// </summary>
        [C1Description("Gets or sets the type of major tick mark")]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		public TickMarksEnum TickMajor
		{
			get
			{
                return m_axis.TickMajor;
			}
			set
			{
                m_axis.TickMajor = value;
			}
		}

		/// <summary>
		/// Determines whether TickMajor should be serialized.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public bool ShouldSerializeTickMajor()
	    {
            // Outside is the default for TickMajor; ResetTickMajor uses the same value.
            return m_axis.TickMajor != TickMarksEnum.Outside;
        }
		/// <summary>
		/// Resets TickMajor to the default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
        public void ResetTickMajor()
		{
            m_axis.TickMajor = TickMarksEnum.Outside;
		}
		
		/// <summary>
		/// Gets or sets the type of minor tick mark
		/// </summary>
        [C1Description("Gets or sets the type of minor tick mark")]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		public TickMarksEnum TickMinor
		{
			get
			{
                return m_axis.TickMinor;
			}
			set
			{
                m_axis.TickMinor = value;
			}
		}

        /// <summary>
        /// Determines whether TickMinor should be serialized.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public bool ShouldSerializeTickMinor()
        {
            // Outside is the default for TickMinor; ResetTickMinor uses the same value.
            return m_axis.TickMinor != TickMarksEnum.Outside;
        }
        /// <summary>
        /// Resets TickMinor to the default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public void ResetTickMinor()
        {
            m_axis.TickMinor = TickMarksEnum.Outside;
        }
		/// <summary>
		/// Gets or sets an integral factor for major tick mark length.
		/// </summary>
        [C1Description("Gets or sets an integral factor for major tick mark length.")]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(1)]
		public int TickFactorMajor
		{
			get
			{
                return m_axis.TickFactorMajor;
			}
			set
			{
                m_axis.TickFactorMajor = value;
			}
		}
		
		/// <summary>
		/// Gets or sets an integral factor for minor tick mark length.
		/// </summary>
        [C1Description("Gets or sets an integral factor for minor tick mark length.")]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(1)]
		public int TickFactorMinor
		{
			get
			{
                return m_axis.TickFactorMinor;
			}
			set
			{
                m_axis.TickFactorMinor = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the approximate number of intervals delineated by gauge marks between major tick marks.
		/// </summary>
        [C1Description("Gets or sets the approximate number of intervals delineated by gauge marks between major tick marks.")]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(0)]
		public int TickGauge
		{
			get
			{
                return m_axis.TickGauge;
			}
			set
			{
                m_axis.TickGauge = value;
			}
		}
		
		/// <summary>
		/// Gets or sets whether axis annotations are permitted to overlap.
		/// </summary>
        [C1Description("Gets or sets whether axis annotations are permitted to overlap.")]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(false)]
		public bool NoAnnoOverlap
		{
			get
			{
                return m_axis.NoAnnoOverlap;
			}
			set
			{
                m_axis.NoAnnoOverlap = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the placement of the annotation labels relative to the axis.
		/// </summary>
        [C1Description("Gets or sets the placement of the annotation labels relative to the axis.")]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		public TickLabelsEnum TickLabels
		{
			get
			{
                return m_axis.TickLabels;
			}
			set
			{
                m_axis.TickLabels = value;
			}
		}
		/// <summary>
		/// Determines whether TickLabels should be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public bool ShouldSerializeTickLabels()
		{
			// NextToAxis is the default for TickLabels; ResetTickLabels uses the same value.
			return m_axis.TickLabels!=TickLabelsEnum.NextToAxis;
		}
		/// <summary>
		/// Resets TickLabels to the default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public void ResetTickLabels()
		{
			m_axis.TickLabels = TickLabelsEnum.NextToAxis;
		}
		
		/// <summary>
		/// Gets or sets the major grid lines object
		/// </summary>
        [C1Description("Gets or sets the major grid lines object")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ChartGridStyle GridMajor
		{
			get
			{
                return m_axis.GridMajor;
			}
			set
			{
                m_axis.GridMajor = value;
			}
		}

        /// <summary>
        /// Determines is this serializable (for DS)
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public bool ShouldSerializeGridMajor()
        {
            // Grid styles are written out only when they differ from their defaults.
            return !m_axis.GridMajor.IsDefault;
        }
		
		/// <summary>
		/// Gets or sets the minor grid lines object
		/// </summary>
        [C1Description("Gets or sets the minor grid lines object")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ChartGridStyle GridMinor
		{
			get
			{
                return m_axis.GridMinor;
			}
			set
			{
                m_axis.GridMinor = value;
			}
		}
        /// <summary>
        /// Determines is this serializable (for DS)
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public bool ShouldSerializeGridMinor()
        {
            return !m_axis.GridMinor.IsDefault;
        }
		
		/// <summary>
		/// Gets or sets the method of annotation
		/// </summary>
        [C1Description("Gets or sets the method of annotation")]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		public AnnotationMethodEnum AnnoMethod
		{
			get
			{
                return m_axis.AnnoMethod;
			}
			set
			{
                m_axis.AnnoMethod = value;
			}
		}

		/// <summary>
		/// Determines whether AnnoMethod should be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public bool ShouldSerializeAnnoMethod()
		{
			// Values is the default for AnnoMethod; ResetAnnoMethod uses the same value.
			return m_axis.AnnoMethod!=AnnotationMethodEnum.Values;
		}
		/// <summary>
		/// Resets AnnoMethod to the default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public void ResetAnnoMethod()
		{
			m_axis.AnnoMethod = AnnotationMethodEnum.Values;
		}
		
		/// <summary>
		/// Gets the ValueLabels collection for this axis
		/// </summary>
        [C1Description("Gets the ValueLabels collection for this axis")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1.Win.C1ChartBase.CollectionElementType(typeof(ValueLabel))]
        public ValueLabelsCollection ValueLabels
		{
			get
			{
                return m_axis.ValueLabels;
			}
		}
		
		/// <summary>
		/// Gets or sets whether axis and gridlines appear on top of the chart image
		/// </summary>
		[XmlAttribute]
		[DefaultValue(0)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		internal int _onTop
		{
			// Raw integer form of OnTop, kept for serialization; the public bool OnTop is hidden
			// from the designer serializer.
			get
			{
                return m_axis._onTop;
			}
			set
			{
                m_axis._onTop = value;
			}
		}
		
		/// <summary>
		/// Gets or sets whether axis and gridlines appear on top of the chart image
		/// </summary>
        [C1Description("Gets or sets whether axis and gridlines appear on top of the chart image")]		
		[RefreshProperties(RefreshProperties.Repaint)]		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool OnTop
		{
			get
			{
                return m_axis.OnTop;
			}
			set
			{
                m_axis.OnTop = value;
			}
        }

        /// <summary>
        /// Gets or sets the general positioning of the axis.  X may be set to North/South, Y and Y2 may be set to East/West
        /// </summary>
        [C1Description("Gets or sets the general positioning of the axis.  X may be set to North/South, Y and Y2 may be set to East/West")]
        [XmlAttribute]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Editor(typeof(AxisCompassEditor), typeof(UITypeEditor))]
        public CompassEnum Compass
        {
            get
            {
                return m_axis.Compass;
            }
            set
            {
                // Axes created without a ChartAxis accept any compass value as given.
                if (m_nocalc)
                {
                    m_axis.Compass = value;
                }
                else
                {
                    // A North/South value is applied only to a horizontal or circular axis, and
                    // East/West only to a vertical or circular one. For example, North on a
                    // vertical, non-circular Y axis leaves both the alignment and the Compass
                    // unchanged.
                    Boolean isV = m_axis.isVertical;
                    Boolean isC = m_axis._isCircular;
                    CompassEnum n = m_axis.Compass;
                    switch (value)
                    {
                        case CompassEnum.North:
                            // The style's vertical alignment is moved to match the new side before
                            // the Compass itself is written.
                            if (!isV || isC) { m_axis.Style.VerticalAlignment = C1.Util.Styles.AlignVertEnum.Top; n = value; }
                            break;
                        case CompassEnum.South:
                            if (!isV || isC) { m_axis.Style.VerticalAlignment = C1.Util.Styles.AlignVertEnum.Bottom; n = value; }
                            break;
                        case CompassEnum.East:
                            if (isV || isC) { m_axis.Style.HorizontalAlignment = C1.Util.Styles.AlignHorzEnum.Far; n = value; }
                            break;
                        case CompassEnum.West:
                            if (isV || isC) { m_axis.Style.HorizontalAlignment = C1.Util.Styles.AlignHorzEnum.Near; n = value; }
                            break;
                        default:
                            break;
                    }
                    // Write only on a real change, so a rejected or repeated value leaves
                    // ChartAxis.Compass untouched.
                    if (m_axis.Compass != n)
                    {
                        m_axis.Compass = n;
                    }
                }
            }
        }
		
		/// <summary>
		/// Gets or sets the axis visibility
		/// </summary>
        [C1Description("Gets or sets the axis visibility")]
		[XmlAttribute]
		[DefaultValue(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool Visible
		{
			get
			{
                return m_axis.Visible;
			}
			set
			{
                m_axis.Visible = value;
			}
		}
		
		/// <summary>
		/// Gets or sets whether the axis is logarithmic
		/// </summary>
        [C1Description("Gets or sets whether the axis is logarithmic")]
		[XmlAttribute]
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool IsLogarithmic
		{
			get
			{
                return m_axis.IsLogarithmic;
			}
			set
			{
                m_axis.IsLogarithmic = value;
			}
		}

        /// <summary>
        /// Gets or sets the axis origin.
        /// </summary>
        [C1Description("Gets or sets the axis origin.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Double Origin
        {
            // Origin is read from the opposite axis. An X axis's Origin is the value stored on the
            // Y axis, and the reverse.
            get
            {
                return m_axis._oppositeAxis.Origin;
            }
            set
            {
                m_axis._oppositeAxis.Origin = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the axis origin is calculated automatically.
        /// </summary>
        [C1Description("Gets or sets whether the axis origin is calculated automatically.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Boolean AutoOrigin
        {
            // AutoOrigin also goes to the opposite axis, like Origin.
            get
            {
                return m_axis._oppositeAxis.AutoOrigin;
            }
            set
            {
                m_axis._oppositeAxis.AutoOrigin = value;
            }
        }

        /// <summary>
		/// Gets or sets the axis origin.
		/// </summary>
		[XmlAttribute]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(0)]
		internal double _Origin
		{
			// Unlike the public Origin, this reads this axis's own ChartAxis.Origin; it is the
			// form the serializer sees.
			get
			{
                return m_axis.Origin;
			}
			set
			{
                m_axis.Origin = value;
			}
		}
		
		/// <summary>
		/// Determines whether the axis origin should be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public bool ShouldSerialize_Origin()
		{
			// A fixed origin is written only when automatic origin is off; otherwise it is
			// recalculated and not stored.
			return !_AutoOrigin;
		}
		
		/// <summary>
		/// Gets or sets whether the axis origin is calculated automatically.
		/// </summary>
		[XmlAttribute]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(true)]
		internal Boolean _AutoOrigin
		{
			get
			{
                return m_axis.AutoOrigin;
			}
			set
			{
                m_axis.AutoOrigin = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the base of the logarithmic scale used.  Less than or equal to 1 specifies natural logs.
		/// </summary>
        [C1Description("Gets or sets the base of the logarithmic scale used.  Less than or equal to 1 specifies natural logs.")]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(10.0)]
		public double LogarithmicBase
		{
			get
			{
                return m_axis.LogBase;
			}
			set
			{
                m_axis.LogBase = value;
			}
		}
		
#endregion
#region Ported from old OpenChart
		
		/// <summary>
		/// Returns title rectangle information
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
        public Rectangle GetTitleRectangle()
		{
			// Built from the ChartAxis's stored location and size, not from GetAxisRect.
			return new Rectangle(_axis.m_location,_axis.m_size);
        }

        /// <summary>
        /// Sets the Minimum and Maximum range for this Axis
        /// </summary>
        /// <param name="newMin">New minimum value</param>
        /// <param name="newMax">New maximum value</param>
        public void SetMinMax(Object newMin,Object newMax)
		{
			m_axis.SetMinMax(newMin,newMax);
        }

        /// <summary>
        /// Gets the minimum value of this axis
        /// </summary>
        /// <returns>minimum value as an object</returns>
        public Object GetMin()
		{
            return m_axis.GetMin();
        }

        /// <summary>
        /// Gets the minimum value of this axis
        /// </summary>
        /// <param name="t">Type of the desired return value (i.e. Double is temporal, System.String is for categories, Null is for numeric)</param>
        /// <returns>minimum value as an object</returns>
        public Object GetMin(Type t)
        {
            return m_axis.GetMin(t);
        }

        /// <summary>
        /// Gets the maxmimum value of this axis.
        /// </summary>
        /// <returns>maximum value as an object</returns>
        public Object GetMax()
        {
            return m_axis.GetMax();
        }

        /// <summary>
        /// Gets the maximum value of this axis
        /// </summary>
        /// <param name="t">Type of the desired return value (i.e. Double is temporal, System.String is for categories, Null is for numeric)</param>
        /// <returns>maximum value as an object</returns>
        public Object GetMax(Type t)
        {
            return m_axis.GetMax(t);
        }


        /// <summary>
        /// Gets the current axis orientation
        /// </summary>
        /// <param name="isCartesian">indicates whether this axis is Cartesian</param>
        /// <param name="isVertical">indicates whether this axis is vertically positioned</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public void getAxisCompassEditorInfo(ref Boolean isCartesian,ref Boolean isVertical)
        {
            // Both outputs are overwritten; their incoming values are ignored.
            isCartesian = m_axis._isCartesian;
            isVertical = m_axis.isVertical;
        }
#endregion
#region Scroll Bar
        /// <summary>
        /// Gets the axis scroll bar.
        /// </summary>
        [C1Description("Gets the axis scroll bar.")]
        public AxisScrollBar ScrollBar
        {
            get
            {
                return m_axis.ScrollBar;
            }
        }
        /// <summary>
        /// Settable twin of ScrollBar, so the designer serializer can write and restore the scroll
        /// bar.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        internal AxisScrollBar SB
        {
            get
            {
                return m_axis.ScrollBar;
            }
            set
            {
                m_axis.ScrollBar = value;
            }
        }
        /// <summary>
        /// Determines whether this instance should be serialized for DS.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public bool ShouldSerializeSB()
        {
            // Written only when a scroll bar exists and differs from its defaults.
            return (SB != null) && !SB.IsDefault();
        }
        #endregion
        #region tooltip text
        [DefaultValue("")]
        public string TooltipText
        {
            get
            {
                return m_axis.TooltipText;
            }
            set
            {
                m_axis.TooltipText = value;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
		public string[] GetHiddenProperties()
		{
			// Without a web chart no properties are hidden; in web mode TooltipText is hidden from
			// the designer.
			if (m_axis._chart.m_webChart == null)
			{
				return null;
			}
			else {
				return new string[] {"TooltipText"};
			}
		}

        #endregion
    }
}
