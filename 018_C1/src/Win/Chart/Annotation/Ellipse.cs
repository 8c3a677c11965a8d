using System.Drawing;
using C1.Chart.Annotation;
using C1.Win.Chart.Localization;

namespace C1.Win.Chart.Annotation
{
    /// <summary>
    /// A <see cref="C1.Chart.Annotation.IEllipse"/> implementation.
    /// </summary>
    public class Ellipse : Shape, C1.Chart.Annotation.IEllipse
    {
        private double _width;
        /// <summary>
        /// Gets or sets the width of ellipse annotation.
        /// </summary>
        [C1Description("Annotation.Ellipse.Width", "Gets or sets the width of ellipse annotation.")]
        public double Width 
        {
            get { return _width; }
            set 
            {
                // Exact comparison; setting the same width does not redraw.
                if (_width == value)
                {
                    return;
                }
                _width = value;
                OnPropertyChanged("Width");
            }
        }

        private double _height;
        /// <summary>
        /// Gets or sets the height of ellipse annotation.
        /// </summary>
        [C1Description("Annotation.Ellipse.Height", "Gets or sets the height of ellipse annotation.")]
        public double Height
        {
            get { return _height; }
            set
            {
                // Exact comparison; setting the same height does not redraw.
                if (_height == value)
                {
                    return;
                }
                _height = value;
                OnPropertyChanged("Height");
            }
        }

        /// <summary>
        /// Create a new instance of Ellipse class.
        /// </summary>
        public Ellipse()
        {

        }

        /// <summary>
        /// Create a new instance of Ellipse class.
        /// </summary>
        public Ellipse(string content) : base(content)
        {
            
        }

        /// <summary>
        /// Create a new instance of Ellipse class.
        /// </summary>
        public Ellipse(string content, int width, int height) : this(content)
        {
            // Set through the properties so the change events fire; the ints widen to double.
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Returns the Size of Ellipse.
        /// </summary>
        /// <returns>A <see cref="C1.Chart._Size"/> instance.</returns>
        protected override C1.Chart._Size GetSize()
        {
            // Width and Height are used as given, with no check for zero or negative values.
            return new C1.Chart._Size(Width, Height);
        }
    }
}
