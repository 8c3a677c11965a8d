using System;
using System.Linq.Expressions;
using C1.LiveLinq.Expressions;

namespace C1.LiveLinq
{
	/// <summary>
	/// Static members for creating useful functions.
	/// </summary>
	/// <typeparam name="T">The type of the function parameter.</typeparam>
	internal static class Functions<T>
	{
		/// <summary>
		/// Shared instances, one per type argument, so callers reuse them instead of allocating new
		/// delegates.
		/// </summary>
		public static Action<T> NoAction = (_ => { });
		public static Function<T, int> AlwaysZero = new Function<T, int>(_ => 0);
	}

	internal class IdentityFunction<T>
	{
		/// <summary>
		/// Returns its argument unchanged. Delegate and Lambda expose the same function in both
		/// forms.
		/// </summary>
		public static readonly Function<T, T> Function = new Function<T, T>(x => x);

		public static Func<T, T> Delegate
		{
			get { return Function.AsDelegate(); }
		}

		public static Expression<Func<T, T>> Lambda
		{
			get { return Function.Expression; }
		}
	}

	/// <summary>
	/// Static members for creating useful functions.
	/// </summary>
	/// <typeparam name="T1">The type of the function first parameter.</typeparam>
	/// <typeparam name="T2">The type of the function second parameter.</typeparam>
	internal static class Functions<T1, T2>
	{
		public static Function<T1, T2, int> AlwaysZero = new Function<T1, T2, int>((x, y) => 0);

		public static Function<T1, T2, bool> AlwaysTrue = new Function<T1, T2, bool>((x, y) => true);
	}
}
