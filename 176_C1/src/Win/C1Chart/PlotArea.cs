/*
 * Presents a chart's plot region as designer-editable properties by wrapping an internal
 * ChartPlot. Position and size come from the ChartPlot itself, colors, fills and border from its
 * Style, and the anti-alias flag and View3D from its fields. For Style-based values,
 * ShouldSerialize and Reset methods paired with the properties by name let the designer write only
 * values set on this plot area rather than inherited, and restore inheritance on reset. Some
 * setters keep related values in step; for example, ForeColor also colours the border.
 */
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Util.Localization;
using C1.Util;
using C1.Win.C1Chart.Designer;
using System.Xml.Serialization;

namespace C1.Win.C1Chart
{
    [TypeConverter(typeof(PlotAreaTypeConverter))]
    public class PlotArea
	{
		internal ChartPlot m_plotarea;

		internal ChartPlot _plotarea { get { return m_plotarea; } }

		internal PlotArea()
		{
			// Builds a fresh ChartPlot from three null arguments instead of wrapping one taken
			// from an area.
			m_plotarea = new ChartPlot(null,null,null);
		}
		internal PlotArea(ChartPlot plotarea)
		{
			m_plotarea = plotarea; 
		}

		internal static PlotArea newPlotAreaFromChartPlot(ChartPlot plotarea)
		{
			// Returns null rather than a wrapper around null; Area.PlotArea relies on this
			// factory.
			if (plotarea == null)
			{
				return null;
			}
			return new PlotArea(plotarea);
		}

