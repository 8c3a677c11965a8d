/*
 * Maps between a check box's CheckState and bound data values of type bool, string, sbyte, short,
 * int or long, plus DBNull, using configurable Checked, Unchecked and Indeterminate values.
 * ValueToCheckState reads a data value. CheckStateToValue produces a value for a target type,
 * falling back to defaults when the configured value is null: true/false,
 * TrueString/FalseString/empty, or 1/0/-1. Each setter raises PropertyChanged only when
 * object.Equals reports a change. The TypeConverter attributes let the object-typed values be
 * edited as strings.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using C1.Framework;
using System.Windows.Forms;
using C1.Win.Common;
using System.Runtime.CompilerServices;

namespace C1.Win.Input.Utils
{
    [TypeConverter(typeof(TranslateValuesConverter))]
    public class TranslateValues : INotifyPropertyChanged
    {
        private object _checked = true;
        private object _unchecked = false;
        private object _indeterminate = true;
        private bool _indeterminateIsDBNull = true;

        [DefaultValue(true)]
        [TypeConverter(typeof(StringConverter))]
        public object Checked
        {
            get { return _checked; }
            set
            {
                if (!object.Equals(_checked, value))
                {
                    _checked = value;
                    OnPropertyChanged(nameof(Checked));
                }
            }
        }
        [DefaultValue(false)]
        [TypeConverter(typeof(StringConverter))]
        public object Unchecked
        {
            get { return _unchecked; }
            set
            {
                if (!object.Equals(_unchecked, value))
                {
                    _unchecked = value;
                    OnPropertyChanged(nameof(Unchecked));
                }
            }
        }
        [DefaultValue(true)]
        [TypeConverter(typeof(StringConverter))]
        public object Indeterminate
        {
            get { return _indeterminate; }
            set
            {
                if (!object.Equals(_indeterminate, value))
                {
                    _indeterminate = value;
                    OnPropertyChanged(nameof(Indeterminate));
                }
            }
        }
        [DefaultValue(true)]
        public bool IndeterminateIsDbNull
        {
            get { return _indeterminateIsDBNull; }
            set
            {
                if (_indeterminateIsDBNull != value)
                {
                    _indeterminateIsDBNull = value;
                    OnPropertyChanged(nameof(IndeterminateIsDbNull));
                }
            }
        }

        internal CheckState ValueToCheckState(object value, bool threeState)
        {
            // Indeterminate is kept whenever nothing below matches, and data types not listed here
            // end up in the same state.
            var state = CheckState.Indeterminate;

            try
            {
                // Null and DBNull take the same path.
                Type dataType = value == null || Convert.IsDBNull(value) ? typeof(DBNull) : value.GetType();
                if (dataType == typeof(DBNull))
                {
                    // With IndeterminateIsDbNull off, the first configured value that is itself
                    // DBNull decides the state, checked in the order Indeterminate, Checked,
                    // Unchecked.
                    if (IndeterminateIsDbNull)
                    {
                        state = CheckState.Indeterminate;
                    }
                    else if (Convert.IsDBNull(Indeterminate))
                    {
                        state = CheckState.Indeterminate;
                    }
                    else if (Convert.IsDBNull(Checked))
                    {
                        state = CheckState.Checked;
                    }
                    else if (Convert.IsDBNull(Unchecked))
                    {
                        state = CheckState.Unchecked;
                    }
                }
                else if (dataType == typeof(string))
                {
                    // Strings compare case-insensitively under the invariant culture, so Checked
                    // "Y" matches "y". Both tests run, so Unchecked wins if the two configured
                    // values have the same text.
                    if (Convert.ToString(value).Equals(Convert.ToString(Checked), StringComparison.InvariantCultureIgnoreCase))
                    {
                        state = CheckState.Checked;
                    }
                    if (Convert.ToString(value).Equals(Convert.ToString(Unchecked), StringComparison.InvariantCultureIgnoreCase))
                    {
                        state = CheckState.Unchecked;
                    }
                }
                else if (dataType == typeof(bool))
                {
                    var boolValue = Convert.ToBoolean(value);
                    // If Checked is null or neither bool nor string, the raw bool decides.
                    // Otherwise the value must equal Convert.ToBoolean(Checked), so Checked =
                    // false makes a false value read as Checked.
                    if ((Checked == null ||
                        Checked.GetType() != typeof(bool) &&
                        Checked.GetType() != typeof(string)) ? boolValue :
                        boolValue == Convert.ToBoolean(Checked))
                    {
                        state = CheckState.Checked;
                    }
                    else if ((Unchecked == null ||
                        Unchecked.GetType() != typeof(bool) &&
                        Unchecked.GetType() != typeof(string)) ? !boolValue :
                        boolValue == Convert.ToBoolean(Unchecked))
                    {
                        state = CheckState.Unchecked;
                    }
                }
                else if (dataType == typeof(sbyte) || dataType == typeof(int) ||
                    dataType == typeof(short) || dataType == typeof(long))
                {
                    // A long outside the int range throws OverflowException here. The catch below
                    // then leaves the state Indeterminate.
                    var intValue = Convert.ToInt32(value);
                    // With all three values null, only 0 and 1 are recognized; 2, for example,
                    // stays Indeterminate.
                    if (Checked == null && Unchecked == null && Indeterminate == null)
                    {
                        if (intValue == 0)
                        {
                            state = CheckState.Unchecked;
                        }
                        else if (intValue == 1)
                        {
                            state = CheckState.Checked;
                        }
                    }
                    else if (Convert.ToInt32(Checked).Equals(intValue))
                    {
                        state = CheckState.Checked;
                    }
                    else if (Convert.ToInt32(Unchecked).Equals(intValue))
                    {
                        state = CheckState.Unchecked;
                    }
                }
            }
            catch
            {
            }

            // Two-state boxes turn every unresolved or Indeterminate result into Unchecked.
            if (state == CheckState.Indeterminate && !threeState)
            {
                state = CheckState.Unchecked;
            }
            return state;
        }
        /// <summary>
        /// A null configured value becomes the type's default. A non-null value is converted with
        /// Convert, so "1" becomes 1 for int, and a value such as "yes" for bool throws a
        /// FormatException to the caller. Any other type yields DBNull. All integer targets receive
        /// an int.
        /// </summary>
        static object ToValue(object translateValue, bool defBoolValue, string defStringValue, int defIntValue, Type dataType)
        {
            if (translateValue == null)
            {
                if (dataType == typeof(bool))
                {
                    return defBoolValue;
                }
                else if (dataType == typeof(string))
                {
                    return defStringValue;
                }
                else if (dataType == typeof(sbyte) || dataType == typeof(int) ||
                   dataType == typeof(short) || dataType == typeof(long))
                {
                    return defIntValue;
                }
                return DBNull.Value;
            }

            if (dataType == typeof(bool))
            {
                return Convert.ToBoolean(translateValue);
            }
            else if (dataType == typeof(string))
            {
                return Convert.ToString(translateValue);
            }
            else if (dataType == typeof(sbyte) || dataType == typeof(int) ||
                dataType == typeof(short) || dataType == typeof(long))
            {
                return Convert.ToInt32(translateValue);
            }
            return DBNull.Value;
        }

        internal object CheckStateToValue(CheckState checkState, Type dataType)
        {
            // This check comes first, so an Indeterminate state gives DBNull for any target type
            // while IndeterminateIsDbNull is set.
            if (IndeterminateIsDbNull && checkState == CheckState.Indeterminate)
            {
                return DBNull.Value;
            }

            object translateValue = (checkState == CheckState.Checked) ? Checked :
                (checkState == CheckState.Unchecked) ? Unchecked : Indeterminate;

            // Checked and Indeterminate both default to true. For example, Unchecked with
            // Unchecked = null and a string target gives "False".
            var defBoolValue = (checkState != CheckState.Unchecked);
            var defStringValue = (checkState == CheckState.Checked) ?
                System.Boolean.TrueString : (checkState == CheckState.Unchecked) ?
                System.Boolean.FalseString : string.Empty;
            var defIntValue = (checkState == CheckState.Checked) ? 1 :
                (checkState == CheckState.Unchecked) ? 0 : -1;

            return ToValue(translateValue, defBoolValue, defStringValue, defIntValue, dataType);
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The event is always raised with this as the sender, whatever sender argument is
            // passed.
            PropertyChanged?.Invoke(this, e);
        }

        /// <summary>
        /// The setters pass nameof explicitly, so CallerMemberName supplies the name only when the
        /// argument is omitted.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
