/*
 * Declares the contract for vertically stacked items: keep-together and repeat counts, building
 * breaks within parent bounds, and setting the width.
 */
using GrapeCity.FlexReport;
using GrapeCity.FlexReport.Definitions;

namespace C1.Win.FlexReport.Rendering
{
	internal interface IExVertStackPanelItem
	{
		int KeepTogetherFor { get;}

		int RepeatFor {get;set;}

		void VBuildBreaks(C1FlexReport report, Breaks breaks, double topParentHeight, double offset, double parentTopBound, double parentBottomBound);

		void SetWidth(double width);
	}
}
