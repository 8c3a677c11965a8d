using System;
using System.ComponentModel;
using System.Drawing;
using C1.Win.C1Themes.Serialization;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Describes an image for grayscale and high contrast themes.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ThemeImage : ISerializable
    {
        #region Fields
        /// <summary>
        /// Both fields may be null. A null image or an empty source is left out when saving.
        /// </summary>
        private Image _image;
        private string _source;
        #endregion

        #region Serialization properties
        private const string c_propImage = "Image"; // serialization name for the Image property
        private const string c_propSource = "Source"; // serialization name for the Source property
        #endregion

        #region Constructors
        /// <summary>
        /// Creates an instance of ThemeImage with null image and null source.
        /// </summary>
        public ThemeImage()
            : this(null, null)
        {
        }

        /// <summary>
        /// Creates an instance of ThemeImage with the specified image and source.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <param name="source">The image source (file name).</param>
        public ThemeImage(Image image, string source)
        {
            this._image = image;
            this._source = source;
        }

        /// <summary>
        /// Creates an instance of ThemeImage with the specified image.
        /// </summary>
        /// <param name="image">The image.</param>
        public ThemeImage(Image image)
            : this(image, null)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the image.
        /// </summary>
        public Image Image
        {
            get { return _image; }
        }

        /// <summary>
        /// Gets the image source (file name).
        /// </summary>
        public string Source
        {
            get { return _source; }
        }
        #endregion

        #region Implicit Cast
        /// <summary>
        /// Returns image as native <see cref="Image"/> object.
        /// </summary>
        /// <param name="value">The value to be converted.</param>
        /// <returns>Native <see cref="Image"/> object.</returns>
        public static implicit operator Image(ThemeImage value)
        {
            // A null value yields a null image.
            return value == null ? null : value.Image;
        }

        /// <summary>
        /// Returns ThemeImage as <see cref="ThemeImage"/> type.
        /// </summary>
        /// <param name="value">The value to be converted.</param>
        /// <returns>The <see cref="ThemeImage"/> type.</returns>
        public static implicit operator ThemeImage(Image value)
        {
            return new ThemeImage(value);
        }
        #endregion

        #region ISerializable Members

        void ISerializable.Reset()
        {
            // Reset returns both fields to null before a read, so any entry missing from the input
            // stays null.
            _image = null;
            _source = null;
        }

        void ISerializable.ReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            // Unknown property names are ignored, so input containing extra entries still loads.
            switch (propName)
            {
                case c_propImage:
                    _image = serializer.ReadImage();
                    break;
                case c_propSource:
                    _source = serializer.ReadString();
                    break;
            }
        }

        void ISerializable.Write(Serializer serializer)
        {
            // Null or empty members are not written, and after Reset they come back as null.
            if (_image != null)
                serializer.WriteImageProp(c_propImage, _image);
            if (!string.IsNullOrEmpty(_source))
                serializer.WriteStringProp(c_propSource, _source);
        }

        void ISerializable.AfterDeserialization(Serializer serializer)
        {
        }
        #endregion
    }
}
