/*
 * Script value for the number of pages a group spans. It stores the fragment and the group page
 * info, and GetPageCount is called only when GetValue is read.
 */
using C1.Win.Document;

namespace C1.Win.FlexReport.ScriptEngine
{
	class GroupPagesWrapper : GroupPageValueWrapperBase
	{
		public GroupPagesWrapper(C1FlexReport report)
			: base(report)
		{
		}

		protected override object CreateTwoPassValue(RenderFragment renderFragment, GroupPageInfo groupPageInfo)
		{
			return new TwoPassWrapper() { RenderFragment = renderFragment, GroupPageInfo = groupPageInfo };
		}

		class TwoPassWrapper : IReadonlyScriptValue
		{
			public RenderFragment RenderFragment;
			public GroupPageInfo GroupPageInfo;

			public object GetValue()
			{
				return GroupPageInfo.GetPageCount(RenderFragment);
			}
		}
	}
}
