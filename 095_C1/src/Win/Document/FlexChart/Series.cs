using System;
using System.Collections.Generic;
using System.Reflection;
using C1.Chart;
using C1.Win.Interop;
using System.ComponentModel;

namespace C1.Win.Document.FlexChart
{
	/// <summary>
	/// Defines a series drawn on the <see cref="FlexChart"/>.
	/// Define type of series and colors of items.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class Series : OwnedObject, ISeries, IStyleProvider
	{
		#region Constants

		private const C1.Chart.SeriesVisibility c_DefVisibility = C1.Chart.SeriesVisibility.Visible;
		private static readonly ChartType? c_DefChartType = null;
		/// <summary>
		/// The default size is in document units. ISeries.SymbolSize converts it to chart units and
		/// rounds it.
		/// </summary>
		private const double c_DefSymbolSize = 150f;
		private const C1.Chart.SymbolMarker c_DefSymbolMarker = C1.Chart.SymbolMarker.Dot;

		#endregion

		#region Fields

		private string _text;
		private ChartType? _chartType;
		private C1.Chart.SeriesVisibility _visibility = c_DefVisibility;
		private double _symbolSize = c_DefSymbolSize;
		private C1.Chart.SymbolMarker _symbolMarker = c_DefSymbolMarker;
		private C1Hyperlink _hyperlink;

		private ChartStyle _style = new ChartStyle();
		private ChartStyle _altStyle = new ChartStyle();
		private ChartStyle _symbolStyle = new ChartStyle();
		/// <summary>
		/// GetValues reads column 0 as the Y values and column 1 as the X values. A missing column
		/// yields null for that dimension.
		/// </summary>
		private List<SeriesColumn> _columns = new List<SeriesColumn>();

		/// <summary>
		/// When this is set, GetValues returns the calculated trend values instead of the raw
		/// columns.
		/// </summary>
		private C1.Chart.TrendLineCalculator _trendLineCalculator;

		#endregion

		#region Object Model

		/// <summary>
		/// Creates a new instance of <see cref="Series"/> class.
		/// </summary>
		public Series()
		{
			_chartType = c_DefChartType;
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Creates a new instance of <see cref="Series"/> object with the same parameters as this object.
		/// </summary>
		/// <returns>A new instance of <see cref="Series"/> object.</returns>
		public override object CreateSame()
		{
			return new Series();
		}

		/// <summary>
		/// Copies parameters from another instance of <see cref="Series"/>.
		/// </summary>
		/// <param name="source">The instance from which to copy parameters from.</param>
		public override void AssignFrom(object source)
		{
			// A null source or non-Series source is ignored. Columns and the trend line calculator
			// are not copied, and the hyperlink reference is shared rather than duplicated.
			Series newSeries = source as Series;
			if (newSeries == null) return;
			_text = newSeries._text;
			_chartType = newSeries._chartType;
			_visibility = newSeries._visibility;
			_symbolSize = newSeries._symbolSize;
			_symbolMarker = newSeries._symbolMarker;
			// Styles are copied into the existing instances so references from Style, AltStyle and
			// SymbolStyle stay valid.
			_style.AssignFrom(newSeries._style);
			_altStyle.AssignFrom(newSeries._altStyle);
			_symbolStyle.AssignFrom(newSeries._symbolStyle);
			_hyperlink = newSeries._hyperlink;
		}

		#endregion

		#region Public properties

		public SeriesCollection Owner
		{
			get { return (SeriesCollection)base.Owner; }
			internal set { base.Owner = value; }
		}

		/// <summary>
		/// Gets the owner chart of the object.
		/// </summary>
		public Chart Chart
		{
			// This is null while the series is not in a collection. The cast assumes the
			// collection's owner is a Chart.
			get { return Owner == null ? null : (Chart)Owner.Owner; }
		}

		/// <summary>
		/// Gets or sets the text of the series.
		/// </summary>
		public string Text
		{
			get { return _text; }
			set { _text = value; }
		}


		/// <summary>
		/// Gets or sets the chart type of this series. 
		/// </summary>
		/// <remarks>
		/// The ChartType property specifies how the series data is visualized in charts.
		/// <para>The default value is <b>null</b> which is used with <see cref="FlexChart"/> 
		/// means that global <see cref="FlexChart.ChartType"/> property also applies to this series chart type and in case of 
		/// <see cref="FlexPie"/> control <b>Column</b> chart type will be applied for this series.</para>
		/// </remarks>
		public ChartType? ChartType
		{
			get { return _chartType; }
			set { _chartType = value; }
		}

		/// <summary>
		/// Gets or sets the visibility of the series.
		/// </summary>
		/// <remarks>
		/// The <see cref="Visibility"/> property can be used to hide individual series when plotting data.
		/// </remarks>
		public C1.Chart.SeriesVisibility Visibility
		{
			get { return _visibility; }
			set
			{
				_visibility = value;
			}
		}

		/// <summary>
		/// Gets or sets the size of the symbol used to plot series points.
		/// </summary>
		public double SymbolSize
		{
			get { return _symbolSize; }
			set { _symbolSize = value; }
		}
		/// <summary>
		/// Gets or sets the marker used to render data points. 
		/// </summary>
		/// <remarks>
		/// You may find this option useful when printing charts in black and white, because it lets you distinguish data points by marker shape.
		/// </remarks>
		public C1.Chart.SymbolMarker SymbolMarker
		{
			get { return _symbolMarker; }
			set { _symbolMarker = value; }
		}

		/// <summary>
		/// Gets style of the series.
		/// </summary>
		public ChartStyle Style
		{
			get { return _style; }
		}

		/// <summary>
		/// Gets alternative style of of the series.
		/// </summary>
		public ChartStyle AltStyle
		{
			get { return _altStyle; }
		}
		/// <summary>
		/// Gets style of data symbols.
		/// </summary>
		public ChartStyle SymbolStyle
		{
			get { return _symbolStyle; }
		}
		/// <summary>
		/// Gets or sets hyperlink that will be rendered on series data points.
		/// </summary>
		public C1Hyperlink Hyperlink
		{
			get { return _hyperlink; }
			set { _hyperlink = value; }
		}
		/// <summary>
		/// Gets collection of series columns that belongs to this series.
		/// </summary>
		public List<SeriesColumn> Columns
		{
			get { return _columns; }
		}
		#endregion

		internal C1.Chart.TrendLineCalculator TrendLineCalculator
		{
			get { return _trendLineCalculator; }
			[System.Reflection.Obfuscation(Exclude = true)]
			[SmartAssembly.Attributes.DoNotObfuscate]
			set { _trendLineCalculator = value; }
		}

		#region ISeries interface

		/// <summary>
		/// The stacking group is always 0 and assignments are discarded.
		/// </summary>
		int ISeries.StackingGroup
		{
			get { return 0; }
			set { }
		}

		ChartType? ISeries.ChartType
		{
			get { return _chartType; }
			set { _chartType = value; }
		}

		C1.Chart.SeriesVisibility ISeries.Visibility
		{
			get { return _visibility; }
			set { _visibility = value; }
		}

		/// <summary>
		/// The engine's series name is the same field as Text.
		/// </summary>
		string ISeries.Name
		{
			get { return _text; }
			set { _text = value; }
		}

		string ISeries.LegendGroup
		{
			get { return string.Empty; }
			set { }
		}

		IDataLabel ISeries.DataLabel
		{
			get { return null; }
		}

		IAxis ISeries.AxisX
		{
			get { return null; }
		}

		IAxis ISeries.AxisY
		{
			get { return null; }
		}

		C1.Chart.IChart ISeries.Chart
		{
			get { return this.Chart; }
			set { throw new NotImplementedException(); }
		}

		/// <summary>
		/// Example: the default 150 goes through ToChartUnits and is rounded to an int. Setting it
		/// converts back, so fractions are lost on a round trip.
		/// </summary>
		int ISeries.SymbolSize
		{
			get { return (int)Math.Round(ChartBase.ToChartUnits(_symbolSize)); }
			set { _symbolSize = ChartBase.FromChartUnits(value); }
		}

		C1.Chart.SymbolMarker ISeries.SymbolMarker
		{
			get { return _symbolMarker; }
			set { _symbolMarker = value; }
		}

		bool ISeries.HasCustomSymbol
		{
			get { return false; }
		}

		object ISeries.DataSource
		{
			get { throw new NotImplementedException(); }
			set { throw new NotImplementedException(); }
		}

		string ISeries.Binding
		{
			get { throw new NotImplementedException(); }
			set { throw new NotImplementedException(); }
		}

		string ISeries.BindingX
		{
			get { throw new NotImplementedException(); }
			set { throw new NotImplementedException(); }
		}

		/// <summary>
		/// With a calculator, Calculate runs on every call with X from column 1 and Y from column
		/// 0, either possibly null. Dimension 0 then returns YVals, 1 returns XVals, and any other
		/// returns null.
		/// </summary>
		double[] ISeries.GetValues(int dim)
		{
            if (TrendLineCalculator != null)
            {
                var x = _columns.Count >= 0 && 1 < _columns.Count ? _columns[1].Values : null;
                var y = _columns.Count >= 0 && 0 < _columns.Count ? _columns[0].Values : null;
                TrendLineCalculator.Calculate(x, y);

                if (dim == 0)// y
                    return TrendLineCalculator.YVals;
                else if (dim == 1)
                    return TrendLineCalculator.XVals;
                else
                    return null;
            }

            // Without a calculator, a dimension past the last column returns null.
            if (_columns.Count < 0 || dim >= _columns.Count) return null;

			return _columns[dim].Values;
		}

		/// <summary>
		/// A dimension with no column is reported as Numeric.
		/// </summary>
		C1.Chart.DataType ISeries.GetDataType(int dim)
		{
			if (_columns.Count < 0 || dim >= _columns.Count) return DataType.Numeric;
			return _columns[dim].DataType;
		}


		object ISeries.GetItem(int i)
		{
			throw new NotImplementedException();
		}

		bool ISeries.OnSymbolRendering(IRenderEngine engine, int i, double x, double y)
		{
			return true;
		}

		void ISeries.OnSymbolRendered(IRenderEngine engine, int i, double x, double y)
		{
		}

		bool ISeries.OnRendering(IRenderEngine engine)
		{
			return true;
		}

		void ISeries.OnRendered(IRenderEngine engine)
		{
		}

		/// <summary>
		/// Each series contributes exactly one legend item, named by Text, whatever the index.
		/// </summary>
		string ISeries.GetLegendItemName(int index)
		{
			return _text;
		}

		string ISeries.GetLegendItemGroup(int index)
		{
			return string.Empty;
		}

		object ISeries.GetLegendItemImageSource(int index, ref _Size size)
		{
			return null;
		}

		/// <summary>
		/// The legend item uses the series Style, because GetStyle(null) falls through to it.
		/// </summary>
		_Style ISeries.GetLegendItemStyle(int index)
		{
			return ((IStyleProvider)this).GetStyle(null);
		}

		int ISeries.GetLegendItemLength()
		{
			return 1;
		}

		_Rect? ISeries.GetDataRect(_Rect currentRect)
		{
			return null;
		}
		#endregion

		#region IStyleProvider

		/// <summary>
		/// "AltStyle" always yields null. "Symbol" returns the symbol style alone. Every other name
		/// returns the series Style. None of these is combined with the chart's style, unlike
		/// labels and the legend.
		/// </summary>
		_Style IStyleProvider.GetStyle(string name)
		{
			if (name == "AltStyle") return null;
			if (name == "Symbol") return this.SymbolStyle.ToStyle();
			return this.Style.ToStyle();
		}

		void IStyleProvider.SetStyle(_Style style, string name)
		{
			throw new NotImplementedException();
		}


		#endregion
	}
	
}
