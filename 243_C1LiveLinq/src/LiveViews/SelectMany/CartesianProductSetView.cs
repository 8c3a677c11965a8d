/*
 * Maintains a live Cartesian product of two views as an unordered set. Every result row is kept in
 * two mirrored two-level indexes: one keyed by outer row and then inner row, the other keyed by
 * inner row and then outer row. Each side's change log is applied by that side's index, which
 * creates, updates or removes result rows and patches the mirror so both stay consistent. Rows
 * made by AddNew are held apart in a temporary list until maintenance. Enumeration and count both
 * combine the outer index with that list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using C1.LiveLinq.LiveViews.Transformation;

namespace C1.LiveLinq.LiveViews.SelectMany
{
	internal class CartesianProductSetView<TOuter, TInner, TResult> : CartesianProductView<TOuter, TInner, TResult>
	{
		/// <summary>
		/// Index keyed by outer row, then inner row; its ResultCount is the view's count apart from
		/// pending new rows.
		/// </summary>
		private OuterItems _outerItems;
		/// <summary>
		/// Mirror index keyed by inner row, then outer row, holding the same result rows; it is the
		/// generic class with swapped type arguments, so one piece of code serves both sides.
		/// </summary>
		private CartesianProductSetView<TInner, TOuter, TResult>.OuterItems _innerItems;

		/// <summary>
		/// Rows created by AddNewCore that are not yet in either index.
		/// </summary>
		private TempNewRows<TResult> _tempNewRows;

		public CartesianProductSetView(BinaryViewArgs<TOuter, TInner> args, BinaryTransformation<TOuter, TInner, TResult> transformation)
			: base(args, transformation)
		{
		}

		protected override void Initialize()
		{
			// Both indexes are created before either is initialized, because each keeps a
			// reference to the other.
			_tempNewRows = new TempNewRows<TResult>(this);

			_outerItems = new OuterItems(true);
			_innerItems = new CartesianProductSetView<TInner, TOuter, TResult>.OuterItems(false);

			_outerItems.Init(this, Outer, Inner, _transformation, _innerItems);
			// The inner index treats the inner row as its own outer argument, so it gets a
			// reversed transformation that swaps the arguments back and routes its outer-edit
			// updates to the base transformation's inner-edit handling.
			_innerItems.Init(this, Inner, Outer, new ReversedBinaryTransformation<TInner, TOuter, TResult>(_transformation), _outerItems);

			base.Initialize();
		}

		protected override BinaryView<TOuter, TInner, TResult> Clone(BinaryViewArgs<TOuter, TInner> args)
		{
			return new CartesianProductSetView<TOuter, TInner, TResult>(args, _transformation.Clone());
		}

		protected override BinaryView<TOuter, TInner, TResult2> Clone<TResult2>(BinaryTransformation<TOuter, TInner, TResult2> transformation)
		{
			return new CartesianProductSetView<TOuter, TInner, TResult2>(ViewArgs.Clone(), transformation);
		}

		public override ViewType Type
		{
			get { return ViewType.Set; }
		}

		private static readonly bool Tracing = LiveLinq.Trace.IsEnabledFor(typeof(CartesianProductSetView<,,>));

		/// <summary>
		/// One side of the product: a two-level map from this side's rows to the other side's rows
		/// to result rows, plus a running result count. Instances come in a cross-linked pair, and
		/// adding or removing rows here also updates the partner.
		/// </summary>
		private class OuterItems : IEnumerable<ViewRow<TResult>>
		{
			private const bool Tracing = false;

			private ViewArgument<TOuter> _outer;
			private ViewArgument<TInner> _inner;
			private CartesianProductSetView<TInner, TOuter, TResult>.OuterItems _innerItems;
			private IBinaryTransformation<TOuter, TInner, TResult> _transformation;
			private ViewImpl<TResult> _owner;
			private readonly bool _isOuterSide;

			/// <summary>
			/// Internal so the partner can read it: AddItems pairs a new row with every key of the
			/// partner's map, including keys whose inner maps are empty.
			/// </summary>
			internal readonly DataStructures.Dictionary<ViewRow<TOuter>, ViewRow<TInner>, ViewRow<TResult>> _rows =
				new DataStructures.Dictionary<ViewRow<TOuter>, ViewRow<TInner>, ViewRow<TResult>>();

			public OuterItems(bool isOuterSide)
			{
				_isOuterSide = isOuterSide;
			}

			public void Init(ViewImpl<TResult> owner, ViewArgument<TOuter> outer, ViewArgument<TInner> inner,
			                 IBinaryTransformation<TOuter, TInner, TResult> transformation,
			                 CartesianProductSetView<TInner, TOuter, TResult>.OuterItems innerItems)
			{
				_owner = owner;
				_outer = outer;
				_inner = inner;
				_innerItems = innerItems;
				_transformation = transformation;
			}

			/// <summary>
			/// Throws InvalidOperationException when a change arrives for a row this index never
			/// recorded.
			/// </summary>
			private Dictionary<ViewRow<TInner>, ViewRow<TResult>> GetInnerMap(ViewRow<TOuter> row)
			{
				Dictionary<ViewRow<TInner>, ViewRow<TResult>> resultRows;
				if (!_rows.TryGetValue(row, out resultRows))
				{
					throw new InvalidOperationException(StringExtensions.InvariantFormat(EMCommon.ObservableSource_ItemWasNotAdded, row));
				}
				return resultRows;
			}

			public int ResultCount { get; set; }

			public IEnumerator<ViewRow<TResult>> GetEnumerator()
			{
				foreach (var innerMap in _rows.Values)
				{
					foreach (var val in innerMap.Values)
						yield return val;
				}
			}

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}

			/// <summary>
			/// Called by RebuildCore to fill the mirror; a duplicate inner key is turned into an
			/// InvalidOperationException about duplicates, and ResultCount is then left unchanged.
			/// </summary>
			public void AddPair(ViewRow<TOuter> outRow, ViewRow<TInner> inRow, ViewRow<TResult> result)
			{
				var innerDict = _rows.SafeGetInnerDictionary(outRow);
				try 
				{
					innerDict.Add(inRow, result);
					ResultCount += 1;
				}
				catch (ArgumentException)
				{
					throw new InvalidOperationException(StringExtensions.InvariantFormat(
						EMLiveViews.LiveViews_DuplicatesNotSupported, inRow));
				}
			}

			/// <summary>
			/// Drops one pair from this index only; the caller updates the partner and raises the
			/// notification.
			/// </summary>
			private void RemovePair(ViewRow<TOuter> outRow, ViewRow<TInner> inRow)
			{
				_rows.Remove(outRow, inRow);
				ResultCount -= 1;
			}

			internal void ProcessLog(ChangeMap<TOuter> changes)
			{
				// Removals run first, so edits and additions never touch a removed row. Because
				// the owner applies the outer log before the inner one, a new outer A and a new
				// inner X are paired exactly once: the outer pass skips X, which is not yet a key
				// of the inner index, and the inner pass then pairs X with A.
				RemoveItems(changes);
				if (_rows.Count > 0)
					ProcessEditedItems(changes);
				AddItems(changes);
			}

			private void RemoveItems(ChangeMap<TOuter> changes)
			{
				// An empty index has nothing to remove, so the loop is skipped.
				if (_rows.Count == 0)
					return;
				foreach (var chg in changes)
				{
					var entry = chg.Value;
					if (entry.Type == RowChangeType.Remove)
					{
						var outRow = chg.Key;
						var innerMap = GetInnerMap(outRow);

						if (innerMap.Count > 0)
						{
							foreach (var pair in innerMap)
							{
								var resRow = pair.Value;
								// A row edited before its removal first has each of its result
								// rows updated, passing whether that edit was a modification.
								if (entry.EditBeforeRemoving != null)
									_transformation.UpdateRowAfterOuterEdit(resRow, -1, entry.EditBeforeRemoving.IsModification);
								// The partner is keyed the other way round, so its pair is removed
								// as (partner row, this row).
								_innerItems.RemovePair(pair.Key, outRow);
							}
						}

						// Counts and the map entry are updated before the Remove notifications are
						// raised.
						ResultCount -= innerMap.Count;
						_rows.Remove(outRow);

						foreach (var resRow in innerMap.Values)
							_owner.OnChanged(resRow, RowChangeType.Remove);
					}
				}
			}

			private void ProcessEditedItems(ChangeMap<TOuter> outerChanges)
			{
				//foreach resrow where outer matches any of changes

				foreach (var outChange in outerChanges)
				{
					var entry = outChange.Value;

					if (entry.Type == RowChangeType.Modify || entry.Type == RowChangeType.Replace)
					{
						var outRow = outChange.Key; 

						// Modify and Replace both refresh every result row built from the edited
						// row; only Modify is flagged as a modification, and -1 is passed as the
						// ordinal.
						var isModification = entry.Type == RowChangeType.Modify;

						var innerMap = GetInnerMap(outRow);

						foreach (var resRow in innerMap.Values)
						{
							_transformation.UpdateRowAfterOuterEdit(resRow, -1, isModification);
						}
					}
				}
			}

			private void AddItems(ChangeMap<TOuter> changes)
			{
				Trace.IncrementIndent();
				foreach (var chg in changes)
				{
					var entry = chg.Value;
					if (entry.Type == RowChangeType.Add)
					{
						var outRow = chg.Key;
						var innerMap = AddMap(outRow);
						// Pairs the new row with every row the partner knows; e.g. with 3 partner
						// keys, 3 result rows are added and both ResultCounts grow by 3.
						foreach (var pair in _innerItems._rows)
						{
							var inRow = pair.Key;

							var resRow = CreateRow(outRow, inRow);
							Trace.WriteLineIf(false, "Adding {0}", resRow);
								
							innerMap.Add(inRow, resRow);
							// The same result row is stored in the partner's map under this row,
							// keeping the two indexes mirrored.
							pair.Value.Add(outRow, resRow);
							_innerItems.ResultCount++;
							ResultCount++;

							_owner.OnChanged(resRow, RowChangeType.Add);
						}
					}
				}
				Trace.DecrementIndent();
			}

			/// <summary>
			/// Raises no change notifications. With clearItems false the row keys stay with empty
			/// inner maps, so later additions on the other side still pair with them.
			/// </summary>
			public void ClearWithoutNotification(bool clearItems)
			{
				ResultCount = 0;
				if (clearItems)
					_rows.Clear();
				else
					foreach (var innerMap in _rows.Values)
						innerMap.Clear();
			}

			public Dictionary<ViewRow<TInner>, ViewRow<TResult>> AddMap(ViewRow<TOuter> row)
			{
				var dict = new Dictionary<ViewRow<TInner>, ViewRow<TResult>>();
				_rows.Add(row, dict);
				return dict;
			}

			public void ValidateAnyway()
			{
				// Invariants: the total equals outer count times inner count, each outer row has
				// one entry per inner row, and each stored item matches a fresh transform.
				if (ResultCount != _outer.View.Count * _inner.View.Count)
				{
					Ensure.Fail("Invalid result count");
				}

				foreach (ViewRow<TOuter> o in _outer)
				{
					Dictionary<ViewRow<TInner>, ViewRow<TResult>> dict;
					Ensure.That(_rows.TryGetValue(o, out dict));

					if (dict.Count != _inner.View.Count)
						Ensure.Fail("Invalid item count in inner map. Outer item = " + o);

					foreach (ViewRow<TInner> i in _inner.View)
					{
						var r = _transformation.Transform(o, i);
						if (!dict[i].ItemIs(r))
						{
							Ensure.Fail(StringExtensions.InvariantFormat("Invalid result. Items: {0} and {1}. Expected result: {2}, actual result: {3}", o, i, r, dict[i]));
						}
					}
				}
			}

			private ViewRow<TResult> CreateRow(ViewRow<TOuter> outRow, ViewRow<TInner> inRow)
			{
				// Both sides build a ResultRow with the view's outer row first. On the inner index
				// the type arguments are swapped, so inRow there is the view's outer row and the
				// owner is cast to the view's own type. The transformation on that side is the
				// reversed one, so Transform(outRow.Item, inRow.Item) still yields the result for
				// (outer, inner).
				if (_isOuterSide)
					return new CartesianProductView<TOuter, TInner, TResult>.ResultRow(outRow, inRow, _transformation.Transform(outRow.Item, inRow.Item), (CartesianProductView<TOuter, TInner, TResult>)_owner);
				return new CartesianProductView<TInner, TOuter, TResult>.ResultRow(inRow, outRow, _transformation.Transform(outRow.Item, inRow.Item), (CartesianProductView<TInner, TOuter, TResult>)_owner);
			}

		}

		protected override void ProcessLogs(ChangeMap<TOuter> outerChanges, ChangeMap<TInner> innerChanges)
		{
			// A null log means no changes on that side; the outer log is applied before the inner
			// one.
			if (outerChanges != null)
			{
				_outerItems.ProcessLog(outerChanges);
			}
			if (innerChanges != null)
			{
				_innerItems.ProcessLog(innerChanges);
			}
		}

		internal override bool MaintainFromLogs()
		{
			var res = base.MaintainFromLogs();
			MaintainNewRows();
			return res;
		}

		/// <summary>
		/// Pending new rows are re-evaluated after the regular logs; the last flag tells UpdateRow
		/// whether the inner side is the update side, and RemoveRowsWithDetachedSources then prunes
		/// the list.
		/// </summary>
		private void MaintainNewRows()
		{
			foreach (var row in _tempNewRows)
			{
				_transformation.UpdateRow(row, -1, true, UpdateSide == UpdateSide.Inner);
			}

			_tempNewRows.RemoveRowsWithDetachedSources();
		}

		protected override void AddNewCore(ViewImpl.ItemAddingOutput output)
		{
			using (DeferMaintenance())
			{
				ViewRow<TOuter> outRow;
				ViewRow<TInner> inRow;

				// Only the update side gets a real new item through AddNewTakePrimary, while the
				// other side contributes a fake row. The result goes to the temporary list rather
				// than the indexes, with maintenance deferred until the using block ends.
				if (UpdateSide == UpdateSide.Outer)
				{
					outRow = Outer.AddNewTakePrimary(output);
					inRow = Inner.FakeRow();
				}
				else
				{
					outRow = Outer.FakeRow();
					inRow = Inner.AddNewTakePrimary(output);
				}
				_tempNewRows.Add(CreateRow(outRow, inRow));
			}
		}

		protected override void RebuildCore()
		{
			_outerItems.ClearWithoutNotification(true);
			_innerItems.ClearWithoutNotification(true);

			if (Outer.View.Count > 0)
			{
				foreach (var outRow in Outer.View)
				{
					var innerMap = _outerItems.AddMap(outRow);
					// Added once per outer row; e.g. 3 outer and 2 inner rows give 3 × 2 = 6,
					// while the mirror's count reaches 6 one pair at a time through AddPair.
					_outerItems.ResultCount += Inner.View.Count;
					foreach (var inRow in Inner.View)
					{
						var resRow = CreateRow(outRow, inRow);
						innerMap.Add(inRow, resRow);
						_innerItems.AddPair(inRow, outRow, resRow);
					}
				}
			}
			else if(Inner.View.Count > 0)
			{
				// With no outer rows there are no pairs, but the inner rows are still registered
				// with empty maps so that outer rows added later are paired with them.
				foreach (var inRow in Inner.View)
				{
					_innerItems.AddMap(inRow);
				}
			}
		}

		protected override IEnumerator<ViewRow<TResult>> GetEnumeratorCore()
		{
			// Indexed result rows come first, in dictionary order, followed by pending new rows;
			// GetCount adds up the same two parts.
			return _outerItems.Concat<ViewRow<TResult>>(_tempNewRows).GetEnumerator(); 
		}

		protected override int GetCount()
		{
			return _outerItems.ResultCount + _tempNewRows.Count;
		}

		internal override void ValidateAnyway(bool suppressItemValidation)
		{
			// Pending logs are applied first, so the indexes match the argument views before
			// checking.
			Maintain(false);
			_outerItems.ValidateAnyway();
			_innerItems.ValidateAnyway();
			_tempNewRows.ValidateAnyway();
			base.ValidateAnyway(suppressItemValidation);
		}
	}
}
