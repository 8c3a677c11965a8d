/*
 * Font type flags; All is declared first and sums all five bits to 0x1F.
 */
namespace GardeRel.Controls
{
	using System;

	[Flags]
	public enum FontTypes
	{
		All = Raster + TrueType + OpenType + FixedSize + VariableSize,
		Raster = 0x0001,
		TrueType = 0x0002,
		OpenType = 0x0004,
		FixedSize = 0x0008,
		VariableSize = 0x0010
	}
}
