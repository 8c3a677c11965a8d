/*
 * Captures a rule's expression, AppliesTo text and whether its style has a gradient, plus the
 * boundaries passed in. Match reports whether a rule still has the same three values. For a null
 * rule, the fields keep their defaults and Boundaries stays Min 0, Max 0.
 */
namespace C1.Win.RulesManager.Model
{
    internal class RuleInfo : IRuleInfo
    {
        string _expression;

        string _applyTo;

        bool _isGradient;

        public RuleInfo(IRule rule, BoundaryValue boundaries)
        {
            if (rule != null)
            {
                _expression = rule.Expression;
                _applyTo = rule.AppliesTo?.ToString();
                _isGradient = rule.Style?.Gradient != null;
                Boundaries = boundaries;
            }
        }

        public BoundaryValue Boundaries { get; private set; }

        /// <summary>
        /// Returns false for a null rule or a null AppliesTo, whatever was captured.
        /// </summary>
        public bool Match(IRule rule)
        {
            if (rule != null && rule.AppliesTo != null
                && _expression == rule.Expression
                && _applyTo == rule.AppliesTo.ToString()
                && _isGradient == (rule.Style?.Gradient != null))
                return true;

            return false;
        }
    }
}
