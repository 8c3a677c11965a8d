using System.ComponentModel;
using System.Drawing;
using C1.Util;
using C1.Util.Localization;
using C1.Win.C1ChartBase;
using C1.Win.C1Chart.Designer;
using System.Xml.Serialization;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Container for various items used in the Legend class of 
	/// <see cref="C1Chart"/>
	/// </summary>
	[TypeConverter(typeof(C1.Win.C1ChartBase.c1ChartTypeConverter))]
	public class Legend
	{
		internal ChartLegend m_legend;

		/// <summary>
		/// Creates a new instance of Legend
		/// </summary>
		internal Legend()
		{
			// The wrapped legend is built with no owner objects, so members that need a chart
			// depend on what ChartLegend does in that state.
			m_legend = new ChartLegend(null, null);
		}

		internal Legend(ChartLegend legend)
		{
			m_legend = legend;
		}

		/// <summary>
		/// Returns null for a null legend so callers get no wrapper around a missing legend.
		/// </summary>
		internal static Legend newLegendFromChartLegend(ChartLegend legend)
		{
			if (legend == null)
			{
				return null;
			}
			else
			{
				return new C1.Win.C1Chart.Legend(legend);
			}
		}

		/// <summary>
		/// Determines whether a given x and y coordinate
		/// are in the client area of the <see cref="C1Chart"/>
		/// legend.  If the functions returns true then
		/// the indexes are set to the group and series
		/// in the legend that the given x and y value 
		/// reside.
		/// </summary>
		public bool SeriesFromCoord(int XCoord, int YCoord, ref int GroupIndex, ref int SeriesIndex)
		{
			// On false the ref indexes may be left unchanged, so callers should test the result
			// before reading them.
			return m_legend.SeriesFromCoord(XCoord, YCoord, ref GroupIndex, ref SeriesIndex);
		}

		/// <summary>
		/// Determines whether a given x and y coordinate
		/// are in the client area of the <see cref="C1Chart"/>
		/// legend.  If the functions returns true then
		/// the indexes are set to the group and trendline
		/// in the legend that the given x and y value 
		/// reside.
		/// </summary>
		public bool TrendLinesFromCoord(int XCoord, int YCoord, ref int GroupIndex, ref int TrendLineIndex)
		{
			// On false the ref indexes may be left unchanged, so callers should test the result
			// before reading them.
			return m_legend.TrendLinesFromCoord(XCoord, YCoord, ref GroupIndex, ref TrendLineIndex);
		}

		/// <summary>
		/// Determines whether a given x and y coordinate
		/// are in the client area of the <see cref="C1Chart"/>
		/// legend.  If the functions returns true then
		/// the indexes are set to the group and function
		/// in the legend that the given x and y value 
		/// reside.
		/// </summary>
		public bool FunctionsFromCoord(int XCoord, int YCoord, ref int GroupIndex, ref int FunctionIndex)
		{
			// On false the ref indexes may be left unchanged, so callers should test the result
			// before reading them.
			return m_legend.FunctionsFromCoord(XCoord, YCoord, ref GroupIndex, ref FunctionIndex);
		}

		/// <summary>
		/// Determines the client area rectangle of the legend
		/// item which corresponds with the given column and series
		/// </summary>
		public Rectangle RectFromSeries(int GroupIndex, int SeriesIndex)
		{
			// Coordinates are in chart control client space, the same space the FromCoord methods
			// take.
			return m_legend.RectFromSeries(GroupIndex, SeriesIndex);
		}

		/// <summary>
		/// Gets or sets where the object is positioned in the chart control 
		/// by default
		/// </summary>
		[
		C1Description("Gets or sets the general positioning of the legend"),
		RefreshProperties(RefreshProperties.Repaint),
		XmlAttribute()
		]
		public CompassEnum Compass
		{
			get
			{
				return (CompassEnum)m_legend.Compass;
			}
			set
			{
				m_legend.Compass = (C1.Win.C1ChartBase.CompassEnum)value;
			}
		}
		
		/// <summary>
		/// Gets or sets the object's location 
		/// </summary>
		[
		C1Description("Gets or sets the location of the legend in chart control client coordinates.  Modifying this value will change LocationDefault"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint),
		]
		public Point Location
		{
			get
			{
				// A coordinate of -1 means automatic on that axis; any other value overrides the
				// computed legend position for that axis only.
				int newX = m_legend.LocationDefault.X;
				int newY = m_legend.LocationDefault.Y;
				// When both coordinates are -1 the computed location is returned without change.
				if (newX != -1 || newY != -1)
				{
					if (newX == -1)
					{
						newX = m_legend.Location.X;
					}
					if (newY == -1)
					{
						newY = m_legend.Location.Y;
					}
					// Combined per axis: with LocationDefault (300, -1) and computed location
					// (250, 20) the result is (300, 20).
					return new Point(newX, newY);
				}
				return m_legend.Location;
			}
			set
			{
				// The setter writes the live location only; a LocationDefault that is not -1 still
				// wins in the getter for its axes.
				m_legend.Location = value;
			}
		}

		/// <summary>
		/// Gets or sets the object's Size
		/// </summary>
		[
		C1Description("Gets or sets the size of the legend in chart control client coordinates.  Modifying this value will change SizeDefault."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint),
		]
		public Size Size
		{
			get
			{
				return m_legend.Size;
			}
			set
			{
				m_legend.Size = value;
			}
		}

		/// <summary>
		/// Gets or sets the object's default location 
		/// </summary>
		[
		C1Description("Gets or sets the default location of the legend.  Negative values will allow autopositioning."),
		RefreshProperties(RefreshProperties.Repaint),
		XmlAttribute()
		]
		public Point LocationDefault
		{
			get
			{
				return m_legend.LocationDefault;
			}
			set
			{
				m_legend.LocationDefault = value;
			}
		}

		/// <summary>
		/// Design-time use only.
		/// </summary>
		/// <returns>True if the LocationDefault property has been set.</returns>
		public bool ShouldSerializeLocationDefault()
		{
			// Only the pair (-1, -1) is treated as unset; mixed values are still serialized.
			if (m_legend.LocationDefault.X == -1 &&
				m_legend.LocationDefault.Y == -1)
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
			m_legend.LocationDefault = new Point(-1, -1);
		}

		/// <summary>
		/// Gets or sets the object's default size 
		/// </summary>
		[
		C1Description("Gets or sets the default size of the legend.  Negative values will allow autopositioning."),
		RefreshProperties(RefreshProperties.Repaint),
		XmlAttribute()
		]
		public Size SizeDefault
		{
			get
			{
				return m_legend.SizeDefault;
			}
			set
			{
				m_legend.SizeDefault = value;
			}
		}

		/// <summary>
		/// Design-time use only.
		/// </summary>
		/// <returns>True if the SizeDefault property has been set.</returns>
		public bool ShouldSerializeSizeDefault()
		{
			// Only the pair (-1, -1) is treated as unset; a size with one real dimension is still
			// serialized.
			if (m_legend.SizeDefault.Width == -1 &&
				m_legend.SizeDefault.Height == -1)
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
			m_legend.SizeDefault = new Size(-1, -1);
		}

		/// <summary>
		/// Gets or sets the object's text 
		/// </summary>
		[
		C1Description("Gets or sets the primary text of the legend"), 
		DefaultValue(""), 
		RefreshProperties(RefreshProperties.Repaint),
		]
		public string Text
		{
			get
			{
				return m_legend.Text;
			}
			set
			{
				m_legend.Text = value;
			}
		}

		/// <summary>
		/// Made once on first access; a null result is not cached, so access tries again while the
		/// legend has no style.
		/// </summary>
		private Style l_style;

		/// <summary>
		/// Gets the <see cref="C1.Win.C1Chart.Style"/> object
		/// associated with the object.
		/// </summary>
		[
		C1Description("Gets the legend style. The legend style inherits from the C1Chart style"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint),
		]
		public Style Style
		{
			get
			{
				if (l_style == null)
				{
					l_style = C1.Win.C1Chart.Style.newStyleFromBaseStyle(m_legend.Style);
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
			// Checks whether anything was set on this style itself; with no style this throws.
			return m_legend.Style.isSpecialized();
		}

		/// <summary>
		/// Design-time use only.
		/// Restores the Style property to its inherited value.
		/// </summary>
		public void ResetStyle()
		{
			m_legend.Style.clearSpecialization();
		}
		
		#region IDesignerSerializable
		///<summary>
		/// Gets or sets whether the object is displayed in the chart.  
		///</summary>
		[
		C1Description("Gets or sets the legend visibility"),
		RefreshProperties(RefreshProperties.Repaint),
		XmlAttribute()
		]
		public bool Visible
		{
			get
			{
				return m_legend.Visible;
			}
			set
			{
				m_legend.Visible = value;
			}
		}
		#endregion IDesignerSerializable

		///<summary>
		/// Gets or sets the orientation of the legend relative to plotting area.  
		///</summary>
		[
		C1Description("Gets or sets the legend orientation"),
		RefreshProperties(RefreshProperties.Repaint),
		XmlAttribute()
		]
		public C1.Win.C1Chart.LegendOrientationEnum Orientation
		{
			get
			{
				return (C1.Win.C1Chart.LegendOrientationEnum)m_legend.Orientation;
			}
			set
			{
				m_legend.Orientation = (C1.Win.C1ChartBase.LegendOrientationEnum)value;
			}
		}

		/// <summary>
		/// Design-time use only. 
		/// </summary>
		/// <returns>True if the Orientation property has been set.</returns>
		[
		Browsable(false), 
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public bool ShouldSerializeOrientation()
		{
			// Serializes only when Orientation is not the enum's zero member, and ResetOrientation
			// stores Auto, so the two agree only if Auto is that zero member.
			return ((int)m_legend.Orientation != 0);
		}

		/// <summary>
		/// Resets the Orientation property to its default value.
		/// Design-time use only.
		/// </summary>
		[
		Browsable(false), 
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public void ResetOrientation()
		{
			// Stores Auto directly rather than clearing an inherited value.
			m_legend.Orientation = C1.Win.C1ChartBase.LegendOrientationEnum.Auto;
		}

		///<summary>
		/// Gets or sets whether the group order in legend is reversed.
        /// Use LegendReversed property of ChartGroup to reverse series order.
		///</summary>
		[
		C1Description("Gets or sets whether the group order in legend is reversed. Use LegendReversed property of ChartGroup to reverse series order."), 
		DefaultValue(false), 
		RefreshProperties(RefreshProperties.Repaint),
		]
		public bool Reversed
		{
			get
			{
				return m_legend.Reversed;
			}
			set
			{
				m_legend.Reversed = value;
			}
		}

		///<summary>
		/// Gets or sets the tooltip text.  
		///</summary>
		[
		C1Description("Gets or sets the tooltip text."),
		DefaultValue(""),
		]
		public string TooltipText
		{
			get
			{
				return m_legend.TooltipText;
			}
			set
			{
				m_legend.TooltipText = value;
			}
		}
	}
}
