// The rules manager's theme provider; no part holds it. Written from its callers (C1RulesManager,
// RulesManagerStyles, RulesPresenter): its themes are RulesManagerStyles.
using System.Windows.Forms;
using C1.Win.Themes;

namespace C1.Win.RulesManager.Styles
{
    internal class RulesThemeProvider : BaseThemeProvider
    {
        public RulesThemeProvider(Control control)
            : base(control)
        {
        }

        protected override BaseStyle CreateEmptyTheme()
        {
            return new RulesManagerStyles(this);
        }
    }
}
