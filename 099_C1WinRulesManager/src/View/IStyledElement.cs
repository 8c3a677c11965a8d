/*
 * Base contract for view parts: a style, enabled and visible flags, and theme application.
 */
using C1.Framework;

using C1.Win.RulesManager.Styles;

namespace C1.Win.RulesManager.View
{
    internal interface IStyledElement
    {
        Style Style { get; }
        bool Enabled { get; set; }
        bool Visible { get; set; }
        void ApplyStyle(RulesManagerStyles theme);
    }
}
