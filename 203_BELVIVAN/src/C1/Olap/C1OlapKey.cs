using System;
using System.Text;
using System.Data;
using System.Globalization;

// ReSharper disable once CheckNamespace
namespace C1.Olap
{
    /// <summary>
    /// Represents a set of <see cref="Values"/> from a given list of fields.
    /// </summary>
    /// <remarks>
    /// <para>This class is used, for example, to represent row keys and column keys in the grid.</para>
    /// <para>For example, if the set of <see cref="C1OlapFieldList"/> includes the Year, Quarter, 
    /// and Month fields, and the data set includes dates from several years, then the <see cref="C1OlapKey"/>
    /// could have up to three <see cref="Values"/>: one for the year, one for the day of the quarter, 
    /// and one for the day of the month.</para>
    /// <para>Additionally, a <see cref="C1OlapKey"/> may have a <see cref="ValueField"/> and a 
    /// value field index that define which aggregate value should be shown (for example, which 
    /// measure).</para>
    /// </remarks>
    public class C1OlapKey : IComparable
    {
        #region ** fields
        private C1OlapFieldList _fields;    // a list of fields for which we have values
        private C1OlapFieldList _valueFields;// a list of value fields
        private object[] _values;           // the values for the first fieldCount fields in the list
        /// <summary>
        /// Cached by ToString; equality and hashing depend on it, so the key must not change after
        /// first use.
        /// </summary>
        private string _keyValue;            // store it to improve the performance
        private int _valueFieldIndex;
        #endregion

        #region ** ctor
        private C1OlapKey()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1OlapKey"/> class.
        /// </summary>
        /// <param name="fields">The <see cref="C1OlapFieldList"/> that defines the key fields.</param>
        /// <param name="fieldCount">The number of fields in the <see cref="C1OlapFieldList"/> that should be included.</param>
        /// <param name="valueFields">The <see cref="C1OlapFieldList"/> that defines the value fields.</param>
        /// <param name="valueFieldIndex">An index indicating which field in the value fields to use.</param>
        /// <param name="data">The data to use to populate the values.</param>
        internal C1OlapKey(C1OlapFieldList fields, int fieldCount, C1OlapFieldList valueFields, int valueFieldIndex, object data)
        {
            _fields = fields;
            _valueFields = valueFields;
            _valueFieldIndex = valueFieldIndex;
            _values = new object[fieldCount];
            // When there are fewer fields than fieldCount, the values are left null instead of
            // throwing.
            if (data != null && fields.Count >= fieldCount) // not expected, but it happens, so we have to check...
            {
                var array = data as object[];
                for (int i = 0; i < fieldCount; i++)
                {
                    // An object[] holds one entry per field; any other data object is passed to
                    // every field.
                    _values[i] = fields[i].GetValue(array == null ? data : array[i]);
                }
            }
        }

        internal C1OlapKey(C1OlapFieldList fields, int fieldCount, object data)
            : this(fields, fieldCount, null, -1, data)
        {
        }
        #endregion

        #region ** object model
        /// <summary>
        /// Gets a reference to the <see cref="C1OlapFieldList"/> that defines this key's fields.
        /// </summary>
        public C1OlapFieldList Fields
        {
            get { return _fields; }
        }
        /// <summary>
        /// Gets an array containing the values this key holds.
        /// </summary>
        public object[] Values
        {
            get { return _values; }
        }

        /// <summary>
        /// Gets the <see cref="C1OlapField"/> associated with this key.
        /// </summary>
        public C1OlapField ValueField
        {
            // A negative index with no value fields gives null because _valueFields is null. Any
            // index below Count is used as given.
            get { return _valueFields == null || _valueFields.Count <= _valueFieldIndex ? null : _valueFields[_valueFieldIndex]; }
        }

        /// <summary>
        /// Gets a formatted string representation of the key value.
        /// </summary>
        /// <param name="index">Index of the value field.</param>
        /// <returns>A formatted string representation of the key value.</returns>
        public string GetFormattedValue(int index)
        {
            if (Values.Length <= index)
            {
                return string.Empty;
            }
            return GetFormattedValue(index, Values[index]);
        }
        /// <summary>
        /// Gets a formatted string representation of a given value.
        /// </summary>
        /// <param name="index">Index of the value field.</param>
        /// <param name="item">Key value.</param>
        /// <returns>A formatted string representation of the key value.</returns>
        public string GetFormattedValue(int index, object item)
        {
            if (_fields.Count <= index)
            {
                return string.Empty;
            }

            C1OlapField fld = _fields[index];
            if (fld.Type.IsEnum)
            {
                // Enum values are shown by name, and Format is ignored.
                return Enum.GetName(fld.Type, item);
            }
            string format = fld.Format;
            var val = item as IFormattable;

            return !string.IsNullOrEmpty(format) && val != null
                ? val.ToString(format, _ci)
                : item == null ? string.Empty : item.ToString();
        }

