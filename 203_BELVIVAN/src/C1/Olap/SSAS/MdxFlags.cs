/*
 * Bit flags selecting MDX query-building options; single options are powers of two, and the three
 * default entries are preset combinations of them.
 */
using System;

namespace C1.Olap.SSAS
{
	/// <summary>
	/// Options used when building MDX queries.
	/// </summary>
	[Flags]
	internal enum MdxFlags
	{
		None = 0,
		GrandTotals = 1,
		LevelTotals = 2,
		VisualTotals = 4,
		IncludeCalculatedMembers = 8,
		FilterTableAxisSets = 16,
		FilterCells = 32,
		RemoveSubtotalMembers = 64,
		MinMaxOfEncodingSum = 128,
		IncludeFilterShelfToMinMax = 256,
		BuildSubcube = 512,
		DefaultMinMaxFlagsSet = 588,
		DefaultFlagsSet = 574,
		DefaultUnderlyingFlagsSet = 558
	}
}
