/*
 * Index-based movement over a flat list of tree items. It finds the neighbours of an item that are
 * shown given the expanded state, the items before or after a pair of visited items, an inclusive
 * range between two items, and the ancestors of an item. Every answer depends on the order of the
 * flat list passed to the constructor.
 */
using C1.DataCollection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Blazor.TreeView
{
    internal class Navigator
    {
        private readonly IDataCollection<TreeViewItem> _flatList;

        public Navigator(IDataCollection<TreeViewItem> flatList)
        {
            _flatList = flatList;
        }

        /// <summary>
        /// Returns, in list order, the items strictly after whichever of the two lies later. With
        /// lastVisit at 2 and lastCommandVisit at 5 in an eight-item list, it gives 6 and 7, and
        /// with the two swapped it gives the same.
        /// </summary>
        public IList<TreeViewItem> NextsOf(TreeViewItem lastVisit, TreeViewItem lastCommandVisit)
        {
            IList<TreeViewItem> result = new List<TreeViewItem>();
            var start = _flatList.IndexOf(lastVisit);
            var end = _flatList.IndexOf(lastCommandVisit);
            for (int i = start; i < _flatList.Count; i++)
            {
                if (start < end)
                {
                    if (i > end)
                    {
                        result.Add(_flatList[i]);
                    }
                }
                else if (i > start)
                {
                    result.Add(_flatList[i]);
                }
            }

            return result;
        }

        /// <summary>
        /// Mirror of NextsOf: returns the items strictly before whichever of the two lies earlier,
        /// nearest first. Indices 5 and 2 give 1, then 0.
        /// </summary>
        public IList<TreeViewItem> BacksOf(TreeViewItem lastVisit, TreeViewItem lastCommandVisit)
        {
            List<TreeViewItem> result = new List<TreeViewItem>();
            var start = _flatList.IndexOf(lastVisit);
            var end = _flatList.IndexOf(lastCommandVisit);
            for (int i = start; i >= 0; i--)
            {
                if (start > end)
                {
                    if (i < end)
                    {
                        result.Add(_flatList[i]);
                    }
                }
                else if (i < start)
                {
                    result.Add(_flatList[i]);
                }

            }

            return result;
        }

        public TreeViewItem NextOf(TreeViewItem item)
        {
            var index = _flatList.IndexOf(item);
            for (int i = index + 1; i < _flatList.Count; i++)
            {
                var next = _flatList[i];
                // A root item is always accepted. Since IsExpanded is false whenever any ancestor
                // is collapsed, the parent check below accepts only items whose whole ancestor
                // chain is open.
                if (next.IsMaster)
                {
                    return next;
                }
                if (item.IsExpanded && item.HasItems() && item.Items.Contains(next))
                {
                    return next;
                }

                if (next.Parent.IsExpanded)
                {
                    return next;
                }
            }

            return null;
        }

        public TreeViewItem BackOf(TreeViewItem item)
        {
            var index = _flatList.IndexOf(item);

            for (int i = index - 1; i > -1; i--)
            {
                var next = _flatList[i];
                if (next.IsMaster)
                {
                    return next;
                }
                if (item.IsExpanded && item.HasItems() && item.Items.Contains(next))
                {
                    return next;
                }

                if (next.Parent.IsExpanded)
                {
                    return next;
                }
            }

            return null;
        }

        /// <summary>
        /// Stack.ToList yields the last pushed item first, so the list runs from the root down to
        /// the immediate parent and leaves out the item itself. A root item gives an empty list.
        /// </summary>
        public IList<TreeViewItem> GetParentChain(TreeViewItem item)
        {
            var parentCollection = new Stack<TreeViewItem>();

            var crrItem = item;
            while (true)
            {
                var parentItem = crrItem.Parent;
                if (parentItem == null)
                {
                    break;
                }
                parentCollection.Push(parentItem);
                crrItem = parentItem;
            }

            return parentCollection.ToList();
        }

        public IList<TreeViewItem> GetRange(TreeViewItem first, TreeViewItem last)
        {
            var result = new List<TreeViewItem>();

            var indexFirst = _flatList.IndexOf(first);
            var indexLast = _flatList.IndexOf(last);

            // The bounds are ordered first, so the arguments can come in either order. Items at 7
            // and 3 both give indices 3 to 7: five items in list order, ends included.
            int startIndex = Math.Min(indexFirst, indexLast);
            int endIndex = Math.Max(indexFirst, indexLast);
            for (int i = startIndex; i <= endIndex; i++)
            {
                result.Add(_flatList[i]);
            }

            return result;
        }
    }
}
