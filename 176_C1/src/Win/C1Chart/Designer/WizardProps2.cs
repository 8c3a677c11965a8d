/*
 * Describes chart presets for a type-and-subtype gallery and maps charts to and from them. Each
 * instance holds one combination of chart type, stacking, lines, symbols, fit, slicing, fill,
 * inversion, 3D, 100 percent and bar shape. The static arrays at the end are the galleries: the
 * type index 0 to 13 picks an array, and the subtype index is the position in it. ApplyTo writes a
 * preset into chart group 0 and its series, and Test reads the chart back against a preset. The
 * Find methods scan the arrays in order and select the first preset whose Test passes, while
 * GetInfo builds the localized caption of a preset.
 */
#nullable disable
using System.Windows.Forms;
using Localization = C1.Util.Localization;

namespace C1.Win.C1Chart.Designer
{
	/// <summary>
	/// Pre-defined chart view and its possible property values
	/// </summary>
	public class WizardProps2
	{
		/// <summary>
		/// The preset settings are set only by the constructors and by the object initializers in
		/// the create helpers.
		/// </summary>
		private Chart2DTypeEnum m_type;
		private bool m_stacked;
		private FitTypeEnum m_fit;
		private bool m_sliced;
		private bool m_filled;
		private bool m_inverted;
		private bool m_is3d;
		private bool m_is100;
		/// <summary>
		/// Inner radius for pie presets: 0 for a plain pie, 50 for a doughnut. Test only checks
		/// whether the chart's inner radius is zero or positive, so a doughnut preset matches any
		/// hole size.
		/// </summary>
		private int m_insideRadius;
		private BarAppearanceEnum m_bar;

		/// <summary>
		/// Lines and symbols default to true, so presets built from a type alone, or from a type
		/// and stacking, tell ApplyTo to show both. For example, the plain column preset turns a
		/// series line pattern of None into Solid and a symbol shape of None into Dot.
		/// </summary>
		private bool m_lines = true;
		private bool m_symbols = true;

