/*
 * Selects the descendants of a source container, either elements or all nodes, with an optional
 * name filter and an option to include the source itself. It also turns XML change notifications
 * into row additions, removals and modifications. OnSourceNodeChanged first reports the change as
 * a modification of each existing result row that is an ancestor of the changed node. It then
 * handles a rename or value change of the changed node itself, and finally adds or removes the
 * changed subtree. __resultAncestors is scratch state that is filled and cleared within one call,
 * so each clone gets its own copy.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Linq;
using System.Reflection;

namespace C1.LiveLinq.LiveViews.Xml
{
    internal sealed class DescendantsOp<TSource, TResult> : XmlOperator<TSource, TResult>
        where TSource : XContainer where TResult : XNode
    {
        private readonly bool _withSelf;
        /// <summary>
        /// True when TResult is XElement and false for XNode; this chooses Descendants over
        /// DescendantNodes in the queries below.
        /// </summary>
        private static readonly bool ElementsOnly = typeof(XElement).IsAssignableFrom(typeof(TResult));
        /// <summary>
        /// Maps each ancestor of a changed node that is a valid result to its 1-based position in
        /// change.Ancestors.
        /// </summary>
        private Dictionary<TResult, int> __resultAncestors = new Dictionary<TResult, int>();

        public DescendantsOp(XName elementName, bool withSelf) : base(elementName)
        {
            _withSelf = withSelf;
        }
        public DescendantsOp(bool withSelf) : base(_nameNotSpecified)
        {
            _withSelf = withSelf;
        }

        internal void RaiseResultAncestorsModification(ViewRow<TSource> sourceRow, XObject child, NodeChange change)
        {
            try
            {
                int count = change.Ancestors.Length;
                // The last ancestor is the source node, which counts as a result only when the
                // view includes self.
                if (!_withSelf) count--;
                for (int i = 0; i < count; i++)
                {
                    var resultAncestor = change.Ancestors[i] as TResult;
                    if (ValidateResult(resultAncestor))
                        __resultAncestors.Add(resultAncestor, i + 1);
                }

                // No ancestor matched, so there is no need to scan the rows.
                if (__resultAncestors.Count == 0)
                    return;

                int ordinal = 0;
                // The ordinal counts every row of the source row, whether it matches or not, so it
                // gives the row's position among that source row's results.
                foreach (var row in RowsOf(sourceRow))
                {
                    int cutAncestorCount;
                    if (__resultAncestors.TryGetValue(row.Item, out cutAncestorCount))
                    {
                        // Example: if Ancestors has length 3 and the matching row is at index 1,
                        // it was stored as 2, so 3 - 2 = 1 ancestor is cut before the event is
                        // raised.
                        int ancestorsToCut = change.Ancestors.Length - cutAncestorCount;
                        Owner.RaiseModificationEvent(row, change.CutAncestors(ancestorsToCut), ordinal);
                    }
                    ordinal++;
                }
            }
            finally
            {
                // The map is cleared even when raising an event throws, so the next call starts
                // with an empty map.
                __resultAncestors.Clear();
            }
        }

        public override void OnSourceNodeChanged(ViewRow<TSource> sourceRow, NodeChange change)
        {
            // Ancestor rows are reported before the changed node itself is processed.
            RaiseResultAncestorsModification(sourceRow, change.ChangedNode, change);

            int ancestorCount = change.Ancestors.Length;
            // With no ancestors, the changed node is the source itself; without self it is not a
            // result, so nothing more applies.
            if (ancestorCount == 0 && !_withSelf)
                return;
            switch (change.Type)
            {
                case NodeChangeType.Name:
                    ProcessResultNodeNameChanged(sourceRow, change, 0);
                    return;
                case NodeChangeType.Value:
                    ProcessResultNodeValueChanged(sourceRow, change);
                    return;
            }
            // Adding or removing the source itself is not handled here; only changes beneath the
            // source add or remove rows.
            if (ancestorCount == 0) return;
            switch (change.Type)
            {
                case NodeChangeType.Add:
                    // A whole subtree can arrive at once, so the added node and each of its
                    // matching descendants become new rows.
                    Owner.AddNodes(sourceRow, SelectResults(change.ChangedNode, true));
                    break;

                case NodeChangeType.Remove:
                    // The whole subtree leaves, so rows for the removed node and for everything
                    // beneath it are dropped.
                    RemoveNodeRecursively(sourceRow, change.ChangedNode);
                    break;
            }
        }

        private IEnumerable<TResult> SelectResults(XObject node, bool withSelf)
        {
            if (withSelf)
            {
                var nodeAsResult = node as TResult;
                if ((nodeAsResult != null) && (!NameIsSpecified || (node.GetName() == Name)))
                    yield return nodeAsResult;
            }

            var container = node as XContainer;
            if (container == null) yield break;
            // There are three cases: named element descendants, all element descendants, or all
            // descendant nodes.
            var selected = NameIsSpecified ? 
                        container.Descendants(Name) :
                    ElementsOnly ? 
                        container.Descendants() : 
                        (IEnumerable)container.DescendantNodes();

            // The non-generic sequence is cast back to IEnumerable<TResult>; an
            // IEnumerable<XElement> also serves as an IEnumerable<XNode> through covariance.
            var results = selected as IEnumerable<TResult>;
            foreach (var result in results)
                yield return result;
        }

        private void RemoveNodeRecursively(ViewRow<TSource> sourceRow, XObject node)
        {
            Trace.WriteLineIf(false, "Removing node recursively: " + node.ToDebugString());

            Owner.RemoveAll(sourceRow, r =>
                    {
                        // A row goes if it is the removed node or lies beneath it; the parent
                        // links inside a detached subtree still lead up to its root.
                        bool isSelf = ReferenceEquals(r.Item, node) || r.Item.IsDescendantOf(node);
                        if (isSelf)
                            Trace.WriteLineIf(false, "Removing: " + r.Item.ToDebugString());

                        return isSelf;
                    });
        }

        public override void RemoveNodes(TSource parent)
        {
            // The selection is copied to a list first, because removing nodes while lazily
            // enumerating descendants would change the sequence being walked.
            var toRemove = Select(parent).ToList();
            foreach (var node in toRemove)
                node.Remove();
        }

        public override bool CanAdd { get { return false; } }

        internal override XmlOperator<TSource, TResult> Clone()
        {
            var clone = (DescendantsOp<TSource,TResult>) base.Clone();
            // MemberwiseClone would share the scratch dictionary between the two operators, so the
            // clone gets its own.
            clone.__resultAncestors = new Dictionary<TResult, int>();
            return clone;
        }

        public override IEnumerable<TResult> Select(TSource source)
        {
            IEnumerable selected;
            if (_withSelf)
            {
                // Only the XElement extension methods create self-including operators, so the
                // source is an element here.
                var element = source as XElement;
                // Node results are only created without a name, so DescendantNodesAndSelf needs no
                // filter.
                selected = ElementsOnly ?
                                NameIsSpecified ?
                                    element.DescendantsAndSelf(Name) :
                                    element.DescendantsAndSelf()
                            : 
                            element.DescendantNodesAndSelf();
            }
            else
            {
                selected = ElementsOnly ? (NameIsSpecified ? source.Descendants(Name) : source.Descendants()) : source.DescendantNodes();
            }
            return selected as IEnumerable<TResult>;
        }
    }

}
