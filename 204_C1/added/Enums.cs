// Enums the grid's files use and no part of the tree holds; members are the ones the files name.

namespace C1.Win.TrueDBGrid
{
	/// <summary>Aggregate a column computes for group and footer rows (Tally.GetValue).</summary>
	public enum AggregateEnum
	{
		None, Sum, Count, Average, Max, Min, Var, Std, VarPop, StdPop, Custom
	}
}

namespace C1.Win.TrueDBGrid.Util
{
	/// <summary>Visual-style state a themed part is drawn in.</summary>
	internal enum ThemeStateEnum
	{
		Normal, Hot, Pressed, Disabled
	}
}
