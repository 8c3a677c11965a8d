using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.OpBagImpl;

namespace C1.LiveLinq.LiveViews.Aggregation
{
	// Provides common infrastructure for aggregation.
	// Can work:
	// 1. As a normal aggregation, with seed (func signature: TAccmulator FuncAdd(TAccumulator accumulator, TSourceImage sourceItem))
	// 2. As an "Aggregate" aggregation, without seed (func signature: TAccumulator FuncAdd(TAccumulator accumulator, TSourceItem item)). Never empty, GetValue throws if source is empty.
	internal abstract class AggregationViewImpl<TSource, TSourceImage, TAccumulate, TResult> : AggregationViewImpl<TSource, TResult>
	{
		private ViewImpl<TSource> _originalSource;
		private TAccumulate _accumulator;
		/// <summary>
		/// Keyed by row so a removal finds the image captured at add time, even after the row's
		/// item has since changed.
		/// </summary>
		protected Dictionary<ViewRow<TSource>, TSourceImage> _accumulatedRows; // cache the row instances to make sure we can always find them when removing
		private AggregationRow _row;

		// Accumulator function for adding new items:
		private readonly Function<TAccumulate, TSourceImage, TAccumulate> _funcAdd;
		// Accumulator function for removing item rows:
		private readonly Function<TAccumulate, TSourceImage, TAccumulate> _funcRemove;
		// Function used to check whether adding rows can fail
		protected readonly Function<TAccumulate, TSourceImage, bool> _funcRemoveDefined;
		// Function used to obtain data to be accumulated.
		protected readonly Function<TSource, TSourceImage> _selector;
		// Function used to produce final result from the accumulator:
		protected readonly Function<TAccumulate, TResult> _resultSelector;

		protected Function<TAccumulate, TSourceImage, TAccumulate> RawFuncAdd { get { return _funcAdd; } }
		protected Function<TAccumulate, TSourceImage, TAccumulate> RawFuncRemove { get { return _funcRemove; } }

		/// <summary>
		/// Set again whenever the last accumulated row is removed; a rebuild starts it at true and
		/// any non-null add clears it.
		/// </summary>
		private bool _empty = true; // in this case, current value is either default(TAccumulate) or seed(TAccumulate).
		/// <summary>
		/// Forces the next UpdateResult to store and announce the result even if it compares equal,
		/// e.g. after a switch between empty and non-empty.
		/// </summary>
		private bool _forceUpdateResult = true;

		protected AggregationViewImpl(ViewArgument<TSource> source, Function<TAccumulate, TSourceImage, TAccumulate> funcAdd, Function<TAccumulate, TSourceImage, TAccumulate> funcRemove, Function<TAccumulate, TSourceImage, bool> funcRemoveDefined, Function<TSource, TSourceImage> selector, Function<TAccumulate, TResult> resultSelector)
			: base(source)
		{
			_originalSource = source.View;
			_funcAdd = funcAdd;
			_funcRemove = funcRemove;
			_funcRemoveDefined = funcRemoveDefined;
			_selector = selector;
			_resultSelector = resultSelector;
		}

		#region Implementing ViewImpl
		/// <summary>
		/// The source must be maintainable, since this view is updated only from change logs and
		/// never re-queries lazily.
		/// </summary>
		protected override void Initialize()
		{
			if (!_originalSource.CanMaintain())
				throw new InvalidOperationException(EMLiveViews.AggregationView_CantBeMaintainedWithoutAttachView.InvariantFormat(this));

			// The source reference is needed only for the check above and is dropped afterwards.
			_originalSource = null;
			_row = new AggregationRow(this);
			_accumulatedRows = new Dictionary<ViewRow<TSource>, TSourceImage>();

			base.Initialize();
		}

		protected override IEnumerable<TResult> CreateQuery() { throw new NotImplementedException(); } // Should never be called because all operators should take the optimized path

		public override ViewOrder Order { get { return ViewOrder.NotPreserved; } }

