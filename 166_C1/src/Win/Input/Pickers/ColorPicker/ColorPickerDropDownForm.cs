/*
 * Drop-down form for the color picker that passes its Color value and style changes through to the
 * DropDownColorView it hosts.
 */
using System.Drawing;

using C1.Win.Input.Base;
using C1.Win.Input.Pickers.ColorPicker.Styles;
using C1.Win.Input.Pickers.Localization;
using C1.Win.Themes;

namespace C1.Win.Input.Pickers.ColorPicker
{
    internal class ColorPickerDropDownForm : DropDownForm, IColor, IStyled
    {
        public ColorPickerDropDownForm(C1DropDownControlBase owner) : base(owner)
        {
        }

        public Color Color
        {
            get
            {
                return ColorDialog.Color;
            }
            set
            {
                ColorDialog.Color = value;
            }
        }

        private DropDownColorView _colorDialog;

        private DropDownColorView ColorDialog
        {
            get
            {
                // The hosted control is cast once and cached. If Control is not a
                // DropDownColorView, the cast throws InvalidCastException on first access.
                return _colorDialog ?? (_colorDialog = (DropDownColorView)Control);
            }
        }

        public override void ApplyStyle(C1.Win.Themes.BaseStyle style, int dpi)
        {
            ColorDialog.ApplyStyle(style, dpi);
        }
    }
}
