// The theme tree's numeric value editor, in no part, written from its callers (DoublePropEditor, FontSizeEditor,
// the base-theme-properties editor): a ThemeTreeEditor that reads and writes an int, float, double or decimal by
// its NumericType in the current culture, lets only the characters of such a number be typed, and steps the value
// by one with the up/down buttons. Empty text clears the value where the link allows it.
using System;
using System.ComponentModel;
using System.Globalization;
using C1.Win.Input;

namespace GardeRel.Controls.ThemeTree.Editors
{
    public class NumericEditor : ThemeTreeEditor
    {
        private NumericType _numericType = NumericType.Integer;

        public NumericEditor()
        {
            UpdateAllowedChars();
        }

        /// <summary>The type of number edited. Setting it resets the characters that can be typed.</summary>
        [DefaultValue(NumericType.Integer)]
        public NumericType NumericType
        {
            get { return _numericType; }
            set
            {
                _numericType = value;
                UpdateAllowedChars();
            }
        }

        private void UpdateAllowedChars()
        {
            m_AllowedChars = "-0123456789";
            if (_numericType != NumericType.Integer)
                AddAllowedChars(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
        }

        /// <summary>Reads the text as a number of <see cref="NumericType"/>.</summary>
        public static bool TryParse(string text, NumericType numericType, out object value)
        {
            value = null;
            CultureInfo culture = CultureInfo.CurrentCulture;
            switch (numericType)
            {
                case NumericType.Integer:
                    int i;
                    if (!int.TryParse(text, NumberStyles.Integer, culture, out i)) return false;
                    value = i;
                    return true;
                case NumericType.Float:
                    float f;
                    if (!float.TryParse(text, NumberStyles.Float, culture, out f)) return false;
                    value = f;
                    return true;
                case NumericType.Decimal:
                    decimal m;
                    if (!decimal.TryParse(text, NumberStyles.Number, culture, out m)) return false;
                    value = m;
                    return true;
                default:
                    double d;
                    if (!double.TryParse(text, NumberStyles.Float, culture, out d)) return false;
                    value = d;
                    return true;
            }
        }

        protected override bool TextToValue(ref TextToValueArgs e)
        {
            if (String.IsNullOrEmpty(e.Text))
            {
                if (!CanBeEmpty)
                    return false;
                e.EmptyValue = true;
                return true;
            }
            object value;
            if (!TryParse(e.Text.Trim(), _numericType, out value))
            {
                e.ErrorMessage = "Not a number: " + e.Text;
                return false;
            }
            e.Value = value;
            return true;
        }

        protected override void ValueToText(ref ValueToTextArgs e)
        {
            IFormattable formattable = e.Value as IFormattable;
            e.Text = formattable != null ? formattable.ToString(null, CultureInfo.CurrentCulture) : Convert.ToString(e.Value, CultureInfo.CurrentCulture);
        }

        /// <summary>The up and down buttons add or take one from a value the editor holds.</summary>
        protected override void OnUpDownButtonClick(UpDownButtonClickEventArgs e)
        {
            base.OnUpDownButtonClick(e);
            if (e.Handled || Link == null || ThemeValueInfo == null || !ThemeValueInfo.HasValue || ThemeValueInfo.Value == null)
                return;
            object value = ThemeValueInfo.Value;
            switch (_numericType)
            {
                case NumericType.Integer: value = Convert.ToInt32(value, CultureInfo.InvariantCulture) + e.Delta; break;
                case NumericType.Float: value = Convert.ToSingle(value, CultureInfo.InvariantCulture) + e.Delta; break;
                case NumericType.Decimal: value = Convert.ToDecimal(value, CultureInfo.InvariantCulture) + e.Delta; break;
                default: value = Convert.ToDouble(value, CultureInfo.InvariantCulture) + e.Delta; break;
            }
            SetValue(value);
            e.Handled = true;
        }

        protected override string DefaultDropDownFormClassName
        {
            get { return "GardeRel.Controls.ThemeTree.Editors.ReferenceDropDownForm"; }
        }
    }
}