		public override ViewOrder OrderForNewOperators { get { return ViewOrder.NotPreserved; } }

		public override ViewType Type { get { return ViewType.List; } }

		/// <summary>
		/// An aggregation always exposes exactly one row, even when the source is empty.
		/// </summary>
		protected override int GetCount() { return 1; }

		public override ViewRow<TResult> this[int ordinal] { get { return _row; } }

		protected override IEnumerator<ViewRow<TResult>> GetEnumeratorCore() { yield return _row; }

		public override void InitUpdaterProperties(UpdaterProperty[] properties) { ViewImpl.MakeNonUpdatable(properties); }
		public override Boolean IsDeletedStateAvailable { get { return true; } }

		protected override ViewRowPropertyDescriptorCollection CreateRowPropertyCollection() { return CreatePropertyCollection(ItemProperties); }

		protected override List<KeyValuePair<int?, LambdaExpression>> GetUsedExpressions()
		{
			var result = base.GetUsedExpressions();
			if (_resultSelector != null)
				result.Add(new KeyValuePair<int?, LambdaExpression>(0, _resultSelector.Expression));
			return result;
		}
		#endregion

		internal virtual bool CanProcessNulls { get { return false; } }

		#region Implementing AggregationViewImpl
		/// <summary>
		/// Brings the view up to date before reading. On an empty source, views that disallow empty
		/// throw or, with allowExceptions false, return default(TResult).
		/// </summary>
		public override TResult GetValue(bool allowExceptions = true)
		{
			Maintain(false);
			if (_empty && !IsEmptyAllowed)
			{
				if (allowExceptions)
					throw new InvalidOperationException(EMLiveViews.AggregationView_EmptySource.InvariantFormat(this));
				else
					return default(TResult);
			}
			return _row.Item;
		}

		/// <summary>
		/// Recomputes from scratch: clears the row cache, restores the seed or reset state, and
		/// then folds every row of the source again.
		/// </summary>
		protected override void RebuildCore()
		{
			_accumulatedRows.Clear();
			BeforeAccumulationSteps(ref _accumulator);
			var oldEmpty = _empty;
			// Go over all original source (_source.View):
			_empty = true;
			foreach (var viewRow in Source.View)
			{
				// Every row is cached, as an add caches it, so a later remove or modify finds it.
				AddAccumulatedRow(viewRow);
				// Add the row if it's not null:
				if (viewRow.Item != null || CanProcessNulls)
				{
					// The row is cached before it is folded, so the cache and the accumulator stay
					// in step.
					AccumulationStep(ref _accumulator, viewRow.Item, ref _empty);
				}
			}
			AfterAccumulationSteps(ref _accumulator, _empty);
			// A change in emptiness forces the result to be refreshed even when the selected value
			// happens to be equal.
			if (_empty != oldEmpty)
				_forceUpdateResult = true;

			UpdateResult(raiseEvents: false); // Don't raise events. They are only raised by the callers (Sort, Where, etc.)
		}

		protected virtual Boolean IsEmptyAllowed { get { return true; } }

		#endregion

		#region Accumulation steps and Selector helpers, used by both Rebuild and Maintenance

		// Following methods are called in this order: BeforeAccumulationSteps, [AccumulationStep zero or more times], AfterAccumulationSteps. Last three arguments should be updated in the functions.
		protected virtual void BeforeAccumulationSteps(ref TAccumulate accumulator)
		{
		}

		/// <summary>
		/// Subclasses override this to skip items, as the predicate count does, or to change how
		/// each item is added.
		/// </summary>
		protected virtual void AccumulationStep(ref TAccumulate accumulator, TSource sourceItem, ref bool empty)
		{
			accumulator = FuncAddSource(accumulator, sourceItem, ref empty);
		}

		protected virtual void AfterAccumulationSteps(ref TAccumulate accumulator, bool empty)
		{
		}

