using C1.Chart.Annotation;
using C1.Win.Chart.Localization;
using C1.Chart;

namespace C1.Win.Chart.Annotation
{
    /// <summary>
    /// The Text annotation class.
    /// </summary>
    public class Text : AnnotationBase, IText
    {
        private string _content;

        /// <summary>
        /// Gets or sets the text of the annotation.
        /// </summary>
        [C1Description("Annotation.Text.Content", "Gets or sets the text of the annotation.")]
        public string Content
        {
            get
            {
                // Text has no geometry of its own, so it has no GetSize, Bounds or Distance
                // overrides.
                return _content;
            }
            set
            {
                if (_content == value)
                {
                    return;
                }

                _content = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="Text"/> class.
        /// </summary>
        public Text()
        {
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="Text"/> class.
        /// </summary>
        /// <param name="content">The annotation text.</param>
        public Text(string content)
        {
            // Assigning through the property raises a change notice during construction.
            Content = content;
        }
    }
}
