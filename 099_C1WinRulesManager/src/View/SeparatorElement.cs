/*
 * Draws a horizontal line between drop-down list items as the bottom border of an otherwise empty
 * element. The line and the spacing around it come from the theme's list line and item spacing.
 */
using System.Collections.Generic;
using C1.Framework;

namespace C1.Win.RulesManager.View
{
    internal class SeparatorElement<T> : C1.Framework.Element, IStyledElement
    {
        public SeparatorElement()
        {
            Style = new C1.Framework.Style();
        }

        public void ApplyStyle(C1.Win.RulesManager.Styles.RulesManagerStyles theme)
        {
            // The theme must be non-null; the line thickness is scaled for DPI.
            Style.Border = new C1.Framework.Thickness(0, 0, 0, Util.HighDpi.Scale(theme.DropDowns.List.Line));
            Style.BorderColor = theme.DropDowns.List.LineColor;

            var thickness = theme.DropDowns.List.Items.Margins;
            var padding = theme.DropDowns.List.Items.Padding;

            // Each side adds the item margin and item padding, so the line is inset like item
            // content, and the sums are then DPI-scaled.
            this.Style.Margins = Util.HighDpi.Scale(
                thickness.Left + padding.Left, 
                thickness.Top + padding.Top,
                thickness.Right + padding.Right,
                thickness.Bottom + padding.Bottom);

            // The height covers both the line and its margins, so layout reserves room for both.
            Height = Style.Border.Height + Style.Margins.Height;

            SetDirty(true);
        }

        #region IStyledElement interface implementation
        C1.Framework.Style IStyledElement.Style => Style;
        bool IStyledElement.Enabled { get => Enabled; set => Enabled = value; }
        bool IStyledElement.Visible { get => Visible; set => Visible = value; }
        #endregion IStyledElement interface implementation
    }
}
