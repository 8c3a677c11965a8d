/*
 * Describes a view part that adjusts visibility from options, reads from a rule and writes into
 * one.
 */
using C1.Win.RulesManager.Model;

namespace C1.Win.RulesManager.View
{
    internal interface IRuleHandler : IUpdatable
    {
        void UpdateVisibility(IViewOptions options);
        void UpdateWith(IRule rule);
        void ApplyTo(IRule rule);
    }
}
