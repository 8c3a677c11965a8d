using C1.Chart.Annotation;
using C1.Win.Chart.Localization;
using C1.Chart;

namespace C1.Win.Chart.Annotation
{
    /// <summary>
    /// The Square annotation class.
    /// </summary>
    public class Square : Shape, ISquare
    {
        private double _length;

        /// <summary>
        /// Gets or sets the length of the square annotation.
        /// </summary>
        [C1Description("Annotation.Square.Length", "Gets or sets the length of the square annotation.")]
        public double Length
        {
            get
            {
                return _length;
            }

            set
            {
                if (value == _length)
                {
                    return;
                }
                
                _length = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="Square"/> class.
        /// </summary>
        public Square()
        {
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="Square"/> class.
        /// </summary>
        /// <param name="content">The annotation text.</param>
        public Square(string content) : base(content)
        {
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="Square"/> class.
        /// </summary>
        /// <param name="content">The annotation text.</param>
        /// <param name="length">The length of annotation.</param>
        public Square(string content, int length) : this(content)
        {
            // Length is an int here but a double on the property, so this overload only accepts
            // whole-number lengths.
            Length = length;
        }

        /// <summary>
        /// Gets the size of the annotation.
        /// </summary>
        /// <returns>The width and height of the annotation.</returns>
        protected override _Size GetSize()
        {
            // Both sides use Length, so the width always equals the height.
            return new _Size(Length, Length);
        }
    }
}
