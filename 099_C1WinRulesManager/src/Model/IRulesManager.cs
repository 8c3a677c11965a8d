/*
 * Describes a minimal host contract: a rule collection, its change event, and view options.
 */
using System.ComponentModel;
using C1.Win.RulesManager.Model;

namespace C1.Win.RulesManager.Model
{
    internal interface IRulesManager
    {
        event ListChangedEventHandler RulesChanged;

        RuleCollection Rules { get; }
        IViewOptions Options { get; set; }
    }
}
