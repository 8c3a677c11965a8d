/*
 * Holds what the list and set projection views share: the transformation from source item to
 * result, creation of result rows, and creation of new items through the source. The constructor
 * makes the view the transformation's Owner, so each view needs its own transformation and clones
 * are made for new views. Row updates, row creation and the non-live query all go through the same
 * transformation.
 */
using C1.LiveLinq.LiveViews.Transformation;
using System;
using System.Collections.Generic;
using C1.LiveLinq.Optimization.LogicalOperators;
using System.Linq.Expressions;
using System.Linq;

namespace C1.LiveLinq.LiveViews.Projection
{
    internal abstract class ProjectionView<TSource, TResult> : UnaryView<TSource, TResult>, IProjection
    {
        internal readonly UnaryTransformation<TSource, TResult> _transformation;

        /// <summary>
        /// Implementations recompute every existing result row when the projection function
        /// changes.
        /// </summary>
        public abstract void ProcessResultSelectorChanged();

        public override Transformation<TResult> Transformation
        {
            get
            {
                return _transformation;
            }
        }

        public override OperatorType OpType
        {
            get
            {
                return OperatorType.Projection;
            }
        }

        internal override bool ProducesNewRows
        {
            // Each source row gets a new result row object; source rows are not passed through.
            get { return true; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectionView{TSource, TResult}"/> class.
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <param name="transformation">The transformation.</param>
        protected ProjectionView(UnaryViewArguments<TSource> args, UnaryTransformation<TSource, TResult> transformation)
            : base(args)
        {
            _transformation = transformation;
            _transformation.Owner = this;
        }

        protected void UpdateRow(UnaryRow<TSource, TResult> row, int ordinal, bool sourceItemModified)
        {
            _transformation.UpdateRow(row, ordinal, sourceItemModified);
        }

        protected override System.Collections.Generic.IEnumerable<TResult> CreateQuery()
        {
            // The non-live query projects the source items lazily with the same transformation.
            return Source.View.AsItems().Select(_transformation.AsDelegate());
        }

        protected virtual UnaryRow<TSource, TResult> CreateRow(ViewRow<TSource> source, TResult result)
        {
            return new UnaryRow<TSource, TResult>(source, result, this);
        }

        protected UnaryRow<TSource, TResult> CreateRow(ViewRow<TSource> source)
        {
            // Applies the transformation to the source item and wraps the result together with its
            // source row.
            return CreateRow(source, _transformation.Transform(source.Item));
        }

        public override Func<TResult> CreateNewItem
        {
            get
            {
                // When the source cannot create items, the base behaviour is used; otherwise a new
                // source item is created and projected.
                if (Source.View.CreateNewItem == null)
                    return base.CreateNewItem;
                return CreateNewResult;
            }
        }

        private TResult CreateNewResult()
        {
            // Checked again at call time because the returned delegate can be invoked after the
            // source's CreateNewItem has become null.
            if (Source.View.CreateNewItem == null)
                throw new InvalidOperationException(EMCommon.CreateNew_IsDirty);

            return _transformation.Transform(Source.View.CreateNewItem());
        }

        LambdaExpression IProjection.Selector
        {
            get { return _transformation.Function.Expression; }
        }

    }
}
