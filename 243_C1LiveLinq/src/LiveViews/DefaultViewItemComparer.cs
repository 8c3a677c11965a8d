using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using C1.LiveLinq.Expressions;
using SmartAssembly.Attributes;

namespace C1.LiveLinq.LiveViews
{
	/// <summary>
	/// Represents a dynamic comparer that is specialized for every type <typeparamref name="T"/> if really required.
	/// </summary>
	/// <typeparam name="T">The type you want to compare items of this type and do it in the fastest possible way.</typeparam>
	internal class DefaultViewItemComparer<T> : IEqualityComparer<T>
	{
		/// <summary>
		/// The shared comparer instance for items of type <typeparamref name="T"/>.
		/// </summary>
		[DoNotObfuscate]
		public static readonly DefaultViewItemComparer<T> Instance = new DefaultViewItemComparer<T>();
		private Func<T, int> _getHashCode;
		private Func<T, T, bool> _equals;
		private DefaultViewItemComparer()
		{
			// The checks run in this order; a type that matches several groups uses the first one
			// that matches.
			if (typeof(T).IsAnonymous()) InitAsAnonymous();
			else if (typeof(View).IsAssignableFrom(typeof(T))) InitAsView();
			else if (typeof(T).IsOfGenericType(typeof(AggregationView<,>))) InitAsAggregation();
			else
			{
				// Any other type falls back to the default equality of the framework.
				var comparer = EqualityComparer<T>.Default;
				_getHashCode = comparer.GetHashCode;
				_equals = comparer.Equals;
			}
		}

		[DoNotPrune]
		[DoNotObfuscate]
		static int GetHashCodeOfView<T2>(View<T2> view)
		{
			// XOR makes the hash independent of item order, which matches the set comparison in
			// ViewsEqual; for example items hashing to 3 and 5 give 6 in either order.
			int hash = 0;
			foreach (var item in view)
			{
				hash ^= DefaultViewItemComparer<T2>.Instance.GetHashCode(item);
			}
			return hash;
		}

		[DoNotPrune]
		[DoNotObfuscate]
		static bool ViewsEqual<T2>(View<T2> a, View<T2> b)
		{
			// Views are compared as sets, so order does not matter.
			return ((IEnumerable<T2>)a).SetEquals((IEnumerable<T2>)b, DefaultViewItemComparer<T2>.Instance);
		}

		static MemberExpression GetComparerFor(Type itemType)
		{
			// Reads the static Instance field of the comparer for itemType, so nested types reuse
			// their own cached comparer.
			return Expression.Field(null, typeof(DefaultViewItemComparer<>).MakeGenericType(itemType).GetField("Instance"));
		}

		void InitAsView()
		{
			var itemType = typeof(T).GetSequenceElementType();
			var param0Ex = Expression.Parameter(typeof(T), "v");
			// Resolved by name, so renaming GetHashCodeOfView or ViewsEqual breaks this lookup at
			// runtime.
			var getHashCodeOfViewMethod = typeof(DefaultViewItemComparer<T>).GetMethod("GetHashCodeOfView", BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(itemType);
			_getHashCode = Lambda.Function<T, int>(Expression.Call(null, getHashCodeOfViewMethod, param0Ex), param0Ex).Compile();
			var viewsEqualMethod = typeof(DefaultViewItemComparer<T>).GetMethod("ViewsEqual", BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(itemType);
			var param0Ex2 = Expression.Parameter(typeof(T), "v2");
			_equals = Lambda.Function<T, T, bool>(Expression.Call(null, viewsEqualMethod, param0Ex, param0Ex2), param0Ex, param0Ex2).Compile();
		}

		void InitAsAggregation()
		{
			// An aggregation is compared by its Value alone, using the comparer of its element
			// type.
			var comparer = GetComparerFor(typeof(T).GetSequenceElementType()); // DefaultViewItemComparer<predicate.result type>.Instance
			var param0Ex = Expression.Parameter(typeof(T), "a");
			var param0bEx = Expression.Parameter(typeof(T), "a2");
			var value0Ex = Expression.Property(param0Ex, "Value");
			_equals = Lambda.Function<T, T, bool>(Expression.Call(comparer, "Equals", null, value0Ex, Expression.Property(param0bEx, "Value")), param0Ex, param0bEx).Compile();
			_getHashCode = Lambda.Function<T, int>(Expression.Call(comparer, "GetHashCode", null, value0Ex), param0Ex).Compile();
		}

		void InitAsAnonymous()
		{
			var properties = typeof(T).GetProperties();
			// A type with no properties has all instances equal, and they all hash to 0.
			if (properties.Length == 0)
			{
				_equals = (x, y) => true;
				_getHashCode = x => 0;
				return;
			}

			var param0 = Expression.Parameter(typeof(T), "x");
			var param1 = Expression.Parameter(typeof(T), "y");
			var access0 = MakePropertyAccesses(param0, properties);
			var access1 = MakePropertyAccesses(param1, properties);

			var comparers = access0.Select(f => GetComparerFor(f.Type)).ToArray();
			{
				Expression equalExpr = null;
				for (int i = 0; i < access0.Length; i++)
				{
					// The property comparisons are joined with AndAlso, so the first unequal
					// property ends the check.
					equalExpr = equalExpr.SafeAndAlso(Expression.Call(comparers[i], "Equals", null, access0[i], access1[i]));
				}
				_equals = Lambda.Function<T, T, bool>(equalExpr, param0, param1).Compile();
			}

			{
				Expression hashExpr = null;
				for (int i = 0; i < access0.Length; i++)
				{
					var propAccess = access0[i];
					Expression getHashCodeExpr = Expression.Call(GetComparerFor(propAccess.Type), "GetHashCode", null, propAccess);
					// Reference-typed properties that are null hash to 0 instead of being passed
					// to the comparer.
					if (!propAccess.Type.IsValueType)
					{
						getHashCodeExpr = Expression.Condition(Expression.NotEqual(propAccess, Expression.Constant(null, propAccess.Type)), getHashCodeExpr, Expression.Constant(0));
					}

					if (hashExpr == null) hashExpr = getHashCodeExpr;
					else hashExpr = Expression.MakeBinary(ExpressionType.ExclusiveOr, hashExpr, getHashCodeExpr);
				}

				_getHashCode = Lambda.Function<T, int>(hashExpr, param0).Compile();
			}
		}

		static Expression[] MakePropertyAccesses(Expression target, PropertyInfo[] props)
		{
			var result = new Expression[props.Length];
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = Expression.Property(target, props[i]);
			}
			return result;
		}

		#region Implementation of IEqualityComparer<T>

		/// <summary>
		///  Compare two values of a specific type for equality based on the instructions about how to generate the logic implementing that.
		/// </summary>
		/// <param name="x">The left item to compare.</param>
		/// <param name="y">The right item to compare.</param>
		/// <returns><c>True</c> iff the items are considered equal.</returns>
		public bool Equals(T x, T y)
		{
			// Two nulls are equal and null never equals a non-null value; _equals only ever sees
			// non-null arguments.
			if (x == null) return y == null;
			else return y != null && _equals(x, y);
		}

		/// <summary>
		/// Retrieves the hash-code of an item of the given type <typeparamref name="T"/>.
		/// </summary>
		/// <param name="obj">The non-null <typeparamref name="T"/> to get the hash of.</param>
		/// <returns>The hash value, unique for unique <typeparamref name="T"/> values.</returns>
		public int GetHashCode(T obj)
		{
			// Null is not handled here; callers pass non-null items.
			return _getHashCode(obj);
		}

		#endregion
	}
}
