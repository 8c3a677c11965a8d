using System;
using System.Drawing;
using PointF = System.Drawing.PointF;
using C1.Chart;
using C1.Chart.Annotation;

namespace C1.Blazor.Chart.Annotation
{
    /// <summary>
    /// Represents an line annotation.
    /// </summary>
    public class Line : AnnotationBase, ILine
    {
        /// <summary>
        /// Creates an instance of the <see cref="Line"/> class.
        /// </summary>
        public Line()
            : base()
        {
        }

        /// <summary>
        /// Creates an instance of the <see cref="Line"/> class with a specified content.
        /// </summary>
        public Line(string content)
            : this()
        {
            Content = content;
        }

        /// <summary>
        /// Creates an instance of the <see cref="Line"/> class with a specified content and start and end points.
        /// </summary>
        public Line(string content, PointF start, PointF end)
            : this(content)
        {
            Start = start;
            End = end;
        }

        #region properties

        private string _content;
        /// <summary>
        /// Gets or sets the line content.
        /// </summary>
        public string Content
        {
            get { return _content; }
            set
            {
                if (_content == value)
                {
                    return;
                }
                _content = value;
                OnPropertyChanged(nameof(Content));
            }
        }

        private PointF _start;
        /// <summary>
        /// Gets or sets the location of the line path's start point.
        /// </summary>
        public PointF Start
        {
            get { return _start; }
            set
            {
                if (_start == value)
                {
                    return;
                }
                _start = value;
                OnPropertyChanged(nameof(Start));
            }
        }

        private PointF _end;
        /// <summary>
        /// Gets or sets the location of the line path's end point.
        /// </summary>
        public PointF End
        {
            get { return _end; }
            set
            {
                if (_end == value)
                {
                    return;
                }
                _end = value;
                OnPropertyChanged(nameof(End));
            }
        }

        _Point ILine.Start
        {
            get { return new _Point(Start.X, Start.Y); }
            // Setting Start or End through ILine is ignored; only the PointF properties change the
            // line.
            set { }
        }

        _Point ILine.End
        {
            get { return new _Point(End.X, End.Y); }
            set { }
        }
        #endregion //properties

        #region override

        /// <summary>
        /// Gets the size of the shape.
        /// </summary>
        /// <returns></returns>
        protected override _Size GetSize()
        {
            // Raw Start and End values, not converted: from (1,5) to (4,2) the size is 3 by 3.
            return new _Size(Math.Abs(Start.X - End.X), Math.Abs(Start.Y - End.Y));
        }

        #region IAnnotationBase
        /// <summary>
        /// Gets the bounding box of the line annotation.
        /// </summary>
        protected override _Rect Bounds
        {
            get
            {
                // Both ends go through the axes, so the box is in pixels and Start and End are
                // treated as data values here.
                var start = Convert(new _Point(Start.X, Start.Y));
                var end = Convert(new _Point(End.X, End.Y));
                return new _Rect(Math.Min(start.X, end.X), Math.Min(start.Y, end.Y), Math.Abs(end.X - start.X), Math.Abs(end.Y - start.Y));
            }
        }

        /// <summary>
        /// Gets distance between the line annotation and the specified point.
        /// </summary>
        /// <param name="x">X-coordinate of the point.</param>
        /// <param name="y">Y-coordinate of the point.</param>
        /// <returns>The distance between the line annotation and the specified point.</returns>
        protected override double Distance(double x, double y)
        {
            var start = Convert(new _Point(Start.X, Start.Y));
            var end = Convert(new _Point(End.X, End.Y));
            // Hit distance is measured to the segment, not to its bounding box.
            return MathUtils.DistanceToSegement(x, y, start.X, start.Y, end.X, end.Y);
        }
        #endregion //IAnnotationBase
        #endregion //override
    }
}
