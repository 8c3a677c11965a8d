/*
 * Keeps a live group join in which each outer row is paired with the group of inner rows sharing
 * its key, and the result is produced by a transformation from the outer item and that group's
 * wrapper. Two indexes stay in step: _innerKeys holds the last known key of every inner row, and
 * _rowIndex lists result rows by key. Inner adds, edits and removals find the affected rows by
 * key, update their groups in place and recompute results through AfterInnerGroupChange. Outer
 * edits recompute the key and swap in a fresh group. RebuildCore relies on the key map and rebuild
 * query that Initialize creates.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Reflection;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.LiveViews.Grouping;
using C1.LiveLinq.LiveViews.Relation;
using C1.LiveLinq.LiveViews.Transformation;
using C1.LiveLinq.Optimization.LogicalOperators;
using SmartAssembly.Attributes;

namespace C1.LiveLinq.LiveViews.Join
{
	internal abstract class GroupJoinView<TOuter, TInner, TKey, TResult> : JoinBaseView<TOuter, TInner, TKey, TResult>, IGroupingView<TInner, TKey, TInner>
	{
		/// <summary>
		/// One result row: the outer source row, its inner group and the transformed result. Key is
		/// read from Inners, so assigning a new group changes the row's key, and that is why
		/// ProcessOuterEdited removes the row from the index first.
		/// </summary>
		protected class Row : UnaryRow<TOuter, TResult>
		{
			public SimpleGroup<TInner, TKey, TInner> Inners;

			public ViewRow<TOuter> Outer
			{
				get
				{
					return Source;
				}
			}

			internal override object ArgItem2
			{
				get
				{
					// This is the same wrapper object that CreateRow passes to the transformation
					// as its second argument.
					return Inners.Wrapper;
				}
			}

			public TKey Key
			{
				get
				{
					return Inners.Key;
				}
			}

			public bool KeyIs(TKey key)
			{
				return EqualityComparer<TKey>.Default.Equals(Key, key);
			}

			internal Row(ViewRow<TOuter> source, SimpleGroup<TInner, TKey, TInner> inners, TResult result, GroupJoinView<TOuter, TInner, TKey, TResult> owner)
				: base(source, result, owner)
			{
				Inners = inners;
			}

			public override string ToString()
			{
				return string.Format("{0} Outer = {1}, Inners = {2} {3}", '{', Outer, Inners, '}');
			}
		}

		public class GroupJoinTransformation : BinaryTransformation<TOuter, GroupView<TKey, TInner>, TResult>
		{
			public GroupJoinTransformation(Function<TOuter, GroupView<TKey, TInner>, TResult> function, IViewResultInfo outerInfo, IViewResultInfo innerInfo)
				: base(function, outerInfo, innerInfo)
			{
			}

			public new GroupJoinTransformation Clone()
			{
				return (GroupJoinTransformation)base.Clone();
			}
		}

		new internal readonly GroupJoinTransformation _transformation;
		protected static readonly bool Tracing = Trace.IsEnabledFor(typeof(GroupJoinView<,,,>));
		/// <summary>
		/// Rows are indexed even when their key is null, since rebuild adds every outer row; the
		/// dictionary type accepts null keys.
		/// </summary>
		private readonly IDictionary<TKey, List<Row>> _rowIndex = new DataStructures.DictionaryWithNullKeySupport<TKey, List<Row>>();
		private GroupJoinResultInfo _argRefPreservation;
		/// <summary>
		/// Holds the key each inner row had when it was last processed, so that an edit or removal
		/// can find the rows of the old key after the item itself has changed.
		/// </summary>
		protected Dictionary<ViewRow<TInner>, TKey> _innerKeys;
		/// <summary>
		/// A deferred query over the current views, so each rebuild enumerates it again and sees
		/// fresh data.
		/// </summary>
		private IEnumerable<RebuildEntry> _rebuildQuery;

		protected abstract ICollection<Row> Rows
		{
			get;
		}

		#region Ctor
		protected GroupJoinView(JoinViewArgs<TOuter, TInner, TKey> args, GroupJoinTransformation transformation)
			: base(args)
		{
			// Only outer-side updates are accepted, so an inner update side fails at construction.
			if (UpdateSide == UpdateSide.Inner)
				throw new InvalidOperationException(EMLiveViews.GroupJoin_UpdateInnerSide);

			_transformation = transformation;
			_transformation.Owner = this;

			// If the outer key selector keeps a reference to its argument and the result uses the
			// inner group, the result is treated as linked to the outer argument, so outer edits
			// always raise a replace.
			if (Outer.DoesKeySelectorPreserveRefToArg() && _transformation.Function.Expression.DependsOnParameter(1))
				_transformation.PreservesRefToOuterArg = true;
		}
		#endregion

		#region Initialization
		protected override void Initialize()
		{
			_innerKeys = new Dictionary<ViewRow<TInner>, TKey>();
			foreach (var inRow in Inner.View)
				_innerKeys.Add(inRow, Inner.SelectKey(inRow));

			_rebuildQuery = Outer.View.GroupJoin(Inner.View, Outer.RowKeySelector.AsDelegate(), Inner.RowKeySelector.AsDelegate(), (o, i) => new RebuildEntry { Outer = o, Inners = i });

			// When the inner key selector is a plain property path, its descriptor becomes
			// SourceKeyProperty; otherwise that property stays null.
			var innerKeyPropPath = PropertyPath.From(Inner.KeySelector.Expression);
			if (innerKeyPropPath != null)
				SourceKeyProperty = Inner.View.Properties[innerKeyPropPath.Name];

			base.Initialize();
		}
		#endregion

		#region Logical Operator

		public override OperatorType OpType
		{
			get { return OperatorType.GroupJoin; }
		}
		#endregion

		#region Query

		/// <summary>
		/// Builds the non-live equivalent: the group parameter in the function body is replaced by
		/// CreateGroup(outerKey(o), ii).Wrapper. So (o, g) =&gt; f(o, g) becomes (o, ii) =&gt; f(o,
		/// CreateGroup(key(o), ii).Wrapper), which fits Enumerable.GroupJoin's raw inner sequence.
		/// </summary>
		protected override IEnumerable<TResult> CreateQuery()
		{
			var function = _transformation.Function;
			var outerArg = function.Parameter1;

			var innerParam = Expression.Parameter(typeof(IEnumerable<TInner>), "ii");
			var wrapperCall = Expression.Call(Expression.Constant(this), _createGroupMethod,
			                                  Outer.KeySelector.Expression.ExtractBody(outerArg), innerParam);
			var wrapperMemberAccess = Expression.Property(wrapperCall, "Wrapper");

			var cloneResult = function.Body.Replace(function.Parameter2, wrapperMemberAccess);

			var resultFunction = Lambda.Function<TOuter, IEnumerable<TInner>, TResult>(cloneResult, outerArg, innerParam);
			resultFunction = (Expression<Func<TOuter, IEnumerable<TInner>, TResult>>)resultFunction.EliminateNulls();

			return Outer.View.AsItems().GroupJoin(Inner.View.AsItems(), Outer.AsDelegate(), Inner.AsDelegate(), resultFunction.Compile());
		}
		#endregion

		/// <summary>
		/// Found by name and by the parameter types (TKey, IEnumerable&lt;TInner&gt;), which picks
		/// the private overload taking raw items; renaming it or changing its signature breaks
		/// CreateQuery.
		/// </summary>
		private static readonly MethodInfo _createGroupMethod = typeof (GroupJoinView<TOuter, TInner, TKey, TResult>).GetMethod("CreateGroup",
		                                                          BindingFlags.NonPublic | BindingFlags.Instance, null, new[] {
		                                                          	typeof (TKey), typeof (IEnumerable<TInner>)
		                                                          }, null);

		/// <summary>
		/// Linear scan of the whole key map on each call, and lazy, so it reflects the map as it is
		/// at enumeration time. A null key yields nothing.
		/// </summary>
		internal IEnumerable<ViewRow<TInner>> FindInners(TKey key)
		{
			if (key == null) yield break;
			foreach (var innerKeyPair in _innerKeys)
			{
				if (EqualityComparer<TKey>.Default.Equals(key, innerKeyPair.Value))
					yield return innerKeyPair.Key;
			}
		}

		ViewArgument<TInner> IGroupingView<TInner, TKey, TInner>.Source
		{
			get { return Inner; }
		}
		protected override int GetCount()
		{
			return Rows.Count;
		}
		TKey IGroupingView<TInner, TKey, TInner>.SelectKey(TInner item)
		{
			return Inner.SelectKey(item);
		}
		void IGroupingView<TInner, TKey, TInner>.ResetSourceLogs()
		{
			ResetSourceLogs();
		}
		UnaryTransformation<TInner, TInner> IGroupingView<TInner, TKey, TInner>.ElementTransformation
		{
			get { return IdentityUnaryTransformation<TInner>.Instance; }
		}
		public ViewRowPropertyDescriptorCollection ElementRowProperties
		{
			get { return Inner.View.Properties; }
		}
		public PropertyDescriptorCollection ElementProperties
		{
			get { return Inner.View.ItemProperties; }
		}
		ListenerTracker IGroupingView<TInner, TKey, TInner>.Listeners
		{
			get { return Listeners; }
		}
		public ViewRowPropertyDescriptor SourceKeyProperty
		{
			get;
			// Should be set after view is created
			set;
		}

		public override Transformation<TResult> Transformation
		{
			get
			{
				return _transformation;
			}
		}
		public override IViewResultInfo ResultInfo
		{
			get
			{
				// Created on first use and cached afterwards.
				return _argRefPreservation ?? (_argRefPreservation = new GroupJoinResultInfo(Outer.KeySelector, Outer.View.ResultInfo, _transformation));
			}
		}
		/// <summary>
		/// The row is filed under its current key, and that key must not change while the row is
		/// indexed, or RemoveRowFromMap will look in the wrong bucket.
		/// </summary>
		protected void AddRowToMap(Row row)
		{
			List<Row> rows;
			var key = row.Key;
			if (!_rowIndex.TryGetValue(key, out rows))
				_rowIndex[key] = rows = new List<Row>();
			rows.Add(row);
		}
		/// <summary>
		/// Returns false if the row is not under its key. A bucket that becomes empty is dropped,
		/// so the index holds no empty lists.
		/// </summary>
		protected bool RemoveRowFromMap(Row row)
		{
			List<Row> rows;
			if (!_rowIndex.TryGetValue(row.Key, out rows))
				return false;

			if (!rows.Remove(row))
				return false;

			if (rows.Count == 0)
			{
				Trace.WriteLineIf(Tracing, "Removing key from index: {0}", row.Key);
				_rowIndex.Remove(row.Key);
			}
			return true;
		}
		/// <summary>
		/// Returns rows associated with a given key
		/// </summary>
		protected IList<Row> RowsWithKey(TKey key)
		{
			List<Row> result;
			// The empty case returns a shared instance, so callers must not modify the list.
			return _rowIndex.TryGetValue(key, out result) ? result : EmptyArray<Row>.Instance;
		}
		/// <summary>
		/// Dictionary.Add throws ArgumentException when the same inner row is added twice; this is
		/// reported as an unsupported duplicate.
		/// </summary>
		protected void AddInnerKey(ViewRow<TInner> inRow, TKey key)
		{
			try
			{
				_innerKeys.Add(inRow, key);
			}
			catch (ArgumentException)
			{
				throw new InvalidOperationException(EMLiveViews.LiveViews_DuplicatesNotSupported.InvariantFormat(inRow));
			}
		}
		[DoNotObfuscate]
		protected SimpleGroup<TInner, TKey, TInner> CreateGroup(TKey key)
		{
			return CreateGroup(key, FindInners(key));
		}
		[DoNotObfuscate]
		private SimpleGroup<TInner, TKey, TInner> CreateGroup(TKey key, IEnumerable<TInner> inners)
		{
			return CreateGroup(key, inners.Select(x => (ViewRow<TInner>)new BaseDataRow<TInner>(x, Inner.View)));
		}
		protected SimpleGroup<TInner, TKey, TInner> CreateGroup(TKey key, IEnumerable<ViewRow<TInner>> inners)
		{
			// The group is filled with events off (false) because it is brand new and nothing
			// listens to it yet.
			var result = new SimpleGroup<TInner, TKey, TInner>(this, key);
			result.EnsureInitialized(false);
			foreach (var row in inners)
				result.AddInternal(row, false);
			return result;
		}
		protected Row CreateRow(ViewRow<TOuter> outItem)
		{
			return CreateRow(outItem, Outer.SelectKey(outItem));
		}
		protected Row CreateRow(ViewRow<TOuter> outItem, TKey key)
		{
			// A null key gets an empty group without scanning, matching the rule that null matches
			// nothing.
			var inners = key == null ? Enumerable.Empty<ViewRow<TInner>>() : FindInners(key);
			return CreateRow(outItem, key, inners);
		}
		protected Row CreateRow(ViewRow<TOuter> outItem, TKey key, IEnumerable<ViewRow<TInner>> inners)
		{
			var innersGroup = CreateGroup(key, inners);

			return new Row(outItem, innersGroup, _transformation.Transform(outItem.Item, innersGroup.Wrapper), this);
		}
		/// <summary>
		/// Checks the invariants: rows with a null key have empty groups, the key map covers
		/// exactly the inner view with current keys, and every row sits in its key's bucket with
		/// matching totals.
		/// </summary>
		internal override void ValidateAnyway(bool suppressItemValidation)
		{
			base.ValidateAnyway(suppressItemValidation);
			foreach (var row in Rows.Where(r => r.Key == null))
				Ensure.IsEmpty(row.Inners);

			Ensure.AreEqual(Inner.View.Count, _innerKeys.Count);
			foreach (var inRow in Inner.View)
				Ensure.AreEqual(Inner.SelectKey(inRow), _innerKeys[inRow]);
			Trace.WriteLineIf(Tracing, "Inner key map is correct");

			foreach (var row in Rows)
				Ensure.That(_rowIndex[row.Key].Contains(row));
			Ensure.AreEqual(Rows.Count, _rowIndex.Values.Sum(rows => rows.Count));
			Trace.WriteLineIf(Tracing, "Row index is correct");
		}

		protected void ForEachRowWithKey(TKey key, Action<Row, int> loopBody)
		{
			if (key == null) return; // null never matches anything

			// Real ordinals are computed only in list mode with ordinals requested; otherwise -1
			// is passed. For example, with row keys [A, B, A] and key A, the body is called with
			// (row0, 0) and (row2, 2).
			if (_provideItemOrdinals && Type == ViewType.List)
			{
				// it's faster to traverse whole result set than to query linked list index
				var ordinal = 0;
				foreach (var row in Rows)
				{
					if (row.KeyIs(key))
						loopBody(row, ordinal);
					ordinal++;
				}
			}
			else
			{
				foreach (var row in RowsWithKey(key))
					loopBody(row, -1);
			}
		}

		// Processes changes of the *source collection*. Source = original data.
		// The source may be preserved (when propagating logs), or reset;
		// it will have all the new values and indexes added by now though.
		protected void ProcessInnerAdded(ViewRow<TInner> inRow, bool processingLog)
		{
			Trace.WriteLineIf(Tracing, "Inner added: {0}", inRow);
			var key = Inner.SelectKey(inRow);
			AddInnerKey(inRow, key);

			Trace.IncrementIndent();
			ForEachRowWithKey(key, (row, i) =>
			{
				Trace.WriteLineIf(Tracing, "Added to group {0}", row.Outer);
				row.Inners.AddInternal(inRow, true);
				AfterInnerGroupChange(row, i);
				Trace.WriteLineIf(Tracing, "Inner count: " + row.Inners.Count);
				Trace.WriteLineIf(Tracing, "row result: {0}", row.Item);
			});
			Trace.DecrementIndent();
		}
		protected void ProcessInnerEdited(ViewRow<TInner> inRow, bool processingLog,
			bool itemReplaced, TInner oldItem)
		{
			TKey oldKey;
			if (!_innerKeys.TryGetValue(inRow, out oldKey))
				throw ExceptionBuilder.ItemIsNotAdded(inRow);

			Trace.WriteLineIf(Tracing, "Old key of {0} is {1}", inRow.Item, oldKey);
			ProcessInnerEdited(inRow, processingLog, itemReplaced, oldItem, oldKey,
				body => ForEachRowWithKey(oldKey, body));
		}
		/// <summary>
		/// Callers supply how rows with the old key are enumerated through forEachRowWithOldKey.
		/// For example, when an inner key changes from 1 to 2, rows keyed 1 get the edit notice and
		/// then a removal, rows keyed 2 get an add, and every affected result is recomputed.
		/// </summary>
		protected void ProcessInnerEdited(ViewRow<TInner> inRow, bool processingLog,
			bool itemReplaced, TInner oldItem, TKey oldKey, Action<Action<Row, int>> forEachRowWithOldKey)
		{
			var newKey = Inner.SelectKey(inRow);
			var keyIsChanged = !EqualityComparer<TKey>.Default.Equals(oldKey, newKey);

			// A null old key means no row held this inner item, so there is nothing to notify.
			if (oldKey != null)
				forEachRowWithOldKey(delegate(Row row, int i)
				{
					// item is replaced if at the moment of the edit in the source it doesn't have this index
					// not necessarily because the source was replaced - consider full edits of consequent items
					row.Inners.OnSourceRowEdited(inRow, itemReplaced, oldItem);

					// The item leaves the old group only when its key moved; otherwise the group
					// keeps it and just sees the edit.
					if (keyIsChanged)
						row.Inners.RemoveInternal(inRow, oldItem);

					AfterInnerGroupChange(row, i);
				});

			if (!keyIsChanged)	// if key hasn't changed, there's no need to create new group
			{
				Trace.WriteLineIf(Tracing, "Key wasn't changed");
				return;
			}

			Trace.WriteLineIf(Tracing, "Inner key is updated: {0} is the key of {1}", newKey, inRow.Item);
			// The map is updated before the item joins the new rows, so any later lookup sees the
			// new key.
			_innerKeys[inRow] = newKey;

			ForEachRowWithKey(newKey, (row, i) =>
			{
				row.Inners.AddInternal(inRow, true);
				AfterInnerGroupChange(row, i);
			});
		}
		protected void AfterInnerGroupChange(Row row, int ordinal)
		{
			Trace.WriteLineIf(Tracing, "Key = {0}", row.Key);
			_transformation.UpdateRowAfterInnerEdit(row, ordinal, true);
		}
		protected void ProcessInnerRemoved(ViewRow<TInner> inRow, TInner oldItem)
		{
			TKey key;
			// The key is taken from the map rather than from the item, which may already have
			// changed.
			if (!_innerKeys.Remove(inRow, out key))
				throw ExceptionBuilder.ItemIsNotAdded(inRow);

			ForEachRowWithKey(key, (row, i) =>
			{
				if (!row.Inners.RemoveInternal(inRow, oldItem))
					throw ExceptionBuilder.ItemIsNotAdded(inRow);

				AfterInnerGroupChange(row, i);
			});
		}
		/// <summary>
		/// The result is updated for the edit first. A pinned row keeps its group. If the key is
		/// unchanged, nothing else is needed; otherwise a new group is built from FindInners and
		/// the result is recomputed.
		/// </summary>
		protected void ProcessOuterEdited(Row row, int ordinal, bool itemIsReplaced)
		{
			_transformation.UpdateRowAfterOuterEdit(row, ordinal, !itemIsReplaced);
			if (row.IsPinned) return;

			var key = Outer.SelectKey(row.Outer);
			if (row.KeyIs(key))
			{
				Trace.WriteLineIf(Tracing, "Key was not changed: " + key);
				return;
			}
			Trace.WriteLineIf(Tracing, "key was changed");
			Trace.WriteLineIf(Tracing, "transformation is linked to outer arg = {0}", _transformation.PreservesRefToOuterArg);
			Trace.WriteLineIf(Tracing, "source item is replaced = {0}", itemIsReplaced);

			var group = CreateGroup(key);
			var newItem = _transformation.Transform(row.Outer.Item, group.Wrapper);
			Trace.WriteLineIf(Tracing, "Replacing item: {0} -> {1}", row.Item, newItem);

			// item is replaced if the new result differs, or the result preserves the link to the outer arg
			var oldItemIsReplaced = !row.ItemIs(newItem) || _transformation.PreservesRefToOuterArg;
			var oldItem = row.Item;

			// The row must leave the index under its old key before Inners is reassigned, since
			// Key is read from Inners.
			RemoveRowFromMap(row);
			row.Inners = group; // edit inner group without events
			row.Item = newItem;
			AddRowToMap(row);

			if (oldItemIsReplaced)
				OnReplaced(row, oldItem, ordinal);
		}

		#region Rebuild
		private struct RebuildEntry
		{
			public ViewRow<TOuter> Outer;
			public IEnumerable<ViewRow<TInner>> Inners;
		}
		protected abstract void AddRowDuringRebuild(Row entry);
		protected abstract void ClearRowDuringRebuild();
		/// <summary>
		/// Clears everything and recreates each row from the group join query. The inner key map is
		/// refilled afterwards, because CreateRow with explicit inners does not consult it.
		/// </summary>
		protected override void RebuildCore()
		{
			ClearRowDuringRebuild();
			Trace.WriteLineIf(Tracing, "Rebuilding...");

			_rowIndex.Clear();
			_innerKeys.Clear();

			foreach (var entry in _rebuildQuery)
			{
				var key = Outer.SelectKey(entry.Outer);
				var row = CreateRow(entry.Outer, key, entry.Inners);
				AddRowDuringRebuild(row);
				AddRowToMap(row);
			}

			foreach (var inRow in Inner.View)
				AddInnerKey(inRow, Inner.SelectKey(inRow));
			Trace.WriteLineIf(Tracing, "Group Join Rebuilt.");
		}
		#endregion

		public override void InitUpdaterProperties(UpdaterProperty[] properties)
		{
			_transformation.InitUpdaterProperties(Outer.View, UpdateSide, properties);
		}
		protected override IEnumerable<KeyValuePair<int, PropertyPath>> GetUsedPropertyPaths()
		{
			// inner properties are not supported
			return base.GetUsedPropertyPaths().Where(p => p.Key == 0);
		}

		protected override IEnumerable<PropertyDescriptor> GetPropertiesOfParameterNestedCollection(int paramOrdinal)
		{
			// Parameter 1 is the inner group, so its nested properties are those of the inner
			// view.
			if (paramOrdinal == 1)
				return Inner.View.PublicProperties.Cast<PropertyDescriptor>();
			return base.GetPropertiesOfParameterNestedCollection(paramOrdinal);
		}

		/// <summary>
		/// Result info in which a reference-preserving outer key selector makes the result count as
		/// preserving argument references, whatever the transformation reports; other queries go to
		/// the transformation.
		/// </summary>
		private class GroupJoinResultInfo : IViewResultInfo, IArgRefPreservation
		{
			readonly GroupJoinTransformation _transformation;
			private readonly bool _keyPreservesArgRef;

			public GroupJoinResultInfo(Function<TOuter, TKey> outerKeySelector, IViewResultInfo innerInfo, GroupJoinTransformation transformation)
			{
				_transformation = transformation;
				// Computed once, from the outer key selector and the view result info passed in.
				_keyPreservesArgRef = outerKeySelector.DoesFuncPreserveRefToArg(innerInfo);
			}

			public bool DoesResultPreserveArgRef(PropertyPath property)
			{
				return _keyPreservesArgRef || _transformation.DoesResultPreserveArgRef(property);
			}
			public bool DoesResultPreserveArgRef(int argOrdinal)
			{
				// For argument ordinal 1, a preserving key selector is enough by itself.
				if (argOrdinal == 1 && _keyPreservesArgRef)
					return true;

				return _transformation.DoesResultPreserveArgRef(argOrdinal);
			}

			public bool IsResultPreservesArgRef
			{
				get
				{
					if (_keyPreservesArgRef)
						return true;

					return _transformation.IsResultPreservesArgRef;
				}
			}

			public ExpressionBinding GetBindingOf(PropertyPath property)
			{
				return _transformation.GetBindingOf(property);
			}

			public PropertyDescriptorCollection CreateItemPropertiesOf(PropertyPath path)
			{
				return _transformation.CreateItemPropertiesOf(path);
			}
		}
	}
}
