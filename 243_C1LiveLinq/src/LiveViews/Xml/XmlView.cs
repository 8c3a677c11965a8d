/*
 * Exposes the XML nodes that an operator selects from each source view item as rows, and keeps
 * them current as source rows and their XML content change. The subclass stores rows per source
 * row through RowsOf, RemoveNode and RemoveAll, and the constructor registers this view as the
 * operator's owner. Source views without ProvidesNodeChanges get a NodeRowListener that watches
 * each added row; views that have the attribute deliver node changes inside their row change log
 * instead. Editing acts on the XML tree: new nodes are appended to the last source item, and
 * deletion detaches the node.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using C1.LiveLinq.Optimization.LogicalOperators;
using System.Xml.Linq;

namespace C1.LiveLinq.LiveViews.Xml
{
	/// <summary>
	/// The view that represents the items obtained by executing an XML operator.
	/// </summary>
	[ProvidesNodeChanges]
	internal abstract class XmlView<TSource, TResult> : UnaryView<TSource, TResult>
		where TSource : XContainer
		where TResult : XObject
	{
		/// <summary>
		/// Constant false, so every Trace.WriteLineIf and Trace.WriteAllIf below writes nothing,
		/// although the indent calls still run.
		/// </summary>
		private const bool Tracing = false;
		protected readonly XmlOperator<TSource, TResult> _op;
		private NodeRowListener<TSource> _sourceNodeListener;

		internal abstract IList<XmlRow<TSource, TResult>> RowsOf(ViewRow<TSource> sourceRow);
		public abstract bool RemoveNode(ViewRow<TSource> sourceRow, TResult node);
		internal abstract void RemoveAll(ViewRow<TSource> sourceRow, Predicate<XmlRow<TSource, TResult>> predicate);

		/// <summary>
		/// True when the source view delivers node changes itself, meaning no listener was created;
		/// reading it initializes the view first.
		/// </summary>
		private bool SourceProvideNodeChanges
		{
			get
			{
				EnsureInitialized(false);
				return _sourceNodeListener == null;
			}
		}

		public override OperatorType OpType
		{
			get { return OperatorType.Other; }
		}

		protected XmlView(UnaryViewArguments<TSource> args, XmlOperator<TSource, TResult> op)
			: base(args.DestroyOrder())
		{
			_op = op;
			op.Owner = this;
		}

		protected override void Initialize()
		{
			// The attribute is looked up on the source view's runtime type, including inherited
			// attributes.
			if (!Source.View.GetType().IsDefined(typeof(ProvidesNodeChangesAttribute), true))
				_sourceNodeListener = new NodeRowListener<TSource>(OnSourceNodeChanged);
			base.Initialize();
		}

		protected override IEnumerable<TResult> CreateQuery()
		{
			return EnumerateNodes();
		}

		private IEnumerable<TResult> EnumerateNodes()
		{
			foreach (var item in Source.View.AsItems())
				foreach (TResult result in _op.Select(item))
					yield return result;
		}

		public override bool IsDeletedStateAvailable
		{
			get { return true; }
		}

		protected override PropertyDescriptorCollection CreateItemPropertyCollection()
		{
			return PropertyDescriptorCollection.Empty;
		}

		// row properties scheme is unclear: what is the type of item for the view of strings?
		protected override IEnumerable<PropertyDescriptor> GetPropertiesOfNestedCollectionCore(PropertyPath itemProperty)
		{
			return null;
		}


		internal XmlRow<TSource, TResult> CreateRow(ViewRow<TSource> row, TResult result)
		{
			return new XmlRow<TSource, TResult>(row, result, this);
		}

		public void AddSubnodesOf(ViewRow<TSource> sourceRow)
		{
			AddNodes(sourceRow, _op.Select(sourceRow.Item));
		}

		public void AddNodes(ViewRow<TSource> sourceRow, IEnumerable<TResult> results)
		{
			IList<XmlRow<TSource, TResult>> rows = RowsOf(sourceRow);
			Trace.WriteLineIf(Tracing, "Adding nodes to {0}", sourceRow);
			Trace.IncrementIndent();
			foreach (TResult result in results)
			{
				Trace.WriteLineIf(Tracing, "{0}", result);
				AddNode(rows, sourceRow, result);
			}
			Trace.DecrementIndent();
		}

		public void AddNode(ViewRow<TSource> sourceRow, TResult result)
		{
			Trace.WriteLineIf(Tracing, "Adding node to {0}: {1}", sourceRow, result);
			AddNode(RowsOf(sourceRow), sourceRow, result);
		}

		private void AddNode(ICollection<XmlRow<TSource, TResult>> rows, ViewRow<TSource> sourceRow, TResult result)
		{
			var nodeRow = CreateRow(sourceRow, result);
			// The ordinal is the index within this source row's list, not a position in the whole
			// view: for example, 2 when the row already had two nodes.
			int ordinal = rows.Count;
			rows.Add(nodeRow);
			OnChanged(nodeRow, RowChangeType.Add, ordinal);
			OnNodeAdded();
		}

		protected virtual void OnNodeAdded()
		{}

		private void RemoveRelatedTo(ViewRow<TSource> row)
		{
			// Drops every row that was produced from this source row.
			RemoveAll(row, r => r.Source == row);
		}

		internal XmlRow<TSource, TResult> FindRow(ViewRow<TSource> sourceRow, TResult node, out int ordinal)
		{
			var rows = RowsOf(sourceRow);
			// Matches by reference; the ordinal is the position within the source row's list, or
			// -1 together with a null result when no row matches.
			for (int i = 0; i < rows.Count; i++)
				if (rows[i].Item == node)
				{
					ordinal = i;
					return rows[i];
				}
			ordinal = -1;
			return null;
		}

		protected void ResetNodeListeners()
		{
			if (_sourceNodeListener != null)
				_sourceNodeListener.Clear();
		}

		private void OnSourceNodeChanged(ViewRow<TSource> sourceRow, NodeChange change)
		{
			// A Reset node change means the row's content must be recomputed, so all its rows are
			// removed and then selected again.
			if (change.Type == NodeChangeType.Reset)
				OnSourceNodeContentChanged(sourceRow);
			else
				_op.OnSourceNodeChanged(sourceRow, change);
		}

		protected void OnSourceNodeContentChanged(ViewRow<TSource> sourceRow)
		{
			RemoveRelatedTo(sourceRow);
			AddSubnodesOf(sourceRow);
		}

		private void ProcessChange(RowChange<TSource> rowChange, NodeChange nodeChange)
		{
			switch (rowChange.Type)
			{
				case RowChangeType.Add:
					AddSubnodesOf(rowChange.Row);
					if (_sourceNodeListener != null)
						_sourceNodeListener.StartListening(rowChange.Row);
					break;
				case RowChangeType.Modify:
					// When the source does not report node changes, modifications arrive through
					// the listener instead, so nothing is done here.
					if (SourceProvideNodeChanges)
						OnSourceNodeChanged(rowChange.Row, nodeChange);
					break;
				case RowChangeType.Replace: // Treat as removal followed by addition.
					RemoveRelatedTo(rowChange.Row);
					AddSubnodesOf(rowChange.Row);
					break;
				case RowChangeType.Remove:
					RemoveRelatedTo(rowChange.Row);
					if (_sourceNodeListener != null)
						_sourceNodeListener.StopListening(rowChange.Row);
					break;
				case RowChangeType.Reset:
					Rebuild();
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		protected virtual void FixOrdinal(ViewRow<TResult> row, ref int ordinal)
		{}

		private RowChange<TResult> CreateResultModificationChange(ViewRow<TResult> row, NodeChange change,
			int? possibleOrdinal)
		{
			// An unknown ordinal becomes -1, and subclasses may adjust it only when the view
			// provides item ordinals.
			var ordinal = possibleOrdinal ?? -1;
			if (_provideItemOrdinals)
				FixOrdinal(row, ref ordinal);
			return new RowChange<TResult>(row, RowChangeType.Modify, ordinal, change);
		}

		internal void RaiseModificationEvent(ViewRow<TResult> row, NodeChange change, int? ordinal)
		{
			var resultRowChange = CreateResultModificationChange(row, change, ordinal);
			OnChanged(resultRowChange);
		}
		 
		protected override void ProcessLog(SourceChanges<TSource> changes)
		{
			Trace.WriteLineIf(Tracing, "Change log size: {0}", changes.Count);
			Trace.IncrementIndent();
			foreach (var rowChange in changes)
			{
				Trace.WriteLineIf(Tracing, "Row change: " + rowChange);
				var infoList = rowChange.AdditonalInfo as InfoList;
				// A change carrying an InfoList from a source that reports node changes is
				// collapsed and replayed one node change at a time; any other change is processed
				// once, with its info cast to NodeChange, or null.
				if (infoList == null || !SourceProvideNodeChanges)
					ProcessChange(rowChange, rowChange.AdditonalInfo as NodeChange);
				else
				{
					var collapsed = NodeChangeSet.Collapse(infoList);
					Trace.WriteAllIf(Tracing, "Change log", infoList);
					Trace.WriteAllIf(Tracing, "Collapsed change log", collapsed);
					foreach (NodeChange nodeChange in collapsed)
						ProcessChange(rowChange, nodeChange);
				}
			}
			Trace.DecrementIndent();
		}

		private TSource FindExistingAdditionTarget()
		{
			// The last non-null source row is the target for new nodes; when there is no such row,
			// the default is returned.
			var lastRow = Source.View.LastOrDefault(x => x != null);
			return lastRow == null ? default(TSource) : lastRow.Item;
		}

		public override bool CanAddNew
		{
			get { return _op.CanAdd && (FindExistingAdditionTarget() != null || Source.View.CanAddNew); }
		}

		protected override void AddNewCore(ItemAddingOutput output)
		{
			var item = FindExistingAdditionTarget();
			// With no existing target a new source item is added, and a null new item is an error.
			if (item == null)
			{
				item = Source.AddNewTakePrimary(output).Item;
				if (item == null)
					throw new InvalidOperationException(EMLiveViews.Xml_AdditionTargetIsNull);
			}
			var result = _op.CreateNew();
			item.Add(result);
			// If the addition is cancelled, the new node is detached again.
			output.Cancel += () => result.RemoveNode();
		}

		public override bool CanDelete
		{
			get { return true; }
		}

		public override void Delete(ViewRow row)
		{
			((ViewRow<TResult>) row).Item.RemoveNode();
		}

		public override bool CanClear
		{
			get { return true; }
		}

		public override void Clear()
		{
			// Node removals run with maintenance deferred, and a rebuild follows when
			// DeferredMaintenance is reported after the block.
			using (DeferMaintenance())
				foreach (var row in Source.View)
					_op.RemoveNodes(row.Item);
			if (DeferredMaintenance)
				Rebuild();
		}

		internal override void OnRowUnpinning(ViewRow row)
		{
			var owRow = row as XmlRow<TSource, TResult>;
			// Unpinning raises a Modify change that carries a Reset node change for the row's node
			// and has no known ordinal.
			var modification = new NodeChange(owRow.Item, NodeChangeType.Reset);
			RaiseModificationEvent(owRow, modification, null);
		}
	}
}
