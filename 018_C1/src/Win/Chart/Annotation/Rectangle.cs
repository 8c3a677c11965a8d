using System;
using System.Drawing;
using C1.Chart;
using C1.Chart.Annotation;
using C1.Win.Chart.Localization;
using System.Xml.Serialization;

namespace C1.Win.Chart.Annotation
{
    /// <summary>
    /// The Rectangle annotation class.
    /// </summary>
    public class Rectangle : Shape, IRectangle
    {
        private double _width;
        private double _height;

        /// <summary>
        /// Gets or sets the width of rectangle annotation.
        /// </summary>
        [C1Description("Annotation.Rectangle.Width", "Gets or sets the width of rectangle annotation.")]
        public double Width
        {
            get
            {
                return _width;
            }

            set
            {
                if(value == _width)
                {
                    return;
                }
                _width = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the height of rectangle annotation.
        /// </summary>
        [C1Description("Annotation.Rectangle.Height", "Gets or sets the height of rectangle annotation.")]
        public double Height
        {
            get
            {
                return _height;
            }

            set
            {
                if(value == _height)
                {
                    return;
                }

                _height = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="Rectangle"/> class.
        /// </summary>
        public Rectangle()
        {
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="Rectangle"/> class.
        /// </summary>
        /// <param name="content">The annotation text.</param>
        public Rectangle(string content) : base(content)
        {
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="Rectangle"/> class.
        /// </summary>
        /// <param name="content">The annotation text.</param>
        /// <param name="width">The width of annotation.</param>
        /// <param name="height">The height of annotation.</param>
        public Rectangle(string content, int width, int height) : this(content)
        {
            // Height is set before Width, so their change notices arrive in that order.
            Height = height;
            Width = width;
        }

        /// <summary>
        /// Gets the size of the annotation.
        /// </summary>
        /// <returns>The width and height of the annotation.</returns>
        protected override _Size GetSize()
        {
            // Size comes from Width and Height as set, with no axis conversion.
            return new _Size(Width, Height);
        }

		protected override _Rect Bounds
		{
			get
			{
				// Location is the center. Example: center (100,50) with a 40 by 20 size gives the
				// rectangle (80,40,40,20).
				_Point p = Convert(new _Point(Location.X, Location.Y));
				return new _Rect(p.X - (0.5 * Width), p.Y - (0.5 * Height), Width, Height);
			}
		}

		protected override double Distance(double x, double y)
		{
			return MathUtils.Distance(Bounds, new _Point(x, y));
		}
	}
}
