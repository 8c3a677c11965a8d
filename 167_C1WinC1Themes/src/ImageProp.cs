/*
 * Theme property holding a ThemeImage. The Value entry is read and written as a nested object, and
 * ThemeImage itself serializes its Image and a non-empty Source.
 */
using System;
using System.ComponentModel;
using C1.Win.C1Themes.Serialization;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Describes a <see cref="ThemeImage"/> property.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ImageProp : ThemeProp<ThemeImage>
    {
        #region Serialization
        /// <inheritdoc />
        protected override void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            // ReadObject builds the ThemeImage, and the cast fails if the stored object is of
            // another type.
            if (propName == c_propValue)
                Value = (ThemeImage)serializer.ReadObject(typeof(ThemeImage));
            else
                base.SerializeReadProp(serializer, propName, type, objectName);
        }

        /// <inheritdoc />
        protected override void SerializeWrite(Serializer serializer)
        {
            // Written only when the value is constant. The false argument is passed on unchanged
            // to WriteObjectProp.
            if (IsValueConst)
                serializer.WriteObjectProp(c_propValue, m_Value, false);
            // The base call runs whether or not the value was written above.
            base.SerializeWrite(serializer);
        }
        #endregion

        #region ThemePropBase overrides
        /// <inheritdoc />
        public override ValueConverter Converter
        {
            get { return ValueConverter.Image; }
        }
        #endregion
    }
}
