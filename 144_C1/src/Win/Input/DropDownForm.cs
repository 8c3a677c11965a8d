/*
 * Hosts the drop-down area of a drop-down control. It takes its back and border colors from the
 * DropDown part of DropDownControlStyles, sizes itself from the hosted Control or a default size,
 * draws a one-pixel border and closes on F4. In both sizing cases the owner's DropDownWidth
 * replaces the width unless it is -1.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Input.Base;
using C1.Win.Input.Localization;
using C1.Win.Input.Services;
using C1.Framework;

namespace C1.Win.Input
{
    /// <summary>
    /// The class is used to display drop-down area that attached to a drop-down button on an <see cref="C1DateEdit"/> or <see cref="NumericEdit"/> control.
    /// </summary>
    public class DropDownForm : DropDownFormBase
    {
        private readonly C1DropDownControlBase _dropDownOwner;
        private Color _borderColor;

        public DropDownForm(C1DropDownControlBase dropDownOwner) : base(dropDownOwner)
        {
            _dropDownOwner = dropDownOwner;
            Focusable = true;
            KeyPreview = true;
        }

        #region Apply Theme

        public override void ApplyStyle(C1.Win.Themes.BaseStyle style, int dpi)
        {
            var styles = style as C1.Win.Input.Styles.DropDownControlStyles;
            BackColor = styles.DropDown.BackColor;
            _borderColor = styles.DropDown.BorderColor;
        }

        #endregion

        protected override Size GetContentSize()
        {
            Size size = Input.Utils.Consts.DropDownForm_DefultSize;
            // With no hosted control the default size is used, e.g. a DropDownWidth of 200
            // replaces only its width and keeps its height.
            if (Control == null)
            {
                if (_dropDownOwner.DropDownWidth != -1)
                {
                    size.Width = _dropDownOwner.DropDownWidth;
                }
                return size;
            }

            size = Control.Size;

            if (_dropDownOwner.DropDownWidth != -1)
            {
                size.Width = _dropDownOwner.DropDownWidth;
            }
            return size;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle rect = ClientRectangle;
            // DrawRectangle with a 1-pixel pen covers Width+1 by Height+1 pixels, so without this
            // shrink the right and bottom edges would fall outside the client area.
            rect.Width -= 1;
            rect.Height -= 1;
            using (var pen = new Pen(_borderColor, 1))
            {
                e.Graphics.DrawRectangle(pen, rect);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // F4 closes the drop-down through the owner's DroppedDown and marks the key handled; a
            // key already handled is left alone.
            if (!e.Handled && e.KeyCode == Keys.F4)
            {
                _dropDownOwner.DroppedDown = false;
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }
    }
}
