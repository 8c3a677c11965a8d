/*
 * Flag for text orientation: zero is normal, one is vertical.
 */
using System;

namespace GardeRel.Utils
{
	[Flags]
	public enum FontDirection
	{
		Normal = 0,
		Vertical = 1,
	}
}
