/*
 * Base class for the XML axis operators. A subclass supplies Select to pick TResult nodes from a
 * source container. The base class turns XML change notifications from a source row into
 * additions, removals and modifications on the owning XmlView. The optional name filter is
 * switched off by a sentinel name. Direct children of the source are added, removed or renamed as
 * results. Deeper changes are reported as modifications of the child-level result that contains
 * them. Owner is dereferenced on every change, and a clone starts with no owner.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Linq;
using System.Reflection;

namespace C1.LiveLinq.LiveViews.Xml
{
    internal abstract class XmlOperator<TSource, TResult> : INodeChangeListener<TSource> 
        where TSource : XContainer
        where TResult : XObject
    {
        protected const bool Tracing = false;

        /// <summary>
        /// Sentinel meaning no name filter; NameIsSpecified compares Name against it.
        /// </summary>
        internal static readonly XName _nameNotSpecified = "NameNotSpecified";
        /// <summary>
        /// Assigned from outside through Owner and set to null in Clone.
        /// </summary>
        private XmlView<TSource, TResult> _owner;

        public abstract IEnumerable<TResult> Select(TSource source);

        public XmlView<TSource, TResult> Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        public bool NameIsSpecified { get { return Name != _nameNotSpecified; } }

        public XName Name { get; private set; }

        internal XmlOperator(XName name)
        {
            Name = name;
        }

        public bool ValidateResult(TResult node)
        {
            // A null node, including a failed as-cast to TResult, never validates. GetName gives
            // null for unnamed node kinds, so those pass only when no name is specified.
            if (node == null) return false;
            return ValidateResult(node, node.GetName());
        }
        /// <summary>
        /// Takes the name as a separate argument so that a rename can also be tested against the
        /// old name.
        /// </summary>
        public bool ValidateResult(TResult node, XName nodeName)
        {
            return node != null && (!NameIsSpecified || (nodeName == Name));
        }

        public virtual void OnSourceNodeChanged(ViewRow<TSource> sourceRow, NodeChange change)
        {
            Trace.WriteLineIf(false, "sourceRow = {0}, type={1} change: {2}", sourceRow, change.Type, change.ChangedNode);
            Trace.WriteLineIf(false, "Me.Type = {0}, Name = {1}", GetType().Name, Name);
            // The length of Ancestors gives the changed node's depth under the source: 0 is the
            // source itself, 1 is a direct child, and more is a deeper node.
            switch (change.Ancestors.Length)
            {
                case 0: return;
                case 1:
                    // Only a direct child of type TResult can be a result here; the name is
                    // checked later in ProcessResultNodeChange.
                    var resultNode = change.ChangedNode as TResult;
                    if (resultNode != null)
                        ProcessResultNodeChange(sourceRow, change);
                    break;
                default:
                    // The second-to-last ancestor is the child of the source that contains the
                    // change. Example: with 3 ancestors, index 1 is the changed node's
                    // grandparent.
                    var urlAsResult = change.Ancestors[change.Ancestors.Length - 2] as TResult;
                    if (ValidateResult(urlAsResult))
                    {
                        Trace.WriteLineIf(false, "Raising Modified event: ModifiedNode = {0}", urlAsResult);
                        RaiseModification(sourceRow, urlAsResult, change);
                    }
                    break;
            }
        }

        private void ProcessResultNodeChange(ViewRow<TSource> sourceRow, NodeChange change)
        {
            var resultNode = (TResult) change.ChangedNode;
            switch (change.Type)
            {
                case NodeChangeType.Add:
                    if (ValidateResult(resultNode))
                        Owner.AddNode(sourceRow, resultNode);
                    break;

                case NodeChangeType.Remove:
                    if (ValidateResult(resultNode))
                        RemoveNode(sourceRow, resultNode);
                    break;

                case NodeChangeType.Name:
                    ProcessResultNodeNameChanged(sourceRow, change, 1);
                    break;

                case NodeChangeType.Value:
                    ProcessResultNodeValueChanged(sourceRow, change);
                    break;
                default:
                    // Any other change type, such as Reset, throws for a direct child.
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        protected void ProcessResultNodeValueChanged(ViewRow<TSource> sourceRow, NodeChange change)
        {
            var resultNode = change.ChangedNode as TResult;
            if (ValidateResult(resultNode))
                RaiseModification(sourceRow, resultNode, change);
        }

        protected void ProcessResultNodeNameChanged(ViewRow<TSource> sourceRow, NodeChange change, int ancestorsToCut)
        {
            // Expects a Name change to arrive as a NameChange that carries the old name.
            var nameChange = (NameChange) change;
            var resultNode = change.ChangedNode as TResult;
            bool newMatches = ValidateResult(resultNode);
            var oldMatches = ValidateResult(resultNode, nameChange.OldName);

            // Matching both before and after means a modification; matching only before removes
            // the row; matching only after adds one; otherwise nothing happens. Example: with the
            // filter "item", renaming item to other removes the row.
            if (oldMatches && newMatches)
            {
                RaiseModification(sourceRow, resultNode, change, ancestorsToCut);
            }
            else if (oldMatches)
            {
                RemoveNode(sourceRow, resultNode);
            }
            else if (newMatches)
            {
                Owner.AddNode(sourceRow, resultNode);
            }
        }

        protected XmlRow<TSource, TResult> CreateRow(ViewRow<TSource> row, TResult result)        
        {
            return Owner.CreateRow(row, result);
        }

        protected IEnumerable<XmlRow<TSource, TResult>> RowsOf(ViewRow<TSource> row)
        {
            return Owner.RowsOf(row);
        }

        private void RaiseModification(ViewRow<TSource> sourceRow, TResult modifiedNode, NodeChange change)
        {
            RaiseModification(sourceRow, modifiedNode, change, 1);
        }

        protected void RaiseModification(ViewRow<TSource> sourceRow, TResult modifiedNode, NodeChange change, int ancestorsToCut)
        {
            int ordinal;
            // The owner finds the result's row and its ordinal; the change is then raised with
            // ancestorsToCut entries trimmed.
            var row = Owner.FindRow(sourceRow, modifiedNode, out ordinal);
            Owner.RaiseModificationEvent(row, change.CutAncestors(ancestorsToCut), ordinal);
        }

        protected bool RemoveNode(ViewRow<TSource> sourceRow, TResult node)
        {
            return Owner.RemoveNode(sourceRow, node);
        }

        internal virtual XmlOperator<TSource, TResult> Clone()
        {
            // MemberwiseClone keeps Name and any subclass fields; the owner is cleared so the
            // clone can be attached to a different view.
            var clone = (XmlOperator<TSource, TResult>) MemberwiseClone();
            clone._owner = null;
            return clone;
        }

        public virtual bool CanAdd { get { return true; } }
        public TResult CreateNew()
        {
            // The filter name is used when one is set, otherwise a default name; attribute results
            // get the value "newValue", and any other result becomes a new element.
            var nodeName = NameIsSpecified ? Name : null;
            if (typeof(XAttribute).IsAssignableFrom(typeof(TResult)))
                return (new XAttribute(nodeName ?? "newAttribute", "newValue")) as TResult;
            return (new XElement(nodeName ?? "newElement")) as TResult;
        }

        public virtual void RemoveNodes(TSource parent)
        {
            // RemoveNode handles both node results and attribute results.
            foreach (var elem in Select(parent))
                elem.RemoveNode();
        }
    }
}
