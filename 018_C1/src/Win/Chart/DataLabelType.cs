using System;
using System.ComponentModel;
using System.Linq;
using C1.Win.Chart.Localization;
using C1.Chart;
using SmartAssembly.Attributes;

namespace C1.Win.Chart
{
    /// <summary>
    /// Base class for <see cref="DataLabel"/> and <see cref="PieDataLabel"/>.
    /// </summary>
    public abstract class DataLabelBase : IStyleProvider
    {
        private string _content;
        private bool _border, _connectingLine;
        private int _offset;
        private ChartStyle _style = new ChartStyle();
        /// <summary>
        /// The border style hides Font both in the property grid and in FromStyle, and it starts
        /// with a stroke width of 1.
        /// </summary>
        private ChartStyle _bdrStyle = new ChartStyle(new[] { "Font" })
        {
            StrokeWidth = 1
        };

        private FlexChartBase _chart;

        /// <summary>
        /// The chart may be null; the public DataLabel constructor passes null, and then changes
        /// only store values.
        /// </summary>
        internal DataLabelBase(FlexChartBase chart, string content = null)
        {
            _chart = chart;
            _content = content;
            // Any change inside either style redraws the chart, because both styles are subscribed
            // once here for the life of this label.
            _style.PropertyChanged += (s, e) => { Invalidate(); };
            _bdrStyle.PropertyChanged += (s, e) => { Invalidate(); };
        }

