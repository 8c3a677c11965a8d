/*
 * A caption element that shows the localized Rules text using the theme's header string style.
 */
using C1.Framework;
using C1.Util;
using C1.Win.RulesManager.Styles;
using C1.Win.RulesManager.Localization;
using C1.Win.Themes;

namespace C1.Win.RulesManager.View
{
    internal class HeaderElement : CaptionElement
    {
        const int c_borderOffset = 1; //pixels

        public HeaderElement()
            : base(Strings.Rules, 1)
        {
        }

        public override void ApplyStyle(RulesManagerStyles theme)
        {
            base.ApplyStyle(theme);
            if (this.Style != null)
            {
                int borderOffset = Util.HighDpi.Scale(c_borderOffset);

                // On each side with no margin, the border is reduced by one scaled pixel. For
                // example, a left border of 1 with margin 0 becomes 0 at unscaled DPI. The bottom
                // border is always kept.
                int left = this.Style.Margins.Left > 0 ? this.Style.Border.Left : this.Style.Border.Left - borderOffset;
                int right = this.Style.Margins.Right > 0 ? this.Style.Border.Right : this.Style.Border.Right - borderOffset;
                int top = this.Style.Margins.Top > 0 ? this.Style.Border.Top : this.Style.Border.Top - borderOffset;
                int bottom = this.Style.Border.Bottom;

                this.Style.Border = new Thickness(left, top, right, bottom);
            }
        }

        protected override BaseC1FrameworkStyle GetBaseStyle(RulesManagerStyles theme)
        {
            return theme?.Strings.Header;
        }
    }
}
