/*
 * Declares a pool item with an IsFree flag and an IsFreeChanged event.
 */
using System;

namespace C1.LiveLinq.Threading
{
	internal interface IPoolItem
	{
		event EventHandler IsFreeChanged;
		bool IsFree { get; }
	}
}
