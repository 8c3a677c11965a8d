using System;
using SmartAssembly.Attributes;
using C1.Win.Document;
using C1.Win.Document.Serialization;


#region IDLForReporting

#endregion

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Supports string expressions.
    /// </summary>
    public class ScriptStringValue : ScriptValue<string>
    {
        internal override string ValueToString(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            // A literal that starts with "=" is shown with a leading "'", so "=x" is shown as
            // "'=x"; the implicit cast from string removes it again.
            if (value.StartsWith(s_ExpressionPrefix))
            {
                return s_SpecialPrefix + value;
            }

            return value;
        }

        internal override string ObjectToValue(object value)
        {
            return value?.ToString();
        }

        internal override bool ShouldSerializeValue(string defValue)
        {
            // A null or empty default treats null and "" as the same value.
            if (string.IsNullOrEmpty(defValue))
            {
                return !string.IsNullOrEmpty(_value);
            }

            return _value != defValue;
        }

        internal override void SerializeValue(C1WriterBase writer)
        {
            writer.WriteString(c_propValue, _value);
        }

        internal override string DeserializeValue(C1ReaderBase reader)
        {
            return reader.ReadString();
        }

        /// <summary>
        /// implicit cast provides possibility to create <see cref="ScriptStringValue"/> object from string.
        /// </summary>
        /// <remarks>If string starts with "=" it will be used as an expression.</remarks>
        /// <param name="value">Value to assign to the <see cref="ScriptStringValue"/> object.</param>
        /// <returns>New ScriptStringValue instatnce initialized by specified value.</returns>
        public static implicit operator ScriptStringValue(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return new ScriptStringValue();
            }

            if (value.StartsWith(s_ExpressionPrefix))
            {
                return new ScriptStringValue { Expression = value.Substring(1) };
            }

            // The "'" escape yields a literal beginning with "="; "'=5" gives the literal "=5",
            // not an expression.
            if (value.StartsWith(s_SpecialPrefix + s_ExpressionPrefix))
            {
                return new ScriptStringValue { Value = value.Substring(1) };
            }

            return new ScriptStringValue { Value = value };
        }
    }
}
