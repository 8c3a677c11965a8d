using C1.Chart.Annotation;
using C1.Chart;

namespace C1.Blazor.Chart.Annotation
{
    /// <summary>
    /// Represents a square annotation.
    /// </summary>
    public class Square : Shape, ISquare
    {
        private double _length;

        /// <summary>
        /// Creates an instance of the <see cref="Square"/> class.
        /// </summary>
        public Square()
            : base()
        {
        }

        /// <summary>
        /// Creates an instance of the <see cref="Square"/> class with a specified content.
        /// </summary>
        public Square(string content)
            : base(content)
        {
        }

        /// <summary>
        /// Creates an instance of the <see cref="Square"/> class with a specified content and length.
        /// </summary>
        public Square(string content, int length)
            : this(content)
        {
            // Length is both width and height of the square.
            Length = length;
        }

        /// <summary>
        /// Gets or sets the square length.
        /// </summary>
        public double Length 
        {
            get
            {
                return _length;
            }

            set
            {
                if (_length == value)
                {
                    return;
                }
                _length = value;
                OnPropertyChanged(nameof(Length));
            }
        }

               /// <summary>
        /// Gets base size of the shape.
        /// </summary>
        /// <returns></returns>
        protected override _Size GetSize()
        {
            // Length 12 gives 12 by 12.
            return new _Size(Length, Length);
        }
    }
}
