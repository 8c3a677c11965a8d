/*
 * Recursive helpers over a tree of TreeViewItem collections. Lookup and Scan walk depth-first,
 * visiting each item before its children and recursing through each item's Items. The selection
 * helpers are built on Scan, so they reach every nested item, and GetAllItems gives the same
 * parent-before-children order lazily over a plain sequence.
 */
using C1.DataCollection;
using System.Collections.Generic;
using System.Linq;

namespace C1.Blazor.TreeView
{
    internal static class C1TreeViewExt
    {
        /// <summary>
        /// A null collection counts as empty here, and the two checks always return opposite
        /// results.
        /// </summary>
        public static bool IsNotNullAndHasItems(this IDataCollection<TreeViewItem> collection) =>
           collection is null ? false : collection.Any();

        public static bool IsNullOrHasNoItems(this IDataCollection<TreeViewItem> collection) =>
           collection is null ? true : !collection.Any();

        /// <summary>
        /// Returns the first item, in parent-before-children order, for which exc is true, or null
        /// when none matches. A match inside an earlier subtree wins over a later sibling.
        /// </summary>
        public static TreeViewItem Lookup(this IDataCollection<TreeViewItem> dataSource, System.Func<TreeViewItem, bool> exc)
        {
            foreach (var item in dataSource)
            {
                if (exc(item))
                {
                    return item;
                }
                else if (item.Items != null && item.Items.Any())
                {
                    // Children are searched only when the item itself did not match, and a null
                    // from the subtree lets the loop go on to the next sibling.
                    var result = item.Items.ToDataCollection<TreeViewItem>().Lookup(exc);
                    if (result != null)
                    {
                        return result;
                    }

                }
            }

            return null;
        }

        public static void Scan(this IDataCollection<TreeViewItem> dataSource, System.Action<TreeViewItem> exc)
        {
            foreach (var item in dataSource)
            {
                exc(item);
                if (item.Items != null && item.Items.Any())
                {
                    item.Items.ToDataCollection<TreeViewItem>().Scan(exc);
                }
            }
        }

        /// <summary>
        /// Scan visits every item, so each one is written: true only for the item that is the same
        /// reference as data and false for all others, which clears any earlier selection.
        /// </summary>
        public static void SelectOne(this IDataCollection<TreeViewItem> dataSource, TreeViewItem data) => dataSource
                .Scan(itemData => itemData.SetIsIsSelected(itemData == data));

        /// <summary>
        /// An item is selected exactly when range contains it, and every other item is set to
        /// false.
        /// </summary>
        public static void SelectRange(this IDataCollection<TreeViewItem> dataSource, IList<TreeViewItem> range) => dataSource
            .Scan(itemData => itemData.SetIsIsSelected(range.IndexOf(itemData) > -1));

        public static System.Collections.Generic.IEnumerable<TreeViewItem> GetAllItems(
            this System.Collections.Generic.IEnumerable<TreeViewItem> dataSource)
        {
            foreach (var item in dataSource)
            {
                yield return item;
                if (item.HasItems())
                {
                    foreach (var child in GetAllItems(item.Items))
                    {
                        yield return child;
                    }
                }
            }
        }

        /// <summary>
        /// A null IsSelected counts as not selected. The Any check keeps an item from being added
        /// twice if the walk reaches the same reference again.
        /// </summary>
        public static IList<TreeViewItem> GetSelectedItems(this IDataCollection<TreeViewItem> dataSource)
        {
            IList<TreeViewItem> selectedItems = new List<TreeViewItem>();

            dataSource.Scan(itemData =>
            {
                if (itemData.IsSelected != null)
                {
                    if (itemData.IsSelected.Value && !selectedItems.Any((x => x == itemData)))
                    {
                        selectedItems.Add(itemData);
                    }
                }
            });

            return selectedItems;
        }
    }
}
