using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Linq.Expressions;
using C1.LiveLinq.LiveViews;
using C1.LiveLinq.LiveViews.Aggregation;
using C1.LiveLinq.LiveViews.Relation;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.LiveViews.Transformation;
using C1.LiveLinq.LiveViews.Grouping;
#if WPF
#else
using System.Windows.Forms;
#endif


namespace C1.LiveLinq
{
  /// <summary>
  /// Extensions to LINQ that provide binding to a live collection.
  /// </summary>
  public static class LiveViewExtensions
  {
    internal const ViewOrder DefaultViewOrder = ViewOrder.NotPreserved;
    internal static TResult Transform<TOuter, TInner, TResult>(this IBinaryTransformation<TOuter, TInner, TResult> transformation,
      ViewRow<TOuter> outRow, ViewRow<TInner> inRow)
    { return transformation.Transform(outRow.Item, inRow.Item); }

    internal static bool IsLinkedToArg<TOuter, TInner, TResult>(this IBinaryTransformation<TOuter, TInner, TResult> transformation, bool innerArg)
    { return innerArg ? transformation.PreservesRefToInnerArg : transformation.PreservesRefToOuterArg; }

    internal static bool UpdateRow<TOuter, TInner, TResult>(this IBinaryTransformation<TOuter, TInner, TResult> transformation,
      ViewRow<TResult> row, int ordinal, bool isModification, bool isInnerChange)
    { return isInnerChange ? transformation.UpdateRowAfterInnerEdit(row, ordinal, isModification) : transformation.UpdateRowAfterOuterEdit(row, ordinal, isModification); }

    internal static IBinaryTransformation<TInner, TOuter, TResult> Reverse<TOuter, TInner, TResult>(this IBinaryTransformation<TOuter, TInner, TResult> transformation)
    { return new ReversedBinaryTransformation<TInner, TOuter, TResult>(transformation); }

    internal static bool IsItemReplacement<T>(this SourceChangeEventArgs<ViewRow<T>> change, out T altItem)
    {
      altItem = default(T);
      if (change.ChangeType == SourceChangeType.Modify && change.Details is RowChange<T>)
      {
        RowChange<T> lbRowChange = (RowChange<T>)change.Details;

        if (lbRowChange.Type == RowChangeType.Replace)
        {
          altItem = lbRowChange.AlternativeItem;
          return true;
        }
      }
      return false;
    }

    internal static SourceChangeEventArgs<T> ToItemEventArgs<T>(this SourceChangeEventArgs<ViewRow<T>> change)
    { return new SourceChangeEventArgs<T>(change.Item == null ? default(T) : change.Item.Item, change.ChangeType, change.Ordinal); }

    internal static ViewRow<T> FindRow<T>(this IEnumerable<ViewRow<T>> rows, T item)
    {
      int afOrd;
      return rows.FindRow(item, out afOrd);
    }

    internal static ViewRow<T> FindRow<T>(this IEnumerable<ViewRow<T>> rows, T item, out int ordinal)
    {
      ordinal = 0;

      foreach (ViewRow<T> row in rows)
      {
        if (row.ItemIs(item))
          return row;
        ordinal += 1;
      }

      ordinal = -1;
      return null;
    }

    #region views

    /// <summary>
    /// Performs an aggregation where the source is the seed and the result selector is an
    /// identity function.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to aggregate over.</param>
    /// <param name="funcAdd">A function to perform during insert.</param>
    /// <param name="funcRemove">A function to perform during remove.</param>
    /// <param name="funcRemoveDefined">A lambda to determine if the remove lambda can be performed
    /// during insert.</param>
    /// <returns>An <see cref="AggregationView{TSource, TSource}"/>
    /// based on a computation involving the elements of the input view.</returns>
    public static AggregationView<TSource, TSource> LiveAggregate<TSource>(this View<TSource> source,
      Expression<Func<TSource, TSource, TSource>> funcAdd, Expression<Func<TSource, TSource, TSource>> funcRemove,
      Expression<Func<TSource, TSource, bool>> funcRemoveDefined)
    {
      return AggregationKey.FindInSourceOrCreate(source,
        new AggregationKey(AggregationKind.AggregateNoSeed, funcAdd, funcRemove, funcRemoveDefined),
        () => new AggregationViewSimple<TSource>(source.ToArg(),
          funcAdd.ToFunc(), funcRemove.ToFunc(), funcRemoveDefined.ToFunc()));
    }

    /// <summary>
    /// Performs an aggregation where the seed provides the <see cref="View{T}"/>.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <typeparam name="TAccumulate">The type of the accumulate value.</typeparam>
    /// <param name="source">A live view to aggregate over.</param>
    /// <param name="seed">The seed</param>
    /// <param name="funcAdd">A function to perform during insert.</param>
    /// <param name="funcRemove">A function to perform during remove.</param>
    /// <param name="funcRemoveDefined">A lambda to determine if the remove lambda can be performed
    /// during insert.</param>
    /// <returns>An <see cref="AggregationView{TSource,TAccumulate}"/> based on a computation involving the elements of the
    /// input view.</returns>
    public static AggregationView<TSource, TAccumulate> LiveAggregate<TSource, TAccumulate>(this View<TSource> source,
      TAccumulate seed, Expression<Func<TAccumulate, TSource, TAccumulate>> funcAdd,
      Expression<Func<TAccumulate, TSource, TAccumulate>> funcRemove,
      Expression<Func<TAccumulate, TSource, bool>> funcRemoveDefined)
    {
      return LiveAggregate(source, seed, funcAdd, funcRemove, funcRemoveDefined, a => a);
    }

    /// <summary>
    /// Performs an aggregation where the seed provides the <see cref="View{T}"/>
    /// and there is a result selector.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <typeparam name="TAccumulate">The type of the accumulate value.</typeparam>
    /// <typeparam name="TResult">The type of the resulting vaulue.</typeparam>
    /// <param name="source">A live view to aggregate over.</param>
    /// <param name="seed">The seed</param>
    /// <param name="funcAdd">A function to perform during insert.</param>
    /// <param name="funcRemove">A function to perform during remove.</param>
    /// <param name="funcRemoveDefined">A lambda to determine if the remove lambda can be performed
    /// during insert.</param>
    /// <param name="resultSelector">A function to transform the final accumulator value.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> with a result of type
    /// <typeparamref name="TResult"/>
    /// based on a computation involving the elements of the input view.</returns>
    public static AggregationView<TSource, TResult> LiveAggregate<TSource, TAccumulate, TResult>(this View<TSource> source,
      TAccumulate seed, Expression<Func<TAccumulate, TSource, TAccumulate>> funcAdd,
      Expression<Func<TAccumulate, TSource, TAccumulate>> funcRemove,
      Expression<Func<TAccumulate, TSource, bool>> funcRemoveDefined,
      Expression<Func<TAccumulate, TResult>> resultSelector)
    {
      return AggregationKey.FindInSourceOrCreate(source,
        new AggregationKey(AggregationKind.AggregateSeed, funcAdd, funcRemove, funcRemoveDefined, resultSelector),
        () => new AggregationViewWithSeed<TSource, TSource, TAccumulate, TResult>(source.ToArg(),
          seed, funcAdd.ToFunc(), funcRemove.ToFunc(), funcRemoveDefined.ToFunc(),
          IdentityFunction<TSource>.Function, resultSelector.ToFunc()));
    }

