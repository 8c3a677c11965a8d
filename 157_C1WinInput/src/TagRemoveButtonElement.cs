/*
 * A button inside a tag that, on mouse down, asks its parent TagElement to remove the tag. Its
 * look comes from the RemoveButton style of the provider's current theme. UpdateStyle makes the
 * normal, hot and disabled back images from one source image and sizes the element to fit.
 */
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using C1.Framework;
using C1.Win.Input.MultiSelect;
using System.Drawing;


namespace C1.Win.Input
{
    internal class TagRemoveButtonElement : ButtonElement
    {
        #region ** fields
        ImageWorkerService _iws;
        Theme.MultiSelect.TagEditorThemeProvider _themeProvider;
        #endregion

        #region ** ctor

        public TagRemoveButtonElement(Theme.MultiSelect.TagEditorThemeProvider themeProvider)
        {
            _themeProvider = themeProvider;
            // One ImageWorkerService is kept for the button's lifetime and reused on every
            // restyle.
            _iws = new ImageWorkerService();
            UpdateStyle();
        }
        #endregion

        TagElement Owner
        {
            get
            {
                return Parent as TagElement;
            }
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            // Removal fires on mouse down, after the base handler has run.
            base.OnMouseDown(e);
            TagElement tagElement = Owner;
            tagElement?.RemoveTag();
        }

        Theme.MultiSelect.TagEditorStyles Theme { get => _themeProvider.CurrentTheme as Theme.MultiSelect.TagEditorStyles; }

        #region Styles
        internal void UpdateStyle()
        {
            if (Style == null)
            {
                Style = new C1.Framework.Style();
            }
            Theme.RemoveButton.ApplyToStyle(Style);
            Image image = Theme.RemoveButton.Image;
            // When the theme gives no image, an embedded resource is used instead.
            if (image == null)
            {
                image = ImageWorkerService.GetImageFromResource("RemoveButton.png");
            }
            // The same source image goes in for each state, paired with that state's ForeColor.
            Style.BackImage = _iws.GetColoredImage(image, Style.ForeColor);
            Style.Hot.BackImage = _iws.GetColoredImage(image, Style.Hot.ForeColor);
            Style.Disabled.BackImage = _iws.GetColoredImage(image, Style.Disabled.ForeColor);

            // The size comes from the normal-state image only; e.g. a 12-pixel-wide image with
            // Margins.Width 2 and Padding.Width 4 gives a Width of 18.
            Width = (int)Style.BackImage.Width + Style.Margins.Width + Style.Padding.Width;
            Height = (int)Style.BackImage.Height + Style.Margins.Height + Style.Padding.Height;
        }

        #endregion
    }
}
