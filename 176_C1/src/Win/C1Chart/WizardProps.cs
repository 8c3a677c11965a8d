/*
 * Holds one chart-wizard preset (chart type, stacking, fit, lines, symbols, pie slicing, radar
 * fill, inversion and 3D) and moves it between the preset and a C1Chart. Presets come from the
 * constructors or the static create factories. ApplyTo writes the preset into the first chart
 * group, its series and the chart area inside one batch update. Test reports whether a chart
 * already matches the preset, and getInfo builds a localized caption for it. Only ChartGroups[0]
 * and its series are ever read or written.
 */
using System;
using System.Text;
using System.Data;
using C1.Win.C1Chart;

using C1.Util.Localization;

namespace C1.Win.C1Chart
{
    internal class WizardProps
    {
        // workspace:
        private Chart2DTypeEnum m_type;
        /// <summary>
        /// Left false by the single-argument constructor, so createPie and createRadar presets are
        /// unstacked.
        /// </summary>
        private bool m_stacked;
        /// <summary>
        /// Holds the enum's zero value when no fit is passed. ApplyTo copies it onto every series
        /// whatever the chart type.
        /// </summary>
        private FitTypeEnum m_fit;
        /// <summary>
        /// Pie-only flag: ApplyTo gives series an offset of 20, and Test requires non-zero offsets.
        /// </summary>
        private bool m_sliced = false;
        private bool m_filled = false;
        private bool m_inverted = false;
        private bool m_is3d = false;

        public static WizardProps createPie(bool sliced, bool is3d)
        {
            // The object initializer runs after the constructor, so these flags override the
            // constructor's values.
            return new WizardProps(Chart2DTypeEnum.Pie) { m_sliced = sliced, m_is3d = is3d };
        }
        public static WizardProps createRadar(bool lines, bool symbols, bool filled)
        {
            return new WizardProps(Chart2DTypeEnum.Radar) { m_lines = lines, m_symbols = symbols, m_filled = filled };
        }
        public static WizardProps createInverted(Chart2DTypeEnum type, bool stacked)
        {
            return new WizardProps(type, stacked) { m_inverted = true };
        }
        public static WizardProps createBar3D(bool stacked, bool inverted)
        {
            return new WizardProps(Chart2DTypeEnum.Bar, stacked) { m_inverted = inverted, m_is3d = true };
        }
        public static WizardProps createArea3D(bool stacked)
        {
            return new WizardProps(Chart2DTypeEnum.Area, stacked) { m_is3d = true };
        }
        public static WizardProps createLine3D(bool stacked)
        {
            return new WizardProps(Chart2DTypeEnum.XYPlot, stacked) { m_symbols = false, m_is3d = true };
        }

        public Chart2DTypeEnum ChartType
        {
            get { return m_type; }
        }

        /// <summary>
        /// Lines and symbols default to on. createLine3D turns symbols off, and constructors
        /// without those arguments keep both on.
        /// </summary>
        private bool m_lines = true;
        private bool m_symbols = true;

        public WizardProps(Chart2DTypeEnum type)
        {
            m_type = type;
        }
        public WizardProps(Chart2DTypeEnum type, bool stacked)
        {
            m_type = type;
            m_stacked = stacked;
        }
        public WizardProps(Chart2DTypeEnum type, bool stacked, bool lines, bool symbols)
        {
            m_type = type;
            m_stacked = stacked;
            m_lines = lines;
            m_symbols = symbols;
        }
        public WizardProps(Chart2DTypeEnum type, bool stacked, bool lines, bool symbols, FitTypeEnum fit)
        {
            m_type = type;
            m_stacked = stacked;
            m_lines = lines;
            m_symbols = symbols;
            m_fit = fit;
        }

