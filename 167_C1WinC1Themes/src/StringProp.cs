/*
 * Theme property holding a string. The Value entry is read with ReadString and written with
 * WriteStringProp only when the value is constant; other entries go to the base class.
 */
using System;
using System.ComponentModel;
using C1.Win.C1Themes.Serialization;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Describes a <see cref="String"/> property.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class StringProp : ThemeProp<String>
    {
        #region Serialization
        /// <inheritdoc />
        protected override void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            if (propName == c_propValue)
                Value = serializer.ReadString();
            else
                base.SerializeReadProp(serializer, propName, type, objectName);
        }

        /// <inheritdoc />
        protected override void SerializeWrite(Serializer serializer)
        {
            // Only a constant value is written here. The base call that follows runs in every
            // case.
            if (IsValueConst)
                serializer.WriteStringProp(c_propValue, m_Value);
            base.SerializeWrite(serializer);
        }
        #endregion

        #region ThemePropBase overrides

        /// <inheritdoc />
        public override ValueConverter Converter
        {
            // FontNameProp inherits this class and replaces only this converter.
            get { return ValueConverter.String; }
        }
        #endregion
    }
}
