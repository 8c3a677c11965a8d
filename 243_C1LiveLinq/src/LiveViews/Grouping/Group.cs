/*
 * Base for one group inside a grouping view. It holds the group's key and its rows, which
 * subclasses build from the owner's source rows. Maintenance, rebuilds, initialization and loading
 * are forwarded to the owning view, which repopulates the group through AddInternal,
 * RemoveInternal, ClearInternal and RaiseReset. Edits go to the source view: new items are added
 * there and stamped with Key, and deletes and clears run inside WrapUpdate so the group survives
 * the owner's maintenance. CreateQuery gives a non-live equivalent that filters source items by
 * key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using C1.LiveLinq.LiveViews.Transformation;
using C1.LiveLinq.LiveViews.Source;
using C1.LiveLinq.Optimization.LogicalOperators;
using C1.LiveLinq.Optimization.ToSql;
using System.Linq.Expressions;
using System.Xml.Linq;

namespace C1.LiveLinq.LiveViews.Grouping
{
	internal abstract class Group<TSource, TKey, TElement, TRow> : ViewImpl<TElement>, IGroupImpl<TSource, TKey, TElement>
		where TRow : ViewRow<TElement>
	{
		#region ** fields

		/// <summary>
		/// The change callback given to this list is OnChanged, so adding or removing rows here
		/// raises this view's own change notifications.
		/// </summary>
		protected readonly RowListWithEvents<TRow, TElement> _rows;
		protected int _listenerCount;
		internal readonly IGroupingView<TSource, TKey, TElement> _owner;
		/// <summary>
		/// Set through IGroupImpl.Removed. GroupingListView.RemoveGroup reads it so that removing a
		/// group a second time does nothing.
		/// </summary>
		internal bool _removed;
		private readonly TKey _key;

		#endregion

		#region ** abstract

		protected abstract TRow CreateRow(ViewRow<TSource> sourceRow);
		protected abstract ViewRow<TSource> GetSource(TRow arg);
		public abstract int IndexOf(ViewRow<TSource> row);
		public abstract void OnSourceRowEdited(ViewRow<TSource> sourceRow, bool itemReplaced, TSource oldItem);
		protected abstract TElement CreateNewElement();
		#endregion

		public ViewRow<GroupView<TKey, TElement>> Row { get; set; }

		protected override ViewFrontEnd<TElement> CreateFrontEnd()
		{
			return new GroupViewFrontEnd<TSource, TKey, TElement>(this);
		}

		internal override View<TElement> CreateWrapper()
		{
			return new GroupView<TKey, TElement>(this);
		}

		public new GroupView<TKey, TElement> Wrapper
		{
			get
			{
				return (GroupView<TKey, TElement>)base.Wrapper;
			}
		}

		public bool IsRemoving { get; set; }

		public override ViewType Type
		{
			get { return ViewType.List; }
		}

		public override bool SupportsItemOrdinals
		{
			get
			{
				return true;
			}
		}

		internal override ViewImpl<TElement> Clone(bool isUpdateTarget)
		{
			return null;
		}

		protected ViewImpl<TSource> SourceView
		{
			get { return _owner.Source.View; }
		}

		public override OperatorType OpType
		{
			get { return OperatorType.Relation; }
		}

		internal override bool CanMaintainView(ViewImpl view, ViewImpl attachedOwner)
		{
			// A group maintains only itself, or a view whose attached owner is this group.
			return view == this || attachedOwner == this;
		}

		ViewImpl IGroupImpl.Owner
		{
			get { return _owner as ViewImpl; }
		}

		protected override ViewRowPropertyDescriptorCollection CreateRowPropertyCollection()
		{
			return _owner.ElementRowProperties;
		}

		protected override PropertyDescriptorCollection CreateItemPropertyCollection()
		{
			return _owner.ElementProperties;
		}

		public override bool IsDeletedStateAvailable
		{
			get { return _owner.IsDeletedStateAvailable; }
		}

		bool IGroupImpl<TSource, TKey, TElement>.Removed
		{
			get
			{
				return _removed;
			}
			set
			{
				_removed = value;
			}
		}

		public TKey Key
		{
			get
			{
				return _key;
			}
		}

		protected Group(IGroupingView<TSource, TKey, TElement> owner, TKey key)
			: base(false)
		{
			_owner = owner;
			_key = key;
			_rows = new RowListWithEvents<TRow, TElement>(OnChanged);
		}

		public virtual IEnumerable<ViewRow<TSource>> SourceRows
		{
			get
			{
				foreach (var item in _rows)
					yield return GetSource(item);
			}
		}

		/// <summary>
		/// Filters the source items by recomputing each key and comparing it with Key using
		/// EqualityComparer&lt;TKey&gt;.Default, then projects the matches with the element
		/// transformation. For example, with key selector x =&gt; x.City and Key "Oslo", only items
		/// whose City is "Oslo" are kept and transformed.
		/// </summary>
		protected override IEnumerable<TElement> CreateQuery()
		{
			var selector = _owner.ElementTransformation.AsDelegate();
			return from x in _owner.Source.View.AsItems()
				   where EqualityComparer<TKey>.Default.Equals(_owner.SelectKey(x), Key)
				   select selector(x);
		}

		protected override Tuple<ListenerTracker, IDisposable> CreateListenerTracker()
		{
			// The tracker is registered as a dependency of the owner's listeners, so this group's
			// listening follows the owner's. The disposable returned by AddDependency is kept with
			// the tracker.
			var tracker = new ListenerTracker();
			return Tuple.Create(tracker, _owner.Listeners.AddDependency(tracker));
		}

		public override bool Maintain(bool force = false)
		{
			// we never maintain ourselves, because our source might have to be rebuilt
			// because of that, the group gets maintained, which is ok, because rebuild will
			// reevaluate itself
			return _owner.Maintain(force);
		}

		internal override bool MaintainFromLogs()
		{
			return false;
		}

		protected override void RebuildCore()
		{
		}

		public override void RebuildRecursive()
		{
			// we never rebuild ourselves, because our source probably has to be rebuilt
			// because of that, the group gets rebuild, which is ok, because rebuild will
			// reevaluate itself
			_owner.RebuildRecursive();
		}

		public override void Rebuild()
		{
			// we never rebuild ourselves, because our source probably has to be rebuilt
			// because of that, the group gets rebuild, which is ok, because rebuild will
			// reevaluate itself
			_owner.Rebuild();

			// do not call base.Rebuild, because that would internally mark
			// the group stale, which would lead to the whole join view being rebuild
		}

		public override bool EnsureInitialized(bool build)
		{
			// The owner is initialized first with the requested build flag. The base call then
			// passes false, because the group's rows come from the owner and not from a build of
			// its own.
			_owner.EnsureInitialized(build);
			return base.EnsureInitialized(false);
		}

		protected override int GetCount()
		{
			return _rows.Count;
		}

		public override ViewRow<TElement> this[int ordinal]
		{
			get { return _rows[ordinal]; }
		}

		protected TElement SelectElement(ViewRow<TSource> sourceRow)
		{
			return SelectElement(sourceRow.Item);
		}

		protected TElement SelectElement(TSource item)
		{
			return _owner.ElementTransformation.Transform(item);
		}

		/// <summary>
		/// True only when the element transformation has an inverse. GetItemFromElement calls that
		/// inverse without checking, so test this first.
		/// </summary>
		internal bool CanGetItemFromElement
		{
			get { return _owner.ElementTransformation.InvertedFunc != null; }
		}
		protected TSource GetItemFromElement(TElement element)
		{
			return _owner.ElementTransformation.InvertedFunc(element);
		}

		protected bool IsIdentityTransformation
		{
			get { return _owner.ElementTransformation.IsIdentityTransformation; }
		}

		#region IGroupImpl members

		ViewRow<TSource> IGroupImpl<TSource, TKey, TElement>.GetSource(ViewRow<TElement> element)
		{
			// The element row is cast to TRow, so a row that did not come from this group throws
			// InvalidCastException.
			return GetSource((TRow)element);
		}

		#endregion

		public void AddInternal(ViewRow<TSource> source, bool raiseEvents)
		{
			// No row may join a group that is being removed. raiseEvents decides whether the row
			// list reports the addition.
			if (IsRemoving)
			{
				throw new InvalidOperationException(EMLiveViews.GroupingView_GroupIsRemoving.InvariantFormat(Key));
			}
			_rows.Add(CreateRow(source), raiseEvents);
		}

		public bool RemoveInternal(ViewRow<TSource> source, TSource oldItem)
		{
			// Returns false when the source row is not in this group. oldItem goes on to
			// RemoveAtInternal for overrides; the base version ignores it.
			var ordinal = IndexOf(source);
			if (ordinal == -1)
			{
				return false;
			}
			RemoveAtInternal(ordinal, oldItem);
			return true;
		}

		protected virtual void RemoveAtInternal(int ordinal, TSource oldItem)
		{
			_rows.RemoveAt(ordinal);
		}

		public void ClearInternal()
		{
			// GroupingListView.RebuildCore pairs this with RaiseReset later, so listeners get one
			// reset instead of per-row changes.
			_rows.Clear(false);
		}

		public void RaiseReset()
		{
			OnChanged(null, RowChangeType.Reset);
		}

		public bool ContainsInternal(ViewRow<TSource> row)
		{
			return IndexOf(row) != -1;
		}

		public override Func<TElement> CreateNewItem
		{
			get
			{
				// Returning null when the source cannot create items makes the group report the
				// same capability as its source.
				if (SourceView.CreateNewItem == null)
					return null;
				return CreateNewElement;
			}
		}

		#region Tracked Editing

		private void WrapUpdate(Action update)
		{
			// When the owner is a GroupingView, its _dontRemoveEmptyGroups counter is raised
			// around both the edit and the owner's Maintain call. An edit that empties this group
			// therefore does not drop it from the owner. The finally block restores the counter
			// when either call throws, and the counter allows nesting.
			var groupingView = _owner as GroupingView<TSource, TKey, TElement>;
			if (groupingView == null)
			{
				update();
			}
			else
			{
				groupingView._dontRemoveEmptyGroups++;
				try
				{
					update();
					groupingView.Maintain();
				}
				finally
				{
					groupingView._dontRemoveEmptyGroups--;
				}
			}
		}

		#endregion

		#region indirect editing

		internal override ViewImpl UpdateTarget
		{
			get { return SourceView; }
		}

		public override bool CanAddNew
		{
			// Adding requires a writable source key property, because AddNewOpInternal writes Key
			// into it on every new row.
			get { return _owner.SourceKeyProperty != null && !_owner.SourceKeyProperty.IsReadOnly; }
		}

		internal override ViewRow[] AddNewOpInternal(ItemAddingOutput output)
		{
			ViewRow[] items;
			// The new rows are created by the source view inside this view's transaction scope.
			// Each row then gets its key property set to Key so that it falls into this group.
			using (TransactionScope())
				items = SourceView.AddNewOpInternal(output);

			// set the source key on the rows
			foreach (var item in items)
				item[_owner.SourceKeyProperty] = Key;

			if (_transaction != null)
			{
				output.AddTransaction(_transaction);
			}

			return items;
		}

		public override void Delete(ViewRow row)
		{
			WrapUpdate(() => base.Delete(row));
		}

		public override bool CanClear
		{
			get { return CanDelete; }
		}

		public override void Clear()
		{
			WrapUpdate(delegate
			{
				// ToList snapshots the rows first, because deleting source rows can change _rows
				// during the loop. Each deletion targets the underlying source row.
				foreach (var row in _rows.ToList())
					base.Delete(GetSource(row));
			});
		}

		#endregion

		#region ** for debugging (after all other methods so it is easy to find)

		internal override XElement ToXml()
		{
			return new XElement("Group", new XAttribute("Key", Key != null ? Key.ToString() : "(null)"), typeof(TElement));
		}

		#endregion

		#region ViewMappingInfo implementation

		protected override List<KeyValuePair<int?, LambdaExpression>> GetUsedExpressions()
		{
			// group has no reference to grouping view args, but listens directly to its underlying view.
			return new List<KeyValuePair<int?, LambdaExpression>>();
		}

		#endregion

		#region listening

		public override void OnExpectedToBeLoaded()
		{
			// The owner is told first, then this group's base handling runs.
			_owner.OnExpectedToBeLoaded();
			base.OnExpectedToBeLoaded();
		}

		#endregion
	}
}
