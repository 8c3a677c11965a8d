/*
 * Wraps delegates so repeated calls can reuse a cached result, and swaps the argument order of
 * two-argument delegates. Each wrapper keeps its result, last arguments and a flag in variables
 * captured by the returned lambda, so every wrapper has its own cache; nothing is locked.
 */
using System;
using System.Collections.Generic;

namespace C1.LiveLinq
{
	internal static class FuncExtensions
	{
		public static Func<TResult> WithCaching<TResult>(this Func<TResult> func)
		{
			Argument.NotNull(func, "func");
			// ReSharper disable JoinDeclarationAndInitializer
			TResult result;
			// ReSharper restore JoinDeclarationAndInitializer
			result = default(TResult);
			// The flag, not the result, marks a cache hit, so a cached null or default result is
			// still reused.
			var _cached = false;
			return () =>
			{
				if (!_cached)
				{
					result = func();
					_cached = true;
				}
				return result;
			};
		}

		public static Func<T, TResult> WithCaching<T, TResult>(this Func<T, TResult> func)
		{
			Argument.NotNull(func, "func");
			TResult result;
			result = default(TResult);
			T arg;
			arg = default(T);
			var _cached = false;
			return (x) =>
			{
				// Only the latest argument is remembered: calls with 1, 2, 1 invoke func three
				// times, since each change overwrites the cache.
				if (!_cached || !EqualityComparer<T>.Default.Equals(x, arg))
				{
					result = func(x);
					arg = x;
					_cached = true;
				}
				return result;
			};
		}

		public static Func<T, T2, TResult> WithCaching<T, T2, TResult>(this Func<T, T2, TResult> func)
		{
			Argument.NotNull(func, "func");
			TResult result;
			result = default(TResult);
			T arg;
			arg = default(T);
			T2 arg2;
			arg2 = default(T2);
			var _cached = false;
			return (x, y) =>
			{
				if (!_cached || !EqualityComparer<T>.Default.Equals(x, arg) || !EqualityComparer<T2>.Default.Equals(y, arg2))
				{
					result = func(x, y);
					arg = x;
					arg2 = y;
					_cached = true;
				}
				return result;
			};
		}

		/// <summary>
		/// Reverse(f)(a, b) calls f(b, a).
		/// </summary>
		public static Func<T2, T1, TResult> Reverse<T1, T2, TResult>(this Func<T1, T2, TResult> func)
		{
			return (x, y) => func(y, x);
		}
	}
}
