using System.Drawing;
using C1.Chart.Annotation;
using C1.Win.Chart.Localization;

namespace C1.Win.Chart.Annotation
{
    /// <summary>
    /// A <see cref="C1.Chart.Annotation.ICircle"/> implementation.
    /// </summary>
    public class Circle : Shape, C1.Chart.Annotation.ICircle
    {
        /// <summary>
        /// No sign check; the drawn size is twice this value.
        /// </summary>
        private double _radius;
        /// <summary>
        /// Gets or sets the radius of circle annotation.
        /// </summary>
        [C1Description("Annotation.Circle.Radius", "Gets or sets the radius of circle annotation.")]
        public double Radius
        {
            get { return _radius; }
            set
            {
                // Exact double comparison; an unchanged radius raises no redraw.
                if (_radius == value)
                {
                    return;
                }
                _radius = value;
                OnPropertyChanged("Radius");
            }
        }

        /// <summary>
        /// Create a new instance of Circle class.
        /// </summary>
        public Circle()
        {

        }

        /// <summary>
        /// Create a new instance of Circle class.
        /// </summary>
        public Circle(string content) : base(content)
        {
            
        }

        /// <summary>
        /// Create a new instance of Circle class.
        /// </summary>
        public Circle(string content, int radius) : this(content)
        {
            // The int radius widens to double; goes through the setter, which raises a change
            // event.
            Radius = radius;
        }

        /// <summary>
        /// Returns the Size of Circle.
        /// </summary>
        /// <returns>A <see cref="C1.Chart._Size"/> instance.</returns>
        protected override C1.Chart._Size GetSize()
        {
            // The bounding square is the diameter on each side; radius 5 gives a 10 by 10 size.
            return new C1.Chart._Size(Radius * 2, Radius * 2);
        }
    }
}
