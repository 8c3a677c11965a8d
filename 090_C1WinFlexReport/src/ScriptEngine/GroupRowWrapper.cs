/*
 * Yields the group node's 1-based position in its list, so IndexOf 2 gives 3.
 */
using System;

namespace C1.Win.FlexReport.ScriptEngine
{
	class GroupRowWrapper : GroupValueWrapperBase
	{
		public GroupRowWrapper(ReportScriptContextBase scriptContext)
			: base(scriptContext) { }

		protected override object InternalEvaluate(GroupNode groupNode)
		{
			return groupNode.ParentList.IndexOf(groupNode)+1;
		}
	}
}
