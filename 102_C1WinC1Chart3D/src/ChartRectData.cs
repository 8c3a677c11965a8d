/*
 * Holds XML-serializable copies of chart rectangle settings for a base rectangle, a legend and the
 * chart area, so these settings can be written and read as attributes. Each class copies values in
 * from a live rectangle with fromRect and writes them back with toRect. Both methods must handle
 * the same set of fields, or a save followed by a load would lose settings. The DefaultValue
 * attributes let XmlSerializer leave out properties that still hold their defaults.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using C1.Win.C1ChartBase;
using C1.Util.Styles;
using C1.Util.Styles.Borders;

namespace C1.Win.C1Chart3D
{
	/// <summary>
	/// Base copy of a rectangle's text, visibility, compass position and default location and size;
	/// m_location and m_size are never copied by fromRect or toRect.
	/// </summary>
	internal class ChartRectData
	{
		protected string					m_text = "";
		internal bool							m_visible = false;
		protected CompassEnum				m_compass;
		protected Point							m_location = new Point(-1,-1); // Not exported, not styled.
		/// <summary>
		/// -1,-1 marks an unset default location; it matches the DefaultValue on LocationDefault
		/// and the check in AreaData.IsDefault.
		/// </summary>
		protected Point							m_locationDefault = new Point(-1,-1);
		protected Size							m_size = new Size(-1,-1);	// Not exported, not styled.
		protected Size							m_sizeDefault = new Size(-1,-1);


		/// <summary>
		/// Copies the serialized fields from a live rectangle; toRect below must write back exactly
		/// the same set.
		/// </summary>
		public void fromRect(baseChartRect baseRect)
		{
			m_text = baseRect.Text;
			m_visible = baseRect.Visible;
			m_compass = baseRect.Compass;
			m_locationDefault = baseRect.LocationDefault;
			m_sizeDefault = baseRect.SizeDefault;
		}
		public void toRect(baseChartRect baseRect)
		{
			baseRect.Text = m_text;
			baseRect.Visible = m_visible;
			baseRect.Compass = m_compass;
			baseRect.LocationDefault = m_locationDefault;
			baseRect.SizeDefault = m_sizeDefault;
		}
		[XmlAttribute, DefaultValue("")]
		public String Text
		{
			get
			{
				return m_text;
			}
			set
			{
				m_text = value;
			}
		}
		[XmlAttribute, DefaultValue(false)]
		public bool Visible
		{
			get
			{
				return m_visible;
			}
			set
			{
				m_visible = value;
			}
		}
		[XmlAttribute]
		public CompassEnum Compass
		{
			get
			{
				return m_compass;
			}
			set
			{
				m_compass = value;
			}
		}
		[XmlAttribute, DefaultValue(typeof(Point),"-1,-1")]
		public System.Drawing.Point LocationDefault
		{
			get
			{
				return m_locationDefault;
			}
			set
			{
				m_locationDefault = value;
			}
		}
		[XmlAttribute, DefaultValue(typeof(Size),"-1,-1")]
		public System.Drawing.Size SizeDefault
		{
			get
			{
				return m_sizeDefault;
			}
			set
			{
				m_sizeDefault = value;
			}
		}
	}
	/// <summary>
	/// Adds the legend-only settings (type, orientation, format string and separator) on top of the
	/// base rectangle fields.
	/// </summary>
	internal class LegendData : ChartRectData
	{
		private LegendTypeEnum				m_type = LegendTypeEnum.Continuous;
		private	LegendOrientationEnum		m_ori;
		private String						m_formatString = string.Empty;
		private	LegendSeparatorEnum			m_sep;

        /// <summary>
        /// Copies the shared fields through the base overload first, then the legend-only fields.
        /// </summary>
        public void fromRect(Chart3DLegend legend)
		{
			base.fromRect(legend);
			m_type = legend.Type;
			m_ori = legend.Orientation;
			m_visible = legend.Visible;
			m_formatString = legend.FormatString;
			m_sep = legend.Separator;
		}
        public void toRect(Chart3DLegend legend)
		{
			base.toRect(legend);
			legend.Type = m_type;
			legend.Orientation = m_ori;
			legend.Visible = m_visible;
			legend.FormatString = m_formatString;
			legend.Separator = m_sep;
		}
		[XmlAttribute, DefaultValue(LegendTypeEnum.Continuous)]
		public LegendTypeEnum Type
		{
			get
			{
				return m_type;
			}
			set
			{
				m_type = value;
			}
		}
		[XmlAttribute, DefaultValue(LegendOrientationEnum.Auto)]
		public LegendOrientationEnum Orientation
		{
			get
			{
				return m_ori;
			}
			set
			{
				m_ori = value;
			}
		}
		[XmlAttribute, DefaultValue("")]
		public String FormatString
		{
			get
			{
				return m_formatString;
			}
			set
			{
				m_formatString = value;
			}
		}
		[XmlAttribute, DefaultValue(LegendSeparatorEnum.Ellipsis)]
		public LegendSeparatorEnum Separator
		{
			get
			{
				return m_sep;
			}
			set
			{
				m_sep = value;
			}
		}
	}
	/// <summary>
	/// Area copy whose visibility defaults to true, unlike the base class; Compass is hidden from
	/// designer serialization and is not copied by this class's fromRect or toRect.
	/// </summary>
	internal class AreaData : ChartRectData
	{
		/// <summary>
		/// Sets visibility at construction so a new instance agrees with DefaultValue(true) on
		/// Visible and passes IsDefault.
		/// </summary>
		public AreaData()
		{
			m_visible = true;
		}
		[XmlAttribute, DefaultValue(true)]
		public bool Visible
		{
			get
			{
				return m_visible;
			}
			set
			{
				m_visible = value;
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CompassEnum Compass
		{
			get
			{
				return m_compass;
			}
			set
			{
				m_compass = value;
			}
		}
		/// <summary>
		/// Copies only text, visibility and the default location and size; compass is left
		/// untouched in both directions.
		/// </summary>
		public void fromRect(Chart3DArea baseRect)
		{
			m_text = baseRect.Text;
			m_visible = baseRect.Visible;
			m_locationDefault = baseRect.LocationDefault;
			m_sizeDefault = baseRect.SizeDefault;
		}
		public void toRect(Chart3DArea baseRect)
		{
			baseRect.Text = m_text;
			baseRect.Visible = m_visible;
			baseRect.LocationDefault = m_locationDefault;
			baseRect.SizeDefault = m_sizeDefault;
		}
		/// <summary>
		/// Check if the AreaData is the default
		/// </summary>
		/// <returns></returns>
		internal bool IsDefault()
		{
			// True only when every copied field is at its initial value: visible, empty text, and
			// -1 in all four location and size parts. For example, a size default of 100,-1 makes
			// it false. Compass is not checked.
			return (m_visible 
				&& m_text.Length == 0
				&& m_locationDefault.X == -1 && m_locationDefault.Y == -1
				&& m_sizeDefault.Width == -1 && m_sizeDefault.Height == -1);
		}
	}
}