        public void ApplyTo(C1Chart chart)
        {
            // Paired with EndBatchUpdate at the end, so the many property changes below are
            // applied as one update.
            chart.StartBatchUpdate();
            chart.ChartGroups[0].ChartType = m_type;
            chart.ChartGroups[0].Stacked = m_stacked;
            chart.ChartArea.Inverted = m_inverted;

            // symbol_degree stays -1 when symbols are off. It becomes 0 when any series already
            // has a shape, so existing shapes are left alone. Otherwise it becomes the number of
            // SymbolShapeEnum values.
            int symbol_index = 1;
            int symbol_degree = -1;
            if (m_symbols)
            {
                foreach (ChartDataSeries ser in chart.ChartGroups[0].ChartData.SeriesList)
                {
                    if (!ser.SymbolStyle.Shape.Equals(SymbolShapeEnum.None))
                    {
                        symbol_degree = 0;
                        break;
                    }
                }
                if (symbol_degree == -1)
                {
                    symbol_degree = Enum.GetValues(typeof(SymbolShapeEnum)).Length;
                }
            }

            // If any series already has a non-zero offset, the existing offsets are kept instead
            // of all being set to 20.
            bool allvisible = true;
            if (m_sliced)
            {
                foreach (ChartDataSeries ser in chart.ChartGroups[0].ChartData.SeriesList)
                {
                    if (ser.Offset != 0)
                        allvisible = false;
                }
            }

            foreach (ChartDataSeries ser in chart.ChartGroups[0].ChartData.SeriesList)
            {
                if (m_lines)
                {
                    // Only a missing pattern is replaced, so an existing dashed or dotted pattern
                    // survives.
                    if (ser.LineStyle.Pattern == LinePatternEnum.None)
                        ser.LineStyle.Pattern = LinePatternEnum.Solid;
                }
                else
                    ser.LineStyle.Pattern = LinePatternEnum.None;
                if (m_symbols)
                {
                    // New shapes are assigned only when no series had one. For example, with a
                    // degree of 6 the index runs 1, 2, 3, 4, 5, 1, and so on.
                    if (ser.SymbolStyle.Shape == SymbolShapeEnum.None && symbol_degree > 0)
                    {
                        ser.SymbolStyle.Shape = (SymbolShapeEnum)symbol_index;
                        symbol_index = symbol_index % (symbol_degree - 1) + 1;
                    }
                }
                else
                    ser.SymbolStyle.Shape = SymbolShapeEnum.None;

                // Fit is written for every chart type, though Test compares it only for Area and
                // for line-drawing types.
                ser.FitType = m_fit;

                // Non-pie presets reset offsets to 0, so switching away from a sliced pie removes
                // the slices.
                if (m_sliced)
                {
                    if (allvisible)
                    {
                        ser.Offset = 20;
                    }
                }
                else
                {
                    ser.Offset = 0;
                }
            }
            // Written unconditionally, so any non-radar preset clears the radar fill.
            chart.ChartGroups[0].Radar.Filled = m_filled;

            if (m_is3d)
            {
                // The 45-degree angles and the depth of 20 are set only when the current view is
                // flat or shallow, so angles and depth already set are kept.
                if (chart.ChartArea.PlotArea.View3D.Rotation == 0
                    && chart.ChartArea.PlotArea.View3D.Elevation == 0)
                {
                    chart.ChartArea.PlotArea.View3D.Elevation = 45;
                    chart.ChartArea.PlotArea.View3D.Rotation = 45;
                }
                if (chart.ChartArea.PlotArea.View3D.Depth == 0)
                {
                    chart.ChartArea.PlotArea.View3D.Depth = 20;
                }
                // Use3D is always set explicitly, so a 2D preset turns off 3D left by an earlier
                // preset.
                chart.ChartGroups.Group0.Use3D = true;
            }
            else
            {
                chart.ChartGroups.Group0.Use3D = false;
            }

            chart.EndBatchUpdate();
        }

