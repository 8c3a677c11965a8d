// Written from its caller in part 244 (the viewer's outline page navigates when one item is selected): the tree view
// tells the changes of its selected items (SelectedItems) with the items added to and removed from them.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace BELVIVAN.TreeView
{
    public partial class C1TreeView
    {
        private SelectionChangedEventHandler _selectionChanged;
        // The selected items as last told, so that clearing them can tell which were removed.
        private readonly List<object> _toldSelection = new List<object>();

        /// <summary>
        /// Occurs when items are added to or removed from the selected items.
        /// </summary>
        public event SelectionChangedEventHandler SelectionChanged
        {
            add
            {
                if (_selectionChanged == null)
                {
                    _toldSelection.Clear();
                    _toldSelection.AddRange(SelectedItems);
                    SelectedItems.CollectionChanged += SelectedItems_CollectionChanged;
                }
                _selectionChanged += value;
            }
            remove
            {
                _selectionChanged -= value;
                if (_selectionChanged == null)
                {
                    SelectedItems.CollectionChanged -= SelectedItems_CollectionChanged;
                }
            }
        }

        private void SelectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            IList removed = e.Action == NotifyCollectionChangedAction.Reset ? _toldSelection.ToArray() : (IList)e.OldItems ?? new object[0];
            IList added = (IList)e.NewItems ?? new object[0];
            _toldSelection.Clear();
            _toldSelection.AddRange(SelectedItems);
            if (removed.Count == 0 && added.Count == 0)
            {
                return;
            }
            _selectionChanged?.Invoke(this, new SelectionChangedEventArgs(Selector.SelectionChangedEvent, removed, added));
        }
    }
}
