/*
 * Adds a rule name and visibility to the rule-handler contract.
 */
using C1.Framework;
using C1.Win.RulesManager.Model;

namespace C1.Win.RulesManager.View
{
	internal interface IConditionElement : IRuleHandler
	{		
		string GetRuleName();
		bool Visible { get; set; }
	}
}
