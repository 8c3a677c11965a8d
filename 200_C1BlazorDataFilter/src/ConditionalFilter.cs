/*
 * Keeps a conditional filter's expression tree as a chain of CombinationExpression nodes. The
 * nodes are also listed flat in CombinationExpressions, where the node at index i holds the node
 * at i+1 as a nested child. The constructor and Reset leave one empty node.
 * AddCombinationExpression and RemoveCombinationExpression grow and splice the chain, and
 * FindOrCreateOperationExpression seeds a node's first operation. The Expression setter turns an
 * incoming expression into such a chain and flattens the nested nodes into the list, while the
 * getter returns the tree without blank operations; changes reach listeners through ApplyFilter,
 * either directly or debounced by ApplyFilterWithDelayAsync.
 */
#nullable disable
using C1.DataCollection;
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace C1.Blazor.DataFilter
{
    /// <summary>
    /// Represents a filter control with conditional expressions
    /// </summary>
    public abstract partial class ConditionalFilter : Filter
    {
        #region fields

        /// <summary>
        /// Base blank value; NumericFilter overrides it with NaN and TextFilter with an empty
        /// string, and FetchValidExpressions drops operations holding NaN or an empty string.
        /// </summary>
        internal virtual object DefaultValue { get => null; }
        /// <summary>
        /// Token source of the pending debounced apply; it is null when nothing is waiting.
        /// </summary>
        private CancellationTokenSource _deferFilteringCts;

        #endregion fields

        /// <summary>
        /// Debounce window used by ApplyFilterWithDelayAsync; each new call restarts the wait.
        /// </summary>
        [Parameter]
        public TimeSpan Delay { get; set; } = TimeSpan.FromMilliseconds(300);

        #region object model
        /// <summary>
        /// Gets the collection of combination expressions of the filter control.
        /// </summary>
        public ObservableCollection<CombinationExpression> CombinationExpressions { get; } = new ObservableCollection<CombinationExpression>();
        #endregion object model

        #region ctor

        /// <summary>
        /// Creates an instance of the ConditionalFilter 
        /// </summary>
        public ConditionalFilter() : base("", false) 
        {
            // Starting with one empty node makes CombinationExpressions[0] exist for the
            // Expression getter, and gives AddCombinationExpression a last node to index.
            CombinationExpressions.Add(new CombinationExpression());
        }

        #endregion ctor

        /// <summary>
        /// Operation given to a new OperationExpression by FindOrCreateOperationExpression;
        /// TextFilter overrides it with Contains.
        /// </summary>
        internal virtual FilterOperation InitialFilterOperation { get => FilterOperation.Equals; }

        /// <summary>
        /// Raises a property-changed notice for Value first, then the value-changed event, with
        /// applyFilter carried in the event args.
        /// </summary>
        internal void ApplyFilter(bool applyFilter = false)
        {
            OnPropertyChanged(nameof(Value));
            OnValueChanged(new ValueChangedEventArgs
            {
                ApplyFilter = applyFilter,
            });
        }

        /// <summary>
        /// Debounces edits: each call cancels the previous wait and starts a new Delay wait. With a
        /// 300 ms Delay, calls at 0 and 100 ms produce one ApplyFilter at about 400 ms; the
        /// canceled wait throws TaskCanceledException, which is swallowed so the superseded call
        /// ends quietly.
        /// </summary>
        internal async Task ApplyFilterWithDelayAsync(bool applyFilter = false)
        {
            if (_deferFilteringCts != null)
            {
                // Cancelling makes the older call's Task.Delay throw, so only the newest call
                // reaches ApplyFilter.
                _deferFilteringCts.Cancel();
                _deferFilteringCts = null;
            }
            try
            {
                using var cts = new CancellationTokenSource();
                _deferFilteringCts = cts;
                var cancellationToken = cts.Token;
                await Task.Delay(Delay, cancellationToken);

                ApplyFilter(applyFilter);
                // Cleared after a completed wait so the next call finds nothing to cancel.
                _deferFilteringCts = null;
            }
            catch (TaskCanceledException) { }
        }

        /// <summary>
        /// Resets the filter to its default state.
        /// </summary>
        /// <param name="applyFilter"></param>
        public override void Reset(bool applyFilter = false)
        {
            // Replaces the whole chain with one empty node, the same state the constructor leaves.
            CombinationExpressions.Clear();
            CombinationExpressions.Add(new CombinationExpression());
            OnValueChanged(new ValueChangedEventArgs
            {
                ApplyFilter = applyFilter,
            });
        }

        /// <summary>
        /// Represents the filter expressions of the ConditionalFilter.
        /// </summary>
        public override C1.DataCollection.Expression Expression
        {
            get
            {
                // Only the head node's first OperationExpression is checked: if its Value is null,
                // the result is an empty combination even when later nodes hold values. Null comes
                // back only for an empty list, which the constructor, Reset, the setter and
                // RemoveCombinationExpression each avoid leaving.
                if (CombinationExpressions.Count > 0)
                {
                    var ope = CombinationExpressions[0].Expressions.FirstOrDefault(t => t is OperationExpression) as OperationExpression;
                    if (ope != null && ope.Value != null)
                    {
                        // Builds new combination nodes that hold the same operation objects,
                        // pruned of blanks.
                        return FetchValidExpressions(CombinationExpressions[0]);
                    }
                    else
                    {
                        return new CombinationExpression();
                    }
                }
                return null;
            }
            set
            {
                // Each branch clears the list, installs a single head node and lets
                // FlattenCombinantionExpressions rebuild the chain; any other value, including
                // null, resets the filter.
                if (value is CombinationExpression combinationExpression)
                {
                    CombinationExpressions.Clear();
                    CombinationExpressions.Add(combinationExpression);
                    FlattenCombinantionExpressions(combinationExpression);
                }
                else if (value is TextExpression textExpression)
                {
                    // Only FilterOperation, PropertyName and Value are copied, so the
                    // TextExpression's MatchCase and MatchWholeWord settings are dropped.
                    var combination = new CombinationExpression();
                    combination.Expressions.Add(
                            new OperationExpression
                            {
                                FilterOperation = textExpression.FilterOperation,
                                PropertyName = textExpression.PropertyName,
                                Value = textExpression.Value,
                            }
                        );
                    CombinationExpressions.Clear();
                    CombinationExpressions.Add(combination);
                    FlattenCombinantionExpressions(combination);
                }
                else if (value is OperationExpression operationExpression)
                {
                    var combination = new CombinationExpression();
                    combination.Expressions.Add(operationExpression);
                    CombinationExpressions.Clear();
                    CombinationExpressions.Add(combination);
                    FlattenCombinantionExpressions(combination);
                }
                else
                {
                    Reset();
                }
            }
        }

        /// <summary>
        /// Splices a node out of the chain and then applies the filter. For a chain A→B→C, removing
        /// C detaches it from B, removing A leaves B as the head, and removing B drops B from A and
        /// moves C under A. A lone node is replaced by a fresh empty one. A node not in a list of
        /// two or more gets index -1, so nothing is removed, but the filter is still applied.
        /// </summary>
        internal void RemoveCombinationExpression(CombinationExpression expression)
        {
            var index = CombinationExpressions.IndexOf(expression);
            if (CombinationExpressions.Count == 1)
            {
                CombinationExpressions.Clear();
                CombinationExpressions.Add(new CombinationExpression());
            }
            else if (index == CombinationExpressions.Count - 1)
            {
                CombinationExpressions[CombinationExpressions.Count - 2].RemoveExpression(expression);
                CombinationExpressions.Remove(expression);
            }
            else if (index == 0)
            {
                CombinationExpressions.Remove(expression);
            }
            else if (index >= 1)
            {
                var parent = CombinationExpressions[index - 1];
                // Detaches the previous node's first nested combination, which in the chain is the
                // node being removed.
                var oprationExpr = parent.Expressions.FirstOrDefault(item => item is CombinationExpression);
                if (oprationExpr != null)
                {
                    parent.RemoveExpression(oprationExpr);
                }
                var childExpr = expression.Expressions.FirstOrDefault(item => item is CombinationExpression);
                if (childExpr != null)
                {
                    parent.AddExpression(childExpr);
                    expression.RemoveExpression(childExpr);
                }
                CombinationExpressions.Remove(expression);
            }

            ApplyFilter(true);
        }

        /// <summary>
        /// Appends a new empty node both as a nested child of the current last node and to the
        /// list, keeping the tree and the flat list in step.
        /// </summary>
        internal CombinationExpression AddCombinationExpression()
        {
            var expression = new CombinationExpression();
            CombinationExpressions[CombinationExpressions.Count - 1].AddExpression(expression);
            CombinationExpressions.Add(expression);
            return expression;
        }

        /// <summary>
        /// Recursively copies a node together with its FilterCombination. It skips nested nodes
        /// that end up empty and operations whose Value is null, a NaN double or an empty string;
        /// for example [x = 5, y = "", {z = NaN}] yields [x = 5].
        /// </summary>
        private CombinationExpression FetchValidExpressions(CombinationExpression expression)
        {
            var result = new CombinationExpression
            {
                FilterCombination = expression.FilterCombination,
            };
            foreach (var expr in expression.Expressions.ToArray())
            {
                if (expr is CombinationExpression combinationExpression)
                {
                    var combinationResult = FetchValidExpressions(combinationExpression);
                    if (combinationResult.Expressions.Count > 0)
                    {
                        result.Expressions.Add(combinationResult);
                    }
                }
                else if (expr is OperationExpression operationExpression && operationExpression.Value != null)
                {
                    if (!(operationExpression.Value is double && double.IsNaN((double)operationExpression.Value)) &&
                        (operationExpression.Value is not string str || !string.IsNullOrEmpty(str)))
                    {
                        result.Expressions.Add(operationExpression);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Gives an empty node a first operation set to this filter's PropertyName and
        /// InitialFilterOperation; if the node's first item is a nested combination instead, the
        /// cast returns null.
        /// </summary>
        internal OperationExpression FindOrCreateOperationExpression(CombinationExpression expression)
        {
            if (expression.Expressions.Count == 0)
            {
                expression.AddExpression(
                            new OperationExpression
                            {
                                PropertyName = PropertyName,
                                FilterOperation = InitialFilterOperation,
                            }
                        );
            }
            return expression.Expressions[0] as OperationExpression;
        }

        /// <summary>
        /// Starts from the head node the setter just installed and walks each node's first nested
        /// combination, appending it to the list; for example head{a, {b, {c}}} ends up listing
        /// three nodes.
        /// </summary>
        private void FlattenCombinantionExpressions(CombinationExpression expression)
        {
            // Set once any nested node is found; this blocks the head splitting below.
            var don = false;
            while (expression != null)
            {
                expression = expression.Expressions.Find(t => t is CombinationExpression) as CombinationExpression;
                if (expression != null)
                {
                    don = true;
                    CombinationExpressions.Add(expression);
                }
            }

            // If the last node holds exactly two items and the second is an operation, that
            // operation moves into a new nested node appended to the chain, so [a, b] becomes [a,
            // {b}], and the method stops there.
            if (CombinationExpressions[CombinationExpressions.Count - 1].Expressions.Count == 2)
            {
                var innerItem = CombinationExpressions[CombinationExpressions.Count - 1].Expressions[CombinationExpressions[CombinationExpressions.Count - 1].Expressions.Count - 1] as OperationExpression;
                if (innerItem != null)
                {
                    CombinationExpressions[CombinationExpressions.Count - 1].RemoveExpression(innerItem);
                    var newExpression = new CombinationExpression();
                    newExpression.Expressions.Add(innerItem);
                    CombinationExpressions[CombinationExpressions.Count - 1].AddExpression(newExpression);
                    CombinationExpressions.Add(newExpression);
                    return;
                }
            }
            // A head without nesting is split into one item per node, each new node copying the
            // head's FilterCombination and nesting under the previous one: [a, b, c] becomes
            // head{a, N1}, N1{b, N2}, N2{c}.
            if (!don)
            {
                var combinations = CombinationExpressions[0].Expressions.ToArray();
                for (int k = 1; k < combinations.Length; k++)
                {
                    var combination = combinations[k];
                    CombinationExpressions[0].RemoveExpression(combination);
                    var newExpression = new CombinationExpression();
                    newExpression.Expressions.Add(combination);
                    newExpression.FilterCombination = CombinationExpressions[0].FilterCombination;
                    CombinationExpressions[CombinationExpressions.Count - 1].AddExpression(newExpression);
                    CombinationExpressions.Add(newExpression);
                }
            }
        }
    }
}
