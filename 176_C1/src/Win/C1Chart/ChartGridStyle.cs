using System.Drawing;
using System.Xml.Serialization;
using System.ComponentModel;
using C1.Win.C1ChartBase;
using C1.Util;
using C1.Util.Localization;
using Drawing2D = System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Defines the style of axis gridlines.
	/// </summary>
	[TypeConverter(typeof(HiddenPropsTypeConverter))]
	public class ChartGridStyle : ChartLineStyle
	{
		internal bool m_visible = false;
		internal bool m_autoSpace = true;
		internal double m_spacing = 0;
		private void setDefaults()
		{
			// Dash is stored as both the current and the default pattern, because IsDefault checks
			// both.
			m_pattern = m_defaultPattern = LinePatternEnum.Dash;
			m_color = Color.LightGray;
			m_thickness=1;

			m_limitedProps = true;
		}
		internal ChartGridStyle() : base() 
		{
			setDefaults();
		}

		internal ChartGridStyle(iNotifyChanges notify): base(notify)
		{
			setDefaults();
		}

		internal bool IsDefault
		{
			get
			{
				// Non-short-circuit '&' evaluates every term. The style counts as default only
				// when all of these match setDefaults and the field initializers: hidden,
				// auto-spaced, spacing 0, Dash as both current and default pattern, LightGray,
				// thickness 1.
				return	!m_visible &
						m_autoSpace &
						m_spacing == 0 &
						m_pattern == LinePatternEnum.Dash &
						m_defaultPattern == LinePatternEnum.Dash &
						!ShouldSerializeColor() &
						m_thickness == 1 ;
			}
		}

		/// <summary>
		/// Gets or sets the gridline visibility
		/// </summary>
		[C1Description("Gets or sets the gridline visibility.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(false)]
		[XmlAttribute]
		public bool Visible
		{
			get
			{
				return m_visible;
			}
			set
			{
				m_visible = value;
				NotifyChanges();
			}
		}
		/// <summary>
		/// Gets or sets the gridline spacing
		/// </summary>
		[C1Description("Gets or sets gridline spacing in data coordinate units.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(0.0)]
		[XmlAttribute]
		public double Spacing
		{
			get
			{
				return m_spacing;
			}
			set
			{
				// Assigning the current spacing does nothing: AutoSpace is kept and no change is
				// notified.
				if(value != m_spacing)
				{
					m_spacing = value;
					// AutoSpace is switched off only when a notifier is attached. A style built
					// without one keeps AutoSpace as it was set.
					if (m_notify != null)
					{
						// If user sets the spacing, automatically change the AutoSpace property to false
						m_autoSpace = false;
					}

					NotifyChanges();
				}

			}
		}

		/// <summary>
		/// Gets or sets automatic grid line spacing calculation
		/// </summary>
		[C1Description("Gets or sets automatic gridline spacing calculation.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[DefaultValue(true)]
		public bool AutoSpace
		{
			get
			{
				return m_autoSpace;
			}
			set
			{
				m_autoSpace = value;
				NotifyChanges();
			}
		}
		/// <summary>
		/// Gets or sets the color of the line
		/// </summary>
		public override Color Color
		{
			get
			{
				return base.Color;
			}
			set
			{
				base.Color = value; 
			}
		}

		/// <summary>
		/// Determines if color object should be serialized during design time
		/// </summary>
		/// <returns>true if color is not the default color (LightGray); otherwise, returns false</returns>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public bool ShouldSerializeColor()
		{
			return m_color != Color.LightGray;
		}

		/// <summary>
		/// Gets or sets the pattern of the line
		/// </summary>
		public override LinePatternEnum Pattern
		{
			get
			{
				return base.Pattern;
			}
			set
			{
				base.Pattern = value;
			}
		}
		internal override Pen _createPen()
		{
			// A hidden grid gets no pen at all, so callers must accept null. Visible gridlines get
			// NoAnchor caps so their ends carry no cap decoration.
			if(m_visible)
			{
				Pen lpen = base._createPen();
				if (lpen != null)
				{
					lpen.StartCap = Drawing2D.LineCap.NoAnchor;
					lpen.EndCap = Drawing2D.LineCap.NoAnchor;
				}
				return lpen;
			}
			return null;
		}
		
		/// <summary>
		/// Main implementation of ToString. Returns a string that defines this Gridline object.
		/// </summary>
		/// <returns>A string that defines this Gridline object</returns>
		public override string ToString()
		{
			string str = string.Empty;
			if (m_autoSpace)
			{
				str = "AutoSpace";
			}
			else
			{
				str = "ManualSpacing";
			}
			// A default style gives "AutoSpace,<base text>,Spacing=0, Not Visible".
			str = str + "," + base.ToString() + ",Spacing=" + m_spacing.ToString() + ",";
			if(!m_visible)
				str+=" Not ";
			str+="Visible";

			return str;
		}

		/// <summary>
		/// Returns an array of strings that should not be displayed in design-tme editors
		/// </summary>
		/// <returns>An array of strings of properties that should not be displayed in design-tme editors</returns>
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public override string[] GetHiddenProperties()
		{
			// The flag is set again on every call, so the base always hides the limited property
			// set.
			m_limitedProps = true;
			return base.GetHiddenProperties();
		}
	}
}
