// baseStyleContext: the chart's style context, used by baseChart and propBag2D and held by no file.
using C1.Util.Styles;

namespace C1.Win.C1ChartBase
{
	internal class baseStyleContext : StyleContext
	{
	}
}
