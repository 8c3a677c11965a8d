using C1.Chart.Annotation;
using C1.Chart;

namespace C1.Blazor.Chart.Annotation
{
    /// <summary>
    /// Represents an ellipse annotation.
    /// </summary>
    public class Ellipse : Shape, IEllipse
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Ellipse"/> class.
        /// </summary>
        public Ellipse()
            : base()
        {
        }

        /// <summary>
        /// Creates an instance of the <see cref="Ellipse"/> class with
        /// a specified content.
        /// </summary>
        public Ellipse(string content)
            : base(content)
        {
        }

        /// <summary>
        /// Creates an instance of the <see cref="Ellipse"/> class with
        /// specified content, width and height.
        /// </summary>
        /// <param name="content">Content of the annotation.</param>
        /// <param name="width">Width of the ellipse.</param>
        /// <param name="height">Height of the ellipse.</param>
        public Ellipse(string content, int width, int height)
            : this(content)
        {
            // Each setter raises its own PropertyChanged, so this constructor triggers two redraw
            // requests once attached.
            Width = width;
            Height = height;
        }

        private double _width;
        /// <summary>
        /// Gets or sets the ellipse width.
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
        /// Gets or sets the ellipse height.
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
            // Ellipse size is its full width and height, not radii.
            return new _Size(Width, Height);
        }
    }
}
