// The percent editor of the blend and colour-blend editors (074's ThemeBlendEditor, ThemeColorBlendEditor), in no
// part, written from its callers: the value it writes and reads is a fraction (a gradient point's position or
// factor, 0..1), shown and typed as a percent with DecimalPlaces decimals and kept between MinValue and MaxValue
// percent (0..100 as the callers set them). The up/down buttons step it by one percent.
using System;
using System.ComponentModel;
using System.Globalization;
using C1.Win.Input;

namespace GardeRel.Controls.ThemeTree.Editors
{
    public class PercentEditor : NumericEditor
    {
        private decimal _minValue = 0;
        private decimal _maxValue = 100;
        private int _decimalPlaces;

        public PercentEditor()
        {
            NumericType = NumericType.Float;
        }

        /// <summary>The least percent that can be entered.</summary>
        [DefaultValue(typeof(decimal), "0")]
        public decimal MinValue
        {
            get { return _minValue; }
            set { _minValue = value; }
        }

        /// <summary>The greatest percent that can be entered.</summary>
        [DefaultValue(typeof(decimal), "100")]
        public decimal MaxValue
        {
            get { return _maxValue; }
            set { _maxValue = value; }
        }

        /// <summary>The decimals the percent is shown with.</summary>
        [DefaultValue(0)]
        public int DecimalPlaces
        {
            get { return _decimalPlaces; }
            set { _decimalPlaces = Math.Max(0, value); }
        }

        /// <summary>The fraction for a percent in range, or an error for one out of range.</summary>
        protected override bool TextToValue(ref TextToValueArgs e)
        {
            string text = e.Text == null ? null : e.Text.Trim().TrimEnd('%').Trim();
            if (String.IsNullOrEmpty(text))
            {
                if (!CanBeEmpty)
                    return false;
                e.EmptyValue = true;
                return true;
            }
            decimal percent;
            if (!decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out percent))
            {
                e.ErrorMessage = "Not a percent: " + e.Text;
                return false;
            }
            if (percent < _minValue || percent > _maxValue)
            {
                e.ErrorMessage = String.Format(CultureInfo.CurrentCulture, "The percent must be from {0} to {1}.", _minValue, _maxValue);
                return false;
            }
            e.Value = ToValue(percent);
            return true;
        }

        protected override void ValueToText(ref ValueToTextArgs e)
        {
            if (e.Value == null)
            {
                e.Text = String.Empty;
                return;
            }
            decimal percent = Math.Round(Convert.ToDecimal(e.Value, CultureInfo.InvariantCulture) * 100, _decimalPlaces);
            e.Text = percent.ToString("F" + _decimalPlaces.ToString(CultureInfo.InvariantCulture), CultureInfo.CurrentCulture) + "%";
        }

        /// <summary>One percent more or less, kept in range.</summary>
        protected override void OnUpDownButtonClick(UpDownButtonClickEventArgs e)
        {
            if (Link == null || ThemeValueInfo == null || !ThemeValueInfo.HasValue || ThemeValueInfo.Value == null)
                return;
            decimal percent = Convert.ToDecimal(ThemeValueInfo.Value, CultureInfo.InvariantCulture) * 100 + e.Delta;
            percent = Math.Min(_maxValue, Math.Max(_minValue, percent));
            SetValue(ToValue(percent));
            e.Handled = true;
        }

        /// <summary>The fraction of a percent, of the editor's <see cref="NumericEditor.NumericType"/>.</summary>
        private object ToValue(decimal percent)
        {
            decimal fraction = percent / 100;
            switch (NumericType)
            {
                case NumericType.Decimal: return fraction;
                case NumericType.Double: return (double)fraction;
                case NumericType.Integer: return (int)Math.Round(percent);
                default: return (float)fraction;
            }
        }
    }
}
