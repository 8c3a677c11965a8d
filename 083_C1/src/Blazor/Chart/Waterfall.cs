using System.Collections.Generic;
using System.ComponentModel;
using C1.Chart;
using Microsoft.AspNetCore.Components;

namespace C1.Blazor.Chart
{
    /// <summary>
    /// Represents a waterfall series to be plotted on a <see cref="FlexChart"/>.
    /// </summary>
    public class Waterfall : Series, IWaterfall, ISeries
    {
        #region Fields

        bool _connectorLines;
        bool _relativeData;
        bool _showIntermediateTotal;
        bool _showTotal;
        double? _start;

        IList<string> _intermediateTotalLabels;
        IList<int> _intermediateTotalPositions;
        string _startLabel = "Start";
        string _totalLabel = "Total";

        ChartStyle _startStyle;
        ChartStyle _totalStyle;
        ChartStyle _risingStyle;
        ChartStyle _fallingStyle;
        ChartStyle _intermediateTotalStyle;
        ChartStyle _connectorLineStyle;
        string _sStartStyle;
        string _sTotalStyle;
        string _sRisingStyle;
        string _sFallingStyle;
        string _sIntermediateTotalStyle;
        string _sConnectorLineStyle;

        WaterfallHelper _helper;

        #endregion

        #region object model

        /// <summary>
        /// Initializes a new instance of the <see cref="Waterfall"/> class.
        /// </summary>
        public Waterfall()
            : base()
        {
            _helper = new WaterfallHelper(this);
            _startStyle = new ChartStyle();
            _startStyle.PropertyChanged += (s, e) =>
            {
                Invalidate();
            };
            _totalStyle = new ChartStyle();
            _totalStyle.PropertyChanged += (s, e) =>
            {
                Invalidate();
            };
            _risingStyle = new ChartStyle();
            _risingStyle.PropertyChanged += (s, e) =>
            {
                Invalidate();
            };
            _fallingStyle = new ChartStyle();
            _fallingStyle.PropertyChanged += (s, e) =>
            {
                Invalidate();
            };
            _intermediateTotalStyle = new ChartStyle();
            _intermediateTotalStyle.PropertyChanged += (s, e) =>
            {
                Invalidate();
            };
            _connectorLineStyle = new ChartStyle();
            _connectorLineStyle.PropertyChanged += (s, e) =>
            {
                Invalidate();
            };
        }

