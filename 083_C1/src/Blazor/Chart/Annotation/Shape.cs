using Drawing = System.Drawing;
using C1.Chart.Annotation;

namespace C1.Blazor.Chart.Annotation
{
    /// <summary>
    /// Represents a shape annotation.
    /// </summary>
    public abstract class Shape : AnnotationBase, IShape
    {
        #region fields
        private string _content;
        #endregion //fields

        #region properties

        /// <summary>
        /// Gets or sets the content of the shape.
        /// </summary>
        public string Content
        {
            get
            {
                return _content;
            }
            set
            {
                // Unchanged content raises no notification and causes no redraw.
                if (_content == value)
                {
                    return;
                }
                _content = value;
                OnPropertyChanged(nameof(Content));
            }
        }
        #endregion //properties

        #region ctor

        /// <summary>
        /// Creates an instance of the <see cref="Shape"/> class.
        /// </summary>
        public Shape()
            : base()
        {
        }

        /// <summary>
        /// Creates an instance of the <see cref="Shape"/> class with a specified content.
        /// </summary>
        public Shape(string content)
        {
            // Runs after the AnnotationBase defaults are set.
            Content = content;
        }
        #endregion //ctor
    }
}
