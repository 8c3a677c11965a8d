/*
 * Holds the pen settings of a chart line (pattern, color, thickness, join and miter limit) and
 * turns them into a GDI+ Pen through _createPen. Each public setter that stores a value calls
 * NotifyChanges, which forwards to the owner's iNotifyChanges when one was given through the
 * internal constructor or setNotifyChanges. m_limitedProps keeps LineJoin and MiterLimit out of
 * ToString and makes GetHiddenProperties name them.
 */
namespace C1.Win.C1Chart
{
	using System;
	using C1.Util.Localization;
	using System.ComponentModel;
	using System.Drawing;
	using System.Xml.Serialization;
	using Drawing2D=System.Drawing.Drawing2D;

	/// <summary>
	/// Specifies the settings of the line.
	/// </summary>
	[TypeConverter(typeof(C1.Win.C1ChartBase.HiddenPropsTypeConverter))]
	public class ChartLineStyle : System.ICloneable
	{
		/// <summary>
		/// Copies the settings and the color flag into a fresh instance; m_notify and
		/// m_defaultPattern are not copied, so the clone raises no notifications until
		/// setNotifyChanges is called on it.
		/// </summary>
		object System.ICloneable.Clone()
		{
			ChartLineStyle cs = new ChartLineStyle();
			cs.m_color = this.m_color;
			cs.m_defColor = this.m_defColor;
			cs.m_colorModified = this.m_colorModified;
			cs.m_pattern = this.m_pattern;
			cs.m_thickness = this.m_thickness;
			cs.m_miterLimit = this.m_miterLimit;
			cs.m_lineJoin = this.m_lineJoin;
			cs.m_limitedProps = this.m_limitedProps;
			return cs;
		}

		internal LinePatternEnum m_pattern;
		internal int m_thickness = 1;
		internal Color m_color = Color.Empty; 
		internal Color m_defColor = Color.Empty;

		/// <summary>
		/// Gets or sets the thickness of the line
		/// </summary>
		[XmlAttribute]
		[DefaultValue(1)]
		[C1Description("Gets or sets the thickness of the line")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Thickness
		{
			get{return m_thickness;}
			set{
				// Out-of-range values are ignored without a notification: setting 1001 or -1
				// leaves the old thickness in place.
				if (value<0 || value>1000)	
					return;
				m_thickness=value;
				NotifyChanges();
			}
		}
		
		/// <summary>
		/// Gets or sets the color of the line
		/// </summary>
		[XmlAttribute]
		[C1Description("Gets or sets the color of the line")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public virtual Color Color
		{
			get{return m_color;}			
			set{
				// Setting the color also replaces the default color and sets m_colorModified, so
				// both fields record the explicit choice.
				m_color=value;
				m_defColor = value;
				m_colorModified = true;
				NotifyChanges();
			}
		}
		
		/// <summary>
		/// Gets or sets the pattern of the line
		/// </summary>
		[XmlAttribute]
		[C1Description("Gets or sets the pattern of the line")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public virtual LinePatternEnum Pattern
		{
			get{return m_pattern;}			
			set{
				m_pattern=value;
				NotifyChanges();
			}
		}

		internal LinePatternEnum m_defaultPattern;

		internal Drawing2D.LineJoin m_lineJoin;

		/// <summary>
		/// Gets or sets the joining style of the drawn line segments
		/// </summary>
		[XmlAttribute]
		[DefaultValue(Drawing2D.LineJoin.Miter)]
		[C1Description("Gets or sets the joining style of the drawn line segments")]
		public virtual Drawing2D.LineJoin LineJoin
		{
			get{return m_lineJoin;}			
			set
			{
				m_lineJoin = value;
				NotifyChanges();
			}
		}

		internal float m_miterLimit = 10f;
		/// <summary>
		/// Gets or sets the miter limit of the joints of the drawn line
		/// </summary>
		[XmlAttribute]
		[DefaultValue(10f)]
		[C1Description("Gets or sets the miter limit of the joints of the drawn line")]
		public virtual float MiterLimit
		{
			get{return m_miterLimit;}
			set
			{
				m_miterLimit = value;
				NotifyChanges();
			}
		}
		internal iNotifyChanges m_notify;

		internal bool m_colorModified;

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializePattern()
		{
			// True only when the pattern differs from m_defaultPattern, so designer serialization
			// writes Pattern just for non-default values.
			return !(m_pattern==m_defaultPattern);
		}

		public ChartLineStyle()
		{}

		internal ChartLineStyle(iNotifyChanges notify)
		{
			m_notify = notify;
		}
		internal void setNotifyChanges(iNotifyChanges notify)
		{
			m_notify = notify;
		}
		internal virtual void NotifyChanges()
		{
			if(m_notify != null)
				m_notify.NotifyChanges();
		}

		/// <summary>
		/// Copies the settings from ls without calling NotifyChanges; unlike Clone it leaves this
		/// instance's m_colorModified and m_notify as they were.
		/// </summary>
		internal void Copy(ChartLineStyle ls)
		{
			m_color = ls.m_color;
			m_defColor = ls.m_defColor;
			m_pattern = ls.m_pattern;
			m_thickness = ls.m_thickness;
			m_lineJoin = ls.m_lineJoin;
			m_miterLimit = ls.m_miterLimit;
			m_limitedProps = ls.m_limitedProps;
		}

		internal bool m_limitedProps;

		/// <summary>
		/// Returns a new Pen that the caller owns and must dispose; with pattern None it returns
		/// null, or a transparent pen when transIfNull is true, so callers passing false must
		/// handle null.
		/// </summary>
		internal virtual Pen _createPen(bool transIfNull)
		{
			Pen p = null;
			if (m_pattern.Equals(LinePatternEnum.None))
			{
				if (transIfNull)
					p = new Pen(Color.Transparent);
			}
			else
			{
				p = new Pen(m_color, m_thickness);
				// LinePatternEnum shares its values with DashStyle.
				p.DashStyle = (Drawing2D.DashStyle)m_pattern;
				p.LineJoin = this.LineJoin;
				p.MiterLimit = this.MiterLimit;
			}
			return p;
		}
		internal virtual Pen _createPen()
		{
			return _createPen(false);
		}

		public override string ToString()
		{
			// With thickness 2 the text holds "2 pixel"; when m_limitedProps is false the join and
			// miter limit follow, e.g. ", Miter, 10".
			string s = m_pattern.ToString() + ", " + m_color.ToString() + ", " + m_thickness.ToString() + " pixel";
			if (!m_limitedProps)
				s += ", " + LineJoin.ToString() + ", " + MiterLimit.ToString();
			return s;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual string[] GetHiddenProperties()
		{
			// Returns null when nothing is hidden, otherwise the two names that ToString also
			// leaves out.
			string[] props = null;
			if (m_limitedProps)
				props = new string[] { "LineJoin", "MiterLimit" };
			return props;
		}
	}
}
