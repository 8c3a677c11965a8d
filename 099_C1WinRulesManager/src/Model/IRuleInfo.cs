/*
 * Pairs a rule-matching test with the boundary values tied to it.
 */
namespace C1.Win.RulesManager.Model
{
    interface IRuleInfo
    {
        bool Match(IRule rule);

        BoundaryValue Boundaries { get; }
    }
}
