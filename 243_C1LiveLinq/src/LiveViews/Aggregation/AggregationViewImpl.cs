/*
 * Base for live views that reduce a source view to one aggregated value of type TResult.
 * Subclasses supply GetValue and a Clone over a new source. Value and the non-generic
 * IAggregationView.Value both read through GetValue with exceptions allowed. The view shows
 * consumers one item property named Value, has no update target, and is wrapped in an
 * AggregationView.
 */
using System;
using C1.LiveLinq.Expressions;
using System.ComponentModel;
using C1.LiveLinq.LiveViews.Transformation;
using C1.LiveLinq.Metadata;
using C1.LiveLinq.Optimization.LogicalOperators;

namespace C1.LiveLinq.LiveViews.Aggregation
{
  internal abstract class AggregationViewImpl<TSource, TResult> : UnaryView<TSource, TResult>, IAggregationView<TResult>, IAggregationView
  {
    public Func<object, TResult> ExpectedValueFactory { get; set; }
    public object ExpectedValueFactorySource { get; set; }

    public abstract TResult GetValue(bool allowExceptions = true);

    public TResult Value
    {
      get { return GetValue(); }
    }

    protected AggregationViewImpl(ViewArgument<TSource> source)
      : base(new UnaryViewArguments<TSource> { Source = source})
    {
    }

    internal override View<TResult> CreateWrapper()
    {
      return new AggregationView<TSource, TResult>(this);
    }

    internal new AggregationView<TSource, TResult> Wrapper
    {
      get { return ( AggregationView<TSource, TResult>)base.Wrapper; }
    }


    object IAggregationView.Value
    {
      get { return Value; }
    }

    internal override bool ProducesNewRows
    {
      get { return true; }
    }

    public override OperatorType OpType
    {
      get { return OperatorType.Aggregation; }
    }

    protected override UnaryView<TSource, TResult> Clone(UnaryViewArguments<TSource> args)
    {
      // Aggregated values cannot be written back to a source, so cloning into an update-target
      // position fails at once. Otherwise only the new source is handed to the subclass Clone.
      if (args.IsUpdateTarget)
        throw new InvalidOperationException(EMLiveViews.AggregationView_CantBeUpdateTarget);
      return Clone(args.Source);
    }

    protected abstract UnaryView<TSource,TResult> Clone(ViewArgument<TSource> newSource);

    protected override PropertyDescriptorCollection CreateItemPropertyCollection()
    {
       // A ThisPropertyDescriptor of TResult named Value exposes the item itself under that one
       // name.
       return new PropertyDescriptorCollection(new[] { new ThisPropertyDescriptor(typeof(TResult), "Value") });
    }

    internal override ViewImpl UpdateTarget
    {
      get { return null; }
    }

    internal override bool MarkRowsAsDetachedBeforeRebuild
    {
      get { return false; }
    }
  }
}
