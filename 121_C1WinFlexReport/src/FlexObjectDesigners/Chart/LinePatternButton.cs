/*
 * Pattern picker whose list holds every ChartLinePattern value, each drawn as a 2-pixel sample
 * stroke; the None entry gets no stroke. The face text reads "No line" or "Line" depending on the
 * selected item.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ChartLp = C1.Win.FlexReport.Chart.ChartLinePattern;
using SmartAssembly.Attributes;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
    internal class LinePatternButton : LineButton
    {
        /// <summary>
        /// Shared by all instances and filled on the first constructor call.
        /// </summary>
        private static string sNoLine;
        private static string sLine;

        public LinePatternButton()
        {
            if (sNoLine == null)
            {
                sNoLine = "No line";
                sLine = "Line";
            }
            Items = Enum.GetValues(typeof(ChartLp));
            // Starts with the first pattern value selected.
            ListBox.SelectedIndex = 0;
        }

        protected override Pen CreatePen(Color color, int index)
        {
            // For index -1 the current Value is used, and a null Value counts as None. Any other
            // index takes the list item at that position.
            ChartLp lp = ChartLp.None;
            if (index == -1)
            {
                if (Value != null)
                {
                    lp = (ChartLp)Value;
                }
            }
            else
            {
                lp = (ChartLp)ListBox.Items[index];
            }
            if (lp != ChartLp.None)
            {
                Pen res = new Pen(color, 2);
                res.DashStyle = (System.Drawing.Drawing2D.DashStyle)lp;
                return res;
            }
            else
            {
                return null;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (ListBox.SelectedItem != null)
            {
                ChartLp lp = (ChartLp)ListBox.SelectedItem;
                // Text follows the selected list item, not Value. With nothing selected, the
                // previous text stays.
                this.Text = lp == ChartLp.None ? sNoLine : sLine;
            }
            base.OnPaint(e);
        }
    }
}
