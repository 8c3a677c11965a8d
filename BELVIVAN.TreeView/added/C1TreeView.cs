// Written from its callers (097's expression editor panel and 014's/203's pivot panels hold it as the
// "CategoriesTreeView"/"CubeFields" template part and fill it through ItemsSource) and 052's design table
// (Items of C1TreeViewItem, SelectedItem, SelectedItems, SelectionMode, ExpandMode, ExpandOnClick,
// CollapseOnClick, ShowLines, ShowCheckboxes); no part holds the WPF tree view.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BELVIVAN.Core;

namespace BELVIVAN.TreeView
{
    /// <summary>
    /// How many branches of a <see cref="C1TreeView"/> may be expanded at once.
    /// </summary>
    public enum TreeViewExpandMode
    {
        /// <summary>Expanding an item collapses every item outside its ancestor chain.</summary>
        Single,
        /// <summary>Any number of items may be expanded.</summary>
        Multiple
    }

    /// <summary>
    /// A hierarchical list of expandable items that can keep several items selected.
    /// </summary>
    public partial class C1TreeView : System.Windows.Controls.TreeView
    {
        /// <summary>Identifies the <see cref="SelectionMode"/> dependency property.</summary>
        public static readonly DependencyProperty SelectionModeProperty = DependencyPropertyEx.Register<C1TreeView, SelectionMode>(
            nameof(SelectionMode), SelectionMode.Single, null, (c, o, n) => c.OnSelectionModeChanged());

        /// <summary>Identifies the <see cref="ExpandMode"/> dependency property.</summary>
        public static readonly DependencyProperty ExpandModeProperty = DependencyPropertyEx.Register<C1TreeView, TreeViewExpandMode>(
            nameof(ExpandMode), TreeViewExpandMode.Multiple);

        /// <summary>Identifies the <see cref="ExpandOnClick"/> dependency property.</summary>
        public static readonly DependencyProperty ExpandOnClickProperty = DependencyPropertyEx.Register<C1TreeView, bool>(
            nameof(ExpandOnClick), false);

        /// <summary>Identifies the <see cref="CollapseOnClick"/> dependency property.</summary>
        public static readonly DependencyProperty CollapseOnClickProperty = DependencyPropertyEx.Register<C1TreeView, bool>(
            nameof(CollapseOnClick), false);

        /// <summary>Identifies the <see cref="ShowLines"/> dependency property.</summary>
        public static readonly DependencyProperty ShowLinesProperty = DependencyPropertyEx.Register<C1TreeView, bool>(
            nameof(ShowLines), false);

        /// <summary>Identifies the <see cref="ShowCheckboxes"/> dependency property.</summary>
        public static readonly DependencyProperty ShowCheckboxesProperty = DependencyPropertyEx.Register<C1TreeView, bool>(
            nameof(ShowCheckboxes), false);

        private readonly ObservableCollection<object> _selectedItems = new ObservableCollection<object>();

