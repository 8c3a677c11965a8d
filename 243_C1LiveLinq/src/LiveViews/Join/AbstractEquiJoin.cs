/*
 * Implements live equi-joins that update as their two source views change. EquiJoinView applies
 * one shared binary transformation to each matching outer/inner pair, builds its initial rows by
 * joining the two source views on their row key selectors, and can also produce the same join as a
 * plain query over items. Each JoinRow keeps its pair, key and result, and when it is unpinned it
 * lets an owning set view emit a deferred Remove. GroupJoinSetView keeps one group row per outer
 * row in a dictionary and applies each batch of source changes in a fixed order: removals, then
 * edits, then additions, with outer changes before inner ones in each phase.
 */
using C1.LiveLinq.Expressions;
using C1.LiveLinq.Optimization.LogicalOperators;
using C1.LiveLinq.LiveViews.Transformation;
using System.Collections.Generic;
using System.Linq;

namespace C1.LiveLinq.LiveViews.Join
{
    // base for Set and Group joins with simple equi keys.
    // by-row processing
    internal abstract class EquiJoinView<TOuter, TInner, TKey, TResult> :
        JoinBaseView<TOuter, TInner, TKey, TResult>
    {
        /// <summary>
        /// Shared by every row of this view; the constructor makes this view its Owner.
        /// </summary>
        protected readonly BinaryTransformation<TOuter, TInner, TResult> _transformation;                
        /// <summary>
        /// Sequence of join rows, assigned in Initialize before the base initialization runs.
        /// </summary>
        protected IEnumerable<JoinRow> _rebuildSource;

        #region Public Members

        public override Transformation.Transformation<TResult> Transformation
        {
            get { return _transformation; }
        }

        public override OperatorType OpType
        {
            get { return OperatorType.Join; }
        }
        #endregion

        protected EquiJoinView(JoinViewArgs<TOuter, TInner, TKey> args,
            BinaryTransformation<TOuter, TInner, TResult> transformation)
            : base(args)
        {
            _transformation = transformation;
            _transformation.Owner = this;
        }

        /// <summary>
        /// The row sequence pairs each outer row with each inner row whose key selector gives an
        /// equal key, and CreateRow builds one JoinRow per pair.
        /// </summary>
        protected override void Initialize()
        {
            // create join rows
            _rebuildSource = Outer.View.Join(
                Inner.View, Outer.RowKeySelector.AsDelegate(), Inner.RowKeySelector.AsDelegate(),
                (o, i) => CreateRow(o, i));

            base.Initialize();
        }

        protected JoinRow CreateRow(ViewRow<TOuter> outer, ViewRow<TInner> inner)
        { 
            // The key always comes from the outer item, which equals the inner key for any pair
            // produced by the equi-join.
            return CreateRow(outer, inner, Outer.SelectKey(outer.Item), _transformation.Transform(outer.Item, inner.Item));        
        }
        
        /// <summary>
        /// Virtual so that derived views can return their own JoinRow subtype for the same
        /// arguments.
        /// </summary>
        protected virtual JoinRow CreateRow(ViewRow<TOuter> outer, ViewRow<TInner> inner, TKey key, TResult result)
        {            
            return new JoinRow(outer, inner, key, result, this);
        }

        /// <summary>
        /// Same join as Initialize but over plain items, returning transformed results with no row
        /// objects.
        /// </summary>
        protected override IEnumerable<TResult> CreateQuery()
        {
            return Outer.View.AsItems().Join(
                Inner.View.AsItems(), Outer.AsDelegate(),
                Inner.AsDelegate(), _transformation.AsDelegate());
        }

        public override System.Func<TResult> CreateNewItem
        {
            get
            {
                // A new result needs a new item from both sides, so if either source has no
                // factory the base behaviour is used.
                return Outer.View.CreateNewItem == null || Inner.View.CreateNewItem == null ?
                    base.CreateNewItem : CreateNewResult;
            }
        }
        TResult CreateNewResult()
        {
            // Checked again because the returned delegate can be called later, after a source's
            // factory has become null.
            if (Outer.View.CreateNewItem == null || Inner.View.CreateNewItem == null)
                throw new System.InvalidOperationException(EMCommon.CreateNew_IsDirty);

            return _transformation.Transform(Outer.View.CreateNewItem(), Inner.View.CreateNewItem());
        }

        public class JoinRow : BinaryRow<TOuter, TInner, TResult>
        {
            internal TResult OldItem;

            public readonly TKey Key;

            internal JoinRow(ViewRow<TOuter> outer, ViewRow<TInner> inner, TKey key, TResult item,
                EquiJoinView<TOuter, TInner, TKey, TResult> owner)
                : base(outer, inner, item, owner)
            {
                Key = key;
            }

            /// <summary>
            /// Raises Remove only when the owner is an EquiJoinSetView and that view still had this
            /// row waiting as a pending removal; otherwise only the base unpinning runs.
            /// </summary>
            internal override void OnUnpinning()
            {
                // join row was pinned and removed before action ended
                base.OnUnpinning();
                EquiJoinSetView<TOuter, TInner, TKey, TResult> setRow = Owner as EquiJoinSetView<TOuter, TInner, TKey, TResult>;
                if (setRow != null && setRow.RemovePendingRemove(this))
                    setRow.OnChanged(this, RowChangeType.Remove);
            }
        }
    }

