/*
 * Base for views computed from a single source view. It keeps the source as a ViewArgument,
 * registers itself with it at construction, and clones by packing its arguments into
 * UnaryViewArguments and calling the abstract Clone(args). When ProducesNewRows is false the
 * source's rows pass through, so property collections, nested-collection properties, deleted
 * state, item creation and updater properties come from the source. Otherwise they come from the
 * base class or the transformation. Incremental maintenance reads the source's change log,
 * rebuilds on a reset and hands a non-empty log to the abstract ProcessLog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using C1.LiveLinq.AttachedBehavior;
using C1.LiveLinq.Optimization.LogicalOperators;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.LiveViews.Transformation;
using C1.Util;

#nullable disable

namespace C1.LiveLinq.LiveViews
{
    internal abstract class UnaryView<TSource, TResult> : 
        ViewImpl<TResult>, IUnaryOperator
    {
        public ViewArgument<TSource> Source { get; private set; }

        public sealed override IViewArgument ArgView1
        {
            get { return Source; }
        }

        /// <summary>
        /// A new struct is built on each read, so changing the result does not affect this view.
        /// </summary>
        internal UnaryViewArguments<TSource> ViewArgs
        {
            get
            {
                return new UnaryViewArguments<TSource> {
                    Source = Source,
                    IsUpdateTarget = IsUpdateTarget
                };
            }
        }

        public override bool ItemsAreEnhanced
        {
            // Rows passed through from the source keep the source view's enhanced-items setting.
            get { return ProducesNewRows ? base.ItemsAreEnhanced : ((ViewImpl<TSource>) Source.View).ItemsAreEnhanced; }
        }

        protected abstract UnaryView<TSource, TResult> Clone(UnaryViewArguments<TSource> args);
        /// <summary>
        /// Builds a copy of this operator over a different source, keeping the update-target flag.
        /// </summary>
        IUnaryOperator IUnaryOperator.Clone(IOperator source)
        {
            return Clone(ViewArgs.Clone((ViewImpl<TSource>) source));
        }

        IOperator IUnaryOperator.Source
        {
            get { return (ViewImpl<TSource>) Source.View; }
        }


        /// <summary>
        /// Clones the source argument and then replaces only the update-target flag.
        /// </summary>
        internal override ViewImpl<TResult> Clone(bool isUpdateTarget)
        {
            var clone = ViewArgs.Clone();
            clone.IsUpdateTarget = isUpdateTarget;
            return Clone(clone);
        }

        /// <summary>
        /// By default a new result selector is refused; only a subclass that overrides this method
        /// can produce a view with another result type.
        /// </summary>
        protected virtual UnaryView<TSource, TResult2> Clone<TResult2>(UnaryTransformation<TSource, TResult2> transformation)
        {
            throw new NotSupportedException(EMLiveViews.View_NoResultSelector);
        }

        /// <summary>
        /// Wraps the selector as a function from TSource, clones the transformation with it and
        /// passes the result to the overridable Clone, which throws NotSupportedException unless a
        /// subclass overrides it.
        /// </summary>
        internal override ViewImpl<T>  Clone<T>(LambdaExpression resultSelector)
        {
            var lambda = new Function<TSource, T>(resultSelector);
            var transformation = ((UnaryTransformation<TSource, TResult>) Transformation).Clone(lambda, true);
            return Clone(transformation);
        }

        internal override bool CanMaintainView(ViewImpl view, ViewImpl attachedOwner)
        {
            return Source.View.CanMaintainView(view, attachedOwner);
        }

        /// <summary>
        /// Source.Init(this) runs here, before the body of any subclass constructor.
        /// </summary>
        protected UnaryView(UnaryViewArguments<TSource> args) : base(args.IsUpdateTarget)
        {
            Source = args.Source; 
            Source.Init(this);
        }

        protected override ViewRowPropertyDescriptorCollection CreateRowPropertyCollection()
        {
            return ProducesNewRows ? base.CreateRowPropertyCollection() : Source.View.Properties;
        }

        protected override PropertyDescriptorCollection CreateItemPropertyCollection()
        {
            return ProducesNewRows ? base.CreateItemPropertyCollection() : Source.View.ItemProperties;
        }

        protected override IEnumerable<PropertyDescriptor> GetPropertiesOfNestedCollectionCore(PropertyPath itemProperty)
        {
            if (ProducesNewRows)
                return base.GetPropertiesOfNestedCollectionCore(itemProperty);
            return Source.View.GetPropertiesOfNestedCollections(itemProperty);
        }

        public override IEnumerable<PropertyDescriptor> GetPropertiesOfNestedCollections()
        {
            if (ProducesNewRows)
                return base.GetPropertiesOfNestedCollections();
            return Source.View.GetPropertiesOfNestedCollections();
        }

        public override bool IsDeletedStateAvailable
        {
            get
            {
                if (!ProducesNewRows)
                    return Source.View.IsDeletedStateAvailable;
                return DeletedStateOf<TResult>.IsAvailable();
            }
        }

        internal override bool MaintainFromLogs()
        {
            // Changes are requested in order only when this view preserves source order.
            SourceChanges<TSource> log = Source.GetChanges(Order == ViewOrder.Preserved);

            // Return paths: a null or empty log gives false, a reset rebuilds and gives true, and
            // a log passed to ProcessLog also gives false.
            if (log == null) 
                return false;

            if (log.IsReset)
            {
                Rebuild();
                return true;
            }

            if (log.Count == 0)
                return false;
            
            ProcessLog(log);
            return false;
        }

        protected abstract void ProcessLog(SourceChanges<TSource> changes);

        /// <summary>
        /// The source chain is rebuilt first so this view works from current input. This view
        /// itself is rebuilt only while its maintenance is deferred.
        /// </summary>
        public override void RebuildRecursive()
        {
            Source.View.RebuildRecursive();
            if (DeferredMaintenance)
                Rebuild();
        }

        internal override ViewImpl UpdateTarget
        {
            get { return Source.View; }
        }

        public override void InitUpdaterProperties(UpdaterProperty[] properties)
        {
            if (!ProducesNewRows) 
                Source.View.InitUpdaterProperties(properties);
            else ((UnaryTransformation<TSource, TResult>) Transformation).InitUpdaterProperties(Source.View, properties);
        }

        /// <summary>
        /// The source's item factory is used only when rows pass through and the source view
        /// produces TResult items; otherwise the base factory is used.
        /// </summary>
        public override Func<TResult> CreateNewItem
        {
            get
            {
                if (!ProducesNewRows)
                {
                    var sourceView = Source.View as ViewImpl<TResult>;
                    if (sourceView != null)
                        return sourceView.CreateNewItem;
                }
                return base.CreateNewItem;
            }
        }

        /// <summary>
        /// The source is validated before this view.
        /// </summary>
        internal override void ValidateAnyway(bool suppressItemValidation)
        {
            Source.View.ValidateAnyway(suppressItemValidation);
            base.ValidateAnyway(suppressItemValidation);
        }

        internal override void TraceSources()
        {
            base.TraceSources();
            Trace.WriteAll("Source", Source.View);
        }

        /// <summary>
        /// The source is notified first, then this view.
        /// </summary>
        public override void OnExpectedToBeLoaded()
        {
            Source.View.OnExpectedToBeLoaded();
            base.OnExpectedToBeLoaded();
        }
    }
}
