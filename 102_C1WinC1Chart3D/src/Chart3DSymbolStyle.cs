using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Xml.Serialization;
using C1.Win.C1Chart3D.MD;
using Chart3DSerializer;
using C1.Util.Localization;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart3D
{
	#region Chart3DSymbolStyle

	/// <summary>
	/// Represents an object allowing to customize a data point symbol.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DSymbolStyle : Notifier
	{
		#region Fields
		private SymbolShapeEnum m_shape;
		internal bool m_shapeModified;
		private int m_size = 5;
		private Color m_color = Color.Empty;
		private Color m_color2 = Color.Empty;
		/// <summary>
		/// Outline width; defaults to 1 to match the DefaultValue attribute on OutlineWidth.
		/// </summary>
		private int m_size2 = 1;
		#endregion Fields

		#region Constructors
		internal Chart3DSymbolStyle() { }
		internal Chart3DSymbolStyle(int size, Color color, SymbolShapeEnum shape)
		{
			m_size = size;
			m_color = color;
			m_shape = shape;
		}
		#endregion Constructors

		#region Properties
		/// <summary>
		/// Gets or sets the size of a data point symbol.
		/// </summary>
		[C1Description("Gets or sets the size of a data point symbol")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public int Size
		{
			get
			{
				return m_size;
			}
			set
			{
				m_size = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the color of a data point symbol.
		/// </summary>
		[C1Description("Gets or sets the color of a data point symbol")]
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
		/// Gets or sets the shape of a data point symbol.
		/// </summary>
		[C1Description("Gets or sets the shape of a data point symbol")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public SymbolShapeEnum Shape
		{
			get
			{
				return m_shape;
			}
			set
			{
				// Records that the shape was assigned even when the value is unchanged, so the
				// flag means "set explicitly", not "differs from default".
				m_shapeModified = true;
				// Only a real change of shape raises a notification; the other setters here notify
				// on every assignment.
				if (m_shape != value)
				{
					m_shape = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Returns a String that represents the current Object.
		/// </summary>
		/// <returns>A String that represents the current Object.</returns>
		public override string ToString()
		{
			// Example: "Box, Color [Red], 5 pixel(s)"; the size is always reported in pixels.
			return m_shape.ToString() + ", " + m_color.ToString() + ", " + m_size.ToString() + " pixel(s)";
		}

		/// <summary>
		/// Gets or sets the outline color of the data point symbol.
		/// </summary>
		[C1Description("Gets or sets the outline color of the data point symbol")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public Color OutlineColor
		{
			get
			{
				return m_color2;
			}
			set
			{
				m_color2 = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the outline width of the data point symbol.
		/// </summary>
		[C1Description("Gets or sets the outline width of the data point symbol")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(1)]
		[XmlAttribute]
		public int OutlineWidth
		{
			get
			{
				return m_size2;
			}
			set
			{
				// Negative outline widths are clamped to zero rather than rejected.
				if (value < 0)
				{
					value = 0;
				}
				m_size2 = value;
				NotifyChanges();
			}
		}
		#endregion Properties
	}
	#endregion
}
