/*
 * Script value for the page number within a group. The first-pass object only stores the render
 * fragment and the group page info, and GetPageNo is called on them only when GetValue runs.
 */
using C1.Win.Document;

namespace C1.Win.FlexReport.ScriptEngine
{
	class GroupPageWrapper : GroupPageValueWrapperBase
	{
		public GroupPageWrapper(C1FlexReport report)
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
				return GroupPageInfo.GetPageNo(RenderFragment);
            }
        }
	}
}
