using System;
using System.Collections.Generic;
using System.Drawing;
using C1.Chart.Annotation;
using C1.Win.Chart.Localization;
using System.Collections.ObjectModel;
using System.Linq;
using C1.Chart;
using System.Xml.Serialization;

namespace C1.Win.Chart.Annotation
{
    /// <summary>
    /// The Polygon annotation class.
    /// </summary>
	public class Polygon : Shape, IPolygon
	{
		private PointF? _contentLocation;

        /// <summary>
        /// Gets the collection of points of the polygon annotation.
        /// </summary>
		[C1Description("Annotation.Polygon.Points", "Gets the collection of points of the polygon annotation.")]
        public ObservableCollection<PointF> Points { get; private set; }

        /// <summary>
        /// Initialize a new instance of the <see cref="Polygon"/> class.
        /// </summary>
        public Polygon() : base()
        {
            // The handler turns any add, remove or replace of a point into a "Points" property
            // change.
            Points = new ObservableCollection<PointF>();
            Points.CollectionChanged += Points_CollectionChanged;
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="Polygon"/> class.
        /// </summary>
        /// <param name="content">The annotation text.</param>
        public Polygon(string content) : this()
		{
            Content = content;
        }

        /// <summary>
        /// Gets the size of the annotation.
        /// </summary>
        /// <returns>The width and height of the annotation.</returns>
		protected override _Size GetSize()
		{
			// NaN marks an extreme that has not been set yet. With no points every extreme stays
			// NaN, so the size is NaN by NaN.
			double xMax = double.NaN, xMin = double.NaN, yMax = double.NaN, yMin = double.NaN;
			foreach(var pos in Points.Select(x => CalculatePosition(x)))
			{
				xMin = double.IsNaN(xMin) ? pos.X : Math.Min(xMin, pos.X);
				yMin = double.IsNaN(yMin) ? pos.Y : Math.Min(yMin, pos.Y);
				xMax = double.IsNaN(xMax) ? pos.X : Math.Max(xMax, pos.X);
				yMax = double.IsNaN(yMax) ? pos.Y : Math.Max(yMax, pos.Y);
			}
			return new _Size(xMax - xMin, yMax - yMin);
		}

		/// <summary>
		/// Maps a polygon vertex to plot coordinates according to Attachment. The result stays NaN
		/// when the needed series or axes are missing.
		/// </summary>
		internal _Point CalculatePosition(PointF calcPoint)
		{
			var res = new _Point(double.NaN, double.NaN);
			var src = new _Point(calcPoint.X, calcPoint.Y);
			var seriesIndex = SeriesIndex;
			// A series index past the end of the list gives no series, so the DataIndex and
			// DataCoordinate cases leave the result NaN.
			var series = _chart.Series == null || seriesIndex > _chart.Series.Count - 1 ? null : _chart.Series[seriesIndex];
			var axisX = series != null ? series.AxisX ?? _chart.AxisX : null;
			var axisY = series != null ? series.AxisY ?? _chart.AxisY : null;
			switch (Attachment)
			{
				case AnnotationAttachment.Absolute:
					res = src;
					break;
				case AnnotationAttachment.DataIndex:
					if (series != null && axisX != null && axisY != null)
					{
						var i = PointIndex;
						var xs = series.GetValues(1);
						var ys = series.GetValues(0);
						// A null x array skips the bounds check on x, and a null y array leaves
						// the result NaN. Null xs makes the x position come from the point index
						// itself.
						if ((xs == null || i <= xs.Length - 1) && (ys != null && i <= ys.Length - 1))
						{
							var pos = new _Point(xs == null ? axisX.Convert(i) : axisX.Convert(xs[i]), axisY.Convert(ys[i]));
							// In DataIndex mode a nonzero vertex is an offset added to the data
							// point, while PointF.Empty (0,0) sits on the point itself.
							if (calcPoint != PointF.Empty)
							{
								res.X = pos.X + (calcPoint.X);
								res.Y = pos.Y + (calcPoint.Y);
							}							
							else
							{
								res.X = pos.X;
								res.Y = pos.Y;
							}
						}
					}
					break;
				case AnnotationAttachment.DataCoordinate:
					if (series != null && axisX != null && axisY != null)
					{
						res.X = axisX.Convert(src.X);
						res.Y = axisY.Convert(src.Y);
					}
					break;
				case AnnotationAttachment.Relative:
					// Relative mode scales by the plot's pixel extent. Y is taken as min minus max
					// because screen Y grows downward. Example: a 400-pixel width and src.X 0.25
					// give 100.
					var histX = _chart.AxisX.Convert(_chart.AxisX.ActualMax) - _chart.AxisX.Convert(_chart.AxisX.ActualMin);
					var histY = _chart.AxisY.Convert(_chart.AxisY.ActualMin) - _chart.AxisY.Convert(_chart.AxisY.ActualMax);
					res.X = histX * src.X;
					res.Y = histY * src.Y;
					break;
			}
			return res;
		}

        private void Points_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("Points");
        }

		List<_Point> IPolygon.Points
		{
			get
			{
				var list = new List<_Point>();
				for (int i = 0; i < Points.Count; i++)
				{
					list.Add(new _Point(Points[i].X, Points[i].Y));
				}
				return list;
			}
		}

        /// <summary>
		/// Gets or sets the center of annotation's content.
		/// If the property value is <see langword="null"/> (default value), the position of content is selected automatically.
		/// </summary>
		[C1Description("Annotation.Polygon.ContentCenter", "Gets or sets the center of annotation's content. If the property value is null (default value), the position of content is selected automatically.")]
		public PointF? ContentCenter
		{
			get
			{
				return _contentLocation;
			}
			set
			{
				if (_contentLocation == value) return;
				_contentLocation = value;
				// The notice names "ContentLocation", not the property name "ContentCenter".
				OnPropertyChanged("ContentLocation");
			}
		}

		_Point? IPolygon.ContentCenter
		{
			get
			{
				if (ContentCenter.HasValue)
				{
					return new _Point(ContentCenter.Value.X, ContentCenter.Value.Y);
				}
				else return null;
			}
			set
			{
				if (value.HasValue)
				{
					ContentCenter = new PointF((float)value.Value.X, (float)value.Value.Y);
				}
				else
				{
					ContentCenter = null;
				}
			}
		}

		protected override _Rect Bounds
		{
			get
			{
				// With no points, min and max stay at the default (0,0), so the bounds are an
				// empty rectangle at the origin, unlike GetSize.
				var min = new _Point();
				var max = new _Point();

				var points = Points;

				for (int i = 0; i < points.Count; i++)
				{
					var pos = CalculatePosition(points[i]);
					if (i > 0)
					{
						min.X = Math.Min(min.X, pos.X);
						min.Y = Math.Min(min.Y, pos.Y);
						max.X = Math.Max(max.X, pos.X);
						max.Y = Math.Max(max.Y, pos.Y);
					}
					else
					{
						// The first vertex seeds both extremes, so default zeros never enter the
						// min and max.
						min = max = pos;
					}
				}
                return new _Rect(min.X, min.Y, max.X - min.X, max.Y - min.Y);
			}
		}

		protected override double Distance(double x, double y)
		{
			// Hit distance is measured to the bounding box, not to the polygon's edges.
			return MathUtils.Distance(Bounds, new _Point(x, y));
		}
	}
}
