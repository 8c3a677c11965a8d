/*
 * Keeps a style's normal back and fore colors and swaps them with selection colors on demand.
 * OnStyleChanged records the current colors as normal whenever the style changes outside
 * SetSelected. SetSelected raises the _selecting guard so that its own color swap is not recorded
 * as the normal colors.
 */
using System.Drawing;
using System;
using C1.Framework;
namespace C1.Win.FlexGrid.ColumnPicker
{
    class SelectionStyle : Style
    {
        internal Color SelectionBackColor { get; private set; } = SystemColors.Highlight;

        internal Color SelectionForeColor { get; private set; } = SystemColors.HighlightText;

        private Color _normalBackColor;

        private Color _normalForeColor;

        private bool _selecting;

        private bool _inited;

        internal SelectionStyle()
        {
            _inited = true;
        }

        internal void SetSelectionColors(Color backColor, Color foreColor)
        {
            SelectionBackColor = backColor;
            SelectionForeColor = foreColor;
        }

        protected override void OnStyleChanged(EventArgs e)
        {
            // _inited stays false until the constructor body runs, so any change raised before
            // then is not recorded.
            if (!_selecting & _inited)
            {
                _normalBackColor = BackColor;
                _normalForeColor = ForeColor;
            }
            base.OnStyleChanged(e);
        }

        internal void SetSelected(bool value)
        {
            _selecting = true;
            if (value)
            {
                BackColor = SelectionBackColor;
                ForeColor = SelectionForeColor;
            }
            else
            {
                // If no change has been recorded yet, these are Color.Empty.
                BackColor = _normalBackColor;
                ForeColor = _normalForeColor;
            }
            _selecting = false;
        }
    }
}
