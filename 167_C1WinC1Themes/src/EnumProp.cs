/*
 * Stores an enum-typed theme property plus an optional list of allowed values. Reading maps the
 * value and the list to their fields. Writing stores the value only when IsValueConst holds and
 * the list only when it is non-empty. AssignAttrsFrom copies the list from another prop of the
 * same enum type.
 */
using System;
using System.ComponentModel;
using C1.Win.C1Themes.Serialization;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Enum prop value
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class EnumProp<T> : ThemeProp<T> where T : struct
    {
        /// <summary>
        /// Null and an empty array are treated alike: neither is written, and AssignAttrsFrom turns
        /// an empty source list into null. The public setter stores the caller's array itself, not
        /// a copy.
        /// </summary>
        private T[] _allowedValues;
        /// <summary>
        /// Allowed values for the enum
        /// </summary>
        public T[] AllowedValues { get { return _allowedValues; } set { _allowedValues = value; } }
        private const string c_propAllowedValues = "AllowedValues";

        #region Serialization
        /// <summary>
        /// Read info
        /// </summary>
        protected override void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            switch (propName)
            {
                case c_propValue:
                    // The enum is read by the type argument's runtime type, then unboxed to T.
                    Value = (T)serializer.ReadEnum(typeof(T));
                    break;
                case c_propAllowedValues:
                    _allowedValues = serializer.ReadEnumArray<T>();
                    break;
                default:
                    base.SerializeReadProp(serializer, propName, type, objectName);
                    break;
            }
        }

        /// <summary>
        /// Write info
        /// </summary>
        protected override void SerializeWrite(Serializer serializer)
        {
            if (IsValueConst)
                serializer.WriteEnumProp(c_propValue, m_Value);
            if (_allowedValues != null && _allowedValues.Length != 0)
                serializer.WriteEnumArrayProp(c_propAllowedValues, _allowedValues);
            base.SerializeWrite(serializer);
        }
        #endregion

        #region Object members
        /// <summary>
        /// Assigns attributes to the object.
        /// </summary>
        /// <param name="source">Source object</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AssignAttrsFrom(ThemeItem source)
        {
            base.AssignAttrsFrom(source);
            EnumProp<T> p = source as EnumProp<T>;
            if (p != null)
            {
                // A missing or empty source list clears this one, rather than leaving the previous
                // list in place.
                if (p._allowedValues == null || p._allowedValues.Length == 0)
                    _allowedValues = null;
                else
                {
                    // The source array is cloned, so the two props do not share one array
                    // instance.
                    _allowedValues = (T[])p._allowedValues.Clone();
                }
            }
        }
        #endregion

        #region ThemeProp
        /// <summary>
        /// Value converter for the type
        /// </summary>
        public override ValueConverter Converter { get { return new VcEnum<T>(); } }
        #endregion
    }
}
