/*
 * Holds the settings of one chart series in a report: the data source and expressions that supply
 * X and Y values, a scripted label, chart type, visibility, symbol size and marker, three styles
 * and a hyperlink. Setters raise OnPropertyChanged only when the stored value changes, and
 * IScriptContextProvider.OnChanged feeds into the same notification. The nested PropsTable pairs
 * each persisted property with a writer and a reader lambda, and the ShouldSerialize/Reset methods
 * apply the same "is it set" tests for the component model. CopyTo pushes the visual settings into
 * a document-level series, and AfterRender and ResetState clear per-render values of the label and
 * hyperlink.
 */
using C1.Chart;
using C1.Win.Document;
using C1.Win.Document.Serialization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.FlexReport.ScriptEngine;

namespace C1.Win.FlexReport.FlexChart
{
	/// <summary>
	/// Represents a series on a chart.
	/// </summary>
	public class Series : ChartNamedObject, IScriptContextProvider, IStyleOwner
	{
		/// <summary>
		/// A null chart type means the series stores no type of its own; ShouldSerializeChartType
		/// and the ChartType writer treat only a non-null value as worth saving.
		/// </summary>
		private static readonly ChartType? c_DefChartType = null;
		private const SeriesVisibility c_DefVisibility = SeriesVisibility.Visible;
		/// <summary>
		/// Twips are 1/1440 inch, so the default of 150 is about 0.1 inch.
		/// </summary>
		private const double c_DefSymbolSize = 150;
		private const SymbolMarker c_DefSymbolMarker = SymbolMarker.Dot;

		/// <summary>
		/// Slot 0 backs YExpression and slots 1 to 3 back Y1Expression to Y3Expression. The array
		/// may be null or shorter than four, and GetYExpression returns null for any slot it lacks.
		/// </summary>
		private string[] _yExpressions;
		private string _dataSourceName;
		private string _xExpression;
		private ScriptStringValue _label;
		private ChartType? _chartType = c_DefChartType;
		private SeriesVisibility _visibility;
		double _symbolSize = c_DefSymbolSize;
		private SymbolMarker _symbolMarker;
		private ChartStyle _style;
		private ChartStyle _altStyle;
		private ChartStyle _symbolStyle;
		private ReportHyperlink _hyperlink;

		/// <summary>
		/// Initializes a new instance of the <see cref="Series"/> class.
		/// </summary>
		public Series()
		{
			// The label and hyperlink take this series as Owner, and the series implements
			// IScriptContextProvider, which supplies the report's script context and turns
			// OnChanged into a property change.
			_label = new ScriptStringValue { Owner = this };
			// The styles start with a null font parent; SetOwner links their fonts to the chart
			// field's font once the series is placed in a collection.
			_style = new ChartStyle(this, null);
			_altStyle = new ChartStyle(this, null);
			_symbolStyle = new ChartStyle(this, null);
			_hyperlink = new ReportHyperlink { Owner = this };
		}

		/// <summary>
		/// The component model finds ShouldSerialize&lt;Property&gt; and Reset&lt;Property&gt;
		/// methods by name. DataSourceName has a ShouldSerialize method but no Reset method.
		/// </summary>
		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeDataSourceName()
		{
			return !string.IsNullOrEmpty(_dataSourceName);
		}

		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeXExpression()
		{
			return !string.IsNullOrEmpty(_xExpression);
		}

		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetXExpression()
		{
			_xExpression = null;
		}

		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeYExpressions()
		{
			// An empty array counts as unset, the same as null. This matches the PropsTable
			// writer, which skips both.
			return _yExpressions != null && _yExpressions.Length > 0;
		}

		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetYExpressions()
		{
			_yExpressions = null;
		}

		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeChartType()
		{
			return _chartType.HasValue;
		}

		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetChartType()
		{
			_chartType = null;
		}

		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeStyle()
		{
			return _style.ShouldSerialize();
		}

		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetStyle()
		{
			_style.Reset();
		}

		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeAltStyle()
		{
			return _altStyle.ShouldSerialize();
		}

		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetAltStyle()
		{
			_altStyle.Reset();
		}

		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeSymbolStyle()
		{
			return _symbolStyle.ShouldSerialize();
		}

		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetSymbolStyle()
		{
			_symbolStyle.Reset();
		}

		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeHyperlink()
		{
			return _hyperlink.ShouldSerialize();
		}

