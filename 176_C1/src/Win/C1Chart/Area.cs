/*
 * Exposes a chart area to users and the designer by wrapping an internal ChartArea and forwarding
 * each property to it. The plot area, the three axes, the style and the margins are wrapped on
 * first read, and each wrapper is kept in a field for later reads. Axes and the scalar properties
 * go straight to the ChartArea every time. Location and Size report the default value where one is
 * set and fall back to the computed value one component at a time. The ShouldSerialize and Reset
 * methods pair with properties by name, as the WinForms designer expects, so values are written
 * out only when they differ from their defaults.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Xml.Serialization;
using C1.Util.Localization;
using System.ComponentModel.Design;
using C1.Win.C1Chart.Designer;

namespace C1.Win.C1Chart
{
    [TypeConverter(typeof(C1.Win.C1ChartBase.c1ChartTypeConverter))]
    public class Area
	{
		/// <summary>
		/// The wrapped area; every property reads or writes through it, so it must be non-null for
		/// any member to work.
		/// </summary>
		internal ChartArea m_area;
        /// <summary>
        /// Wrapper caches: each is created on the first get of its property and reused afterward,
        /// and null means not yet created.
        /// </summary>
        private PlotArea l_plotarea = null;
        private Axis l_axisx = null;
        private Axis l_axisy = null;
        private Axis l_axisy2 = null;
        private Style l_style = null;
        private Margin l_margin = null;

		internal Area(ChartArea area)
		{
			m_area = area;
		}

		internal ChartArea _area { get { return m_area; } }

		/// <summary>
		/// Maps a null ChartArea to a null Area rather than to a wrapper around null, so callers
		/// can pass a missing area through.
		/// </summary>
		internal static Area newAreaFromChartArea(ChartArea area)
		{
		   if (area == null) 
			{
				return null;
			}
			return new Area(area);
		}

		[C1Description("Gets the PlotArea object")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[ChartPropertyPage(false)]
		public PlotArea PlotArea
		{
			get 
			{
				if (l_plotarea == null)
				{
                    // Created lazily; later gets return this same PlotArea, which wraps the
                    // ChartPlot the area held at first access.
                    l_plotarea = C1.Win.C1Chart.PlotArea.newPlotAreaFromChartPlot(m_area.PlotArea); 
				}
				return l_plotarea;
			}
		}

		[C1Description("Gets the X axis")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[ChartPropertyPage(false)]
		public Axis AxisX
		{
			get 
			{
				if (l_axisx == null)
				{
                    l_axisx= Axis.newAxisFromChartAxis(m_area.AxisX);
				}
				return l_axisx;
			}
		}

		[C1Description("Gets the Y axis")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[ChartPropertyPage(false)]
		public Axis AxisY
		{
			get
			{
				if (l_axisy == null)
				{ 
					l_axisy = Axis.newAxisFromChartAxis(m_area.AxisY);
				}
				return l_axisy;
			}
		}

		[C1Description("Gets the Y2 axis")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[ChartPropertyPage(false)]
		public Axis AxisY2
		{
			get 
			{
				if (l_axisy2 == null)
				{
					l_axisy2 = Axis.newAxisFromChartAxis(m_area.AxisY2);
				}
				return l_axisy2;
			}
		}

		[C1Description("Gets the axes collection. This collection contains the X, Y and Y2 axes")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public AxesCollection Axes
		{
			// Not cached: each get returns the ChartArea's own collection.
			get { return m_area.Axes; }
		}

		[C1Description("Gets or sets the location of the ChartArea in chart control client coordinates.  Modifying this value will change LocationDefault.")]
		[RefreshProperties(RefreshProperties.Repaint)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Drawing.Point Location
		{
			get
			{
    			// A component of LocationDefault equal to -1 counts as unset, and a set component
    			// wins over the computed Location. For example, LocationDefault (10, -1) with
    			// Location (4, 25) returns (10, 25), while (-1, -1) returns Location unchanged.
    			int lx = m_area.LocationDefault.X;
				int ly = m_area.LocationDefault.Y;
				if (lx != -1 || ly != -1)
				{
                    if (lx == -1)
					{
						lx = m_area.Location.X;
					}
					if (ly == -1)
					{
						ly = m_area.Location.Y;
					}
					return new System.Drawing.Point(lx, ly);
				}
				else
				{
					return m_area.Location ;
				}
			}
			// Only Location on the ChartArea is assigned here; this setter does not touch
			// LocationDefault itself.
			set { m_area.Location = value; }
		}

		[C1Description("Gets or sets the size of the ChartArea in chart control client coordinates.  Modifying this value will change SizeDefault.")]
		[RefreshProperties(RefreshProperties.Repaint)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Drawing.Size Size
		{
            get
			{
				// Same per-component rule as Location: a Width or Height of -1 in SizeDefault is
				// replaced by the computed Size. For example, SizeDefault (-1, 200) with Size
				// (300, 150) gives (300, 200).
				int lx = m_area.SizeDefault.Width;
				int ly = m_area.SizeDefault.Height;
				if (lx != -1 || ly != -1)
				{
					if (lx == -1)
					{
						lx = m_area.Size.Width;
					}
					if (ly == -1)
					{
						ly = m_area.Size.Height;
					}
					return new System.Drawing.Size(lx, ly);
				}
				else
				{
					return m_area.Size;
				}
            } 
			set { m_area.Size = value; }
		}

        [C1Description("Gets or sets the margins of the ChartArea")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Margin Margins
		{
            get
            {
                if (l_margin == null)
                {
                    l_margin = C1.Win.C1Chart.Margin.newMarginFromBaseChartMargin(m_area.Margins);
                }
                return l_margin;
            }
            set
            {
                // Hands the given wrapper's margin to fromOther on the area's existing margin
                // instead of replacing that margin, so the cached l_margin wrapper still points at
                // the live object. value must be non-null because its m_margin is read.
                m_area.Margins.fromOther(value.m_margin);
            }
		}

        public bool ShouldSerializeMargins()
        {
            // Designer hook paired with Margins by name: the margins are written out only when the
            // area's margin reports it is not at its default.
            return !(m_area.Margins.isDefault);
        }

		[C1Description("Gets or sets the default location of the ChartArea.  Negative values will allow autopositioning.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[ChartPropertyPage(false)]
		public System.Drawing.Point LocationDefault
		{
			get { return m_area.LocationDefault; }
            set { m_area.LocationDefault = value; }
        }

        public bool ShouldSerializeLocationDefault()
        {
            // LocationDefault is written only when at least one component differs from -1, the
            // value ResetLocationDefault restores.
            if (m_area.LocationDefault.X != -1)
                return true;
            if (m_area.LocationDefault.Y != -1)
                return true;
            return false;
        }

        public void ResetLocationDefault()
        {
            // Puts both components back to -1, the unset marker that makes Location report the
            // computed position.
            m_area.LocationDefault = new Point(-1, -1);
        }

		[C1Description("Gets or sets the default size of the ChartArea.  Negative values will allow autopositioning.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[ChartPropertyPage(false)]
		public System.Drawing.Size SizeDefault
		{
			get { return m_area.SizeDefault; }
			set { m_area.SizeDefault = value; }
        }

        public bool ShouldSerializeSizeDefault()
        {
            // Same rule as LocationDefault: written only when Width or Height differs from -1.
            if (m_area.SizeDefault.Width != -1)
                return true;
            if (m_area.SizeDefault.Height != -1)
                return true;
            return false;
        }

        public void ResetSizeDefault()
        {
            m_area.SizeDefault = new Size(-1, -1);
        }

        [C1Description("Gets the ChartArea style. Inherits from the C1Chart style")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style Style
        {
            get 
			{
				if (l_style == null)
				{
					l_style = C1.Win.C1Chart.Style.newStyleFromBaseStyle(m_area.Style);
				}
				return l_style;
			} 
        }

		public bool ShouldSerializeStyle()
		{
			// Style is written out only when the area's style holds specialized values; ResetStyle
			// clears them.
			return m_area.Style.isSpecialized();
		}
		public void ResetStyle()
		{ 
			m_area.Style.clearSpecialization();
	}

        [C1Description("Gets or sets the ChartArea visibility")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(true)]
		[XmlAttribute]
		public bool Visible
		{
			get { return m_area.Visible; }
			set 
			{
    
                // Only a real change does any work. The label arrangement cache is cleared before
                // the new visibility is applied, and that step is skipped when the area has no
                // chart or the chart has no labels.
                if (m_area.Visible != value)
                {
                    if (m_area._chart != null && m_area._chart.ChartLabels != null)
                    {
                        m_area._chart.ChartLabels.ClearArrangmentCache();
                    }
                    m_area.Visible = value;
                }

			}
		}


		[C1Description("Gets or sets whether the X and Y axes are inverted (swapped)")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(false)]
		[XmlAttribute]
		public bool Inverted
        {
            // Passed straight through; unlike Visible, no label cache is cleared here.
            get { return m_area.Inverted; }
            set { 
				m_area.Inverted = value; 
			}
		}
	}
}
