/*
 * Caption showing the localized Rules text in the theme's header string style. After styling, the
 * left, top and right borders each lose one scaled pixel when that side has no margin; the bottom
 * border is kept.
 */
using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.RulesManager.Styles;
using C1.Win.RulesManager.Localization;
using C1.Win.RulesManager.Util;

namespace C1.Win.RulesManager.View
{
    internal class HeaderElement : CaptionElement
    {
        private const int c_borderOffset = 1;

        public HeaderElement()
            : base(Strings.Rules, 1)
        {
        }

        public override void ApplyStyle(RulesManagerStyles theme)
        {
            base.ApplyStyle(theme);

            if (Style != null)
            {
                // Example: with Scale(1) equal to 1, Border.Left 1 and Margins.Left 0 give a left
                // border of 0. A left margin of 3 keeps it at 1.
                var dw = Util.HighDpi.Scale(c_borderOffset);
                int left = Style.Margins.Left > 0 ? Style.Border.Left : (Style.Border.Left - dw);
                int right = Style.Margins.Right > 0 ? Style.Border.Right : (Style.Border.Right - dw);
                int top = Style.Margins.Top > 0 ? Style.Border.Top : (Style.Border.Top - dw);
                int bottom = Style.Border.Bottom;

                Style.Border = new Thickness(left, top, right, bottom);
            }
        }

        protected override BaseC1FrameworkStyle GetBaseStyle(RulesManagerStyles theme)
        {
            if (theme != null)
                return theme.Strings.Header;
            return null;
        }
    }
}
