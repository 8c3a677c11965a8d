using System.Reflection;
using System.ComponentModel;
using C1.Win.C1Chart;
using C1.Win.C1Document.Serialization;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Implements a data series to be charted.
	/// </summary>
	public class ChartDataSeries : ChartObject
	{
		#region ** constants

		private const string c_Label = "Label";
		private const string c_Connected = "Connected";
		private const string c_DataLabel = "DataLabel";
		private const string c_Display = "Display";
		private const string c_FillStyle = "FillStyle";
		private const string c_FitType = "FitType";
		private const string c_LegendEntry = "LegendEntry";
		private const string c_LineStyle = "LineStyle";
		private const string c_SymbolStyle = "SymbolStyle";
		private const string c_Offset = "Offset";
		private const string c_Histogram = "Histogram";
		private const string c_PlotFilter = "PlotFilter";
		private const string c_PlotFilterMethod = "PlotFilterMethod";

		private const bool c_DefConnected = false;
		private const string c_DataValues = "DataValues";
		private const ChartSeriesDisplay c_DefDisplay = ChartSeriesDisplay.Show;
		private const ChartFitType c_DefFitType = ChartFitType.Line;
		private const bool c_DefLegendEntry = true;
		private const int c_DefOffset = 0;
		private const int c_DefPlotFilter = 1;
		private const ChartPlotFilterMethod c_DefPlotFilterMethod = ChartPlotFilterMethod.None;

		#endregion

		#region ** fields

		private string _label;
		private bool _connected;
		private ChartSeriesDisplay _display;
		private ChartFitType _fitType;
		private int _offset;
		private ChartPlotFilterMethod _plotFilterMethod;

		private ChartDataLabel _dataLabel;
		private ChartSeriesHistogram _histogram;
		private ChartFillStyle _fillStyle;
		private ChartLineStyle _lineStyle;
		private ChartSymbolStyle _symbolStyle;

		/// <summary>
		/// This initial value must stay equal to c_DefLegendEntry, or a new series would not count
		/// as default.
		/// </summary>
		private bool _legendEntry = true;
		/// <summary>
		/// This initial value must stay equal to c_DefPlotFilter, for the same reason.
		/// </summary>
		private int _plotFilter = 1;
		private readonly ChartDataValuesCollection _values = new ChartDataValuesCollection();

		private ChartDataSeriesCollection _parent;
		#endregion

		#region Costructor
		/// <summary>
		/// Initializes a new instance of the ChartDataSeries class.
		/// </summary>
		public ChartDataSeries()
		{
			Init();
		}

		/// <summary>
		/// Each child style object and the value collection reports its own changes under this
		/// series' property name, so the owner sees any nested edit as a change to this series.
		/// </summary>
		private void Init()
		{
			 this._dataLabel = new ChartDataLabel();
			 this._histogram = new ChartSeriesHistogram();
			 // The fill style is the only child constructed with a reference back to this series.
			 this._fillStyle = new ChartFillStyle(this);
			 this._lineStyle = new ChartLineStyle();
			 this._symbolStyle = new ChartSymbolStyle();
			 this._dataLabel.PropertyChanged += (sender, e) => OnPropertyChanged(c_DataLabel);
			 this._histogram.PropertyChanged += (sender, e) => OnPropertyChanged(c_Histogram);
			 this._fillStyle.PropertyChanged += (sender, e) => OnPropertyChanged(c_FillStyle);
			 this._lineStyle.PropertyChanged += (sender, e) => OnPropertyChanged(c_LineStyle);
			 this._symbolStyle.PropertyChanged += (sender, e) => OnPropertyChanged(c_SymbolStyle);
			 // Because _values is readonly and subscribed once here, it must never be replaced;
			 // loading and AssignFrom refill it in place.
			 this._values.CollectionChanged += (sender, e) => OnPropertyChanged(c_DataValues);
		}
		#endregion

		#region ** object model

		/// <summary>
		/// Setting Parent also rebinds the data label's base style, so labels take the chart's
		/// DefaultLabelStyle while attached and drop it when detached.
		/// </summary>
		internal ChartDataSeriesCollection Parent
		{
			get
			{
				return _parent;
			}
			set
			{
				// The field is stored before the base style is rebound.
				_parent = value;
				// A non-null collection must already be linked through Parent.Chart, otherwise
				// this line throws.
				_dataLabel.Style.SetBaseStyle(_parent == null ? null : _parent.Parent.Chart.DefaultLabelStyle);
			}
		}

		/// <summary>
		/// Gets or sets the Label of the series.
		/// </summary>
		[C1Description("ChartDataSeries.Label", "The label of the data series. Represents the title of the legend item.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public string Label
		{
			// An unchanged value returns early, so no change is reported for it; null and empty
			// are different values here.
			get { return _label; }
			set
			{
				if (_label == value)
					return;
				_label = value;
				OnPropertyChanged(c_Label);
			}
		}

		/// <exclude/>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeLabel() { return _label != null; }

		/// <exclude/>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetLabel() { this.Label = null; }

		/// <summary>
		/// Gets or sets a value whether the 3D series points are connected with lines.
		/// Valid for 3D Scatter chart with PointData layout only.
		/// </summary>
		[DefaultValue(false)]
		[C1Description("ChartDataSeries.Connected", "Indicates whether the 3D series points are connected with lines. (For 3D Scatter chart with PointData layout only.)")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool Connected
		{
			get { return _connected; }
			set
			{
				if (_connected == value)
					return;
				_connected = value;
				OnPropertyChanged(c_Connected);
			}
		}

		/// <summary>
		/// Gets a ChartDataValuesCollection collection object containing the data for this data series.
		/// </summary>
		[C1Description("ChartDataSeries.DataValues", "The collection of data values for the data series.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartDataValuesCollection DataValues
		{
			get { return _values; }
		}

		/// <exclude/>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeDataValues() { return this._values.Count > 0; }

		/// <summary>
		/// Gets a ChartDataLabel object determining the display of the labels.
		/// Valid for 2D chart styles only.
		/// </summary>
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		[C1Description("ChartDataSeries.DataLabel", "The data label object (for 2D charts only).")]
		public ChartDataLabel DataLabel
		{
			get { return _dataLabel; }
		}

		/// <exclude/>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeDataLabel() { return !_dataLabel.IsDefault; }

		/// <summary>
		/// Gets or sets a value that determines whether a serie is
		/// shown, hidden, or excluded from calculations. Valid for
		/// 2D chart styles only.
		/// </summary>
		[C1Description("ChartDataSeries.Display", "The display of the series (for 2D charts only). Used to show, hide or exclude charting of a data series.")]
		[DefaultValue(c_DefDisplay)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartSeriesDisplay Display
		{
			get { return _display; }
			set
			{
				if (_display == value)
					return;
				_display = value;
				OnPropertyChanged(c_Display);
			}
		}

		/// <summary>
		/// Gets a ChartFillStyle object determining the fill characteristics.
		/// </summary>
		[C1Description("ChartDataSeries.FillStyle", "The fill style of the data series (for 2D charts only).")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartFillStyle FillStyle
		{
			get { return _fillStyle; }
		}

		/// <exclude/>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeFillStyle() { return !_fillStyle.IsDefault; }

		/// <summary>
		/// Gets or sets an enumeration value that determines what type of shape to
		/// use to fit the chart data from this series. Valid for 2D chart
		/// styles only.
		/// </summary>
		[C1Description("ChartDataSeries.FitType", "The curve fit type (for 2D charts only).")]
		[DefaultValue(c_DefFitType)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartFitType FitType
		{
			get { return _fitType; }
			set
			{
				if (_fitType == value)
					return;
				_fitType = value;
				OnPropertyChanged(c_FitType);
			}
		}

		/// <summary>
		/// Gets or sets a value that determines whether this data series
		/// should be displayed in the legend. Valid for 2D chart styles only.
		/// </summary>
		[C1Description("ChartDataSeries.LegendEntry", "Indicates whether the series label appears in the legend (for 2D charts only).")]
		[DefaultValue(c_DefLegendEntry)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool LegendEntry
		{
			get { return _legendEntry; }
			set
			{
				if (_legendEntry == value)
					return;
				_legendEntry = value;
				OnPropertyChanged(c_LegendEntry);
			}
		}


		/// <summary>
		/// Gets a ChartLineStyle object determining the display characteristics for the series lines.
		/// </summary>
		[C1Description("ChartDataSeries.LineStyle", "The line style of the series, including color, thickness and pattern (for 2D charts or 3D Scatter charts with PointData layout).")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartLineStyle LineStyle
		{
			get { return _lineStyle; }
		}

		/// <exclude/>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeLineStyle() { return !_lineStyle.IsDefault; }

		/// <summary>
		/// Gets a ChartSymbolStyle object determining the display characteristics for the symbols in the series.
		/// </summary>
		[C1Description("ChartDataSeries.SymbolStyle", "The symbol style of the series, including color, size and shape (for 2D charts or 3D Scatter charts with PointData layout).")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartSymbolStyle SymbolStyle
		{
			get { return _symbolStyle; }
		}

		/// <exclude/>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeSymbolStyle() { return !_symbolStyle.IsDefault; }

		/// <summary>
		/// Gets or sets the data set offset for appropriate chart types.
		/// Valid for 2D Bar and Hi-Low chart types only.
		/// </summary>
		[C1Description("ChartDataSeries.Offset", "The series offset for appropriate charts (for 2D charts only).")]
		[DefaultValue(c_DefOffset)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public int Offset
		{
			get { return _offset; }
			set
			{
				if (_offset == value)
					return;
				_offset = value;
				OnPropertyChanged(c_Offset);
			}
		}

		/// <summary>
		/// Gets a ChartSeriesHistogram object determining the histogram components.
		/// Valid for 2D Histogram chart only.
		/// </summary>
		[C1Description("ChartDataSeries.Histogram", "The histogram settings for histogram chart (for 2D histogram charts only).")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartSeriesHistogram Histogram
		{
			get { return _histogram; }
		}

		/// <exclude/>
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeHistogram() { return !_histogram.IsDefault; }

		/// <summary>
		/// Gets or sets a plot filter value that optimizes plotting large data arrays.
		/// Valid for 2D scatter and line chart types only.
		/// </summary>
		[C1Description("ChartDataSeries.PlotFilter", "The plot filter value which optimizes plotting large data arrays (for 2D XY-plot only).")]
		[DefaultValue(c_DefPlotFilter)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public int PlotFilter
		{
			get { return _plotFilter; }
			set
			{
				if (_plotFilter == value)
					return;
				_plotFilter = value;
				OnPropertyChanged(c_PlotFilter);
			}
		}

		/// <summary>
		/// Gets or sets a plot filter method.
		/// Valid for 2D scatter and line chart types only.
		/// </summary>
		[C1Description("ChartDataSeries.PlotFilterMethod", "The plot filter method (for 2D XY-plot only).")]
		[DefaultValue(c_DefPlotFilterMethod)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartPlotFilterMethod PlotFilterMethod
		{
			get { return _plotFilterMethod; }
			set
			{
				if (_plotFilterMethod == value)
					return;
				_plotFilterMethod = value;
				OnPropertyChanged(c_PlotFilterMethod);
			}
		}

		/// <exclude/>
		internal override bool IsDefault
		{
			get
			{
				// Label and DataValues are tested through their ShouldSerialize methods, so null
				// and empty count as default for them.
				return base.IsDefault &&
					!ShouldSerializeLabel() &&
					!_connected &&
					_display == c_DefDisplay &&
					_fitType == c_DefFitType &&
					_legendEntry == c_DefLegendEntry &&
					_offset == c_DefOffset &&
					_plotFilter == c_DefPlotFilter &&
					_plotFilterMethod == c_DefPlotFilterMethod &&
					!ShouldSerializeDataValues() &&
					_histogram.IsDefault &&
					_symbolStyle.IsDefault &&
					_lineStyle.IsDefault &&
					_fillStyle.IsDefault &&
					_dataLabel.IsDefault;
			}
		}
		#endregion

		#region Other members
		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			// A null or empty label falls back to the base text, so unnamed series still show
			// something in lists.
			if (!string.IsNullOrEmpty(this._label))
				return this._label;
			return base.ToString();
		}

		/// <exclude/>
		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);

			ChartDataSeries src = source as ChartDataSeries;
			if (src == null)
				return;

			// Scalar fields are written directly, bypassing the setters, so no per-property change
			// notification is raised for them. Only the nested objects below can report changes
			// through their own events.
			this._label = src._label;
			this._connected = src._connected;
			this._display = src._display;
			this._fitType = src._fitType;
			this._legendEntry = src._legendEntry;
			this._offset = src._offset;
			this._plotFilter = src._plotFilter;
			this._plotFilterMethod = src._plotFilterMethod;

			// The nested objects are filled in place rather than replaced, which keeps the change
			// subscriptions made in Init attached.
			this._values.AssignFrom(src._values);
			this._histogram.AssignFrom(src._histogram);
			this._symbolStyle.AssignFrom(src._symbolStyle);
			this._lineStyle.AssignFrom(src._lineStyle);
			this._fillStyle.AssignFrom(src._fillStyle);
			this._dataLabel.AssignFrom(src._dataLabel);
		}
        #endregion Other members

        #region ** PropsTable

        internal override IC1PropsTable GetPropsTable() { return s_PropsTable; }

        private static readonly PropsTable<ChartDataSeries> s_PropsTable = new PropsTable<ChartDataSeries>();
        /// <summary>
        /// Maps each saved property name to a writer and a reader. The writers omit values equal to
        /// their defaults, so a saved definition holds only the differences. For example, an Offset
        /// of 0 and a PlotFilter of 1 produce no entries.
        /// </summary>
        internal class PropsTable<T> : C1PropsTable<T> where T: ChartDataSeries
        {
            public PropsTable()
            {
                // Label uses ShouldSerializeLabel instead of a default value. An empty string is
                // saved and read back as empty, while null is not written at all.
                RegisterProp(c_Label,
                    (w, o) => { if (o.ShouldSerializeLabel()) { w.WriteString(c_Label, o._label); } },
                    (r, o) => o._label = r.ReadString()
                    );

                RegisterProp(c_Connected,
                    (w, o) => w.WriteBool(c_Connected, o._connected, c_DefConnected),
                    (r, o) => o._connected = r.ReadBool()
                    );

                RegisterProp(c_Display,
                    (w, o) => w.WriteEnum(c_Display, o._display, c_DefDisplay),
                    (r, o) => o._display = r.ReadEnum<ChartSeriesDisplay>()
                    );

                RegisterProp(c_FitType,
                    (w, o) => w.WriteEnum(c_FitType, o._fitType, c_DefFitType),
                    (r, o) => o._fitType = r.ReadEnum<ChartFitType>()
                    );

                RegisterProp(c_LegendEntry,
                    (w, o) => w.WriteBool(c_LegendEntry, o._legendEntry, c_DefLegendEntry),
                    (r, o) => o._legendEntry = r.ReadBool()
                    );

                RegisterProp(c_Offset,
                    (w, o) => w.WriteInt(c_Offset, o._offset, c_DefOffset),
                    (r, o) => o._offset = r.ReadInt()
                    );

                RegisterProp(c_PlotFilter,
                    (w, o) => w.WriteInt(c_PlotFilter, o._plotFilter, c_DefPlotFilter),
                    (r, o) => o._plotFilter = r.ReadInt()
                    );

                RegisterProp(c_PlotFilterMethod,
                    (w, o) => w.WriteEnum(c_PlotFilterMethod, o._plotFilterMethod, c_DefPlotFilterMethod),
                    (r, o) => o._plotFilterMethod = r.ReadEnum<ChartPlotFilterMethod>()
                    );

                // The values are read into the existing readonly collection instead of into a new
                // one.
                RegisterProp(c_DataValues,
                    (w, o) => { if (o.ShouldSerializeDataValues()) { w.WriteCollection(c_DataValues, o._values); } },
                    (r, o) => r.ReadCollection(o._values)
                    );
                // Nested objects are written only when they differ from their defaults, and they
                // are read into the existing instances.
                RegisterProp(c_Histogram,
                    (w, o) => { if (o.ShouldSerializeHistogram()) { w.WriteObject(c_Histogram, o._histogram); } },
                    (r, o) => r.ReadObject(o._histogram)
                    );
                RegisterProp(c_SymbolStyle,
                    (w, o) => { if (o.ShouldSerializeSymbolStyle()) { w.WriteObject(c_SymbolStyle, o._symbolStyle); } },
                    (r, o) => r.ReadObject(o._symbolStyle)
                    );
                RegisterProp(c_LineStyle,
                    (w, o) => { if (o.ShouldSerializeLineStyle()) { w.WriteObject(c_LineStyle, o._lineStyle); } },
                    (r, o) => r.ReadObject(o._lineStyle)
                    );
                RegisterProp(c_FillStyle,
                    (w, o) => { if (o.ShouldSerializeFillStyle()) { w.WriteObject(c_FillStyle, o._fillStyle); } },
                    (r, o) => r.ReadObject(o._fillStyle)
                    );
                RegisterProp(c_DataLabel,
                    (w, o) => { if (o.ShouldSerializeDataLabel()) { w.WriteObject(c_DataLabel, o._dataLabel); } },
                    (r, o) => r.ReadObject(o._dataLabel)
                    );
            }
        }
        #endregion
    }
}
