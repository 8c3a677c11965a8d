using System;
using System.ComponentModel;
using System.Globalization;
using BELVIVAN.GanttView;

namespace BELVIVAN.GanttView.Design
{
    /// <summary>
    /// Converter for selecting column data type in the TaskPropertyColumn
    /// designers as we want the list to be a more shorter list than the TypeEditor
    /// which shows long list of all AppDomain types
    /// </summary>
    internal class ColumnDataTypeConverter : TypeListConverter
    {
        /// <summary>
        /// These are the only types the dropdown offers. Each one lives in the System namespace, so
        /// ConvertTo can shorten it to a bare name and ConvertFrom can restore it. For example,
        /// "Int32" converts back to System.Int32.
        /// </summary>
        static Type[] _sysTypes = new Type[]
        {
            typeof(object),
            typeof(string),
            typeof(System.DateTime),
            typeof(decimal),
            typeof(int),
            typeof(double),
            typeof(bool),
            typeof(byte),
            typeof(char),
            typeof(short),
            typeof(long),
            typeof(float),
            typeof(ushort),
            typeof(uint),
            typeof(ulong)
        };

        /// <summary>
        /// Constructs the converter
        /// </summary>
        public ColumnDataTypeConverter()
            : base(_sysTypes)
        {
        }

        /// <summary>
        /// Determines whether the value can be converted from the specified type.
        /// </summary>
        /// <param name="ctx">Context of the conversion</param>
        /// <param name="type">Type of the property we want to convert from</param>
        /// <returns>Returns true if the coversion can be made, otherwise returns false</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext ctx, Type type)
        {
            // Accepting string lets ConvertFrom parse a type name typed into the property grid.
            return type == typeof(string) || base.CanConvertFrom(ctx, type);
        }

        /// <summary>
        /// Converts the value from the specified string to Type.
        /// </summary>
        /// <param name="ctx">Context of the conversion</param>
        /// <param name="ci">Culture info.</param>
        /// <param name="obj">String value.</param>
        /// <returns>Returns new Type made from the string</returns>
        public override object ConvertFrom(ITypeDescriptorContext ctx, CultureInfo ci, object obj)
        {
            if (obj is string)
            {
                string value = (string)obj;
                // A bare name gets the System namespace, so "Decimal" becomes "System.Decimal". A
                // name that already contains a dot is used as it is.
                if (value.IndexOf('.') < 0)
                {
                    value = "System." + value;
                }
                // Type.GetType returns null, not an exception, when the name does not resolve.
                return Type.GetType(value);
            }
            return base.ConvertFrom(ctx, ci, obj);
        }

        /// <summary>
        /// Converts the value from the specified type to string.
        /// </summary>
        /// <param name="ctx">Context of the conversion.</param>
        /// <param name="ci">Culture info.</param>
        /// <param name="obj">Object to convert.</param>
        /// <param name="type">Type.</param>
        /// <returns>Returns new string converted from the type</returns>
        public override object ConvertTo(ITypeDescriptorContext ctx, CultureInfo ci, object obj, Type type)
        {
            if (type == typeof(string))
            {
                // A null type is shown as "Object".
                if (obj == null)
                {
                    obj = typeof(object);
                }
                string s = obj.ToString();
                // Cuts only at the first dot, so "System.DateTime" gives "DateTime".
                int i = s.IndexOf('.');
                if (i > -1)
                {
                    s = s.Substring(i + 1);
                }
                return s;
            }
            return base.ConvertTo(ctx, ci, obj, type);
        }
    }
}
