/*
 * Combinable search options; None turns off both case and whole-word matching.
 */
using System;

namespace GardeRel.Controls.ThemeTree
{
	[Flags]
	public enum FindFlags
	{
		None = 0x00,
		MatchCase = 0x01,
		MatchWholeWord = 0x02,
	}
}