		/// <summary>
		/// Null items are skipped unless CanProcessNulls is true, so they never touch the
		/// accumulator.
		/// </summary>
		protected virtual TAccumulate FuncAddSource(TAccumulate a, TSource sourceItem, ref bool empty)
		{
			if (sourceItem == null && !CanProcessNulls)
				return a;
			var r = _selector.Invoke(sourceItem);
			return FuncAdd(a, r, ref empty);
		}

		protected virtual TAccumulate FuncRemoveSource(TAccumulate a, TSource sourceItem)
		{
			if (sourceItem == null && !CanProcessNulls)
				return a;
			var r = _selector.Invoke(sourceItem);
			return FuncRemove(a, r);
		}

		/// <summary>
		/// A skipped null counts as always removable, because it never contributed to the
		/// accumulator.
		/// </summary>
		protected virtual bool FuncRemoveDefinedSource(TAccumulate a, TSource sourceItem)
		{
			if (sourceItem == null && !CanProcessNulls)
				return true;
			var r = _selector.Invoke(sourceItem);
			return FuncRemoveDefined(a, r);
		}
		/// <summary>
		/// Only a non-null added image clears the empty flag.
		/// </summary>
		protected virtual TAccumulate FuncAdd(TAccumulate a, TSourceImage x, ref bool empty)
		{
			if (x == null && !CanProcessNulls)
				return a;
			empty = false;
			return _funcAdd.Invoke(a, x);
		}

		protected virtual TAccumulate FuncRemove(TAccumulate a, TSourceImage x)
		{
			if (x == null && !CanProcessNulls)
				return a;
			return _funcRemove.Invoke(a, x);
		}

		protected virtual bool FuncRemoveDefined(TAccumulate a, TSourceImage x)
		{
			if (x == null && !CanProcessNulls)
				return true;
			return _funcRemoveDefined.Invoke(a, x);
		}

		// Called only once, without raising events
		protected virtual TResult ResultSelector(TAccumulate a)
		{
			return _resultSelector.Invoke(a);
		}

		#endregion

		/// <summary>
		/// The first change that cannot be undone incrementally triggers a full rebuild. The
		/// rebuild already covers every later change in the batch, so the loop stops there.
		/// </summary>
		protected override void ProcessLog(SourceChanges<TSource> changes)
		{
			foreach (var chg in changes)
				if (ProcessChange(chg))
				{
					RebuildCore();
					break;
				}
			// Always update result
			UpdateResult();
		}

		/// <summary>
		/// Returns true when a rebuild is needed. Reset always needs one, and an add never does.
		/// </summary>
		private bool ProcessChange(RowChange<TSource> change)
		{
			switch (change.Type)
			{
				case RowChangeType.Reset:
					return true;
				case RowChangeType.Add:
					ProcessAdd(change.Row);
					break;
				case RowChangeType.Modify:
				case RowChangeType.Replace:
					// A modify or replace is handled as a remove followed by an add, and the
					// remove half may demand a rebuild.
					return ProcessModify(change.Row);
				case RowChangeType.Remove:
					return ProcessRemove(change.Row);
				default:
					throw new ArgumentOutOfRangeException("changeType");
			}

			return false;
		}

		// Invokes _resultSelector and raises ItemChanged event with periods if changed
		protected void UpdateResult()
		{
			UpdateResult(raiseEvents: true);
		}

		// Invokes _resultSelector and raises ItemChanged event with periods if changed
		protected void UpdateResult(bool raiseEvents)
		{
			var newResult = ResultSelector(_accumulator);
			if (!_empty && !_forceUpdateResult && _row.ItemIs(newResult))
				return;            

			_forceUpdateResult = false;
			var oldResult = _row.Item;
			_row.Item = newResult;
			if (raiseEvents)
				base.OnReplaced(_row, oldResult, 0);
		}

