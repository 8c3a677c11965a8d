/*
 * Base for views that keep only those rows of a source view that satisfy a predicate, producing no
 * new rows. Subclasses supply the row collection and the add, edit and remove handlers; this class
 * sends each change of a source change log to them, rebuilds the collection on demand, and wraps
 * predicate failures. It also exposes the predicate to the optimizer through ISelection, where
 * cloning onto a new source reuses the compiled predicate when the expression is unchanged, and
 * dropping order replaces the view with an unordered list or set view.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using C1.LiveLinq.DataStructures;
using C1.LiveLinq.Optimization.LogicalOperators;

using ISelection = C1.LiveLinq.Optimization.LogicalOperators.ISelection;

namespace C1.LiveLinq.LiveViews.Selection
{
	internal abstract class SelectionView<T> : UnaryView<T, T>, ISelection
	{
		#region Private fields
		private static readonly bool Tracing = Trace.IsEnabledFor(typeof(SelectionView<>));

		protected readonly Function<T, bool> _predicate;

		/// <summary>
		/// Both fields get the same predicate; _originalPredicate is the one named in the error
		/// message when evaluation throws.
		/// </summary>
		protected readonly Function<T, bool> _originalPredicate;
		#endregion

		#region ICloneable region
		protected abstract ICollection<ViewRow<T>> Rows { get; }

		protected abstract SelectionView<T> Clone(UnaryViewArguments<T> args, Function<T, bool> predicate);
		#endregion

		#region Processing changes region
		protected abstract void ProcessRemove(ViewRow<T> row, T oldItem, int realOrdinal);

		protected abstract void ProcessEdit(RowChange<T> change);

		protected abstract void ProcessAddition(ViewRow<T> row, int ordinal);

		protected bool DoesItemSatisfy(T item)
		{
			try
			{
				// Any exception from the predicate is rethrown as InvalidOperationException naming
				// the predicate, with the original as the inner exception.
				return _predicate.Invoke(item);
			}
			catch (Exception ex)
			{
				throw new InvalidOperationException(EMCommon.Exception_InPredicate.InvariantFormat(_originalPredicate), ex);
			}
		}
		#endregion

		public override OperatorType OpType { get { return OperatorType.Selection; } }

		internal override bool ProducesNewRows { get { return false; } }

		protected override bool HasRowsOfCore(ViewImpl<T> view) { return Source.View.HasRowsOf(view); }

		/// <summary>
		/// The count is the size of the subclass's row collection.
		/// </summary>
		protected sealed override int GetCount() { return Rows.Count; }

		protected SelectionView(UnaryViewArguments<T> args, Function<T, bool> predicate)
			: base(args)
		{
			_originalPredicate = predicate;
			_predicate = predicate;
		}

		protected sealed override UnaryView<T, T> Clone(UnaryViewArguments<T> args)
		{
			return Clone(args, _predicate);
		}

		protected override IEnumerable<T> CreateQuery()
		{
			return Source.View.AsItems().Where(_predicate.AsDelegate());
		}

		LambdaExpression ISelection.Predicate { get { return _predicate.Expression; } }

		ISelection ISelection.Clone(IOperator newSource, LambdaExpression predicate)
		{
			// Reference equality on the expression lets an unchanged predicate keep its existing
			// Function object instead of building a new one.
			var newPredicate = ReferenceEquals(predicate, _predicate.Expression) ? _predicate : new Function<T, bool>(predicate);
			var newArgs = ViewArgs.Clone((ViewImpl<T>)newSource);
			return Clone(newArgs, newPredicate);
		}

		OperatorOrder ISelection.Order { get { return OperatorOrder.For(Order); } }

		bool ISelection.SupportsPreferredOrder { get { return false; } }

		ISelection ISelection.ApplyOrder(OperatorOrder order)
		{
			// Only a null order is accepted; a view that already does not preserve order is
			// returned as it is.
			if (order != null)
			{
				throw new NotSupportedException();
			}

			if (Order == ViewOrder.NotPreserved)
			{
				return this;
			}

			var args = ViewArgs.Clone();
			// A list type becomes an unordered SelectionListView, any other type a
			// SelectionSetView, both over cloned arguments.
			return Type == ViewType.List ? new SelectionListView<T>(args, _predicate, orderedRebuild: false) : (ISelection)new SelectionSetView<T>(args, _predicate);
		}

		protected override void RebuildCore()
		{
			// Events are switched off during the rebuild when the row collection supports it, and
			// the finally block turns them back on even if the predicate throws.
			var withEvents = Rows as IWithEvents;
			if (withEvents != null)
			{
				withEvents.DefaultRaiseEvents = false;
			}

			try
			{
				Rows.Clear();
				foreach (var item in Source.View)
				{
					if (DoesItemSatisfy(item.Item))
					{
						Rows.Add(item);
					}
				}
			}
			finally
			{
				if (withEvents != null)
				{
					withEvents.DefaultRaiseEvents = true;
				}
			}
		}

		protected sealed override IEnumerator<ViewRow<T>> GetEnumeratorCore()
		{
			return Rows.GetEnumerator();
		}

		private void ProcessChange(RowChange<T> change)
		{
			var row = change.Row;

			switch (change.Type)
			{
				case RowChangeType.Add:
					ProcessAddition(row, change.Ordinal);
					break;

				case RowChangeType.Replace:
				// A pinned row is not filtered again: if the view holds it, the change is passed
				// on with a corrected ordinal, otherwise it is dropped.
				case RowChangeType.Modify:
					// if changed item is pinned then for set it will be enough to just send ordinal upstream
					if (!change.Row.IsPinned)
					{
						ProcessEdit(change);
					}
					else if (Contains(change.Row))
					{
						FixOrdinal(ref change);
						OnChanged(change);
					}
				break;

				case RowChangeType.Remove:
					// For removals, the change's AlternativeItem is passed as the item the row
					// held before removal.
					ProcessRemove(row, change.AlternativeItem, change.Ordinal);
					break;
			}
		}

		private void FixOrdinal(ref RowChange<T> change)
		{
			// Ordinals are rewritten only when item ordinals were requested; then the row's index
			// in this view replaces the source ordinal if the two differ.
			if (!_provideItemOrdinals)
			{
				return;
			}

			var index = IndexOf(change.Row);
			if (index != change.Ordinal)
			{
				change = change.WithOrdinal(index);
			}
		}

		protected override void ProcessLog(SourceChanges<T> changes)
		{
			Trace.WriteLineIf(Tracing, "Start processing change log. Change count: {0}", changes.Count);
			Trace.IncrementIndent();

			// Changes are applied one at a time in log order, since each handler works on the view
			// state left by the one before it.
			foreach (var change in changes)
			{
				ProcessChange(change);
			}

			Trace.WriteLineIf(Tracing, "------- Change log processed");
			Trace.DecrementIndent();
		}

		protected override List<KeyValuePair<int?, LambdaExpression>> GetUsedExpressions()
		{
			var result = base.GetUsedExpressions();
			// The predicate is registered under key 0.
			result.Add(key: 0, value: _predicate.Expression);
			return result;
		}
	}
}
