/*
 * Defines a polygon annotation whose vertices are kept in an observable collection, so any change
 * to them raises a property change and, through the annotation layer, a redraw. CalculatePosition
 * maps one vertex to chart pixels according to Attachment, and both GetSize and Bounds run every
 * vertex through it before taking the extremes; Distance then measures against that bounding box.
 * Because the mapping reads the chart, the polygon must already have a chart, as the layer gives
 * it when it is added, before size or bounds are requested. The IPolygon members copy points into
 * the shared chart point types.
 */
using System;
using System.Drawing;
using static System.Math;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Drawing = System.Drawing;
using System.Collections.Generic;
using C1.Chart;
using C1.Chart.Annotation;

namespace C1.Blazor.Chart.Annotation
{
    /// <summary>
    /// Represents a polygon annotation.
    /// </summary>
    public class Polygon : Shape, IPolygon
    {
        /// <summary>
        /// Creates an instance of the <see cref="Polygon"/> class.
        /// </summary>
        public Polygon()
            : base()
        {
            // Subscribing here makes adding, removing or replacing a vertex raise a Points change.
            Points = new ObservableCollection<PointF>();
            Points.CollectionChanged += Points_CollectionChanged;
        }

        /// <summary>
        /// Creates an instance of the <see cref="Polygon"/> class with a specified content.
        /// </summary>
        public Polygon(string content)
            : this()
        {
            this.Content = content;
        }

        /// <summary>
        /// Gets the collection of points that define the polygon.
        /// </summary>
        public ObservableCollection<PointF> Points { get; private set; }

        #region override
        /// <summary>
        /// Gets the size of the shape.
        /// </summary>
        protected override _Size GetSize()
        {
            // NaN marks an extreme not yet set, so the first vertex seeds all four; with no
            // vertices they stay NaN and so does the resulting size.
            double xmin = Double.NaN;
            double ymin = Double.NaN;
            double xmax = Double.NaN;
            double ymax = Double.NaN;
            foreach (var p in Points.Select(x => this.CalculatePosition(x)))
            {
                xmin = Double.IsNaN(xmin) ? p.X : Min(xmin, p.X);
                ymin = Double.IsNaN(ymin) ? p.Y : Min(ymin, p.Y);
                xmax = Double.IsNaN(xmax) ? p.X : Max(xmax, p.X);
                ymax = Double.IsNaN(ymax) ? p.Y : Max(ymax, p.Y);
            }
            // For mapped vertices (10,20), (50,5) and (30,40) this gives a size of 40 by 35.
            return new _Size(xmax - xmin, ymax - ymin);
        }

        internal _Point CalculatePosition(PointF calcPoint)
        {
            var pos = new _Point(double.NaN, double.NaN);
            var p = new _Point(calcPoint.X, calcPoint.Y);

            var seriesIndex = this.SeriesIndex;
            // An index past the last series yields no series, which leaves the DataIndex and
            // DataCoordinate cases at NaN; the series' own axes are used when set, and the chart's
            // otherwise.
            var s = _chart.Series == null || seriesIndex > _chart.Series.Count - 1 ? null : _chart.Series[seriesIndex];
            var dataX = s != null ? ((ISeries)s).AxisX ?? _chart.AxisX : null;
            var dataY = s != null ? ((ISeries)s).AxisY ?? _chart.AxisY : null;

            switch (Attachment)
            {
                case AnnotationAttachment.Absolute:
                    pos = p;
                    break;
                // Vertices are pixel offsets from a data point: with PointIndex 2, x values
                // {1,2,3} and y values {4,5,6}, the anchor is (3,6) converted to pixels, and
                // vertex (10,-5) lands at that anchor plus (10,-5).
                case AnnotationAttachment.DataIndex:
                    if (s != null && dataX != null && dataY != null)
                    {
                        var pointIndex = PointIndex;
                        var valuesX = s.GetValues(1);
                        var valuesY = s.GetValues(0);
                        // Without x values the index itself serves as the x value, but y values
                        // must exist and cover the index, or the position stays NaN.
                        if ((valuesX == null || pointIndex <= valuesX.Length - 1) && (valuesY != null && pointIndex <= valuesY.Length - 1))
                        {
                            var data = new _Point(valuesX == null ? dataX.Convert(pointIndex)
                                : dataX.Convert(valuesX[pointIndex]), dataY.Convert(valuesY[pointIndex]));
                            pos.X = data.X + calcPoint.X;
                            pos.Y = data.Y + calcPoint.Y;
                        }
                    }
                    break;
                // Vertices are data values, converted through the series axes.
                case AnnotationAttachment.DataCoordinate:
                    if (s != null && dataX != null && dataY != null)
                    {
                        pos.X = dataX.Convert(p.X);
                        pos.Y = dataY.Convert(p.Y);
                    }
                    break;
                // Vertices are fractions of the plot size: if ActualMin and ActualMax map to 100
                // and 500 pixels, w is 400 and an x of 0.25 gives 100. The height is taken as min
                // minus max, which is positive when the minimum is drawn below the maximum.
                case AnnotationAttachment.Relative:
                    var w = _chart.AxisX.Convert(_chart.AxisX.ActualMax) - _chart.AxisX.Convert(_chart.AxisX.ActualMin);
                    var h = _chart.AxisY.Convert(_chart.AxisY.ActualMin) - _chart.AxisY.Convert(_chart.AxisY.ActualMax);
                    pos.X = w * p.X;
                    pos.Y = h * p.Y;
                    break;
            }
            return pos;
        }
        #endregion //override 