        /// <summary>
        /// Gets or sets a value that determines whether to connector lines should be drawn between successive
        /// bars.
        /// </summary>
        [Parameter]
        public bool ConnectorLines
        {
            get
            {
                return _connectorLines;
            }
            set
            {
                if (_connectorLines != value)
                {
                    _connectorLines = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets an array of strings containing the total labels.
        /// </summary>
        public IList<string> IntermediateTotalLabels
        {
            get
            {
                return _intermediateTotalLabels;
            }
            set
            {
                if (_intermediateTotalLabels != value)
                {
                    _intermediateTotalLabels = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets an array of numbers containing the positions of intermediate totals.
        /// </summary>
        public IList<int> IntermediateTotalPositions
        {
            get
            {
                return _intermediateTotalPositions;
            }
            set
            {
                if (_intermediateTotalPositions != value)
                {
                    _intermediateTotalPositions = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether the <see cref="Series.Values"/>
        /// collection contains co-ordinates relative to the previous point.
        /// </summary>
        [Parameter]
        public bool RelativeData
        {
            get
            {
                return _relativeData;
            }
            set
            {
                if (_relativeData != value)
                {
                    _relativeData = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether an intermediate total should be shown on the chart.
        /// </summary>
        [Parameter]
        public bool ShowIntermediateTotal
        {
            get
            {
                return _showIntermediateTotal;
            }
            set
            {
                if (_showIntermediateTotal != value)
                {
                    _showIntermediateTotal = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a total should be shown as the last bar in the chart.
        /// </summary>
        [Parameter]
        public bool ShowTotal
        {
            get
            {
                return _showTotal;
            }
            set
            {
                if (_showTotal != value)
                {
                    _showTotal = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the y-value of the first point (start value).
        /// </summary>
        [Parameter]
        public double? Start
        {
            get
            {
                return _start;
            }
            set
            {
                if (_start != value)
                {
                    _start = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a string that is used as the
        /// first point's label ("Start" by default).
        /// </summary>
        [Parameter]
        public string StartLabel
        {
            get
            {
                return _startLabel;
            }
            set
            {
                if (_startLabel != value)
                {
                    _startLabel = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a string used as the last point's label ("Total" by default).
        /// </summary>
        [Parameter]
        public string TotalLabel
        {
            get
            {
                return _totalLabel;
            }
            set
            {
                if (_totalLabel != value)
                {
                    _totalLabel = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the appearance of the first bar in the chart.
        /// </summary>
        [Parameter]
        public string StartStyle
        {
            get
            {
                return _sStartStyle;
            }
            set
            {
                if (_sStartStyle != value)
                {
                    _sStartStyle = value;
                    // The string is kept for the getter and the parsed object drives drawing. The
                    // parsed style has no change subscription, unlike the one made in the
                    // constructor.
                    _startStyle = ChartStyle.Parse(value);
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the appearance of the last bar in the chart.
        /// </summary>
        [Parameter]
        public string TotalStyle
        {
            get
            {
                return _sTotalStyle;
            }
            set
            {
                if (_sTotalStyle != value)
                {
                    _sTotalStyle = value;
                    _totalStyle = ChartStyle.Parse(value);
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the appearance of bars that increase in value relative to the previous bar.
        /// </summary>
        [Parameter]
        public string RisingStyle
        {
            get
            {
                return _sRisingStyle;
            }
            set
            {
                if (_sRisingStyle != value)
                {
                    _sRisingStyle = value;
                    _risingStyle = ChartStyle.Parse(value);
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the appearance of bars that decrease in value relative to the previous bar.
        /// </summary>
        [Parameter]
        public string FallingStyle
        {
            get
            {
                return _sFallingStyle;
            }
            set
            {
                if (_sFallingStyle != value)
                {
                    _sFallingStyle = value;
                    _fallingStyle = ChartStyle.Parse(value);
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the appearance of intermediate total bars in the chart.
        /// </summary>
        [Parameter]
        public string IntermediateTotalStyle
        {
            get
            {
                return _sIntermediateTotalStyle;
            }
            set
            {
                if (_sIntermediateTotalStyle != value)
                {
                    _sIntermediateTotalStyle = value;
                    _intermediateTotalStyle = ChartStyle.Parse(value);
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the appearance of lines connecting bars.
        /// </summary>
        [Parameter]
        public string ConnectorLineStyle
        {
            get
            {
                return _sConnectorLineStyle;
            }
            set
            {
                if (_sConnectorLineStyle != value)
                {
                    _sConnectorLineStyle = value;
                    _connectorLineStyle = ChartStyle.Parse(value);
                    Invalidate();
                }
            }
        }

        #endregion

        #region ** overrides

        /// <summary>
        /// Gets the X, Y, or Y2 values for the series.
        /// </summary>
        /// <param name="dim">Dimension: 0=X, 1=Y, 2=Y2.</param>
        /// <returns>An array of numbers with the requested values.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override double[] GetValues(int dim)
        {
            // Raw base values are passed through the helper, which adds the running, start, total
            // and intermediate bars before plotting.
            var values = base.GetValues(dim);
            return _helper.GetValues(values, dim);
        }

        #endregion

        #region IWaterfall

        /// <summary>
        /// A waterfall always draws as columns; assignments are ignored.
        /// </summary>
        ChartType? ISeries.ChartType
        {
            get
            {
                return C1.Chart.ChartType.Column;
            }
            set
            {
                return;
            }
        }

        int ISeries.GetLegendItemLength()
        {
            return _helper.GetLegendItemsCount();
        }

        string ISeries.GetLegendItemName(int index)
        {
            return _helper.GetLegendItemName(index);
        }

        _Style ISeries.GetLegendItemStyle(int index)
        {
            return _helper.GetLegendStyles(index);
        }

        void IWaterfall.UpdateXItems(List<object> items)
        {
            _helper.UpdateXItems(items);
        }

        double[] IWaterfall.GetYValues()
        {
            return _helper.GetYValues();
        }

        bool IWaterfall.IsIntermediateTotal(int index)
        {
            return _helper.IsIntermediateTotal(index);
        }

        /// <inheritdoc />
        protected override _Style GetStyle(string name = null)
        {
            // Names must match exactly. A known name whose style has neither fill nor stroke
            // returns null, so the default look applies instead of falling back to the base style.
            if (name == "Start")
            {
                return IsCustomStyle(_startStyle) ? _startStyle.ToStyle() : null;
            }
            else if (name == "Total")
            {
                return IsCustomStyle(_totalStyle) ? _totalStyle.ToStyle() : null;
            }
            else if (name == "IntermediateTotal")
            {
                return IsCustomStyle(_intermediateTotalStyle) ? _intermediateTotalStyle.ToStyle() : null;
            }
            else if (name == "Rising")
            {
                return IsCustomStyle(_risingStyle) ? _risingStyle.ToStyle() : null;
            }
            else if (name == "Falling")
            {
                return IsCustomStyle(_fallingStyle) ? _fallingStyle.ToStyle() : null;
            }
            else if (name == "ConnectorLine")
            {
                return IsCustomStyle(_connectorLineStyle) ? _connectorLineStyle.ToStyle() : null;
            }
            return base.GetStyle(name);
        }

        /// <summary>
        /// Only a fill or a stroke makes a style count as custom; other settings alone do not.
        /// </summary>
        bool IsCustomStyle(ChartStyle style)
        {
            return style != null && (style.Fill != null || style.Stroke != null);
        }

        /// <inheritdoc />
        protected override void SetStyle(_Style style, string name)
        {
            // Copies into the existing style objects, so their PropertyChanged subscriptions fire.
            if (name == "Start")
            {
                _startStyle.FromStyle(style);
            }
            else if (name == "Total")
            {
                _totalStyle.FromStyle(style);
            }
            else if (name == "IntermediateTotal")
            {
                _intermediateTotalStyle.FromStyle(style);
            }
            else if (name == "Rising")
            {
                _risingStyle.FromStyle(style);
            }
            else if (name == "Falling")
            {
                _fallingStyle.FromStyle(style);
            }
            else if (name == "ConnectorLine")
            {
                _connectorLineStyle.FromStyle(style);
            }
            else
            {
                base.SetStyle(style, name);
            }
        }

        object IWaterfall.IntermediateTotalLabels
        {
            get
            {
                return _intermediateTotalLabels;
            }
            set
            {
                // Values that are not IList<string> clear the labels to null, and no invalidate
                // occurs on this path.
                _intermediateTotalLabels = value as IList<string>;
            }
        }

        #endregion
    }
}
