/*
 * Holds the user-set options of one chart axis and hands layout, rendering, value conversion and
 * label formatting to an AxisRenderer created in the constructor. Most setters store the new value
 * and, when it differs, ask the owning FlexChart to redraw. The five ChartStyle objects do the
 * same through their PropertyChanged handlers. The chart reaches the axis through the explicit
 * IAxis and IStyleProvider members. These pass data ranges, sizes and rectangles on to the
 * renderer and read back actual limits, tick values, formatted labels and merged styles. The axis
 * stores the raw data range itself so it stays readable after the renderer has adjusted its
 * limits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using C1.Chart;
using C1.Win.Chart.Localization;

namespace C1.Win.Chart
{
    /// <summary>
    /// Contains an <see cref="FlexChart"/> axis values.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Axis : IAxis2
    {
        /// <summary>
        /// Builds the five style objects before the renderer. Field initializers have already run
        /// by then, so the renderer is handed an axis whose options hold their declared defaults.
        /// </summary>
        public Axis()
        {
            _style = new ChartStyle();
            // Subscribing here means any change made through Style, such as a new stroke, redraws
            // the chart without a separate call. The handler ignores its arguments, so every
            // property change on the style triggers the same Invalidate.
            _style.PropertyChanged += delegate (object s, PropertyChangedEventArgs e)
            {
                Invalidate();
            };
            _groupStyle = new ChartStyle();
            _groupStyle.PropertyChanged += delegate (object s, PropertyChangedEventArgs e)
            {
                Invalidate();
            };

            // Both grid styles get a one-item name list that the axis, group and title styles do
            // not. Its effect lies inside ChartStyle.
            _majorGridStyle = new ChartStyle(new string[] { "Font" });
            _majorGridStyle.PropertyChanged += delegate (object s, PropertyChangedEventArgs e)
            {
                Invalidate();
            };
            _minorGridStyle = new ChartStyle(new string[] { "Font" });
            _minorGridStyle.PropertyChanged += delegate (object s, PropertyChangedEventArgs e)
            {
                Invalidate();
            };
            // The title style also backs the "_Title" and "Title" names in GetStyle and SetStyle
            // below.
            _tstyle = new ChartStyle();
            _tstyle.PropertyChanged += delegate (object s, PropertyChangedEventArgs e)
            {
                Invalidate();
            };
            // The renderer is given this axis and is the only place that actual limits, layout
            // rectangles, custom labels and grouped labels are kept. Most IAxis members below are
            // thin forwards to it.
            _axrend = new AxisRenderer(this);
        }
        #region convert
        /// <summary>
        /// Convert the value from current axis domain to <see cref="ActualMin"/> and <see cref="ActualMax"/> range
        /// </summary>
        /// <param name="val">value to convert</param>
        /// <returns>converted value</returns>
        public double Convert(double val)
        {
            // The result comes from the renderer's current limits, so it changes after
            // UpdateActualLimits or Layout updates them.
            return _axrend.Convert(val);
        }
        /// <summary>
        /// Convert the value from <see cref="ActualMin"/> and <see cref="ActualMax"/> range to min to max range
        /// </summary>
        /// <param name="val">value to convert</param>
        /// <returns>converted value</returns>
        public double ConvertBack(double val)
        {
            // Inverse of Convert, computed by the same renderer. A value passed through Convert
            // and then ConvertBack returns to the axis domain only while the renderer's limits are
            // unchanged in between.
            return _axrend.ConvertBack(val);
        }
        #endregion

        #region properties
        /// <summary>
        /// Gets or sets the axis position.
        /// </summary>
        [DefaultValue(Position.Auto)]
        [C1Description("Axis.Position", "Gets or sets the axis position.")]
        public Position Position
        {
            get
            {
                return _position;
            }
            set
            {
                // Only a real change redraws, so assigning the current value again costs nothing.
                if (_position != value)
                {
                    this._position = value;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the axis type.
        /// </summary>
        [C1Description("Axis.AxisType", "Gets or sets the axis type.")]
        public virtual AxisType AxisType
        {
            get
            {
                return _axisType;
            }
            // Settable only inside the assembly, and unlike the public options it does not call
            // Invalidate. A change of type becomes visible only on the next redraw caused by
            // something else.
            internal set
            {
                _axisType = value;
            }
        }

        /// <summary>
        /// Gets or sets the value at which an axis crosses the perpendicular axis.
        /// </summary>
        [DefaultValue(double.NaN)]
        [C1Description("Axis.Origin", "Gets or sets the value at which an axis crosses the perpendicular axis.")]
        public double Origin
        {
            get
            {
                return _origin;
            }
            set
            {
                // NaN is the unset value. Because NaN != NaN is true, assigning NaN while the
                // field already holds NaN still passes this test and triggers a redraw. The same
                // holds for Min, Max, MajorUnit, MinorUnit and LogBase.
                if (_origin != value)
                {
                    _origin = value;
                    Invalidate();
                }
            }
        }


        /// <summary>
        /// Gets or sets a value indicating whether the axis is reversed (top to bottom or right to left).
        /// </summary>
        [DefaultValue(false)]
        [C1Description("Axis.Reversed", "Gets or sets a value indicating whether the axis is reversed (top to bottom or right to left).")]
        public bool Reversed
        {
            get
            {
                return _reversed;
            }
            set
            {
                if (_reversed != value)
                {
                    _reversed = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the axis labels are visible.
        /// </summary>
        [DefaultValue(true)]
        [C1Description("Axis.Labels", "Gets or sets a value indicating whether the axis labels are visible.")]
        public bool Labels
        {
            get
            {
                return _labels;
            }
            set
            {
                if (_labels != value)
                {
                    _labels = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the rotation angle of the axis labels.
        /// </summary>
        [DefaultValue(0d)]
        [C1Description("Axis.LabelAngle", "Gets or sets the rotation angle of the axis labels.")]
        public double LabelAngle
        {
            get
            {
                return _labelAngle;
            }
            set
            {
                // The angle is stored as given, with no wrapping or range check. For example, 370
                // is kept as 370 rather than 10.
                if (_labelAngle != value)
                {
                    _labelAngle = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the minimum axis value is always labeled.
        /// </summary>
        [C1Description("Axis.LabelMin", "Gets or sets whether the minimum axis value is always labeled.")]
        [DefaultValue(false)]
        public bool LabelMin
        {
            get
            {
                return _labelMin;
            }
            set
            {
                if (_labelMin != value)
                {
                    this._labelMin = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the maximum axis value is always labeled.
        /// </summary>
        [C1Description("Axis.LabelMax", "Gets or sets whether the maximum axis value is always labeled.")]
        [DefaultValue(false)]
        public bool LabelMax
        {
            get
            {
                return _labelMax;
            }
            set
            {
                if (_labelMax != value)
                {
                    this._labelMax = value;
                    this.Invalidate();
                }
            }
        }


        /// <summary>
        /// Gets or sets the format string used for the axis labels.
        /// </summary>
        [DefaultValue("")]
        [C1Description("Axis.Format", "Gets or sets the format string used for the axis labels.")]
        public string Format
        {
            get
            {
                return _format;
            }
            set
            {
                // String inequality compares by value, so a new string with the same text does not
                // redraw. Null and "" count as different values.
                if (_format != value)
                {
                    _format = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the title text shown next to the axis.
        /// </summary>
        [DefaultValue("")]
        [C1Description("Axis.Title", "Gets or sets the title text shown next to the axis.")]
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                if (_title != value)
                {
                    _title = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the tick length.
        /// </summary>
        [DefaultValue(4)]
        [C1Description("Axis.TickLength", "Gets or sets the tick length.")]
        public int TickLength
        {
            get
            {
                return _tickLength;
            }
            set
            {
                // Any int is accepted as given. No range is enforced here.
                if (_tickLength != value)
                {
                    _tickLength = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets the axis title style.
        /// </summary>
        [C1Description("Axis.TitleStyle", "Gets the axis title style.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ChartStyle TitleStyle
        {
            get
            {
                // Always returns the instance made in the constructor. The Content serialization
                // attribute makes the designer write the style's own properties instead of
                // replacing the object.
                return _tstyle;
            }
        }

        /// <summary>
        /// Gets or sets the location of the axis tick marks.
        /// </summary>
        [DefaultValue(TickMark.Outside)]
        [C1Description("Axis.MajorTickMarks", "Gets or sets the location of the axis tick marks.")]
        public TickMark MajorTickMarks
        {
            get
            {
                return _majorTickMarks;
            }
            set
            {
                if (_majorTickMarks != value)
                {
                    _majorTickMarks = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the axis includes grid lines.
        /// </summary>
        [DefaultValue(false)]
        [C1Description("Axis.MajorGrid", "Gets or sets a value indicating whether the axis includes grid lines.")]
        public bool MajorGrid
        {
            get
            {
                return _majorGrid;
            }
            set
            {
                if (_majorGrid != value)
                {
                    _majorGrid = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets the major grid style.
        /// </summary>
        [C1Description("Axis.MajorGridStyle", "Gets the major grid style.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ChartStyle MajorGridStyle
        {
            get
            {
                return _majorGridStyle;
            }
        }

        /// <summary>
        /// Gets or sets the number of units between axis labels. An empty value indicates automatically determined value.
        /// </summary>
        [DefaultValue(double.NaN)]
        [C1Description("Axis.MajorUnit", "Gets or sets the number of units between axis labels.")]
        public double MajorUnit
        {
            get
            {
                return _majorUnit;
            }
            set
            {
                // As with Origin, NaN marks the automatic setting that the summary calls an empty
                // value. Any other number is passed on as the spacing between labels.
                if (_majorUnit != value)
                {
                    _majorUnit = value;
                    Invalidate();
                }
            }
        }

        #region minor ticks and grid
        /// <summary>
        /// Gets or sets the location of the axis minor tick marks.
        /// </summary>
        [DefaultValue(TickMark.None)]
        [C1Description("Axis.MinorTickMarks", "Gets or sets the location of the axis minor tick marks.")]
        public TickMark MinorTickMarks
        {
            get
            {
                return _minorTickMarks;
            }
            set
            {
                if (_minorTickMarks != value)
                {
                    _minorTickMarks = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the axis includes minor grid lines.
        /// </summary>
        [DefaultValue(false)]
        [C1Description("Axis.MinorGrid", "Gets or sets a value indicating whether the axis includes minor grid lines.")]
        public bool MinorGrid
        {
            get
            {
                return _minorGrid;
            }
            set
            {
                if (_minorGrid != value)
                {
                    _minorGrid = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets the minor grid style.
        /// </summary>
        [C1Description("Axis.MinorGridStyle", "Gets the minor grid style.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ChartStyle MinorGridStyle
        {
            get
            {
                return _minorGridStyle;
            }
        }

        /// <summary>
        /// Gets or sets the number of units between minor ticks and grid lines. An empty value indicates automatically determined value.
        /// </summary>
        [DefaultValue(double.NaN)]
        [C1Description("Axis.MinorUnit", "Gets or sets the number of units between minor ticks and grid lines.")]
        public double MinorUnit
        {
            get
            {
                return _minorUnit;
            }
            set
            {
                // Same NaN rule as MajorUnit. Here the value spaces minor ticks and minor grid
                // lines.
                if (_minorUnit != value)
                {
                    _minorUnit = value;
                    Invalidate();
                }
            }
        }
        #endregion


        /// <summary>
        /// Gets or sets the units for a time based axis.
        /// </summary>
        [C1Description("Axis.TimeUnit", "Gets or sets the units for a time based axis.")]
        public TimeUnits TimeUnit
        {
            get
            {
                return _timeUnit;
            }
            set
            {
                // The field starts at the enum's zero value, since this property declares no
                // DefaultValue.
                if (_timeUnit != value)
                {
                    _timeUnit = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the logarithmic base of the axis.
        /// </summary>
        [DefaultValue(double.NaN)]
        [C1Description("Axis.LogBase", "Gets or sets the logarithmic base of the axis.")]
        public double LogBase
        {
            get
            {
                return _logBase;
            }
            set
            {
                // NaN is the unset marker. Any other value is stored without checking that it is
                // positive or different from 1.
                if (_logBase != value)
                {
                    _logBase = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the axis line is visible.
        /// </summary>
        [C1Description("Axis.AxisLine", "Gets or sets a value indicating whether the axis line is visible.")]
        public bool AxisLine
        {
            get
            {
                return _axisLine;
            }
            set
            {
                // The field starts as true, but the property carries no DefaultValue attribute.
                if (_axisLine != value)
                {
                    _axisLine = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the alignment of axis labels.
        /// </summary>
        [DefaultValue(AxisLabelAlignment.Center)]
        [C1Description("Axis.LabelAlignment", "Gets or sets the alignment of axis labels.")]
        public AxisLabelAlignment LabelAlignment
        {
            get
            {
                return this._labelAlignment;
            }
            set
            {
                if (_labelAlignment != value)
                {
                    _labelAlignment = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the minimum value shown on the axis.
        /// </summary>
        [DefaultValue(double.NaN)]
        [C1Description("Axis.Min", "Gets or sets the minimum value shown on the axis.")]
        public double Min
        {
            get
            {
                return _min;
            }
            set
            {
                // Stored as given, so Min may exceed Max. The renderer, not this setter, turns the
                // pair into ActualMin and ActualMax.
                if (_min != value)
                {
                    _min = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximum value shown on the axis.
        /// </summary>
        [DefaultValue(double.NaN)]
        [C1Description("Axis.Max", "Gets or sets the maximum value shown on the axis.")]
        public double Max
        {
            get
            {
                return _max;
            }
            set
            {
                // Same handling as Min. NaN leaves the upper limit to the renderer.
                if (_max != value)
                {
                    _max = value;
                    Invalidate();
                }
            }
        }


        /// <summary>
        /// Gets or sets the number of staggered lines for axis labels.
        /// </summary>
        [DefaultValue(1)]
        [C1Description("Axis.StaggeredLines", "Gets or sets the number of staggered lines for axis labels.")]
        public int StaggeredLines
        {
            get
            {
                return _staggeredLines;
            }
            set
            {
                // The count is not checked. Zero or negative values are stored unchanged.
                if (_staggeredLines != value)
                {
                    _staggeredLines = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets the axis style.
        /// </summary>
        [C1Description("Axis.Style", "Gets the axis style.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ChartStyle Style
        {
            get
            {
                return _style;
            }
        }

        /// <summary>
        /// Gets the axis group style.
        /// </summary>
        [C1Description("Axis.GroupStyle", "Gets the axis group style.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ChartStyle GroupStyle
        {
            get
            {
                return _groupStyle;
            }
        }

        /// <summary>
        /// Gets the current axis minimum.
        /// </summary>
        [C1Description("Axis.ActualMin", "Gets the current axis minimum.")]
        public double ActualMin
        {
            get
            {
                // Read live from the renderer rather than from Min. When Min is NaN this returns
                // the limit the renderer worked out from the data.
                return _axrend.ActualMin;
            }
        }

        /// <summary>
        /// Gets the current axis maximum.
        /// </summary>
        [C1Description("Axis.ActualMax", "Gets the current axis maximum.")]
        public double ActualMax
        {
            get
            {
                // Read live from the renderer, like ActualMin. IAxis.GetMax returns the same
                // value.
                return _axrend.ActualMax;
            }
        }


        /// <summary>
        /// Gets or sets a value indicating how to handle the overlapping axis labels.
        /// </summary>
        [DefaultValue(OverlappingLabels.Auto)]
        [C1Description("Axis.OverlappingLabels", "Gets or sets a value indicating how to handle the overlapping axis labels.")]
        public OverlappingLabels OverlappingLabels
        {
            get
            {
                return _overlappingLabels;
            }
            set
            {
                if (_overlappingLabels != value)
                {
                    _overlappingLabels = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the items source for the axis labels.
        /// </summary>
        [TypeConverter(typeof(DataSourceConverter))]
        [C1Description("Axis.DataSource", "Gets or sets the items source for the axis labels.")]
        public object DataSource
        {
            get
            {
                return _dataSource;
            }
            set
            {
                // Reference comparison: passing the same collection object again does not redraw,
                // even if its contents changed.
                if (_dataSource != value)
                {
                    _dataSource = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the comma-separated property names for the  DataSource property to use in axis labels.
        /// </summary>
        [DefaultValue("Value,Text")]
        [C1Description("Axis.Binding", "Gets or sets the comma-separated property names for the DataSource property to use in axis labels.")]
        public string Binding
        {
            get
            {
                return _binding;
            }
            set
            {
                // The default "Value,Text" lists two property names, one for the label position
                // and one for its text. The string is stored unparsed.
                if (_binding != value)
                {
                    _binding = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of plot area for the axis.
        /// </summary>
        [C1Description("Axis.PlotAreaName", "Gets or sets the name of plot area for the axis.")]
        public string PlotAreaName
        {
            get
            {
                return _plotAreaName;
            }
            set
            {
                // Read back by the chart through IAxis.PlotAreaName to decide which plot area
                // holds this axis.
                if (_plotAreaName != value)
                {
                    _plotAreaName = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the minimum axis value is always labeled.
        /// </summary>
        [C1Description("Axis.RoundLimits", "Gets or sets whether the minimum axis value is always labeled.")]
        [DefaultValue(false)]
        public bool RoundLimits
        {
            get
            {
                return _roundLimits;
            }
            set
            {
                // A plain flag forwarded to rendering through the redraw. The summary text above
                // is shared with LabelMin.
                if (_roundLimits != value)
                {
                    _roundLimits = value;
                    Invalidate();
                }
            }
        }

        internal Interaction.AxisScrollbar Scrollbar
        {
            get
            {
                return _scrollbar;
            }
            set
            {
                // Null is ignored, so once a scrollbar is attached this setter cannot detach it.
                // Re-assigning the same scrollbar does nothing.
                if(value != null && value != _scrollbar)
                {
                    _scrollbar = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Holds the raw data minimum last passed to IAxis.UpdateActualLimits, before the renderer
        /// applies Min, rounding or padding. It stays 0 until that call.
        /// </summary>
        internal double DataMin { get { return _dataMin; } }

        /// <summary>
        /// The raw data maximum from the same call, which can differ from ActualMax.
        /// </summary>
        internal double DataMax { get { return _dataMax; } }
        #endregion

        #region IAxis
        /// <summary>
        /// Returns the renderer's actual limit, not the Min property. A NaN Min still yields a
        /// concrete number here.
        /// </summary>
        double IAxis.GetMin()
        {
            return _axrend.ActualMin;
        }
        double IAxis.GetMax()
        {
            return _axrend.ActualMax;
        }

        /// <summary>
        /// Redraws only when Chart is a FlexChart. While Chart is null, as during construction or
        /// before the axis is attached, every setter just stores its value.
        /// </summary>
        void Invalidate()
        {
            var fc = Chart as FlexChart;
            if (fc != null)
                fc.Redraw();
        }

        /// <summary>
        /// An auto-property with no backing option and no redraw. It keeps whatever the chart last
        /// assigned.
        /// </summary>
        bool IAxis.HasOrigin { get; set; }

        /// <summary>
        /// Gets or sets the desired axis size.
        /// </summary>
        [Browsable(false)]
        _Size IAxis.DesiredSize { get; set; }


        /// <summary>
        /// Passes straight through to the renderer's cached group label ranges. GroupNames and
        /// GroupItemsPath clear this cache so it is rebuilt.
        /// </summary>
        internal List<IEnumerable<DoubleRange>> AxisGroupedLabels
        {
            get
            {
                if (this._axrend != null)
                    return this._axrend.AxisGroupedLabels;

                return null;
            }
            set
            {
                if (this._axrend != null)
                {
                    // Reference comparison: only assigning a different list object redraws.
                    // Mutating the current list in place does not.
                    if (this._axrend.AxisGroupedLabels != value)
                    {
                        this._axrend.AxisGroupedLabels = value;
                        this.Invalidate();
                    }
                }
            }
        }

        double IAxis.GetHeight(IRenderEngine engine, double maxWidth)
        {
            // Routes the interface call through the protected virtual method so a derived axis can
            // change how the height is measured.
            return GetHeight(engine, maxWidth);
        }
        /// <summary>
        /// Processing the axis height.
        /// </summary>
        /// <param name="engine"><see cref="IRenderEngine"/> object to draw an axis.</param>
        /// <param name="maxWidth">The maximum width of axis.</param>
        /// <returns>The axis height</returns>
        protected virtual double GetHeight(IRenderEngine engine, double maxWidth)
        {
            // The base measurement is done entirely by the renderer, given the engine and the
            // maximum width it may use.
            return _axrend.GetHeight(engine, maxWidth);
        }
        /// <summary>
        /// Gets or sets the desired axis annotations size.
        /// </summary>
        [Browsable(false)]
        _Size IAxis.AnnoSize
        {
            // Both accessors go straight to the renderer and do not redraw.
            get { return _axrend.AnnoSize; }
            set
            {
                _axrend.AnnoSize = value;
            }
        }


        /// <summary>
        /// Layout element children.
        /// </summary>
        /// <param name="axisRect">The axis rectangle.</param>
        /// <param name="plotRect">The rectangle of plot area containing the axis.</param>
        void IAxis.Layout(_Rect axisRect, _Rect plotRect)
        {
            // Forwarded unchanged. The renderer keeps the axis rectangle, which IAxis.Rect reads
            // back.
            _axrend.Layout(axisRect, plotRect);
        }

        void IAxis.Render(IRenderEngine engine)
        {
            // Draws with whatever limits and layout the renderer currently holds.
            _axrend.Render(engine);
        }

        void IAxis.RenderPolar(IRenderEngine engine, IRadarChart radarChart)
        {
            // The polar variant is also left to the renderer, which is given the radar chart to
            // draw against.
            _axrend.RenderPolar(engine, radarChart);
        }

        void IAxis.UpdateActualLimits(DataType? dataType, double dataMin, double dataMax, List<string> labels, List<double> values)
        {
            // The raw range is stored here before forwarding, so DataMin and DataMax show the
            // input even after the renderer adjusts the actual limits.
            _dataMin = dataMin;
            _dataMax = dataMax;
            // The optional data type, labels and values go to the renderer unchanged. The renderer
            // uses them to set ActualMin, ActualMax and the tick values.
            _axrend.UpdateActualLimits(dataType, dataMin, dataMax, labels, values);
        }

        /// <summary>
        /// Gets or sets the <see cref="IChart"/> object where this <see cref="Axis"/> object is applied to.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IChart Chart
        {
            // A plain auto-property. Assigning it does not redraw, but every later Invalidate uses
            // it, and GetStyle casts it to IStyleProvider.
            get;
            set;
        }
        _Rect IAxis.Rect
        {
            // Returns the rectangle the renderer stored during Layout.
            get { return _axrend.AxisRect; }
        }

        string IAxis.FormatValue(double value)
        {
            // Label text comes from the renderer, which applies Format and any custom labels it
            // holds.
            return _axrend.FormatValue(value);
        }
        void IAxis.SetCustomConversion(Func<double, double, double, double> convert, Func<double, double, double, double> convertBack)
        {
            // Both delegates are handed to the renderer, which uses them in place of its own
            // Convert and ConvertBack.
            _axrend.SetCustomConversion(convert, convertBack);
        }
        System.Collections.Generic.Dictionary<double, string> IAxis.CustomLabels
        {
            get
            {
                // Both accessors work on the renderer's dictionary, keyed by axis value with the
                // label text as the value. Assigning a new dictionary does not redraw.
                return _axrend.CustomLabels;
            }

            set
            {
                _axrend.CustomLabels = value;
            }
        }

        System.Collections.IEnumerable IAxis.ItemsSource
        {
            get
            {
                // Only enumerable sources pass through. A DataSource that is not IEnumerable shows
                // up here as null.
                return this.DataSource as System.Collections.IEnumerable;
            }
        }


        System.Collections.Generic.List<double> IAxis.GetValues()
        {
            // Returns the tick values the renderer last computed.
            return _axrend.GetValues();
        }

        string IAxis.PlotAreaName
        {
            // Read-only view of the public PlotAreaName.
            get { return PlotAreaName; }
        }
        /// <summary>
        /// Names that start with "_" return one raw style with nothing merged in. Other names
        /// return a merged style built from the axis style and the chart's own style.
        /// </summary>
        _Style IStyleProvider.GetStyle(string name)
        {

	        _Style ret = null;
	        // Underscore names other than the four listed fall through the switch and return null.
	        if (name != null && name.StartsWith("_"))
            {
                switch (name)
                {
                    case "_MajorGrid":
                        ret = MajorGridStyle.ToStyle();
                        break;
                    case "_MinorGrid":
                        ret = MinorGridStyle.ToStyle();
                        break;
                    case "_Title":
                        ret = TitleStyle.ToStyle();
                        break;
                    case "_":
                        ret = Style.ToStyle();
                        break;
                }
            }
	        else
            {
                // Needs Chart to be set and to implement IStyleProvider. GetStyle(null) on the
                // chart supplies its default style, which the merged results below are built on.
                _Style cstyle = ((IStyleProvider)Chart).GetStyle(null);

                ret = Style.ToStyle();
                // Grid styles are layered in this order: grid style, then axis style, then chart
                // style.
                if (name == "MajorGrid")
                {
                    var mstyle = this.MajorGridStyle.ToStyle().Combine(ret);
                    // When neither the grid style nor the axis style sets a stroke, and the
                    // chart's stroke is an ARGB int, the grid gets a faded chart color instead.
                    if (mstyle.Stroke == null && ret.Stroke == null && cstyle.Stroke is int)
                    {
                        var cc = Color.FromArgb((int)cstyle.Stroke);
                        // Keeps the chart's RGB and sets alpha to 64 of 255. For example, an
                        // opaque black chart stroke 0xFF000000 becomes 0x40000000, about a quarter
                        // opaque.
                        mstyle.Stroke = Color.FromArgb(64, cc).ToArgb();
                    }
                    // The chart style is combined last. The MinorGrid and Title branches that
                    // follow use the same layering without the faded stroke.
                    ret = mstyle.Combine(cstyle);
                }
                else if (name == "MinorGrid") ret = this.MinorGridStyle.ToStyle().Combine(ret).Combine(((IStyleProvider)Chart).GetStyle(null));
                else if (name == "Title") ret = this.TitleStyle.ToStyle().Combine(ret).Combine(((IStyleProvider)Chart).GetStyle(null));
                else if (name == null) ret = ret.Combine(((IStyleProvider)Chart).GetStyle(null));
            }

            // Names other than "MajorGrid", "MinorGrid", "Title" and null get the axis style
            // alone, not merged with the chart.
            return ret;
        }

        /// <summary>
        /// Only underscore names can be written. Each one replaces the settings of one ChartStyle
        /// in place; any other name throws NotImplementedException.
        /// </summary>
        void IStyleProvider.SetStyle(_Style style, string name)
        {
	        if (name != null && name.StartsWith("_"))
	        {
		        // A null style is replaced by a new empty _Style, so the target ChartStyle is
		        // loaded from a blank style.
		        if (style == null) style = new _Style();
		        // Underscore names not listed here are ignored without error.
		        switch (name)
		        {
                    case "_MajorGrid":
                        this.MajorGridStyle.FromStyle(style);
                        break;
			        case "_MinorGrid": this.MinorGridStyle.FromStyle(style); break;
                    case "_Title":
                        this.TitleStyle.FromStyle(style);
                        break;
                    case "_":
                        this.Style.FromStyle(style);
                        break;
		        }
	        }
	        else
		        throw new NotImplementedException();
        }

        _Style IAxis.GetGroupStyle()
        {
            // GroupStyle is assigned in the constructor, so the null branch is reached only if
            // that changes.
            return GroupStyle != null ? GroupStyle.ToStyle() : null;
        }

        void IAxis.SetGroupStyle(_Style style)
        {
            // Unlike SetStyle, a null style is passed to FromStyle unchanged.
            GroupStyle.FromStyle(style);
        }
        #endregion
        #region axis grouping

        /// <summary>
        /// Gets or sets the group names.
        /// </summary>
        [C1Category("Data")]
        [DefaultValue((string)null)]
        [C1Description("Axis.GroupItemsPath", "Gets or sets the group names.")]
        public string GroupNames
        {
            get
            {
                return this._groupNames;
            }
            set
            {
                // No equality check: every assignment, even of the same value, clears the cached
                // grouped labels and redraws. The cache is cleared on the renderer directly, so
                // the AxisGroupedLabels setter's own Invalidate does not run as well.
                this._groupNames = value;
                if (this._axrend != null)
                    this._axrend.AxisGroupedLabels = null;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the items path.
        /// </summary>
        [C1Category("Data")]
        [DefaultValue((string)null)]
        [C1Description("Axis.GroupItemsPath", "Gets or sets the items path.")]
        public string GroupItemsPath
        {
            get
            {
                return this._itemsPath;
            }
            set
            {
                // Same handling as GroupNames: the grouped label cache is dropped and rebuilt on
                // the next redraw.
                this._itemsPath = value;
                if (this._axrend != null)
                    this._axrend.AxisGroupedLabels = null;
                this.Invalidate();
            }
        }

        internal ChartType? ChartType
        {
            get
            {
                // Read from the renderer, so it yields null only if the renderer is missing.
                return _axrend != null ? _axrend.ChartType : null;
            }
            set
            {
                if (_axrend != null)
                {
                    // A change here does not redraw. The new type takes effect on the next render.
                    if (_axrend.ChartType != value)
                    {
                        _axrend.ChartType = value;
                    }
                }
            }
        }

        /// <summary>
        /// Defines the chart type for grouping rendering
        /// </summary>
        /// <param name="type"></param>
        public void SetChartType(ChartType? type)
        {
            // Same effect as the internal ChartType setter, but without the equality check. It
            // also does not redraw.
            if (_axrend != null)
            {
                _axrend.ChartType = type;
            }
        }

        /// <summary>
        /// Gets or sets the group separators.
        /// </summary>
        [C1Description("Axis.GroupSeparator", "Gets or sets the group separators.")]
        public AxisGroupSeparator GroupSeparator
        {
            get
            {
                return this._groupSeparator;
            }
            set
            {
                // Reference or enum equality, depending on the type. An unchanged value skips the
                // redraw.
                if (this._groupSeparator != value)
                {
                    this._groupSeparator = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the group provider.
        /// </summary>
        [C1Description("Axis.GroupProvider", "Gets or sets the group provider.")]
        public IAxisGroupProvider GroupProvider
        {
            get
            {
                return this._groupProvider;
            }
            set
            {
                // Compared by reference. Re-assigning the same provider does not redraw.
                if (this._groupProvider != value)
                {
                    this._groupProvider = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the group title alignment.
        /// </summary>
        [C1Description("GroupTitleAlignment", "Gets or sets the group title alignment.")]
        public AxisLabelAlignment GroupTitleAlignment
        {
            get
            {
                return _groupTitleAlignment;
            }
            set
            {
                if (_groupTitleAlignment != value)
                {
                    _groupTitleAlignment = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the limiting level of visible collapsible groups.
        /// </summary>
        [C1Description("Axis.GroupVisibilityLevel", "Gets or sets the limiting level of visible collapsible groups.")]
        public int GroupVisibilityLevel
        {
            get
            {
                return this._groupLevel;
            }
            set
            {
                // The level is stored as given. The renderer decides how it limits the visible
                // groups.
                if (this._groupLevel != value)
                {
                    this._groupLevel = value;
                    this.Invalidate();
                }
            }
        }

        #endregion

        #region private members
        /// <summary>
        /// NaN is the unset marker for the origin, limits, units and log base, matching their
        /// DefaultValue attributes.
        /// </summary>
        double _origin = double.NaN;
        double _min = double.NaN;
        double _max = double.NaN;
        double _majorUnit = double.NaN;
        double _minorUnit = double.NaN;
        double _logBase = double.NaN;
        double _labelAngle = 0;
        bool _reversed = false;
        bool _majorGrid = false;
        bool _minorGrid = false;
        bool _axisLine = true;
        bool _labels = true;
        bool _labelMin = false;
        bool _labelMax = false;
        bool _roundLimits = false;
        string _format = "";
        string _title = "";
        int _staggeredLines = 1;
        int _tickLength = 4;
        /// <summary>
        /// Group level 0 is the starting value, and GroupVisibilityLevel declares no DefaultValue.
        /// </summary>
        int _groupLevel = 0;
        AxisLabelAlignment _labelAlignment = AxisLabelAlignment.Center;
        TickMark _majorTickMarks = TickMark.Outside;
        TickMark _minorTickMarks = TickMark.None;
        TimeUnits _timeUnit;
        AxisType _axisType;
        /// <summary>
        /// Starts as Position.None, while the Position property declares Position.Auto as its
        /// default.
        /// </summary>
        Position _position = Position.None;
        OverlappingLabels _overlappingLabels = OverlappingLabels.Auto;

        ChartStyle _style;
        ChartStyle _groupStyle;
        ChartStyle _majorGridStyle, _minorGridStyle;
        ChartStyle _tstyle;
        /// <summary>
        /// Internal so other classes in the assembly can reach the renderer directly, as GroupNames
        /// does when clearing cached labels.
        /// </summary>
        internal AxisRenderer _axrend;

        object _dataSource;
        /// <summary>
        /// Matches the DefaultValue on Binding, so a designer does not serialize the property until
        /// it changes.
        /// </summary>
        string _binding = "Value,Text";

        string _plotAreaName;

        /// <summary>
        /// Set only through the Scrollbar setter, which ignores null.
        /// </summary>
        Win.Chart.Interaction.AxisScrollbar _scrollbar;

        /// <summary>
        /// Written only by IAxis.UpdateActualLimits.
        /// </summary>
        double _dataMin, _dataMax;

        /// <summary>
        /// Backing fields for GroupNames and GroupItemsPath. Changing either one clears the
        /// renderer's grouped labels.
        /// </summary>
        string _groupNames, _itemsPath;
        AxisGroupSeparator _groupSeparator;
        IAxisGroupProvider _groupProvider;
        AxisLabelAlignment _groupTitleAlignment = AxisLabelAlignment.Center;
        #endregion
    }
}
