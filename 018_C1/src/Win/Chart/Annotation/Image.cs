using System.Drawing;
using C1.Chart.Annotation;
using C1.Win.Chart.Localization;

namespace C1.Win.Chart.Annotation
{
    /// <summary>
    /// A <see cref="C1.Chart.Annotation.IImage"/> implementation.
    /// </summary>
    public class Image : AnnotationBase, C1.Chart.Annotation.IImage
    {
        /// <summary>
        /// Gets or sets the source image of image annotation.
        /// </summary>
        [C1Description("Annotation.Image.SourceImage", "Gets or sets the source image of image annotation.")]
        public System.Drawing.Image SourceImage
        {
            // Reference comparison in the setter; assigning the same Image object raises no event.
            get { return _sourceImage; }
            set
            {
                if (_sourceImage == value)
                {
                    return;
                }
                _sourceImage = value;
                OnPropertyChanged("SourceImage");
            }
        }

        /// <summary>
        /// Zero means use the image's own width; see GetSize.
        /// </summary>
        private double _width;
        /// <summary>
        /// Gets or sets the width of image annotation.
        /// </summary>
        [C1Description("Annotation.Image.Width", "Gets or sets the width of image annotation.")]
        public double Width
        {
            get { return _width; }
            set
            {
                if (_width == value)
                {
                    return;
                }
                _width = value;
                OnPropertyChanged("Width");
            }
        }

        /// <summary>
        /// Zero means use the image's own height; see GetSize.
        /// </summary>
        private double _height;
        /// <summary>
        /// Gets or sets the height of image annotation.
        /// </summary>
        [C1Description("Annotation.Image.Height", "Gets or sets the height of image annotation.")]
        public double Height
        {
            get { return _height; }
            set
            {
                if (_height == value)
                {
                    return;
                }
                _height = value;
                OnPropertyChanged("Height");
            }
        }

        private System.Drawing.Image _sourceImage;

        /// <summary>
        /// Create a new instance of Image class.
        /// </summary>
        public Image()
        {
        }

        ///<summary>
        /// Create a new instance of Image class.
        ///</summary>
        public Image(System.Drawing.Image sourceImage) : this()
        {
            // The sourceImage argument is stored by reference, not cloned.
            SourceImage = sourceImage;
        }

        ///<summary>
        /// Create a new instance of Image class.
        ///</summary>
        public Image(System.Drawing.Image sourceImage, int width, int height)
            : this(sourceImage)
        {
            // Nonzero values override the image's natural size in GetSize.
            Width = width;
            Height = height;
        }

        object C1.Chart.Annotation.IImage.SourceImage
        {
            get { return SourceImage; }
            // A value that is not a System.Drawing.Image becomes null instead of throwing.
            set { SourceImage = value as System.Drawing.Image; }
        }

        /// <summary>
        /// Returns the Size of Image.
        /// </summary>
        /// <returns>A <see cref="C1.Chart._Size"/> instance.</returns>
        protected override C1.Chart._Size GetSize()
        {
            C1.Chart._Size size = new C1.Chart._Size();

            // With no image the size starts at zero, so only explicit Width and Height give it any
            // extent.
            if (SourceImage != null)
            {
                size = new C1.Chart._Size(SourceImage.Width, SourceImage.Height);
            }

            // Each dimension is overridden separately; a 100x50 image with Width 30 yields 30x50.
            if (Width != 0)
                size.Width = Width;

            if (Height != 0)
                size.Height = Height;

            return size;
        }
    }
}
