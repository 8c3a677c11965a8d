/*
 * Search bar built as a dock panel: a text box fills the space, and two icon buttons are docked on
 * the right. The search icon shows while the trimmed text is empty, and the clear icon shows
 * otherwise. Initialize must run before use because it builds the style and all the children.
 * Clicking clear empties the inner text box. Margins and border are kept in logical pixels and
 * scaled again when the DPI changes.
 */
namespace C1.Win.FlexGrid.ColumnPicker
{
    using C1.Framework;
    using System;

    internal class ColumnPickerSearch : DockPanel
    {
        internal SearchTextBox TextBoxSearch { get; private set; }
        private VectorButton _btnSearch;
        private VectorButton _btnClear;

        private int _defaultBorder = 1;
        private int _defaultMargins = 5;

        internal void Initialize()
        {
            Style = new Style()
            {
                Margins = new Thickness(_defaultMargins),
                Border = new Thickness(_defaultBorder)
            };

            _btnSearch = new VectorButton(C1IconTemplate.ColumnPickerSearchIcon);
            AddChild(_btnSearch, System.Windows.Forms.DockStyle.Right);

            _btnClear = new VectorButton(C1IconTemplate.ColumnPickerClearIcon)
            {
                Visible = false
            };
            AddChild(_btnClear, System.Windows.Forms.DockStyle.Right);
            _btnClear.Click += _btnClear_Click;

            TextBoxSearch = new SearchTextBox { Style = new Style() { WordWrap = false }, AutoHeight = true, Focusable = true };
            AddChild(TextBoxSearch, System.Windows.Forms.DockStyle.Fill);
            TextBoxSearch.TextChanged += _textSearch_TextChanged;
        }

        private void _btnClear_Click(object sender, EventArgs e)
        {
            TextBoxSearch.TextBox.Clear();
        }

        private void _textSearch_TextChanged(object sender, EventArgs e)
        {
            // Whitespace-only text counts as empty, as it does in the presenter, which trims the
            // text before searching.
            if (TextBoxSearch.Text.Trim().Length == 0)
            {
                _btnSearch.Visible = true;
                _btnClear.Visible = false;
            }
            else
            {
                _btnSearch.Visible = false;
                _btnClear.Visible = true;
            }
        }

        protected override void RescaleConstantsForDpi(int deviceDpiOld, int deviceDpiNew)
        {
            base.RescaleConstantsForDpi(deviceDpiOld, deviceDpiNew);
            // Scaled from the stored logical values rather than from the current ones, so repeated
            // DPI changes do not add up.
            Style.Margins = ScaleToDeviceDPI(_defaultMargins);
            Style.Border = ScaleToDeviceDPI(_defaultBorder);
        }
    }
}
