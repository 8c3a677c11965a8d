using System.ComponentModel;
using System.Drawing;
using C1.Util;
using C1.Util.Localization;
using C1.Win.C1Chart.Designer;
using System.Xml.Serialization;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Container for various items used in the Annotation class of 
	/// <see cref="C1Chart"/>
	/// </summary>
	[TypeConverter(typeof(C1.Win.C1ChartBase.c1ChartTypeConverter))]
	public class Title
	{
		internal C1.Win.C1ChartBase.baseChartTitle m_title;

		/// <summary>
		/// Creates a new instance of Title
		/// </summary>
		internal Title()
		{
			// The wrapped base title is created without a style or rectangle, so anything that
			// reads its style must handle null; the Image property below does that.
			m_title = new C1.Win.C1ChartBase.baseChartTitle((C1.Win.C1ChartBase.baseChartStyle)null, (C1.Win.C1ChartBase.iChartRect)null);
		}

		internal Title(C1.Win.C1ChartBase.baseChartTitle title)
		{
			m_title = title;
		}

		/// <summary>
		/// Returns null for a null base title so callers can tell that no title exists from the
		/// result alone.
		/// </summary>
		internal static Title newTitleFromBaseTitle(C1.Win.C1ChartBase.baseChartTitle title)
		{
			if (title == null)
			{
				return null;
			}
			else
			{
				return new C1.Win.C1Chart.Title(title);
			}
		}

		/// <summary>
		/// Gets or sets where the object is positioned in the <see cref="C1Chart"/> 
		/// control by default
		/// </summary>
		[
		C1Description("Gets or sets the general positioning of the object"),
		RefreshProperties(RefreshProperties.Repaint),
		XmlAttribute()
		]
		public CompassEnum Compass
		{
			get
			{
				return (CompassEnum)m_title.Compass;
			}
			set
			{
				m_title.Compass = (C1.Win.C1ChartBase.CompassEnum)value;
			}
		}
		
		/// <summary>
		/// Gets or sets the object's location 
		/// </summary>
		[
		C1Description("Gets or sets the location of the object in chart control client coordinates.  Modifying this value will change LocationDefault"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint),
		]
		public Point Location
		{
			get
			{
				// A coordinate of -1 in LocationDefault means that axis is positioned
				// automatically; any other value overrides the computed location for that axis
				// only.
				int newX = m_title.LocationDefault.X;
				int newY = m_title.LocationDefault.Y;
				// When both coordinates are -1 the location is fully automatic and the computed
				// location is returned as is.
				if (newX != -1 || newY != -1)
				{
					if (newX == -1)
					{
						newX = m_title.Location.X;
					}
					if (newY == -1)
					{
						newY = m_title.Location.Y;
					}
					// Combines the two sources per axis: with LocationDefault (-1, 40) and
					// computed location (12, 5) the result is (12, 40).
					return new Point(newX, newY);
				}
				return m_title.Location;
			}
			set
			{
				// The setter writes the live location, not LocationDefault, so the getter may
				// still return a different value while LocationDefault holds non -1 coordinates.
				m_title.Location = value;
			}
		}

		/// <summary>
		/// Gets or sets the object's size
		/// </summary>
		[
		C1Description("Gets or sets the size of the object in chart control client coordinates.  Modifying this value will change SizeDefault."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint),
		]
		public Size Size
		{
			get
			{
				return m_title.Size;
			}
			set
			{
				m_title.Size = value;
			}
		}

		/// <summary>
		/// Gets or sets the object's default location 
		/// </summary>
		[
		C1Description("Gets or sets the default location of the object.  Negative values will allow autopositioning."),
		ChartPropertyPage(false),
		RefreshProperties(RefreshProperties.Repaint),
		XmlAttribute()
		]
		public Point LocationDefault
		{
			get
			{
				return m_title.LocationDefault;
			}
			set
			{
				m_title.LocationDefault = value;
			}
		}

		/// <summary>
		/// Design-time use only.
		/// </summary>
		/// <returns>True if the LocationDefault property has been set.</returns>
		public bool ShouldSerializeLocationDefault()
		{
			// Only the pair (-1, -1) counts as unset; a single -1 with a real value on the other
			// axis is still serialized.
			if (m_title.LocationDefault.X == -1 &&
				m_title.LocationDefault.Y == -1)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Design-time use only.
		/// Restores the LocationDefault property to its inherited value.
		/// </summary>
		public void ResetLocationDefault()
		{
			// (-1, -1) marks both axes as automatic; it is the same value that
			// ShouldSerializeLocationDefault treats as unset.
			m_title.LocationDefault = new Point(-1, -1);
		}

		/// <summary>
		/// Gets or sets the object's default size 
		/// </summary>
		[
		C1Description("Gets or sets the default size of the object.  Negative values will allow autopositioning."),
		ChartPropertyPage(false),
		RefreshProperties(RefreshProperties.Repaint),
		XmlAttribute()
		]
		public Size SizeDefault
		{
			get
			{
				return m_title.SizeDefault;
			}
			set
			{
				m_title.SizeDefault = value;
			}
		}

		/// <summary>
		/// Design-time use only.
		/// </summary>
		/// <returns>True if the SizeDefault property has been set.</returns>
		public bool ShouldSerializeSizeDefault()
		{
			// Only (-1, -1) means unset; a size with one real dimension is still written to
			// designer code.
			if (m_title.SizeDefault.Width == -1 &&
				m_title.SizeDefault.Height == -1)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Design-time use only.
		/// Restores the SizeDefault property to its inherited value.
		/// </summary>
		public void ResetSizeDefault()
		{
			m_title.SizeDefault = new Size(-1, -1);
		}

		/// <summary>
		/// Gets or sets the object's text 
		/// </summary>
		[
		C1Description("Gets or sets the primary text of the object"), 
		DefaultValue(""), 
		RefreshProperties(RefreshProperties.Repaint),
		]
		public string Text
		{
			get
			{
				return m_title.Text;
			}
			set
			{
				m_title.Text = value;
			}
		}

		/// <summary>
		/// The wrapper is made on first access and kept; it is not rebuilt if the base title's
		/// style is later replaced.
		/// </summary>
		private Style l_style;

		/// <summary>
		/// Gets the <see cref="C1.Win.C1Chart.Style"/> object
		/// associated with the object.
		/// </summary>
		[
		C1Description("Gets the object style.  A object's style usually inherits from its parent object "),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint),
		]
		public Style Style
		{
			get
			{
				// newStyleFromBaseStyle can return null, and a null result is not cached, so each
				// later access tries again.
				if (l_style == null)
				{
					l_style = C1.Win.C1Chart.Style.newStyleFromBaseStyle(m_title.Style);
				}
				return l_style;
			}
		}

		/// <summary>
		/// Design-time use only.
		/// </summary>
		/// <returns>True if the Style property has been set.</returns>
		public bool ShouldSerializeStyle()
		{
			// These lines read m_title.Style directly and will fail when the base title has no
			// style.
			return m_title.Style.isSpecialized();
		}

		/// <summary>
		/// Design-time use only.
		/// Restores the Style property to its inherited value.
		/// </summary>
		public void ResetStyle()
		{
			m_title.Style.clearSpecialization();
		}

		///<summary>
		/// Gets or sets whether the object is displayed in the chart.  
		///</summary>
		[
		C1Description("Gets or sets the object visibility"),
		DefaultValue(true),
		RefreshProperties(RefreshProperties.Repaint),
		XmlAttribute()
		]
		public bool Visible
		{
			get
			{
				return m_title.Visible;
			}
			set
			{
				m_title.Visible = value;
			}
		}

        ///<summary>
        /// Gets or sets the tooltip text.  
        ///</summary>
        [
        C1Description("Gets or sets the tooltip text."),
        DefaultValue(""),
        RefreshProperties(RefreshProperties.Repaint),
        ]
        public string TooltipText
        {
            get
            {
                return m_title.TooltipText;
            }
            set
            {
                m_title.TooltipText = value;
            }
        }

        ///<summary>
        /// Gets or sets the formatted text.  
        ///</summary>
        [
        C1Description("Gets or sets the formatted text."),
        DefaultValue(""),
        RefreshProperties(RefreshProperties.Repaint),
        Browsable(false)
        ]
        public string Rtf
        {
            get
            {
                return m_title.Rtf;
            }
            set
            {
                m_title.Rtf = value;
            }
        }

        /// <summary>
        /// Appends Text with Font and Color. Utilizes Autowrap properties.
        /// </summary>
        public void AppendRtfText(string Text, Color Color)
        {
            // Takes the font from the current style at call time, so a later change to Style.Font
            // does not affect text already appended.
            m_title.AppendRtfText(Text, Color, this.Style.Font);
        }

        /// <summary>
        /// Appends Text with Font and Color. Utilizes Autowrap properties.
        /// </summary>
        public void AppendRtfText(string Text, Font Font)
        {
            // Takes the color from the current style's ForeColor at call time; text already
            // appended keeps the color it was given.
            m_title.AppendRtfText(Text, this.Style.ForeColor, Font);
        }

        /// <summary>
        /// Appends Text with Font and Color. Utilizes Autowrap properties.
        /// </summary>
        public void AppendRtfText(string Text, Color Color, Font Font)
        {
            m_title.AppendRtfText(Text, Color, Font);
        }

        /// <summary>
        /// Appends Text with Font, Color, and Alignment. Utilizes Autowrap properties.
        /// </summary>
        public void AppendRtfText(string Text, Color Color, Font Font, System.Windows.Forms.HorizontalAlignment Align)
        {
            m_title.AppendRtfText(Text, Color, Font, Align);
        }
		
        ///<summary>
        /// Gets or sets the object image field.  
        ///</summary>
        [
        C1Description("Gets or sets the image."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        RefreshProperties(RefreshProperties.Repaint),
        DefaultValue(null)
        ]
        public Image Image
        {
            get
            {
                // This reads m_ChartStyle directly instead of the Style wrapper, so it works even
                // when no Style wrapper has been created yet.
                C1.Win.C1ChartBase.baseChartStyle style = m_title.m_ChartStyle;
                // A title without a style has no image: the getter returns null and the setter
                // does nothing.
                if (style != null)
                {
                    return style.Image;
                }
                return (null);
            }
            set
            {
                C1.Win.C1ChartBase.baseChartStyle style = m_title.m_ChartStyle;
                if (style != null)
                {
                    // The image is stored on the shared base style, so other objects that use the
                    // same style see the change too.
                    style.Image = value;
                }
            }
        }
    }
}
