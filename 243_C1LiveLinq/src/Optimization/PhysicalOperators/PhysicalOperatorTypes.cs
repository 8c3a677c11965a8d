/*
 * Declares a direction flag for ray index scans and two ways of merging results, union and
 * intersection.
 */
namespace C1.LiveLinq.Optimization.PhysicalOperators
{
	internal interface IRayIndexScan
	{
		bool Direction { get; }
	}

	internal enum MergeType
	{
		Union,
		Intersection
	}
}
