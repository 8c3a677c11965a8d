/*
 * Width picker offering 1 to 10 pixels, each drawn as a solid stroke of that width capped by
 * LimitPen to fit the button's height.
 */
using System.Drawing;
using SmartAssembly.Attributes;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
    internal class LineWidthButton : LineButton
    {
        public LineWidthButton()
        {
            Items = new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
            ListBox.SelectedIndex = 0;
        }

        protected override Pen CreatePen(Color color, int index)
        {
            // For index -1 with no Value, the width stays 0 before the cap is applied.
            int value = 0;
            if (index == -1)
            {
                if (Value != null)
                {
                    value = (int)Value;
                }
            }
            else
            {
                value = (int)ListBox.Items[index];
            }
            value = LimitPen(value);
            return new Pen(color, (float)value);
        }
    }
}