		/// <summary>
		/// The image is stored at add time, so a later removal subtracts exactly what was added.
		/// </summary>
		protected virtual void AddAccumulatedRow(ViewRow<TSource> row)
		{
			var x = _selector.Invoke(row.Item);
			// Clone priority items because we continue using them after updates.
			if (typeof(TSourceImage) == typeof(TSource) && !typeof(TSource).IsValueType)
				x = ObjectCloning.Clone<TSourceImage>(x);
			_accumulatedRows.Add(row, x);
		}

		// Removes the accumulated rows
		// Returns whether the row was really in the accumulation set
		protected virtual bool RemoveAccumulatedRow(ViewRow<TSource> row, out TSourceImage x)
		{
			if (!_accumulatedRows.TryGetValue(row, out x))
				throw new InvalidOperationException(EMCommon.ObservableSource_ItemWasNotAdded.InvariantFormat(row));

			_accumulatedRows.Remove(row);
			if (_accumulatedRows.Count == 0)
				_empty = true;
			return true;
		}

		private void ProcessAdd(ViewRow<TSource> row)
		{
			// Adding into an empty view must always publish a new result, even if it equals the
			// old default value.
			if (_empty) _forceUpdateResult = true;
			// Try add
			_accumulator = FuncAddSource(_accumulator, row.Item, ref _empty);
			// The fold runs before the row is cached, so a duplicate row throws only after the
			// accumulator has already changed.
			try { AddAccumulatedRow(row); }
			catch (ArgumentException)
			{
				// Dictionary.Add throws ArgumentException when added item never occured in original sequence.
				// this can happen in case when source contains duplicates (when distinct is not used) 
				// and add change for one of duplicates is processed before remove change. 
				// Supposedly this is a situation of source corruption.            
				throw new InvalidOperationException(EMLiveViews.LiveViews_DuplicatesNotSupported.InvariantFormat(row));
			}
		}

		private bool ProcessRemove(ViewRow<TSource> row)
		{
			TSourceImage x;
			// Remove from queue
			if (!RemoveAccumulatedRow(row, out x))
				return false;

			// Try remove
			return ProcessRemove(x);
		}

		private bool ProcessRemove(TSourceImage x)
		{
			if (x == null)
				return false; // Only possible if CanProcessNulls is false and we want to remove a null.

			// if removal an item in accumulation set were to result in empty set, rebuild from scratch
			if (!FuncRemoveDefined(_accumulator, x))
				return true;

			// Accumulate the remove - it's guaranteed not to empty the set
			_accumulator = FuncRemove(_accumulator, x);

			return false;
		}

		private bool ProcessModify(ViewRow<TSource> row)
		{
			// If the remove half needs a rebuild, the add half is skipped, because the rebuild
			// reads the modified row anyway.
			if (ProcessRemove(row))
				return true;
			ProcessAdd(row);
			return false;
		}

		#region Implementing ReadOnlyLiveViewTestable
		internal override IEnumerable<TResult> ExpectedValues
		{
			get
			{
				if (ExpectedValueFactory == null)
					throw new NotImplementedException();
				yield return ExpectedValueFactory(ExpectedValueFactorySource);
			}
		}

		internal override void ValidateAnyway(Boolean suppressItemValidation)
		{
			Maintain(false);
			// Check that the dictionary is synced with source:
			Ensure.AreEqual(Sequence.SetEquals((IEnumerable)_accumulatedRows, (IEnumerable)Source.View.AsRowSequence()));

			// Check that empty-ness is ok:
			Ensure.Implies(Source.View.Count == 0, _empty);

			// Check result:
			if (Source.View.Count == 0 && !IsEmptyAllowed) return;
			if (ExpectedValueFactory != null) base.ValidateAnyway(suppressItemValidation);            // GetValue checks for emptiness, so make sure the accumulator is going to be empty
		}
		#endregion

		private class AggregationRow : ViewRow<TResult>
		{
			public AggregationRow(AggregationViewImpl<TSource, TSourceImage, TAccumulate, TResult> owner) : base(default(TResult), owner)
			{
			}