        /// <summary>
        /// Compares only the properties that matter for m_type and returns false at the first
        /// mismatch. A chart with no series passes every per-series check.
        /// </summary>
        public bool Test(C1Chart chart)
        {
            if (chart.ChartGroups[0].ChartType != m_type)
                return false;

            // Stacking is compared only for these five types.
            if (m_type == Chart2DTypeEnum.XYPlot ||
                m_type == Chart2DTypeEnum.Area ||
                m_type == Chart2DTypeEnum.Bar ||
                m_type == Chart2DTypeEnum.Radar ||
                m_type == Chart2DTypeEnum.Pie)
            {
                if (chart.ChartGroups[0].Stacked != m_stacked)
                    return false;
            }

            if (m_type == Chart2DTypeEnum.Area ||
                m_type == Chart2DTypeEnum.Bar ||
                m_type == Chart2DTypeEnum.XYPlot)
            {
                // Inversion is compared only for Area, Bar and XYPlot, although ApplyTo sets it
                // for every type.
                if (chart.ChartArea.Inverted != m_inverted)
                    return false;
            }

            foreach (ChartDataSeries ser in chart.ChartGroups[0].ChartData.SeriesList)
            {
                if ((m_type == Chart2DTypeEnum.Area) && (ser.FitType != m_fit))
                    return false;
                if ((m_type == Chart2DTypeEnum.XYPlot
                    || m_type == Chart2DTypeEnum.Bubble
                    || m_type == Chart2DTypeEnum.Polar
                    || m_type == Chart2DTypeEnum.Radar))
                {
                    // With lines on, each series must draw a line and carry the same fit. With
                    // lines off, any line pattern fails the match.
                    if (m_lines)
                    {
                        if (ser.FitType != m_fit)
                            return false;
                        if (ser.LineStyle.Pattern == LinePatternEnum.None)
                            return false;
                    }
                    else if (ser.LineStyle.Pattern != LinePatternEnum.None)
                        return false;
                }
                if ((m_type == Chart2DTypeEnum.XYPlot
                    || m_type == Chart2DTypeEnum.Bubble
                    || m_type == Chart2DTypeEnum.Polar
                    || m_type == Chart2DTypeEnum.Radar
                    || m_type == Chart2DTypeEnum.Step))
                {
                    // A Step preset compares symbols but not lines.
                    if (m_symbols && ser.SymbolStyle.Shape == SymbolShapeEnum.None)
                        return false;
                    if (!m_symbols && ser.SymbolStyle.Shape != SymbolShapeEnum.None)
                        return false;
                }
                // Every series must agree: all offset when sliced, none offset when not.
                if (m_type == Chart2DTypeEnum.Pie)
                {
                    if (m_sliced && ser.Offset == 0)
                        return false;
                    if (!m_sliced && ser.Offset != 0)
                        return false;
                }
            }

            if (m_type == Chart2DTypeEnum.Radar)
            {
                if (chart.ChartGroups[0].Radar.Filled != m_filled)
                    return false;
            }

            if (m_is3d)
            {
                if (!chart.ChartGroups.Group0.Use3D)
                    return false;
                if (chart.ChartArea.PlotArea.View3D.Depth == 0)
                    return false;
				if (chart.ChartArea.PlotArea.View3D.Rotation == 0
					&& chart.ChartArea.PlotArea.View3D.Elevation == 0)
					return false;
            }
            else
            {
				// A 2D preset rejects the chart only when depth, a non-zero angle and Use3D are
				// all present. A chart with leftover depth but Use3D off still matches.
				if(chart.ChartArea.PlotArea.View3D.Depth != 0)
				{
					if (chart.ChartArea.PlotArea.View3D.Rotation != 0
						|| chart.ChartArea.PlotArea.View3D.Elevation != 0)
					{
						if (chart.ChartGroups.Group0.Use3D)
							return false;
					}
				}
            }

            return true;
        }

        public string getInfo()
        {
            // Starts from the localized type name and appends localized suffixes. Types without a
            // case, such as Step, return an empty string.
            string res = "";
            switch(m_type)
            {
                case Chart2DTypeEnum.XYPlot:
					res = C1Localizer.GetString("X-Y chart");
                    if (m_lines)
                    {
						// A spline fit is described as smooth lines, and any other fit as plain
						// lines.
						if (m_fit == FitTypeEnum.Spline)
						{
							res += C1Localizer.GetString(", smooth lines");
						}
						else
						{
							res += C1Localizer.GetString(", lines");
						}
                    }
					if (m_symbols) res += C1Localizer.GetString(", symbols");
					if (m_stacked) res += C1Localizer.GetString(", stacked");
					if (m_is3d) res += C1Localizer.GetString(", 3D");
                    break;

                case Chart2DTypeEnum.Area:
					res = C1Localizer.GetString("Area chart");
					if (m_stacked) res += C1Localizer.GetString(", stacked");
					if (m_is3d) res += C1Localizer.GetString(", 3D");
                    break;

                case Chart2DTypeEnum.Bar:
					res = C1Localizer.GetString("Bar chart");
					if (m_stacked) res += C1Localizer.GetString(", stacked");
					if (m_is3d) res += C1Localizer.GetString(", 3D");
                    break;

                case Chart2DTypeEnum.Bubble:
					res = C1Localizer.GetString("Bubble chart");
					if (m_lines) res += C1Localizer.GetString(", lines");
                    break;

                case Chart2DTypeEnum.Candle:
					res = C1Localizer.GetString("Candle chart");
                    break;

                case Chart2DTypeEnum.HiLo:
					res = C1Localizer.GetString("Hi-low chart");
                    break;

                case Chart2DTypeEnum.HiLoOpenClose:
					res = C1Localizer.GetString("Hi-low-open-close chart");
                    break;

                // Pie captions carry no slicing or 3D suffix, so sliced and 3D pie presets share
                // one caption.
                case Chart2DTypeEnum.Pie:
					res = C1Localizer.GetString("Pie chart");
                    break;

                case Chart2DTypeEnum.Polar:
					res = C1Localizer.GetString("Polar chart");
					if (m_lines) res += C1Localizer.GetString(", lines");
					if (m_symbols) res += C1Localizer.GetString(", symbols");
                    break;

                case Chart2DTypeEnum.Radar:
					res = C1Localizer.GetString("Radar chart");
                    // A filled radar caption leaves out the lines and symbols suffixes.
                    if (m_filled)
						res += C1Localizer.GetString(", filled");
                    else
                    {
						if (m_lines) res += C1Localizer.GetString(", lines");
						if (m_symbols) res += C1Localizer.GetString(", symbols");
                    }
                    break;
            }
            return res;
        }
    }
}