		[System.Reflection.Obfuscation(Exclude = true), SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetHyperlink()
		{
			_hyperlink.Reset();
		}

		/// <summary>
		/// Every Series shares the single static table declared near the end of the class.
		/// </summary>
		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		private string GetYExpression(int index)
		{
			// Reading past the end returns null instead of throwing. For example, with two
			// expressions, GetYExpression(3) gives null.
			return _yExpressions != null && _yExpressions.Length > index ? _yExpressions[index] : null;
		}

		private void SetYExpression(int index, string value)
		{
			// The array grows to exactly index + 1 and keeps its existing entries; new slots start
			// as null. For example, a null array plus SetYExpression(2, "x") gives {null, null,
			// "x"}.
			if (_yExpressions == null)
			{
				_yExpressions = new string[index + 1];
			}
			else if (_yExpressions.Length <= index)
			{
				var a = new string[index + 1];
				for (var i = 0; i < _yExpressions.Length; i++)
				{
					a[i] = _yExpressions[i];
				}
				_yExpressions = a;
			}

			// String != compares contents, so assigning an equal string raises no change. The
			// array is still extended first, so setting slot 2 to null on a null array leaves a
			// three-slot all-null array with no notification, and HasYExpressions then reports
			// true.
			if (_yExpressions[index] != value)
			{
				_yExpressions[index] = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Completes rendering.
		/// </summary>
		internal virtual void AfterRender()
		{
			// Ends a render pass by deinitialising the label and calling the hyperlink's own
			// AfterRender.
			_label.Deinit();
			_hyperlink.AfterRender();
		}

		/// <summary>
		/// Resets object state.
		/// </summary>
		internal virtual void ResetState()
		{
			// Clears the evaluated values of the label and hyperlink. The expressions and styles
			// that produce them are left as they are.
			_label.ResetValue();
			_hyperlink.ResetValue();
		}

		#region overrides ----------------------------------------------

		/// <summary>
		/// Sets object owner.
		/// </summary>
		/// <param name="value">New owner value.</param>
		protected override void SetOwner(object value)
		{
			// The base call runs first because Field reads Owner. If Field is null, each style
			// font gets a null parent.
			base.SetOwner(value);
			var font = Field == null ? null : Field.Font;
			_style.Font.Parent = font;
			_altStyle.Font.Parent = font;
			_symbolStyle.Font.Parent = font;
		}

		/// <summary>
		/// CreateSame returns a blank Series, and AssignFrom then fills it from the source.
		/// </summary>
		public override object CreateSame() => new Series();

		public override void AssignFrom(object source)
		{
			// A source that is not a Series is ignored, and the target keeps its current values.
			var obj = source as Series;
			if (obj != null)
			{
				// The array is cloned so that SetYExpression on the copy cannot change the
				// source's slots. A shallow clone is enough because strings are immutable.
				_yExpressions = obj._yExpressions == null ? null : (string[])obj._yExpressions.Clone();
				_dataSourceName = obj._dataSourceName;
				_xExpression = obj._xExpression;
				// The label, styles and hyperlink are filled in place rather than replaced, so the
				// objects created in the constructor keep this series as their owner.
				_label.AssignFrom(obj._label);
				_chartType = obj._chartType;
				_visibility = obj._visibility;
				_symbolSize = obj._symbolSize;
				_symbolMarker = obj._symbolMarker;
				_style.AssignFrom(obj._style);
				_altStyle.AssignFrom(obj._altStyle);
				_symbolStyle.AssignFrom(obj._symbolStyle);
				_hyperlink.AssignFrom(obj._hyperlink);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void CopyTo(C1.Win.Document.FlexChart.Series dst)
		{
			// Only the chart type, Style, SymbolStyle, marker, size and visibility are copied.
			// AltStyle, the label, the expressions and the hyperlink are not passed to the
			// document series.
			dst.ChartType = _chartType;
			_style.CopyTo(dst.Style);
			_symbolStyle.CopyTo(dst.SymbolStyle);
			dst.SymbolMarker = _symbolMarker;
			dst.SymbolSize = _symbolSize;
			dst.Visibility = _visibility;
		}

		#endregion

		#region public -------------------------------------------------

		/// <summary>
		/// Gets the chart field that contains the series.
		/// </summary>
		public override FlexChartFieldBase Field
		{
			get
			{
				// Field is found through two owners: the series' owner must be a SeriesCollection,
				// and that collection's owner must be a FlexChartFieldBase. Otherwise Field is
				// null.
				var ownerColl = Owner as SeriesCollection;
				return ownerColl == null ? null : ownerColl.Owner as FlexChartFieldBase;
			}
		}

		/// <summary>
		/// Gets or sets the series's data source.
		/// </summary>
		[C1Category("Data")]
		[C1Description("FlexChartSeries.DataSource", "The series's data source. The default is to use the chart's data source.")]
		public string DataSourceName
		{
			get
			{
				return _dataSourceName;
			}
			set
			{
				if (_dataSourceName != value)
				{
					_dataSourceName = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets an expression that yields X data.
		/// </summary>
		[C1Category("Data")]
		[C1Description("FlexChartSeries.XExpression", "Specifies an expression used to obtain X data.")]
		public string XExpression
		{
			get
			{
				return _xExpression;
			}
			set
			{
				if (_xExpression != value)
				{
					_xExpression = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets whether Y expressions exist.
		/// </summary>
		[Browsable(false)]
		public bool HasYExpressions
		{
			get
			{
				// Uses the same test as ShouldSerializeYExpressions, so an empty array reports
				// false.
				return _yExpressions != null && _yExpressions.Length > 0;
			}
		}

		/// <summary>
		/// Gets or sets Y expressions.
		/// </summary>
		public string[] YExpressions
		{
			get
			{
				return _yExpressions;
			}
			set
			{
				// The array is compared by reference and stored without a copy. The caller and the
				// series therefore share it, and editing that array in place raises no change.
				if (_yExpressions != value)
				{
					_yExpressions = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets an expression that yields Y data.
		/// </summary>
		[C1Category("Data")]
		[C1Description("FlexChartSeries.YExpression", "Specifies an expression used to obtain Y data.")]
		public string YExpression
		{
			get
			{
				// The single-Y case uses slot 0 of the shared array. This lets a plain series and
				// a multi-value series such as a candle chart use the same storage.
				return GetYExpression(0);
			}
			set
			{
				SetYExpression(0, value);
			}
		}

		/// <summary>
		/// Gets or sets an expression that yields Y1 data.
		/// </summary>
		[C1Category("Additional")]
		[C1Description("FlexChartSeries.Y1Expression", "Specifies an expression used to obtain Y1 data for Hi-Lo, Hi-Lo-Open-Close, Candle and Bubble charts.")]
		public string Y1Expression
		{
			get
			{
				return GetYExpression(1);
			}
			set
			{
				SetYExpression(1, value);
			}
		}

		/// <summary>
		/// Gets or sets an expression that yields Y2 data.
		/// </summary>
		[C1Category("Additional")]
		[C1Description("FlexChartSeries.Y2Expression", "Specifies an expression used to obtain Y2 data for Hi-Lo, Hi-Lo-Open-Close and Candle charts.")]
		public string Y2Expression
		{
			get
			{
				return GetYExpression(2);
			}
			set
			{
				SetYExpression(2, value);
			}
		}

		/// <summary>
		/// Gets or sets an expression that yields Y3 data.
		/// </summary>
		[C1Category("Additional")]
		[C1Description("FlexChartSeries.Y3Expression", "Specifies an expression used to obtain Y3 data for Hi-Lo, Hi-Lo-Open-Close and Candle charts.")]
		public string Y3Expression
		{
			get
			{
				return GetYExpression(3);
			}
			set
			{
				SetYExpression(3, value);
			}
		}

		/// <summary>
		/// Gets or sets text or expression that yields series label.
		/// </summary>
		[C1Category("Data")]
		[C1Description("FlexChartSeries.Label", "Text or expression yielding the label of the series.")]
		public ScriptStringValue Label
		{
			get
			{
				return _label;
			}
			set
			{
				// The _label instance is never replaced. The reference check skips
				// self-assignment, and SetProp's result decides whether a change is raised.
				if (_label != value && _label.SetProp(value))
				{
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets series style.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("FlexChartSeries.Style", "Specifies the series style.")]
		public ChartStyle Style
		{
			get
			{
				return _style;
			}
		}

		/// <summary>
		/// Gets series alt style.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("FlexChartSeries.AltStyle", "Specifies the series alternative style.")]
		public ChartStyle AltStyle
		{
			get
			{
				return _altStyle;
			}
		}

		/// <summary>
		/// Gets or sets chart type for the series.
		/// </summary>
		[C1Category("Chart")]
		[C1Description("FlexChartSeries.ChartType", "Specifies the series chart type.")]
		public ChartType? ChartType
		{
			get
			{
				return _chartType;
			}
			set
			{
				if (_chartType != value)
				{
					_chartType = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets series visibility.
		/// </summary>
		[DefaultValue(c_DefVisibility)]
		[C1Category("Appearance")]
		[C1Description("FlexChartSeries.Visibility", "Specifies the series visibility.")]
		public SeriesVisibility Visibility
		{
			get
			{
				return _visibility;
			}
			set
			{
				if (_visibility != value)
				{
					_visibility = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets the style to use when rendering symbols.
		/// </summary>
		[C1Category("Symbol")]
		[C1Description("FlexChartSeries.SymbolStyle", "Specifies the series symbol style.")]
		public ChartStyle SymbolStyle
		{
			get { return _symbolStyle; }
		}

		/// <summary>
		/// Gets or sets the size in twips of the symbols used to render this Series.
		/// </summary>
		[DefaultValue(c_DefSymbolSize)]
		[C1Category("Symbol")]
		[C1Description("FlexChartSeries.SymbolSize", "Specifies the size (in twips) of the symbols used to render this Series.")]
		public double SymbolSize
		{
			get { return _symbolSize; }
			set
			{
				if (_symbolSize != value)
				{
					_symbolSize = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the shape of marker to use for each data point in the series.
		/// </summary>
		[DefaultValue(c_DefSymbolMarker)]
		[C1Category("Symbol")]
		[C1Description("FlexChartSeries.SymbolMarker", "Specifies the shape of marker to use for each data point in the series.")]
		public SymbolMarker SymbolMarker
		{
			get { return _symbolMarker; }
			set
			{
				if (_symbolMarker != value)
				{
					_symbolMarker = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the hyperlink associated with the series.
		/// </summary>
		[C1Category("Navigation")]
		[C1Description("FlexChartSeries.Hyperlink", "The hyperlink associated with the series.")]
		public ReportHyperlink Hyperlink
		{
			get { return _hyperlink; }
			set { }
		}

		#endregion

		#region IScriptContextProvider implementation ------------------

		/// <summary>
		/// Changes reported through the script-context interface become ordinary property-change
		/// notifications of this series.
		/// </summary>
		void IScriptContextProvider.OnChanged(object sender)
		{
			OnPropertyChanged();
		}

		ReportScriptContextBase IScriptContextProvider.ScriptContext
		{
			get
			{
				// A series that is not yet inside a report has no ParentReport, and then the
				// script context is null.
				var report = ParentReport;
				return report == null ? null : report.ScriptContext;
			}
		}

		#endregion

		#region PropsTable ---------------------------------------------

		/// <summary>
		/// One table per type is built once, and GetPropsTable hands it out for every instance.
		/// </summary>
		private static readonly PropsTable<Series> s_PropsTable = new PropsTable<Series>();

		internal class PropsTable<T> : ChartNamedObject.PropsTable<T>
			where T : Series
		{
			private const string c_YExpressions = "YExpressions";
			private const string c_DataSourceName = "DataSourceName";
			private const string c_XExpression = "XExpression";
			private const string c_Label = "Label";
			private const string c_ChartType = "ChartType";
			private const string c_Visibility = "Visibility";
			private const string c_SymbolSize = "SymbolSize";
			private const string c_SymbolMarker = "SymbolMarker";
			private const string c_Style = "Style";
			private const string c_AltStyle = "AltStyle";
			private const string c_SymbolStyle = "SymbolStyle";
			private const string c_Hyperlink = "Hyperlink";

			public PropsTable()
			{
				// The writer skips a null or empty array. The reader always assigns a new array,
				// so reading an empty collection gives an empty array rather than null.
				RegisterProp(
					c_YExpressions,
					(w, o) =>
					{
						if (o._yExpressions != null && o._yExpressions.Length > 0)
						{
							w.WriteCollection(c_YExpressions, o._yExpressions);
						}
					},
					(r, o) =>
					{
						var l = new List<string>();
						r.ReadCollection(l);
						o._yExpressions = l.ToArray();
					});
				// Null and empty names are not written, which matches
				// ShouldSerializeDataSourceName. On reading, the stored string replaces the field
				// directly without raising a change.
				RegisterProp(
					c_DataSourceName,
					(w, o) => w.WriteIfNotNullOrEmpty(c_DataSourceName, o._dataSourceName),
					(r, o) => o._dataSourceName = r.ReadString());
				RegisterProp(
					c_XExpression,
					(w, o) => w.WriteIfNotNullOrEmpty(c_XExpression, o._xExpression),
					(r, o) => o._xExpression = r.ReadString());
				RegisterProp(
					c_Label,
					(w, o) => { if (o._label.ShouldSerialize()) w.WriteObject(c_Label, o._label); },
					(r, o) => r.ReadObject(o._label));
				// A chart type is written only when it has a value, so a missing entry reads back
				// as the default null.
				RegisterProp(
					c_ChartType,
					(w, o) => { if (o.ShouldSerializeChartType()) w.WriteNullableEnum(c_ChartType, o._chartType); },
					(r, o) => o._chartType = r.ReadNullableEnum<ChartType>());
				// The writer is given the same default constant as the property's DefaultValue
				// attribute.
				RegisterProp(
					c_Visibility,
					(w, o) => w.WriteEnum(c_Visibility, o._visibility, c_DefVisibility),
					(r, o) => o._visibility = r.ReadEnum<SeriesVisibility>());
				// The symbol size is written with c_DefSymbolSize as its default. The reader
				// stores the value as read, with no range check.
				RegisterProp(
					c_SymbolSize,
					(w, o) => w.WriteDouble(c_SymbolSize, o._symbolSize, c_DefSymbolSize),
					(r, o) => o._symbolSize = r.ReadDouble());
				RegisterProp(
					c_SymbolMarker,
					(w, o) => w.WriteEnum(c_SymbolMarker, o._symbolMarker, c_DefSymbolMarker),
					(r, o) => o._symbolMarker = r.ReadEnum<SymbolMarker>());
				// Style objects are read into the instances built by the constructor, which keeps
				// their owner link and their font parents.
				RegisterProp(
					c_Style,
					(w, o) => { if (o.ShouldSerializeStyle()) w.WriteObject(c_Style, o._style); },
					(r, o) => r.ReadObject(o._style));
				RegisterProp(
					c_AltStyle,
					(w, o) => { if (o.ShouldSerializeAltStyle()) w.WriteObject(c_AltStyle, o._altStyle); },
					(r, o) => r.ReadObject(o._altStyle));
				RegisterProp(
					c_SymbolStyle,
					(w, o) => { if (o.ShouldSerializeSymbolStyle()) w.WriteObject(c_SymbolStyle, o._symbolStyle); },
					(r, o) => r.ReadObject(o._symbolStyle));
				// The hyperlink is written only when it reports ShouldSerialize. On reading, it is
				// filled in place, like the styles and the label.
				RegisterProp(
					c_Hyperlink,
					(w, o) => { if (o.ShouldSerializeHyperlink()) w.WriteObject(c_Hyperlink, o._hyperlink); },
					(r, o) => r.ReadObject(o._hyperlink));
			}
		}

		#endregion
	}
}
