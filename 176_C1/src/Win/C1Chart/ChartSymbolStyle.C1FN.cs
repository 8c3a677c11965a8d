/*
 * Holds the look of a chart data point symbol (shape, fill and outline colors, size and outline
 * width) and reports each property change to an optional notify sink. Each public setter stores
 * its value and then calls NotifyChanges, which forwards to the sink given to the constructor or
 * to setNotifyChanges. Clone copies the modified flags but no sink, while Copy keeps the target's
 * own flags and sink.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Security.Permissions;
using System.Drawing.Text;
using C1.Util;
using C1.Util.Licensing;
using C1.Util.Localization;
using C1.Win.C1ChartBase;
using System.Xml.Serialization;
using System.ComponentModel.Design.Serialization;

namespace C1.Win.C1Chart
{
	[TypeConverter(typeof(c1ChartTypeConverter))]
	public class ChartSymbolStyle : ICloneable
	{
		internal SymbolShapeEnum m_shape;
        #region ICloneable Members

        object ICloneable.Clone()
        {
            // The clone's m_notify stays null, so its changes are not reported until a sink is
            // set.
            return new ChartSymbolStyle(){m_color = m_color, m_color2 = m_color2, m_defColor = m_defColor, m_defColor2 = m_defColor2, m_colorModified = m_colorModified,
                m_shape = m_shape, m_shapeModified = m_shapeModified, m_size = m_size, m_size2 = m_size2};
        }

        #endregion

	private int m_size = 5;
	private int m_size2 = 1;
	
	/// <summary>
	/// May be null, in which case NotifyChanges does nothing.
	/// </summary>
	internal iNotifyChanges m_notify;
	internal Color m_color = Color.Empty;
	internal Color m_color2 = Color.Empty;
	/// <summary>
	/// Set together with m_color by the Color setter, so both hold the last assigned color.
	/// </summary>
	internal Color m_defColor = Color.Empty;
	internal Color m_defColor2 = Color.Empty;
	/// <summary>
	/// A single flag shared by the Color and OutlineColor setters.
	/// </summary>
	internal bool m_colorModified;
	internal bool m_shapeModified;

	public ChartSymbolStyle()
	{
	}

	internal ChartSymbolStyle(iNotifyChanges notify)
	{
		m_notify = notify;
	}

	internal void setNotifyChanges(iNotifyChanges notify)
	{
		m_notify = notify;
	}

	internal virtual void NotifyChanges()
	{
		if (m_notify != null)
		{
			m_notify.NotifyChanges();
		}
	}

	internal void Copy(ChartSymbolStyle ss)
	{
		m_color = ss.m_color;
		m_color2 = ss.m_color2;
		m_defColor = ss.m_defColor;
		m_defColor2 = ss.m_defColor2;
		m_shape = ss.m_shape;
		m_size = ss.m_size;
		m_size2 = ss.m_size2;
	}


	[C1Description("Gets or sets the size of the data point symbol")]
    [RefreshPropertiesAttribute(RefreshProperties.Repaint)]
    [DefaultValue(5)]
    [XmlAttribute]
	public int Size
	{
		// have to check allowable range
		// for 32-bit GDI+ integer values.
		get 
		{
			return m_size;
		}
		set
		{
			// Negative values are clamped and stored, but values above 1000 are dropped with no
			// change and no notification. For example, -3 stores 0, while 1500 keeps the current
			// size, 5 by default.
			if (value < 0)
				value = 0;
			else if (value > 1000)
				return;
			m_size = value; 
			this.NotifyChanges();
		}
	}

	[C1Description("Gets or sets the outline width of the data point symbol")]
    [RefreshPropertiesAttribute(RefreshProperties.Repaint)]
    [DefaultValue(1)]
    [XmlAttribute]
    public int OutlineWidth
	{
		// have to check allowable range
		// for 32-bit GDI+ integer values.
		get 
		{
			return m_size2;
		}
		set
		{
			// Uses the same range rule as Size: below 0 becomes 0, above 1000 is ignored.
			if (value < 0)
				value = 0;
			else if (value > 1000)
				return;
			m_size2 = value; 
			this.NotifyChanges();
		}
	}



	[C1Description("Gets or sets the color of the data point symbol")]
    [RefreshPropertiesAttribute(RefreshProperties.Repaint)]
    [XmlAttribute]
	public Color Color 
	{
		get	{return m_color;}
		set
		{
			m_color	= value;
			m_defColor = value; 
			m_colorModified = true;
			NotifyChanges();
		}
	}
	[C1Description("Gets or sets the outline color of the data point symbol")]
    [RefreshPropertiesAttribute(RefreshProperties.Repaint)]
    [XmlAttribute]
    public Color OutlineColor
	{
		get	{return m_color2;}
		set
		{
			m_color2 = value;
			m_defColor2 = value; 
			m_colorModified = true;
			NotifyChanges();
		}
	}

    // this is used by control serialization
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public bool ShouldSerializeOutlineColor()
    {
        // The outline color is serialized only when it is not Color.Empty.
        return !m_color2.IsEmpty;
    }

	[C1Description("Gets or sets the shape of the data point symbol")]
    [RefreshPropertiesAttribute(RefreshProperties.Repaint)]
    [XmlAttribute]
    public SymbolShapeEnum Shape
	{
		get {return m_shape;}
		set
		{
			// There is no range check here, so any SymbolShapeEnum value is stored.
			m_shape = value;
			m_shapeModified = true;
			this.NotifyChanges();
		}
	}

	public override string ToString()
	{
		// Gives the shape, fill color and size, such as the shape name, then the color, then "5
		// pixel".
		return this.m_shape.ToString() + ", " + this.m_color.ToString() + ", " + this.m_size.ToString() + " pixel";
	}
	}
}
