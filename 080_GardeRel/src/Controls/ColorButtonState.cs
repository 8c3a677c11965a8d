/*
 * Button state flags; Hot and Selected can combine, giving the value 3.
 */
using System;

namespace GardeRel.Controls
{
	[Flags]
	public enum ColorButtonState
	{
		None = 0,
		Hot = 1,
		Selected = 2
	}
}
