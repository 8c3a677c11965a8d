using System;
using System.ComponentModel;
using System.Drawing;
using Drawing = System.Drawing;
using C1.Chart;
using C1.Chart.Annotation;

namespace C1.Blazor.Chart.Annotation
{
    /// <summary>
    /// Defines the base class of all annotation classes.
    /// </summary>
    public abstract partial class AnnotationBase : IAnnotationBase, IStyleProvider, INotifyPropertyChanged
    {
        #region properties
        /// <summary>
        /// Set by AnnotationLayer when the annotation is added; style lookup and coordinate
        /// conversion need it.
        /// </summary>
        internal FlexChart _chart;

        private AnnotationAttachment _attachment;
        /// <summary>
        /// Gets or sets the <see cref="AnnotationAttachment"/> that determines how the annotation is attached.
        /// </summary>
        public AnnotationAttachment Attachment
        {
            get { return _attachment; }
            set
            {
                if (_attachment == value)
                {
                    return;
                }
                _attachment = value;
                OnPropertyChanged(nameof(Attachment));
            }
        }        
        
        private AnnotationPosition _position;
        /// <summary>
        /// Gets or sets the <see cref="AnnotationPosition"/> that determines the position of the annotation.
        /// </summary>
        public AnnotationPosition Position
        {
            get { return _position; }
            set
            {
                if (_position == value)
                {
                    return;
                }
                _position = value;
                OnPropertyChanged(nameof(Position));
            }
        }
                
        private PointF _location;
        /// <summary>
        /// Gets or sets a value between in the range 0 - 1 or actual values, based on 
        /// the <see cref="Attachment"/>, defining the target starting location of the annotation.
        /// </summary>
        /// <seealso cref="Attachment"/>
        public PointF Location
        {
            get { return _location; }
            set
            {
                if (_location == value)
                {
                    return;
                }
                _location = value;
                OnPropertyChanged(nameof(Location));
            }
        }
        /// <summary>
        /// Goes through the public setter, so narrowing to float still raises PropertyChanged;
        /// doubles lose precision here.
        /// </summary>
        _Point IAnnotationBase.Location
        {
            get { return new _Point(Location.X, Location.Y); }
            set { Location = new PointF((float)value.X, (float)value.Y); }
        }
               
        private int _pointIndex;
        /// <summary>
        /// Gets or sets a point index determining the data point to which the annotation is attached when the <see cref="Attachment"/> 
        /// is set to <see cref="AnnotationAttachment.DataIndex"/>.
        /// </summary>
        /// <seealso cref="Attachment"/>
        public int PointIndex
        {
            get { return _pointIndex; }
            set
            {
                if (_pointIndex == value)
                {
                    return;
                }
                _pointIndex = value;
                OnPropertyChanged(nameof(PointIndex));
            }
        }

        private int _seriesIndex;
        /// <summary>
        /// Gets or sets a series index determining the series to which the annotation is attached when the <see cref="Attachment"/> 
        /// is set to <see cref="AnnotationAttachment.DataIndex"/>.
        /// </summary>
        /// <seealso cref="Attachment"/>
        public int SeriesIndex
        {
            get { return _seriesIndex; }
            set
            {
                if (_seriesIndex == value)
                {
                    return;
                }
                _seriesIndex = value;
                OnPropertyChanged(nameof(SeriesIndex));
            }
        }

        private string _tooltipText;
        /// <summary>
        /// Gets or sets the annotation's tooltip text attribute string. 
        /// When the string is set but is empty, no tooltip will display over the annotation object.
        /// When the string is not empty, the tooltip will display the string.
        /// </summary>
        public string TooltipText
        {
            get { return _tooltipText; }
            set
            {
                if (_tooltipText == value)
                {
                    return;
                }
                _tooltipText = value;
                OnPropertyChanged(nameof(TooltipText));
            }
        }

        private ChartStyle _contentStyle;
        private ChartStyle _style;

        /// <summary>
        /// Style and ContentStyle raise no PropertyChanged, so changing them alone does not redraw
        /// the chart.
        /// </summary>
        private string style;
        /// <summary>
        /// Gets or sets the style of the shape. 
        /// The style is delimited string, for example, "stroke: red; stroke-width: 900; fill:red".
        /// </summary>
        public string Style
        {
            get { return style; }
            set
            {
                if (style != value)
                {
                    style = value;
                    // Parsed with no base style, so keys left out of the string stay unset and
                    // fall back to the chart style in GetStyle.
                    _style = ChartStyle.Parse(style, null);
                }
            }
        }

