/*
 * Yields how many group nodes are in the list holding the current group node, itself included.
 */
namespace C1.Win.FlexReport.ScriptEngine
{
	class GroupRowCountWrapper : GroupValueWrapperBase
	{
		public GroupRowCountWrapper(ReportScriptContextBase scriptContext)
			: base(scriptContext) { }

		protected override object InternalEvaluate(GroupNode groupNode)
		{
			return groupNode.ParentList.Count;
		}
	}
}