		/// <summary>
		/// Walks props in order and stops at the first preset whose Test passes, selecting that
		/// position in lbSubtypes. A negative n leaves lbTypes alone; FindSubtype relies on this
		/// because the type is already chosen, while FindInGallery passes the gallery's type index
		/// so both lists change together. Returns false, changing nothing, if no preset matches.
		/// </summary>
		private static bool findInArray(
			WizardProps2[] props,
			int n, 
			C1Chart chart,
			ListBox lbTypes,
			ListBox lbSubtypes)
		{
			for(int i=0; i<props.Length; i++)
			{
				if(props[i].Test(chart))
				{
					if(n >= 0)
						lbTypes.SelectedIndex = n;
					lbSubtypes.SelectedIndex = i;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Find and select on the subtype gallery the appropriate subtype of the selected type for the current chart.
		/// </summary>
		public static void FindSubtype(
			C1Chart chart,
			ListBox lbTypes,
			ListBox lbSubtypes)
		{
			// A null chart leaves both lists untouched, whereas a chart that matches no preset
			// clears the subtype selection.
			if(chart == null)
				return;
			bool found = false;
			// The selected type index picks the gallery array, so the case order must stay in step
			// with the item order of lbTypes and with the indices FindInGallery passes. Any other
			// index, such as -1 when no type is selected, finds nothing.
			switch(lbTypes.SelectedIndex)
			{
				case 0:
					found = findInArray(propLine, -1, chart, lbTypes, lbSubtypes);
					break;
				case 1:
					found = findInArray(propXY, -1, chart, lbTypes, lbSubtypes);
					break;
				case 2:
					found = findInArray(propStep, -1, chart, lbTypes, lbSubtypes);
					break;
				case 3:
					found = findInArray(propColumn, -1, chart, lbTypes, lbSubtypes);
					break;
				case 4:
					found = findInArray(propBar, -1, chart, lbTypes, lbSubtypes);
					break;
				case 5:
					found = findInArray(propArea, -1, chart, lbTypes, lbSubtypes);
					break;
				case 6:
					found = findInArray(propPie, -1, chart, lbTypes, lbSubtypes);
					break;
				case 7:
					found = findInArray(propDoughnut, -1, chart, lbTypes, lbSubtypes);
					break;
				case 8:
					found = findInArray(propStock, -1, chart, lbTypes, lbSubtypes);
					break;
				case 9:
					found = findInArray(propPolar, -1, chart, lbTypes, lbSubtypes);
					break;
				case 10:
					found = findInArray(propGantt, -1, chart, lbTypes, lbSubtypes);
					break;
				case 11:
					found = findInArray(propCylindric, -1, chart, lbTypes, lbSubtypes);
					break;
				case 12:
					found = findInArray(propCone, -1, chart, lbTypes, lbSubtypes);
					break;
				case 13:
					found = findInArray(propPyramid, -1, chart, lbTypes, lbSubtypes);
					break;
			}
			// An index of -1 deselects every subtype when the chart fits no preset of the selected
			// type.
			if(!found)
				lbSubtypes.SelectedIndex = -1;
		}

		/// <summary>
		/// Find and select on type and subtype galleries the appropriate subtype for the current chart.
		/// </summary>
		public static void FindInGallery(
			C1Chart chart,
			ListBox lbTypes,
			ListBox lbSubtypes)
		{
			if(chart == null)
				return;
			// Galleries are tried in type order and the first match wins, so a preset that appears
			// in two galleries is found in the earlier one. For example, a flat, non-stacked,
			// non-inverted XY plot with solid lines, no symbols and the default fit matches
			// propLine[0], giving type 0 and subtype 0. It never reaches the identical entry
			// propXY[1].
			if(findInArray(propLine, 0, chart, lbTypes, lbSubtypes))
				return;
			if(findInArray(propXY, 1, chart, lbTypes, lbSubtypes))
				return;
			if(findInArray(propStep, 2, chart, lbTypes, lbSubtypes))
				return;
			if(findInArray(propColumn, 3, chart, lbTypes, lbSubtypes))
				return;
			if(findInArray(propBar, 4, chart, lbTypes, lbSubtypes))
				return;
			if(findInArray(propArea, 5, chart, lbTypes, lbSubtypes))
				return;
			if(findInArray(propPie, 6, chart, lbTypes, lbSubtypes))
				return;
			if(findInArray(propDoughnut, 7, chart, lbTypes, lbSubtypes))
				return;
			if(findInArray(propStock, 8, chart, lbTypes, lbSubtypes))
				return;
			if(findInArray(propPolar, 9, chart, lbTypes, lbSubtypes))
				return;
			if(findInArray(propGantt, 10, chart, lbTypes, lbSubtypes))
				return;
			if(findInArray(propCylindric, 11, chart, lbTypes, lbSubtypes))
				return;
			if(findInArray(propCone, 12, chart, lbTypes, lbSubtypes))
				return;
			if(findInArray(propPyramid, 13, chart, lbTypes, lbSubtypes))
				return;

			// No preset matched, so only a type is picked, from the type of chart group 0, and the
			// subtype list is left as it is. Polar and Radar go to 9, Gantt to 10 and Step to 2;
			// every other type falls back to 0.
			Chart2DTypeEnum t = chart.ChartGroups[0].ChartType;
			if(t == Chart2DTypeEnum.Polar || t == Chart2DTypeEnum.Radar)
				lbTypes.SelectedIndex = 9;
			else if(t == Chart2DTypeEnum.Gantt)
				lbTypes.SelectedIndex = 10;
			else if(t == Chart2DTypeEnum.Step)
				lbTypes.SelectedIndex = 2;
			else
				lbTypes.SelectedIndex = 0;
		}

		public Chart2DTypeEnum ChartType
		{
			get { return m_type; }
		}

		/// <summary>
		/// Define pie properties.
		/// </summary>
		public static WizardProps2 createPie(bool sliced, bool is3d, bool stacked)
		{
			// A pie preset keeps the inner radius at 0, so Test rejects any chart whose pie has a
			// hole.
			return new WizardProps2(Chart2DTypeEnum.Pie, stacked)
			{ m_sliced = sliced, m_is3d = is3d, m_insideRadius = 0 };
		}
		/// <summary>
		/// Define doughnut properties.
		/// </summary>
		public static WizardProps2 createDoughnut(bool sliced, bool is3d, bool stacked)
		{
			// Doughnuts are Pie charts with a non-zero inner radius. ApplyTo sets the radius to
			// 50, and Test accepts any positive value.
			return new WizardProps2(Chart2DTypeEnum.Pie, stacked)
			{ m_sliced = sliced, m_is3d = is3d, m_insideRadius = 50 };
		}
		/// <summary>
		/// Define radar properties.
		/// </summary>
		public static WizardProps2 createRadar(bool lines, bool symbols, bool filled)
		{
			// Stacking stays false for radar presets. When filled is true, Test skips the
			// per-series symbol check and GetInfo leaves lines and symbols out of the caption.
			return new WizardProps2(Chart2DTypeEnum.Radar)
			{ m_lines = lines, m_symbols = symbols, m_filled = filled };
		}
		/// <summary>
		/// Define inverted properties.
		/// </summary>
		public static WizardProps2 createInverted(Chart2DTypeEnum type, bool stacked)
		{
			return new WizardProps2(type, stacked)
			{ m_inverted = true };
		}
		/// <summary>
		/// Define 3D bar.
		/// </summary>
		public static WizardProps2 createBar3D(bool stacked, bool inverted)
		{
			return new WizardProps2(Chart2DTypeEnum.Bar, stacked)
			{ m_inverted = inverted, m_is3d = true };
		}
		/// <summary>
		/// Define cylindric bar
		/// </summary>
		public static WizardProps2 createCylindric(int stacked, bool inverted)
		{
			// The stacked code packs two flags: 0 gives unstacked bars, 1 stacked bars and 2 bars
			// stacked at 100 percent. For example, createCylindric(2, true) yields stacked, 100
			// percent, inverted 3D cylinders, which GetInfo captions as Cylindric chart, stacked,
			// 3D, 100 %.
			return new WizardProps2(Chart2DTypeEnum.Bar)
			{ m_inverted = inverted, m_is3d = true, m_stacked = stacked > 0, m_is100 = (stacked == 2), m_bar = BarAppearanceEnum.Cylinder };
		}
		/// <summary>
		/// Define cone bar
		/// </summary>
		public static WizardProps2 createCone(int stacked, bool inverted)
		{
			// Same stacked coding as createCylindric, with the Cone appearance.
			return new WizardProps2(Chart2DTypeEnum.Bar)
			{ m_inverted = inverted, m_is3d = true, m_stacked = stacked > 0, m_is100 = (stacked == 2), m_bar = BarAppearanceEnum.Cone };
		}
		/// <summary>
		/// Define pyramid bar
		/// </summary>
		public static WizardProps2 createPyramid(int stacked, bool inverted)
		{
			// Same stacked coding as createCylindric, with the Pyramid appearance.
			return new WizardProps2(Chart2DTypeEnum.Bar)
			{ m_inverted = inverted, m_is3d = true, m_stacked = stacked > 0, m_is100 = (stacked == 2), m_bar = BarAppearanceEnum.Pyramid };
		}
		/// <summary>
		/// Define 3D area
		/// </summary>
		public static WizardProps2 createArea3D(bool stacked)
		{
			return new WizardProps2(Chart2DTypeEnum.Area, stacked)
			{ m_is3d = true };
		}
		
		/// <summary>
		/// Define stacked 100% bar properties.
		/// </summary>
		public static WizardProps2 createBar100(bool is3d, bool inverted)
		{
			// Passing true to the constructor sets Stacked, so ApplyTo writes both Stacked and
			// Is100Percent as true.
			return new WizardProps2(Chart2DTypeEnum.Bar, true)
			{ m_is100 = true, m_is3d = is3d, m_inverted = inverted };
		}
		/// <summary>
		/// Define stacked 100% area properties.
		/// </summary>
		public static WizardProps2 createArea100(bool is3d)
		{
			return new WizardProps2(Chart2DTypeEnum.Area, true)
			{ m_is100 = true, m_is3d = is3d };
		}
		/// <summary>
		/// Define 3D line
		/// </summary>
		public static WizardProps2 createLine3D(bool stacked)
		{
			// The 3D line has lines but no symbols. Because Test skips the symbol check for 3D XY
			// presets, a 3D chart that shows symbols still matches it.
			return new WizardProps2(Chart2DTypeEnum.XYPlot, stacked)
			{ m_symbols = false, m_is3d = true };
		}
		/// <summary>
		/// Define Gantt chart.
		/// </summary>
		public static WizardProps2 createGantt(bool is3d)
		{
			// Both Gantt presets are inverted, and Test requires ChartArea.Inverted to be true for
			// a Gantt chart to match either of them.
			return new WizardProps2(Chart2DTypeEnum.Gantt)
			{ m_is3d = is3d, m_inverted = true };
		}
		/// <summary>
		/// Define 3D step chart.
		/// </summary>
		public static WizardProps2 createStep3D()
		{
			// Symbols are off, but as with the 3D line, Test ignores symbols when matching a 3D
			// step preset.
			return new WizardProps2(Chart2DTypeEnum.Step)
			{ m_symbols = false, m_is3d = true };
		}

		/// <summary>
		/// Construct.
		/// </summary>
		public WizardProps2(Chart2DTypeEnum type)
		{
			m_type = type;
		}
		/// <summary>
		/// Construct.
		/// </summary>
		public WizardProps2(Chart2DTypeEnum type, bool stacked)
		{
			m_type = type;
			m_stacked = stacked;
		}
		/// <summary>
		/// Construct.
		/// </summary>
		public WizardProps2(Chart2DTypeEnum type, bool stacked, bool lines, bool symbols)
		{
			m_type = type;
			m_stacked = stacked;
			m_lines = lines;
			m_symbols = symbols;
		}
		/// <summary>
		/// Construct.
		/// </summary>
		public WizardProps2(Chart2DTypeEnum type, bool stacked, bool lines, bool symbols, FitTypeEnum fit)
		{
			m_type = type;
			m_stacked = stacked;
			m_lines = lines;
			m_symbols = symbols;
			m_fit = fit;
		}
		/// <summary>
		/// Apply pre-defined properties to charting object.
		/// </summary>
		public void ApplyTo(C1Chart chart)
		{
			// Only chart group 0 and its series change. Type, stacking, inversion, the 100 percent
			// flag and bar appearance are written for every preset, even types that do not use
			// them, so applying a column preset after a cone preset puts the bar appearance back
			// to the column preset's value.
			chart.ChartGroups[0].ChartType = m_type;
			chart.ChartGroups[0].Stacked = m_stacked;
			chart.ChartArea.Inverted = m_inverted;
			chart.ChartGroups[0].Is100Percent = m_is100;
			chart.ChartGroups[0].Bar.Appearance = m_bar;

			foreach(ChartDataSeries sd in chart.ChartGroups[0].ChartData.SeriesList)
			{
				// When lines are on, a series keeps its existing line pattern and only None
				// becomes Solid, so custom dashes survive. When lines are off, the pattern is
				// forced to None.
				if(m_lines)
				{
					if(sd.LineStyle.Pattern == LinePatternEnum.None)
						sd.LineStyle.Pattern = LinePatternEnum.Solid;
				}
				else
					sd.LineStyle.Pattern = LinePatternEnum.None;
				
				// Symbols follow the same rule: an existing shape is kept, None becomes Dot, and a
				// preset without symbols clears every shape.
				if(m_symbols)
				{
					if(sd.SymbolStyle.Shape == SymbolShapeEnum.None)
						sd.SymbolStyle.Shape = SymbolShapeEnum.Dot;
				}
				else
					sd.SymbolStyle.Shape = SymbolShapeEnum.None;

				// The fit is written only when lines are drawn or the preset is an area. A
				// symbol-only preset such as propXY[0] leaves each series' fit type as it was.
				if(m_lines || m_type == Chart2DTypeEnum.Area)
					sd.FitType = m_fit;

				// A sliced preset sets every series offset to 20, and any other preset resets
				// offsets to 0. Test relies on this zero versus non-zero offset to tell sliced
				// pies from plain ones.
				if(m_sliced)
					sd.Offset = 20;
				else
					sd.Offset = 0;
			}
			// Radar fill and pie radius are written for every preset type, so any preset other
			// than a doughnut sets the inner radius to 0.
			chart.ChartGroups[0].Radar.Filled = m_filled;
			chart.ChartGroups[0].Pie.InnerRadius = m_insideRadius;
			Set3D(m_is3d, chart, 0);

		}
		/// <summary>
		/// Enable 3D mode for the given ChartGroup instance
		/// </summary>
		public static void Set3D(bool is3D, C1Chart chart, int gi)
		{
			// Enabling 3D fills in a view only where the current one would be flat: rotation and
			// elevation that are both 0 become 45 and 45, and a depth of 0 becomes 20. Non-zero
			// values are kept. These are the same conditions Test checks for 3D presets, so a
			// chart just given a 3D preset passes Test for it.
			if (is3D)
			{
				if (chart.ChartArea.PlotArea.View3D.Rotation == 0 && chart.ChartArea.PlotArea.View3D.Elevation == 0)
				{
					chart.ChartArea.PlotArea.View3D.Elevation = 45;
					chart.ChartArea.PlotArea.View3D.Rotation = 45;
				}
				if (chart.ChartArea.PlotArea.View3D.Depth == 0)
				{
					chart.ChartArea.PlotArea.View3D.Depth = 20;
				}
				chart.ChartGroups[gi].Use3D = true;
			}
			else
			{
				// Turning 3D off only clears Use3D and leaves rotation, elevation and depth as
				// they were.
				chart.ChartGroups[gi].Use3D = false;
			}
		}

		/// <summary>
		/// Check if chart properties corresponds to this view.
		/// </summary>
		public bool Test(C1Chart chart)
		{
			// Checks go from chart-wide to per-series and return false at the first mismatch.
			// Which properties count depends on the preset type: stacking is ignored for Step,
			// Gantt, Polar, Bubble and the stock types, and inversion matters only for XY, bar,
			// area and Gantt presets.
			if(chart.ChartGroups[0].ChartType != m_type)
				return false;
			if(m_type == Chart2DTypeEnum.XYPlot || m_type == Chart2DTypeEnum.Bar
				|| m_type == Chart2DTypeEnum.Area
				|| m_type == Chart2DTypeEnum.Radar
				|| m_type == Chart2DTypeEnum.Pie
				)
			{
				if(chart.ChartGroups[0].Stacked != m_stacked)
					return false;
			}
			if(m_type == Chart2DTypeEnum.XYPlot || m_type == Chart2DTypeEnum.Bar
				|| m_type == Chart2DTypeEnum.Area
				|| m_type == Chart2DTypeEnum.Gantt
				)
			{
				if(chart.ChartArea.Inverted != m_inverted)
					return false;
			}
			if(m_type == Chart2DTypeEnum.Area || m_type == Chart2DTypeEnum.Bar)
			{
				if(chart.ChartGroups[0].Is100Percent != m_is100)
					return false;
			}
			// Bar appearance must match exactly, which keeps the cylinder, cone and pyramid
			// galleries apart from the column and bar galleries even though all of them use the
			// Bar type.
			if(m_type == Chart2DTypeEnum.Bar && chart.ChartGroups[0].Bar.Appearance != m_bar)
			{
				return false;
			}
			if(m_type == Chart2DTypeEnum.Pie)
			{
				// Pie and doughnut presets share the Pie type and are told apart only by whether
				// the inner radius is zero.
				if(m_insideRadius == 0 && chart.ChartGroups[0].Pie.InnerRadius > 0)
					return false;
				if(m_insideRadius > 0 && chart.ChartGroups[0].Pie.InnerRadius == 0)
					return false;
			}

			// The per-series checks must hold for every series. With an empty series list they all
			// pass, and only the chart-wide checks decide.
			foreach(ChartDataSeries sd in chart.ChartGroups[0].ChartData.SeriesList)
			{
				if(m_type == Chart2DTypeEnum.Area)
				{
					if(sd.FitType != m_fit)
						return false;
				}

				// For these types, a preset with lines needs a visible pattern and the same fit on
				// every series, so a spline chart does not match a straight-line preset. A preset
				// without lines needs every pattern to be None.
				if(m_type == Chart2DTypeEnum.Bubble || m_type == Chart2DTypeEnum.Polar || m_type == Chart2DTypeEnum.Radar 
					|| m_type == Chart2DTypeEnum.XYPlot)
				{
					if(m_lines)
					{
						if(sd.FitType != m_fit)
							return false;
						if(sd.LineStyle.Pattern == LinePatternEnum.None)
							return false;
					}
					else
					{
						if(sd.LineStyle.Pattern != LinePatternEnum.None)
							return false;
					}
				}
				// Symbols are compared only for bubble, polar, unfilled radar, and non-3D XY or
				// step presets. Filled radar and 3D line or step presets accept any shapes.
				if(m_type == Chart2DTypeEnum.Bubble || m_type == Chart2DTypeEnum.Polar 
					|| (m_type == Chart2DTypeEnum.Radar && !m_filled)
					|| ((m_type == Chart2DTypeEnum.XYPlot || m_type == Chart2DTypeEnum.Step) && !m_is3d)
					)
				{
					if(m_symbols)
					{
						if(sd.SymbolStyle.Shape == SymbolShapeEnum.None)
							return false;
					}
					else
					{
						if(sd.SymbolStyle.Shape != SymbolShapeEnum.None)
							return false;
					}
				}
				if(m_type == Chart2DTypeEnum.Pie)
				{
					// A sliced preset needs every series offset to be non-zero, and a plain one
					// needs every offset to be 0. A pie with only some slices pulled out matches
					// neither.
					if(m_sliced  && sd.Offset == 0)
						return false;
					if(!m_sliced && sd.Offset != 0)
						return false;
				}
			}
			if(m_type == Chart2DTypeEnum.Radar && chart.ChartGroups[0].Radar.Filled != m_filled)
				return false;
			// A 3D preset requires Use3D together with a view that is not flat: depth must be
			// non-zero, and rotation and elevation must not both be zero, which is exactly what
			// Set3D produces.
			if(m_is3d)
			{
				if(! chart.ChartGroups.Group0.Use3D)
					return false;
				if(chart.ChartArea.PlotArea.View3D.Depth == 0)
					return false;
				if(chart.ChartArea.PlotArea.View3D.Rotation == 0 && chart.ChartArea.PlotArea.View3D.Elevation == 0)
					return false;
			}
			else
			{
				// For a flat preset, Use3D rules the chart out only when the view actually has
				// depth. With depth 0, or with rotation and elevation both 0, a chart with Use3D
				// on still matches the flat preset.
				if(chart.ChartArea.PlotArea.View3D.Depth != 0
					&& (chart.ChartArea.PlotArea.View3D.Rotation != 0 || chart.ChartArea.PlotArea.View3D.Elevation != 0)
					)
				{
					if (chart.ChartGroups.Group0.Use3D)
						return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Get the chart subtype description.
		/// </summary>
		public string GetInfo()
		{
			// Builds the caption from a base name plus comma-separated fragments in a fixed order,
			// each passed through C1Localizer.GetString. For example, propXY[4] yields X-Y chart,
			// smooth lines, symbols. A type with no case here returns an empty string.
			string info = "";
			switch(m_type)
			{
				case Chart2DTypeEnum.XYPlot:
					info = Localization.C1Localizer.GetString("X-Y chart");
					if (m_lines)
					{
						if (m_fit == FitTypeEnum.Spline)
							info += Localization.C1Localizer.GetString(", smooth lines");
						else
							info += Localization.C1Localizer.GetString(", lines");
					}
					if(m_symbols)
						info += Localization.C1Localizer.GetString(", symbols");
					if(m_stacked)
						info += Localization.C1Localizer.GetString(", stacked");
					if(m_is3d)
						info += Localization.C1Localizer.GetString(", 3D");
					break;
				case Chart2DTypeEnum.Area:
					info = Localization.C1Localizer.GetString("Area chart");
					if(m_stacked)
						info += Localization.C1Localizer.GetString(", stacked");
					if(m_is3d)
						info += Localization.C1Localizer.GetString(", 3D");
					if(m_is100)
						info += Localization.C1Localizer.GetString(", 100 %");
					break;
				case Chart2DTypeEnum.Bar:
					// Inversion adds nothing to any caption, so a column preset and its inverted
					// bar counterpart, such as propColumn[1] and propBar[1], get the same text.
					if(m_bar == BarAppearanceEnum.Rectangle)
						info = Localization.C1Localizer.GetString("Bar chart");
					else if (m_bar == BarAppearanceEnum.Cylinder)
						info = Localization.C1Localizer.GetString("Cylindric chart");
					else if(m_bar == BarAppearanceEnum.Cone)
						info = Localization.C1Localizer.GetString("Cone chart");
					else if (m_bar == BarAppearanceEnum.Pyramid)
						info = Localization.C1Localizer.GetString("Pyramidal chart");
					if(m_stacked)
						info += Localization.C1Localizer.GetString(", stacked");
					if(m_is3d)
						info += Localization.C1Localizer.GetString(", 3D");
					if(m_is100)
						info += Localization.C1Localizer.GetString(", 100 %");
					break;
				case Chart2DTypeEnum.Bubble:
					info = Localization.C1Localizer.GetString("Bubble chart");
					if (m_lines)
						info += Localization.C1Localizer.GetString(", lines");
					break;
				case Chart2DTypeEnum.Candle:
					info = Localization.C1Localizer.GetString("Candle chart");
					break;
				case Chart2DTypeEnum.HiLo:
					info = Localization.C1Localizer.GetString("Hi-low chart");
					break;
				case Chart2DTypeEnum.HiLoOpenClose:
					info = Localization.C1Localizer.GetString("Hi-low-open-close chart");
					break;
				// Doughnut presets also take this case, marked by the with hole fragment because
				// their inner radius is positive.
				case Chart2DTypeEnum.Pie:
					info = Localization.C1Localizer.GetString("Pie chart");
					if (m_sliced)
						info += Localization.C1Localizer.GetString(", sliced");
					if(m_insideRadius > 0)
						info += Localization.C1Localizer.GetString(", with hole");
					if(m_is3d)
						info += Localization.C1Localizer.GetString(", 3D");
					if(m_stacked)
						info += Localization.C1Localizer.GetString(", stacked");
					break;
				case Chart2DTypeEnum.Polar:
					info = Localization.C1Localizer.GetString("Polar chart");
					if(m_lines)
						info += Localization.C1Localizer.GetString(", lines");
					if(m_symbols)
						info += Localization.C1Localizer.GetString(", symbols");
					break;
				case Chart2DTypeEnum.Radar:
					info = Localization.C1Localizer.GetString("Radar chart");
					// A filled radar caption names only the fill; lines and symbols are listed
					// only for unfilled radar.
					if(m_filled)
						info += Localization.C1Localizer.GetString(", filled");
					else
					{
						if(m_lines)
							info += Localization.C1Localizer.GetString(", lines");
						if(m_symbols)
							info += Localization.C1Localizer.GetString(", symbols");
					}
					break;
				case Chart2DTypeEnum.Gantt:
					info = Localization.C1Localizer.GetString("Gantt chart");
					if(m_is3d)
						info += Localization.C1Localizer.GetString(", 3D");
					break;
				case Chart2DTypeEnum.Step:
					info = Localization.C1Localizer.GetString("Step chart");
					if(m_symbols)
						info += Localization.C1Localizer.GetString(", symbols");
					if(m_stacked)
						info += Localization.C1Localizer.GetString(", stacked");
					if(m_is3d)
						info += Localization.C1Localizer.GetString(", 3D");
					break;
			}
			return info;
		}

		/// <summary>
		/// Works like the ListBox findInArray but on indices: the position of the first preset that
		/// passes goes to subtype, and type is overwritten with n only when n is non-negative.
		/// Neither reference changes when nothing matches.
		/// </summary>
		private static bool findInArray(
			WizardProps2[] props,
			int n,
			C1Chart chart,
			ref int type,
			ref int subtype)
		{
			for(int i=0; i<props.Length; i++)
			{
				if(props[i].Test(chart))
				{
					if(n >= 0)
						type = n;
					subtype = i;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Find the appropriate subtype index of the given type index for the current chart.
		/// </summary>
		public static void FindSubtype(
			C1Chart chart,
			ref int type,
			ref int subtype)
		{
			// Follows the same flow as the ListBox FindSubtype, reading type as the gallery index
			// and setting subtype to -1 when no preset of that gallery matches. Type itself never
			// changes here, because findInArray receives -1.
			if(chart == null)
				return;
			bool found = false;
			switch(type)
			{
				case 0:
					found = findInArray(propLine, -1, chart, ref type, ref subtype);
					break;
				case 1:
					found = findInArray(propXY, -1, chart, ref type, ref subtype);
					break;
				case 2:
					found = findInArray(propStep, -1, chart, ref type, ref subtype);
					break;
				case 3:
					found = findInArray(propColumn, -1, chart, ref type, ref subtype);
					break;
				case 4:
					found = findInArray(propBar, -1, chart, ref type, ref subtype);
					break;
				case 5:
					found = findInArray(propArea, -1, chart, ref type, ref subtype);
					break;
				case 6:
					found = findInArray(propPie, -1, chart, ref type, ref subtype);
					break;
				case 7:
					found = findInArray(propDoughnut, -1, chart, ref type, ref subtype);
					break;
				case 8:
					found = findInArray(propStock, -1, chart, ref type, ref subtype);
					break;
				case 9:
					found = findInArray(propPolar, -1, chart, ref type, ref subtype);
					break;
				case 10:
					found = findInArray(propGantt, -1, chart, ref type, ref subtype);
					break;
				case 11:
					found = findInArray(propCylindric, -1, chart, ref type, ref subtype);
					break;
				case 12:
					found = findInArray(propCone, -1, chart, ref type, ref subtype);
					break;
				case 13:
					found = findInArray(propPyramid, -1, chart, ref type, ref subtype);
					break;
			}
			if(!found)
				subtype = -1;
		}

		/// <summary>
		/// Find the appropriate type and subtype indices for the current chart.
		/// </summary>
		public static void FindInGallery(
			C1Chart chart,
			ref int type,
			ref int subtype)
		{
			if(chart == null)
				return;
			if(findInArray(propLine, 0, chart, ref type, ref subtype))
				return;
			if(findInArray(propXY, 1, chart, ref type, ref subtype))
				return;
			if(findInArray(propStep, 2, chart, ref type, ref subtype))
				return;
			if(findInArray(propColumn, 3, chart, ref type, ref subtype))
				return;
			if(findInArray(propBar, 4, chart, ref type, ref subtype))
				return;
			if(findInArray(propArea, 5, chart, ref type, ref subtype))
				return;
			if(findInArray(propPie, 6, chart, ref type, ref subtype))
				return;
			if(findInArray(propDoughnut, 7, chart, ref type, ref subtype))
				return;
			if(findInArray(propStock, 8, chart, ref type, ref subtype))
				return;
			if(findInArray(propPolar, 9, chart, ref type, ref subtype))
				return;
			if(findInArray(propGantt, 10, chart, ref type, ref subtype))
				return;
			if(findInArray(propCylindric, 11, chart, ref type, ref subtype))
				return;
			if(findInArray(propCone, 12, chart, ref type, ref subtype))
				return;
			if(findInArray(propPyramid, 13, chart, ref type, ref subtype))
				return;

			// When no preset matches, only Gantt gets its own type, 10, and every other chart
			// type, including Polar, Radar and Step, maps to 0. Subtype keeps whatever value the
			// caller passed in.
			if(chart.ChartGroups[0].ChartType == Chart2DTypeEnum.Gantt)
				type = 10;
			else
				type = 0;
		}

		/// <summary>
		/// Line gallery
		/// </summary>
		public static WizardProps2[] propLine = new WizardProps2[]
			{
				new WizardProps2(Chart2DTypeEnum.XYPlot,  false, true, false),
				new WizardProps2(Chart2DTypeEnum.XYPlot,  false, true, true),
				createLine3D(false),
				new WizardProps2(Chart2DTypeEnum.XYPlot,  true, true, false),
				new WizardProps2(Chart2DTypeEnum.XYPlot,  true, true, true),
				createLine3D(true),
			};
		/// <summary>
		/// Point gallery
		/// </summary>
		public static WizardProps2[] propXY = new WizardProps2[]
			{
				new WizardProps2(Chart2DTypeEnum.XYPlot,  false, false, true),
				new WizardProps2(Chart2DTypeEnum.XYPlot,  false, true, false),
				new WizardProps2(Chart2DTypeEnum.XYPlot,  false, true, true),
				new WizardProps2(Chart2DTypeEnum.XYPlot,  false, true, false, FitTypeEnum.Spline),
				new WizardProps2(Chart2DTypeEnum.XYPlot,  false, true, true, FitTypeEnum.Spline),
				new WizardProps2(Chart2DTypeEnum.Bubble, false, false, true),
				new WizardProps2(Chart2DTypeEnum.Bubble, false, true, true),
			};

		/// <summary>
		/// Step gallery
		/// </summary>
		public static WizardProps2[] propStep = new WizardProps2[]
			{
				new WizardProps2(Chart2DTypeEnum.Step,  false, true, false),
				new WizardProps2(Chart2DTypeEnum.Step,  false, true, true),
				createStep3D(),
			};

		/// <summary>
		/// Column gallery
		/// </summary>
		public static WizardProps2[] propColumn = new WizardProps2[]
			{
				new WizardProps2(Chart2DTypeEnum.Bar,  false ),
				createBar3D(false, false),
				new WizardProps2(Chart2DTypeEnum.Bar,  true ),
				createBar3D(true, false),
				createBar100(false, false),
				createBar100(true, false),
			};

		/// <summary>
		/// Bar gallery
		/// </summary>
		public static WizardProps2[] propBar = new WizardProps2[]
			{
				createInverted(Chart2DTypeEnum.Bar,  false ),
				createBar3D(false, true),
				createInverted(Chart2DTypeEnum.Bar,  true ),
				createBar3D(true, true),
				createBar100(false, true),
				createBar100(true, true),
			};
		/// <summary>
		/// Area gallery
		/// </summary>
		public static WizardProps2[] propArea = new WizardProps2[]
			{
				new WizardProps2(Chart2DTypeEnum.Area, false),
				createArea3D(false),
				new WizardProps2(Chart2DTypeEnum.Area, true),
				createArea3D(true),
				createArea100(false),
				createArea100(true),
			};
		/// <summary>
		/// Stock gallery
		/// </summary>
		public static WizardProps2[] propStock = new WizardProps2[]
			{
				new WizardProps2(Chart2DTypeEnum.HiLo),
				new WizardProps2(Chart2DTypeEnum.HiLoOpenClose),
				new WizardProps2(Chart2DTypeEnum.Candle),
			};

		/// <summary>
		/// Pie gallery
		/// </summary>
		public static WizardProps2[] propPie = new WizardProps2[]
			{
				createPie(false, false, false),
				createPie(false, true, false),
				createPie(true, false, false),
				createPie(true, true, false),
				createPie(false, false, true),
				createPie(false, true, true),
			};
		/// <summary>
		/// Doughnut gallery
		/// </summary>
		public static WizardProps2[] propDoughnut = new WizardProps2[]
			{
				createDoughnut(false, false, false),
				createDoughnut(false, true, false),
				createDoughnut(true, false, false),
				createDoughnut(true, true, false),
				createDoughnut(false, false, true),
			};
		/// <summary>
		/// Polar gallery
		/// </summary>
		public static WizardProps2[] propPolar = new WizardProps2[]
			{
				new WizardProps2(Chart2DTypeEnum.Polar, false, false, true),
				new WizardProps2(Chart2DTypeEnum.Polar, false, true, false),
				new WizardProps2(Chart2DTypeEnum.Polar, false, true, true),
				createRadar(true, false, false) ,
				createRadar(true, true, false),
				createRadar(true, false, true),
			};
		/// <summary>
		/// Gantt gallery
		/// </summary>
		public static WizardProps2[] propGantt = new WizardProps2[]
			{
				createGantt(false),
				createGantt(true),
			};

		/// <summary>
		/// Cylindric bar gallery
		/// </summary>
		public static WizardProps2[] propCylindric = new WizardProps2[]
			{
				createCylindric(0, false),
				createCylindric(1, false),
				createCylindric(2, false),
				createCylindric(0, true),
				createCylindric(1, true),
				createCylindric(2, true),
			};
		/// <summary>
		/// Cone bar gallery
		/// </summary>
		public static WizardProps2[] propCone = new WizardProps2[]
			{
				createCone(0, false),
				createCone(1, false),
				createCone(2, false),
				createCone(0, true),
				createCone(1, true),
				createCone(2, true),
			};
		/// <summary>
		/// Pyramid gallery
		/// </summary>
		public static WizardProps2[] propPyramid = new WizardProps2[]
			{
				createPyramid(0, false),
				createPyramid(1, false),
				createPyramid(2, false),
				createPyramid(0, true),
				createPyramid(1, true),
				createPyramid(2, true),
			};
	}
}