        static C1TreeView()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1TreeView), new FrameworkPropertyMetadata(typeof(C1TreeView)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1TreeView"/> class.
        /// </summary>
        public C1TreeView()
        {
            AddHandler(TreeViewItem.ExpandedEvent, new RoutedEventHandler(OnItemExpanded));
        }

        /// <summary>
        /// Gets or sets whether one item (Single), any items (Multiple) or, with Ctrl held, several items
        /// (Extended) stay selected.
        /// </summary>
        public SelectionMode SelectionMode
        {
            get { return (SelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether expanding an item collapses the other branches.
        /// </summary>
        public TreeViewExpandMode ExpandMode
        {
            get { return (TreeViewExpandMode)GetValue(ExpandModeProperty); }
            set { SetValue(ExpandModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether a click on a collapsed item's header expands it.
        /// </summary>
        public bool ExpandOnClick
        {
            get { return (bool)GetValue(ExpandOnClickProperty); }
            set { SetValue(ExpandOnClickProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether a click on an expanded item's header collapses it.
        /// </summary>
        public bool CollapseOnClick
        {
            get { return (bool)GetValue(CollapseOnClickProperty); }
            set { SetValue(CollapseOnClickProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the template draws the lines joining items to their parents.
        /// </summary>
        public bool ShowLines
        {
            get { return (bool)GetValue(ShowLinesProperty); }
            set { SetValue(ShowLinesProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the template shows a check box before each item.
        /// </summary>
        public bool ShowCheckboxes
        {
            get { return (bool)GetValue(ShowCheckboxesProperty); }
            set { SetValue(ShowCheckboxesProperty, value); }
        }

        /// <summary>
        /// Gets the selected items, in the order they were selected.
        /// </summary>
        public ObservableCollection<object> SelectedItems
        {
            get { return _selectedItems; }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new C1TreeViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is C1TreeViewItem;
        }

        protected override void OnSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e)
        {
            base.OnSelectedItemChanged(e);
            if (e.NewValue == null)
            {
                return;
            }
            if (!KeepsSelection())
            {
                _selectedItems.Clear();
            }
            if (!_selectedItems.Contains(e.NewValue))
            {
                _selectedItems.Add(e.NewValue);
            }
        }

        // Whether a new selection is added to the selected items rather than replacing them.
        internal bool KeepsSelection()
        {
            switch (SelectionMode)
            {
                case SelectionMode.Multiple:
                    return true;
                case SelectionMode.Extended:
                    return (Keyboard.Modifiers & ModifierKeys.Control) != 0;
                default:
                    return false;
            }
        }

        // While selections are kept, a click on the current item toggles it in the selected items (the tree's
        // own selection does not change then, so OnSelectedItemChanged does not see it). Returns true when it
        // was taken out.
        internal bool ToggleCurrent(object item)
        {
            if (!KeepsSelection())
            {
                return false;
            }
            if (_selectedItems.Remove(item))
            {
                return true;
            }
            _selectedItems.Add(item);
            return false;
        }

        // Expands or collapses a clicked item as ExpandOnClick and CollapseOnClick allow.
        internal void OnHeaderClicked(C1TreeViewItem item)
        {
            if (item.HasItems && (ExpandOnClick && !item.IsExpanded || CollapseOnClick && item.IsExpanded))
            {
                item.IsExpanded = !item.IsExpanded;
            }
        }

        private void OnSelectionModeChanged()
        {
            // Leaving a mode that keeps several items keeps only the current one.
            if (SelectionMode == SelectionMode.Single)
            {
                _selectedItems.Clear();
                if (SelectedItem != null)
                {
                    _selectedItems.Add(SelectedItem);
                }
            }
        }

        private void OnItemExpanded(object sender, RoutedEventArgs e)
        {
            var expanded = e.OriginalSource as TreeViewItem;
            if (ExpandMode != TreeViewExpandMode.Single || expanded == null)
            {
                return;
            }
            CollapseOutside(this, expanded);
        }

        // Collapses every realized item under owner that is neither the expanded item nor one of its ancestors.
        private static void CollapseOutside(ItemsControl owner, TreeViewItem expanded)
        {
            foreach (object item in owner.Items)
            {
                var container = owner.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
                if (container == null || container == expanded)
                {
                    continue;
                }
                if (container.IsExpanded && !IsAncestorOf(container, expanded))
                {
                    container.IsExpanded = false;
                }
                else if (container.IsExpanded)
                {
                    CollapseOutside(container, expanded);
                }
            }
        }

        private static bool IsAncestorOf(DependencyObject ancestor, DependencyObject element)
        {
            for (var parent = ItemsControl.ItemsControlFromItemContainer(element); parent != null;
                 parent = ItemsControl.ItemsControlFromItemContainer(parent))
            {
                if (parent == ancestor)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// An item of a <see cref="C1TreeView"/>.
    /// </summary>
    public class C1TreeViewItem : TreeViewItem
    {
        static C1TreeViewItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1TreeViewItem), new FrameworkPropertyMetadata(typeof(C1TreeViewItem)));
        }

        /// <summary>
        /// Gets the tree view that holds the item.
        /// </summary>
        public C1TreeView TreeView
        {
            get
            {
                DependencyObject parent = ItemsControl.ItemsControlFromItemContainer(this);
                while (parent != null && !(parent is C1TreeView))
                {
                    parent = ItemsControl.ItemsControlFromItemContainer(parent);
                }
                return parent as C1TreeView;
            }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new C1TreeViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is C1TreeViewItem;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            var tree = TreeView;
            // The click reaches every ancestor item too; only the item clicked acts on it.
            if (tree != null && !e.Handled)
            {
                object item = ItemsControl.ItemsControlFromItemContainer(this).ItemContainerGenerator.ItemFromContainer(this);
                if (IsSelected && tree.ToggleCurrent(item))
                {
                    e.Handled = true;
                }
                tree.OnHeaderClicked(this);
            }
            base.OnMouseLeftButtonDown(e);
        }
    }
}
