using System;
using C1.Win.FlexReport.ScriptEngine;
using SmartAssembly.Attributes;
using C1.Win.Document;
using C1.Win.Document.Serialization;
using System.Globalization;


#region IDLForReporting

#endregion

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Supports values as object.
    /// </summary>
    public class ScriptObjectValue : ScriptValue<object>
    {
        internal override string ValueToString(object value)
        {
            // Uses the invariant culture, so the text does not depend on the user's regional
            // settings.
            return value == null ? null : ScriptEngineContext.ValueToString(value, CultureInfo.InvariantCulture);
        }

        internal override object ObjectToValue(object value)
        {
            return value;
        }

        /// <summary>
        /// Values equal to the default are not written.
        /// </summary>
        internal override bool ShouldSerializeValue(object defValue)
        {
            return !Utils.AreObjectsEqual(_value, defValue);
        }

        internal override void SerializeValue(C1WriterBase writer)
        {
            writer.WriteObject(c_propValue, _value, false, true, false);
        }

        internal override object DeserializeValue(C1ReaderBase reader)
        {
            return reader.ReadObject();
        }

        /// <summary>
        /// implicit cast provides possibility to create <see cref="ScriptObjectValue"/> object from string.
        /// </summary>
        /// <remarks>If string begins with '=' it will be used as an expression.</remarks>
        /// <param name="value">Value to assign to the <see cref="ScriptObjectValue"/> object.</param>
        /// <returns>New ScriptObjectValue instatnce initialized by specified value.</returns>
        public static implicit operator ScriptObjectValue(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return new ScriptObjectValue();
            }

            if (value.StartsWith(s_ExpressionPrefix))
            {
                return new ScriptObjectValue { Expression = value.Substring(1) };
            }

            // "'=" marks a literal starting with "="; "'=1" stores the string "=1".
            if (value.StartsWith(s_SpecialPrefix + s_ExpressionPrefix))
            {
                return new ScriptObjectValue { Value = value.Substring(1) };
            }

            return new ScriptObjectValue { Value = value };
        }
    }
}
