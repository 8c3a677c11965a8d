using System.ComponentModel;


namespace C1.Blazor.Chart
{
    /// <summary>
    /// Specifies the chart title.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ChartTitle
    {
        #region Fields

        bool _border;
        FlexChartBase _chart;
        string _content = "";
        ChartStyle _style = new ChartStyle();
        ChartStyle _bdrStyle = new ChartStyle("Font");
        HorizontalAlignment _halign = HorizontalAlignment.Center;

        #endregion

        #region object model

        /// <summary>
        /// The title keeps a back-reference to the chart so any change to content, border,
        /// alignment or either style repaints it; both style objects are subscribed here, once, for
        /// the title's lifetime.
        /// </summary>
        internal ChartTitle(FlexChartBase chart)
        {
            _chart = chart;
            _style.PropertyChanged += (s, e) => Invalidate();
            _bdrStyle.PropertyChanged += (s, e) => Invalidate();
        }

        /// <summary>
        /// Gets or sets the contents of the <see cref="ChartTitle"/> control.
        /// </summary>
        [DefaultValue("")]
        public string Content
        {
            get
            {
                return _content;
            }
            set
            {
                // String comparison by value, so assigning equal text causes no redraw.
                if (_content != value)
                {
                    _content = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show a border around the <see cref="ChartTitle"/> control.
        /// </summary>
        [DefaultValue(false)]
        public bool Border
        {
            get
            {
                return _border;
            }
            set
            {
                if (_border != value)
                {
                    _border = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the horizontal alignment of the <see cref="ChartTitle"/> inside the chart.
        /// </summary>
        [DefaultValue(C1.Blazor.Chart.HorizontalAlignment.Center)]
        public HorizontalAlignment HorizontalAlignment
        {
            get
            {
                return _halign;
            }
            set
            {
                if (_halign != value)
                {
                    _halign = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="ChartStyle"/> that determines the title style.
        /// </summary>
        internal ChartStyle Style
        {
            get
            {
                return _style;
            }
            set
            {
                // Replacing the style object does not move the PropertyChanged subscription, so
                // later edits to the new style's properties do not trigger a redraw by themselves.
                _style = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets the <see cref="ChartStyle"/> that determines the style of the title border.
        /// </summary>
        internal ChartStyle BorderStyle
        {
            get
            {
                return _bdrStyle;
            }
        }

        #endregion

        #region private 

        /// <summary>
        /// A null chart makes every change a silent no-op instead of a failure.
        /// </summary>
        void Invalidate()
        {
            if (_chart != null)
            {
                _chart.Redraw();
            }
        }

        #endregion
    }
}