		[C1Description("Gets the location of the PlotArea in chart control client coordinates.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public System.Drawing.Point Location
		{
			// Read-only computed values; only LocationDefault and SizeDefault can be set.
			get { return m_plotarea.Location; }
		}

		[C1Description("Gets the size of the PlotArea in chart control client coordinates.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public System.Drawing.Size Size
		{
			get { return m_plotarea.Size; }
		}

		[C1Description("Gets or sets the default location of the PlotArea.  Negative values will allow autopositioning.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(typeof(Point), "-1,-1")]
		public System.Drawing.Point LocationDefault
		{
			get { return m_plotarea.LocationDefault; }
			set { m_plotarea.LocationDefault = value; }
		}

		[C1Description("Gets or sets the default size of the PlotArea.  Negative values will allow autopositioning.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(typeof(Size), "-1,-1")]
		public System.Drawing.Size SizeDefault
		{
			get { return m_plotarea.SizeDefault; }
			set { m_plotarea.SizeDefault = value; }
		}

        [C1Description("Gets or sets the backcolor of the PlotArea.  Inherits from the ChartArea.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color BackColor
		{
			get { return m_plotarea.Style.BackColor; }
			set { m_plotarea.Style.BackColor = value; }
		}

		public bool ShouldSerializeBackColor()
		{
			// True only when BackColor is set on this plot area's style rather than inherited;
			// ResetBackColor removes that setting.
			return m_plotarea.Style._BackColorSpecialized();
		}
		public void ResetBackColor()
		{
			m_plotarea.Style._BackColorReset();
		}
    
        [C1Description("Gets or sets the forecolor of the PlotArea.  Inherits from the ChartArea.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color ForeColor
		{
			get { return m_plotarea.Style.ForeColor; }
			set { 
                m_plotarea.Style.ForeColor = value;
				// The border color follows the fore color, so setting one sets both.
				m_plotarea.Style.Border.Color = value;
			}
		}
		public bool ShouldSerializeForeColor()
		{
			return m_plotarea.Style._ForeColorSpecialized();
		}
		public void ResetForeColor()
		{
			m_plotarea.Style._ForeColorReset();
			// Reset first, then copy the now-inherited fore color to the border, keeping the two
			// in step.
			m_plotarea.Style.Border.Color = m_plotarea.Style.ForeColor;
		}

        [C1Description("Gets or sets the whether the PlotArea background is opaque.  Inherits from the ChartArea.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Opaque
		{
			get { return m_plotarea.Style.Opaque; }
			set { m_plotarea.Style.Opaque = value; }
		}

		public bool ShouldSerializeOpaque()
		{
			return m_plotarea.Style._OpaqueSpecialized();
		}
		public void ResetOpaque()
		{
			m_plotarea.Style._OpaqueReset();
		}

        [C1Description("Gets or sets the whether the PlotArea is enclosed in a box (solid border)")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Boxed
		{
			get 
            {
				// Derived from the border style rather than stored: any style other than None
				// counts as boxed.
				return (m_plotarea.Style.Border.BorderStyle != C1.Win.C1ChartBase.BorderStyleEnum.None);
			}
			set 
            {
                C1.Win.C1ChartBase.baseChartBorder bd = m_plotarea.Style.Border;
				bool oldValue = bd.BorderStyle != C1.Win.C1ChartBase.BorderStyleEnum.None;
				// Only a change does anything. Turning it on forces a solid border of thickness 1
				// in the fore color; turning it off sets the style to None and leaves thickness
				// and color as they were.
				if (value != oldValue)
				{
					if (value)
					{
						bd.Thickness = 1;
						bd.BorderStyle = C1.Win.C1ChartBase.BorderStyleEnum.Solid;
						bd.Color = m_plotarea.Style.ForeColor;
					}
					else
					{
						m_plotarea.Style.Border.BorderStyle = C1.Win.C1ChartBase.BorderStyleEnum.None;
					}
				}
			}
		}

		[C1Description("Gets or sets the PlotArea visibility")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(true)]
		[XmlAttribute]
		public bool Visible
		{
			get { return m_plotarea.Visible; }
			set { m_plotarea.Visible = value; }
		}

        [C1Description("Gets the AlarmZonesCollection")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public AlarmZonesCollection AlarmZones
        {
            get { return m_plotarea.AlarmZones; }
        }

        [C1Description("Gets or sets the second backcolor.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public System.Drawing.Color BackColor2
        {
            get { return  m_plotarea.Style.BackColor2; }
            set { m_plotarea.Style.BackColor2 = value; }
        }

        public bool ShouldSerializeBackColor2()
        {
            // BackColor2 is written out whenever it is non-empty.
            return !BackColor2.IsEmpty;
        }

        [C1Description("Gets or sets the type of gradient background filling.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Editor(typeof(GradientStyleEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public GradientStyleEnum GradientStyle
        {
            // Casts between the public enum and the style's enum by numeric value, so the members
            // of the two enums must share values.
            get { return (GradientStyleEnum)m_plotarea.Style.GradientStyle; }
            set { m_plotarea.Style.GradientStyle = (C1.Util.Styles.GradientStyleEnum)value;}
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeGradientStyle()
        {
            // None is the unwritten default, which ResetGradientStyle restores.
            return m_plotarea.Style.GradientStyle != C1.Util.Styles.GradientStyleEnum.None;
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetGradientStyle()
        {
            m_plotarea.Style.GradientStyle = C1.Util.Styles.GradientStyleEnum.None;
        }

        [C1Description("Gets the View3D object.")]
        public View3D View3D
        {
            // Returns the ChartPlot's View3D field directly; no wrapper is created.
            get { return _plotarea.m_view3d; }
        } 

        [C1Description("Gets or sets the type of hatch background filling.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Editor(typeof(HatchStyleEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public HatchStyleEnum HatchStyle
        {
            // Same numeric cast as GradientStyle, with None as the unwritten default.
            get { return (HatchStyleEnum)m_plotarea.Style.HatchStyle; }
            set { m_plotarea.Style.HatchStyle = (C1.Util.Styles.HatchStyleEnum)value; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeHatchStyle()
        {
            return m_plotarea.Style.HatchStyle != C1.Util.Styles.HatchStyleEnum.None;
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetHatchStyle()
        {
            m_plotarea.Style.HatchStyle = C1.Util.Styles.HatchStyleEnum.None;
        }


        [DefaultValue(false)]
		[C1Description("Gets or sets a value indicating whether to use anti-aliasing while rendering chart data.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool UseAntiAlias
		{
			get { return m_plotarea.m_anti_alias_data; }
            set
            {
                // NotifyChanges runs only on an actual change, so assigning the current value
                // again does nothing.
                if (m_plotarea.m_anti_alias_data != value)
                {
                    m_plotarea.m_anti_alias_data = value;
                    m_plotarea.NotifyChanges();
                }
            }
		}
	}
}