			internal override ViewRow GetUpdateTarget() { return null; }
			public override void Delete() { throw new NotSupportedException(); }
			public override void EndEdit() { throw new NotSupportedException(); }
			public override void CancelEdit() { throw new NotSupportedException(); }
		}
	}

	/// <summary>
	/// Each rebuild starts again from the seed.
	/// </summary>
	internal class AggregationViewWithSeed<TSource, TSourceImage, TAccumulate, TResult> : AggregationViewImpl<TSource, TSourceImage, TAccumulate, TResult>
	{
		protected TAccumulate _seed;

		internal AggregationViewWithSeed(ViewArgument<TSource> source, TAccumulate seed, Function<TAccumulate, TSourceImage, TAccumulate> funcAdd, Function<TAccumulate, TSourceImage, TAccumulate> funcRemove, Function<TAccumulate, TSourceImage, bool> funcRemoveDefined, Function<TSource, TSourceImage> selector, Function<TAccumulate, TResult> resultSelector)
			: base(
				  source,
				  funcAdd, funcRemove, funcRemoveDefined,
				  selector,
				  resultSelector
			)
		{
			_seed = seed;
		}

		protected override UnaryView<TSource, TResult> Clone(ViewArgument<TSource> newSource)
		{
			return new AggregationViewWithSeed<TSource, TSourceImage, TAccumulate, TResult>(
				newSource,
				_seed,
				RawFuncAdd,
				RawFuncRemove,
				_funcRemoveDefined,
				_selector,
				_resultSelector
			);
		}

		protected override void BeforeAccumulationSteps(ref TAccumulate accumulator)
		{
			accumulator = _seed;
		}
	}

	/// <summary>
	/// Without a seed, the first non-null image becomes the accumulator itself. An empty source
	/// therefore has no value, and GetValue throws.
	/// </summary>
	internal class AggregationViewNoSeed<TSource, TAccumulate, TResult> : AggregationViewImpl<TSource, TAccumulate, TAccumulate, TResult>
	{
		internal AggregationViewNoSeed(ViewArgument<TSource> source, Function<TAccumulate, TAccumulate, TAccumulate> funcAdd, Function<TAccumulate, TAccumulate, TAccumulate> funcRemove, Function<TAccumulate, TAccumulate, bool> funcRemoveDefined, Function<TSource, TAccumulate> selector, Function<TAccumulate, TResult> resultSelector)
			: base(
				  source,
				  funcAdd, funcRemove, funcRemoveDefined,
				  selector, resultSelector)
		{
		}

		protected override UnaryView<TSource, TResult> Clone(ViewArgument<TSource> newSource)
		{
			return new AggregationViewNoSeed<TSource, TAccumulate, TResult>(
				newSource,
				RawFuncAdd,
				RawFuncRemove,
				_funcRemoveDefined,
				_selector,
				_resultSelector
			);
		}

		protected override TAccumulate FuncAdd(TAccumulate a, TAccumulate x, ref bool empty)
		{
			if (x == null)
				return a;
			// The first item replaces whatever the accumulator holds, whether that is a stale
			// value or a default one.
			if (empty)
			{
				empty = false;
				//includes both reset and seed cases
				return x;
			}

			return base.FuncAdd(a, x, ref empty);
		}

		protected override bool IsEmptyAllowed { get { return false; } }
	}

	internal class AggregationViewNoSeedNoSelector<TSource, TResult> : AggregationViewNoSeed<TSource, TSource, TResult>
	{
		internal AggregationViewNoSeedNoSelector(ViewArgument<TSource> source, Function<TSource, TSource, TSource> funcAdd, Function<TSource, TSource, TSource> funcRemove, Function<TSource, TSource, bool> funcRemoveDefined, Function<TSource, TResult> resultSelector)
			: base(
				source,
                funcAdd, funcRemove, funcRemoveDefined,
				IdentityFunction<TSource>.Function,
                resultSelector)
		{
		}
		protected override UnaryView<TSource, TResult> Clone(ViewArgument<TSource> newSource)
		{
			return new AggregationViewNoSeedNoSelector<TSource, TResult>(
				newSource,
				RawFuncAdd,
				RawFuncRemove,
				_funcRemoveDefined,
				_resultSelector
			);
		}
	}

