/*
 * Yields the value held by the group node of the selected group data scope.
 */
namespace C1.Win.FlexReport.ScriptEngine
{
	class GroupValueWrapper : GroupValueWrapperBase
	{
		public GroupValueWrapper(ReportScriptContextBase scriptContext)
			: base(scriptContext) { }

		protected override object InternalEvaluate(GroupNode groupNode)
		{
			return groupNode.Value;
		}
	}
}
