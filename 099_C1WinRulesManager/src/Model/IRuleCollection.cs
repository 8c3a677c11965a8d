using System.Collections.Generic;

namespace C1.Win.RulesManager.Model
{
    /// <summary>
    /// Specifies the needed methods in addition to the basic collection interfaces.
    /// </summary>
    public interface IRuleCollection : IList<IRule>
    {
        /// <summary>
        /// Specifies enumeration of (e.g. an array) the rules that should be added to the collection.
        /// </summary>
        void AddRange(IEnumerable<IRule> rules);

        /// <summary>
        /// Levels up the priority of the rule in the form.
        /// </summary>
        /// <param name="rule">The rule to level up.</param>
        void IncreasePriority(IRule rule);

        /// <summary>
        /// Levels down the priority of the rule in the form.
        /// </summary>
        /// <param name="rule">The rule to level down.</param>
        void DecreasePriority(IRule rule);
    }
}
