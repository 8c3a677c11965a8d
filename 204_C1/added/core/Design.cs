// Design-time marker attributes the grid's properties carry; no part of the tree holds them.
using System;

namespace C1.Win.TrueDBGrid.Design
{
	/// <summary>Marks a property that is saved with the grid's layout.</summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	internal sealed class LayoutAttribute : Attribute
	{
	}

	/// <summary>Marks the property that carries the grid's whole property bag.</summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	internal sealed class PropBagAttribute : Attribute
	{
	}
}
