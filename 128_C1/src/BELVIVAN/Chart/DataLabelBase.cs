using System.Windows;
using C1.Chart;
using _Style = C1.Chart._Style;

namespace BELVIVAN.Chart
{
    /// <summary>
    /// Represents the base class for data labels and pie data labels.
    /// </summary>
    public abstract class DataLabelBase : DependencyObject, IStyleProvider
    {
        private string _content;
        private bool _border;
        private bool _connectingLine;
        private int _offset;

        private FlexChartBase _chart;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataLabelBase"/> class.
        /// </summary>
        protected DataLabelBase() 
        {
            // A style always exists from construction, so GetStyle's content path normally starts
            // from this rather than the default thickness-1 style.
            this.Style = new ChartStyle();
        }

        /// <summary>
        /// Gets or sets the content of the label.
        /// </summary>
        public string Content
        {
            get
            {
                return _content;
            }
            set
            {
                // Equal values skip the redraw; the same pattern holds for every plain property in
                // the label classes.
                if (_content != value)
                {
                    _content = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets whether the label should have a border.
        /// </summary>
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
        /// Gets or sets whether the label should have a connecting line.
        /// </summary>
        public bool ConnectingLine
        {
            get
            {
                return _connectingLine;
            }
            set
            {
                if (_connectingLine != value)
                {
                    _connectingLine = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the distance from the point in pixels.
        /// </summary>
        public int Offset
        {
            get
            {
                return _offset;
            }
            set
            {
                if (_offset != value)
                {
                    _offset = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the style to label content.
        /// </summary>
        public ChartStyle Style
        {
            get
            {
                return (ChartStyle)GetValue(StyleProperty);
            }
            set
            {
                SetValue(StyleProperty, value);
            }
        }
        /// <summary>
        /// Gets or sets the style of the label border.
        /// </summary>
        public ChartStyle BorderStyle
        {
            get
            {
                return (ChartStyle)GetValue(BorderStyleProperty);
            }
            set
            {
                SetValue(BorderStyleProperty, value);
            }
        }

        /// <summary>
        /// Set by the owning chart; until then Invalidate does nothing and GetStyle returns the
        /// label's own style uncombined.
        /// </summary>
        internal FlexChartBase Chart
        {
            get { return _chart; }
            set { _chart = value; }
        }

        /// <summary>
        /// Identifies the <see cref="Style"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StyleProperty = DependencyProperty.Register(
            "Style", typeof(ChartStyle), typeof(DataLabel), new PropertyMetadata(null));
        /// <summary>
        /// Identifies the <see cref="BorderStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BorderStyleProperty = DependencyProperty.Register(
            "BorderStyle", typeof(ChartStyle), typeof(DataLabel), new PropertyMetadata(null));

        /// <summary>
        /// Invalidates this <see cref="DataLabelBase"/>.
        /// </summary>
        protected void Invalidate()
        {
            if (Chart != null) Chart.Invalidate();
        }

        // Used to access internal IStyleProvider.GetStyle(name).
        _Style IStyleProvider.GetStyle(string name)
        {
            // The border style is layered: own BorderStyle first, then the content Style fills
            // gaps, then the chart's style.
            if (name == "Border")
            {
                _Style border = new _Style();
                if (BorderStyle != null)
                {
                    border = BorderStyle.ToStyle();
                }

                if (Style != null)
                {
                    border.Combine(Style.ToStyle());
                    // A zero thickness after combining is treated as unset and taken from the
                    // content Style.
                    if (border.StrokeThickness == 0)
                    {
                        border.StrokeThickness = Style.StrokeThickness;
                    }
                }

                // A border never ends up with zero thickness; 1 is the floor fallback.
                if (border.StrokeThickness == 0)
                {
                    border.StrokeThickness = 1;
                }

                if (_chart != null)
                {
                    return border.Combine(((IStyleProvider)_chart).GetStyle(null));
                }

                return border;
            }

            // Without a content Style the label falls back to a thickness of 1.
            _Style style = new _Style { StrokeThickness = 1 };
            if (Style != null)
            {
                style = Style.ToStyle();
            }

            if (_chart != null)
            {
                return ChartStyle.Combine(style, ((IStyleProvider)_chart).GetStyle(null));
            }

            return style;
        }

        // Used to access internal IStyleProvider.SetStyle(style, name).
        void IStyleProvider.SetStyle(_Style style, string name)
        {
            // A null style clears the property instead of wrapping null in a ChartStyle.
            var s = style != null ? new ChartStyle(style) : null;
            if (name == "Border")
            {
                BorderStyle = s;
            }
            else
            {
                Style = s;
            }
        }
    }
}
