/*
 * Stores a boolean theme property. Reading maps the value entry to Value through ReadBool and
 * passes every other name to the base. Writing stores the value only when IsValueConst holds, then
 * lets the base write its own data.
 */
using System.ComponentModel;
using C1.Win.C1Themes.Serialization;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Bool prop value
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class BoolProp : ThemeProp<bool>
    {
        #region Serialization
        /// <summary>
        /// Read info
        /// </summary>
        protected override void SerializeReadProp(Serializer serializer, string propName,
          System.Type type, string objectName)
        {
            if (propName == c_propValue)
                Value = serializer.ReadBool();
            else
                base.SerializeReadProp(serializer, propName, type, objectName);
        }

        /// <summary>
        /// Write info
        /// </summary>
        protected override void SerializeWrite(Serializer serializer)
        {
            // A value that is not constant is not written here.
            if (IsValueConst)
                serializer.WriteBoolProp(c_propValue, m_Value);
            base.SerializeWrite(serializer);
        }
        #endregion

        #region ThemeProp

        /// <summary>
        /// Value converter for the type
        /// </summary>
        public override ValueConverter Converter { get { return ValueConverter.Bool; } }
        #endregion
    }
}
