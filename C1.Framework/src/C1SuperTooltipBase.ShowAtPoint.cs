// Showing and hiding the tool tip at a point, as the command library's bars and docking tabs call it (111_C1Win).
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.SuperTooltip
{
    public partial class C1SuperTooltipBase
    {
        private Control _shownOn;
        private string _shownText; // the text Show pops up with (the formatted drawing lays it out, C1SuperTooltipBase.FormattedText.cs)

        /// <summary>Gets whether the tool tip is shown.</summary>
        public bool Active { get => _shownOn != null; set { if (!value) Hide(); } } // setting false hides the tip (the input panel, 173)

        /// <summary>Shows text at a point of the control's client area.</summary>
        public void Show(string text, Control control, Point location)
        {
            Hide();
            _shownText = text;
            _toolTip.Show(text, control, location);
            _shownOn = control;
        }

        /// <summary>Hides the tool tip shown by Show.</summary>
        public void Hide()
        {
            _shownText = null;
            if (_shownOn != null)
            {
                _toolTip.Hide(_shownOn);
                _shownOn = null;
            }
        }
    }
}
