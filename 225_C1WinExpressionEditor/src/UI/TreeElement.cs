/*
 * Shows expression categories as a list of collapsible groups and tracks one selected row. Update
 * rebuilds one TreeItemElement per top-level category, flattening nested subcategories into its
 * rows with growing indent levels. A row's mouse down and key navigation both lead into Select.
 * Select updates every group's pressed state, scrolls the row into view and raises
 * SelectionChanged with the row's item type. AdjustWidth and UpdateStyle push width and style down
 * to the groups.
 */
using C1.ExpressionEditor.Engine;
using C1.Framework;
using C1.Win.ExpressionEditor.Model;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.ExpressionEditor.UI
{
    internal class TreeElement : ColumnPanel, IOperandPanel, IStyledPanelElement
    {
        #region fields
        private List<TreeItemElement> _items;
        /// <summary>
        /// Currently selected row; it is null after Update until something is selected, and key
        /// navigation does nothing while it is null.
        /// </summary>
        private SubItemElement _selectedItem;
        private OperandsPanelElement _owner;
        #endregion

        #region constructor
        public TreeElement(OperandsPanelElement owner)
        {
            _items = new List<TreeItemElement>();
            _owner = owner;
            Update();
        }
        #endregion

        #region events
        public event EventHandler<SelectOperandEventArgs> SelectionChanged;
        protected void OnSelectionChanged(object sender, SelectOperandEventArgs e)
        {
            if (SelectionChanged != null)
            {
                this.SelectionChanged(this, e);
            }
        }
        #endregion

        #region properties

        /// <summary>
        /// Hides the base property: the tree takes focus only when it holds at least one group.
        /// </summary>
        public new bool IsFocusable
        {
            get
            {

                return base.IsFocusable && _items != null && _items.Count > 0;
            }
        }
        public List<TreeItemElement> Items
        {
            get
            {
                return _items;
            }
        }
        public SubItemElement Selected
        {
            get
            {
                return _selectedItem;
            }
        }
        public ExpressionEditorPanelTheme Theme
        {
            get
            {
                return _owner.Theme;
            }
        }
        public ExpressionEditorPanelViewModel ViewModel
        {
            get
            {
                return _owner.ViewModel;
            }
        }
        #endregion

        #region methods

        public void UpdateStyle()
        {
            foreach (var item in _items)
            {
                item.UpdateStyle();
            }
            this.SetDirty(true);
        }

        public void Select(SubItemElement item)
        {
            // Reselecting the same row does nothing, so no event is raised when key navigation
            // leaves the selection unchanged.
            if (_selectedItem != item)
            {
                _selectedItem = item;
                foreach (var it in _items)
                {
                    it.ResetSelection(item);
                }
                // Scrolling is skipped when no ScrollablePanel encloses the tree.
                var scrollPanel = (ScrollablePanel)this.GetParentOfType(typeof(ScrollablePanel));
                if(scrollPanel != null)
                    scrollPanel.ScrollIntoView(item);
                OnSelectionChanged(this, new SelectOperandEventArgs(item.ItemType));
            }
        }
        /// <summary>
        /// Example: with available 150 and groups measuring 120 and 180, the tree and every row get
        /// 180. With available 200, everything gets 200.
        /// </summary>
        public void AdjustWidth(int available)
        {
            int actualWidth = available;
            foreach (var item in _items)
            {
                actualWidth = Math.Max(actualWidth, item.MaxWidth);
            }
            this.Width = actualWidth;
            foreach (var item in _items)
            {
                item.AdjustWidth(actualWidth);
            }
        }
        /// <summary>
        /// Adds the category's row, then recurses depth-first, so subcategories follow their parent
        /// one level deeper. Example: A containing B containing C gives rows A at level 1, B at 2
        /// and C at 3. A disabled element gets no rows, but the recursion still runs.
        /// </summary>
        private void AddCategory(TreeItemElement element, ExpressionItemCategory category, int level)
        {
            if (element.Enabled)
            {
                element.AddItem(category.Text, (ItemType)category.Type, level);
            }
            foreach (var subCategory in category.SubCategories)
            {
                AddCategory(element, subCategory, level+1);
            }
        }
        internal void Update()
        {
            // Cleared first so the selection never points at a row from the groups removed below.
            _selectedItem = null;
            _items.Clear();
            base.Children.Clear();
            foreach (var category in ViewModel.Categories)
            {
                var element = new TreeItemElement(this);
                AddCategory(element, category, 1);
                element.UpdateStyle();
                _items.Add(element);
                this.Children.Add(element);
            }
        }
        #endregion

        #region key events
        /// <summary>
        /// Tells hosting control that Element is capable of proccessing any key that was specified
        /// </summary>
        /// <param name="keyData"></param>
        /// <returns></returns>
        public override bool IsInputKey(Keys keyData)
        {
            // Every key except Shift+Tab is claimed, leaving Shift+Tab to the host's own focus
            // handling.
            if (keyData == (Keys.Shift | Keys.Tab))
                return false;
            else
                return true;
        }

        public override void OnKeyDown(KeyEventArgs e)
        {
            // Relies on the selected row belonging to one of the groups. The index and subIndex
            // values locate it, and subIndex 0 means the group's header row.
            if (_items.Count > 0 && _selectedItem != null)
            {
                //current element
                var index = _items.FindIndex(x => x.Items.Contains(_selectedItem));
                var subIndex = _items[index].Items.IndexOf(_selectedItem);
                SubItemElement newItem = _selectedItem;
                switch (e.KeyCode)
                {
                    // Tab hands focus to the owner's list element; the selection stays the same.
                    case Keys.Tab:
                        _owner.FocusListElement();
                        break;
                    case Keys.Down:
                        {
                            var item = _items[index];
                            // Example: in an open group with 3 rows, Down moves from subIndex 1 to
                            // 2. From subIndex 2, or from a closed header, it moves to the next
                            // group's header. In the last group it stays put.
                            if (subIndex == item.Items.Count - 1 || (!item.IsOpened && subIndex == 0))
                            {
                                if (_items.Count - 1 > index)
                                {
                                    newItem = _items[index + 1].Items[0];
                                }
                            }
                            else
                            {
                                if (item.IsOpened)
                                    newItem = item.Items[subIndex + 1];
                            }
                        }
                        break;
                    case Keys.Up:
                        {
                            // Up from a header goes to the previous group's last row if that group
                            // is open, and otherwise to its header. From any other row it goes to
                            // the row above.
                            if (subIndex == 0)
                            {
                                if (index > 0)
                                {
                                    if (_items[index - 1].IsOpened)
                                        newItem = _items[index - 1].Items[_items[index - 1].Items.Count - 1];
                                    else
                                        newItem = _items[index - 1].Items[0];
                                }
                            }
                            else
                            {
                                newItem = _items[index].Items[subIndex - 1];
                            }
                        }
                        break;
                    case Keys.PageUp:
                        // PageUp jumps to the very first row, and PageDown jumps to the last row
                        // of the last group.
                        newItem = _items[0].Items[0];
                        break;
                    case Keys.PageDown:
                        newItem = _items[_items.Count - 1].Items[_items[_items.Count - 1].Items.Count - 1];
                        break;
                    case Keys.Right:
                        // Right, Left and Enter act only on a header row: Right opens the group,
                        // Left closes it and Enter toggles it. The selection does not move.
                        if (subIndex == 0)
                        {
                            var item = _items[index];
                            if (!item.IsOpened)
                            {
                                item.Open();
                            }
                        }
                        break;
                    case Keys.Left:
                        if (subIndex == 0)
                        {
                            var item = _items[index];
                            if (item.IsOpened)
                            {
                                item.Close();
                            }
                        }
                        break;
                    case Keys.Enter:
                        if (subIndex == 0)
                        {
                            var item = _items[index];
                            if (item.IsOpened)
                                item.Close();
                            else
                                item.Open();
                        }
                        break;
                    case Keys.End:
                        break;
                    case Keys.Home:
                        break;
                }
                // Always ends in Select, which returns early when newItem is unchanged, as it is
                // for End, Home and unhandled keys.
                this.Select(newItem);
            }
        }
        #endregion
    }
    /// <summary>
    /// Carries the item type of the newly selected row to SelectionChanged handlers.
    /// </summary>
    internal class SelectOperandEventArgs : EventArgs
    {
        public SelectOperandEventArgs(ItemType type)
        {
            this.ItemType = type;
        }

        public ItemType ItemType { get; private set; }
    }
}
