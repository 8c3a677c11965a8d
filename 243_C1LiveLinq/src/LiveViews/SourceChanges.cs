/*
 * Turns a run of change log entries into a batch of row changes for a view, and defines the row
 * change and edit records used for notifications. GetFrom walks the chain from a starting entry
 * into either ListChanges, which keeps every change in order, or SetChanges, which folds each
 * row's changes into one net entry; a Reset anywhere makes the batch the shared Reset. RowChange
 * carries one change and raises item or collection events from it.
 */
using System;
using SmartAssembly.Attributes;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace C1.LiveLinq.LiveViews
{
	internal abstract class SourceChanges<T> : IEnumerable<PastRowChange<T>>
	{
		[DoNotObfuscate]
		[DoNotPrune]
		public static SourceChanges<T> Reset = new ResetChange();
		public abstract IEnumerator<PastRowChange<T>> GetEnumerator();
		public abstract int Count { get; }
		public abstract void AddChange(ChangeLogEntry<T> change);

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public virtual bool IsReset
		{
			get { return false; }
		}

		/// <summary>
		/// Keeps changes in arrival order; a row's later Modify also folds its info into that row's
		/// first recorded entry, while the Modify itself is still appended.
		/// </summary>
		private class ListChanges : SourceChanges<T>
		{
			private readonly List<PastRowChange<T>> _changes;
			/// <summary>
			/// Maps each row to the index of its first Add, Modify or Replace entry; Remove entries
			/// are not tracked here.
			/// </summary>
			private readonly Dictionary<ViewRow<T>, DirtyItemInfo> _dirtyItems = new Dictionary<ViewRow<T>, DirtyItemInfo>();

			public ListChanges()
			{
				_changes = new List<PastRowChange<T>>();
			}

			public override IEnumerator<PastRowChange<T>> GetEnumerator()
			{
				// Skip entries stay stored and counted but are never enumerated.
				foreach(var c in _changes)
					if (c.Type != RowChangeType.Skip)
						yield return c;
			}

			public override int Count
			{
				get { return _changes.Count; }
			}

			public override void AddChange(ChangeLogEntry<T> change)
			{
				DirtyItemInfo currentStatus;
				switch (change.Type)
				{
					case RowChangeType.Add:
					{
						if (!_dirtyItems.TryGetValue(change.Row, out currentStatus))
							_dirtyItems.Add(change.Row, new DirtyItemInfo { IsNew = true, EntryOrdinal = _changes.Count });
						break;
					}
					case RowChangeType.Modify:
					case RowChangeType.Replace:
					{
						if (!_dirtyItems.TryGetValue(change.Row, out currentStatus))
							_dirtyItems.Add(change.Row, new DirtyItemInfo { EntryOrdinal = _changes.Count });
						else if(change.Type == RowChangeType.Modify)
						{
							// Example: row r gets Modify with info A at index 0, then Modify with
							// info B; entry 0 is rebuilt with MergeInfo(A, B), a list of A and B,
							// and B is also appended at index 1.
							var lastEntry = _changes[currentStatus.EntryOrdinal];
							var newInfo = MergeInfo(lastEntry.AdditonalInfo, change.AdditonalInfo);
							lastEntry = new PastRowChange<T>(lastEntry.Row, lastEntry.Type, 
								lastEntry.Ordinal, newInfo, lastEntry.Pinning);
							_changes[currentStatus.EntryOrdinal] = lastEntry;
						}
						break;
					}
				}
				_changes.Add(PastRowChange<T>.From(change));
			}

			private struct DirtyItemInfo
			{
				public bool IsNew;
				public int EntryOrdinal;
			}
		}

		public static SourceChanges<T> GetFrom(ChangeLogEntry<T> startWith, bool preserveOrder)
		{
			// A Reset at the start, or anywhere later in the chain, makes the result the shared
			// Reset and discards what was gathered.
			if (startWith.Type == RowChangeType.Reset)
				return Reset;

			SourceChanges<T> result;
			if (preserveOrder)
				result = new ListChanges();
			else result = new SetChanges();
			for(var item = startWith; item != null; item = item.NextChange)
			{
				if(item.Type == RowChangeType.Reset)
					return Reset;
				result.AddChange(item);
			}

			// A batch can end up empty, for example when SetChanges cancels an Add followed by a
			// Remove of the same row; then null is returned as for no changes.
			if (result.Count == 0) return null;
			return result;
		}

		public IEnumerable<PastRowChange<T>> OrderByChangeType()
		{
			// Sorts by the numeric value of RowChangeType, highest first; OrderByDescending is
			// stable, so changes of equal type keep their order.
			return this.OrderByDescending(c => (int)c.Type);
		}

		/// <summary>
		/// Equal or null sides collapse to one value, otherwise the values are gathered into an
		/// InfoList. When left already is an InfoList, right is appended to that same list, so left
		/// is changed: merging "a" and "b" gives a new list [a, b], and merging that list with "c"
		/// makes it [a, b, c].
		/// </summary>
		protected static object MergeInfo(object left, object right)
		{
			if (Equals(left, right))
				return left;
			if (left == null)
				return right;
			if (right == null)
				return left;
			var resultList = left as InfoList;
			if (!(left is InfoList))
			{
				resultList = new InfoList();
				resultList.Add(left);
			}
			resultList.Add(right);
			return resultList;
		}

		private class ResetChange : SourceChanges<T>
		{
			public override IEnumerator<PastRowChange<T>> GetEnumerator()
			{
				return EmptyEnumerator<PastRowChange<T>>.Instance;
			}

			public override bool IsReset
			{
				get { return true; }
			}

			public override int Count
			{
				get { return 0; }
			}

			public override void AddChange(ChangeLogEntry<T> change)
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Keeps at most one entry per row: a row's first change is stored as is, and later changes
		/// edit that entry in place through the helpers below, so the batch holds the net effect.
		/// </summary>
		internal class SetChanges : SourceChanges<T>
		{
			internal readonly ChangeMap<T> _changes = new ChangeMap<T>();

			public override IEnumerator<PastRowChange<T>> GetEnumerator()
			{
				return _changes.AsRowChanges().GetEnumerator();
			}

			public override int Count
			{
				get { return _changes.Count; }
			}

			public override void AddChange(ChangeLogEntry<T> change)
			{
				ChangeMap<T>.Entry prevChange;
				if (!_changes.TryGetValue(change.Row, out prevChange))
				{
					_changes.Add(change.Row, change.Type, change.AdditonalInfo, change.Pinning);
					return;
				}

				switch (change.Type)
				{
					case RowChangeType.Add:
						AddAddition(prevChange);
						break;
					case RowChangeType.Remove:
						AddRemove(change.Row, prevChange, change.Pinning);
						break;
					case RowChangeType.Modify:
						AddModification(prevChange, change.AdditonalInfo, change.Pinning);
						break;
					case RowChangeType.Replace:
						AddReplacement(prevChange, change.OldItem, change.Pinning);
						break;
				}
			}

			private static void AddReplacement(ChangeMap<T>.Entry prevChange, T oldItem, RowPinningState pinning)
			{
				// Only a pending Modify becomes a Replace carrying the old item; after Add,
				// Replace or Remove the entry is left unchanged.
				switch (prevChange.Type)
				{
					case RowChangeType.Modify:
						prevChange.Type = RowChangeType.Replace;
						prevChange.AdditionalInfo = oldItem;
						prevChange.Pinning = pinning;
						break;
				}
			}

			private static void AddModification(ChangeMap<T>.Entry prevChange, object additonalInfo, RowPinningState pinning)
			{
				// New info merges only into a pending Modify; after Add, Replace or Remove it is
				// dropped.
				switch (prevChange.Type)
				{
					case RowChangeType.Modify:
						prevChange.AdditionalInfo = MergeInfo(prevChange.AdditionalInfo, additonalInfo);
						prevChange.Pinning = pinning;
						break;
				}
			}

			private void AddRemove(ViewRow<T> row, ChangeMap<T>.Entry prevChange, RowPinningState pinning)
			{
				// Add then Remove cancels out and drops the row's entry. After Modify or Replace
				// the entry becomes a Remove with the earlier edit kept in EditBeforeRemoving; a
				// Modify's info is replaced by the row's current item, while a Replace keeps its
				// old item. A second Remove changes nothing.
				switch (prevChange.Type)
				{
					case RowChangeType.Add:
						_changes.Remove(row);
						break;
					case RowChangeType.Modify:
					case RowChangeType.Replace:
						prevChange.EditBeforeRemoving = new EditInfo(prevChange.Type == RowChangeType.Modify, prevChange.AdditionalInfo);
						if (prevChange.Type == RowChangeType.Modify)
							prevChange.AdditionalInfo = row.Item;
						prevChange.Type = RowChangeType.Remove;
						prevChange.Pinning = pinning;
						break;
				}
			}

			private static void AddAddition(ChangeMap<T>.Entry prevChange)
			{
				// Remove then Add becomes one Replace; an Add after any other pending type is
				// ignored.
				if (prevChange.Type == RowChangeType.Remove)
					prevChange.Type = RowChangeType.Replace;
			}
		}
	}

	/// <summary>
	/// One change to a view row with its type, ordinal (-1 by default) and additional info, which
	/// Replace uses as the replaced item. The With methods return the same instance when nothing
	/// differs, otherwise a copy.
	/// </summary>
	internal class RowChange<T>
	{
		public static readonly RowChange<T> Reset = new RowChange<T>(null, RowChangeType.Reset);

		public readonly ViewRow<T> Row;
		public readonly object AdditonalInfo;
		public readonly RowChangeType Type;
		public readonly int Ordinal;

		public T AlternativeItem { get { return (T) AdditonalInfo; } }

		public RowChange(ViewRow<T> row, RowChangeType type, int ordinal = -1, object additionalInfo = null)
		{
			Row = row;
			Type = type;
			Ordinal = ordinal;
			AdditonalInfo = additionalInfo;
		}

		public RowChange<T> WithOrdinal(int ordinal)
		{
			if (Ordinal == ordinal) return this;
			return new RowChange<T>(Row, Type, ordinal, AdditonalInfo);
		}

		public RowChange<T> WithType(RowChangeType type, object additionalInfo = null)
		{
			if (Type == type && AdditonalInfo == additionalInfo)
				return this;
			return new RowChange<T>(Row, type, Ordinal, additionalInfo);
		}

		public RowChange<T> WithAdditionalInfo(object additionalInfo)
		{
			if (AdditonalInfo == additionalInfo) return this;
			return new RowChange<T>(Row, Type, Ordinal, additionalInfo);
		}

		public SourceChangeEventArgs<ViewRow<T>> ToEventArgs()
		{
			return Type == RowChangeType.Reset ? SourceChangeEventArgs<ViewRow<T>>.Reset : 
				new RowChangeEventArgs<ViewRow<T>>(this);
		}

		public SourceChangeEventArgs<ViewRow> ToUntypedRowEventArgs()
		{
			return Type == RowChangeType.Reset ? SourceChangeEventArgs<ViewRow>.Reset : 
				new RowChangeEventArgs<ViewRow>(this);
		}

		public SourceChangeEventArgs<T> ToItemEventArgs()
		{
			return Type == RowChangeType.Reset ? SourceChangeEventArgs<T>.Reset : 
				new SourceChangeEventArgs<T>(Row.Item, Type.ToSourceChangeType(), Ordinal);
		}

		public static RowChange<T> From(SourceChangeEventArgs<ViewRow<T>> eventArgs)
		{
			// For a Remove, the removed row's item is kept as additional info.
			return new RowChange<T>(eventArgs.Item, eventArgs.ChangeType.ToRowChangeType(), eventArgs.Ordinal, 
				eventArgs.ChangeType == SourceChangeType.Remove ? eventArgs.Item.Item : null);
		}

		#region RowChangeEventArgs
		internal class RowChangeEventArgs<TRow> : SourceChangeEventArgs<TRow> where TRow : ViewRow
		{
			internal override object Details
			{
				get { return OriginalChange; }
				set { OriginalChange = (RowChange<T>) value; }
			}
			public RowChange<T> OriginalChange { get; private set; }
			public RowChangeEventArgs(TRow row, SourceChangeType changeType, int ordinal, RowChange<T> change)
				: base(row, changeType, ordinal)
			{
				OriginalChange = change;
			}

			public RowChangeEventArgs(RowChange<T> change)
				: this((object) change.Row as TRow, change.Type.ToSourceChangeType(), change.Ordinal, change)
			{
			}
		}
		#endregion
		internal static RowChange<T> Modification(ViewRow<T> row) { return Modification(row, -1); }
		internal static RowChange<T> Modification(ViewRow<T> row, int ordinal)
		{
			return new RowChange<T>(row, RowChangeType.Modify, ordinal);
		}
		public static RowChange<T> CreatePerformed(ViewRow<T> row, RowChangeType changeType, int ordinal)
		{
			// For a Replace, the row's ValueInternal at creation time is captured as additional
			// info.
			object addInfo = (changeType == RowChangeType.Replace) ? row.ValueInternal : null;
			return new RowChange<T>(row, changeType, ordinal, addInfo);
		}

		public override string ToString()
		{
			return string.Format("{0}Row={1}, Type={2}, Ordinal={3}{4}", "{", Row, Type, Ordinal, "}");
		}

		#region Change Raisers
		internal void RaiseItemEvents(object sender, EventHandler<SourceChangeEventArgs<T>> handler)
		{
			if (handler == null)
				return;
			// A Replace reaches item listeners as two events at the same ordinal: a Remove of
			// AlternativeItem, then an Add of the row's current item.
			if (Type != RowChangeType.Replace)
			{
				handler(sender, ToItemEventArgs());
				return;
			}

			handler(sender, new SourceChangeEventArgs<T>(AlternativeItem, SourceChangeType.Remove, Ordinal));
			handler(sender, new SourceChangeEventArgs<T>(Row.Item, SourceChangeType.Add, Ordinal));
		}

		internal void RaiseCollectionChanged(object sender,
			System.Collections.Specialized.NotifyCollectionChangedEventHandler handler)
		{
			if (handler == null) return;
			System.Collections.Specialized.NotifyCollectionChangedEventArgs listChangeArgs;

			var row = Row.ValueInternal;
			// Add, Remove, Replace and Reset map to the matching collection actions, with Replace
			// passing the row value as new item and AlternativeItem as old; any other type raises
			// nothing.
			switch (Type)
			{
				case RowChangeType.Add:
				case RowChangeType.Remove:
					listChangeArgs = new System.Collections.Specialized.NotifyCollectionChangedEventArgs(
						Type == RowChangeType.Add ? System.Collections.Specialized.NotifyCollectionChangedAction.Add :
						System.Collections.Specialized.NotifyCollectionChangedAction.Remove, row, Ordinal);
					break;
				case RowChangeType.Replace:
					listChangeArgs = new System.Collections.Specialized.NotifyCollectionChangedEventArgs(
						System.Collections.Specialized.NotifyCollectionChangedAction.Replace,
						row, AlternativeItem, Ordinal);
					break;
				case RowChangeType.Reset:
					listChangeArgs = new System.Collections.Specialized.NotifyCollectionChangedEventArgs(
						System.Collections.Specialized.NotifyCollectionChangedAction.Reset);
					break;
				default:
					listChangeArgs = null;
					break;
			}

			if (listChangeArgs != null)
				handler(sender, listChangeArgs);
		}
		#endregion
	}

	internal class EditInfo
	{
		/// <summary>
		/// Used by SetChanges to remember whether a row was modified or replaced before its
		/// removal, together with that edit's info.
		/// </summary>
		internal readonly bool IsModification;
		internal readonly object AdditionalInfo;
		public bool IsReplacement
		{
			get { return !IsModification; }
		}

		public EditInfo(bool isModification, object additionalInfo)
		{
			IsModification = isModification;
			AdditionalInfo = additionalInfo;
		}
	}
}
