/*
 * Holds the children of one tree node and points each child's ParentCollection back at itself,
 * which is what gives TreeViewItem its Parent. CreateTree builds a tree from arbitrary data
 * objects: a selector wraps each source object in a TreeViewItem, reads header, selected and
 * expanded state through property paths, then builds the child collection the same way one level
 * deeper. TreeViewItemWrapCollection does the wrapping and hands data objects, not items, back to
 * the source on insert and replace.
 */
using C1.Blazor.Core;
using C1.DataCollection;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace C1.Blazor.TreeView
{
    public class TreeViewItemsCollection : C1DataCollectionList<TreeViewItem>
    {
        public TreeViewItemsCollection() : base(null)
        {
        }

        /// <summary>
        /// The item that owns this collection, or null when no item owns it; TreeViewItem.Parent
        /// reads it.
        /// </summary>
        public TreeViewItem Parent { get; internal set; }

        protected override IDataCollection<TreeViewItem> DataCollection => new ObservableCollection<TreeViewItem>().ToDataCollection();

        internal void CreateTree(
            IEnumerable itemsSource,
            IEnumerable<string> childItemsPaths,
            IEnumerable<string> displayMemberPaths,
            string selectedPath,
            string expandedPath,
            IValueConverter converter)
        {
            SetSource(new C1CacheDataCollection<TreeViewItem>(
                    new TreeViewItemWrapCollection(itemsSource, (index, item) =>
                    {
                        // An object that is already a TreeViewItem is adopted as it is and only
                        // re-pointed at this collection; none of the paths are read for it.
                        if (item is TreeViewItem child)
                        {
                            child.ParentCollection = this;
                            return child;
                        }
                        child = new TreeViewItem
                        {
                            DataItem = item,
                            ParentCollection = this
                        };

                        // Selected and expanded state are read only when a path is given;
                        // otherwise the new item keeps its defaults.
                        if (!string.IsNullOrEmpty(selectedPath))
                        {
                            var xSelected = ObjectEx.GetPropertyValue<bool>(item, selectedPath);
                            child.SetIsIsSelected(xSelected);
                        }

                        if (!string.IsNullOrEmpty(expandedPath))
                        {
                            var xExpanded = ObjectEx.GetPropertyValue<bool>(item, expandedPath);
                            child.SetIsIsExpanded(xExpanded);
                        }

                        string displayPath = displayMemberPaths?.FirstOrDefault();
                        child.Header = ObjectEx.GetPropertyValue<string>(item, displayPath, converter);

                        // Callers pass a non-null childItemsPaths, since it is read without a null
                        // check. An empty or blank first path ends the recursion at this level.
                        string childPath = childItemsPaths.FirstOrDefault();
                        if (!string.IsNullOrWhiteSpace(childPath))
                        {
                            var childItemsSource = ObjectEx.GetPropertyValue<System.Collections.IEnumerable>(item, childPath);
                            // Each level drops its own path, but the last one is reused for every
                            // deeper level. For example, childItemsPaths of Regions, Cities uses
                            // Regions here, then Cities for the next level and all levels below.
                            // displayMemberPaths shifts the same way.
                            child.Items.CreateTree(childItemsSource,
                                childItemsPaths.Count() > 1 ? childItemsPaths.Skip(1) : childItemsPaths,
                                displayMemberPaths?.Count() > 1 ? displayMemberPaths.Skip(1) : displayMemberPaths,
                                selectedPath, expandedPath,
                                converter);
                            child.Items.Parent = child;
                        }
                        return child;
                    })
             ));
        }

        /// <summary>
        /// Keeps ParentCollection in step with membership before the base handler runs, so a
        /// removed item no longer reports a Parent and an added one reports this owner. Other
        /// actions, such as Move or Reset, change no links.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (TreeViewItem it in e.NewItems)
                    {
                        it.ParentCollection = this;
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (TreeViewItem it in e.OldItems)
                    {
                        if (it == null)
                            continue;
                        it.ParentCollection = null;
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    foreach (TreeViewItem it in e.OldItems)
                    {
                        it.ParentCollection = null;
                    }
                    foreach (TreeViewItem it in e.NewItems)
                    {
                        it.ParentCollection = this;
                    }
                    break;
                default:
                    break;
            }

            base.OnCollectionChanged(e);
        }
    }

    internal class TreeViewItemWrapCollection : C1SelectDataCollection<object, TreeViewItem>
    {
        public TreeViewItemWrapCollection(IEnumerable source, System.Func<int, object, TreeViewItem> select) : base(source, select)
        {
        }

        /// <summary>
        /// The wrapped source stores data objects, so an inserted or replaced TreeViewItem is
        /// unwrapped to its DataItem first; the argument is expected to be a TreeViewItem.
        /// </summary>
        public override System.Threading.Tasks.Task<int> InsertAsync(int index, object item, System.Threading.CancellationToken cancellationToken = default)
        {
            return base.InsertAsync(index, (item as TreeViewItem).DataItem, cancellationToken);
        }

        public override System.Threading.Tasks.Task<int> ReplaceAsync(int index, object item, System.Threading.CancellationToken cancellationToken)
        {
            return base.ReplaceAsync(index, (item as TreeViewItem).DataItem, cancellationToken);
        }
    }
}