	internal class AggregationViewSimple<T> : AggregationViewNoSeedNoSelector<T, T>
	{
		internal AggregationViewSimple(ViewArgument<T> source, Function<T, T, T> funcAdd, Function<T, T, T> funcRemove, Function<T, T, bool> funcRemoveDefined
		) : base(
			source,
			funcAdd, funcRemove, funcRemoveDefined,
			IdentityFunction<T>.Function
		)
		{
		}

		protected override UnaryView<T, T> Clone(ViewArgument<T> newSource)
		{
			return new AggregationViewSimple<T>(
				newSource,
				RawFuncAdd,
				RawFuncRemove,
				_funcRemoveDefined
			);
		}
	}

	// A key identifying an aggregation on a view
	internal class AggregationKey
	{
		/// <summary>
		/// Equal keys mean the same kind with structurally equal expressions, so one aggregation
		/// view can be shared per source.
		/// </summary>
		private AggregationKind _kind;
		private LambdaExpression[] _expressions;
		/// <summary>
		/// Parameters are compared by position, so lambdas that differ only in parameter names
		/// still match.
		/// </summary>
		private readonly ExpressionEqualityComparer _comparer = new ExpressionEqualityComparer(ExpressionComparisonOptions.ParametersByIndex);

		internal AggregationKey(AggregationKind kind)
		{
			_kind = kind;
		}

		internal AggregationKey(AggregationKind kind, params LambdaExpression[] expressions)
		{
			_kind = kind;
			_expressions = expressions;
		}

		public override bool Equals(object other)
		{
			var asKey = other as AggregationKey;
			if (asKey == null)
				return false;
			return Equals(asKey);
		}

		private bool Equals(AggregationKey other)
		{
			if (_kind != other._kind)
				return false;

			if ((_expressions == null) != (other._expressions == null))
				return false;

			if (_expressions == null)
				return true;

			if (_expressions.Length != other._expressions.Length)
				return false;

			for (int i = 0; i < _expressions.Length; ++i)
			{
				if (!_comparer.Equals(_expressions[i], other._expressions[i]))
					return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			var hashCode = _kind.GetHashCode();
			if (_expressions != null)
			{
				foreach (var lambda in _expressions)
				{
					// The multiply-and-xor mix makes the hash depend on the order of the
					// expressions, the same as Equals does.
					hashCode = (hashCode * 397) ^ _comparer.GetHashCode(lambda);
				}
			}
			return hashCode;
		}

		/// <summary>
		/// Reuses a cached view registered on the source's root op under an equal key, or creates
		/// one and registers it.
		/// </summary>
		internal static AggregationView<TSource, TResult> FindInSourceOrCreate<TSource, TResult>(View<TSource> source, AggregationKey key, Func<AggregationViewImpl<TSource, TResult>> createNewView)
		{
			var view = source.RootOp.DependentObjectsBag[key];
			Assert.IsNullOrIs<AggregationViewImpl<TSource, TResult>>(view);
			if (view == null)
			{
				view = createNewView();
				source.RootOp.DependentObjectsBag.Add(key, view);
			}
			var viewImpl = (AggregationViewImpl<TSource, TResult>)view;
			return viewImpl.Wrapper;
		}
		internal static AggregationView<TSource, TResult> FindInSourceOrCreate<TSource, TResult>(View<TSource> source, AggregationKind kind, Func<AggregationViewImpl<TSource, TResult>> createNewView)
		{
			return FindInSourceOrCreate(source, new AggregationKey(kind), createNewView);
		}
	}
}
