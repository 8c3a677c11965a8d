/*
 * Legend holds a chart legend's position, title, orientation, ordering, wrapping and scroll
 * settings, plus four style objects. A renderer obtained from the owning chart does the measuring,
 * drawing and hit testing behind the ILegend members. Each setter that changes a value calls
 * Invalidate, which refreshes the whole chart. Changes inside the Style, TitleStyle and
 * GroupHeaderStyle objects also call Invalidate through handlers added in the constructor.
 * IStyleProvider resolves named styles for the renderer, and IScrollableLegend lets the renderer
 * place a vertical scroll bar on the chart. The scroll bar's value serves as the scroll position
 * and is also driven by the mouse wheel.
 */
using C1.Chart;
using C1.Win.Chart.Localization;
using System.ComponentModel;
using System;
using System.Windows.Forms;

namespace C1.Win.Chart
{
    /// <summary>
    /// Represents the legend of flexchart.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Legend : IScrollableLegend
    {
        /// <summary>
        /// Created once in the constructor; the ILegend members and Rect all forward to it.
        /// </summary>
        LegendRenderer _renderer;

        private FlexChartBase _chart;
        
        /// <summary>
        /// Defaults to Right, but the constructor switches it to None for ITreeMap charts.
        /// </summary>
        private Position _position = Position.Right;
        private string _title;
        /// <summary>
        /// The style objects are created eagerly and exposed without setters, so callers edit these
        /// same instances, which the constructor subscribes to.
        /// </summary>
        private ChartStyle _style = new ChartStyle();
        private ChartStyle _tstyle = new ChartStyle();
        private ChartStyle _ghstyle = new ChartStyle();
        private C1.Chart.Orientation _orientation;
        private bool _reversed;
        private int _itemMaxWidth;
        private TextWrapping _textWrapping;
        private LegendScrollBars _scrollBars;
        /// <summary>
        /// Created on the first ShowScrollBar call that needs scrolling, then reused; until then it
        /// is null, and the scroll members treat the position as 0.
        /// </summary>
        private VScrollBar _scrollBar;
        /// <summary>
        /// Unlike the other three styles, it gets no PropertyChanged handler, so editing
        /// BorderStyle does not by itself refresh the chart.
        /// </summary>
        private ChartStyle _bdrStyle = new ChartStyle();

        internal Legend(FlexChartBase chart)
        {
            _chart = chart;
            // The chart supplies the renderer, so the owning chart decides how the legend is laid
            // out and drawn.
            _renderer = chart.CreateLegendRenderer(this);

            _style.PropertyChanged += (s, e) =>
            {
                Invalidate();
            };
            _tstyle.PropertyChanged += (s, e) =>
            {
                Invalidate();
            };
            _ghstyle.PropertyChanged += (s, e) =>
            {
                Invalidate();
            };
            // Tree map charts start with no legend; Position can still be set afterwards.
            if (_chart is ITreeMap)
            {
                _position = Position.None;
            }
        }

        /// <summary>
        /// Gets or sets the legend position.
        /// </summary>
        [C1Description("Legend.Position", "Gets or sets the legend position.")]
        public Position Position
        {
            get
            {
                return _position;
            }
            set
            {
                if (this._position != value)
                {
                    this._position = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets the legend style.
        /// </summary>
        [C1Description("Legend.Style", "Gets the legend style.")]
        public ChartStyle Style
        {
            get
            {
                return _style;
            }
        }

        /// <summary>
        /// Gets the legend group header style.
        /// </summary>
        [C1Description("Legend.GroupHeaderStyle", "Gets the legend group header style.")]
        public ChartStyle GroupHeaderStyle
        {
            get
            {
                return _ghstyle;
            }
        }

        /// <summary>
        /// Gets the legend title style.
        /// </summary>
        [C1Description("Legend.TitleStyle", "Gets the legend title style.")]
        public ChartStyle TitleStyle
        {
            get
            {
                return _tstyle;
            }
        }

        /// <exclude/>
        public ChartStyle BorderStyle
        {
            get
            {
                return _bdrStyle;
            }
        }

        /// <summary>
        /// Gets or sets the legend title.
        /// </summary>
        [C1Description("Legend.Title", "Gets or sets the legend title.")]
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
        /// Gets or sets the legend orientation.
        /// </summary>
        [C1Description("Legend.Orientation", "Gets or sets the legend orientation.")]
        public C1.Chart.Orientation Orientation
        {
            get
            {
                return _orientation;
            }
            set
            {
                if (_orientation != value)
                {
                    _orientation = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the legend reversed order.
        /// </summary>
        [C1Description("Legend.Reversed", "Gets or sets the legend reversed order.")]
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
        /// Gets or sets the max width of legend item.
        /// </summary>
        [C1Description("Legend.ItemMaxWidth", "Gets or sets the max width of legend item.")]
        public int ItemMaxWidth
        {
            get
            {
                return _itemMaxWidth;
            }
            set
            {
                if (_itemMaxWidth != value)
                {
                    _itemMaxWidth = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets legend text wrap mode.
        /// </summary>
        [C1Description("Legend.TextWrapping", "Gets or sets legend text wrap mode.")]
        public TextWrapping TextWrapping
        {
            get
            {
                return _textWrapping;
            }
            set
            {
                if (_textWrapping != value)
                {
                    _textWrapping = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets which scroll bars should appear in legend.
        /// </summary>
        /// <remarks>
        /// This property determines when scroll bars will be visible in legend.
        /// If content is not too large, scroll bars will not be visible.
        /// The value of this property has an affect only with top and bottom positions.
        /// </remarks>
        [C1Description("Legend.ScrollBars", "Gets or sets which scroll bars should appear in legend.")]
        public LegendScrollBars ScrollBars
        {
            get
            {
                return _scrollBars;
            }
            set
            {
                if (_scrollBars != value)
                {
                    _scrollBars = value;
                    Invalidate();
                }
            }
        }

        #region IChartLegend

        Position ILegend.GetPosition(double w, double h)
        {
            return _renderer.GetPosition(w, h);
        }

        _Size ILegend.GetDesiredSize(IRenderEngine engine, double w, double h)
        {
            return _renderer.GetDesiredSize(engine, w, h);
        }

        void ILegend.Render(IRenderEngine engine, Position pos, _Rect rect)
        {
            _renderer.Render(engine, pos, rect);
        }

        int ILegend.HitTest(double x, double y)
        {
            return _renderer.HitTest(new _Point(x, y));
        }

        #endregion

        #region IStyleProvider
        /// <summary>
        /// Names starting with an underscore return a plain copy of one sub-style: "_Title",
        /// "_GroupHeader" or "_" for the main style, and any other underscore name returns null.
        /// Every other name, null included, builds a style from the legend Style's font, fill,
        /// stroke and stroke width. "Title" and "GroupHeader" combine their own style, this legend
        /// style and the chart's base style in that order. "Border" returns BorderStyle alone. Any
        /// remaining name combines the legend style with the chart style.
        /// </summary>
        _Style IStyleProvider.GetStyle(string name)
        {
            _Style style = null;
            if (name != null && name.StartsWith("_"))
            {
                if (name == "_Title")
                {
                    style = TitleStyle.ToStyle();
                }
                else if (name == "_GroupHeader")
                {
                    style = GroupHeaderStyle.ToStyle();
                }
                else if (name == "_")
                {
                    style = Style.ToStyle();
                }
            }
            else
            {
                style = new _Style() { Font = Style.Font, Fill = Style.Fill, Stroke = Style.Stroke, StrokeThickness = Style.StrokeWidth };
                // The chart's own style, requested with no name, serves as the last fallback in
                // each combination.
                var baseStyle = ((IStyleProvider)_chart).GetStyle();
                if (name == "Title")
                {
                    return TitleStyle.ToStyle().Combine(style).Combine(baseStyle);
                }
                else if (name == "GroupHeader")
                {
                    return GroupHeaderStyle.ToStyle().Combine(style).Combine(baseStyle);
                }
                else if (name == "Border")
                {
                    // Border is returned without combining it with the legend or chart styles.
                    return BorderStyle.ToStyle();
                }
                return style.Combine(baseStyle);
            }
            return style;
        }

        /// <summary>
        /// Only the underscore names can be written; any other name, null included, throws
        /// NotSupportedException, while unknown underscore names are ignored.
        /// </summary>
        void IStyleProvider.SetStyle(_Style style, string name)
        {
            if (name != null && name.StartsWith("_"))
            {
                // A null style is replaced by an empty _Style, so FromStyle always receives an
                // object.
                if (style == null)
                    style = new _Style();
                if (name == "_Title")
                {
                    TitleStyle.FromStyle(style);
                }
                else if (name == "_GroupHeader")
                {
                    GroupHeaderStyle.FromStyle(style);
                }
                else if (name == "_")
                {
                    Style.FromStyle(style);
                }
            }
            else
            {
                throw new NotSupportedException();
            }
        }
        #endregion


        internal _Rect Rect
        {
            get
            {
                return _renderer.Rect;
            }
        }

        #region IScrollableLegend
        /// <summary>
        /// The bar is shown only when max exceeds largeChange, that is, when the content is larger
        /// than what fits. For example, min 0, max 10 and largeChange 4 show it, while max 4 hides
        /// it and resets it to 0. It is created once, with a single ValueChanged handler, and added
        /// to the chart's Controls only if it is not already there.
        /// </summary>
        void IScrollableLegend.ShowScrollBar(_Rect rect, int min, int max, int largeChange)
        {
            if (max > largeChange)
            {
                if (_scrollBar == null)
                {
                    _scrollBar = new VScrollBar();
                    _scrollBar.ValueChanged += (s, e) =>
                    {
                        // Checking containment keeps value changes made while the bar is detached,
                        // such as the reset in HideScrollBar, from refreshing the chart.
                        if (_chart.Controls.Contains(_scrollBar))
                        {
                            Invalidate();
                        }
                    };
                }
                if (!_chart.Controls.Contains(_scrollBar))
                {
                    _chart.Controls.Add(_scrollBar);
                }
                _scrollBar.Minimum = min;
                _scrollBar.Maximum = max;
                _scrollBar.LargeChange = largeChange;

                // The casts truncate the rectangle, so a Left of 10.7 places the bar at 10.
                _scrollBar.Location = new System.Drawing.Point((int)rect.Left, (int)rect.Top);
                _scrollBar.Size = new System.Drawing.Size((int)rect.Width, (int)rect.Height);
            }
            else
            {
                HideScrollBar();
            }
        }

        /// <summary>
        /// Detaches the bar but keeps the instance for reuse. Because Value is reset to 0 after
        /// removal, the next show starts at the top without triggering a refresh.
        /// </summary>
        private void HideScrollBar()
        {
            if (_scrollBar != null)
            {
                if (_chart.Controls.Contains(_scrollBar))
                {
                    _chart.Controls.Remove(_scrollBar);
                }
                _scrollBar.Value = 0;
            }
        }

        void IScrollableLegend.HideScrollBar()
        {
            HideScrollBar();
        }

        /// <summary>
        /// Reads 0 before any scroll bar exists, and writes are ignored until one does.
        /// </summary>
        int IScrollableLegend.ScrollPosition
        {
            get
            {
                if (_scrollBar == null)
                    return 0;
                return _scrollBar.Value;
            }
            set
            {
                if (_scrollBar != null)
                    _scrollBar.Value = value;
            }
        }

        /// <summary>
        /// Uses system metrics: the width of a vertical scroll bar and the height of a horizontal
        /// one.
        /// </summary>
        _Size IScrollableLegend.ScrollBarSize
        {
            get { return new _Size(System.Windows.Forms.SystemInformation.VerticalScrollBarWidth, System.Windows.Forms.SystemInformation.HorizontalScrollBarHeight); }
        }

        /// <summary>
        /// Accumulates wheel movement across events, so wheels that report small deltas scroll once
        /// a full step has built up.
        /// </summary>
        private int wheelDelta;
        internal void OnMouseWheel(System.Windows.Forms.MouseEventArgs e)
        {
            var scrollBar = _scrollBar;
            if (scrollBar != null)
            {
                if (_chart.Controls.Contains(scrollBar))
                {
                    wheelDelta += e.Delta;
                    // Each full MouseWheelScrollDelta consumed moves the bar by one SmallChange,
                    // and the remainder is kept. If MouseWheelScrollDelta is 120, a delta of 300
                    // gives two steps and leaves 60. Positive deltas move toward Minimum. Nothing
                    // accumulates while the bar is detached.
                    while (Math.Abs(wheelDelta) >= System.Windows.Forms.SystemInformation.MouseWheelScrollDelta)
                    {
                        if (wheelDelta > 0)
                        {
                            wheelDelta -= System.Windows.Forms.SystemInformation.MouseWheelScrollDelta;
                            scrollBar.Value = Math.Max(scrollBar.Minimum,
                                    scrollBar.Value - scrollBar.SmallChange);
                        }
                        else
                        {
                            wheelDelta += System.Windows.Forms.SystemInformation.MouseWheelScrollDelta;
                            // The upper clamp is Maximum - LargeChange + 1, the highest value a
                            // user can reach. For example, Maximum 10 and LargeChange 4 give 7.
                            scrollBar.Value = Math.Min(scrollBar.Maximum - scrollBar.LargeChange + 1,
                                    scrollBar.Value + scrollBar.SmallChange);
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// The legend is drawn as part of the chart, so any legend change refreshes the whole chart
        /// control.
        /// </summary>
        private void Invalidate()
        {
            _chart.Refresh();
        }
    }
}
