/*
 * A small button inside a group chip that removes that group when pressed; its images are tinted
 * glyphs taken from the current group panel theme. UpdateStyle re-reads the theme and recomputes
 * the button's size, and the owning GroupElement calls it whenever its own style is refreshed.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.C1FlexGrid
{
    internal class GroupClearButtonElement : ButtonElement
    {
        #region ** fields
        private ImageWorkerService _iws;
        private GroupPanelThemeProvider _themeProvider;
        #endregion

        #region ** ctor
        public GroupClearButtonElement(GroupPanelThemeProvider themeProvider)
        {
            // Each button keeps its own tint cache, so repeated UpdateStyle calls with unchanged
            // colors reuse the same bitmaps.
            _iws = new ImageWorkerService();

            _themeProvider = themeProvider;
            // The theme provider must be stored before this call, because Theme reads it.
            UpdateStyle();
        }
        #endregion

        #region ** properties
        private GroupElement Owner
        {
            get
            {
                return Parent as GroupElement;
            }
        }
        private GroupPanelStyles Theme
        {
            get
            {
                return _themeProvider.CurrentTheme as GroupPanelStyles;
            }
        }
        #endregion

        #region ** public methods
        /// <summary>
        /// The group is cleared on press, not on release; nothing happens if the parent is not a
        /// GroupElement.
        /// </summary>
        public override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            GroupElement g = Owner;
            if(g != null)
            {
                g.ClearGroup();
            }
        }

        public void UpdateStyle()
        {
            Style = Theme.Clone(Theme.ClearButton.Style);

            // With no image in the theme, the embedded ClearButton glyph is used. Otherwise the
            // theme's clear-button image is tinted, once per state, in that state's ForeColor.
            if (Style.BackImage == null)
            {
                Style.BackImage = _iws.GetColoredImage("ClearButton", Style.ForeColor);
                Style.Hot.BackImage = _iws.GetColoredImage("ClearButton", Style.Hot.ForeColor);
                Style.Disabled.BackImage = _iws.GetColoredImage("ClearButton", Style.Disabled.ForeColor);
            }
            else
            {
                Style.BackImage = _iws.GetColoredImage(Theme.ClearButton.Image, Style.ForeColor);
                Style.Hot.BackImage = _iws.GetColoredImage(Theme.ClearButton.Image, Style.Hot.ForeColor);
                Style.Disabled.BackImage = _iws.GetColoredImage(Theme.ClearButton.Image, Style.Disabled.ForeColor);
            }

            // Size is the glyph plus margins and padding; e.g. a 10-pixel glyph with 4 pixels of
            // horizontal margin and 2 of padding gives a width of 16.
            Width = Style.BackImage.Width + Style.Margins.Width + Style.Padding.Width;
            Height = Style.BackImage.Height + Style.Margins.Height + Style.Padding.Height;
        }
        #endregion
    }
}
