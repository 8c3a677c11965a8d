using System;
using System.ComponentModel;
using System.Drawing;
using C1.Win.Chart.Localization;

namespace C1.Win.Chart.Annotation
{
    /// <summary>
    /// Base class to represent an shape annotation.
    /// </summary>
    public abstract class AnnotationBase : C1.Chart.Annotation.IAnnotationBase, C1.Chart.IStyleProvider, INotifyPropertyChanged
    {
        /// <summary>
        /// Set by AnnotationLayer when the annotation is added; it stays null until then, and
        /// GetStyle and Convert dereference it.
        /// </summary>
        internal FlexChart _chart;

        #region Annotation.IAnnotationBase.Members

        /// <summary>
        /// Notifies that a property of annotation value has changed.
        /// </summary>
        [C1Description("Annotation.AnnotationBase.PropertyChanged", "Notifies that a property of annotation value has changed.")]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Together with Location, decides how the annotation is placed on the chart; defaults to
        /// Absolute in the constructor.
        /// </summary>
        private C1.Chart.Annotation.AnnotationAttachment _attachment;

        /// <summary>
        /// Gets or sets the attachment of the annotation.
        /// </summary>
        [C1Description("Annotation.AnnotationBase.Attachment", "Gets or sets the attachment of the annotation.")]
        public C1.Chart.Annotation.AnnotationAttachment Attachment
        {
            get { return _attachment; }
            set
            {
                // An unchanged value raises no event, so setting the same value does not trigger a
                // chart redraw.
                if (_attachment == value)
                {
                    return;
                }

                _attachment = value;
                OnPropertyChanged("Attachment");
            }
        }

        private C1.Chart.Annotation.AnnotationPosition _position;

        /// <summary>
        /// Gets or sets the position of annotation.
        /// </summary>
        [C1Description("Annotation.AnnotationBase.Position", "Gets or sets the position of annotation.")]
        public C1.Chart.Annotation.AnnotationPosition Position
        {
            get { return _position; }
            set
            {
                // Skips the notification when nothing changed, avoiding a needless redraw.
                if (_position == value)
                {
                    return;
                }

                _position = value;
                OnPropertyChanged("Position");
            }
        }

        private PointF _location;

        /// <summary>
        /// Gets or sets the location of annotation.
        /// </summary>
        [C1Description("Annotation.AnnotationBase.Location", "Gets or sets the location of annotation.")]
        public PointF Location
        {
            get { return _location; }
            set
            {
                // PointF equality compares both coordinates; an identical point raises no change.
                if (_location == value)
                {
                    return;
                }

                _location = value;
                OnPropertyChanged("Location");
            }
        }

        C1.Chart._Point C1.Chart.Annotation.IAnnotationBase.Location
        {
            // Bridges to the shared interface's point type; values become floats when set, so
            // double precision beyond float is lost.
            get { return new C1.Chart._Point(Location.X, Location.Y); }
            set { Location = new PointF((float)value.X, (float)value.Y); }
        }

