using System;
using System.Xml;
using C1.Util.Win;
using System.Linq;
using System.Globalization;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Represents a base class with a default implementation of the <see cref="IC1ColumnFilter"/> class.
    /// </summary>
    public abstract class BaseFilter : IC1ColumnFilter2, IC1ColumnFilter
    {
        // GH190864: Nullable<T> editor

        /// <summary>
        /// Gets a value indicating whether this filter is actually filtering values.
        /// </summary>
        public abstract bool IsActive { get; }

        /// <summary>
        /// Determines if the given value passes the test using this filter.
        /// </summary>
        /// <param name="value">Value to test.</param>
        /// <returns>True value if the value passes the filter.</returns>
        public abstract bool Apply(object value);

        /// <summary>
        /// Gets a default UI editor for this filter.
        /// </summary>
        /// <returns>UI editor instance.</returns>
        public abstract IC1ColumnFilterEditor GetEditor();

        /// <summary>
        /// Resets the filter value.
        /// </summary>
        public abstract void Reset();

        /// <summary>
        /// Reads filter definition parameters from given XML reader.
        /// </summary>
        /// <param name="xr">Source XML reader.</param>
        public abstract void ReadXmlDefinition(XmlReader xr);

        /// <summary>
        /// Writes filter definition parameters into given XML writer.
        /// </summary>
        /// <param name="xw">Destination XML writer.</param>
        public abstract void WriteXmlDefinition(XmlWriter xw);


        /// <summary>
        /// Decodes the value from the string read from XML.
        /// </summary>
        /// <param name="value">Value to decode.</param>
        /// <param name="valueType">Expected value type.</param>
        protected object DecodeXmlValue(string value, Type valueType)
        {
            // With no type, or with object or string, the raw string is returned.
            if (valueType == null || valueType == typeof(object) || valueType == typeof(string))
            {
                return value;
            }

            if (valueType != null && valueType.IsGenericType && valueType.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                // An empty string for a nullable type stands for null.
                if (string.IsNullOrEmpty(value))
                {
                    // return null-value
                    return null;
                }

                valueType = Nullable.GetUnderlyingType(valueType);
            }

            if (valueType.IsEnum)
            {
                // Enum names are matched ignoring case; an unknown name throws, since this call is
                // outside the try block.
                return Enum.Parse(valueType, value, true);
            }
            try
            {
                // GH235506
                return Convert.ChangeType(value, valueType, CultureInfo.InvariantCulture); // GH236841
            }
            catch
            {
                // When conversion fails, the raw string is kept and not an exception.
                return value;
            }
        }

        /// <summary>
        /// Encodes the value into the string to write into XML file.
        /// </summary>
        /// <param name="value">Value to encode.</param>
        /// <returns>String to write to XML file.</returns>
        protected string EncodeXmlValue(object value)
        {
            // Null is written as an empty string, which DecodeXmlValue reads back as null for
            // nullable types.
            if (value == null)
            {
                return string.Empty;
            }
            if (value is IFormattable)
            {
                // Invariant culture mirrors the decode side so the values round-trip.
                return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            }
            return value.ToString();
        }

        /// <summary>
        /// Reads the Data type from the xml reader.
        /// Data type must be specified as the attribute of the xml node.
        /// </summary>
        /// <param name="xmlReader">Source xml reader.</param>
        /// <returns>Type read from the xml reader.</returns>
        protected Type GetDataType(XmlReader xmlReader)
        {
            // Moves to the element first so the attribute is read from the node and not from
            // whitespace or a declaration.
            xmlReader.MoveToContent();
            var typeName = xmlReader.GetAttribute("DataType");
            if (typeName == null)
            {
                return null;
            }
            // A name that cannot be resolved returns null, which DecodeXmlValue treats as a
            // string.
            return Type.GetType(typeName);
        }
    }
}
