/*
 * Abstracts data as numbered items and named fields for value lookup.
 */
using System.Collections.Generic;

namespace C1.Win.RulesManager.Model.Engine
{
	internal interface ISource
	{
		object GetValue(int item, string field);
		IEnumerable<string> GetFieldNames();
		int GetItemCount();
	}
}