    internal sealed class GroupJoinSetView<TOuter, TInner, TKey, TResult> :
        GroupJoinView<TOuter, TInner, TKey, TResult>
    {
        /// <summary>
        /// One group row per outer row, keyed by the outer ViewRow; an outer row gets a row when
        /// added even if no inner rows match its key.
        /// </summary>
        Dictionary<ViewRow<TOuter>, Row> _rows;

        #region Public Members

        protected override ICollection<Row> Rows
        {
            get { return _rows.Values; }
        }

        public override ViewType Type
        {
            get { return ViewType.Set; }
        }
        #endregion

        public GroupJoinSetView(JoinViewArgs<TOuter, TInner, TKey> args, GroupJoinTransformation transformation)
            : base(args, transformation)
        {
        }

        protected override void Initialize()
        {
            _rows = new Dictionary<ViewRow<TOuter>, Row>();
            base.Initialize();
        }

        protected override BinaryView<TOuter, TInner, TResult> Clone(JoinViewArgs<TOuter, TInner, TKey> args)
        {
            return new GroupJoinSetView<TOuter, TInner, TKey, TResult>(args,
                _transformation.Clone());
        }
        internal override ViewImpl<T2> Clone<T2>(System.Linq.Expressions.LambdaExpression resultSelector)
        {
            // Only the result selector changes; the outer and inner info of the current
            // transformation is carried over to the new one.
            var transformation = new GroupJoinSetView<TOuter, TInner, TKey, T2>.GroupJoinTransformation(
                new Function<TOuter, GroupView<TKey, TInner>, T2>(resultSelector),
                _transformation._outerInfo, _transformation._innerInfo);

            return new GroupJoinSetView<TOuter, TInner, TKey, T2>(ViewArgs.Clone(), transformation);
        }
        #region Enumeration

        protected override IEnumerator<ViewRow<TResult>> GetEnumeratorCore()
        {
            foreach (var row in _rows.Values)
                yield return row;
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Throws if the outer row was never added to this view.
        /// </summary>
        Row GetRow(ViewRow<TOuter> row)
        {
            Row result;
            if (!_rows.TryGetValue(row, out result))
                throw ExceptionBuilder.ItemIsNotAdded(row);
            return result;
        }

        void ProcessOuterAdded(ViewRow<TOuter> outRow)
        {
            Row newRow = CreateRow(outRow);

            // Dictionary.Add throws if the same outer row is added twice.
            _rows.Add(outRow, newRow);
            AddRowToMap(newRow);

            OnChanged(newRow, RowChangeType.Add);
        }
        void ProcessOuterEdited(ViewRow<TOuter> outRow, bool itemIsReplaced, int ordinal)
        {
            ProcessOuterEdited(GetRow(outRow), ordinal, itemIsReplaced);
        }
        void ProcessOuterRemoved(ViewRow<TOuter> outRow, EditInfo editBeforeChange)
        {
            Row removed = GetRow(outRow);
            // When the source can report deleted state and the row was edited before removal, that
            // edit is applied first with ordinal -1, counting as a replacement unless the earlier
            // edit was a modification.
            if (Outer.View.IsDeletedStateAvailable && editBeforeChange != null)
                ProcessOuterEdited(removed, -1, !editBeforeChange.IsModification);
            _rows.Remove(outRow);

            RemoveRowFromMap(removed);

            OnChanged(removed, RowChangeType.Remove);            
        }
        
        #endregion

        /// <summary>
        /// Each change map is walked up to three times, once per phase, so every removal is handled
        /// before any edit and every edit before any addition; either map may be null and is then
        /// skipped.
        /// </summary>
        protected override void ProcessLogs(
            ChangeMap<TOuter> outerChanges, ChangeMap<TInner> innerChanges)
        {
            if (outerChanges != null)
                foreach (var mapEntry in outerChanges)
                {
                    if (mapEntry.Value.Type == RowChangeType.Remove)
                        ProcessOuterRemoved(mapEntry.Key, mapEntry.Value.EditBeforeRemoving);
                }
           
            if (innerChanges != null)
                foreach (var mapEntry in innerChanges)
                {
                    if (mapEntry.Value.Type == RowChangeType.Remove)
                        ProcessInnerRemoved(mapEntry.Key, (TInner)mapEntry.Value.AdditionalInfo);
                }

            if (outerChanges != null)
                foreach (var mapEntry in outerChanges)
                {
                    if (mapEntry.Value.Type == RowChangeType.Modify)
                        ProcessOuterEdited(mapEntry.Key, false, -1);
                    else if (mapEntry.Value.Type == RowChangeType.Replace)
                        ProcessOuterEdited(mapEntry.Key, true, -1);
                }
            
            if (innerChanges != null)
                foreach (var mapEntry in innerChanges)
                {
                    var entry = mapEntry.Value;
                    var key = mapEntry.Key;
                    // For a Modify the current item is passed where the old one goes, while a
                    // Replace passes the recorded OldItem; e.g. an inner row replaced from item A
                    // to item B is processed with A as its old item.
                    if (entry.Type == RowChangeType.Modify)
                        ProcessInnerEdited(key, true, false, key.Item);
                    else if (entry.Type == RowChangeType.Replace)
                        ProcessInnerEdited(key, true, true, entry.OldItem);
                }

            if (outerChanges != null)
                foreach (var mapEntry in outerChanges)
                {
                    // Outer additions run before inner additions, so group rows for newly added
                    // outer rows are present in the dictionary when the inner additions are
                    // processed.
                    if (mapEntry.Value.Type == RowChangeType.Add)
                        ProcessOuterAdded(mapEntry.Key);
                }
           
            if (innerChanges != null)
                foreach (var mapEntry in innerChanges)
                {
                    if (mapEntry.Value.Type == RowChangeType.Add)
                        ProcessInnerAdded(mapEntry.Key, true);
                }
        }

        /// <summary>
        /// During a rebuild each group row is stored under its own outer row, keeping the same
        /// one-row-per-outer-row mapping as ProcessOuterAdded.
        /// </summary>
        protected override void AddRowDuringRebuild(Row entry)
        {
            _rows.Add(entry.Outer, entry);
        }

        protected override void ClearRowDuringRebuild()
        {
            _rows.Clear();
        }
    }
}
