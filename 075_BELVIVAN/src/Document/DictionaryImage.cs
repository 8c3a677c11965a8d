using System.ComponentModel;

namespace BELVIVAN.Document
{
    /// <summary>
    /// Represents an image that can be displayed in a report.
    /// You can add an instance of this class to the <see cref="Dictionary"/>'s collection and use it to display images.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DictionaryImage : DictionaryItem
    {
        private C1Image _image;

        /// <summary>
        /// Creates a new instance of the <see cref="DictionaryImage"/> class.
        /// </summary>
        /// <returns>The <b>DictionaryImage</b> object.</returns>
        public DictionaryImage()
            : base()
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="DictionaryImage"/> class.
        /// </summary>
        /// <param name="name">The name of the image.</param>
        /// <returns>The <b>DictionaryImage</b> object.</returns>
        public DictionaryImage(string name)
            : base(name)
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="DictionaryImage"/> class.
        /// </summary>
        /// <param name="name">The name of the image.</param>
        /// <param name="image">The image to be displayed.</param>
        /// <returns>The <b>DictionaryImage</b> object.</returns>
        public DictionaryImage(string name, C1Image image)
            : base(name)
        {
            _image = image;
        }
        /// <inheritdoc />
        public override object CreateSame()
        {
            return new DictionaryImage();
        }
        /// <inheritdoc />
        public override void AssignFrom(object source)
        {
            var im = source as DictionaryImage;
            if (im != null)
            {
                if (im._image == null)
                {
                    _image = null;
                    return;
                }

                _image = im._image;
            }
        }
        /// <summary>
        /// Gets or sets the image to be displayed.
        /// </summary>
        public C1Image Image
        {
            get { return _image; }
            set { _image = value; }
        }
    }
}
