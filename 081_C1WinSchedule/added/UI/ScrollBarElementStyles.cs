// The colours a C1Theme gives the schedule's drawn scroll bars (the all-day area, slots and time
// line scroll bars), which no part holds for this assembly; written from the schedule's callers.
using System.Drawing;
using C1.Framework;
using C1.Win.Themes.Shared;

namespace C1.Win.Shared.Themes
{
    /// <summary>
    /// Colours of a scroll bar element's parts (line buttons, track, thumb), read from a theme's
    /// scroll bar settings; until colours are read (or after they are cleared) the bars keep their own.
    /// </summary>
    internal class ScrollBarElementStyles
    {
        private bool _stored;
        private Color _buttonBackColor;
        private Color _buttonForeColor;
        private Color _trackBackColor;
        private Color _thumbBackColor;

        /// <summary>Reads the colours under <paramref name="path"/> of the theme; missing values keep the system colours.</summary>
        internal void StoreScrollBarElementStyles(object theme, string path)
        {
            if (theme == null)
                return;
            var proxy = new C1ThemeProxy(theme);
            _buttonBackColor = proxy.GetColor(path + @"\Buttons\BackColor", SystemColors.Control);
            _buttonForeColor = proxy.GetColor(path + @"\Buttons\ForeColor", SystemColors.ControlText);
            _trackBackColor = proxy.GetColor(path + @"\BackColor", SystemColors.ScrollBar);
            _thumbBackColor = proxy.GetColor(path + @"\Thumb\BackColor", SystemColors.ControlDark);
            _stored = true;
        }

        /// <summary>Forgets the theme's colours; bars styled afterwards keep their own.</summary>
        internal void ClearScrollBarElementStyles()
        {
            _stored = false;
        }

        /// <summary>
        /// Gives each part of the bar a style in the stored colours; with no stored colours and
        /// <paramref name="resetIfEmpty"/>, the parts go back to the system's colours.
        /// </summary>
        internal void ApplyScrollBarElementStyles(ScrollBarElement scrollBar, bool resetIfEmpty)
        {
            if (scrollBar == null)
                return;
            if (_stored)
            {
                scrollBar.LineUpButton.Style = new Style { BackColor = _buttonBackColor, ForeColor = _buttonForeColor };
                scrollBar.LineDownButton.Style = new Style { BackColor = _buttonBackColor, ForeColor = _buttonForeColor };
                scrollBar.PageUpButton.Style = new Style { BackColor = _trackBackColor };
                scrollBar.PageDownButton.Style = new Style { BackColor = _trackBackColor };
                scrollBar.Thumb.Style = new Style { BackColor = _thumbBackColor };
            }
            else if (resetIfEmpty)
            {
                // The element bar draws only its parts' styles: without a theme it takes the system's colours.
                scrollBar.LineUpButton.Style = new Style { BackColor = SystemColors.Control, ForeColor = SystemColors.ControlText };
                scrollBar.LineDownButton.Style = new Style { BackColor = SystemColors.Control, ForeColor = SystemColors.ControlText };
                scrollBar.PageUpButton.Style = new Style { BackColor = SystemColors.ScrollBar };
                scrollBar.PageDownButton.Style = new Style { BackColor = SystemColors.ScrollBar };
                scrollBar.Thumb.Style = new Style { BackColor = SystemColors.ControlDark };
            }
            scrollBar.Invalidate();
        }
    }
}