        #region notification

        private void Points_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(nameof(Points));
        }
        #endregion //notification

        #region IPolygon

        /// <summary>
        /// A new list is built on each read, so adding to it leaves the polygon unchanged.
        /// </summary>
        List<_Point> IPolygon.Points
        {
            get
            {
                var points = new List<_Point>();
                for (var i = 0; i < Points.Count; i++)
                {
                    points.Add(new _Point(Points[i].X, Points[i].Y));
                }

                return points;
            }
        }

        /// <summary>
         /// Gets or sets the location of the content.
         /// </summary>
        public PointF? ContentCenter
        {
            get { return _contentLocation; }
            set
            {
                if (_contentLocation == value)
                {
                    return;
                }
                _contentLocation = value;
                OnPropertyChanged("ContentLocation");
            }
        }
        private PointF? _contentLocation;

        /// <summary>
        /// Converts between the nullable point types; null passes through in both directions, and
        /// the setter narrows the coordinates to float.
        /// </summary>
        _Point? IPolygon.ContentCenter
        {
            get
            {
                return ContentCenter != null ? new _Point(ContentCenter.Value.X, ContentCenter.Value.Y) : (_Point?)null;
            }
            set
            {
                if (value != null)
                {
                    ContentCenter = new Drawing.PointF((float)value.Value.X, (float)value.Value.Y);
                }
                else
                {
                    ContentCenter = null;
                }
            }
        }

#endregion //IPolygon

        #region Non-public things

        /// <summary>
        /// Gets the bounding box of the polygon annotation.
        /// </summary>
        protected override _Rect Bounds
        {
            get
            {
                // The first vertex seeds both corners and later ones widen them; vertices are
                // mapped as in GetSize, so the two agree in extent.
                _Point start = new _Point(), end = new _Point();
                int i = 0;
                foreach (var pt in Points)
                {
                    var point = CalculatePosition(pt);
                    if(i > 0)
                    {                        
                        start.X = Min(start.X, point.X);
                        start.Y = Min(start.Y, point.Y);
                        end.X = Max(end.X, point.X);
                        end.Y = Max(end.Y, point.Y);
                    }
                    else
                    {
                        start = end = point;
                    }                    
                    i++;
                }

                return new _Rect(start.X, start.Y, end.X - start.X, end.Y - start.Y);
            }
        }

        /// <summary>
        /// Gets distance between the polygon annotation and the specified point.
        /// </summary>
        /// <param name="x">X-coordinate of the point.</param>
        /// <param name="y">Y-coordinate of the point.</param>
        /// <returns>The distance between the polygon annotation and the specified point.</returns>
        protected override double Distance(double x, double y)
        {
            // Measures against the bounding box rather than the polygon's edges.
            return MathUtils.Distance(Bounds, new _Point(x, y));
        }
        #endregion //Non-public things
    }
}
