/*
 * Stores the choices made for a chart group: chart type, lines, symbols, fit and a sliced flag.
 * ApplyTo pushes these choices onto one data series, and Reset restores the defaults for a given
 * chart type. The properties are plain get/set with no change notification. IsDefault, AssignFrom
 * and the nested PropsTable each handle all five fields, and the table is shared by every instance
 * for saving and loading.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.FlexReport.Chart
{
	internal class ChartWizardProps : ChartObject
	{
		#region Serializer Const

		private const string c_ChartType = "ChartType";
		private const string c_Lines = "Lines";
		private const string c_Symbols = "Symbols";
		private const string c_Fit = "Fit";
		private const string c_Sliced = "Sliced";

		#endregion

		/// <summary>
		/// One static table serves all instances, since its delegates receive the target object as
		/// a parameter.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();

		private const Chart2DType c_DefChartType = Chart2DType.XYPlot;
		private const bool c_DefLines = true;
		private const bool c_DefSymbols = true;
		private const bool c_DefSliced = false;
		private const ChartFitType c_DefFit = ChartFitType.Line;

		private Chart2DType _chartType;
		/// <summary>
		/// Lines and symbols start at their true defaults through these initializers; _chartType,
		/// _fit and _sliced take the language defaults for their types instead.
		/// </summary>
		private bool _lines = c_DefLines;
		private bool _symbols = c_DefSymbols;
		private ChartFitType _fit;
		private bool _sliced;

		private readonly Chart2DGroup _parent;

		//------------------------------------------------------------------

		public ChartWizardProps(Chart2DGroup group)
		{
			// The group is kept so that ApplyTo can read its ChartType; it is read-only and is not
			// copied by AssignFrom.
			_parent = group;
		}

		//------------------------------------------------------------------

		internal Chart2DGroup Parent
		{
			get { return _parent; }
		}

		//------------------------------------------------------------------

		[DefaultValue(c_DefChartType)]
		public Chart2DType ChartType
		{
			get { return _chartType; }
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

		//------------------------------------------------------------------
		
		public void Reset(Chart2DType chartType)
		{
			// These literal values repeat c_DefLines, c_DefSymbols, c_DefSliced and c_DefFit, so a
			// changed default has to be changed here too; only the chart type comes from the
			// caller.
			_chartType	= chartType;
			_lines		= true;
			_symbols	= true;
			_sliced		= false;
			_fit		= ChartFitType.Line;
		}

		//------------------------------------------------------------------

		public void ApplyTo(ChartDataSeries series)
		{
			// Turning lines on keeps a series' existing non-None pattern and only sets Solid when
			// the pattern was None; turning them off always clears it to None.
			if (_lines)
			{
				if (series.LineStyle.Pattern == ChartLinePattern.None)
					series.LineStyle.Pattern = ChartLinePattern.Solid;
			}
			else
				series.LineStyle.Pattern = ChartLinePattern.None;

			// Symbols follow the same rule: an existing shape is kept, None becomes Dot, and
			// switching symbols off always sets None.
			if (_symbols)
			{
				if (series.SymbolStyle.Shape == ChartSymbolShape.None)
					series.SymbolStyle.Shape = ChartSymbolShape.Dot;
			}
			else
				series.SymbolStyle.Shape = ChartSymbolShape.None;

			// The fit is applied when lines are on, or when the parent group's ChartType (not the
			// stored _chartType) is Area; _parent is only dereferenced when _lines is false.
			if (_lines || _parent.ChartType == Chart2DType.Area)
				series.FitType = _fit;

			// Any existing series offset is overwritten: sliced gives 20, otherwise 0.
			series.Offset = _sliced ? 20 : 0;
		}

		//------------------------------------------------------------------

		#region overrides

		internal override bool IsDefault
		{
			get
			{
				// True only when the base state is default and all five fields match their
				// constants; for example, Reset(Chart2DType.Area) alone makes this false because
				// _chartType no longer equals XYPlot.
				return base.IsDefault
					&& _chartType == c_DefChartType
					&& _lines == c_DefLines
					&& _symbols == c_DefSymbols
					&& _sliced == c_DefSliced
					&& _fit == c_DefFit;
			}
		}

		//------------------------------------------------------------------
		
		public override void AssignFrom(ChartObject source)
		{
			// Base state is copied first; a source of another type leaves the five wizard fields
			// unchanged.
			base.AssignFrom(source);

			ChartWizardProps s = source as ChartWizardProps;
			if (s == null)
				return;

			_chartType = s._chartType;
			_lines = s._lines;
			_symbols = s._symbols;
			_sliced = s._sliced;
			_fit = s._fit;
		}

		//------------------------------------------------------------------

		internal override C1.Win.C1Document.Serialization.IC1PropsTable GetPropsTable()
		{ return s_PropsTable; }
		
		#endregion

		//------------------------------------------------------------------

		#region PropsTable

		private class PropsTable : C1.Win.C1Document.Serialization.C1PropsTable<ChartWizardProps>
		{
			public PropsTable()
			{
				// Each entry pairs a writer, which is given the field and its default constant,
				// with a reader that assigns the field directly.
				RegisterProp(
					ChartWizardProps.c_ChartType,
					delegate(C1Document.Serialization.C1WriterBase w, ChartWizardProps o)
					{
						w.WriteEnum<Chart2DType>(ChartWizardProps.c_ChartType, o._chartType, ChartWizardProps.c_DefChartType);
					},
					delegate(C1Document.Serialization.C1ReaderBase r, ChartWizardProps o)
					{
						o._chartType = r.ReadEnum<Chart2DType>();
					});

				//------------------------------------------------------------------

				RegisterProp(
					ChartWizardProps.c_Lines,
					delegate(C1Document.Serialization.C1WriterBase w, ChartWizardProps o)
					{
						w.WriteBool(ChartWizardProps.c_Lines, o._lines, ChartWizardProps.c_DefLines);
					},
					delegate(C1Document.Serialization.C1ReaderBase r, ChartWizardProps o)
					{
						o._lines = r.ReadBool();
					});

				RegisterProp(
					ChartWizardProps.c_Symbols,
					delegate(C1Document.Serialization.C1WriterBase w, ChartWizardProps o)
					{
						w.WriteBool(ChartWizardProps.c_Symbols, o._symbols, ChartWizardProps.c_DefSymbols);
					},
					delegate(C1Document.Serialization.C1ReaderBase r, ChartWizardProps o)
					{
						o._symbols = r.ReadBool();
					});

				RegisterProp(
					ChartWizardProps.c_Sliced,
					delegate(C1Document.Serialization.C1WriterBase w, ChartWizardProps o) 
					{ 
						w.WriteBool(ChartWizardProps.c_Sliced, o._sliced, ChartWizardProps.c_DefSliced); 
					},
					delegate(C1Document.Serialization.C1ReaderBase r, ChartWizardProps o)
					{ 
						o._sliced = r.ReadBool(); 
					});

				// Fit is registered after Sliced, not in field order; each registration is looked
				// up by its key string.
				RegisterProp(
					ChartWizardProps.c_Fit,
					delegate(C1Document.Serialization.C1WriterBase w, ChartWizardProps o)
					{
						w.WriteEnum<ChartFitType>(ChartWizardProps.c_Fit, o._fit, ChartWizardProps.c_DefFit);
					},
					delegate(C1Document.Serialization.C1ReaderBase r, ChartWizardProps o)
					{
						o._fit = r.ReadEnum<ChartFitType>();
					});
			}
		}

		#endregion
	}
}
