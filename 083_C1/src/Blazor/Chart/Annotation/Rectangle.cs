using System;
using Drawing = System.Drawing;
using C1.Chart;
using C1.Chart.Annotation;

namespace C1.Blazor.Chart.Annotation
{
    /// <summary>
    /// Represents a rectangle annotation.
    /// </summary>
    public class Rectangle : Shape, IRectangle
    {
        /// <summary>
        /// Creates an instance of the <see cref="Rectangle"/> class.
        /// </summary>
        public Rectangle()
            : base()
        {
        }

        /// <summary>
        /// Creates an instance of the <see cref="Rectangle"/> class with a specified content.
        /// </summary>
        public Rectangle(string content)
            : base(content)
        {
        }

        /// <summary>
        /// Creates an instance of the <see cref="Rectangle"/> class with a specified conten, width, and height.
        /// </summary>
        public Rectangle(string content, int width, int height)
            : this(content)
        {
           // Each setter raises its own PropertyChanged.
           Height = height;
           Width = width;
        }


        private double _width;
        /// <summary>
        /// Gets or sets the rectangle width.
        /// </summary>
        public double Width
        {
            get { return _width; }
            set
            {
                if (_width == value)
                {
                    return;
                }
                _width = value;
                OnPropertyChanged(nameof(Width));
            }
        }

        private double _height;
        /// <summary>
        /// Gets or sets the rectangle height.
        /// </summary>
        public double Height
        {
            get { return _height; }
            set
            {
                if (_height == value)
                {
                    return;
                }
                _height = value;
                OnPropertyChanged(nameof(Height));
            }
        }

        /// <summary>
        /// Gets base size of the shape.
        /// </summary>
        /// <returns></returns>
        protected override _Size GetSize()
        {
            return new _Size(Width, Height);
        }

        #region Non-public things
        /// <summary>
        /// Gets the bounding box of the rectangle annotation.
        /// </summary>
        protected override _Rect Bounds
        {
            get
            {
                // Location is converted as data values; the box is centered on it, so with Width
                // 40 the left edge is x minus 20.
                var pos = Convert(new _Point(Location.X, Location.Y));
                // Width and Height are in pixels and are not scaled by the axes.
                return new _Rect(pos.X - 0.5 * Width, pos.Y - 0.5 * Height, Width, Height);
            }
        }

        /// <summary>
        /// Gets distance between the rectangle annotation and the specified point.
        /// </summary>
        /// <param name="x">X-coordinate of the point.</param>
        /// <param name="y">Y-coordinate of the point.</param>
        /// <returns>The distance between the rectangle annotation and the specified point.</returns>
        protected override double Distance(double x, double y)
        {
            return MathUtils.Distance(Bounds, new _Point(x, y));
        }
        #endregion
    }
}
