/*
 * Wraps one XML container as a live view with exactly one row. At construction it subscribes to
 * the node's annotation change events. Each node change is reported as a Modify of that single row
 * at ordinal 0, with the XML change attached. Count, indexing and enumeration are fixed to that
 * one row, and maintenance, rebuild and validation do nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.LiveLinq.LiveViews.Relation;
using C1.LiveLinq.Optimization.LogicalOperators;
using System.Xml.Linq;

namespace C1.LiveLinq.LiveViews.Xml
{
    [ProvidesNodeChanges]
    internal sealed class NodeView<T> : ViewImpl<T>
        where T : XContainer
    {
        /// <summary>
        /// The only row; both IndexOf overloads compare by reference against this row and its item.
        /// </summary>
        internal readonly BaseDataRow<T> _node;
        private readonly Func<T> _createNew;
        private ChangeHandlerRef<NodeChange> _changeHandlers;
        public override OperatorType OpType => OperatorType.Relation;

        public NodeView(T node, Func<T> createNew, bool isUpdateTarget)
            : base(isUpdateTarget)
        {
            _node = new BaseDataRow<T>(node, this);
            _createNew = createNew;
            // Every change raised through the node's annotation becomes a row change; the token
            // returned by Add is kept in _changeHandlers.
            _changeHandlers = node.GetAnnotation().ChangeEvents.Add((s, change) => OnNodeChange(change));
        }

        private void OnNodeChange(NodeChange change)
        {
            // Ordinal 0 because the view has a single row; the original XML change travels inside
            // the row change.
            var rowChange = new RowChange<T>(_node, RowChangeType.Modify, 0, change);
            // Initialization comes first so that OnChanged runs on a ready view.
            EnsureInitialized(false);
            OnChanged(rowChange);
        }

        protected override IEnumerable<PropertyDescriptor> GetPropertiesOfNestedCollectionCore(PropertyPath itemProperty)
        {
            return null;
        }

        protected override IEnumerable<T> CreateQuery()
        {
            // The query always yields the one node, so a view over an empty document still has one
            // row.
            return Sequence.Once(_node.Item);
        }

        internal override ViewImpl<T> Clone(bool isUpdateTarget)
        {
            // A clone is a new view over the same node, so it adds its own subscription to the
            // node's change events.
            return new NodeView<T>(_node.Item, _createNew, isUpdateTarget);
        }

        public override bool IsDeletedStateAvailable { get { return true; } }
        protected override int GetCount()
        {
            return 1;
        }

        public override ViewType Type
        {
            get { return ViewType.List; }
        }

        public override bool Maintain(bool force)
        {
            return false;
        }

        internal override bool MaintainFromLogs()
        {
            return false;
        }

        protected override void RebuildCore()
        {
            // no need for this.
        }

        public override void RebuildRecursive()
        {
            // no need for this.
        }

        protected override IEnumerator<ViewRow<T>> GetEnumeratorCore()
        {
            return new OnceEnumerator<ViewRow<T>>(_node);
        }

        public override ViewOrder Order { get { return ViewOrder.Preserved; } }
        public override int IndexOf(ViewRow<T> row)
        {
            return ReferenceEquals(row, _node) ? 0 : -1;
        }

        public override int IndexOf(T item)
        {
            return ReferenceEquals(_node.Item, item) ? 0 : -1;
        }

        public override bool SupportsItemOrdinals { get { return true; } }

        public override Func<T> CreateNewItem
        {
            get { return _createNew; }
        }

        public override ViewRow<T> this[int ordinal]
        {
            get
            {
                // Any ordinal other than 0, including a negative one, throws.
                if (ordinal == 0) 
                    return _node;

                throw new IndexOutOfRangeException();
            }
        }

        internal override void ValidateAnyway(bool suppressItemValidation)
        {
        }
        
        protected override PropertyDescriptorCollection CreateItemPropertyCollection()
        {
            return PropertyDescriptorCollection.Empty;
        }
        
        /// <summary>
        /// Unpinning a row is reported as a Reset change of the node, through the same path that
        /// live XML changes take.
        /// </summary>
        internal override void OnRowUnpinning(ViewRow row)
        {
            OnNodeChange(new NodeChange(_node.Item, NodeChangeType.Reset));
        }
    }
}
