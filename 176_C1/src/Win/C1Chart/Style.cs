using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using C1.Util;
using C1.Util.Localization;
using C1.Util.Styles;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Defines the text related styles in the <see cref="C1Chart"/>
	/// control
	/// </summary>
	[TypeConverter(typeof(C1.Win.C1ChartBase.c1ChartTypeConverter))]
	public class Style
	{
		/// <summary>
		/// Every property of this class reads and writes straight through to this base style, so
		/// two wrappers over the same base style always show the same values.
		/// </summary>
		private C1.Win.C1ChartBase.baseChartStyle m_style;

		/// <summary>
		/// Creates a new instance of Style
		/// </summary>

		internal Style(C1.Win.C1ChartBase.baseChartStyle style)
		{
			m_style = style;

			// The border wrapper is built once over the same base style and never replaced, so
			// Border always returns the same instance for the life of this Style.
			m_border = new C1.Win.C1Chart.Border(m_style);
		}

		internal C1.Win.C1ChartBase.baseChartStyle _style
		{
			get
			{
				return m_style;
			}
		}

		/// <summary>
		/// Returns null for a null base style rather than a wrapper around null, so callers must
		/// check the result before using it.
		/// </summary>
		internal static Style newStyleFromBaseStyle(C1.Win.C1ChartBase.baseChartStyle style)
		{
			if (style == null)
			{
				return null;
			}
			else
			{
				return new C1.Win.C1Chart.Style(style);
			}
		}

		/// <summary>
		/// Gets or sets the background color
		/// </summary>
		[
		C1Description("Gets or sets the backcolor"),
		RefreshProperties(RefreshProperties.Repaint),
		]
		public Color BackColor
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
		/// Design-time use only.
		/// </summary>
		/// <returns>True if the BackColor property has been set.</returns>
		public bool ShouldSerializeBackColor()
		{
			// Serializes only what was set on this style itself, so values taken from a parent
			// style are not written into the designer code.
			return m_style._BackColorSpecialized();
		}

		/// <summary>
		/// Design-time use only.
		/// Restores the BackColor property to its inherited value.
		/// </summary>
		public void ResetBackColor()
		{
			// Clears the local value so the style goes back to its inherited value, which is not
			// necessarily a fixed default.
			m_style._BackColorReset();
		}

		/// <summary>
		/// Gets or sets the foreground color
		/// </summary>
		[
		C1Description("Gets or sets the forecolor"),
		RefreshProperties(RefreshProperties.Repaint),
		]
		public Color ForeColor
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
		/// Design-time use only.
		/// </summary>
		/// <returns>True if the ForeColor property has been set.</returns>
		public bool ShouldSerializeForeColor()
		{
			return m_style._ForeColorSpecialized();
		}

		/// <summary>
		/// Design-time use only.
		/// Restores the ForeColor property to its inherited value.
		/// </summary>
		public void ResetForeColor()
		{
			m_style._ForeColorReset();
		}

		///<summary>
		///Gets or sets the font object
		///</summary>
		[
		C1Description("Gets or sets the font object"),
		RefreshProperties(RefreshProperties.Repaint),
		]
		public Font Font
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
		/// Design-time use only.
		/// </summary>
		/// <returns>True if the Font property has been set.</returns>
		public bool ShouldSerializeFont()
		{
			return m_style._FontSpecialized();
		}

		/// <summary>
		/// Design-time use only.
		/// Restores the Font property to its inherited value.
		/// </summary>
		public void ResetFont()
		{
			m_style._FontReset();
		}

		/// <summary>
		/// Gets or sets whether the component has an opaque appearance
		/// </summary>
		[
		C1Description("Gets or sets the whether the background is opaque"),
		RefreshProperties(RefreshProperties.Repaint),
		]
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
		/// Design-time use only.
		/// </summary>
		/// <returns>True if the Opaque property has been set.</returns>
		public bool ShouldSerializeOpaque()
		{
			return m_style._OpaqueSpecialized();
		}

		/// <summary>
		/// Design-time use only.
		/// Restores the Opaque property to its inherited value.
		/// </summary>
		public void ResetOpaque()
		{
			m_style._OpaqueReset();
		}

		///<summary>
		///Gets or sets the horizontal alignment of text
		///</summary>
		[
		C1Description("Gets or sets the text horizontal alignment"),
		RefreshProperties(RefreshProperties.Repaint),
		]
		public AlignHorzEnum HorizontalAlignment
		{
			get
			{
				// The two enum types are cast by their numeric value, so both must keep the same
				// members in the same order.
				return (AlignHorzEnum)m_style.HorizontalAlignment;
			}
			set
			{
				// The enum is converted by number only; adding a member to one enum and not the
				// other would give a mismatched value with no error.
				m_style.HorizontalAlignment = (C1.Util.Styles.AlignHorzEnum)value;
			}
		}

		/// <summary>
		/// Design-time use only.
		/// </summary>
		/// <returns>True if the HorizontalAlignment property has been set.</returns>
		public bool ShouldSerializeHorizontalAlignment()
		{
			return m_style._HorizontalAlignmentSpecialized();
		}

		/// <summary>
		/// Design-time use only.
		/// Restores the HorizontalAlignment property to its inherited value.
		/// </summary>
		public void ResetHorizontalAlignment()
		{
			m_style._HorizontalAlignmentReset();
		}

		/// <summary>
		/// Gets or sets the vertical alignment of text
		/// </summary>
		[
		C1Description("Gets or sets the text vertical alignment"),
		RefreshProperties(RefreshProperties.Repaint),
		]
		public AlignVertEnum VerticalAlignment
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
		/// Design-time use only.
		/// </summary>
		/// <returns>True if the VerticalAlignment property has been set.</returns>
		public bool ShouldSerializeVerticalAlignment()
		{
			return m_style._VerticalAlignmentSpecialized();
		}

		/// <summary>
		/// Design-time use only.
		/// Restores the VerticalAlignment property to its inherited value.
		/// </summary>
		public void ResetVerticalAlignment()
		{
			m_style._VerticalAlignmentReset();
		}

		/// <summary>
		/// Gets or sets the alignment of the text corresponding to the graphic
		/// </summary>
		[
		C1Description("Gets or sets the image alignment"),
		RefreshProperties(RefreshProperties.Repaint),
		]
		public AlignImageEnum ImageAlignment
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
		/// Design-time use only.
		/// </summary>
		/// <returns>True if the ImageAlignment property has been set.</returns>
		public bool ShouldSerializeImageAlignment()
		{
			return m_style._ImageAlignmentSpecialized();
		}

		/// <summary>
		/// Design-time use only.
		/// Restores the ImageAlignment property to its inherited value.
		/// </summary>
		public void ResetImageAlignment()
		{
			m_style._ImageAlignmentReset();
		}

		/// <summary>
		/// Gets or sets the rotational orientation of text
		/// </summary>
		[
		C1Description("Gets or sets the text rotational orientation"),
		RefreshProperties(RefreshProperties.Repaint),
		]
		public RotationEnum Rotation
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
		/// Design-time use only.
		/// </summary>
		/// <returns>True if the Rotation property has been set.</returns>
		public bool ShouldSerializeRotation()
		{
			return m_style._RotationSpecialized();
		}

		/// <summary>
		/// Design-time use only.
		/// Restores the Rotation property to its inherited value.
		/// </summary>
		public void ResetRotation()
		{
			m_style._RotationReset();
		}

		private Border m_border;

		///<summary>
		/// Gets the border object
		///</summary>
		[
		C1Description("Gets the border object"),
		RefreshProperties(RefreshProperties.Repaint),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		]
		public Border Border
		{
			get
			{
				return m_border;
			}
		}

		/// <summary>
		/// Design-time use only.
		/// </summary>
		/// <returns>True if the Border property has been set.</returns>
		public bool ShouldSerializeBorder()
		{
			// Whether the border counts as set is decided by the base style, while ResetBorder
			// below writes explicit values instead of clearing them.
			return m_style._BorderSpecialized();
		}

		/// <summary>
		/// Design-time use only.
		/// Restores the Border property to its inherited value.
		/// </summary>
		public void ResetBorder()
		{
			// The reset writes the values None, Transparent and thickness 1 through the Border
			// wrapper rather than clearing the local value, so the border stays set locally with
			// those values.
			Border.BorderStyle = C1.Win.C1ChartBase.BorderStyleEnum.None;
			Border.Color = Color.Transparent;
			Border.Thickness = 1;
		}

		///<summary>
		/// Gets or sets the second background color.
		///</summary>
		[
		C1Description("Gets or sets the second backcolor."),
		RefreshProperties(RefreshProperties.Repaint),
		]
		public Color BackColor2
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
		/// Design-time use only.
		/// </summary>
		/// <returns>True if the BackColor2 property has been set.</returns>
		public bool ShouldSerializeBackColor2()
		{
			// Unlike the other properties, this tests the value itself and not whether it was set
			// locally, so an empty color is never serialized, even when it was set on purpose.
			return !BackColor2.IsEmpty;
		}

		/// <summary>
		/// Gets or sets the gradient background filling.
		/// </summary>
		[
		C1Description("Gets or sets the type of gradient background filling."),
		RefreshProperties(RefreshProperties.Repaint),
		Editor(typeof(C1.Win.C1Chart.GradientStyleEditor),typeof(UITypeEditor))
		]
		public GradientStyleEnum GradientStyle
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
		/// Should Serialize fields existing in InheritedStyle class only.
		/// Design-time use only. 
		/// 
		/// </summary>
		/// <returns>True if this Style property has been set.</returns>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public bool ShouldSerializeGradientStyle()
		{
			// Serializes only when the value is not the enum's zero member, so a GradientStyle set
			// to that member is treated as not set.
			return ((int)m_style.GradientStyle != 0);
		}

		/// <summary>
		/// Resets this Style property to its default value.
		/// Should Reset fields existing in InheritedStyle class only.
		/// Design-time use only.
		/// 
		/// </summary>
		[
		Browsable(false), 
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public void ResetGradientStyle()
		{
			// Assigns None directly instead of clearing a local value, so after a reset this
			// property no longer comes from a parent style.
			m_style.GradientStyle = C1.Util.Styles.GradientStyleEnum.None;
		}

		/// <summary>
		/// Gets or sets the hatch background filling.
		/// </summary>
		[
		C1Description("Gets or sets the type of hatch background filling."),
		RefreshProperties(RefreshProperties.Repaint),
		Editor(typeof(C1.Win.C1Chart.HatchStyleEditor),typeof(UITypeEditor))
		]
		public HatchStyleEnum HatchStyle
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
		/// Should Serialize fields existing in InheritedStyle class only.
		/// Design-time use only. 
		/// 
		/// </summary>
		/// <returns>True if this Style property has been set.</returns>
		[
		Browsable(false), 
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public bool ShouldSerializeHatchStyle()
		{
			// Tests against None and not against a local setting, so None is never written even
			// when a parent style has a different hatch.
			return (m_style.HatchStyle != C1.Util.Styles.HatchStyleEnum.None);
		}

		/// <summary>
		/// Resets this Style property to its default value.
		/// Should Reset fields existing in InheritedStyle class only.
		/// Design-time use only.
		/// 
		/// </summary>
		[
		Browsable(false), 
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public void ResetHatchStyle()
		{
			// The reset stores None explicitly, in line with ShouldSerializeHatchStyle, which then
			// reports false.
			m_style.HatchStyle = C1.Util.Styles.HatchStyleEnum.None;
		}

        /// <summary>
        /// Gets or sets whether text automatically wraps.
        /// </summary>
        [
        C1Description("Gets or sets whether text automatically wraps"),
        RefreshProperties(RefreshProperties.Repaint),
        ]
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
		/// Design-time use only.
		/// </summary>
		/// <returns>True if the Autowrap property has been set.</returns>
		public bool ShouldSerializeAutowrap()
		{
			return m_style._AutowrapSpecialized();
		}

		/// <summary>
		/// Design-time use only.
		/// Restores the Autowrap property to its inherited value.
		/// </summary>
		public void ResetAutowrap()
		{
			m_style._AutowrapReset();
		}

        /// <summary>
        /// Gets or sets whether the text is displayed vertically. 
		/// VerticalText allows some double byte characters to be rendered from top to bottom instead of left to right. 
		/// For single byte characters VerticalText appears as rotated text, 90 degrees in the clockwise direction.
        /// </summary>
        [
        C1Description("Gets or sets whether text is displayed vertically.  VerticalText allows some double byte characters to be rendered from top to bottom instead of left to right. For single byte characters VerticalText appears as rotated text, 90 degrees in the clockwise direction."),
        RefreshProperties(RefreshProperties.Repaint),
        ]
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
		/// Design-time use only.
		/// </summary>
		/// <returns>True if the VerticalText property has been set.</returns>
		public bool ShouldSerializeVerticalText()
		{
			return m_style._VerticalTextSpecialized();
		}

		/// <summary>
		/// Design-time use only.
		/// Restores the VerticalText property to its inherited value.
		/// </summary>
		public void ResetVerticalText()
		{
			m_style._VerticalTextReset();
		}
	}
}