    /// <summary>
    /// Compute the average of the elements of the view.
    /// </summary>
    /// <param name="source">A live view to compute the average.</param>
    /// <returns>The double average of the view</returns>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result contains a value of type Double.</returns>
    public static AggregationView<int, double> LiveAverage(this View<int> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.Avg_int,
        () => new AverageViewImpl<int, int, double>(source.ToArg(), new Function<int, int, int>((a, x) => a + x),
          new Function<int, int, int>((a, x) => a - x), new Function<int, int, double>((a, x) => a / (double)x),
          IdentityFunction<int>.Function));
    }

    /// <summary>
    /// Compute the average of the elements of the view.
    /// </summary>
    /// <param name="source">A live view to compute the average.</param>
    /// <returns>The double average of the view</returns>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result contains a nullable average.</returns>
    public static AggregationView<int?, double?> LiveAverage(this View<int?> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.AvgNullable_int,
        () => new NullableAverageViewImpl<int?, int, double>(source.ToArg(),
          new Function<int?, int?, int?>((a, x) => a + x), new Function<int?, int?, int?>((a, x) => a - x),
          new Function<int?, int, double?>((a, x) => x == 0 ? null : a / (double?)((double)x)),
          IdentityFunction<int?>.Function));
    }

    /// <summary>
    /// Compute the average of the elements of the view based on a selector value.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to compute the average.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> of whose result contains a non-nullable average.</returns>
    public static AggregationView<TSource, double> LiveAverage<TSource>(this View<TSource> source,
      Expression<Func<TSource, int>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source, new AggregationKey(AggregationKind.AvgTSource_int, selector),
        () => new AverageViewImpl<TSource, int, double>(source.ToArg(), new Function<int, int, int>((a, x) => a + x),
          new Function<int, int, int>((a, x) => a - x),
          new Function<int, int, double>((a, x) => a / (double)x), selector.ToFunc()));
    }

    /// <summary>
    /// Compute the average of the elements of the view based on a selector value.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to compute the average.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result contains a nullable average.</returns>
    public static AggregationView<TSource, double?> LiveAverage<TSource>(this View<TSource> source,
      Expression<Func<TSource, int?>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source,
        new AggregationKey(AggregationKind.AvgTSourceNullable_int, selector),
        () => new NullableAverageViewImpl<TSource, int, double>(source.ToArg(),
          new Function<int?, int?, int?>((a, x) => a + x), new Function<int?, int?, int?>((a, x) => a - x),
          new Function<int?, int, double?>((a, x) => x == 0 ? null : a / (double?)((double)x)), selector.ToFunc()));
    }

    /// <summary>
    /// Compute the average of the elements of the view.
    /// </summary>
    /// <param name="source">A live view to compute the average.</param>
    /// <returns>The double average of the view</returns>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/>
    /// whose result contains a non-nullable average.</returns>
    public static AggregationView<long, double> LiveAverage(this View<long> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.Avg_long,
        () => new AverageViewImpl<long, long, double>(source.ToArg(), new Function<long, long, long>((a, x) => a + x),
          new Function<long, long, long>((a, x) => a - x),
          new Function<long, int, double>((a, x) => a / (double)x), IdentityFunction<long>.Function));
    }

    /// <summary>
    /// Compute the average of the elements of the view.
    /// </summary>
    /// <param name="source">A live view to compute the average.</param>
    /// <returns>The double average of the view</returns>
    /// <returns>>An <see cref="AggregationView{TSource, TResult}"/>
    /// whose result contains a nullable average.</returns>
    public static AggregationView<long?, double?> LiveAverage(this View<long?> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.AvgNullable_long,
        () => new NullableAverageViewImpl<long?, long, double>(source.ToArg(),
          new Function<long?, long?, long?>((a, x) => a + x), new Function<long?, long?, long?>((a, x) => a - x),
          new Function<long?, int, double?>((a, x) => x == 0 ? null : a / (double?)((double)x)),
          IdentityFunction<long?>.Function));
    }

    /// <summary>
    /// Compute the average of the elements of the view.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to compute the average.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>>An <see cref="AggregationView{TSource, TResult}"/>
    /// whose result contains a non-nullable average.</returns>
    public static AggregationView<TSource, double> LiveAverage<TSource>(this View<TSource> source,
      Expression<Func<TSource, long>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source, new AggregationKey(AggregationKind.AvgTSource_long, selector),
        () => new AverageViewImpl<TSource, long, double>(source.ToArg(), new Function<long, long, long>((a, x) => a + x),
          new Function<long, long, long>((a, x) => a - x),
          new Function<long, int, double>((a, x) => a / (double)x), selector.ToFunc()));
    }

    /// <summary>
    /// Compute the average of the elements of the view.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to compute the average.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>>An <see cref="AggregationView{TSource, TResult}"/>
    /// whose result contains a nullable average.</returns>
    public static AggregationView<TSource, double?> LiveAverage<TSource>(this View<TSource> source,
      Expression<Func<TSource, long?>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source,
        new AggregationKey(AggregationKind.AvgTSourceNullable_long, selector),
        () => new NullableAverageViewImpl<TSource, long, double>(source.ToArg(),
          new Function<long?, long?, long?>((a, x) => a + x), new Function<long?, long?, long?>((a, x) => a - x),
          new Function<long?, int, double?>((a, x) => x == 0 ? null : a / (double?)((double)x)), selector.ToFunc()));
    }

    /// <summary>
    /// Compute the average of the elements of the view.
    /// </summary>
    /// <param name="source">A live view to compute the average.</param>
    /// <returns>>An <see cref="AggregationView{TSource, TResult}"/>
    /// whose result contains a non-nullable average.</returns>
    public static AggregationView<decimal, decimal> LiveAverage(this View<decimal> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.Avg_decimal,
       () => new AverageViewImpl<decimal, decimal, decimal>(source.ToArg(), new Function<decimal, decimal, decimal>((a, x) => a + x),
         new Function<decimal, decimal, decimal>((a, x) => a - x)
       , new Function<decimal, int, decimal>((a, x) => a / x), IdentityFunction<decimal>.Function));
    }

    /// <summary>
    /// Compute the average of the elements of the view.
    /// </summary>
    /// <param name="source">A live view to compute the average.</param>
    /// <returns>>An <see cref="AggregationView{TSource, TResult}"/>
    /// whose result contains a nullable average.</returns>
    public static AggregationView<decimal?, decimal?> LiveAverage(this View<decimal?> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.AvgNullable_decimal,
        () => new NullableAverageViewImpl<decimal?, decimal, decimal>(source.ToArg(),
          new Function<decimal?, decimal?, decimal?>((a, x) => a + x), new Function<decimal?, decimal?, decimal?>((a, x) => a - x),
          new Function<decimal?, int, decimal?>((a, x) => x == 0 ? null : a / (decimal?)((decimal)x)),
          IdentityFunction<decimal?>.Function));
    }

    /// <summary>
    /// Compute the average of the elements of the view.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to compute the average.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>>An <see cref="AggregationView{TSource, TResult}"/> whose result contains a
    /// non-nullable average.</returns>
    public static AggregationView<TSource, decimal> LiveAverage<TSource>(this View<TSource> source,
      Expression<Func<TSource, decimal>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source,
        new AggregationKey(AggregationKind.AvgTSource_decimal, selector),
          () => new AverageViewImpl<TSource, decimal, decimal>(source.ToArg(), new Function<decimal, decimal, decimal>((a, x) => a + x),
            new Function<decimal, decimal, decimal>((a, x) => a - x),
            new Function<decimal, int, decimal>((a, x) => a / (decimal)x), selector.ToFunc()));
    }

    /// <summary>
    /// Compute the average of the elements of the view.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to compute the average.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result contains a nullable
    /// average.</returns>
    public static AggregationView<TSource, decimal?> LiveAverage<TSource>(this View<TSource> source,
      Expression<Func<TSource, decimal?>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source,
        new AggregationKey(AggregationKind.AvgTSourceNullable_decimal, selector),
        () => new NullableAverageViewImpl<TSource, decimal, decimal>(source.ToArg(),
          new Function<decimal?, decimal?, decimal?>((a, x) => a + x), new Function<decimal?, decimal?, decimal?>((a, x) => a - x),
          new Function<decimal?, int, decimal?>((a, x) => x == 0 ? null : a / (decimal?)((decimal)x)), selector.ToFunc()));
    }

    /// <summary>
    /// Compute the average of the elements of the view.
    /// </summary>
    /// <param name="source">A live view to compute the average.</param>
    /// <returns>The double average of the view</returns>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result contains a
    /// non-nullable average.</returns>
    public static AggregationView<double, double> LiveAverage(this View<double> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.Avg_double,
        () => new AverageViewImpl<double, double, double>(source.ToArg(), new Function<double, double, double>((a, x) => a + x),
          new Function<double, double, double>((a, x) => a - x),
          new Function<double, int, double>((a, x) => a / x), IdentityFunction<double>.Function));
    }

    /// <summary>
    /// Compute the average of the elements of the view.
    /// </summary>
    /// <param name="source">A live view to compute the average.</param>
    /// <returns>The double average of the view</returns>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result contains a nullable
    /// average.</returns>
    public static AggregationView<double?, double?> LiveAverage(this View<double?> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.AvgNullable_double,
        () => new NullableAverageViewImpl<double?, double, double>(source.ToArg(),
          new Function<double?, double?, double?>((a, x) => a + x), new Function<double?, double?, double?>((a, x) => a - x),
          new Function<double?, int, double?>((a, x) => x == 0 ? null : a / (double?)((double)x)),
          IdentityFunction<double?>.Function));
    }

    /// <summary>
    /// Compute the average of the elements of the view.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to compute the average.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result contains a non-nullable
    /// average.</returns>
    public static AggregationView<TSource, double> LiveAverage<TSource>(this View<TSource> source,
      Expression<Func<TSource, double>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source,
        new AggregationKey(AggregationKind.AvgTSource_double, selector),
        () => new AverageViewImpl<TSource, double, double>(source.ToArg(), new Function<double, double, double>((a, x) => a + x),
          new Function<double, double, double>((a, x) => a - x),
          new Function<double, int, double>((a, x) => a / (double)x), selector.ToFunc()));
    }

    /// <summary>
    /// Compute the average of the elements of the view.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to compute the average.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result contains a nullable
    /// average.</returns>
    public static AggregationView<TSource, double?> LiveAverage<TSource>(this View<TSource> source,
      Expression<Func<TSource, double?>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source,
        new AggregationKey(AggregationKind.AvgTSourceNullable_double, selector),
        () => new NullableAverageViewImpl<TSource, double, double>(source.ToArg(),
          new Function<double?, double?, double?>((a, x) => a + x), new Function<double?, double?, double?>((a, x) => a - x),
          new Function<double?, int, double?>((a, x) => x == 0 ? null : a / (double?)((double)x)), selector.ToFunc()));
    }

    /// <summary>
    /// Compute the average of the elements of the view.
    /// </summary>
    /// <param name="source">A live view to compute the average.</param>
    /// <returns>The double average of the view</returns>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result contains a
    /// non-nullable average.</returns>
    public static AggregationView<float, double> LiveAverage(this View<float> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.Avg_float,
        () => new AverageViewImpl<float, float, double>(source.ToArg(), new Function<float, float, float>((a, x) => a + x),
          new Function<float, float, float>((a, x) => a - x),
          new Function<float, int, double>((a, x) => a / (double)x), IdentityFunction<float>.Function));
    }

    /// <summary>
    /// Compute the average of the elements of the view.
    /// </summary>
    /// <param name="source">A live view to compute the average.</param>
    /// <returns>The double average of the view</returns>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result contains a nullable
    /// average.</returns>
    public static AggregationView<float?, double?> LiveAverage(this View<float?> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.AvgNullable_float,
        () => new NullableAverageViewImpl<float?, float, double>(source.ToArg(),
          new Function<float?, float?, float?>((a, x) => a + x), new Function<float?, float?, float?>((a, x) => a - x),
          new Function<float?, int, double?>((a, x) => x == 0 ? null : a / (double?)((double)x)),
          IdentityFunction<float?>.Function));
    }

    /// <summary>
    /// Compute the average of the elements of the view.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to compute the average.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result
    /// contains a non-nullable average.</returns>
    public static AggregationView<TSource, double> LiveAverage<TSource>(this View<TSource> source,
      Expression<Func<TSource, float>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source,
        new AggregationKey(AggregationKind.AvgTSource_float, selector),
        () => new AverageViewImpl<TSource, float, double>(source.ToArg(), new Function<float, float, float>((a, x) => a + x),
          new Function<float, float, float>((a, x) => a - x),
          new Function<float, int, double>((a, x) => a / (double)x), selector.ToFunc()));
    }

    /// <summary>
    /// Compute the average of the elements of the view.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to compute the average.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result
    /// contains a nullable average.</returns>
    public static AggregationView<TSource, double?> LiveAverage<TSource>(this View<TSource> source,
      Expression<Func<TSource, float?>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source,
        new AggregationKey(AggregationKind.AvgTSourceNullable_float, selector),
        () => new NullableAverageViewImpl<TSource, float, double>(source.ToArg(),
          new Function<float?, float?, float?>((a, x) => a + x), new Function<float?, float?, float?>((a, x) => a - x),
          new Function<float?, int, double?>((a, x) => x == 0 ? null : a / (double?)((double)x)), selector.ToFunc()));
    }

    /// <summary>
    /// Return a count of the number of elements int the view.
    /// </summary>
    /// <typeparam name="T">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to count.</param>
    /// <returns>An <see cref="AggregationView{T, TResult}"/> whose result is an int count.</returns>
    public static AggregationView<T, int> LiveCount<T>(this View<T> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.Count, () => new CountView<T>(source.ToArg()));
    }

    /// <summary>
    /// Return a count of the number of elements int the view based on a predicate.
    /// </summary>
    /// <typeparam name="T">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to count.</param>
    /// <param name="predicate">A function to test each element for a condition.</param>
    /// <returns>An <see cref="AggregationView{T, TResult}"/> whose result is an int count.</returns>
    public static AggregationView<T, int> LiveCount<T>(this View<T> source, Expression<Func<T, bool>> predicate)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.CountWithPredicate,
        () => new CountViewWithPredicate<T>(source.ToArg(), predicate.ToFunc()));
    }

    /// <summary>
    /// Returns the minimum value of a view of int values.
    /// </summary>
    /// <param name="source">A live view to determine the minimum value of.</param>
    /// <returns>An <see cref="AggregationView{T, TResult}"/> whose result is the min value of the view.</returns>
    public static AggregationView<int, int> LiveMin(this View<int> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.Min_int,
        () => new MinMaxViewImpl<int>(source.ToArg(), new Function<int, int, int>((a, x) => Math.Min(a, x))));
    }

    /// <summary>
    /// Returns the minimum value of a view of nullable int values.
    /// </summary>
    /// <param name="source">A live view to determine the minimum value of.</param>
    /// <returns>An <see cref="AggregationView{T, TResult}"/> whose result is the min value of the view.</returns>
    public static AggregationView<int?, int?> LiveMin(this View<int?> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.MinNullable_int,
        () => new NullableMinMaxViewImpl<int>(source.ToArg(), new Function<int, int, int>((a, x) => Math.Min(a, x))));
    }

    /// <summary>
    /// Returns the minimum value of a view of based on a selector.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to determine the minimum value of.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the min value of the view.</returns>
    public static AggregationView<TSource, int> LiveMin<TSource>(this View<TSource> source,
      Expression<Func<TSource, int>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.MinTSource_int,
        () => new MinMaxWithSelectorViewImpl<TSource, int>(source.ToArg(), new Function<int, int, int>((a, x) => Math.Min(a, x)),
          selector.ToFunc()));
    }

    /// <summary>
    /// Returns the minimum nullable value of a view of nullable int values based on a selector.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to determine the minimum value of.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the min value of the view.</returns>
    public static AggregationView<TSource, int?> LiveMin<TSource>(this View<TSource> source,
      Expression<Func<TSource, int?>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.MinTSourceNullable_int,
        () => new NullableMinMaxWithSelectorViewImpl<TSource, int>(source.ToArg(),
          new Function<int, int, int>((a, x) => Math.Min(a, x)), selector.ToFunc()));
    }

    /// <summary>
    /// Returns the maximum value of a view of int values.
    /// </summary>
    /// <param name="source">A live view to determine the maximum value of.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the max value of the view.</returns>
    public static AggregationView<int, int> LiveMax(this View<int> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.Max_int,
        () => new MinMaxViewImpl<int>(source.ToArg(), new Function<int, int, int>((a, x) => Math.Max(a, x))));
    }

    /// <summary>
    /// Returns the maximum value of a view of nullable int values.
    /// </summary>
    /// <param name="source">A live view to determine the maximum value of.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the max value of the view.</returns>
    public static AggregationView<int?, int?> LiveMax(this View<int?> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.MaxNullable_int,
        () => new NullableMinMaxViewImpl<int>(source.ToArg(), new Function<int, int, int>((a, x) => Math.Max(a, x))));
    }

    /// <summary>
    /// Returns the maximum value of a view of based on a selector.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to determine the maximum value of.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the max value of the view.</returns>
    public static AggregationView<TSource, int> LiveMax<TSource>(this View<TSource> source,
      Expression<Func<TSource, int>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.MaxTSource_int,
        () => new MinMaxWithSelectorViewImpl<TSource, int>(source.ToArg(), new Function<int, int, int>((a, x) => Math.Max(a, x)),
          selector.ToFunc()));
    }

    /// <summary>
    /// Returns the maximum nullable value of a view of nullable int values based on a selector.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to determine the maximum value of.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the max value of the view.</returns>
    public static AggregationView<TSource, int?> LiveMax<TSource>(this View<TSource> source,
      Expression<Func<TSource, int?>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.MaxTSourceNullable_int,
        () => new NullableMinMaxWithSelectorViewImpl<TSource, int>(source.ToArg(),
          new Function<int, int, int>((a, x) => Math.Max(a, x)), selector.ToFunc()));
    }

    /// <summary>
    /// Returns the minimum value of a view of decimal values.
    /// </summary>
    /// <param name="source">A live view to determine the minimum value of.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the min value of the view.</returns>
    public static AggregationView<decimal, decimal> LiveMin(this View<decimal> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.Min_decimal,
        () => new MinMaxViewImpl<decimal>(source.ToArg(), new Function<decimal, decimal, decimal>((a, x) => Math.Min(a, x))));
    }

    /// <summary>
    /// Returns the minimum value of a view of nullable decimal values.
    /// </summary>
    /// <param name="source">A live view to determine the minimum value of.</param>
    /// <returns>An <see cref="AggregationView{T, TResult}"/> whose result is the min value of the view.</returns>
    public static AggregationView<decimal?, decimal?> LiveMin(this View<decimal?> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.MinNullable_decimal,
        () => new NullableMinMaxViewImpl<decimal>(source.ToArg(), new Function<decimal, decimal, decimal>((a, x) => Math.Min(a, x))));
    }

    /// <summary>
    /// Returns the minimum value of a view of based on a selector.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to determine the minimum value of.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the min value of the view.</returns>
    public static AggregationView<TSource, decimal> LiveMin<TSource>(this View<TSource> source,
      Expression<Func<TSource, decimal>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.MinTSource_decimal,
        () => new MinMaxWithSelectorViewImpl<TSource, decimal>(source.ToArg(), new Function<decimal, decimal, decimal>((a, x) => Math.Min(a, x)),
          selector.ToFunc()));
    }

    /// <summary>
    /// Returns the minimum nullable value of a view of nullable decimal values based on a selector.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to determine the minimum value of.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the min value of the view.</returns>
    public static AggregationView<TSource, decimal?> LiveMin<TSource>(this View<TSource> source,
      Expression<Func<TSource, decimal?>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.MinTSourceNullable_decimal,
        () => new NullableMinMaxWithSelectorViewImpl<TSource, decimal>(source.ToArg(),
          new Function<decimal, decimal, decimal>((a, x) => Math.Min(a, x)), selector.ToFunc()));
    }

    /// <summary>
    /// Returns the maximum value of a view of decimal values.
    /// </summary>
    /// <param name="source">A live view to determine the maximum value of.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the max value of the view.</returns>
    public static AggregationView<decimal, decimal> LiveMax(this View<decimal> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.Max_decimal,
        () => new MinMaxViewImpl<decimal>(source.ToArg(), new Function<decimal, decimal, decimal>((a, x) => Math.Max(a, x))));
    }

    /// <summary>
    /// Returns the maximum value of a view of nullable decimal values.
    /// </summary>
    /// <param name="source">A live view to determine the maximum value of.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the max value of the view.</returns>
    public static AggregationView<decimal?, decimal?> LiveMax(this View<decimal?> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.MaxNullable_decimal,
        () => new NullableMinMaxViewImpl<decimal>(source.ToArg(), new Function<decimal, decimal, decimal>((a, x) => Math.Max(a, x))));
    }

    /// <summary>
    /// Returns the maximum value of a view of based on a selector.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to determine the maximum value of.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the max value of the view.</returns>
    public static AggregationView<TSource, decimal> LiveMax<TSource>(this View<TSource> source,
      Expression<Func<TSource, decimal>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.MaxTSource_decimal,
        () => new MinMaxWithSelectorViewImpl<TSource, decimal>(source.ToArg(), new Function<decimal, decimal, decimal>((a, x) => Math.Max(a, x)),
          selector.ToFunc()));
    }

    /// <summary>
    /// Returns the maximum nullable value of a view of nullable decimal values based on a selector.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to determine the maximum value of.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the max value of the view.</returns>
    public static AggregationView<TSource, decimal?> LiveMax<TSource>(this View<TSource> source,
      Expression<Func<TSource, decimal?>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.MaxTSourceNullable_decimal,
        () => new NullableMinMaxWithSelectorViewImpl<TSource, decimal>(source.ToArg(),
          new Function<decimal, decimal, decimal>((a, x) => Math.Max(a, x)), selector.ToFunc()));
    }

    /// <summary>
    /// Returns the minimum value of a view of long values.
    /// </summary>
    /// <param name="source">A live view to determine the minimum value of.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the min value of the view.</returns>
    public static AggregationView<long, long> LiveMin(this View<long> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.Min_long,
        () => new MinMaxViewImpl<long>(source.ToArg(), new Function<long, long, long>((a, x) => Math.Min(a, x))));
    }

    /// <summary>
    /// Returns the minimum value of a view of nullable long values.
    /// </summary>
    /// <param name="source">A live view to determine the minimum value of.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the min value of the view.</returns>
    public static AggregationView<long?, long?> LiveMin(this View<long?> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.MinNullable_long,
        () => new NullableMinMaxViewImpl<long>(source.ToArg(), new Function<long, long, long>((a, x) => Math.Min(a, x))));
    }

    /// <summary>
    /// Returns the minimum value of a view of based on a selector.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to determine the minimum value of.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the min value of the view.</returns>
    public static AggregationView<TSource, long> LiveMin<TSource>(this View<TSource> source,
      Expression<Func<TSource, long>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.MinTSource_long,
        () => new MinMaxWithSelectorViewImpl<TSource, long>(source.ToArg(), new Function<long, long, long>((a, x) => Math.Min(a, x)),
          selector.ToFunc()));
    }

    /// <summary>
    /// Returns the minimum nullable value of a view of nullable long values based on a selector.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to determine the minimum value of.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the min value of the view.</returns>
    public static AggregationView<TSource, long?> LiveMin<TSource>(this View<TSource> source,
      Expression<Func<TSource, long?>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.MinTSourceNullable_long,
        () => new NullableMinMaxWithSelectorViewImpl<TSource, long>(source.ToArg(),
          new Function<long, long, long>((a, x) => Math.Min(a, x)), selector.ToFunc()));
    }

    /// <summary>
    /// Returns the maximum value of a view of long values.
    /// </summary>
    /// <param name="source">A live view to determine the maximum value of.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the max value of the view.</returns>
    public static AggregationView<long, long> LiveMax(this View<long> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.Max_long,
        () => new MinMaxViewImpl<long>(source.ToArg(), new Function<long, long, long>((a, x) => Math.Max(a, x))));
    }

    /// <summary>
    /// Returns the maximum value of a view of nullable long values.
    /// </summary>
    /// <param name="source">A live view to determine the maximum value of.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the max value of the view.</returns>
    public static AggregationView<long?, long?> LiveMax(this View<long?> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.MaxNullable_long,
        () => new NullableMinMaxViewImpl<long>(source.ToArg(), new Function<long, long, long>((a, x) => Math.Max(a, x))));
    }

    /// <summary>
    /// Returns the maximum value of a view of based on a selector.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to determine the maximum value of.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the max value of the view.</returns>
    public static AggregationView<TSource, long> LiveMax<TSource>(this View<TSource> source,
      Expression<Func<TSource, long>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.MaxTSource_long,
        () => new MinMaxWithSelectorViewImpl<TSource, long>(source.ToArg(), new Function<long, long, long>((a, x) => Math.Max(a, x)),
          selector.ToFunc()));
    }

    /// <summary>
    /// Returns the maximum nullable value of a view of nullable long values based on a selector.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to determine the maximum value of.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the max value of the view.</returns>
    public static AggregationView<TSource, long?> LiveMax<TSource>(this View<TSource> source,
      Expression<Func<TSource, long?>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.MaxTSourceNullable_long,
        () => new NullableMinMaxWithSelectorViewImpl<TSource, long>(source.ToArg(),
          new Function<long, long, long>((a, x) => Math.Max(a, x)), selector.ToFunc()));
    }

    /// <summary>
    /// Returns the minimum value of a view of double values.
    /// </summary>
    /// <param name="source">A live view to determine the minimum value of.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the min value of the view.</returns>
    public static AggregationView<double, double> LiveMin(this View<double> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.Min_double,
        () => new MinMaxViewImpl<double>(source.ToArg(), new Function<double, double, double>((a, x) => Math.Min(a, x))));
    }

    /// <summary>
    /// Returns the minimum value of a view of nullable double values.
    /// </summary>
    /// <param name="source">A live view to determine the minimum value of.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the min value of the view.</returns>
    public static AggregationView<double?, double?> LiveMin(this View<double?> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.MinNullable_double,
        () => new NullableMinMaxViewImpl<double>(source.ToArg(), new Function<double, double, double>((a, x) => Math.Min(a, x))));
    }

    /// <summary>
    /// Returns the minimum value of a view of based on a selector.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to determine the minimum value of.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the min value of the view.</returns>
    public static AggregationView<TSource, double> LiveMin<TSource>(this View<TSource> source,
      Expression<Func<TSource, double>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.MinTSource_double,
        () => new MinMaxWithSelectorViewImpl<TSource, double>(source.ToArg(), new Function<double, double, double>((a, x) => Math.Min(a, x)),
          selector.ToFunc()));
    }

    /// <summary>
    /// Returns the minimum nullable value of a view of nullable double values based on a selector.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to determine the minimum value of.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the min value of the view.</returns>
    public static AggregationView<TSource, double?> LiveMin<TSource>(this View<TSource> source,
      Expression<Func<TSource, double?>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.MinTSourceNullable_double,
        () => new NullableMinMaxWithSelectorViewImpl<TSource, double>(source.ToArg(),
          new Function<double, double, double>((a, x) => Math.Min(a, x)), selector.ToFunc()));
    }

    /// <summary>
    /// Returns the maximum value of a view of double values.
    /// </summary>
    /// <param name="source">A live view to determine the maximum value of.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the max value of the view.</returns>
    public static AggregationView<double, double> LiveMax(this View<double> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.Max_double,
        () => new MinMaxViewImpl<double>(source.ToArg(), new Function<double, double, double>((a, x) => Math.Max(a, x))));
    }

    /// <summary>
    /// Returns the maximum value of a view of nullable double values.
    /// </summary>
    /// <param name="source">A live view to determine the maximum value of.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the max value of the view.</returns>
    public static AggregationView<double?, double?> LiveMax(this View<double?> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.MaxNullable_double,
        () => new NullableMinMaxViewImpl<double>(source.ToArg(), new Function<double, double, double>((a, x) => Math.Max(a, x))));
    }

    /// <summary>
    /// Returns the maximum value of a view of based on a selector.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to determine the maximum value of.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the max value of the view.</returns>
    public static AggregationView<TSource, double> LiveMax<TSource>(this View<TSource> source,
      Expression<Func<TSource, double>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.MaxTSource_double,
        () => new MinMaxWithSelectorViewImpl<TSource, double>(source.ToArg(), new Function<double, double, double>((a, x) => Math.Max(a, x)),
          selector.ToFunc()));
    }

    /// <summary>
    /// Returns the maximum nullable value of a view of nullable double values based on a selector.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to determine the maximum value of.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the max value of the view.</returns>
    public static AggregationView<TSource, double?> LiveMax<TSource>(this View<TSource> source,
      Expression<Func<TSource, double?>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.MaxTSourceNullable_double,
        () => new NullableMinMaxWithSelectorViewImpl<TSource, double>(source.ToArg(),
          new Function<double, double, double>((a, x) => Math.Max(a, x)), selector.ToFunc()));
    }

    /// <summary>
    /// Returns the minimum value of a view of float values.
    /// </summary>
    /// <param name="source">A live view to determine the minimum value of.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the min value of the view.</returns>
    public static AggregationView<float, float> LiveMin(this View<float> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.Min_float,
        () => new MinMaxViewImpl<float>(source.ToArg(), new Function<float, float, float>((a, x) => Math.Min(a, x))));
    }

    /// <summary>
    /// Returns the minimum value of a view of nullable float values.
    /// </summary>
    /// <param name="source">A live view to determine the minimum value of.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the min value of the view.</returns>
    public static AggregationView<float?, float?> LiveMin(this View<float?> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.MinNullable_float,
        () => new NullableMinMaxViewImpl<float>(source.ToArg(), new Function<float, float, float>((a, x) => Math.Min(a, x))));
    }

    /// <summary>
    /// Returns the minimum value of a view of based on a selector.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to determine the minimum value of.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the min value of the view.</returns>
    public static AggregationView<TSource, float> LiveMin<TSource>(this View<TSource> source,
      Expression<Func<TSource, float>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.MinTSource_float,
        () => new MinMaxWithSelectorViewImpl<TSource, float>(source.ToArg(), new Function<float, float, float>((a, x) => Math.Min(a, x)),
          selector.ToFunc()));
    }

    /// <summary>
    /// Returns the minimum nullable value of a view of nullable float values based on a selector.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to determine the minimum value of.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the min value of the view.</returns>
    public static AggregationView<TSource, float?> LiveMin<TSource>(this View<TSource> source,
      Expression<Func<TSource, float?>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.MinTSourceNullable_float,
        () => new NullableMinMaxWithSelectorViewImpl<TSource, float>(source.ToArg(),
          new Function<float, float, float>((a, x) => Math.Min(a, x)), selector.ToFunc()));
    }

    /// <summary>
    /// Returns the maximum value of a view of float values.
    /// </summary>
    /// <param name="source">A live view to determine the maximum value of.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the max value of the view.</returns>
    public static AggregationView<float, float> LiveMax(this View<float> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.Max_float,
        () => new MinMaxViewImpl<float>(source.ToArg(), new Function<float, float, float>((a, x) => Math.Max(a, x))));
    }

    /// <summary>
    /// Returns the maximum value of a view of nullable float values.
    /// </summary>
    /// <param name="source">A live view to determine the maximum value of.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the max value of the view.</returns>
    public static AggregationView<float?, float?> LiveMax(this View<float?> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.MaxNullable_float,
        () => new NullableMinMaxViewImpl<float>(source.ToArg(), new Function<float, float, float>((a, x) => Math.Max(a, x))));
    }

    /// <summary>
    /// Returns the maximum value of a view of based on a selector.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to determine the maximum value of.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the max value of the view.</returns>
    public static AggregationView<TSource, float> LiveMax<TSource>(this View<TSource> source,
      Expression<Func<TSource, float>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.MaxTSource_float,
        () => new MinMaxWithSelectorViewImpl<TSource, float>(source.ToArg(), new Function<float, float, float>((a, x) => Math.Max(a, x)),
          selector.ToFunc()));
    }

    /// <summary>
    /// Returns the maximum nullable value of a view of nullable float values based on a selector.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to determine the maximum value of.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the max value of the view.</returns>
    public static AggregationView<TSource, float?> LiveMax<TSource>(this View<TSource> source,
      Expression<Func<TSource, float?>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.MaxTSourceNullable_float,
        () => new NullableMinMaxWithSelectorViewImpl<TSource, float>(source.ToArg(),
          new Function<float, float, float>((a, x) => Math.Max(a, x)), selector.ToFunc()));
    }

    /// <summary>
    /// Returns the minimum value of a view of based on a selector.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to determine the minimum value of.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the min value of the view.</returns>
    public static AggregationView<TSource, TResult> LiveMin<TSource, TResult>(this View<TSource> source,
      Expression<Func<TSource, TResult>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.MinTSourceTResultComparable,
        () => new ComparableMinMaxWithSelectorViewImpl<TSource, TResult>(source.ToArg(), selector.ToFunc(), true));
    }

    /// <summary>
    /// Returns the minimum value of a view of based on a selector.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to determine the minimum value of.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the min value of the view.</returns>
    public static AggregationView<TSource, TSource> LiveMin<TSource>(this View<TSource> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.MinTSourceComparable,
        () => new ComparableMinMaxWithSelectorViewImpl<TSource, TSource>(source.ToArg(),
          IdentityFunction<TSource>.Function, true));
    }

    /// <summary>
    /// Returns the maximum value of a view of based on a selector.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to determine the maximum value of.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the max value of the view.</returns>
    public static AggregationView<TSource, TResult> LiveMax<TSource, TResult>(this View<TSource> source,
      Expression<Func<TSource, TResult>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.MaxTSourceTResultComparable,
        () => new ComparableMinMaxWithSelectorViewImpl<TSource, TResult>(source.ToArg(), selector.ToFunc(), false));
    }

    /// <summary>
    /// Returns the maximum value of a view of based on a selector.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to determine the maximum value of.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the max value of the view.</returns>
    public static AggregationView<TSource, TSource> LiveMax<TSource>(this View<TSource> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.MaxTSourceComparable,
        () => new ComparableMinMaxWithSelectorViewImpl<TSource, TSource>(source.ToArg(),
          IdentityFunction<TSource>.Function, false));
    }

    /// <summary>
    /// Compute the sum of a view of values.
    /// </summary>
    /// <param name="source">A live view to compute the sum of.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the sum.</returns>
    public static AggregationView<int, int> LiveSum(this View<int> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.Sum_int,
        () => new SumViewImpl<int>(source.ToArg(), new Function<int, int, int>((a, x) => a + x),
          new Function<int, int, int>((a, x) => a - x)));
    }

    /// <summary>
    /// Compute the sum of a view of nullable values.
    /// </summary>
    /// <param name="source">A live view to compute the sum of.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the sum.</returns>
    public static AggregationView<int?, int?> LiveSum(this View<int?> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.SumNullable_int,
        () => new NullableSumViewImpl<int>(source.ToArg(), new Function<int?, int?, int?>((a, x) => a + x),
          new Function<int?, int?, int?>((a, x) => a - x)));
    }

    /// <summary>
    /// Compute the sum of a view of values based on a selector.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to compute the sum of.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the sum.</returns>
    public static AggregationView<TSource, int> LiveSum<TSource>(this View<TSource> source,
      Expression<Func<TSource, int>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.SumTSource_int,
        () => new SumWithSelectorViewImpl<TSource, int>(source.ToArg(), new Function<int, int, int>((a, x) => a + x),
          new Function<int, int, int>((a, x) => a - x), selector.ToFunc()));
    }

    /// <summary>
    /// Compute the sum of a view of nullable values based on a selector.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to compute the sum of.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the sum.</returns>
    public static AggregationView<TSource, int?> LiveSum<TSource>(this View<TSource> source,
      Expression<Func<TSource, int?>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.SumTSourceNullable_int,
        () => new NullableSumWithSelectorViewImpl<TSource, int>(source.ToArg(), new Function<int?, int?, int?>((a, x) => a + x),
          new Function<int?, int?, int?>((a, x) => a - x), selector.ToFunc()));
    }

    /// <summary>
    /// Compute the sum of a view of values.
    /// </summary>
    /// <param name="source">A live view to compute the sum of.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the sum.</returns>
    public static AggregationView<decimal, decimal> LiveSum(this View<decimal> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.Sum_decimal,
        () => new SumViewImpl<decimal>(source.ToArg(), new Function<decimal, decimal, decimal>((a, x) => a + x),
          new Function<decimal, decimal, decimal>((a, x) => a - x)));
    }

    /// <summary>
    /// Compute the sum of a view of nullable values.
    /// </summary>
    /// <param name="source">A live view to compute the sum of.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the sum.</returns>
    public static AggregationView<decimal?, decimal?> LiveSum(this View<decimal?> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.SumNullable_decimal,
        () => new NullableSumViewImpl<decimal>(source.ToArg(), new Function<decimal?, decimal?, decimal?>((a, x) => a + x),
          new Function<decimal?, decimal?, decimal?>((a, x) => a - x)));
    }

    /// <summary>
    /// Compute the sum of a view of values based on a selector.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to compute the sum of.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the sum.</returns>
    public static AggregationView<TSource, decimal> LiveSum<TSource>(this View<TSource> source,
      Expression<Func<TSource, decimal>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.SumTSource_decimal,
        () => new SumWithSelectorViewImpl<TSource, decimal>(source.ToArg(),
          new Function<decimal, decimal, decimal>((a, x) => a + x), new Function<decimal, decimal, decimal>((a, x) => a - x),
          selector.ToFunc()));
    }

    /// <summary>
    /// Compute the sum of a view of nullable values based on a selector.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to compute the sum of.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the sum.</returns>
    public static AggregationView<TSource, decimal?> LiveSum<TSource>(this View<TSource> source,
      Expression<Func<TSource, decimal?>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.SumTSourceNullable_decimal,
        () => new NullableSumWithSelectorViewImpl<TSource, decimal>(source.ToArg(),
          new Function<decimal?, decimal?, decimal?>((a, x) => a + x), new Function<decimal?, decimal?, decimal?>((a, x) => a - x),
          selector.ToFunc()));
    }

    /// <summary>
    /// Compute the sum of a view of values.
    /// </summary>
    /// <param name="source">A live view to compute the sum of.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the sum.</returns>
    public static AggregationView<long, long> LiveSum(this View<long> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.Sum_long,
        () => new SumViewImpl<long>(source.ToArg(), new Function<long, long, long>((a, x) => a + x),
          new Function<long, long, long>((a, x) => a - x)));
    }

    /// <summary>
    /// Compute the sum of a view of nullable values.
    /// </summary>
    /// <param name="source">A live view to compute the sum of.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the sum.</returns>
    public static AggregationView<long?, long?> LiveSum(this View<long?> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.SumNullable_long,
        () => new NullableSumViewImpl<long>(source.ToArg(), new Function<long?, long?, long?>((a, x) => a + x),
          new Function<long?, long?, long?>((a, x) => a - x)));
    }

    /// <summary>
    /// Compute the sum of a view of values based on a selector.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to compute the sum of.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the sum.</returns>
    public static AggregationView<TSource, long> LiveSum<TSource>(this View<TSource> source,
      Expression<Func<TSource, long>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.SumTSource_long,
        () => new SumWithSelectorViewImpl<TSource, long>(source.ToArg(), new Function<long, long, long>((a, x) => a + x),
          new Function<long, long, long>((a, x) => a - x), selector.ToFunc()));
    }

    /// <summary>
    /// Compute the sum of a view of nullable values based on a selector.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to compute the sum of.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the sum.</returns>
    public static AggregationView<TSource, long?> LiveSum<TSource>(this View<TSource> source,
      Expression<Func<TSource, long?>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.SumTSourceNullable_long,
        () => new NullableSumWithSelectorViewImpl<TSource, long>(source.ToArg(), new Function<long?, long?, long?>((a, x) => a + x),
          new Function<long?, long?, long?>((a, x) => a - x), selector.ToFunc()));
    }

    /// <summary>
    /// Compute the sum of a view of values.
    /// </summary>
    /// <param name="source">A live view to compute the sum of.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the sum.</returns>
    public static AggregationView<double, double> LiveSum(this View<double> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.Sum_double,
        () => new SumViewImpl<double>(source.ToArg(), new Function<double, double, double>((a, x) => a + x),
          new Function<double, double, double>((a, x) => a - x)));
    }

    /// <summary>
    /// Compute the sum of a view of nullable values.
    /// </summary>
    /// <param name="source">A live view to compute the sum of.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the sum.</returns>
    public static AggregationView<double?, double?> LiveSum(this View<double?> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.SumNullable_double,
        () => new NullableSumViewImpl<double>(source.ToArg(), new Function<double?, double?, double?>((a, x) => a + x),
          new Function<double?, double?, double?>((a, x) => a - x)));
    }

    /// <summary>
    /// Compute the sum of a view of values based on a selector.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to compute the sum of.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the sum.</returns>
    public static AggregationView<TSource, double> LiveSum<TSource>(this View<TSource> source,
      Expression<Func<TSource, double>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.SumTSource_double,
        () => new SumWithSelectorViewImpl<TSource, double>(source.ToArg(), new Function<double, double, double>((a, x) => a + x),
          new Function<double, double, double>((a, x) => a - x), selector.ToFunc()));
    }

    /// <summary>
    /// Compute the sum of a view of nullable values based on a selector.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to compute the sum of.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the sum.</returns>
    public static AggregationView<TSource, double?> LiveSum<TSource>(this View<TSource> source,
      Expression<Func<TSource, double?>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.SumTSourceNullable_double,
        () => new NullableSumWithSelectorViewImpl<TSource, double>(source.ToArg(),
          new Function<double?, double?, double?>((a, x) => a + x), new Function<double?, double?, double?>((a, x) => a - x),
          selector.ToFunc()));
    }

    /// <summary>
    /// Compute the sum of a view of values.
    /// </summary>
    /// <param name="source">A live view to compute the sum of.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the sum.</returns>
    public static AggregationView<float, float> LiveSum(this View<float> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.Sum_float,
        () => new SumViewImpl<float>(source.ToArg(), new Function<float, float, float>((a, x) => a + x),
          new Function<float, float, float>((a, x) => a - x)));
    }

    /// <summary>
    /// Compute the sum of a view of nullable values.
    /// </summary>
    /// <param name="source">A live view to compute the sum of.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the sum.</returns>
    public static AggregationView<float?, float?> LiveSum(this View<float?> source)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.SumNullable_float,
        () => new NullableSumViewImpl<float>(source.ToArg(), new Function<float?, float?, float?>((a, x) => a + x),
          new Function<float?, float?, float?>((a, x) => a - x)));
    }

    /// <summary>
    /// Compute the sum of a view of values based on a selector.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to compute the sum of.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the sum.</returns>
    public static AggregationView<TSource, float> LiveSum<TSource>(this View<TSource> source,
      Expression<Func<TSource, float>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.SumTSource_float,
        () => new SumWithSelectorViewImpl<TSource, float>(source.ToArg(), new Function<float, float, float>((a, x) => a + x),
          new Function<float, float, float>((a, x) => a - x), selector.ToFunc()));
    }

    /// <summary>
    /// Compute the sum of a view of nullable values based on a selector.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of the input view.</typeparam>
    /// <param name="source">A live view to compute the sum of.</param>
    /// <param name="selector">A transform function for each element.</param>
    /// <returns>An <see cref="AggregationView{TSource, TResult}"/> whose result is the sum.</returns>
    public static AggregationView<TSource, float?> LiveSum<TSource>(this View<TSource> source,
      Expression<Func<TSource, float?>> selector)
    {
      return AggregationKey.FindInSourceOrCreate(source, AggregationKind.SumTSourceNullable_float,
        () => new NullableSumWithSelectorViewImpl<TSource, float>(source.ToArg(),
          new Function<float?, float?, float?>((a, x) => a + x), new Function<float?, float?, float?>((a, x) => a - x),
          selector.ToFunc()));
    }
    #endregion

    internal static ViewImpl<T> AsSetView<T>(this IObservableSource<T> source)
    {
      View<T> view = source as View<T>;

      if (view != null)
        return view.RootOp;
      ViewImpl<T> model = source as ViewImpl<T>;

      return model != null ? model : new BaseDataSetView<T>(source, false);
    }

    #region AsLive

    /// <summary>
    /// Returns the <see cref="IObservableSource{T}"/> as a <see cref="View{T}"/>,
    /// with the <see cref="ViewOrder"/> not preseverd.
    /// </summary>
    /// <remarks>
    /// If the <see cref="IObservableSource{T}"/> is already a <see cref="View{T}"/>, it is
    /// returned directly.
    /// </remarks>
    /// <typeparam name="T">The type of the elements of the input view.</typeparam>
    /// <param name="source">The source view to convert to a <see cref="View{T}"/>.</param>
    /// <returns>The <see cref="View{T}"/> created from <paramref name="source"/>.</returns>
    public static View<T> AsLive<T>(this IObservableSource<T> source)
    { return source.AsLive(ViewOrder.NotPreserved); }

    /// <summary>
    /// Returns the <see cref="IObservableSource{T}"/> as a <see cref="View{T}"/> with a
    /// given <see cref="ViewOrder"/>.
    /// </summary>
    /// <remarks>
    /// If the <see cref="IObservableSource{T}"/> is already a <see cref="View{T}"/>, it is
    /// returned directly.
    /// </remarks>
    /// <typeparam name="T">The type of the elements of the input view.</typeparam>
    /// <param name="source">The source view to convert to a <see cref="View{T}"/>.</param>
    /// <param name="order">A ViewOrder description of the order used for the view.</param>
    /// <returns>The <see cref="View{T}"/> created from <paramref name="source"/>.</returns>
    public static View<T> AsLive<T>(this IObservableSource<T> source, ViewOrder order)
    {
      Argument.NotNull(source, "source");
      View<T> lbView = source as View<T>;
      if (lbView != null)
        return lbView;
      else if (order == ViewOrder.NotPreserved)
        return new BaseDataSetView<T>(source, false).Wrapper;
      else
        return new BaseDataListView<T>(source, order, false).Wrapper;
    }

    /// <summary>
    /// Returns an <see cref="IBindingList"/> as a <see cref="View{T}"/> with a
    /// with a <see cref="ViewOrder.NotPreserved"/> order.
    /// </summary>
    /// <typeparam name="T">The type of the elements of the input view.</typeparam>
    /// <param name="source">The source view to convert to a <see cref="View{T}"/>.</param>
    /// <returns>The <see cref="View{T}"/> created from <paramref name="source"/>.</returns>
    public static View<T> AsLive<T>(this IBindingList source)
    { return source.AsLive<T>(ViewOrder.NotPreserved); }

    /// <summary>
    /// Returns an <see cref="IBindingList"/> as a <see cref="View{T}"/> with a
    /// a given <see cref="ViewOrder"/>.
    /// </summary>
    /// <typeparam name="T">The type of the elements of the input view.</typeparam>
    /// <param name="source">The source view to convert to a <see cref="View{T}"/>.</param>
    /// <param name="order">A ViewOrder description of the order used for the view.</param>
    /// <returns>The <see cref="View{T}"/> created from <paramref name="source"/>.</returns>
    public static View<T> AsLive<T>(this IBindingList source, ViewOrder order)
    { return ((IObservableSource<T>)source.ToIndexed<T>()).AsLive(order); }

    /// <summary>
    /// Returns an <see cref="IBindingList"/> as a <see cref="View{T}"/> with a
    /// with a <see cref="ViewOrder.NotPreserved"/> order.
    /// </summary>
    /// <typeparam name="T">The type of the elements of the input view.</typeparam>
    /// <param name="source">The source view to convert to a <see cref="View{T}"/>.</param>
    /// <returns>The <see cref="View{T}"/> created from <paramref name="source"/>.</returns>
    public static View<T> AsLive<T>(this BindingList<T> source)
    { return source.AsLive(ViewOrder.NotPreserved); }

    /// <summary>
    /// Returns an <see cref="IBindingList"/> as a <see cref="View{T}"/> with a
    /// a given <see cref="ViewOrder"/>.
    /// </summary>
    /// <typeparam name="T">The type of the elements of the input view.</typeparam>
    /// <param name="source">The source view to convert to a <see cref="View{T}"/>.</param>
    /// <param name="order">A ViewOrder description of the order used for the view.</param>
    /// <returns>The <see cref="View{T}"/> created from <paramref name="source"/>.</returns>
    public static View<T> AsLive<T>(this BindingList<T> source, ViewOrder order)
    { return ((IBindingList)source).AsLive<T>(order); }

    public static View<T> AsUpdatable<T>(this View<T> view)
    {
      Argument.NotNull(view, "view");
      if (view.IsUpdateTarget)
        return view;
      else if (view.RootOp is IGroupImpl)
        throw new InvalidOperationException(EMLiveViews.Group_CantBeUpdateTarget);
      else
        return view.RootOp.Clone(true).Wrapper;
    }

    public static View<T> AsNonUpdatable<T>(this View<T> view)
    {
      Argument.NotNull(view, "view");
      if (view.IsUpdateTarget)
        view = view.RootOp.Clone(false).Wrapper;

      return view;
    }
    #endregion AsLive

    #region misc extensions

    internal static bool DoesFuncPreserveRefToArg<TSource, TResult>(this Function<TSource, TResult> func,
      IViewResultInfo sourceInfo)
    { return new UnaryTransformation<TSource, TResult>(func, sourceInfo, false).IsResultPreservesArgRef; }
    #endregion
  }
}
