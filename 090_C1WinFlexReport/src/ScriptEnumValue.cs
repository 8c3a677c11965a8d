using System;
using System.Reflection;
using SmartAssembly.Attributes;
using C1.Win.Document;
using C1.Win.Document.Serialization;


namespace C1.Win.FlexReport
{
    /// <summary>
    /// Supports expressions with enum result like <see cref="PageSize"/>, <see cref="PageOrientation"/> etc.
    /// </summary>
    /// <typeparam name="T">Enum value.</typeparam>
    public class ScriptEnumValue<T> : ScriptValue<T>
        where T: struct
    {
        internal override string ValueToString(T value)
        {
            return value.ToString();
        }

        internal override T ObjectToValue(object value)
        {
            if (value is T)
            {
                return (T)value;
            }
            
            if (value is string strValue)
            {
                // Name matching is case-insensitive here, unlike the implicit cast from string,
                // which is case-sensitive.
                if (Enum.TryParse(strValue, true, out T parsedEnum))
                {
                    return parsedEnum;
                }
                
                throw new Exception(string.Format(C1.Win.Document.Strings.InvalidString, strValue, typeof(T)));
            }

            if (Utils.TryAsNumber(value, out double d))
            {
                // The number is truncated toward zero, so 2.9 gives 2; it is accepted only if that
                // integer is a defined member.
                var val = (int) d;
                if (Enum.IsDefined(typeof(T), val))
                {
                    return (T) Enum.ToObject(typeof(T), val);
                }
            }

            throw new Exception(string.Format(Strings.InvalidValue, Utils.ValueToString(value), typeof(T)));
        }

        internal override bool ShouldSerializeValue(T defValue)
        {
            return !_value.Equals(defValue);
        }

        internal override void SerializeValue(C1WriterBase writer)
        {
            writer.WriteObject(c_propValue, _value, false, true, false);
        }

        internal override T DeserializeValue(C1ReaderBase reader)
        {
            return (T)reader.ReadObject();
        }

        /// <summary>
        /// implicit cast provides possibility to create <see cref="ScriptEnumValue{T}"/> object from string.
        /// </summary>
        /// <remarks>If string begins with '=' it will be used as an expression.</remarks>
        /// <param name="value">Value to assign to the <see cref="ScriptEnumValue{T}"/> object.</param>
        /// <returns>New ScriptEnumValue instatnce initialized by specified value.</returns>
        public static implicit operator ScriptEnumValue<T>(string value)
        {
            // Null or empty text cannot name a member, so it throws rather than using the default.
            if (string.IsNullOrEmpty(value))
            {
                throw new Exception(string.Format(C1.Win.Document.Strings.InvalidString, value, typeof(T)));
            }

            if (value.StartsWith(s_ExpressionPrefix))
            {
                return new ScriptEnumValue<T> { Expression = value.Substring(1) };
            }

            if (Enum.TryParse(value, out T result))
            {
                return new ScriptEnumValue<T> { Value = result };
            }

            throw new Exception(string.Format(C1.Win.Document.Strings.InvalidString, value, typeof(T)));
        }
        
        /// <summary>
        /// implicit cast provides possibility to create <see cref="ScriptEnumValue{T}"/> object from Enum.
        /// </summary>
        /// <param name="value">Enum value to assign to the <see cref="ScriptEnumValue{T}"/> object.</param>
        /// <returns>New ScriptEnumValue instatnce initialized by specified value.</returns>
        public static implicit operator ScriptEnumValue<T>(T value)
        {
            return new ScriptEnumValue<T> { Value = value };
        }
    }
}
