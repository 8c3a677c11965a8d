/*
 * Thin toolbar divider: ApplyStyle draws a right border using the theme's common line thickness
 * and color. Its margins are built from the text box margins plus padding, so the separator lines
 * up with nearby text boxes. The border and margins are scaled for high DPI, and the width is set
 * to the border width plus the margin width. A null theme leaves the element unchanged.
 */
using C1.Framework;
using C1.Win.RulesManager.Model;
using C1.Win.RulesManager.Styles;

namespace C1.Win.RulesManager.View
{
    internal class ToolbarSeparatorElement : Element, IStyledElement
    {
        #region ctor

        public ToolbarSeparatorElement()
        {
            // A Style is created up front so ApplyStyle has an object to fill in.
            Style = new Style();
        }        

        #endregion ctor

        public void ApplyStyle(RulesManagerStyles theme)
        {
            if (theme != null && Style != null)
            {
                Style.Border = new Thickness(0, 0, Util.HighDpi.Scale(theme.Common.Line), 0);
                Style.BorderColor = theme.Common.LineColor;
                var lmargins = theme.TextBoxes.Margins;
                var lpadding = theme.TextBoxes.Padding;
                Style.Margins = Util.HighDpi.Scale(new Thickness(lmargins.Left + lpadding.Left, lmargins.Top + lpadding.Top, lmargins.Right + lpadding.Top, lmargins.Bottom + lpadding.Bottom));
                // The width is derived from the scaled border and margins rather than measured, so
                // it changes only when a theme is applied.
                Width = Style.Border.Width + Style.Margins.Width;

                SetDirty(true);
            }
        }

        #region IStyledElement

        Style IStyledElement.Style => this.Style;

        bool IStyledElement.Enabled
        {
            get => this.Enabled;
            set => this.Enabled = value;
        }

        bool IStyledElement.Visible
        {
            get => this.Visible;
            set => this.Visible = value;
        }
        #endregion IStyledElement
    }
}
