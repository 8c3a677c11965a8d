using C1.Chart.Annotation;
using C1.Win.Chart.Localization;

namespace C1.Win.Chart.Annotation
{
    /// <summary>
    /// Shape annotation.<br/>
    /// Inherited by <see cref="Square"/>, <see cref="Rectangle"/>, <see cref="Polygon"/>.
    /// </summary>
	public abstract class Shape : AnnotationBase, IShape
	{
		private string _content;

        /// <summary>
        /// Gets or sets the text of the annotation.
        /// </summary>
        [C1Description("Annotation.Shape.Content", "Gets or sets the text of the annotation.")]
        public string Content
        {
			get
			{
				return _content;
			}

			set
			{
				// Setting the same string again raises no notice. A null value still counts as a
				// change from non-null text.
				if (_content == value)
				{
					return;
				}

				_content = value;
				OnPropertyChanged();
			}
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="Shape"/> class.
        /// </summary>
        public Shape()
        {
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="Shape"/> class.
        /// </summary>
        /// <param name="content">The text of annotation.</param>
        public Shape(string content)
        {
            // Assigning through the property raises a change notice during construction.
            Content = content;
        }
    }
}
