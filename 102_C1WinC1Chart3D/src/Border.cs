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
	/// Encapsulates border data for a chart style.
	/// </summary>
	[TypeConverter(typeof(C1.Win.C1ChartBase.c1ChartTypeConverter))]
	public class Border
	{
		/// <summary>
		/// The wrapped style is shared, not copied: Style._style reassigns this field so the border
		/// keeps following the owning style.
		/// </summary>
		internal C1.Win.C1ChartBase.baseChartStyle m_style;
		private Rounding m_rounding;
		internal Border( C1.Win.C1ChartBase.baseChartStyle style )
		{
			m_style = style;
			// Rounding captures the style passed here and is not updated when m_style is later
			// reassigned through Style._style.
			m_rounding = new Rounding(m_style);
		}

		#region Properties

		/// <summary>
		/// Gets or sets the type of border to use.
		/// </summary>
		[C1Description("Gets or sets the border style")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue( BorderStyleEnum.None )]
		public  BorderStyleEnum BorderStyle
		{
			get
			{
				// Both enums are cast by numeric value, so their members must keep matching values
				// in the same order.
				return (BorderStyleEnum)m_style.Border.BorderStyle;
			}
			set
			{
				m_style.Border.BorderStyle = (C1.Win.C1ChartBase.BorderStyleEnum)value;
			}
		}

		/// <summary>
		/// Gets or sets the color of the border.
		/// </summary>
		[C1Description("Gets or sets the border color")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public  System.Drawing.Color Color
		{
			get
			{
				return m_style.Border.Color;
			}
			set
			{
				m_style.Border.Color = value;
			}
		}

		/// <summary>
		/// Indicates whether this property needs to be serialized.
		/// </summary>
		/// <returns>true if Color property needs to be serialized; otherwise, false.</returns>
		public bool ShouldSerializeColor()
		{
			// Transparent is treated as the default, so only a non-transparent colour is written
			// by the designer.
			return !Color.Equals( Color.Transparent );
		}

		/// <summary>
		/// Gets or sets the border thickness in pixels.
		/// </summary>
		[C1Description("Gets or sets the border thickness")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(1)]
		public  int Thickness
		{
			get
			{
				return m_style.Border.Thickness;
			}
			set
			{
				m_style.Border.Thickness = value;
			}
		}
		/// <summary>
		/// Gets the Rounding object containing the border rounding information.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Gets the border rounding.")]
		public C1.Win.C1Chart3D.Rounding Rounding
		{
			get
			{
				return m_rounding;
			}
		}
		/// <summary>
		/// Maximum allowed radius of rounding.
		/// </summary>
		internal int _roundingMax
		{
			get
			{
				// Passes straight through to the base border; no limit is applied in this wrapper.
				return m_style.Border._roundingMax;
			}
			set
			{
				m_style.Border._roundingMax = value;
			}
		}
		/// <summary>
		/// Maximum allowed thickness.
		/// </summary>
		internal int _thicknessMax
		{
			get
			{
				return m_style.Border._thicknessMax;
			}
			set
			{
				m_style.Border._thicknessMax = value;
			}
		}
		#endregion
	}
}
