using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using C1.Win.C1Chart3D.MD;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using C1.Util.Localization;

namespace C1.Win.C1Chart3D
{
	#region Chart3DLineStyle

	/// <summary>
	/// Represents an object allowing to customize a plotted line appearance.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DLineStyle : Notifier
	{
		#region Fields
		private float m_thickness;
		private LinePatternEnum m_pattern;
		private Color m_color = Color.Black;
		#endregion Fields

		#region Constructors
		internal Chart3DLineStyle() { }
		internal Chart3DLineStyle(float thickness, Color color, LinePatternEnum pattern)
		{
			m_thickness = thickness;
			m_color = color;
			m_pattern = pattern;
		}
		#endregion Constructors

		#region Properties
		/// <summary>
		/// Gets or sets the thickness of a plotted line.
		/// </summary>
		[C1Description("Gets or sets the thickness of a plotted line")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public float Thickness
		{
			get
			{
				return m_thickness;
			}
			set
			{
				// Values outside 0..1000 are silently ignored and leave the old thickness in
				// place, with no exception and no notification.
				if (m_thickness != value && value >= 0 && value <= 1000)
				{
					m_thickness = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets the color of a plotted line.
		/// </summary>
		[C1Description("Gets or sets the color of a plotted line")]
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

		/// <summary>
		/// Gets or sets the pattern of a plotted line.
		/// </summary>
		[C1Description("Gets or sets the pattern of a plotted line")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public LinePatternEnum Pattern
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

		/// <summary>
		/// Returns a String that represents the current Object.
		/// </summary>
		/// <returns>A String that represents the current Object.</returns>
		public override string ToString()
		{
			return m_color.ToString() + ", " + m_thickness.ToString(System.Globalization.CultureInfo.CurrentCulture) + " pixel(s), " + m_pattern.ToString();
		}
		#endregion Properties

		#region internal functions

		///// <summary>
		///// Creates a Pen with specified line settings.
		///// </summary>
		internal Pen createPen()
		{
			// The pattern is assigned straight to DashStyle, so LinePatternEnum values must line
			// up with System.Drawing.Drawing2D.DashStyle.
			return new Pen(m_color, m_thickness) { DashStyle = (DashStyle)m_pattern };
		}

		///// <summary>
		///// Gets a value indicating if the LineStyle object has default settings.
		///// </summary>
		internal bool isDefault
		{
			get
			{
				// If thickness is equal to 0, just ignore other parameters of LineStyle.
				// In this case, the component uses the default line width of 1.0 units.
				if (m_thickness == 0)
				{
					// A zero thickness means "use the default width", so a style counts as default
					// only when color and pattern are default too.
					return Color.Equals(Color.Black) && m_pattern == LinePatternEnum.Solid;
				}

				// Any explicit nonzero thickness makes the style non-default, even 1.0, which
				// draws the same as the default width.
				return false;
			}
		}

		/// <summary>
		/// Resets the LineStyle object to default settings.
		/// </summary>
		internal void setDefault()
		{
			// Bypasses the property setters, so no change notification is raised here.
			m_thickness = 0; // Use default line width of 1.0 units
			m_color = Color.Black;
			m_pattern = LinePatternEnum.Solid;
		}

		#endregion internal functions

	}
	#endregion
}
