/*
 * Edits an IList supplied by the caller, showing each item's ToString text in a list view. Toolbar
 * buttons add items through a factory, remove items, and move items up or down, changing the list
 * in place. After each change the view is rebuilt, SelectedItemChanged is raised, and
 * OnValueChanged(null) is called; moves call only OnValueChanged. While the view is rebuilt the
 * Updating flag is set, so selection events caused by the rebuild itself are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.FlexReport.Chart;
using SmartAssembly.Attributes;
using C1.Win.Localization;
using C1.Win.FlexReport.FlexDesigner;
using System;
using System.Reflection;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
    [DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal partial class CollectionViewControl : ChartEditorControl
    {
        /// <summary>
        /// This is the caller's list itself, and every toolbar action changes it directly.
        /// </summary>
        private IList _list;
        private Func<object> _createNewItem;

        public event EventHandler<EventArgs> SelectedItemChanged;

        public CollectionViewControl()
        {
            InitializeComponent();
            StringsManager.LocalizeControl(typeof(Strings), this, typeof(CollectionViewControl));
            listTreeView1.AfterSelect += listTreeView1_AfterSelect;
        }

        /// <summary>
        /// _list must be set before UpdateUI, which enumerates it while rebuilding the view.
        /// </summary>
        public void Init(IServiceProvider provider, IList list, Func<Object> createNewItem)
        {
            Init(provider);
            _list = list;
            _createNewItem = createNewItem;
            UpdateUI(false);
        }

        protected override void InternalUpdateUI(bool refreshData)
        {
            base.InternalUpdateUI(refreshData);
            // Every refresh moves the selection back to the first item.
            UpdateView(0);
            OnSelectedItemChanged();
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            // Asks for a fixed height of 50 and accepts whatever width is proposed.
            return new Size(proposedSize.Width, 50);
        }

        public int SelectedIndex
        {
            get { return listTreeView1.SelectedIndex; }
        }

        public void UpdateListView()
        {
            UpdateListView(SelectedIndex);
        }

        private void UpdateListView(int selectedIndex)
        {
            // Suppresses listTreeView1_AfterSelect while nodes are replaced. Node text comes from
            // ToString, so changes to an item's text appear only after a rebuild.
            Updating = true;
            listTreeView1.BeginUpdate();
            listTreeView1.Nodes.Clear();
            foreach (var item in _list)
                listTreeView1.Nodes.Add(item.ToString());
            listTreeView1.SelectedIndex = selectedIndex;
            listTreeView1.EndUpdate();
            Updating = false;
        }

        private void UpdateView(int selectedIndex)
        {
            UpdateListView(selectedIndex);
            UpdateToolBar();
        }

        /// <summary>
        /// A read-only list disables everything; Add needs only a writable list. Remove needs a
        /// selection, Up needs one above the first item, and Down needs one above the last. For
        /// example, with 3 items and index 2 selected, Remove and Up are enabled and Down is not.
        /// </summary>
        private void UpdateToolBar()
        {
            toolAdd.Enabled = false;
            toolRemove.Enabled = false;
            toolMoveUp.Enabled = false;
            toolMoveDown.Enabled = false;

            if (_list.IsReadOnly)
                return;

            toolAdd.Enabled = true;

            int index = listTreeView1.SelectedIndex;
            if (index == -1)
                return;

            toolRemove.Enabled = true;
            if (index > 0)
                toolMoveUp.Enabled = true;
            if (index < listTreeView1.Count - 1)
                toolMoveDown.Enabled = true;
        }

        private void AddItem()
        {
            var newItem = _createNewItem();
            _list.Add(newItem);
            // Selects the newly appended item.
            UpdateView(_list.Count - 1);
            OnSelectedItemChanged();
            OnValueChanged(null);
        }

        private void RemoveItem()
        {
            int sel = SelectedIndex;
            if (sel < 0)
                return;

            // Removing the last item selects the one before it. Removing the only item gives 0 - 1
            // = -1, which means no selection.
            int newSel = sel;
            if (sel == _list.Count - 1)
                newSel--;

            _list.RemoveAt(sel);
            UpdateView(newSel);
            OnSelectedItemChanged();
            OnValueChanged(null);
        }

        private void MoveItemUp()
        {
            int sel = SelectedIndex;
            if (sel <= 0)
                return;

            // Swaps the selected item with the one above by moving that item below it. For
            // example, selection 2 in [A,B,C] gives [A,C,B] with index 1 (C) selected, so the
            // selection follows the moved item.
            int index = sel - 1;
            var item = _list[index];
            _list.RemoveAt(index);
            _list.Insert(sel, item);
            UpdateView(index);
            OnValueChanged(null);
        }

        private void MoveItemDown()
        {
            int sel = SelectedIndex;
            if (sel < 0 || sel >= _list.Count - 1)
                return;

            // Moves the item below the selection up into its slot. For example, selection 0 in
            // [A,B,C] gives [B,A,C] with index 1 (A) selected.
            int index = sel + 1;
            var item = _list[index];
            _list.RemoveAt(index);
            _list.Insert(sel, item);
            UpdateView(index);
            OnValueChanged(null);
        }

        private void listTreeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Ignores selection changes made while UpdateListView rebuilds the nodes.
            if (Updating)
                return;

            UpdateToolBar();

            OnSelectedItemChanged();
        }

        private void OnSelectedItemChanged()
        {
            if (SelectedItemChanged != null)
                SelectedItemChanged(this, new EventArgs());
        }

        private void toolStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            toolStrip1.Focus();

            if (e.ClickedItem == toolAdd)
            {
                AddItem();
            }
            else if (e.ClickedItem == toolRemove)
            {
                RemoveItem();
            }
            else if (e.ClickedItem == toolMoveUp)
            {
                MoveItemUp();
            }
            else if (e.ClickedItem == toolMoveDown)
            {
                MoveItemDown();
            }
        }
    }
}
