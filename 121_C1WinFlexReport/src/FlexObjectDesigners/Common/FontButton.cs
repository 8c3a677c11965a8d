/*
 * Shows a FontDialog on click and keeps the chosen font as Value; Click is raised only when the
 * dialog returns OK.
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

            get { return _font; }
            set
            {
                _font = value;
                if (_font == null)
                    return;
                // The caption shows name and size, such as "Arial\n10pt". The button's own face
                // takes the family and style but keeps its current size and unit.
                Text = string.Format("{0}\n{1}pt", _font.Name, _font.SizeInPoints);
                Font = new Font(_font.FontFamily, Font.Size, _font.Style, Font.Unit);
            }
        }


        protected override void OnClick(EventArgs e)
        {
            FontDialog dlg = new FontDialog();
            dlg.Font = _font;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                Value = dlg.Font;
                base.OnClick(e);
            }
        }
    }
}
