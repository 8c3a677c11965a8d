/*
 * Draws the drop-down arrow button of a multi-select control and passes its mouse-down on to the
 * owning element. Its look comes from the theme provider's current MultiSelectStyles. UpdateStyles
 * copies the theme's drop-down button style and tints one arrow image for each visual state.
 * HideBorder switches the border off in every state, and ShowBorder sets it back to the theme's
 * values.
 */
using C1.Framework;
using C1.Win.Input.Theme.MultiSelect;
using System.Drawing;
using System.Windows.Forms;

using ImageWorkerService = C1.Win.ImageWorkerService;

namespace C1.Win.Input
{
    /// <summary>
    /// A button with a drop down arrow in MultiSelect.
    /// </summary>
    internal class MultiSelectDropDownButtonElement : ButtonElement
    {
        ImageWorkerService _iws;
        MultiSelectThemeProvider _themeProvider;

        public MultiSelectDropDownButtonElement(MultiSelectThemeProvider themeProvider)
        {
            _themeProvider = themeProvider;
            // One service is kept for the button and used to tint the arrow for each state in
            // UpdateStyles.
            _iws = new ImageWorkerService();
            // Called here so Style exists before HideBorder or ShowBorder write to it.
            UpdateStyles();
        }

        private MultiSelectElement Owner
        {
            get
            {
                return Parent as MultiSelectElement;
            }
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // Owner is null when the parent is not a MultiSelectElement, and then only the base
            // handling runs.
            MultiSelectElement owner = Owner;
            if (owner != null)
            {
                owner.HandleDropDownButtonMouseDown();
            }
        }

        private MultiSelectStyles Theme
        {
            get
            {
                return _themeProvider.CurrentTheme as MultiSelectStyles;
            }
        }

        internal void UpdateStyles()
        {
            if (Style == null)
                Style = new C1.Framework.Style();

            Style s = Style;

            Theme.DropDownButton.ApplyToStyle(s);
            Image img = Theme.DropDownButton.Image;
            if (img == null)
            {
                // When the theme gives no image, the built-in arrow resource is used instead.
                img = ImageWorkerService.GetImageFromResource("DropDown.png");
            }
            // Each state gets the arrow colored with that state's own fore color, so the arrow
            // follows the text color as the button turns hot, pressed, hot-pressed or disabled.
            s.BackImage = _iws.GetColoredImage(img, s.ForeColor);
            s.Hot.BackImage = _iws.GetColoredImage(img, s.Hot.ForeColor);
            s.Pressed.BackImage = _iws.GetColoredImage(img, s.Pressed.ForeColor);
            s.HotPressed.BackImage = _iws.GetColoredImage(img, s.HotPressed.ForeColor);
            s.Disabled.BackImage = _iws.GetColoredImage(img, s.Disabled.ForeColor);
        }

        internal void HideBorder()
        {
            Style.Border = 0;
            Style.Hot.Border = 0;
            Style.Pressed.Border = 0;
            Style.HotPressed.Border = 0;
            Style.Disabled.Border = 0;
        }

        internal void ShowBorder()
        {
            // Restores what HideBorder cleared by reading the theme's border for each of the same
            // five states.
            Style.Border = Theme.DropDownButton.Border;
            Style.Hot.Border = Theme.DropDownButton.Hot.Border;
            Style.Pressed.Border = Theme.DropDownButton.Pressed.Border;
            Style.HotPressed.Border = Theme.DropDownButton.HotPressed.Border;
            Style.Disabled.Border = Theme.DropDownButton.Disabled.Border;
        }
    }
}