        /// <summary>
        /// Checks whether the given item data matches this <see cref="C1OlapKey"/>.
        /// </summary>
        /// <param name="item">Item to match against this <see cref="C1OlapKey"/>.</param>
        /// <returns>Whether the item matches this <see cref="C1OlapKey"/>.</returns>
        public bool MatchesItem(object item)
        {
            for (int i = 0; i < _values.Length; i++)
            {
                // Comparison is on formatted text, so items that look the same when formatted
                // match, e.g. 1.001 and 1.002 under format "n2".
                string keyValue = GetFormattedValue(i);
                string itemValue = GetFormattedValue(i, _fields[i].GetValue(item));
                if (keyValue != itemValue)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Gets a string representation of this <see cref="C1OlapKey"/>.
        /// </summary>
        /// <returns>A string representation of this <see cref="C1OlapKey"/>.</returns>
        public override string ToString()
        {
            // The string is the key's identity: for example "Year:2020;Qtr:1;" is followed by
            // "Sales:0;" when a value field exists. The value field part always uses 0, not the
            // index, so keys that differ only in value field index compare equal here.
            if (_keyValue == null && _fields.Count >= _values.Length) // not expected, but it happens, so we have to check...
            {
                var builder = new StringBuilder();
                for (int i = 0; i < _values.Length; i++)
                {
                    builder.AppendFormat("{0}:{1};", _fields[i].Name, GetFormattedValue(i));
                }
                if (ValueField != null)
                {
                    builder.AppendFormat("{0}:{1};", ValueField.Name, 0);
                }
                if (_values.Length == 0)
                {
                    // Marks the grand-total key, which has no values.
                    builder.Append("{total}");
                }
                _keyValue = builder.ToString();
            }

            return _keyValue;
        }
        /// <summary>
        /// Gets a hash code for this <see cref="C1OlapKey"/>.
        /// </summary>
        /// <returns>A hash code for this <see cref="C1OlapKey"/>.</returns>
        public override int GetHashCode()
        {
            return ToString() != null ? ToString().GetHashCode() : string.Empty.GetHashCode();
        }

        /// <summary>
        /// Overrides the <see cref="Object.Equals(object)"/> member so we match <see cref="C1OlapKey"/> instances 
        /// by value, as opposed to matching them by reference.
        /// </summary>
        /// <param name="obj">Object to compare to this <see cref="C1OlapKey"/> instance.</param>
        /// <returns>An indication of whether the two objects are equal.</returns>
        public override bool Equals(object obj)
        {
            var key = obj as C1OlapKey;
            return key != null && key.ToString() == this.ToString();
        }

        int IComparable.CompareTo(object obj)
        {
            int c = 0;
            var key = obj as C1OlapKey;
            // Keys over different field lists are never ordered and compare as equal.
            if (key != null && key._fields == _fields)
            {
                int len = Math.Min(_values.Length, key._values.Length);
                for (int i = 0; i < len; i++)
                {
                    var type = _values[i] != null ? _values[i].GetType() : null;
                    IComparable x = null, y = null;
                    // The runtime type of this key's value decides the comparison path for both
                    // keys.
                    if (Types.IsNumeric(type))
                    {
                        var format = _fields[i].Format;
                        if (!string.IsNullOrEmpty(format))
                        {
                            decimal decX, decY;
                            var stringX = GetFormattedValue(i);
                            var stringY = key.GetFormattedValue(i);
                            // Percent formats end in "%", which is removed so the number can be
                            // parsed; for example "12.5%" becomes "12.5".
                            if (format.StartsWith("p", StringComparison.OrdinalIgnoreCase))
                            {
                                // strip "%" sign from formatted values
                                stringX = stringX.Length > 0 ? stringX.Substring(0, stringX.Length - 1) : stringX;
                                stringY = stringY.Length > 0 ? stringY.Substring(0, stringY.Length - 1) : stringY;
                            }
                            if (decimal.TryParse(stringX, NumberStyles.Any , null, out decX) &&
                                decimal.TryParse(stringY, NumberStyles.Any , null, out decY))
                            { // sort values
                                x = decX;
                                y = decY;
                            }
                            else
                            { // sort strings
                                x = stringX;
                                y = stringY;
                            }
                        }
                        else
                        {
                            x = _values[i] as IComparable;
                            y = key._values[i] as IComparable;
                        }
                    }
                    else if (type == typeof(DateTime))
                    {
                        var formatStr = _fields[i].Format;
                        // Custom date formats sort by the date parsed back from the formatted
                        // text, which groups values that look the same. Short and long date
                        // patterns compare the raw DateTime values.
                        if (!string.IsNullOrEmpty(formatStr) && formatStr != "d" && formatStr != "D") // for default and long date patterns - will be compared by DateTimes
                        {
                            var stringX = GetFormattedValue(i);
                            DateTime dateX, dateY;
                            var stringY = key.GetFormattedValue(i);
                            if (DateTime.TryParseExact(stringX, formatStr, _ci, DateTimeStyles.None, out dateX) &&
                                DateTime.TryParseExact(stringY, formatStr, _ci, DateTimeStyles.None, out dateY))
                            { // sort values
                                x = dateX;
                                y = dateY;
                            }
                            else
                            { // sort strings
                                x = GetFormattedValue(i);
                                y = key.GetFormattedValue(i);
                            }
                        }
                        else
                        {
                            x = _values[i] as IComparable;
                            y = key._values[i] as IComparable;
                        }
                    }
                    else
                    { // not numeric type - sort strings
                        x = GetFormattedValue(i);
                        y = key.GetFormattedValue(i);
                    }
                    // A null on either side skips that level, so nulls compare equal to anything.
                    if (x != null && y != null)
                    {
                        c = x.CompareTo(y);
                        if (c != 0)
                        {
                            return c;
                        }
                    }
                }
                if (_values.Length == key._values.Length)
                {
                    // When all levels tie, keys of the same depth are ordered by value field
                    // index.
                    c = _valueFieldIndex - key._valueFieldIndex;
                    if (c != 0)
                    {
                        return c;
                    }
                }

                // Shorter keys sort after longer ones, which places subtotals after their detail
                // rows.
                c = Math.Sign(key._values.Length - _values.Length);
                if (c != 0)
                {
                    return c;
                }
            }
            return 0;
        }
        #endregion

        // static stuff: formatting culture
        private static CultureInfo _ci = CultureInfo.CurrentCulture;
    }
}
