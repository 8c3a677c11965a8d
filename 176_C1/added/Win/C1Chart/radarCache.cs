// radarCache: the plot cache of a radar group (a polar cache that also keeps the group's bar
// outlines); used by RadarPlot and held by no file. Written from its calls.
namespace C1.Win.C1Chart
{
	internal class radarCache : polarCache
	{
		internal barPointList barList;

		internal radarCache(ChartPlot plotarea, ChartGroup group) : base(plotarea, group)
		{
		}

		internal void setBarPointList(barPointList bpl)
		{
			barList = bpl;
		}
	}
}