        /// <summary>
        /// Changing the chart does not redraw it. Later property changes redraw whichever chart is
        /// assigned at that time.
        /// </summary>
        internal FlexChartBase Chart
        {
            get
            {
                return _chart;
            }
            set
            {
                if (_chart != value)
                {
                    _chart = value;
                }
            }
        }
        /// <summary>
        /// Gets or sets the content of data labels.
        /// </summary>
        [C1Description("DataLabelBase.Content", "Gets or sets the content of data labels.")]
        public string Content
        {
            get
            {
                return _content;
            }
            set
            {
                if (_content != value)
                {
                    _content = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the label has border.
        /// </summary>
        /// <remarks>
        /// The appearance of border is controlled by the <see cref="BorderStyle"/> property.
        /// </remarks>
        [C1Description("DataLabelBase.Border", "Gets or sets a value indicating whether the label has border.")]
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
        /// Gets or sets a value indicating whether the data labels have a line connecting them with corresponding data point.
        /// </summary>
        [C1Description("DataLabelBase.ConnectingLine", "Gets or sets a value indicating whether the data labels have a line connecting them with corresponding data point.")]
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
        /// Gets or sets the offset of data label from corresponding data point.
        /// </summary>
        [C1Description("DataLabelBase.Offset", "Gets or sets the offset of data label from corresponding data point.")]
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
        /// Gets the style of data labels.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("DataLabelBase.Style", "Gets the style of data labels.")]
        public ChartStyle Style
        {
            get
            {
                return _style;
            }
        }
        /// <summary>
        /// Gets the border style of data labels.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("DataLabelBase.BorderStyle", "Gets the border style of data labels.")]
        public ChartStyle BorderStyle
        {
            get
            {
                return _bdrStyle;
            }
        }

        /// <summary>
        /// Invalidates the chart.
        /// </summary>
        protected void Invalidate()
        {
            if (_chart != null)
            {
                _chart.Redraw();
            }
        }

        #region IStyleProvider
        _Style IStyleProvider.GetStyle(string name)
        {
            // "_Border" and "_" return the raw border style and the raw label style without the
            // chart's style. Any other name that starts with "_" falls through to the combined
            // path below and uses the label style.
            if (name != null && name.StartsWith("_"))
            {
                if (name == "_Border")
                {
                    return _bdrStyle.ToStyle();
                }
                else if(name == "_")
                {
                    return _style.ToStyle();
                }
            }

            // Only the exact name "Border" selects the border style here. Null and every other
            // name use the label style.
            var bdr = name == "Border";
            var res = (bdr ? _bdrStyle : _style).ToStyle();
            if (_chart != null)
            {
                // The result is merged with the style the chart returns for the null name, so
                // settings the label does not make can come from the chart.
                var cs = ((IStyleProvider)_chart).GetStyle(null);
                return res.Combine(cs);
            }
            return res;
        }

        void IStyleProvider.SetStyle(_Style style, string name)
        {
            // Only the names "_Border" and "_" are applied. Other names that start with "_" are
            // accepted but change nothing.
            if(name != null && name.StartsWith("_"))
            {
                if(style == null)
                {
                    // A null style is treated as an empty _Style, which makes FromStyle clear both
                    // brushes.
                    style = new _Style();
                }
                if(name == "_Border")
                {
                    _bdrStyle.FromStyle(style);
                }
                else if(name == "_")
                {
                    _style.FromStyle(style);
                }
            }
            else
            {
                // Null names and names without a leading "_" are not supported for setting.
                throw new NotImplementedException();
            }
        }

        #endregion
    }

    /// <summary>
    /// Represents data labels for <see cref="FlexChart"/>.
    /// <para>Stores the properties of a data labels for <see cref="FlexChart"/>.</para>
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class DataLabel : DataLabelBase, IDataLabel
    {
        private LabelPosition _position = new LabelPosition();
        private LabelOverlapping _overlapping = new LabelOverlapping();
        private int _angle, _maxWidth, _maxLines;
        private LabelOverlappingOptions _overlappingOptions = LabelOverlappingOptions.OutsidePlotArea;
        private ContentOptions _contentOptions = ContentOptions.WordWrap;
        /// <summary>
        /// By default at most 100 labels are placed automatically.
        /// </summary>
        private int _maxAutoLabels = 100;

        internal DataLabel(FlexChartBase chart, C1.Chart.LabelPosition pos = LabelPosition.None, string content = null) : base(chart, content)
        {
            // The position is set directly here, so building a label causes no redraw.
            _position = pos;
        }

        /// <summary>Creates a new instance of the <see cref="DataLabel"/> class.</summary>
        public DataLabel() : base(null)
        {

        }

        /// <summary>
        /// Gets or sets the position of data labels.
        /// </summary>
        [C1Description("DataLabel.Position", "Gets or sets the position of data labels.")]
        public LabelPosition Position
        {
            get
            {
                return _position;
            }
            set
            {
                if (_position != value)
                {
                    _position = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the value which indicates how to handle overlapped data labels.
        /// </summary>
        [C1Description("DataLabel.Overlapping", "Gets or sets the value which indicates how to handle overlapped data labels.")]
        public LabelOverlapping Overlapping
        {
            get
            {
                return _overlapping;
            }
            set
            {
                if (_overlapping != value)
                {
                    _overlapping = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the label overlapping options.
        /// </summary>
        [C1Description("DataLabel.OverlappingOptions", "Gets or sets the label overlapping options.")]
        public LabelOverlappingOptions OverlappingOptions
        {
            get
            {
                return _overlappingOptions;
            }
            set
            {
                if (_overlappingOptions != value)
                {
                    _overlappingOptions = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the data label content options.
        /// </summary>
        [C1Description("DataLabel.ContentOptions", "Gets or sets the data label content options.")]
        public ContentOptions ContentOptions
        {
            get
            {
                return _contentOptions;
            }
            set
            {
                if (_contentOptions != value)
                {
                    _contentOptions = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the label rotation angle.
        /// </summary>
        [C1Description("DataLabel.Angle", "Gets or sets the label rotation angle.")]
        public int Angle
        {
            get
            {
                return _angle;
            }
            set
            {
                if (_angle != value)
                {
                    _angle = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximum width of data label.
        /// </summary>
        [C1Description("DataLabel.MaxWidth", "Gets or sets the maximum width of data label.")]
        public int MaxWidth
        {
            get
            {
                return _maxWidth;
            }
            set
            {
                if (_maxWidth != value)
                {
                    _maxWidth = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximum number of lines in data label.
        /// </summary>
        [C1Description("DataLabel.MaxLines", "Gets or sets the maximum number of lines in data label.")]
        public int MaxLines
        {
            get
            {
                return _maxLines;
            }
            set
            {
                if (_maxLines != value)
                {
                    _maxLines = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximum number of labels for automatic positioning.
        /// </summary>
        [C1Description("DataLabel.MaxAutoLabels", "Gets or sets the maximum number of labels for automatic positioning.")]
        public int MaxAutoLabels
        {
            get
            {
                return _maxAutoLabels;
            }
            set
            {
                if (_maxAutoLabels != value)
                {
                    _maxAutoLabels = value;
                    Invalidate();
                }
            }
        }
    }

    /// <summary>
    /// Represents data labels for <see cref="FlexPie"/>.
    /// <para>Stores the properties of a data labels for <see cref="FlexPie"/>.</para>
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PieDataLabel : DataLabelBase, IPieDataLabel
    {
        PieLabelPosition _position;
        PieLabelOverlapping _overlapping;

        /// <summary>
        /// Pie labels are always built with a chart, so their property changes redraw it from the
        /// start.
        /// </summary>
        internal PieDataLabel(FlexPie chart) : base(chart) { }

        /// <summary>
        /// Gets or sets the position of data labels.
        /// </summary>
        [C1Description("PieDataLabel.Position", "Gets or sets the position of data labels.")]
        public PieLabelPosition Position
        {
            get
            {
                return _position;
            }
            set
            {
                if (_position != value)
                {
                    _position = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the overlapping mode for data labels.
        /// </summary>
        [C1Description("PieDataLabel.Overlapping", "Gets or sets the overlapping mode for data labels.")]
        public PieLabelOverlapping Overlapping
        {
            get
            {
                return _overlapping;
            }
            set
            {
                if (_overlapping != value)
                {
                    _overlapping = value;
                    Invalidate();
                }
            }
        }
    }
}
