/*
 * Lists three hot-spot list kinds plus None, which comes last and so has value 3 rather than the
 * default 0.
 */
using System.Drawing.Drawing2D;

namespace C1.Win.Gauge
{
	internal enum HotSpotListType
	{
		Spots,
		BackSpots,
		ForeSpots,

		None,
	}
}
