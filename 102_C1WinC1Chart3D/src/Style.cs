using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Util.Licensing;
using C1.Util.Localization;
using C1.Win.C1ChartBase;
using C1.Win.C1Chart3D;
using C1.Util.Styles;

namespace C1.Win.C1Chart3D
{
	/// <summary>
	/// Encapsulates style data for a chart.
	/// </summary>
	[TypeConverter(typeof(C1.Win.C1ChartBase.c1ChartTypeConverter))]
	public class Style
	{
		/// <summary>
		/// All properties forward to this base style, so changes made here are seen by every other
		/// wrapper of the same style.
		/// </summary>
		private C1.Win.C1ChartBase.baseChartStyle m_style;
		private Border m_border;

		#region Object Lifetime

		internal Style( C1.Win.C1ChartBase.baseChartStyle style )
		{
			m_style = style;
			m_border = new Border(m_style);
		}
		internal C1.Win.C1ChartBase.baseChartStyle _style
		{
			get
			{
				return m_style;
			}
			set
			{
				m_style = value;
				// The border must follow the replacement style, otherwise its properties would
				// keep editing the old one.
				m_border.m_style = m_style;
			}
		}
		internal static C1.Win.C1Chart3D.Style newStyleFromBaseStyle(C1.Win.C1ChartBase.baseChartStyle style)
		{
			// Returns null for a null base style, so callers must handle a missing style.
			return (style != null) ? new Style(style) : null;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the Color of the text background.
		/// </summary>
		[C1Description("Gets or sets the backcolor")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public System.Drawing.Color BackColor
		{
			get
			{
				return m_style.BackColor;
			}
			set
			{
				m_style.BackColor = value;
			}
		}
		/// <summary>
		/// Indicates whether this property needs to be serialized.
		/// </summary>
		/// <returns>true if BackColor property needs to be serialized; otherwise, false.</returns>
		public bool ShouldSerializeBackColor()
		{
			// Serialization follows whether the base style holds its own value rather than
			// comparing with a constant, so inherited values are not written.
			return m_style._BackColorSpecialized();
		}
		/// <summary>
		/// Resets BackColor to its default value.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetBackColor()
		{
			m_style._BackColorReset();
		}

		/// <summary>
		/// Gets or sets the Color for text when drawing.
		/// </summary>
		[C1Description("Gets or sets the forecolor")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public System.Drawing.Color ForeColor
		{
			get
			{
				return m_style.ForeColor;
			}
			set
			{
				m_style.ForeColor = value;
			}
		}
		/// <summary>
		/// Indicates whether this property needs to be serialized.
		/// </summary>
		/// <returns>true if ForeColor property needs to be serialized; otherwise, false.</returns>
		public bool ShouldSerializeForeColor()
		{
			return m_style._ForeColorSpecialized();
		}
		/// <summary>
		/// Resets ForeColor to its default value.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetForeColor()
		{
			m_style._ForeColorReset();
		}

		/// <summary>
		/// Gets or sets the Font when drawing text.
		/// </summary>
		[C1Description("Gets or sets the font object")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public System.Drawing.Font Font
		{
			get
			{
				return m_style.Font;
			}
			set
			{
				m_style.Font = value;
			}
		}
		/// <summary>
		/// Indicates whether this property needs to be serialized.
		/// </summary>
		/// <returns>true if Font property needs to be serialized; otherwise, false.</returns>
		public bool ShouldSerializeFont()
		{
			return m_style._FontSpecialized();
		}
		/// <summary>
		/// Resets Font to its default value.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetFont()
		{
			m_style._FontReset();
		}

		/// <summary>
		/// Gets or sets whether the item background is opaque.
		/// </summary>
		[C1Description("Gets or sets the whether the background is opaque")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(true)]
		public bool Opaque
		{
			get
			{
				return m_style.Opaque;
			}
			set
			{
				m_style.Opaque = value;
			}
		}

		/// <summary>
		/// Gets or sets the text placement within a box in the horizontal (i.e left, right, center)
		/// </summary>
		[C1Description("Gets or sets the text horizontal alignment")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(AlignHorzEnum.Center)]
		public C1.Win.C1Chart3D.AlignHorzEnum HorizontalAlignment
		{
			get
			{
				// Alignment, rotation, gradient and hatch values are cast between enum types by
				// number, so both enums must stay in step.
				return (AlignHorzEnum)m_style.HorizontalAlignment;
			}
			set
			{
				m_style.HorizontalAlignment = (C1.Util.Styles.AlignHorzEnum)value;
			}
		}
		/// <summary>
		/// Gets or sets the text placement within a box in the vertical (i.e. top, bottom, center)
		/// </summary>
		[C1Description("Gets or sets the text vertical alignment")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(AlignVertEnum.Center)]
		public C1.Win.C1Chart3D.AlignVertEnum VerticalAlignment
		{
			get
			{
				return (AlignVertEnum)m_style.VerticalAlignment;
			}
			set
			{
				m_style.VerticalAlignment = (C1.Util.Styles.AlignVertEnum)value;
			}
		}

		/// <summary>
		/// Gets or sets text placement within an image in the horizontal and vertical directions.
		/// </summary>
		[C1Description("Gets or sets the image alignment")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(AlignImageEnum.Center)]
		public C1.Win.C1Chart3D.AlignImageEnum ImageAlignment
		{
			get
			{
				return (AlignImageEnum)m_style.ImageAlignment;
			}
			set
			{
				m_style.ImageAlignment = (C1.Util.Styles.AlignImageEnum)value;
			}
		}
		/// <summary>
		/// Gets or sets the rotational orientation for the text.
		/// </summary>
		[C1Description("Gets or sets the text rotational orientation")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(RotationEnum.Rotate0)]
		public C1.Win.C1Chart3D.RotationEnum Rotation
		{
			get
			{
				return (RotationEnum)m_style.Rotation;
			}
			set
			{
				m_style.Rotation = (C1.Util.Styles.RotationEnum)value;
			}
		}
		/// <summary>
		/// Gets the border object.  The border encapsulates border features of a style
		/// such as BorderStyle, Color, and Thickness.
		/// </summary>
		[C1Description("Gets the border object")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Border Border
		{
			get
			{
				return m_border;
			}
		}
		/// <summary>
		/// Resets Border to it default value.
		/// </summary>
		public void ResetBorder()
		{
			// These three values match the defaults used by Border: None, Transparent (see
			// ShouldSerializeColor) and a thickness of 1.
			Border.BorderStyle = BorderStyleEnum.None;
			Border.Color = Color.Transparent;
			Border.Thickness = 1;
		}

		/// <summary>
		/// Gets or sets the second Color in the background gradient.  The first Color is BackColor.
		/// </summary>
		[C1Description("Gets or sets the second backcolor.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public System.Drawing.Color BackColor2
		{
			get
			{
				return m_style.BackColor2;
			}
			set
			{
				m_style.BackColor2 = value;
			}
		}
		/// <summary>
		/// Indicates whether this property needs to be serialized.
		/// </summary>
		/// <returns>true if BackColor2 property needs to be serialized; otherwise, false.</returns>
		public bool ShouldSerializeBackColor2()
		{
			// Empty means no second gradient colour, and ResetBackColor2 restores Empty.
			return !BackColor2.IsEmpty;
		}
		/// <summary>
		/// Resets BackColor2 to its default value.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetBackColor2()
		{
			m_style.BackColor2 = Color.Empty;
		}

		/// <summary>
		/// Gets or sets a GradientStyleEnum value that specifies the type of gradient
		/// used for the background.  Change the values of BackColor and BackColor2
		/// to adjust the gradient colors used.
		/// </summary>
		[C1Description("Gets or sets the type of gradient background filling.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(GradientStyleEnum.None)]
		[Editor(typeof(C1.Win.C1Chart3D.GradientStyleEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public C1.Win.C1Chart3D.GradientStyleEnum GradientStyle
		{
			get
			{
				return (GradientStyleEnum)m_style.GradientStyle;
			}
			set
			{
				m_style.GradientStyle = (C1.Util.Styles.GradientStyleEnum)value;
			}
		}
		/// <summary>
		/// Resets GradientStyle to its default value.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetGradientStyle()
		{
			// Matches the DefaultValue attribute, so a reset value is not serialized.
			m_style.GradientStyle = C1.Util.Styles.GradientStyleEnum.None;
		}

		/// <summary>
		/// Gets or sets a HatchStyleEnum value that specifies the type of hatch
		/// used for the background.
		/// </summary>
		[C1Description("Gets or sets the type of hatch background filling.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(HatchStyleEnum.None)]
		[Editor(typeof(C1.Win.C1Chart3D.HatchStyleEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public C1.Win.C1Chart3D.HatchStyleEnum HatchStyle
		{
			get
			{
				return (HatchStyleEnum)m_style.HatchStyle;
			}
			set
			{
				m_style.HatchStyle = (C1.Util.Styles.HatchStyleEnum)value;
			}
		}

		/// <summary>
		/// Gets or sets whether the text is automatically wrapped when it reaches the end of a bounding rectangle.
		/// </summary>
		[C1Description("Gets or sets whether text automatically wraps")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool Autowrap
		{
			get
			{
				return m_style.Autowrap;
			}
			set
			{
				m_style.Autowrap = value;
			}
		}
		/// <summary>
		/// Indicates whether this property needs to be serialized.
		/// </summary>
		/// <returns>true if Autowrap property needs to be serialized; otherwise, false.</returns>
		public bool ShouldSerializeAutowrap()
		{
			return m_style._AutowrapSpecialized();
		}
		/// <summary>
		/// Resets Autowrap to its default value.
		/// </summary>
		public void ResetAutowrap()
		{
			m_style._AutowrapReset();
		}

		/// <summary>
		/// Gets or sets whether the text is rendered vertically.  VerticalText allows some double
		/// byte characters to be rendered from top to bottom instead of left to right.  For single
		/// byte characters VerticalText appears as rotated text, 90 degrees in the clockwise direction.
		/// </summary>
		[C1Description("Gets or sets whether text is displayed vertically.  VerticalText allows some double byte characters to be rendered from top to bottom instead of left to right. For single byte characters VerticalText appears as rotated text, 90 degrees in the clockwise direction.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool VerticalText
		{
			get
			{
				return m_style.VerticalText;
			}
			set
			{
				m_style.VerticalText = value;
			}
		}
		/// <summary>
		/// Indicates whether this property needs to be serialized.
		/// </summary>
		/// <returns>true if VerticalText property needs to be serialized; otherwise, false.</returns>
		public bool ShouldSerializeVerticalText()
		{
			return m_style._VerticalTextSpecialized();
		}
		/// <summary>
		/// Resets VerticalText to its default value.
		/// </summary>
		public void ResetVerticalText()
		{
			m_style._VerticalTextReset();
		}
		#endregion
	}
}
