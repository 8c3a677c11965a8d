using C1.Chart.Annotation;
using C1.Chart;
using Drawing = System.Drawing;

namespace C1.Blazor.Chart.Annotation
{
    /// <summary>
    /// Represents a circle annotation.
    /// </summary>
    public class Circle : Shape, ICircle
    {
        /// <summary>
        /// Diameter is twice this; a radius of 10 gives a 20 by 20 size.
        /// </summary>
        private double _radius;

        /// <summary>
        /// Creates an instance of the <see cref="Circle"/> class.
        /// </summary>
        public Circle()
            : base()
        {
        }

        /// <summary>
        /// Creates an instance of the <see cref="Circle"/> class with
        /// a specified content.
        /// </summary>
        public Circle(string content)
            : base(content)
        {
        }

        /// <summary>
        /// Creates an instance of the <see cref="Circle"/> class with
        /// specified content and radius.
        /// </summary>
        /// <param name="content">Content of the annotation.</param>
        /// <param name="radius">Radius of the annotation.</param>
        public Circle(string content, int radius)
            : this(content)
        {
            Radius = radius;
        }
       

        /// <summary>
        /// Gets or sets the circle radius.
        /// </summary>
        public double Radius 
        {
            get 
            { 
                return _radius; 
            } 

            set 
            {
                if (_radius == value)
                {
                    return;
                }
                _radius = value;
                OnPropertyChanged(nameof(Radius));
            }
        }

        /// <summary>
        /// Gets base size of the shape.
        /// </summary>
        /// <returns></returns>
        protected override _Size GetSize()
        {
            // Radius 15 gives a 30 by 30 size.
            return new _Size(Radius * 2, Radius * 2);
        }


    }
}
