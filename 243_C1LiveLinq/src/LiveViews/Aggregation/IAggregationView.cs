/*
 * Enumerates the aggregate operations an aggregation view can compute, and declares the view
 * interface that exposes the computed value in untyped and typed form.
 */
using System;
using System.Linq.Expressions;
using C1.LiveLinq.Indexing;
using C1.LiveLinq.LiveViews.Transformation;
using C1.LiveLinq.Optimization.PhysicalOperators;

namespace C1.LiveLinq.LiveViews.Aggregation
{
	/// <summary>
	/// The members take implicit ordinal values, so inserting a member in the middle shifts every
	/// later value.
	/// </summary>
	internal enum AggregationKind
	{
		AggregateNoSeed,
		AggregateSeed,
		Count, CountWithPredicate,
		/// <summary>
		/// Sum, Min, Max and Avg each have four members for each numeric type (int, decimal, long,
		/// double, float): plain, Nullable, TSource and TSourceNullable. Sum and Avg list them in
		/// that order, while Min and Max put TSource before Nullable.
		/// </summary>
		Sum_int, SumNullable_int, SumTSource_int, SumTSourceNullable_int,
		Sum_decimal, SumNullable_decimal, SumTSource_decimal, SumTSourceNullable_decimal,
		Sum_long, SumNullable_long, SumTSource_long, SumTSourceNullable_long,
		Sum_double, SumNullable_double, SumTSource_double, SumTSourceNullable_double,
		Sum_float, SumNullable_float, SumTSource_float, SumTSourceNullable_float,
		Min_int, MinTSource_int, MinNullable_int, MinTSourceNullable_int,
		Max_int, MaxTSource_int, MaxNullable_int, MaxTSourceNullable_int,
		Min_decimal, MinTSource_decimal, MinNullable_decimal, MinTSourceNullable_decimal,
		Max_decimal, MaxTSource_decimal, MaxNullable_decimal, MaxTSourceNullable_decimal,
		Min_long, MinTSource_long, MinNullable_long, MinTSourceNullable_long,
		Max_long, MaxTSource_long, MaxNullable_long, MaxTSourceNullable_long,
		Min_double, MinTSource_double, MinNullable_double, MinTSourceNullable_double,
		Max_double, MaxTSource_double, MaxNullable_double, MaxTSourceNullable_double,
		Min_float, MinTSource_float, MinNullable_float, MinTSourceNullable_float,
		Max_float, MaxTSource_float, MaxNullable_float, MaxTSourceNullable_float,
		/// <summary>
		/// Min and Max each also have two Comparable forms that sit outside the per-type groups.
		/// </summary>
		MinTSourceComparable, MinTSourceTResultComparable,
		MaxTSourceComparable, MaxTSourceTResultComparable,
		Avg_int, AvgNullable_int, AvgTSource_int, AvgTSourceNullable_int,
		Avg_decimal, AvgNullable_decimal, AvgTSource_decimal, AvgTSourceNullable_decimal,
		Avg_long, AvgNullable_long, AvgTSource_long, AvgTSourceNullable_long,
		Avg_double, AvgNullable_double, AvgTSource_double, AvgTSourceNullable_double,
		Avg_float, AvgNullable_float, AvgTSource_float, AvgTSourceNullable_float
	}

	internal interface IAggregationView
	{
		object Value { get; }
	}

	internal interface IAggregationView<TResult> : IAggregationView
	{
		Func<object, TResult> ExpectedValueFactory { get; set; }
		object ExpectedValueFactorySource { get; set; }

		/// <summary>
		/// Hides the object-typed Value with a TResult-typed one, so typed callers need no cast.
		/// </summary>
		new TResult Value { get; }
		/// <summary>
		/// Unlike Value, this takes a flag that controls whether exceptions are allowed.
		/// </summary>
		TResult GetValue(bool allowExceptions);
	}
}
