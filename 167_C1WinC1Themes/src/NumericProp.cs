using System;
using System.ComponentModel;
using C1.Win.C1Themes.Serialization;

namespace C1.Win.C1Themes
{
    /// <summary>
    /// Abstract numeric property
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class NumericProp<T> : ThemeProp<T> where T : struct
    {
        /// <summary>
        /// Zero, the default of T, means no limit has been set; it is neither saved nor restored.
        /// </summary>
        private T _minValue;
        /// <summary>
        /// Minimum value
        /// </summary>
        public T MinValue { get { return _minValue; } set { _minValue = value; } }
        /// <summary>
        /// Minimum value property name
        /// </summary>
        protected const string c_propMinValue = "MinValue";

        private T _maxValue;
        /// <summary>
        /// Maximum value
        /// </summary>
        public T MaxValue { get { return _maxValue; } set { _maxValue = value; } }
        /// <summary>
        /// Maximum value property name
        /// </summary>
        protected const string c_propMaxValue = "MaxValue";

        #region Serialization
        /// <summary>
        /// Reset values
        /// </summary>
        protected override void SerializeReset()
        {
            // Limits are cleared before reading, so absent entries mean zero.
            _minValue = default(T);
            _maxValue = default(T);
            base.SerializeReset();
        }

        /// <summary>
        /// Read info
        /// </summary>
        protected override void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            switch (propName)
            {
                case c_propMinValue:
                    // Limits and Value share the same abstract reader, so every subclass saves
                    // them in the same format.
                    _minValue = ReadValue(serializer);
                    break;
                case c_propMaxValue:
                    _maxValue = ReadValue(serializer);
                    break;
                case c_propValue:
                    Value = ReadValue(serializer);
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
            // A limit equal to default(T) is not saved, so a deliberate bound of zero does not
            // survive a save and reload.
            if (!_minValue.Equals(default(T)))
                WriteValue(serializer, c_propMinValue, _minValue);
            if (!_maxValue.Equals(default(T)))
                WriteValue(serializer, c_propMaxValue, _maxValue);

            // Only a constant value is saved here; a referenced value is left to the base.
            if (IsValueConst)
                WriteValue(serializer, c_propValue, m_Value);

            base.SerializeWrite(serializer);
        }

        /// <summary>
        /// Reads value
        /// </summary>
        /// <returns>value</returns>
        protected abstract T ReadValue(Serializer serializer);
        /// <summary>
        /// Writes value
        /// </summary>
        /// <param name="serializer">serializer</param>
        /// <param name="valueName">name</param>
        /// <param name="value">value</param>
        protected abstract void WriteValue(Serializer serializer, string valueName, T value);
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
            NumericProp<T> p = source as NumericProp<T>;
            if (p != null)
            {
                // Limits are copied only from a source of the same numeric type; otherwise they
                // stay as they are.
                _minValue = p._minValue;
                _maxValue = p._maxValue;
            }
        }
        #endregion
    }

    /// <summary>
    /// Integer prop value
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class IntProp : NumericProp<int>
    {
        #region Serialization
        /// <summary>
        /// Reads value
        /// </summary>
        /// <returns>int</returns>
        protected override int ReadValue(Serializer serializer)
        {
            return serializer.ReadInt();
        }

        /// <summary>
        /// Writes value
        /// </summary>
        /// <param name="serializer">serializer</param>
        /// <param name="valueName">name</param>
        /// <param name="value">value</param>
        protected override void WriteValue(Serializer serializer, string valueName, int value)
        {
            serializer.WriteIntProp(valueName, value);
        }
        #endregion

        #region ThemeProp
        /// <summary>
        /// The converter
        /// </summary>
        public override ValueConverter Converter { get { return ValueConverter.Int; } }
        #endregion
    }

    /// <summary>
    /// Double prop value
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DoubleProp : NumericProp<double>
    {
        /// <summary>
        /// The initial value must match c_DefDecimalPlaces, or a new property and a reset one would
        /// disagree.
        /// </summary>
        private int _decimalPlaces = 2;
        /// <summary>
        /// Data format
        /// </summary>
        public int DecimalPlaces { get { return _decimalPlaces; } set { _decimalPlaces = value; } }
        private const int c_DefDecimalPlaces = 2;
        private const string c_propDecimalPlaces = "DecimalPlaces";

        #region Serialization
        /// <summary>
        /// Reads value
        /// </summary>
        /// <returns>double</returns>
        protected override double ReadValue(Serializer serializer)
        {
            return serializer.ReadDouble();
        }

        /// <summary>
        /// Writes value
        /// </summary>
        /// <param name="serializer">serializer</param>
        /// <param name="valueName">name</param>
        /// <param name="value">value</param>
        protected override void WriteValue(Serializer serializer, string valueName, double value)
        {
            serializer.WriteDoubleProp(valueName, value);
        }

        /// <summary>
        /// Reset values
        /// </summary>
        protected override void SerializeReset()
        {
            _decimalPlaces = c_DefDecimalPlaces;
            base.SerializeReset();
        }

        /// <summary>
        /// Read info
        /// </summary>
        protected override void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
        {
            // DecimalPlaces is handled here, and everything else, including Value and the limits,
            // goes to the numeric base.
            if (propName == c_propDecimalPlaces)
                _decimalPlaces = serializer.ReadInt();
            else
                base.SerializeReadProp(serializer, propName, type, objectName);
        }

        /// <summary>
        /// Write info
        /// </summary>
        protected override void SerializeWrite(Serializer serializer)
        {
            // Two decimal places is the default and is not written.
            if (_decimalPlaces != c_DefDecimalPlaces)
                serializer.WriteIntProp(c_propDecimalPlaces, _decimalPlaces);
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
            DoubleProp p = source as DoubleProp;
            if (p != null)
            {
                _decimalPlaces = p._decimalPlaces;
            }
        }
        #endregion

        #region ThemeProp
        /// <summary>
        /// The converter
        /// </summary>
        public override ValueConverter Converter { get { return ValueConverter.Double; } }
        #endregion
    }

    /// <summary>
    /// Font size prop value
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class FontSizeProp : DoubleProp
    {
    }
}
