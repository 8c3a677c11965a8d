/*
 * Pairs a render fragment with the group page info active there; GroupPageValueWrapperBase throws
 * if that info is null.
 */
using C1.Win.Document;

namespace C1.Win.FlexReport.ScriptEngine
{
	class ReportFirstPassPosition
	{
		public RenderFragment RenderFragment;
		public GroupPageInfo GroupPageInfo;

		public ReportFirstPassPosition(RenderFragment renderFragment, GroupPageInfo groupPageInfo)
		{
			RenderFragment = renderFragment;
			GroupPageInfo = groupPageInfo;
		}
	}
}
