/*
 * Holds a chart legend's settings and styles, and hands layout, drawing and hit testing to a
 * renderer that the owning chart creates. Every setter asks the chart to redraw, and so does each
 * property change raised by the three ChartStyle objects created with the legend. Through
 * IStyleProvider, names that start with an underscore read or write one stored style. Other names
 * read a composite that layers an element style, the legend style and the chart's base style.
 */
using System;
using System.ComponentModel;

namespace C1.Blazor.Chart
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    internal class Legend : C1.Chart.ILegend
        , C1.Chart.IStyleProvider
    {
        private C1.Chart.LegendRenderer _renderer;
        private FlexChartBase _chart;
        /// <summary>
        /// Defaults to Right; the other settings start at their type defaults.
        /// </summary>
        private C1.Chart.Position _position = C1.Chart.Position.Right;
        private ChartStyle _style = new ChartStyle();
        private ChartStyle _tstyle = new ChartStyle();
        private ChartStyle _ghstyle = new ChartStyle();
        private string _title;
        private C1.Chart.Orientation _orientation;
        private bool _reversed;
        private int _itemMaxWidth;
        private C1.Chart.TextWrapping _textWrapping;
        private C1.Chart.LegendScrollBars _scrollBars;

        /// <summary>
        /// Needs a non-null chart, since CreateLegendRenderer is called on it; the three handlers
        /// attach to the ChartStyle instances made by the field initializers.
        /// </summary>
        internal Legend(FlexChartBase chart)
        {
            this._chart = chart;
            this._renderer = chart.CreateLegendRenderer(this);
            this._style.PropertyChanged += (s, e) => { this.Invalidate(); };
            this._tstyle.PropertyChanged += (s, e) => { this.Invalidate(); };
            this._ghstyle.PropertyChanged += (s, e) => { this.Invalidate(); };
        }

        /// <summary>Gets or sets the chart legend position.</summary>
        /// <value>One of the <see cref="C1.Chart.Position" /> values.</value>
        /// <seealso cref="C1.Chart.Position"/>
        public C1.Chart.Position Position
        {
            get { return this._position; }
            set
            {
                // Assigning the current value causes no redraw; Title, Orientation, Reversed,
                // ItemMaxWidth, TextWrapping and ScrollBars follow the same pattern.
                if (this._position != value)
                {
                    this._position = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>Gets or sets the default styles to apply to text fonts, lines, and markers of the legend.</summary>
        /// <value>A <see cref="C1.Blazor.Chart.ChartStyle" /> value.</value>
        /// <seealso cref="C1.Blazor.Chart.ChartStyle" />
        public ChartStyle Style
        {
            get { return this._style; }
            // Unlike the value setters, this replaces the style and redraws without comparing old
            // and new; GroupHeaderStyle does the same.
            set
            {
                this._style = value;
                this.Invalidate();
            }
        }

        public ChartStyle GroupHeaderStyle
        {
            get { return this._ghstyle; }
            set
            {
                this._ghstyle = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Has no setter; its contents change through SetStyle with "_Title".
        /// </summary>
        private ChartStyle TitleStyle
        {
            get { return this._tstyle; }
        }

        public string Title
        {
            get { return this._title; }
            set
            {
                if (this._title != value)
                {
                    this._title = value;
                    this.Invalidate();
                }
            }
        }

        public C1.Chart.Orientation Orientation
        {
            get { return this._orientation; }
            set
            {
                if (this._orientation != value)
                {
                    this._orientation = value;
                    this.Invalidate();
                }
            }
        }

        public bool Reversed
        {
            get { return this._reversed; }
            set
            {
                if (this._reversed != value)
                {
                    this._reversed = value;
                    this.Invalidate();
                }
            }
        }

        public int ItemMaxWidth
        {
            get { return this._itemMaxWidth; }
            set
            {
                if (this._itemMaxWidth != value)
                {
                    this._itemMaxWidth = value;
                    this.Invalidate();
                }
            }
        }

        public C1.Chart.TextWrapping TextWrapping
        {
            get { return this._textWrapping; }
            set
            {
                if (this._textWrapping != value)
                {
                    this._textWrapping = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// The Blazor renderer decides on scrolling from the chart's LegendScrollbars, not from
        /// this value.
        /// </summary>
        public C1.Chart.LegendScrollBars ScrollBars
        {
            get { return this._scrollBars; }
            set
            {
                if (this._scrollBars != value)
                {
                    this._scrollBars = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// These ILegend members forward to the renderer; HitTest wraps the coordinates in a _Point
        /// and returns the renderer's result unchanged.
        /// </summary>
        C1.Chart.Position C1.Chart.ILegend.GetPosition(double w, double h)
        {
            return this._renderer.GetPosition(w, h);
        }

        C1.Chart._Size C1.Chart.ILegend.GetDesiredSize(C1.Chart.IRenderEngine engine, double w, double h)
        {
            return this._renderer.GetDesiredSize(engine, w, h);
        }

        void C1.Chart.ILegend.Render(C1.Chart.IRenderEngine engine, C1.Chart.Position pos, C1.Chart._Rect rect)
        {
            this._renderer.Render(engine, pos, rect);
        }

        int C1.Chart.ILegend.HitTest(double x, double y)
        {
            return this._renderer.HitTest(new C1.Chart._Point(x, y));
        }

        /// <summary>
        /// Names starting with "_" return one stored style on its own: "_Title", "_GroupHeader", or
        /// "_" for Style, and null for any other such name. Other names, null included, build a
        /// composite.
        /// </summary>
        C1.Chart._Style C1.Chart.IStyleProvider.GetStyle(string name)
        {
            C1.Chart._Style style = null;
            if (name != null && name.StartsWith("_"))
            {
                if (name == "_Title")
                {
                    style = this.TitleStyle.ToStyle();
                }
                else if (name == "_GroupHeader")
                {
                    style = this.GroupHeaderStyle.ToStyle();
                }
                else if (name == "_")
                {
                    style = this.Style.ToStyle();
                }
            }
            else
            {
                // ConpleteFont is run on Style with the chart's chartStyle before Style's Font,
                // Fill, Stroke and StrokeWidth are copied into a new _Style.
                this.Style.ConpleteFont(this._chart.chartStyle);
                style = new C1.Chart._Style() { Font = this.Style.Font, Fill = this.Style.Fill, Stroke = this.Style.Stroke, StrokeThickness = this.Style.StrokeWidth };
                // The chart's style for a null name is the last layer combined in every branch
                // below.
                C1.Chart._Style baseStyle = ((C1.Chart.IStyleProvider)this._chart).GetStyle(null);
                // "Title" combines title style, legend style and chart style in that order, and
                // "GroupHeader" does the same with the group header style. Any other name combines
                // only legend and chart style.
                if (name == "Title")
                {
                    return this.TitleStyle.ToStyle().Combine(style).Combine(baseStyle);
                }
                else if (name == "GroupHeader")
                {
                    return this.GroupHeaderStyle.ToStyle().Combine(style).Combine(baseStyle);
                }
                else
                {
                    return style.Combine(baseStyle);
                }
            }
            return style;
        }

        void C1.Chart.IStyleProvider.SetStyle(C1.Chart._Style style, string name)
        {
            // Accepts only underscore names. A null style becomes an empty _Style before
            // FromStyle, an unmatched underscore name is ignored, and any other name, null
            // included, throws NotImplementedException.
            if (name != null && name.StartsWith("_"))
            {
                if (style == null)
                {
                    style = new C1.Chart._Style();
                }
                if (name == "_Title")
                {
                    this.TitleStyle.FromStyle(style);
                    return;
                }
                else if (name == "_GroupHeader")
                {
                    this.GroupHeaderStyle.FromStyle(style);
                    return;
                }
                else if (name == "_")
                {
                    this.Style.FromStyle(style);
                    return;
                }
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        internal C1.Chart._Rect Rect
        {
            get { return this._renderer.Rect; }
        }

        private void Invalidate()
        {
            // Skips the redraw when there is no chart.
            this._chart?.Redraw();
        }
    }
}
