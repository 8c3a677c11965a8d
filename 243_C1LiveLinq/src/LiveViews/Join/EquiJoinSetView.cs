/*
 * Maintains an inner equi-join as a live set view. Each pair of an outer row and an inner row with
 * equal selected keys yields one result row, and these pairs are kept current as change logs
 * arrive from either side. Two controllers of the same nested class are used, one with its type
 * arguments swapped. Each indexes its own side's rows by key and records, for each row, the
 * opposite rows it is matched with and the result row of each pair, so every pair is stored in
 * both controllers. Each log is handled in two phases: first removals and key-changing edits, then
 * additions matched against the other controller's index. Result rows removed while pinned are
 * held in a separate table; when one is re-created for the same source row, the change is reported
 * as a modify or replace instead of a remove followed by an add.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using C1.LiveLinq.DataStructures;
using C1.LiveLinq.LiveViews.Transformation;

namespace C1.LiveLinq.LiveViews.Join
{
	internal sealed class EquiJoinSetView<TOuter, TInner, TKey, TResult> : EquiJoinView<TOuter, TInner, TKey, TResult>
	{
		public override ViewType Type { get { return ViewType.Set; } }

		/// <summary>
		/// Indexes outer rows by key; each of its entries is keyed by an outer row and maps every
		/// matching inner row to the pair's result row.
		/// </summary>
		private OuterSideControllerBase _outerController;
		/// <summary>
		/// The same controller class closed with outer and inner swapped, so it indexes inner rows;
		/// the outer controller searches this one's key index when matching, and each controller
		/// adds and removes pairs in the other.
		/// </summary>
		private EquiJoinSetView<TInner, TOuter, TKey, TResult>.OuterSideControllerBase _innerController;

		private static readonly bool Tracing = Trace.IsEnabledFor(typeof(EquiJoinSetView<,,,>));
		/// <summary>
		/// Result rows removed while pinned, grouped by their update target row; they stay in the
		/// enumeration and count until re-created, or until a reset or rebuild clears them.
		/// </summary>
		private Dictionary<ViewRow, List<ViewRow<TResult>>> _pinnedRows = new Dictionary<ViewRow, List<ViewRow<TResult>>>();

		public EquiJoinSetView(JoinViewArgs<TOuter, TInner, TKey> args, BinaryTransformation<TOuter, TInner, TResult> transformation)
			: base(args, transformation)
		{
		}

		/// <summary>
		/// Both controllers must exist before either Init call, because each one is handed the
		/// other; they are wired before base.Initialize runs.
		/// </summary>
		protected override void Initialize()
		{
			_outerController = new OuterSideController(this);
			_innerController = new ReversedSideController(this);
			_outerController.Init(Outer, Inner, _innerController);
			_innerController.Init(Inner, Outer, _outerController);

			base.Initialize();
		}

		protected override BinaryView<TOuter, TInner, TResult> Clone(JoinViewArgs<TOuter, TInner, TKey> args)
		{
			return new EquiJoinSetView<TOuter, TInner, TKey, TResult>(args, _transformation.Clone());
		}

		/// <summary>
		/// Creates a clone of the current instance, but using a different transformation.
		/// </summary>
		protected override BinaryView<TOuter, TInner, TResult2> Clone<TResult2>(BinaryTransformation<TOuter, TInner, TResult2> transformation)
		{
			return new EquiJoinSetView<TOuter, TInner, TKey, TResult2>(ViewArgs.Clone(), transformation);
		}

		/// <summary>
		/// Outer changes are applied before inner ones, and only the outer pass iterates over a
		/// list copied from its change map. Pinned rows are refreshed before each side's pairs are
		/// rematched.
		/// </summary>
		protected override void ProcessLogs(ChangeMap<TOuter> outerChanges, ChangeMap<TInner> innerChanges)
		{
			Trace.WriteLineIf(Tracing, "Start processing logs");
			if (outerChanges != null)
			{
				MaintainPendingRemoves(outerChanges, isInner: false);
				_outerController.ProcessLog(outerChanges, isFirstProcessing: true);
			}
			if (innerChanges != null)
			{
				MaintainPendingRemoves(innerChanges, isInner: true);
				_innerController.ProcessLog(innerChanges, isFirstProcessing: false);
			}
			Trace.WriteLineIf(Tracing, "Finished processing logs");
		}

		/// <summary>
		/// Refreshes result rows pinned to source rows that were modified or replaced, but only for
		/// the log of the side named by UpdateSide; it passes whether the edit was a modification
		/// and which side it came from.
		/// </summary>
		private void MaintainPendingRemoves<T>(ChangeMap<T> changes, bool isInner)
		{
			if (_pinnedRows.Count == 0 || isInner != (UpdateSide == UpdateSide.Inner))
				return;

			var edit = isInner
				? UpdateSide.Inner
				: UpdateSide.Outer;
			foreach (var kvp in changes)
			{
				var changeType = kvp.Value.Type;
				if (changeType != RowChangeType.Modify && changeType != RowChangeType.Replace)
					continue;

				List<ViewRow<TResult>> pinnedUpdates;
				var key = (ViewRow) kvp.Key;
				if (UpdateSide != edit || !_pinnedRows.TryGetValue(key, out pinnedUpdates))
					continue;

				foreach (var pinned in pinnedUpdates)
				{
					_transformation.UpdateRow(pinned, -1, changeType == RowChangeType.Modify, isInner);
				}
			}
		}

		/// <summary>
		/// Unpins a result row. Returns false when the row has no update target or is not among
		/// that target's pinned rows; otherwise removes it and drops the target's list once it is
		/// empty, so the table never keeps empty lists.
		/// </summary>
		internal bool RemovePendingRemove(ViewRow<TResult> row)
		{
			var target = row.GetUpdateTarget();
			List<ViewRow<TResult>> pinnedRows;
			if (target == null || !_pinnedRows.TryGetValue(target, out pinnedRows) || !pinnedRows.Remove(row))
				return false;

			if (pinnedRows.Count == 0)
				_pinnedRows.Remove(target);

			return true;
		}

		/// <summary>
		/// A pinned row without an update target is not stored here, and OnChanged still withholds
		/// its removal.
		/// </summary>
		private void AddPendingRemove(ViewRow<TResult> row)
		{
			var srcRow = row.GetUpdateTarget();
			if (srcRow == null)
				return;

			List<ViewRow<TResult>> pinnedRows;
			if (!_pinnedRows.TryGetValue(srcRow, out pinnedRows))
				_pinnedRows[srcRow] = pinnedRows = new List<ViewRow<TResult>>();

			pinnedRows.Add(row);
		}

		/// <summary>
		/// Returns the earliest pinned row for the source row, or null for a null source or one
		/// with no pins.
		/// </summary>
		private ViewRow<TResult> GetFirstPinned(ViewRow srcRow)
		{
			List<ViewRow<TResult>> pinnedRows;
			return srcRow != null && _pinnedRows.TryGetValue(srcRow, out pinnedRows)
				? pinnedRows.FirstOrDefault()
				: null;
		}

		/// <summary>
		/// Intercepts result changes before they reach the base view. Example: a pinned row whose
		/// item goes from 5 to 7 is held on remove; when CreateRow reuses it, the following add
		/// becomes a Replace carrying 5, or a Modify if the item did not change.
		/// </summary>
		internal override void OnChanged(RowChange<TResult> change)
		{
			var row = (JoinRow) change.Row;
			switch (change.Type)
			{
				case RowChangeType.Remove:
					// A pinned row's removal is withheld from the base view, and the row is kept
					// in the pinned table instead.
					if (row.IsPinned)
					{
						AddPendingRemove(row);
						return;
					}
					break;

				case RowChangeType.Add:
					if (RemovePendingRemove(row))
					{
						if (object.Equals(row.OldItem, row.Item))
						{
							change = new RowChange<TResult>(change.Row, RowChangeType.Modify, -1, null);
						}
						else
						{
							change = new RowChange<TResult>(change.Row, RowChangeType.Replace, -1, row.OldItem);
						}
					}
					break;

				// A reset invalidates every pin, so the table is emptied before the reset is
				// forwarded.
				case RowChangeType.Reset:
					_pinnedRows.Clear();
					break;
			}

			base.OnChanged(change);
		}

		/// <summary>
		/// When an update side is set, a row pinned to that side's source row is reused instead of
		/// creating a new one. It is rebound to the new pair, and its previous item is saved in
		/// OldItem so OnChanged can choose between Modify and Replace.
		/// </summary>
		protected override JoinRow CreateRow(ViewRow<TOuter> outer, ViewRow<TInner> inner, TKey key, TResult result)
		{
			if (UpdateSide != UpdateSide.None)
			{
				ViewRow source = UpdateSide == UpdateSide.Outer ? (ViewRow) outer : inner;
				var pinnedRow = (JoinRow) GetFirstPinned(source);
				if (pinnedRow != null)
				{
					pinnedRow.Outer = outer;
					pinnedRow.Inner = inner;
					pinnedRow.OldItem = pinnedRow.Item;
					pinnedRow.Item = result;
					return pinnedRow;
				}
			}
			return base.CreateRow(outer, inner, key, result);
		}

		/// <summary>
		/// Adds a new primary row on the update side, pairs it with a fake row from the other side,
		/// and pins the result so it is tracked outside the controllers. The Add goes straight to
		/// the base OnChanged, skipping this class's override, which would otherwise unpin the row
		/// and turn the Add into a Modify or Replace.
		/// </summary>
		protected override void AddNewCore(ViewImpl.ItemAddingOutput output)
		{
			using (DeferMaintenance())
			{
				ViewRow<TOuter> outer;
				ViewRow<TInner> inner;
				if (UpdateSide == UpdateSide.Outer)
				{
					outer = Outer.AddNewTakePrimary(output);
					inner = Inner.FakeRow();
				}
				else
				{
					outer = Outer.FakeRow();
					inner = Inner.AddNewTakePrimary(output);
				}
				var row = (JoinRow) CreateRow(outer, inner);
				row.MarkAsPendingPrimaryRow();
				AddPendingRemove(row);
				base.OnChanged(new RowChange<TResult>(row, RowChangeType.Add, -1, null));
			}
		}

		/// <summary>
		/// Discards pins and resets both controllers to unmatched entries for every current row. It
		/// then registers each join row from the rebuild source in both controllers, so they hold
		/// the same pairs.
		/// </summary>
		protected override void RebuildCore()
		{
			Trace.WriteLineIf(Tracing, "Start");
			Trace.IncrementIndent();

			_pinnedRows.Clear();
			_outerController.Clear();
			_innerController.Clear();
			foreach (JoinRow match in _rebuildSource)
			{
				Trace.WriteLineIf(Tracing, "{0} + {1} = {2}", match.Outer, match.Inner, match.Item);
				_outerController.AddPair(match.Outer, match.Inner, match);
				_innerController.AddPair(match.Inner, match.Outer, match);
			}

			Trace.DecrementIndent();
			Trace.WriteLineIf(Tracing, "End");
		}

		/// <summary>
		/// Enumerates the pairs held by the inner controller, which are the same pairs the outer
		/// one holds, followed by every pinned row.
		/// </summary>
		protected override IEnumerator<ViewRow<TResult>> GetEnumeratorCore()
		{
			foreach (var row in _innerController)
				yield return row;
			foreach (var kvp in _pinnedRows)
			{
				foreach (var item in kvp.Value)
					yield return item;
			}
		}

		/// <summary>
		/// Pair count plus pinned rows; the outer controller's count equals the inner one's because
		/// every pair is added to and removed from both.
		/// </summary>
		protected override int GetCount()
		{
			return _outerController.Count + _pinnedRows.Values.Sum(l => l.Count);
		}

		internal override void ValidateAnyway(bool suppressItemValidation)
		{
			base.ValidateAnyway(suppressItemValidation);
			_outerController.Validate();
			_innerController.Validate();
		}

		/// <summary>
		/// From this controller's side the opposite rows are the real inner rows, so it sets
		/// JoinRow.Inner and passes its arguments through unchanged.
		/// </summary>
		private sealed class OuterSideController : OuterSideControllerBase
		{
			private readonly EquiJoinSetView<TOuter, TInner, TKey, TResult> _owner;

			public OuterSideController(EquiJoinSetView<TOuter, TInner, TKey, TResult> owner)
				: base(owner, owner._transformation)
			{
				_owner = owner;
			}

			public override void SetInner(ViewRow<TResult> result, ViewRow<TInner> innerRow)
			{
				((JoinRow) result).Inner = innerRow;
			}

			public override ViewRow<TResult> CreateResultRow(ViewRow<TOuter> outer, ViewRow<TInner> inner)
			{
				return _owner.CreateRow(outer, inner);
			}
		}

		/// <summary>
		/// Here the real inner rows play the outer role, so the transformation is wrapped in a
		/// reversed one, rebinding sets JoinRow.Outer, and arguments are swapped back before a row
		/// is created.
		/// </summary>
		private sealed class ReversedSideController : EquiJoinSetView<TInner, TOuter, TKey, TResult>.OuterSideControllerBase
		{
			private readonly EquiJoinSetView<TOuter, TInner, TKey, TResult> _owner;

			public ReversedSideController(EquiJoinSetView<TOuter, TInner, TKey, TResult> owner)
				: base(owner, new ReversedBinaryTransformation<TInner, TOuter, TResult>(owner._transformation))
			{
				_owner = owner;
			}

			public override void SetInner(ViewRow<TResult> result, ViewRow<TOuter> innerRow)
			{
				((JoinRow) result).Outer = innerRow;
			}

			public override ViewRow<TResult> CreateResultRow(ViewRow<TInner> outer, ViewRow<TOuter> inner)
			{
				return _owner.CreateRow(inner, outer);
			}
		}

		/// <summary>
		/// Matches rows of its own side, called outer here, against the other controller's rows
		/// with equal keys; each own row has an Entry holding its key, its matched opposite rows
		/// and their result rows.
		/// </summary>
		private abstract class OuterSideControllerBase : IEnumerable<ViewRow<TResult>>
		{
			/// <summary>
			/// One pending match job from the removal phase: the own row, its key, whether it is an
			/// edit with an existing entry, and, for an edit, the queue of old result rows to
			/// recycle.
			/// </summary>
			private struct Addition
			{
				public ViewRow<TOuter> Outer;
				public bool IsEdit;
				public Entry Entry;
				public TKey Key;
				public Queue<ViewRow<TResult>> RemovedResultRows;
			}

			private JoinSide<TOuter, TKey> _outer;
			private JoinSide<TInner, TKey> _inner;
			private EquiJoinSetView<TInner, TOuter, TKey, TResult>.OuterSideControllerBase _innerController;

			public abstract void SetInner(ViewRow<TResult> result, ViewRow<TInner> innerRow);

			public abstract ViewRow<TResult> CreateResultRow(ViewRow<TOuter> outer, ViewRow<TInner> inner);

			/// <summary>
			/// Number of pairs held, not the number of own rows.
			/// </summary>
			public int Count
			{
				get; private set;
			}

			/// <summary>
			/// Precondition: the row is listed under this key. When it is the only row there, the
			/// whole key is dropped, so the index never holds empty lists.
			/// </summary>
			private void RemoveFromIndex(TKey key, ViewRow<TOuter> row)
			{
				var rows = _rowIndex[key];
				if (rows.Count == 1)
				{
					_rowIndex.Remove(key);
				}
				else
				{
					rows.Remove(row);
				}
			}

			private void AddToIndex(TKey key, ViewRow<TOuter> row)
			{
				LinkedList<ViewRow<TOuter>> rows;
				if (!_rowIndex.TryGetValue(key, out rows))
				{
					_rowIndex[key] = rows = new LinkedList<ViewRow<TOuter>>();
				}
				rows.AddLast(row);
			}

			/// <summary>
			/// Rows stays null until the own row gets its first match, so any reader must allow for
			/// null.
			/// </summary>
			public class Entry
			{
				public Dictionary<ViewRow<TInner>, ViewRow<TResult>> Rows;
				public TKey Key;

				public void InitRows()
				{
					Rows = new Dictionary<ViewRow<TInner>, ViewRow<TResult>>();
				}

				internal void EnsureRowsInitialized()
				{
					if (Rows == null)
						InitRows();
				}

				public bool KeyIs(TKey key)
				{
					return EqualityComparer<TKey>.Default.Equals(key, Key);
				}

				public Entry(TKey key)
				{
					Rows = null;
					Key = key;
				}
			}

			/// <summary>
			/// After Clear or change processing, every current own row has an entry here, whether
			/// matched or not.
			/// </summary>
			private readonly Dictionary<ViewRow<TOuter>, Entry> _rows = new Dictionary<ViewRow<TOuter>, Entry>();
			/// <summary>
			/// Key to own rows with that key, in insertion order; a null key can be stored, but
			/// AddItems never looks one up.
			/// </summary>
			private readonly DictionaryWithNullKeySupport<TKey, LinkedList<ViewRow<TOuter>>> _rowIndex = new DictionaryWithNullKeySupport<TKey, LinkedList<ViewRow<TOuter>>>();

			private readonly ViewImpl<TResult> _owner;
			private readonly IBinaryTransformation<TOuter, TInner, TResult> _transformation;

			protected OuterSideControllerBase(ViewImpl<TResult> owner, IBinaryTransformation<TOuter, TInner, TResult> transformation)
			{
				_transformation = transformation;
				_owner = owner;
			}

			/// <summary>
			/// Must run before processing, which reads both sides and the opposite controller.
			/// </summary>
			public void Init(JoinSide<TOuter, TKey> outer, JoinSide<TInner, TKey> inner, EquiJoinSetView<TInner, TOuter, TKey, TResult>.OuterSideControllerBase innerController)
			{
				_outer = outer;
				_inner = inner;
				_innerController = innerController;
			}

			public IEnumerator<ViewRow<TResult>> GetEnumerator()
			{
				foreach (var entry in _rows.Values)
				{
					if (entry.Rows != null)
					{
						foreach (var item in entry.Rows.Values)
						{
							yield return item;
						}
					}
				}
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}

			/// <summary>
			/// Throws InvalidOperationException for a row that has no entry, meaning it was never
			/// added.
			/// </summary>
			private Entry GetEntry(ViewRow<TOuter> outRow)
			{
				Entry entry;
				if (!_rows.TryGetValue(outRow, out entry))
					throw new InvalidOperationException(EMCommon.ObservableSource_ItemWasNotAdded.InvariantFormat(outRow));

				return entry;
			}

			/// <summary>
			/// Removes the pair from this side only; the caller removes it from the opposite
			/// controller and keeps Count in step there.
			/// </summary>
			public void RemovePair(ViewRow<TOuter> outRow, ViewRow<TInner> inRow)
			{
				Entry existing;
				if (!_rows.TryGetValue(outRow, out existing))
					Ensure.Fail();

				if(!existing.Rows.Remove(inRow))
					Ensure.Fail();
				Count--;
			}

			/// <summary>
			/// Creates the entry and index record when a row is first seen, so a rebuild can add
			/// pairs for rows in any order; Dictionary.Add throws if this opposite row is already
			/// paired with the row.
			/// </summary>
			public void AddPair(ViewRow<TOuter> outRow, ViewRow<TInner> inRow, ViewRow<TResult> result)
			{
				Entry outRowEntry;
				if (!_rows.TryGetValue(outRow, out outRowEntry))
				{
					outRowEntry = new Entry(_outer.SelectKey(outRow));
					_rows.Add(outRow, outRowEntry);
					AddToIndex(outRowEntry.Key, outRow);
				}
				outRowEntry.EnsureRowsInitialized();
				outRowEntry.Rows.Add(inRow, result);
				Count++;
			}

			/// <summary>
			/// Every own row gets a fresh unmatched entry under its current key, so later Modify,
			/// Replace and Remove changes can find it.
			/// </summary>
			public void Clear()
			{
				_rows.Clear();
				_rowIndex.Clear();

				foreach (var row in _outer)
				{
					var key = _outer.SelectKey(row);
					_rows.Add(row, new Entry(key));
					AddToIndex(key, row);
				}
				Count = 0;
			}

			/// <summary>
			/// Each existing result is updated for the edit first. If the key is unchanged, the
			/// matches stay valid, so the change is marked Skip and nothing is rematched. Otherwise
			/// the row moves to its new key in the index, its pairs are removed from both
			/// controllers, and its result rows are queued for AddItems to recycle.
			/// </summary>
			private void ProcessEdit(ViewRow<TOuter> outRow, ChangeMap<TOuter>.Entry change, List<Addition> additions)
			{
				var entry = GetEntry(outRow);
				if (entry.Rows != null)
				{
					foreach (var row in entry.Rows.Values)
					{
						_transformation.UpdateRowAfterOuterEdit(row, -1, change.Type != RowChangeType.Replace);
					}
				}

				// See if the key changed
				var key = _outer.SelectKey(outRow);
				if (entry.KeyIs(key))
				{
					change.Type = RowChangeType.Skip;
					return;
				}
				RemoveFromIndex(entry.Key, outRow);

				entry.Key = key;

				AddToIndex(entry.Key, outRow);
				
				Queue<ViewRow<TResult>> removedResultRows = null;
				if (entry.Rows != null)
				{
					// Remove all matches, since the key of the outer row changed
					removedResultRows = new Queue<ViewRow<TResult>>();
					foreach (var kvp in entry.Rows)
					{
						var innerRow = kvp.Key;
						var pair = kvp.Value;
						Trace.WriteLineIf(Tracing, "Old match: {0}", outRow);
						removedResultRows.Enqueue(pair);
						

						_innerController.RemovePair(innerRow, outRow);
					}
					// This side drops all its pairs at once; the opposite controller lost them one
					// at a time above.
					Count -= entry.Rows.Count;
					entry.Rows.Clear();
				}

				// Re-add the row with its new key
				additions.Add(new Addition
				{
					Outer = outRow,
					IsEdit = true,
					Entry = entry,
					Key = key,
					RemovedResultRows = removedResultRows
				});
			}

			/// <summary>
			/// Unlinks every match from the opposite controller and drops the row's entry and index
			/// record before raising Remove for each result row. entry.Rows is not cleared, so the
			/// results can still be listed after the entry is gone.
			/// </summary>
			private void ProcessRemove(ViewRow<TOuter> outRow, EditInfo editBeforeChange)
			{
				Trace.WriteLineIf(Tracing, "Item = {0}", outRow);
				var entry = GetEntry(outRow);
				if (entry.Rows == null || entry.Rows.Count == 0)
				{
					Trace.WriteLineIf(Tracing, "No matches found");
				}
				else
				{
					foreach (var kvp in entry.Rows)
					{
						// Remove all rows this item has been matched with
						var innerRow = kvp.Key;
						var pair = kvp.Value;
						Trace.WriteLineIf(Tracing, "Matching another item: {0}", innerRow);

						// Results are updated with the pre-removal edit only when the source view
						// keeps a deleted state and an edit was recorded.
						if (_outer.View.IsDeletedStateAvailable && editBeforeChange != null)
							_transformation.UpdateRowAfterOuterEdit(pair, -1, editBeforeChange.IsModification);

						_innerController.RemovePair(innerRow, outRow);
					}
					Count -= entry.Rows.Count;
					Trace.WriteLineIf(Tracing, "New count: {0}", Count);
				}
				_rows.Remove(outRow);
				RemoveFromIndex(entry.Key, outRow);

				if (entry.Rows != null && entry.Rows.Count >= 0)
					foreach (var row in entry.Rows.Values)
						_owner.OnChanged(row, RowChangeType.Remove);
			}

			/// <summary>
			/// First phase of a log: removals and key-changing edits are applied in map order while
			/// additions and re-keyed rows are collected, so matching runs only after every removal
			/// in the log. Reset entries are ignored, and an unknown change type throws
			/// ArgumentOutOfRangeException.
			/// </summary>
			private List<Addition> RemoveItems(ChangeMap<TOuter> changes, bool isFirstProcessing)
			{
				var additions = new List<Addition>(changes.Count);
				
				// With isFirstProcessing set, the map is copied to a list before iterating;
				// otherwise it is iterated directly.
				var source = isFirstProcessing 
					? changes.ToList() 
					: changes.AsEnumerable();

				foreach (var kvp in source)
				{
					var outRow = kvp.Key;
					var change = kvp.Value;
					switch (change.Type)
					{
						case RowChangeType.Modify:
						case RowChangeType.Replace:
							ProcessEdit(outRow, change, additions);
							break;

						case RowChangeType.Remove:
							ProcessRemove(outRow, change.EditBeforeRemoving);
							break;

						case RowChangeType.Add:
							additions.Add(new Addition
							{
								Outer = outRow,
								IsEdit = false,
								Key = _outer.SelectKey(outRow)
							});
							break;

						case RowChangeType.Reset:
							break;

						default:
							throw new ArgumentOutOfRangeException();
					}
				}
				return additions;
			}
		 
			/// <summary>
			/// Second phase. For each addition, matching opposite rows come from the other
			/// controller's key index, and a null key never matches. Each match reuses a queued
			/// result row from the edit while any remain and raises Replace with its old item;
			/// otherwise it creates a row and raises Add. Example: a row with 3 matches under its
			/// old key and 1 under its new key recycles 1 result row and removes the other 2; with
			/// 4 new matches it recycles 3 and creates 1.
			/// </summary>
			private void AddItems(IEnumerable<Addition> additions)
			{
				foreach (var tuple in additions)
				{
					var row = tuple.Outer;
					var key = tuple.Key;
					Trace.WriteLineIf(Tracing, "Row = {0}, Key = {1}", row, key);
					Entry entry;
					if (tuple.IsEdit)
					{
						entry = _rows[row];// already exists
					}
					else
					{
						entry = new Entry(key);
						_rows.Add(row, entry);
						AddToIndex(key, row);
					}

					var innerRows = Enumerable.Empty<ViewRow<TInner>>();
					LinkedList<ViewRow<TInner>> matchingInnerItems;
					if (key != null && _innerController._rowIndex.TryGetValue(key, out matchingInnerItems))
					{
						innerRows = matchingInnerItems;
					}
					// Enumerating by hand lets the Rows dictionary be created only when at least
					// one match exists.
					using (var innerEnumerator = innerRows.GetEnumerator())
					{
						if (!innerEnumerator.MoveNext())
						{
							Trace.WriteLineIf(Tracing, "No matches");
						}
						else
						{
							entry.EnsureRowsInitialized();
							Trace.WriteLineIf(Tracing, "Matches:");
							Trace.IncrementIndent();
							do
							{
								var innerRow = innerEnumerator.Current;
								Trace.WriteLineIf(Tracing, "Inner item: {0}", innerRow);
								var removedResultRow = false;

								// Recycle rows that have been removed
								ViewRow<TResult> result;
								TResult oldItem = default(TResult);
								if (tuple.RemovedResultRows != null && tuple.RemovedResultRows.Count > 0)
								{
									removedResultRow = true;
									result = tuple.RemovedResultRows.Dequeue();
									oldItem = result.Item;
									// The recycled row is rebound to the new opposite row and its
									// item is recomputed; oldItem keeps the previous value for the
									// Replace notification.
									SetInner(result, innerRow);
									result.Item = _transformation.Transform(row.Item, innerRow.Item);
								}
								else
								{
									result = CreateResultRow(row, innerRow);
								}

								// Each pair is registered in both controllers to keep their pairs
								// and counts equal.
								_innerController.AddPair(innerRow, row, result);
								entry.Rows.Add(innerRow, result);
								Count++;

								if (removedResultRow)
								{
									_owner.OnReplaced(result, oldItem);
								}
								else
								{
									_owner.OnChanged(result, RowChangeType.Add);
								}
							} while (innerEnumerator.MoveNext());
							Trace.DecrementIndent();
							Trace.WriteLineIf(Tracing, "--------");
						}
					}
					// Remove surplus items left from an edit
					if (tuple.RemovedResultRows != null)
					{
						while (tuple.RemovedResultRows.Count > 0)
							_owner.OnChanged(tuple.RemovedResultRows.Dequeue(), RowChangeType.Remove);
					}
				}
			}

			/// <summary>
			/// Runs both phases; the addition phase is skipped when nothing was added or re-keyed.
			/// </summary>
			public void ProcessLog(ChangeMap<TOuter> outerChanges, bool isFirstProcessing)
			{
				var additions = RemoveItems(outerChanges, isFirstProcessing);
				if (additions.Count > 0)
					AddItems(additions);
			}

			/// <summary>
			/// Consistency check. Every own row's entry must carry the row's current key, and a
			/// null key must have no pairs. The matched opposite rows must be exactly those with an
			/// equal key, and each stored result must equal a freshly created one.
			/// </summary>
			public void Validate()
			{
				var comparer = EqualityComparer<TKey>.Default;
				foreach (var row in _outer)
				{
					var entry = _rows[row];
					if (!comparer.Equals(_outer.SelectKey(row), entry.Key))
						Ensure.Fail("Invalid key in entry");

					var pairs = entry.Rows ?? new Dictionary<ViewRow<TInner>, ViewRow<TResult>>();
					if (entry.Key == null)
					{
						Ensure.That(pairs.Count == 0);
						continue;
					}

					Ensure.That(Sequence.SetEquals<ViewRow>(_inner.View.AsRowSequence().Where(r => EqualityComparer<TKey>.Default.Equals(_inner.SelectKey((ViewRow<TInner>) r), entry.Key)), pairs.Keys));

					foreach (var kvp in pairs)
					{
						var innerRow = kvp.Key;
						var pairRow = kvp.Value;
						var key = entry.Key;
						if (!comparer.Equals(key, _inner.SelectKey(innerRow)))
							Ensure.Fail("Invalid inner item in entry");

						var result = CreateResultRow(row, innerRow);
						if (!Equals(result.Item, pairRow.Item))
							Ensure.Fail("Invalid result in entry");
					}
				}
				Sequence.ReferenceEquals(_rows.Select(p => new { p.Value.Key, Row = p.Key }), _rowIndex.SelectMany(p => p.Value, (p, r) => new { p.Key, Row = r }));
			}
		}
	}
}
