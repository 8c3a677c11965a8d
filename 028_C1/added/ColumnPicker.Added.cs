// The column picker's (ColumnPicker/) list contract, the UI Automation root id and the theme reader of
// the scroll bar elements; no part holds them. Written from their callers in ColumnPicker/.
using System.Drawing;
using C1.Framework;

namespace C1.Win.FlexGrid.ColumnPicker
{
    /// <summary>The list view the column picker's presenter fills and drives.</summary>
    internal interface IColumnPickerListView : IColumnPickerView
    {
        /// <summary>Adds the search box above the list.</summary>
        void CreateSearchPanel();
        /// <summary>Creates the list's grid for the given number of columns.</summary>
        void CreateGrid(int columnsCount);
        /// <summary>Adds the check box of a grid column.</summary>
        void AddItem(Column column);
        /// <summary>Marks (or unmarks) the item of a column as found by the search.</summary>
        void SetItemSelected(Column column, bool value);
        /// <summary>Scrolls the item of a column into view.</summary>
        void ScrollToElement(Column column);
    }
}

namespace C1.UIA.ColumnPicker
{
    /// <summary>Constants of the UI Automation core API.</summary>
    internal static class UiaCoreApi
    {
        /// <summary>The object id WM_GETOBJECT asks with for a window's UI Automation provider.</summary>
        internal const int UiaRootObjectId = -25;
    }
}

namespace C1.Win.Shared.Themes
{
    using C1.Win.Themes.Shared;

    /// <summary>
    /// Colours of a scroll bar element's parts (line buttons, track, thumb), read from a theme's
    /// scroll bar settings, or the system colours when none were read.
    /// </summary>
    internal class ScrollBarElementStyles
    {
        private Color _buttonBackColor = SystemColors.Control;
        private Color _buttonForeColor = SystemColors.ControlText;
        private Color _trackBackColor = SystemColors.ScrollBar;
        private Color _thumbBackColor = SystemColors.ControlDark;

        /// <summary>Reads the colours under <paramref name="path"/> of the theme; missing values keep the system colours.</summary>
        internal void StoreScrollBarElementStyles(object theme, string path)
        {
            if (theme == null)
                return;
            var proxy = new C1ThemeProxy(theme);
            _buttonBackColor = proxy.GetColor(path + @"\Buttons\BackColor", _buttonBackColor);
            _buttonForeColor = proxy.GetColor(path + @"\Buttons\ForeColor", _buttonForeColor);
            _trackBackColor = proxy.GetColor(path + @"\BackColor", _trackBackColor);
            _thumbBackColor = proxy.GetColor(path + @"\Thumb\BackColor", _thumbBackColor);
        }

        /// <summary>Gives each part of the bar a new style in the stored colours.</summary>
        internal void ApplyScrollBarElementStyles(ScrollBarElement scrollBar)
        {
            scrollBar.LineUpButton.Style = new Style { BackColor = _buttonBackColor, ForeColor = _buttonForeColor };
            scrollBar.LineDownButton.Style = new Style { BackColor = _buttonBackColor, ForeColor = _buttonForeColor };
            scrollBar.PageUpButton.Style = new Style { BackColor = _trackBackColor };
            scrollBar.PageDownButton.Style = new Style { BackColor = _trackBackColor };
            scrollBar.Thumb.Style = new Style { BackColor = _thumbBackColor };
            scrollBar.Invalidate();
        }
    }
}
