/*
 * Edits a multi-value parameter as a multiline text box with one value per line. On load,
 * CoerceValue's result, either an array or a single value, is turned into text element by element
 * through ValueToString and joined with newlines. On write, each line is parsed by GetValue
 * according to Parameter.DataType, and only the parsed values are stored as an object[].
 * InternalCheckValue runs the same parse so that invalid lines are reported instead of being
 * silently dropped. Both directions use CurrentUICulture, so the text a value is shown as parses
 * back to the same value.
 */
using C1.Win.Document;
using C1.Win.InputPanel;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.FlexViewer
{
    internal class MultiValueParamSection : BaseParamSection
    {
        private InputTextBox _textBox;
        internal override void CreateBody(InputComponentCollection coll)
        {
            _textBox = new InputTextBox();
            _textBox.Multiline = true;
            _textBox.AcceptsReturn = true;
            _textBox.WordWrap = false;
            _textBox.TextBox.ScrollBars = ScrollBars.Vertical;
            _textBox.VerticalAlign = InputContentAlignment.Center;
            _textBox.ChangeCommitted += new EventHandler((sender, e) => OnValueChanged());
            coll.Add(_textBox);
            UpdateFont();
        }

        internal override void UpdateFont()
        {
            // Sizes the box to four text lines plus 9 pixels of padding. The font height is
            // measured at DpiK * 96 dpi, and adding 0.99 before truncating rounds it up; for
            // example, 15.2 becomes 16, giving 16 * 4 + 9 = 73.
            _textBox.Height = ((int)((InputPanel.Font.GetHeight(C1.Win.DxToolkit.DxConst.DpiK * 96) + 0.99f))) * 4 + 9;
        }

        internal override void InternalUpdateWidth(int width)
        {
            _textBox.Width = width;
        }

        internal override void InternalCopyValueToSection()
        {
            bool done = false;

            object v = CoerceValue(_p.Value);
            if (v != null)
            {
                object[] values = v as object[];
                // A single non-array value is wrapped so the loop below handles both shapes the
                // same way.
                if (values == null)
                    values = new object[]{v};

                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                for (int i = 0; i < values.Length; i++)
                {
                    string s = ValueToString(values[i]);
                    // Null and DBNull elements are skipped, so they leave no blank lines in the
                    // text.
                    if (s != null)
                    {
                        if (sb.Length > 0)
                            sb.Append(Environment.NewLine);
                        sb.Append(s);
                    }
                }
                _textBox.Text = sb.ToString();
                done = true;
            }

            if (!done)
            {
                _textBox.Text = string.Empty;
            }
        }

        internal override void InternalCopyValueToParameter()
        {
            // Empty text gives null rather than an empty array.
            if (string.IsNullOrEmpty(_textBox.Text))
            {
                _p.Value = null;
                return;
            }

            List<object> a = new List<object>();
            foreach (string s in _textBox.TextBox.Lines)
            {
                object v;
                // Lines that fail to parse, and empty lines, are dropped here. For example, an
                // Integer parameter with lines "1", "x", "3" stores {1, 3}.
                GetValue(s, out v);
                if (v != null)
                    a.Add(v);
            }
            _p.Value = a.ToArray();
        }

        internal override bool HasValue()
        {
            return !string.IsNullOrEmpty(_textBox.Text);
        }

        internal override bool InternalCheckValue(ref string errMsg)
        {
            if (!_p.Nullable && string.IsNullOrEmpty(_textBox.Text))
            {
                errMsg = _fvp.ParameterStrings.ValueNotSpecified;
                // A missing required value sets the message but still returns true; only parse
                // errors return false.
                return true;
            }

            foreach (string s in _textBox.TextBox.Lines)
            {
                object v;
                // Empty lines pass because GetValue returns null for them. The first line that
                // fails to parse stops the check, and its message is returned.
                errMsg = GetValue(s, out v);
                if (errMsg != null)
                    return false;
            }
            return true;
        }
        internal override void InternalFocus()
        {
           _textBox.Focus();
        }

        private string ValueToString(object value)
        {
            if (value == null || value is DBNull)
                return null;

            if (value is string)
                return (string)value;

            // This culture must match the one used for parsing in GetValue for values to
            // round-trip; for example, 1.5 appears as "1,5" under a German UI culture.
            CultureInfo ci = CultureInfo.CurrentUICulture;
            if (value is int)
                return ((int)value).ToString(ci);

            if (value is double)
                return ((double)value).ToString(ci);

            if (value is long)
                return ((long)value).ToString(ci);

            if (value is decimal)
                return ((decimal)value).ToString(ci);

            if (value is float)
                return ((float)value).ToString(ci);

            if (value is sbyte)
                return ((sbyte)value).ToString(ci);

            if (value is byte)
                return ((byte)value).ToString(ci);

            if (value is short)
                return ((short)value).ToString(ci);

            if (value is ushort)
                return ((ushort)value).ToString(ci);

            if (value is uint)
                return ((uint)value).ToString(ci);

            if (value is ulong)
                return ((ulong)value).ToString(ci);

            // "G" gives the short date plus the long time, which DateTime.TryParse in GetValue
            // reads back.
            if (value is DateTime)
                return ((DateTime)value).ToString("G", ci);

            if (value is bool)
            {
                // These are the same labels GetValue matches, so boolean lists round-trip.
                return (bool)value ? _fvp.ParameterStrings.TrueLabel : _fvp.ParameterStrings.FalseLabel ;
            }

            return value.ToString();
        }

        /// <summary>
        /// Returns null when the line is empty or parses, with the parsed value in v. Otherwise it
        /// returns an error message and v stays null.
        /// </summary>
        private string GetValue(string s, out object v)
        {
            v = null;

            if (string.IsNullOrEmpty(s))
                return null;

            switch (Parameter.DataType)
            {
                case ParameterType.Boolean:
                    // The label comparison ignores case, so "TRUE" matches a "True" label.
                    if (string.Compare(s, _fvp.ParameterStrings.TrueLabel, true) == 0)
                    {
                        v = true;
                        return null;
                    }
                    else if (string.Compare(s, _fvp.ParameterStrings.FalseLabel, true) == 0)
                    {
                        v = false;
                        return null;
                    }
                    break;
                case ParameterType.Date:
                case ParameterType.DateTime:
                // Date, DateTime and Time parameters all parse the full text as a DateTime, so a
                // date-only line gets midnight.
                case ParameterType.Time:
                    {
                        DateTime dt;
                        if (DateTime.TryParse(s, CultureInfo.CurrentUICulture, DateTimeStyles.None, out dt))
                        {
                            v = dt;
                            return null;
                        }
                    }
                    break;
                case ParameterType.Float:
                    {
                        double d;
                        if (TryStringToDouble(s, out d))
                        {
                            v = d;
                            return null;
                        }
                    }
                    break;
                case ParameterType.Integer:
                    {
                        int i;
                        // Unlike the other cases, int.TryParse here uses the current culture
                        // rather than the UI culture.
                        if (int.TryParse(s, out i))
                        {
                            v = i;
                            return null;
                        }
                    }
                    break;
                case ParameterType.String:
                    v = s;
                    return null;
            }
            // Failed parses, and data types without a case above, end here with a message naming
            // the line and the data type.
            return string.Format(_fvp.ParameterStrings.InvalidValueFmt, s, Parameter.DataType);
        }

        private bool TryStringToDouble(string s, out double value)
        {
            // NumberStyles.Any also accepts currency symbols, exponents and parentheses; group
            // separators only in the invariant culture, which is tried only when the UI-culture
            // parse fails.
            if (double.TryParse(s, NumberStyles.Any & ~NumberStyles.AllowThousands, CultureInfo.CurrentUICulture, out value))
                return true;
            // For example, under an en-US UI culture "1,234.5" fails the first parse because group
            // separators are excluded. The invariant parse then allows them and returns 1234.5.
            return double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
        }
    }
}
