using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Globalization;

namespace C1.Win.FlexGrid
{
	/// <summary>
	/// Provides a drop down list with the data types that can be used as DataTypes of the grid.
	/// </summary>
	internal class GridDataTypeConverter : TypeListConverter
	{
        #region Constructors

        /// <summary>
        /// The types listed in the designer drop-down, passed to the TypeListConverter base.
        /// </summary>
        private static Type[] _sysTypes = new Type[]
        {
            typeof(object), typeof(string), typeof(DateTime), typeof(decimal), typeof(int),
            typeof(double), typeof(bool), typeof(byte), typeof(char), typeof(short),
            typeof(long), typeof(float), typeof(ushort), typeof(uint), typeof(ulong)
        };

        public GridDataTypeConverter() : base(_sysTypes) { }

        #endregion

        #region TypeConverter

        /// <summary>
        /// Retrieves a value indicating whether this converter can 
        /// convert an object to the specified source type.
        /// </summary>
        /// <returns><b>true</b> for strings; otherwise the result of the base converter.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext ctx, Type type)
        {
            if (type == typeof(String))
                return true;
            return base.CanConvertTo(ctx, type);
        }

        /// <summary>
        /// Retrieves a value indicating whether this converter can 
        /// convert an object of the specified source type. 
        /// </summary>
        /// <returns><b>true</b> for strings; otherwise the result of the base converter.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext ctx, Type type)
        {
            if (type == typeof(String))
                return true;
            return base.CanConvertFrom(ctx, type);
        }

        /// <summary>
        /// Converts a type name (e.g. "System.Int32") to a Type (e.g. typeof(int)),
        /// or returns the full name of a Type (e.g. typeof(int).FullName => "System.Int32").
        /// </summary>
        /// <param name="ctx">The DataTypeContext.</param>
        /// <param name="ci">The culture to be used during the convertion.</param>
        /// <param name="obj">The object to convert.</param>
        /// <param name="type">The new type.</param>
        /// <returns>The converted value.</returns>
        public override object ConvertTo(ITypeDescriptorContext ctx, CultureInfo ci, object obj, Type type)
        {
            // Everything up to and including the first dot is dropped, so "System.Int32" shows as
            // "Int32". A null value shows as "Object". Only the first segment is removed from
            // names with several dots.
            if (type == typeof(String))
            {
                if (obj == null)
                    obj = typeof(Object);
                string s = obj.ToString();
                int pos = s.IndexOf('.');
                if (pos > -1) 
                    s = s.Substring(pos + 1);
                return s;
            }
            return base.ConvertTo(ctx, ci, obj, type);
        }

        /// <summary>
        /// Converts a type name (e.g. "System.Int32") to a Type (e.g. typeof(int)),
        /// or returns the full name of a Type (e.g. typeof(int).FullName => "System.Int32").
        /// </summary>
        /// <param name="ctx">The DataTypeContext.</param>
        /// <param name="ci">The culture to be used during the convertion.</param>
        /// <param name="obj">The object to convert.</param>
        /// <returns>The converted value.</returns>
        public override object ConvertFrom(ITypeDescriptorContext ctx, CultureInfo ci, object obj)
        {
            if (obj is String)
            {
                string s = (string)obj;
                // A name without a dot gets "System." in front, so "Int32" resolves to
                // System.Int32. Type.GetType returns null for a name it cannot resolve.
                if (s.IndexOf('.') < 0)
                    s = "System." + s;
                return Type.GetType(s);
            }
            return base.ConvertFrom(ctx, ci, obj);
        }
        #endregion
    }
}
