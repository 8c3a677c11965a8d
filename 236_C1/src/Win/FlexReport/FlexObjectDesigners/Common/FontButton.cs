/*
 * Lets the user pick a font through the standard FontDialog and shows the choice as the button's
 * caption and typeface; Click is raised only when the dialog returns OK.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.FlexReport.FlexObjectDesigners.Common
{
    internal class FontButton : Button
    {
        private Font _font;

        public Font Value
        {
            set
            {
                _font = value;
                // A null font is stored but leaves the caption and typeface unchanged.
                if (_font == null) return;

                Text = string.Format("{0}\n{1}pt", _font.Name, _font.SizeInPoints);
                // Takes family and style from the picked font but keeps the button's own size and
                // unit, so a bold 24-point Arial shows as "Arial" over "24pt" in bold at button
                // size.
                Font = new Font(_font.FontFamily, Font.Size, _font.Style, Font.Unit);
            }

            get
            {
                return _font;
            }
        }

        protected override void OnClick(EventArgs e)
        {
            FontDialog fd = new FontDialog();
            fd.Font = _font;

            if (fd.ShowDialog() == DialogResult.OK)
            {
                Value = fd.Font;
                base.OnClick(e);
            }
        }
    }
}
