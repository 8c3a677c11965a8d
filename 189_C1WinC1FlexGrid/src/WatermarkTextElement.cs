/*
 * The hint text shown when no column is grouped. UpdateStyle starts from the theme's group style,
 * takes font and text color from the common panel style, and removes border and background, so the
 * text is drawn directly on the panel. GroupPanelElement calls UpdateStyle from UpdateStyles after
 * creating the element.
 */
using System.Drawing;
using C1.Framework;

namespace C1.Win.C1FlexGrid
{
    internal class WatermarkTextElement : TextElement
    {
        #region ** fields
        private GroupPanelThemeProvider _themeProvider;
        #endregion

        #region ** ctor
        public WatermarkTextElement(string text, GroupPanelThemeProvider themeProvider) : base(text)
        {
            _themeProvider = themeProvider;
        }
        #endregion

        #region ** properties
        private GroupPanelStyles Theme
        {
            get
            {
                return _themeProvider.CurrentTheme as GroupPanelStyles;
            }
        }
        #endregion

        #region ** public methods
        public void UpdateStyle()
        {
            Style = Theme.Clone(Theme.Group.Style);
            Style groupCommon = Theme.Clone(Theme.Common.Style);
            Style.Font = groupCommon.Font;
            Style.ForeColor = groupCommon.ForeColor;
            Style.Border = (Thickness)0;
            Style.BackBrush = null;
            Style.BackColor = Color.Empty;
            Style.BackColor2 = Color.Empty;
        }
        #endregion
    }
}
