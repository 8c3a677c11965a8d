/*
 * Combinable flags for where an insert or a paste may go; Any sets every defined bit.
 */
using System;

namespace GardeRel.Controls.ThemeTree
{
	[Flags]
	public enum InsertActions
	{
		None = 0,
		After = 0x1,
		Before = 0x2,
		Child = 0x4,
		Any = After | Before | Child,
	}

	[Flags]
	public enum PasteActions
	{
		None = 0,
		After = 0x1,
		Before = 0x2,
		Child = 0x4,
		/// <summary>
		/// Only paste has Value, so PasteActions.Any is 0xF while InsertActions.Any is 0x7.
		/// </summary>
		Value = 0x8,
		Any = After | Before | Child | Value,
	}
}
