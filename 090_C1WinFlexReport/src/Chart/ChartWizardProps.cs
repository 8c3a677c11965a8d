/*
 * Keeps five chart options for one group (chart type, lines, symbols, fit and slicing) and pushes
 * them onto a data series through ApplyTo. The setters store values without raising change
 * notifications. Reset restores everything except the chart type to the constants. IsDefault,
 * AssignFrom and the static PropsTable all cover the same five fields.
 */
using System.ComponentModel;
using C1.Win.Document.Serialization;

namespace C1.Win.FlexReport.Chart
{
	internal class ChartWizardProps : ChartObject
	{
        /// <summary>
        /// These names serve only as serialization keys here, since no setter raises a
        /// notification.
        /// </summary>
        private const string c_ChartType = "ChartType",
			c_Lines = "Lines",
			c_Symbols = "Symbols",
			c_Fit = "Fit",
			c_Sliced = "Sliced";

		private const C1.Win.FlexReport.Chart.Chart2DType c_DefChartType = Chart2DType.XYPlot;
		private const bool c_DefLines = true;
		private const bool c_DefSymbols = true;
		private const bool c_DefSliced = false;
		private const C1.Win.FlexReport.Chart.ChartFitType c_DefFit = C1.Win.FlexReport.Chart.ChartFitType.Line;
		#region ** fields
		// Reset to defaults updates below defaults
		private Chart2DType _chartType = c_DefChartType;
		private bool _lines = c_DefLines;
		private bool _symbols = c_DefSymbols;
		private ChartFitType _fit = c_DefFit;
		private bool _sliced = c_DefSliced;

		private readonly Chart2DGroup _parent;

		#endregion

		#region ** ctor

		/// <summary>
		/// The group is stored without a null check; ApplyTo reads its ChartType, so it must be
		/// non-null by the time ApplyTo runs.
		/// </summary>
		public ChartWizardProps(Chart2DGroup group)
		{
			_parent = group;
		}

		#endregion

		#region ** object model

		internal Chart2DGroup Parent
		{
			get { return _parent; }
		}

		[DefaultValue(c_DefChartType)]
		public Chart2DType ChartType
		{
			get { return _chartType; }
			// These are plain stores with no equality guard or notification, unlike the ChartPie
			// setters.
			set { _chartType = value; }
		}

		[DefaultValue(c_DefLines)]
		public bool Lines
		{
			get { return _lines; }
			set { _lines = value; }
		}

		[DefaultValue(c_DefSymbols)]
		public bool Symbols
		{
			get { return _symbols; }
			set { _symbols = value; }
		}

		[DefaultValue(c_DefFit)]
		public ChartFitType Fit
		{
			get { return _fit; }
			set { _fit = value; }
		}

		[DefaultValue(c_DefSliced)]
		public bool Sliced
		{
			get { return _sliced; }
			set { _sliced = value; }
		}

		/// <summary>
		/// The argument replaces the chart type, and the other four fields return to their
		/// constants. For example, Reset(Area) still leaves IsDefault false, because the default
		/// type is XYPlot.
		/// </summary>
		public void Reset(Chart2DType chartType)
		{
			_chartType = chartType;

			_lines = c_DefLines;
			_symbols = c_DefSymbols;
			_sliced = c_DefSliced;
			_fit = c_DefFit;
		}

		public void ApplyTo(ChartDataSeries series)
		{
			// With lines on, an existing non-None pattern is kept, and only None is turned into
			// Solid; with lines off, the pattern is always forced to None.
			if (_lines)
			{
				if (series.LineStyle.Pattern == C1.Win.FlexReport.Chart.ChartLinePattern.None)
				{
					series.LineStyle.Pattern = C1.Win.FlexReport.Chart.ChartLinePattern.Solid;
				}
			}
			else
			{
				series.LineStyle.Pattern = C1.Win.FlexReport.Chart.ChartLinePattern.None;
			}

			// Symbols follow the same rule: a None shape becomes Dot, any other shape is kept, and
			// turning symbols off forces None.
			if (_symbols)
			{
				if (series.SymbolStyle.Shape == C1.Win.FlexReport.Chart.ChartSymbolShape.None)
				{
					series.SymbolStyle.Shape = C1.Win.FlexReport.Chart.ChartSymbolShape.Dot;
				}
			}
			else
			{
				series.SymbolStyle.Shape = C1.Win.FlexReport.Chart.ChartSymbolShape.None;
			}

			// This tests the parent group's ChartType, not this object's _chartType. For example,
			// with lines off and the group set to Area, the fit is still applied.
			if (_lines || _parent.ChartType == C1.Win.FlexReport.Chart.Chart2DType.Area)
			{
				series.FitType = _fit;
			}

			// An unsliced setting writes 0 rather than leaving the series alone, so it clears any
			// offset the series already had.
			series.Offset = _sliced ? 20 : 0;
		}

		#endregion

		#region ** misc

		internal override bool IsDefault
		{
			get
			{
				// True only when the base part and all five fields equal their constants.
				return base.IsDefault &&
				       _chartType == c_DefChartType &&
				       _lines == c_DefLines &&
				       _symbols == c_DefSymbols &&
					   _sliced == c_DefSliced &&
					   _fit == c_DefFit;
			}
		}

		/// <summary>
		/// The base state is copied first, and a non-matching source copies nothing more. _parent
		/// is readonly and is not copied, so this object stays with its own group.
		/// </summary>
		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);
			var casted = source as ChartWizardProps;
			if (casted == null) return;

			_chartType = casted._chartType;
			_lines = casted._lines;
			_symbols = casted._symbols;
			_sliced = casted._sliced;
			_fit = casted._fit;
		}

		#endregion

		#region ** IC1Serializable impl

		/// <summary>
		/// A single static table is shared by all instances. Its readers assign fields directly, in
		/// the same way as the setters, which have no side effects.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();

		private class PropsTable : C1PropsTable<ChartWizardProps>
		{
			public PropsTable()
			{
				RegisterProp(c_ChartType, delegate(C1WriterBase w, ChartWizardProps o) { w.WriteEnum(c_ChartType, o._chartType, c_DefChartType); },
					delegate(C1ReaderBase r, ChartWizardProps o) { o._chartType = r.ReadEnum<Chart2DType>(); });
				RegisterProp(c_Lines, delegate(C1WriterBase w, ChartWizardProps o) { w.WriteBool(c_Lines, o._lines, c_DefLines); },
					delegate(C1ReaderBase r, ChartWizardProps o) { o._lines = r.ReadBool(); });
				RegisterProp(c_Symbols, delegate(C1WriterBase w, ChartWizardProps o) { w.WriteBool(c_Symbols, o._symbols, c_DefSymbols); },
					delegate(C1ReaderBase r, ChartWizardProps o) { o._symbols = r.ReadBool(); });
				RegisterProp(c_Sliced, delegate(C1WriterBase w, ChartWizardProps o) { w.WriteBool(c_Sliced, o._sliced, c_DefSliced); },
					delegate(C1ReaderBase r, ChartWizardProps o) { o._sliced = r.ReadBool(); });
				RegisterProp(c_Fit, delegate(C1WriterBase w, ChartWizardProps o) { w.WriteEnum(c_Fit, o._fit, c_DefFit); },
					delegate(C1ReaderBase r, ChartWizardProps o) { o._fit = r.ReadEnum<ChartFitType>(); });
			}
		}

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		#endregion
	}
}
