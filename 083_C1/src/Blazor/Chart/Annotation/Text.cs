using Drawing = System.Drawing;
using C1.Chart;
using C1.Chart.Annotation;

namespace C1.Blazor.Chart.Annotation
{
    /// <summary>
    /// Represents a text annotation.
    /// </summary>
    public class Text : AnnotationBase, IText
    {
        /// <summary>
        /// Creates an instance of the <see cref="Text"/> class.
        /// </summary>
        public Text()
            : base()
        {
        }

        /// <summary>
        /// Creates an instance of the <see cref="Text"/> class with a specified content.
        /// </summary>
        public Text(string content)
        {
            // The base constructor has already run, so defaults are in place before Content is
            // set.
            Content = content;
        }

        #region Fields
        private string _content;
        #endregion //Fields

        #region priperties
        /// <summary>
        /// Gets or sets the contents of the annotation.
        /// </summary>
        public string Content
        {
            get
            {
                return _content;
            }
            set
            {
                if (_content == value)
                {
                    return;
                }
                // Unchanged content returns early above, so no redraw is raised.
                _content = value;
                
                OnPropertyChanged(nameof(Content));
            }
        }
        #endregion //properties
    }
}
