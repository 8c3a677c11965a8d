/*
 * Hosts a standard WinForms NumericUpDown as the editor control, with its range fixed at
 * construction and its decimal value exposed as an int.
 */
namespace C1.Win.Calendar.UI
{
    using C1.Framework;
    using System.Drawing;
    using System.Windows.Forms;

    internal class NumericUpDownElement : EditorControlHostElement
    {
        NumericUpDown _numeric;
        public NumericUpDownElement(int min, int max)
        {
            _numeric = new NumericUpDown();
            _numeric.Minimum = min;
            _numeric.Maximum = max;
            this.Control = _numeric;
        }

        public int Value
        {
            // The cast drops any fractional part; NumericUpDown's setter throws when the value
            // lies outside Minimum..Maximum.
            get { return (int)_numeric.Value; }
            set { _numeric.Value = value; }
        }

        public void ApplyStyle(MonthTitleStyle style)
        {
            _numeric.Font = style.Font;
            // Maps this element's boolean right-to-left flag onto the control's RightToLeft
            // setting.
            _numeric.RightToLeft = this.RightToLeft ? System.Windows.Forms.RightToLeft.Yes : System.Windows.Forms.RightToLeft.No;
        }
    }
}
