using System.Collections.Generic;
using System.Diagnostics;
using C1.LiveLinq.Expressions;
using SmartAssembly.Attributes;

namespace C1.LiveLinq.LiveViews.Selection
{
	/// <summary>
	/// Unordered filtered view; changes carry no meaningful ordinal.
	/// </summary>
	[DoNotObfuscate]
	internal sealed class SelectionSetView<T> : SelectionView<T>
	{
		private HashSet<ViewRow<T>> _rows;

		protected override ICollection<ViewRow<T>> Rows
		{
			[DebuggerStepThrough]
			get { return _rows; }
		}

		public SelectionSetView(UnaryViewArguments<T> args, Function<T, bool> predicate)
			: base(args.DestroyOrder(), predicate)
		{
		}

		protected override void Initialize()
		{
			_rows = new HashSet<ViewRow<T>>();
			base.Initialize();
		}

		protected override SelectionView<T> Clone(UnaryViewArguments<T> args, Function<T, bool> predicate)
		{
			return new SelectionSetView<T>(args, predicate);
		}

		public override ViewType Type
		{
			[DebuggerStepThrough]
			get { return ViewType.Set; }
		}

		protected override void ProcessAddition(ViewRow<T> row, int ordinal)
		{
			if (IsAddingNew || DoesItemSatisfy(row.Item))
			{
				_rows.Add(row);
				OnChanged(row, RowChangeType.Add);
			}
		}

		protected override void ProcessEdit(RowChange<T> change)
		{
			var row = change.Row;

			var oldIsInTheView = _rows.Contains(row); // we use row *IDENTITY* for that HashSet!
			var newIsInTheView = DoesItemSatisfy(row.Item);

			if (oldIsInTheView)
			{
				// Case (oldIsInTheView==true && newIsInTheView==false). The row leaves the view.
				if (!newIsInTheView)
				{
					// The removal carries the edited item as its item.
					var cloned = change.WithType(RowChangeType.Remove, change.Row.Item);
					// The Remove event is raised only if the row was actually in the set.
					if (_rows.Remove(row))
					{
						OnChanged(cloned);
					}
				}
				else
				{
					// Case (oldIsInTheView==true && newIsInTheView==true). Pass the change on.
					OnChanged(change);
				}
			}
				// Case(oldIsInTheView==false && newIsInTheView==true).
			else if (newIsInTheView)
			{
				_rows.Add(row);
				OnChanged(row, RowChangeType.Add);
			}

			// Case (oldIsInTheView==false && newIsInTheView==false): nothing to do.
		}

		protected override void ProcessRemove(ViewRow<T> row, T oldItem, int realOrdinal)
		{
			// We can use existing row in the set for sync broadcasting because we own set rows
			if (_rows.Remove(row))
			{
				// -1 is passed as the ordinal because a set has no positions.
				var change = new RowChange<T>(row, RowChangeType.Remove, -1, oldItem);
				OnChanged(change);
			}
		}
	}
}
