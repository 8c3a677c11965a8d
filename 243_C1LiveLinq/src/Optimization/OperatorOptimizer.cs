/*
 * Optimizes a logical query-operator tree by walking it with a visitor that carries a "remove
 * order" flag, dropping orderings and order requirements where the parent does not need them. Each
 * unary operator's source is optimized first; then OperatorPushDown tries to merge the operator
 * into, or move it below, that optimized source. Selections are split across joins and Cartesian
 * products, orderings are folded into grouping keys, join key orders or preferred selection
 * orders, and identity projections are removed. Optimized nodes carry IsOptimized and
 * OrderIsRemoved flags, so repeated passes over shared subtrees return early.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
#nullable enable

namespace C1.LiveLinq.Optimization
{
    using C1.LiveLinq.Optimization.LogicalOperators;
    using C1.LiveLinq.Expressions;

    /// <summary>
    /// Provides functionality to optimize and moves unary operators
    /// up the query tree in order to allow other optimizations.
    /// </summary>
    internal class OperatorOptimizer : OperatorRewriter<bool>
    {
        /// <summary>
        /// Gets the singleton instance of the <see cref="OperatorOptimizer"/>.
        /// </summary>
        public static readonly OperatorOptimizer Instance = new OperatorOptimizer();
        OperatorOptimizer()
        {
        }

        /// <summary>
        /// Entry point; removeOrder true means the caller does not depend on the order of the rows
        /// this operator produces.
        /// </summary>
        public IOperator Optimize(IOperator op, bool removeOrder)
        {
            return Visit(op, removeOrder);
        }

        /// <summary>
        /// A node already optimized under the same or a stricter order requirement is returned
        /// unchanged. One optimized with order kept must still be revisited when order removal is
        /// now requested. The flags are stamped on the returned operator, which may be a new
        /// instance.
        /// </summary>
        protected override IOperator Visit(IOperator op, bool removeOrder)
        {
            if (op.IsOptimized && (!removeOrder || op.OrderIsRemoved))
                return op;

            op = base.Visit(op, removeOrder);

            op.IsOptimized = true;
            op.OrderIsRemoved = removeOrder;

            return op;
        }
        /// <summary>
        /// Returns null when neither child changed, so callers can fall back to the base rewriter
        /// for that node; otherwise returns a clone with the new children.
        /// </summary>
        IOperator? VisitBinary(IBinaryOperator op, bool removeOrder)
        {
            var outer = Visit(op.Outer, removeOrder);
            var inner = Visit(op.Inner, removeOrder);

            if (outer != op.Outer || inner != op.Inner)
                return op.Clone(outer, inner);

            return null;
        }
        protected override IOperator VisitCartesianProduct(ICartesianProduct cartesianProduct, bool removeOrder)
        {
            return VisitBinary(cartesianProduct, removeOrder)
                ?? base.VisitCartesianProduct(cartesianProduct, removeOrder);
        }
        /// <summary>
        /// Both join inputs are always optimized with order removal, whatever the caller asked.
        /// When the caller also drops order, any key order on the join itself is reset to
        /// Unordered. Null means nothing changed.
        /// </summary>
        IOperator? VisitJoin(IJoin join, bool removeOrder)
        {
            var visited = VisitBinary(join, true);
            if (visited != null)
                join = (IJoin)visited;

            if (removeOrder && join.KeyOrder != Order.Unordered)
                return join.ApplyKeyOrder(Order.Unordered);

            return visited;
        }

        protected override IOperator VisitGroupJoin(IJoin groupJoin, bool removeOrder)
        {
            return VisitJoin(groupJoin, removeOrder)
                ?? base.VisitGroupJoin(groupJoin, removeOrder);
        }

        protected override IOperator VisitEquiJoin(IJoin join, bool removeOrder)
        {
            return VisitJoin(join, removeOrder)
                ?? base.VisitEquiJoin(join, removeOrder);
        }

        /// <summary>
        /// PushDown returns the unary operator itself when it cannot be merged into its source, so
        /// a different result means the push succeeded and replaces both nodes. Otherwise a changed
        /// source is only re-linked by cloning, and an unchanged node goes to the default visit.
        /// </summary>
        IOperator VisitUnary(IUnaryOperator unary, bool removeOrder)
        {
            var source = Visit(unary.Source, removeOrder);
            var res = PushDown(source, unary);

            if (res != unary)
                return res;
            if (source != unary.Source)
                return unary.Clone(source);
            return VisitDefault(unary, removeOrder);
        }

        protected override IOperator VisitOrdering(IOrdering ordering, bool removeOrder)
        {
            var source = Visit(ordering.Source, removeOrder);

            // With order removed, the ordering is dropped entirely and only its optimized source
            // is kept.
            if (removeOrder)
                return source;

            // Two consecutive orderings: only the outer one affects the result, so the inner
            // ordering is skipped and the outer one is applied directly to the inner ordering's
            // source.
            if (source.OpType == OperatorType.Ordering)
            {
                var sourceOrdering = (IOrdering)source;
                return ordering.Clone(sourceOrdering.Source);
            }
            return VisitUnary(ordering, removeOrder);
        }
        protected override IOperator VisitGrouping(IGrouping grouping, bool removeOrder)
        {
            var source = grouping.Source;
            IEnumerable<IKeyComponent> keys = grouping.Keys;

            // Four cases by the first key's order and removeOrder: an unordered leading key lets a
            // direct ordering source be folded into the keys; removeOrder makes every key
            // unordered; a selection that accepts a preferred order is asked for the keys' order;
            // otherwise the source's own order is discarded.
            if (grouping.Keys[0].Order == Order.Unordered)
            {
                var ordering = source as IOrdering;
                if (ordering != null)
                {
                    // Only the unoptimized source is checked, so the fold works when the ordering
                    // sits directly below the grouping.
                    var visited = TryPushOrderingToGrouping(grouping, ordering);
                    if (visited != null)
                        return visited;
                }
                source = Visit(source, removeOrder);
            }
            else if (removeOrder)
            {
                var removedKeys = new IKeyComponent[grouping.Keys.Count];
                for (int i = 0; i < grouping.Keys.Count; i++)
                    removedKeys[i] = grouping.Keys[i].Clone(grouping.Keys[i].KeySelector, Order.Unordered);
                keys = removedKeys;

                source = Visit(source, removeOrder: true);
            }
            else if (source is ISelection
                && ((ISelection)source).SupportsPreferredOrder)
            {
                
                var selection = (ISelection)source;
                // The preferred order covers only the leading ordered keys, stopping at the first
                // unordered one; for keys (a asc, b unordered, c desc) it is just a asc.
                var preferredOrder = new PreferredOrder(keys.TakeWhile(k => k.Order != Order.Unordered));

                source = selection.ApplyOrder(preferredOrder);
                source = Visit(source, removeOrder: false);
            }
            else
            {
                source = Visit(source, removeOrder: true);
            }

            // Reference equality on both source and keys means no case above changed anything, so
            // the grouping is handled like any other unary operator.
            if ((source == grouping.Source) && (keys == grouping.Keys))
                return VisitUnary(grouping, removeOrder)!;

            // The grouping's own key objects are cloned rather than shared with the new grouping.
            if (keys == grouping.Keys) //no change in keys, create copy
                keys = keys.Select(k => k.Clone(k.KeySelector, k.Order));

            return grouping.Clone(source, keys, grouping.KeyBuilder);
        }
        /// <summary>
        /// Folds an ordering below a grouping into the grouping's key orders and drops the ordering
        /// node. Selectors are matched structurally with parameters compared by position. Returns
        /// null if any ordering key has no matching grouping key. Example: keys (a, b), ordering by
        /// b descending gives keys (a unordered, b descending) over the ordering's source.
        /// </summary>
        static IGrouping? TryPushOrderingToGrouping(IGrouping grouping, IOrdering ordering)
        {
            var keys = grouping.Keys.Select(x => x.Clone(x.KeySelector, x.Order)).ToArray();
            
            var keyLookup = new Dictionary<LambdaExpression, int>(new ExpressionEqualityComparer(ExpressionComparisonOptions.ParametersByIndex));
            for (int i = 0; i < grouping.Keys.Count; i++)
                keyLookup[grouping.Keys[i].KeySelector] = i;

            foreach (var key in ordering.Keys)
            {
                int index;
                var selector = key.KeySelector;
                if (!keyLookup.TryGetValue(selector, out index))
                {
                    return null;
                }
                // Removing the matched entry makes an ordering that names the same key twice fail
                // the lookup on the second occurrence and return null.
                keyLookup.Remove(selector);
                keys[index] = keys[index].Clone(selector, key.Order);
            }

            return grouping.Clone(ordering.Source, keys, grouping.KeyBuilder);
        }
        protected override IOperator VisitProjection(IProjection projection, bool removeOrder)
        {
            // An identity projection returns its input unchanged, so it is removed and its source
            // is optimized in its place.
            if (projection.Selector.IsIdentityFunction())
                return Visit(projection.Source, removeOrder);
            return VisitUnary(projection, removeOrder);
        }
        protected override IOperator VisitExpansion(IExpansion expansion, bool removeOrder)
        {
            return VisitUnary(expansion, removeOrder);
        }
        protected override IOperator VisitSelection(ISelection selection, bool removeOrder)
        {
            // With order removed, the selection's own order setting is cleared. Otherwise, if its
            // order is anything but Original, the source is optimized with order removal, since
            // the selection's order setting then governs the output rather than the source's
            // order.
            if (removeOrder)
            {
                if (selection.Order != null)
                    selection = (ISelection)selection.ApplyOrder(null);
            }
            else if (selection.Order != OperatorOrder.Original)
            {
                //there might be more than one of these in a row, so optimize them
                var source = Visit(selection.Source, removeOrder: true);
                if (source != selection.Source)
                    selection = ((IUnaryOperator)selection).Clone(source) as ISelection;
            }
            return VisitUnary(selection!, removeOrder);
        }
        /// <summary>
        /// Returns opToPush unchanged when no rule applies; VisitUnary relies on this reference
        /// comparison.
        /// </summary>
        IOperator? PushDown(IOperator dest, IOperator opToPush)
        {
            return OperatorPushDown.Instance.PushDown(dest, opToPush);
        }
        /// <summary>
        /// Second visitor used by the optimizer: it visits the destination operator, passing as
        /// argument the operator that should be pushed into or below it, and returns the
        /// replacement for the pair.
        /// </summary>
        internal class OperatorPushDown : OperatorRewriter<IOperator>
        {
            /// <summary>
            /// Gets the singleton instance of the <see cref="OperatorPushDown"/>.
            /// </summary>
            public static readonly OperatorPushDown Instance = new OperatorPushDown();

            OperatorPushDown()
            {
            }

            public IOperator? PushDown(IOperator destination, IOperator opToPush)
            {
                return Visit(destination, opToPush);
            }

            /// <summary>
            /// Fallback for destination kinds without a rule: hands back the operator to push,
            /// which callers read as "not pushed".
            /// </summary>
            protected override IOperator? VisitDefault(IOperator op, IOperator opToPush)
            {
                return opToPush;
            }

            /// <summary>
            /// Splits the selection's predicate into parts expressible over the outer input, the
            /// inner input, and a residual over the result. Side parts become Where filters on the
            /// inputs, each optimized, and the residual, if any, is re-applied as a selection above
            /// the rebuilt binary operator.
            /// </summary>
            private static IOperator? PushSelectionToBinaryOperator(IBinaryOperator binary, LambdaExpression? invertedOuterResultSelector, LambdaExpression? invertedInnerResultSelector, ISelection? selection, bool removeOrder)
            {
                LambdaExpression? outerPredicate, innerPredicate, resultPredicate;
                DistributePredicate(
                    selection!.Predicate, invertedOuterResultSelector, invertedInnerResultSelector,
                    out outerPredicate, out innerPredicate, out resultPredicate);

                // Create a new last-operator by pushing selections
                var newBinary = binary;
                if (outerPredicate != null || innerPredicate != null)
                {
                    var newOuter = binary.Outer;
                    var newInner = binary.Inner;
                    if (outerPredicate != null)
                        newOuter = ((IOperator)binary.Outer.Where(outerPredicate, selection.Order)).Optimize(removeOrder);
                    if (innerPredicate != null)
                        newInner = ((IOperator)binary.Inner.Where(innerPredicate, selection.Order)).Optimize(removeOrder);

                    newBinary = binary.Clone(newOuter!, newInner!);
                }

                var res = ((IOperator)newBinary).Optimize();

                if (resultPredicate != null)
                    res = selection.Clone(res, resultPredicate);

                return res;
            }
            /// <summary>
            /// The ordering is first translated onto the outer input. Failing that, it is
            /// translated onto the inner input and the product's arguments are swapped so the
            /// ordered input takes the outer position. Null if neither side can express every key.
            /// </summary>
            private static IOperator? TryPushOrderingToCartesianProduct(ICartesianProduct cartesianProduct, LambdaExpression? invertedOuterResultSelector, LambdaExpression? invertedInnerResultSelector, IOrdering? ordering)
            {

                //try to push the ordering to the outer
                var outerResult = TryPushOrdering(cartesianProduct.Outer, ordering!, invertedOuterResultSelector!);
                if (outerResult != null)
                {
                    return ((IOperator)cartesianProduct.Clone(outerResult, cartesianProduct.Inner)).Optimize();
                }
                else
                {
                    //try to push the ordering to the inner and swap arguments
                    var innerResult = TryPushOrdering(cartesianProduct.Inner, ordering!, invertedInnerResultSelector!);
                    if (innerResult != null)
                    {
                        var swappedProduct = cartesianProduct.Clone(cartesianProduct.Outer, innerResult) as ICartesianProduct;
                        return ((IOperator?)swappedProduct!.SwapArgs())!.Optimize();
                    }
                }
                return null;
            }
            /// <summary>
            /// Rewrites each ordering key in terms of one input via the inverted result selector. A
            /// single key that cannot be inverted makes the whole attempt fail, as a partial
            /// ordering would give a different order.
            /// </summary>
            static IOrdering? TryPushOrdering(IOperator source, IOrdering ordering, LambdaExpression keySelector)
            {
                var keys = new IKeyComponent[ordering.Keys.Count];
                for (int i = 0; i < ordering.Keys.Count; i++)
                {
                    var newKeySelector = ordering.Keys[i].KeySelector.InvertSubstitution(keySelector);
                    if (newKeySelector == null)
                        return null;
                    keys[i] = source.CreateOrderingKey(newKeySelector, ordering.Keys[i].Order);
                }
                return source.OrderBy(keys);
            }

            protected override IOperator? VisitEquiJoin(IJoin join, IOperator opToPush)
            {
                return VisitJoin(join, opToPush);
            }

            protected override IOperator? VisitGroupJoin(IJoin groupJoin, IOperator opToPush)
            {
                return VisitJoin(groupJoin, opToPush);
            }

            private IOperator? VisitJoin(IJoin join, IOperator opToPush)
            {
                // Invert(0) and Invert(1) give a way to express a result-row expression through
                // the outer or the inner input alone; null means that side cannot be recovered
                // from the result.
                var invertedOuterResultSelector = join.ResultSelector.Invert(0);
                var invertedInnerResultSelector = join.ResultSelector.Invert(1);
                if (invertedOuterResultSelector != null || invertedInnerResultSelector != null)
                {
                    IOperator? pushed = null;
                    switch (opToPush.OpType)
                    {
                        case OperatorType.Selection:
                            // Selections pushed into a join always use order removal for the
                            // filtered inputs, as the join's inputs are optimized that way as
                            // well.
                            pushed = PushSelectionToBinaryOperator(join, invertedOuterResultSelector, invertedInnerResultSelector, opToPush as ISelection, true);
                            break;
                        case OperatorType.Ordering:
                            pushed = TryPushOrderingToJoin(join, invertedOuterResultSelector, invertedInnerResultSelector, opToPush as IOrdering);
                            break;
                    }

                    if (pushed != null)
                        return pushed;
                }

                return base.VisitEquiJoin(join, opToPush);
            }

            /// <summary>
            /// Only single-key orderings on joins that support ordering are handled: if the key
            /// matches either side's join key after inversion, the join is told to produce that key
            /// order and replaces the ordering.
            /// </summary>
            static IOperator? TryPushOrderingToJoin(IJoin join, LambdaExpression? invertedOuterResultSelector, LambdaExpression? invertedInnerResultSelector, IOrdering? ordering)
            {
                if (ordering?.Keys.Count != 1 || !join.SupportsOrdering)
                    return null;

                var ownKey = ordering.Keys[0];
                var order = ownKey.Order;

                if (SideKeySelectorMatchesOrderingKey(join.OuterKeySelector, invertedOuterResultSelector, ownKey.KeySelector)
                    || SideKeySelectorMatchesOrderingKey(join.InnerKeySelector, invertedInnerResultSelector, ownKey.KeySelector))
                {
                    var queryRes = ((IOperator)join.ApplyKeyOrder(order)).Optimize();
                    return queryRes;
                }

                return null;
            }

            /// <summary>
            /// Maps the ordering key back through the side's inverted result selector and checks
            /// that it equals the join key selector for that side, comparing parameters by
            /// position.
            /// </summary>
            static bool SideKeySelectorMatchesOrderingKey(LambdaExpression sideKeySelector, LambdaExpression? invertedResultSelector, LambdaExpression orderingKeySelector)
            {
                if (invertedResultSelector == null)
                    return false;

                var invertedKeySelector = orderingKeySelector.InvertSubstitution(invertedResultSelector);
                return invertedKeySelector != null && invertedKeySelector.DeepEquals(sideKeySelector, ExpressionComparisonOptions.ParametersByIndex);
            }

            /// <summary>
            /// Selections are always tried, keeping input order only when the product preserves
            /// order. Orderings are tried only when it does, since otherwise an order set on an
            /// input would not carry through to the result.
            /// </summary>
            protected override IOperator? VisitCartesianProduct(ICartesianProduct cartesianProduct, IOperator opToPush)
            {
                var invertedOuterResultSelector = cartesianProduct.ResultSelector.Invert(0);
                var invertedInnerResultSelector = cartesianProduct.ResultSelector.Invert(1);
                if (invertedOuterResultSelector != null || invertedInnerResultSelector != null)
                {
                    switch (opToPush.OpType)
                    {
                        //push the predicate / ordering to both / either side
                        case OperatorType.Selection:
                            return PushSelectionToBinaryOperator(
                                cartesianProduct, invertedOuterResultSelector, invertedInnerResultSelector,
                                opToPush as ISelection, removeOrder: !cartesianProduct.PreservesOrder);

                        case OperatorType.Ordering:
                            if (cartesianProduct.PreservesOrder)
                            {
                                var result = TryPushOrderingToCartesianProduct(
                                    cartesianProduct, invertedOuterResultSelector, invertedInnerResultSelector, opToPush as IOrdering);
                                if (result != null)
                                    return result;
                            }
                            break;
                    }
                }
                return base.VisitCartesianProduct(cartesianProduct, opToPush);
            }

            /// <summary>
            /// Walks the left spine of nested logical ANDs, pushing each right operand and finally
            /// the leftmost operand, so pops yield conjuncts left to right. For (a &amp;&amp; b)
            /// &amp;&amp; c the pops give a, b, c; a right-nested a &amp;&amp; (b &amp;&amp; c)
            /// yields a and (b &amp;&amp; c) as two conjuncts.
            /// </summary>
            private static Stack<Expression> BuildConjunctsStack(Expression expression)
            {
                var res = new Stack<Expression>();
                var exp = expression;
                while (exp.IsLogicalAnd())
                {
                    var bo = (BinaryExpression)exp;
                    res.Push(bo.Right);
                    exp = bo.Left;
                }
                res.Push(exp);

                return res;
            }

            /// <summary>
            /// On success the inverted conjunct is ANDed onto destination and true is returned;
            /// false leaves destination untouched so the caller can try the other side.
            /// </summary>
            private static bool InvertAndAddConjunct(LambdaExpression predicate, LambdaExpression? invertedResultSelector, ref LambdaExpression? destination)
            {
                if (invertedResultSelector == null)
                    return false;

                var inverted = predicate.InvertSubstitution(invertedResultSelector);
                if (inverted == null)
                    return false;

                destination = destination.SafeAndAlso(inverted);
                return true;
            }

            /// <summary>
            /// Conjuncts are taken left to right, each tried on the outer side first and then the
            /// inner. At the first conjunct that fits neither, it is put back and the loop stops,
            /// so that conjunct and all later ones stay in the residual even if some could be
            /// pushed. Example: a(outer) &amp;&amp; b(neither) &amp;&amp; c(inner) gives outer a,
            /// inner none, residual b &amp;&amp; c.
            /// </summary>
            internal static void DistributePredicate(LambdaExpression predicate, LambdaExpression? outerSelector, LambdaExpression? innerSelector, out LambdaExpression? outerPredicate, out LambdaExpression? innerPredicate, out LambdaExpression? resultPredicate)
            {
                outerPredicate = null; innerPredicate = null;

                var conjuncts = BuildConjunctsStack(predicate.Body);

                // this is safe to assume because we previously created this lambda ourselves
                var param = predicate.Parameters[0];
                while (conjuncts.Count > 0)
                {
                    var conjunct = conjuncts.Pop();
                    var lambdacon = Expression.Lambda(conjunct, param);
                    if (!InvertAndAddConjunct(lambdacon, outerSelector, ref outerPredicate)
                        && !InvertAndAddConjunct(lambdacon, innerSelector, ref innerPredicate))
                    {
                        conjuncts.Push(conjunct);
                        break;
                    }
                }

                resultPredicate = null;
                if (conjuncts.Count > 0)
                    resultPredicate = PredicateFromConjuncts(conjuncts, param);
            }

            /// <summary>
            /// Left-folds the remaining conjuncts with AndAlso in their original left-to-right
            /// order over the original parameter, so b, c become b &amp;&amp; c.
            /// </summary>
            private static LambdaExpression PredicateFromConjuncts(Stack<Expression> conjuncts, ParameterExpression param)
            {
                var bodyConjunction = conjuncts.Pop();
                while (conjuncts.Count > 0)
                    bodyConjunction = Expression.AndAlso(bodyConjunction, conjuncts.Pop());
                return Expression.Lambda(bodyConjunction, param);
            }

            protected override IOperator? VisitSelection(ISelection selection, IOperator opToPush)
            {
                switch (opToPush.OpType)
                {
                    case OperatorType.Selection:
                        // A selection pushed onto another selection becomes one selection over the
                        // lower one's source with both predicates ANDed.
                        return MergeSelections(selection, opToPush as ISelection);

                    case OperatorType.Ordering:
                        // An ordering above a selection that supports preferred order: the
                        // selection is asked to produce the ordering's keys, and the ordering
                        // stays on top of it.
                        if (selection.SupportsPreferredOrder)
                        {
                            var ordering = opToPush as IOrdering;
                            var newSelection = ((IOperator)selection.ApplyOrder(
                                new PreferredOrder(ordering!.Keys))).Optimize();
                            return ordering!.Clone(newSelection);
                        }
                        break;
                }

                return base.VisitSelection(selection, opToPush);
            }

            private static IOperator MergeSelections(ISelection first, ISelection? second)
            {
                var predicate = ExpressionExtensions.AndAlso(first.Predicate, second!.Predicate);
                // Order merging starts from the pushed selection's order; if that is null the
                // merged selection gets no order setting.
                var order = second.Order?.Merge(first.Order);
                return first.Clone(first.Source, predicate).ApplyOrder(order);
            }

            protected override IOperator? VisitOrdering(IOrdering ordering, IOperator opToPush)
            {
                switch (opToPush.OpType)
                {
                    case OperatorType.Selection:
                        var selection = opToPush as ISelection;
                        // A selection above an ordering is moved below it with a preferred order
                        // matching the ordering's keys, and the ordering is re-applied on top of
                        // the filtered rows.
                        if (selection!.SupportsPreferredOrder)
                        {
                            var source = ((IOperator?)selection.Clone(ordering.Source, selection.Predicate).ApplyOrder(
                                new PreferredOrder(ordering.Keys)))!.Optimize();
                            return ordering.Clone(source);
                        }
                        break;
                }

                return base.VisitOrdering(ordering, opToPush);
            }
        }
    }
}
