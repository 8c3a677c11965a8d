using System;
using C1.Chart.Annotation;
using C1.Chart;

namespace C1.Blazor.Chart.Annotation
{
    /// <summary>
    /// Represents an image annotation.
    /// </summary>
    public class Image : AnnotationBase, IImage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Image"/> class.
        /// </summary>
        public Image()
            : base()
        {
        }

        /// <summary>
        /// Creates an instance of the <see cref="Image"/> class with
        /// a specified href.
        /// </summary>
        public Image(string href) : this()
        {
            // Runs after this(), so base defaults are already set.
            HRef = href;
        }

        /// <summary>
        /// Creates an instance of the <see cref="Image"/> class with a specified href, width, and height.
        /// </summary>
        public Image(string href, int width, int height) : this(href)
        {
            Width = width;
            Height = height;
        }

        private string _href;
        /// <summary>
        /// Gets or sets a path to the image.
        /// </summary>
        public string HRef
        {
            get { return _href; }
            set 
            {
                if (_href == value)
                {
                    return;
                }
                _href = value;
                OnPropertyChanged(nameof(HRef));
            }
        }


      
        /// <summary>
        /// Width and Height give the image size; with both at 0 GetSize is zero.
        /// </summary>
        private double _width;
        /// <summary>
        /// Gets or sets the image width.
        /// </summary>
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
                OnPropertyChanged(nameof(Width));
            }
        }

        private double _height;
        /// <summary>
        /// Gets or sets the image height.
        /// </summary>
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
                OnPropertyChanged(nameof(Height));
            }
        }

        /// <summary>
        /// Gets or sets the source string for the image.
        /// </summary>
        /// <remarks>
        /// String value is supported.
        /// </remarks>
        object IImage.SourceImage
        {
            get
            {
                return HRef;
            }
            // Values that are not strings become a null HRef.
            set
            {
                HRef = value as String;
            }
        }

        /// <summary>
        /// Gets base size of the shape.
        /// </summary>
        /// <returns></returns>
        protected override _Size GetSize()
        {
            return new _Size(Width, Height);
        }
    }
}
