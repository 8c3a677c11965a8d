/*
 * Event data carrying the single rule that changed, set once at construction.
 */
using System;
using C1.Framework;

namespace C1.Win.RulesManager.Model
{
    class RuleChangedEventErgs : EventArgs
    { 
        public RuleChangedEventErgs(IRule rule)
        {
            Rule = rule;
        }
        public IRule Rule { get; private set; }
    }
}
