using System;
using System.Drawing;
using C1.Chart;
using C1.Chart.Annotation;
using C1.Win.Chart.Localization;

namespace C1.Win.Chart.Annotation
{
    /// <summary>
    /// The Line annotation class.
    /// </summary>
    public class Line : AnnotationBase, ILine
    {
        private string _content;
        private _Point _start;
        private _Point _end;

        /// <summary>
        /// Gets or sets the element content.
        /// </summary>
        [C1Description("Annotation.Line.Content", "Gets or sets the element content.")]
        public string Content
        {
            get
            {
                return _content;
            }

            set
            {
                if (_content == value)
                {
                    return;
                }

                _content = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the start point of line annotation.
        /// </summary>
        [C1Description("Annotation.Line.Start", "Gets or sets the start point of line annotation.")]
        public PointF Start
        {
            get
            {
                // The stored point keeps double precision, so reading it back rounds each
                // coordinate to float.
                return new PointF((float)_start.X, (float)_start.Y);
            }

            set
            {
                // Widen to doubles first, so the comparison below matches how the point is stored
                // and an unchanged value raises no change notice.
                var newPoint = new _Point(value.X, value.Y);
                if (_start.Equals(newPoint))
                {
                    return;
                }
                _start = newPoint;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the end point of line annotation.
        /// </summary>
        [C1Description("Annotation.Line.End", "Gets or sets the end point of line annotation.")]
        public PointF End
        {
            get
            {
                return new PointF((float)_end.X, (float)_end.Y);
            }

            set
            {
                var newPoint = new _Point(value.X, value.Y);
                if (_end.Equals(newPoint))
                {
                    return;
                }
                _end = newPoint;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the x-value of start point.
        /// </summary>
        public double StartX
        {
            get
            {
                // Unlike Start, these per-coordinate accessors expose the full double value
                // without rounding to float.
                return _start.X;
            }
            set
            {
                if (_start.X != value)
                {
                    // Each coordinate change raises its own notice, so moving both coordinates
                    // notifies twice.
                    _start.X = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the y-value of start point.
        /// </summary>
        public double StartY
        {
            get
            {
                return _start.Y;
            }
            set
            {
                if (_start.Y != value)
                {
                    _start.Y = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the x-value of end point.
        /// </summary>
        public double EndX
        {
            get
            {
                return _end.X;
            }
            set
            {
                if (_end.X != value)
                {
                    _end.X = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the y-value of end point.
        /// </summary>
        public double EndY
        {
            get
            {
                return _end.Y;
            }
            set
            {
                if (_end.Y != value)
                {
                    _end.Y = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="Line"/> class.
        /// </summary>
        public Line()
        {
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="Line"/> class.
        /// </summary>
        /// <param name="content">Annotation text.</param>
		public Line(string content) : this()
        {
            Content = content;
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="Line"/> class.
        /// </summary>
        /// <param name="content">Annotation text.</param>
        /// <param name="start">Start point of the annotation.</param>
        /// <param name="end">End point of the annotation.</param>
		public Line(string content, PointF start, PointF end) : this(content)
        {
            // Start is set before End, so listeners see a notice for each point in that order.
            Start = start;
            End = end;
        }

        _Point ILine.Start
        {
            get
            {
                // The interface returns the stored point directly, without the float rounding of
                // the public Start.
                return _start;
            }

            set
            {
            }
        }

        _Point ILine.End
        {
            get
            {
                return _end;
            }

            set
            {
            }
        }


        /// <summary>
        /// Gets the size of the annotation.
        /// </summary>
        /// <returns>The width and height of the annotation.</returns>
        protected override _Size GetSize()
        {
            // Size is taken from the raw, unconverted coordinates. Example: start (1,5) and end
            // (4,2) give a size of 3 by 3.
            return new _Size(Math.Abs(_start.X - _end.X), Math.Abs(_start.Y - _end.Y));
        }

		protected override _Rect Bounds
		{
			get
			{
				// Both ends are converted before taking min and max, so the rectangle is right
				// even when the conversion flips an axis.
				_Point p1 = Convert(_start);
				_Point p2 = Convert(_end);
				return new _Rect(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y), Math.Abs(p2.X - p1.X), Math.Abs(p2.Y - p1.Y));
			}
		}

		protected override double Distance(double x, double y)
		{
			_Point p1 = Convert(_start);
			_Point p2 = Convert(_end);

			// Hit distance is measured to the segment itself rather than to the bounding box, so a
			// diagonal line is only hit near the stroke.
			return MathUtils.DistanceToSegement(x, y, p1.X, p1.Y, p2.X, p2.Y);
		}
	}
}