        private string contentStyle;
        /// <summary>
        /// Gets and sets the style of the content. The style is delimited string, for example, "stroke: red; stroke-width: 900; fill:red"..
        /// </summary>
        public string ContentStyle
        {
            get { return contentStyle; }
            set
            {
                if (contentStyle != value)
                {
                    contentStyle = value;
                    _contentStyle = ChartStyle.Parse(contentStyle, null);
                }
            }
        }
        #endregion //properties

        #region ctor
        /// <summary>
        /// Creates an instance of the <see cref="AnnotationBase"/> class.
        /// </summary>
        public AnnotationBase()
        {
            // Defaults are absolute attachment, centered position and origin location.
            Attachment = AnnotationAttachment.Absolute;
            Position = AnnotationPosition.Center;
            Location = new Drawing.Point(0, 0);

            // Red fill, dim gray stroke and width 2 apply until Style or ContentStyle is set.
            _contentStyle = new ChartStyle
            {
                FillColor = Color.Red,
                StrokeColor = Color.DimGray,
                StrokeWidth = 2
            };

            _style = new ChartStyle
            {
                FillColor = Color.Red,
                StrokeColor = Color.DimGray,
                StrokeWidth = 2
            };
        }
        #endregion //ctor

        #region INotifyPropertyChanged support
        /// <summary>
        /// Occurs when the property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The name of the property.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
             PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region IStyleProvider
        /// <summary>
        /// Fields missing from the annotation style are filled from the chart style; only "Content"
        /// selects the content style, any other name the shape style.
        /// </summary>
        _Style IStyleProvider.GetStyle(string name)
        {
            var style = new _Style();
            switch (name)
            {
                case "Content":
                    style.Font = _contentStyle.Font ?? _chart.chartStyle.Font;
                    style.Fill = _contentStyle.Fill ?? _chart.chartStyle.Fill;
                    // Missing content stroke takes the chart's Fill, not its Stroke.
                    style.Stroke = _contentStyle.Stroke ?? _chart.chartStyle.Fill;
                    style.StrokeThickness = _contentStyle.StrokeWidth;
                    if (_contentStyle.StrokeDashPattern != null)
                    {
                        // Widens the float dash pattern to double; an explicit pattern takes
                        // precedence over the line pattern.
                        style.StrokePattern = Array.ConvertAll<float, double>(_contentStyle.StrokeDashPattern, x => x);
                    }
                    else
                    {
                        style.StrokePattern = _contentStyle.LinePatternToDashArray();
                    }
                    break;
                default:
                    style.Font = _style.Font ?? _chart.chartStyle.Font;
                    style.Fill = _style.Fill ?? _chart.chartStyle.Fill;
                    style.Stroke = _style.Stroke ?? _chart.chartStyle.Stroke;
                    style.StrokeThickness = _style.StrokeWidth;
                    if (_style.StrokeDashPattern != null)
                    {
                        style.StrokePattern = Array.ConvertAll<float, double>(_style.StrokeDashPattern, x => x);
                    }
                    else
                    {
                        style.StrokePattern = _style.LinePatternToDashArray();
                    }
                    break;
            }
            return style;
        }
        #endregion //IStyleProvider

        #region IAnnotationBase
        _Size IAnnotationBase.GetSize()
        {
            return GetSize();
        }

        /// <summary>
        /// Gets the size of the annotation.
        /// </summary>
        /// <returns>The actual size of the annotation element.</returns>
        protected virtual _Size GetSize()
        {
            // Base size is zero; shapes override it with their own dimensions.
            return new _Size(0, 0);
        }

        _Rect IAnnotationBase.Bounds
        {
            get { return Bounds; }
        }

        double IAnnotationBase.Distance(double x, double y)
        {
            return Distance(x, y);
        }

        /// <summary>
        /// Gets the distance between the annotation and the specified coordinate.
        /// </summary>
        /// <param name="x">X coordinate.</param>
        /// <param name="y">Y Coordinate.</param>
        /// <returns>
        /// The distance.
        /// </returns>
        protected virtual double Distance(double x, double y)
        {
            // Subclasses that support hit testing override this and Bounds; the rest throw.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Get the bounding box of the annotation object.
        /// </summary>
        protected virtual _Rect Bounds
        {
            get { throw new NotSupportedException();}
        }

        #endregion //IAnnotationBase      

        #region protected methods
        // Convert the coordinates to chart axis
        /// <summary>
        /// Converts the specified point from chart logical coordinates to chart axis.
        /// </summary>
        /// <param name="pt">The point in logical coordinates.</param>
        /// <returns>The converted point.</returns>
        protected _Point Convert(_Point pt)
        {
            // Maps data values to pixel coordinates through the chart's main X and Y axes.
            return new _Point(_chart.AxisX.Convert(pt.X), _chart.AxisY.Convert(pt.Y));
        }
        #endregion //protected methods
    }
}
