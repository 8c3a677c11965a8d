/*
 * Bundles the outer and inner join sides with the update-target flag, and converts to and from the
 * general binary view argument form, so join views can share binary view plumbing while keeping
 * key-typed sides.
 */
using C1.LiveLinq.LiveViews.Transformation;
using C1.LiveLinq.Optimization.LogicalOperators;

namespace C1.LiveLinq.LiveViews.Join
{
	internal struct JoinViewArgs<TOuter, TInner, TKey>
	{
		internal JoinSide<TOuter, TKey> Outer;
		internal JoinSide<TInner, TKey> Inner;
		internal bool IsUpdateTarget;

		internal JoinViewArgs<TOuter, TInner, TKey> Clone()
		{
			return new JoinViewArgs<TOuter, TInner, TKey>
			{
				Outer = Outer.Clone(),
				Inner = Inner.Clone(),
				IsUpdateTarget = IsUpdateTarget,
			};
		}

		/// <summary>
		/// The casts throw InvalidCastException if either side is not a JoinSide with this key
		/// type.
		/// </summary>
		internal static JoinViewArgs<TOuter, TInner, TKey> From(BinaryViewArgs<TOuter, TInner> args)
		{
			return new JoinViewArgs<TOuter, TInner, TKey>
			{
				Outer = (JoinSide<TOuter, TKey>)args.Outer,
				Inner = (JoinSide<TInner, TKey>)args.Inner,
				IsUpdateTarget = args.IsUpdateTarget,
			};
		}
		internal BinaryViewArgs<TOuter, TInner> ToBinary()
		{
			return new BinaryViewArgs<TOuter, TInner>
			{
				Outer = Outer,
				Inner = Inner,
				IsUpdateTarget = IsUpdateTarget,
			};
		}
	}
}
