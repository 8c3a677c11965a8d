/*
 * An item in a vertical stack that builds its breaks within its parent's top and bottom bounds and
 * takes a width.
 */
namespace BELVIVAN.Report.Rendering
{
	internal interface IExVertStackPanelItem
	{
		int KeepTogetherFor { get; }
		int RepeatFor { get; set; }

		void VBuildBreaks(FlexReport report, Breaks breaks, double topParentHeight, double offset, double parentTopBound, double parentBottomBound);
		void SetWidth(double width);
	}
}