        /// <summary>
        /// Chooses a data point; the value is stored with no range check against the series.
        /// </summary>
        private int _pointIndex;
        /// <summary>
        /// Gets or sets the data point index of the annotation.
        /// </summary>
        [C1Description("Annotation.AnnotationBase.PointIndex", "Gets or sets the data point index of the annotation.")]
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
                OnPropertyChanged("PointIndex");
            }
        }

        /// <summary>
        /// Chooses a series; the value is stored unchecked, like PointIndex.
        /// </summary>
        private int _seriesIndex;
        /// <summary>
        /// Gets or sets the data series index of the annotation.
        /// </summary>
        [C1Description("Annotation.AnnotationBase.SeriesIndex", "Gets or sets the data series index of the annotation.")]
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
                OnPropertyChanged("SeriesIndex");
            }
        }

        private string _tooltipText;

        /// <summary>
        /// Gets or sets the tooltip of the annotation.
        /// </summary>
        [C1Description("Annotation.AnnotationBase.TooltipText", "Gets or sets the tooltip of the annotation.")]
        public string TooltipText
        {
            get { return _tooltipText; }
            set
            {
                // Ordinal string comparison; null and empty count as different values here.
                if (_tooltipText == value)
                {
                    return;
                }

                _tooltipText = value;
                OnPropertyChanged("TooltipText");
            }
        }

        /// <summary>
        /// Read-only reference created in the constructor; change its members rather than the
        /// object itself, so the subscribed handler keeps firing.
        /// </summary>
        private ChartStyle _contentStyle;
        /// <summary>
        /// Gets or sets the shape style of annotation.
        /// </summary>
        [C1Description("Annotation.AnnotationBase.ContentStyle", "Gets or sets the shape style of annotation.")]
        public ChartStyle ContentStyle
        {
            get { return _contentStyle; }
        }

        /// <summary>
        /// Same rule as ContentStyle: the instance is fixed and its own changes are forwarded as
        /// annotation changes.
        /// </summary>
        private ChartStyle _style;
        /// <summary>
        /// Gets or sets the style of annotation.
        /// </summary>
        [C1Description("Annotation.AnnotationBase.Style", "Gets or sets the style of annotation.")]
        public ChartStyle Style
        {
            get { return _style; }
        }
        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">The property name of the value that has changed.</param>
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            // With no subscribers, as before the annotation joins a layer, the change is simply
            // dropped.
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region Ctor

        /// <summary>
        /// Create a new instance of the AnnotationBase class.
        /// </summary>
        public AnnotationBase()
        {
            // Assigned through the properties, which raise events; no handler can be attached yet
            // at this point, so nothing fires.
            Attachment = C1.Chart.Annotation.AnnotationAttachment.Absolute;
            Position = C1.Chart.Annotation.AnnotationPosition.Center;
            Location = new Point(0, 0);

            // Defaults are red fill, dim gray 2-pixel stroke and an 8-point sans-serif font.
            _contentStyle = new ChartStyle()
            {
                FillColor = Color.Red,
                Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular),
                StrokeColor = Color.DimGray,
                StrokeWidth = 2f,
            };
            // Changes inside a style are re-raised under the style's own property name, so the
            // layer redraws on any style edit.
            ContentStyle.PropertyChanged += new PropertyChangedEventHandler(Style_PropertyChanged);
            _style = new ChartStyle()
            {
                FillColor = Color.Red,
                Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular),
                StrokeColor = Color.DimGray,
                StrokeWidth = 2f,
            };
            Style.PropertyChanged += new PropertyChangedEventHandler(Style_PropertyChanged);
        }

        /// <summary>
        /// Forwards the inner property name unchanged, for example "FillColor", not "Style".
        /// </summary>
        void Style_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }
        #endregion

        #region IStyleProvider Members

        /// <summary>
        /// Only "Content" selects ContentStyle; any other name, null included, falls back to Style.
        /// </summary>
        C1.Chart._Style C1.Chart.IStyleProvider.GetStyle(string name)
        {
            C1.Chart._Style s = new C1.Chart._Style();

            if (name == "Content")
            {
                // Null style members fall back to the chart's font and colors; this needs _chart,
                // so it works only after the annotation is added to a layer.
                s.Font = ContentStyle.Font ?? _chart.Font;
                s.Fill = ContentStyle.Fill ?? new SolidBrush(_chart.BackColor);
                s.Stroke = ContentStyle.Stroke ?? new SolidBrush(_chart.ForeColor);
                s.StrokeThickness = ContentStyle.StrokeWidth;

                // An explicit dash pattern wins over the line pattern; values are widened from
                // float to double.
                if (ContentStyle.StrokeDashPattern != null)
                    s.StrokePattern = Array.ConvertAll(ContentStyle.StrokeDashPattern, x => (double)x);
                else
                    s.StrokePattern = ContentStyle.LinePatternToDashArray();
            }
            else
            {
                s.Font = Style.Font ?? _chart.Font;
                s.Fill = Style.Fill ?? new SolidBrush(_chart.BackColor);
                s.Stroke = Style.Stroke ?? new SolidBrush(_chart.ForeColor);
                s.StrokeThickness = Style.StrokeWidth;

                if (Style.StrokeDashPattern != null)
                    s.StrokePattern = Array.ConvertAll(Style.StrokeDashPattern, x => (double)x);
                else
                    s.StrokePattern = Style.LinePatternToDashArray();
            }

            return s;
        }

        void C1.Chart.IStyleProvider.SetStyle(C1.Chart._Style style, string name)
        {
            // "Content" selects ContentStyle here, as in GetStyle.
            if (name == "Content" && ContentStyle != null)
            {
                ContentStyle.Font = (Font)(style.Font);
                ContentStyle.Fill = (Brush)(style.Fill);
                ContentStyle.Stroke = (Brush)(style.Stroke);
                ContentStyle.StrokeWidth = (float)style.StrokeThickness;
                // StrokePattern must not be null, since Array.ConvertAll throws on a null array.
                ContentStyle.StrokeDashPattern = Array.ConvertAll(style.StrokePattern, (x => (float)x));
            }
            else if (Style != null)
            {
                Style.Font = (Font)(style.Font);
                Style.Fill = (Brush)(style.Fill);
                Style.Stroke = (Brush)(style.Stroke);
                Style.StrokeWidth = (float)style.StrokeThickness;
                // Each assignment can raise PropertyChanged, so one SetStyle call may trigger
                // several redraws.
                Style.StrokeDashPattern = Array.ConvertAll(style.StrokePattern, (x => (float)x));
            }
        }
        #endregion

        #region Annotation.IAnnotationBase.Members 

        C1.Chart._Size C1.Chart.Annotation.IAnnotationBase.GetSize()
        {
            return GetSize();
        }

        C1.Chart._Rect C1.Chart.Annotation.IAnnotationBase.Bounds
        {
            get { return this.Bounds; }
        }

        double C1.Chart.Annotation.IAnnotationBase.Distance(double x, double y)
        {
            return Distance(x, y);
        }
        #endregion

        #region protected Members

        /// <summary>
        /// Gets the bounds of Annotation.
        /// </summary>
        protected virtual C1.Chart._Rect Bounds
        {
            // Throws unless a subclass overrides it; the interface members route here.
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Return distance from point to Annotation rectangle.
        /// </summary>
        /// <param name="x">The x-coordinate of a point.</param>
        /// <param name="y">The y-coordinate of a point.</param>
        /// <returns></returns>
        protected virtual double Distance(double x, double y)
        {
            // Throws unless a subclass overrides it; hit testing through the interface needs an
            // override.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns the size of the rectangle around the instance.
        /// </summary>
        /// <returns></returns>
        protected virtual C1.Chart._Size GetSize()
        {
            // The base returns an empty size; the shape classes override it.
            return new C1.Chart._Size();
        }
        #endregion

        #region internal Members

        /// <summary>
        /// Convert - convert the value from the axis to the rectangular one.
        /// </summary>
        /// <param name="pt">Point to scale</param>
        /// <returns>Returns new reScaled point</returns>
        /// <remarks>
        /// <para>The method does not validate its parameters so the caller must take care about it.</para>
        /// </remarks>
        protected C1.Chart._Point Convert(C1.Chart._Point pt)
        {
            // Maps data coordinates to pixels through the chart axes; _chart must already be set.
            return new C1.Chart._Point(_chart.AxisX.Convert(pt.X), _chart.AxisY.Convert(pt.Y));
        }
        #endregion
    }
}
