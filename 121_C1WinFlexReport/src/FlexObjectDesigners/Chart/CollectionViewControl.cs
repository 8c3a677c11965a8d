/*
 * Shows an IList as a one-line-per-item list with Add, Remove, Up and Down buttons, and edits the
 * list in place. Init takes the list and a factory for new items. Every edit rebuilds the list
 * view from the IList, selects the affected row, refreshes which buttons are enabled, then raises
 * SelectedItemChanged and OnValueChanged so the host can show the selected item and record the
 * change. The Updating flag is held while rows are rebuilt, so the selection event does not fire
 * for selections the code makes itself.
 */
namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Windows.Forms;

    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class CollectionViewControl : ChartEditorControl
    {
        /// <summary>
        /// The collection being edited; changes go straight into it, not into a copy kept by this
        /// control.
        /// </summary>
        IList _list;
        /// <summary>
        /// Called by AddItem to build each new element before it is appended to _list.
        /// </summary>
        Func<object> _createNewItem;

        public event EventHandler<EventArgs> SelectedItemChanged;

        public CollectionViewControl()
        {
            InitializeComponent();
            // Localizations
            Localization.StringsManager.LocalizeControl(typeof(C1.Win.FlexReport.FlexDesigner.Strings),
                this, typeof(CollectionViewControl));
            listTreeView1.AfterSelect += new TreeViewEventHandler(listTreeView1_AfterSelect);
        }


        /// <summary>
        /// _list and _createNewItem must be set before any rebuild, because UpdateListView and
        /// UpdateToolBar read them.
        /// </summary>
        public void Init(IServiceProvider provider, IList list, Func<object> createNewItem)
        {
            Init(provider);
            _list = list;
            _createNewItem = createNewItem;
            UpdateUI(false);
        }

        protected override void InternalUpdateUI(bool refreshData)
        {
            base.InternalUpdateUI(refreshData);
            // A full refresh always selects the first row; on an empty list no row exists to
            // select.
            UpdateView(0);
            OnSelectedItemChanged();
        }

        public override System.Drawing.Size GetPreferredSize(System.Drawing.Size proposedSize)
        {
            // Keeps the offered width but asks for a fixed height of 50 pixels.
            return new System.Drawing.Size(proposedSize.Width, 50);
        }


        public int SelectedIndex
        {
            // Returns -1 when no row is selected, which UpdateToolBar and the edit methods treat
            // as "nothing to act on".
            get { return listTreeView1.SelectedIndex; }
        }

        /// <summary>
        /// Rebuilds the rows while keeping the current selection, so changed item text shows up.
        /// Row text comes from each item's ToString.
        /// </summary>
        public void UpdateListView()
        {
            UpdateListView(SelectedIndex);
        }
        private void UpdateListView(int selectedIndex)
        {
            Updating = true;
            listTreeView1.BeginUpdate();
            listTreeView1.Nodes.Clear();
            foreach (object item in _list)
            {
                listTreeView1.Nodes.Add(item.ToString());
            }

            listTreeView1.SelectedIndex = selectedIndex;
            listTreeView1.EndUpdate();
            Updating = false;
        }

        private void UpdateView(int selectedIndex)
        {
            UpdateListView(selectedIndex);
            UpdateToolBar();
        }

        private void UpdateToolBar()
        {
            toolAdd.Enabled = false;
            toolRemove.Enabled = false;
            toolMoveUp.Enabled = false;
            toolMoveDown.Enabled = false;

            if(_list.IsReadOnly) return;
            toolAdd.Enabled = true;

            // With 3 items and row 2 selected: Remove and Up are enabled and Down is not. With row
            // 0 selected, Up is off and Down is on.
            int index = listTreeView1.SelectedIndex;
            if(index == -1) return;
            toolRemove.Enabled = true;
            if(index > 0) toolMoveUp.Enabled = true;
            if(index < listTreeView1.Count-1) toolMoveDown.Enabled = true;
        }

        private void AddItem()
        {
            // The new item goes to the end of the list and its row is selected.
            object newItem = _createNewItem();
            _list.Add(newItem);
            UpdateView(_list.Count - 1);
            OnSelectedItemChanged();
            OnValueChanged(null);
        }

        private void RemoveItem()
        {
            int index = SelectedIndex;
            if (index < 0) return;

            int sel = index;
            // After removing the last row, the row above it is selected. For example, with 3 items
            // and row 2 removed, row 1 is selected. When only one item is left and removed, sel
            // becomes -1. Removing any other row keeps the same index, which now shows the next
            // item.
            if(index == _list.Count-1)
            {
                sel--;
            }

            _list.RemoveAt(index);
            UpdateView(sel);
            OnSelectedItemChanged();
            OnValueChanged(null);
        }
        private void MoveItemUp()
        {
            int index = SelectedIndex;
            if (index <= 0) return;

            // Swaps the selected item with the one above by moving the upper item below it. With
            // row 2 selected, list[1] is taken out and put back at 2. The selected item is now at
            // 1, and that row is selected.
            int idx2 = index - 1;
            object item = _list[idx2];
            _list.RemoveAt(idx2);
            _list.Insert(index, item);
            UpdateView(idx2);
            OnValueChanged(null);

        }
        private void MoveItemDown()
        {
            int index = SelectedIndex;
            // The last row cannot move down. With row 0 selected, list[1] is moved to index 0 and
            // the selection follows the original item to row 1.
            if (index < 0 || index >= _list.Count-1) return;

            int idx2 = index + 1;
            object item = _list[idx2];
            _list.RemoveAt(idx2);
            _list.Insert(index, item);
            UpdateView(idx2);
            OnValueChanged(null);
        }

        private void listTreeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Skips selection changes made while the rows are being rebuilt.
            if(Updating) return;
            UpdateToolBar();
            OnSelectedItemChanged();
        }

        private void OnSelectedItemChanged()
        {
            if(SelectedItemChanged != null) SelectedItemChanged(this, new EventArgs());
        }

        private void toolStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            toolStrip1.Focus();
            if(e.ClickedItem == toolAdd) AddItem();
            else if(e.ClickedItem == toolRemove) RemoveItem();
            else if(e.ClickedItem == toolMoveUp) MoveItemUp();
            else if(e.ClickedItem == toolMoveDown) MoveItemDown();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CollectionViewControl));
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.toolAdd = new System.Windows.Forms.ToolStripButton();
			this.toolRemove = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolMoveUp = new System.Windows.Forms.ToolStripButton();
			this.toolMoveDown = new System.Windows.Forms.ToolStripButton();
			this.listTreeView1 = new C1.Win.FlexReport.FlexObjectDesigners.Chart.ListTreeViewControl();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStrip1
			// 
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolAdd,
            this.toolRemove,
            this.toolStripSeparator1,
            this.toolMoveUp,
            this.toolMoveDown});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(304, 25);
			this.toolStrip1.TabIndex = 0;
			this.toolStrip1.TabStop = true;
			this.toolStrip1.Text = "toolStrip1";
			this.toolStrip1.ItemClicked += new ToolStripItemClickedEventHandler(this.toolStrip1_ItemClicked);
			// 
			// toolAdd
			// 
			this.toolAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolAdd.Image = ((System.Drawing.Image)(resources.GetObject("toolAdd.Image")));
			this.toolAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolAdd.Name = "toolAdd";
			this.toolAdd.Size = new System.Drawing.Size(23, 22);
			this.toolAdd.Text = "Add";
			// 
			// toolRemove
			// 
			this.toolRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolRemove.Image = ((System.Drawing.Image)(resources.GetObject("toolRemove.Image")));
			this.toolRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolRemove.Name = "toolRemove";
			this.toolRemove.Size = new System.Drawing.Size(23, 22);
			this.toolRemove.Text = "Remove";
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// toolMoveUp
			// 
			this.toolMoveUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolMoveUp.Image = ((System.Drawing.Image)(resources.GetObject("toolMoveUp.Image")));
			this.toolMoveUp.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolMoveUp.Name = "toolMoveUp";
			this.toolMoveUp.Size = new System.Drawing.Size(23, 22);
			this.toolMoveUp.Text = "Up";
			// 
			// toolMoveDown
			// 
			this.toolMoveDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolMoveDown.Image = ((System.Drawing.Image)(resources.GetObject("toolMoveDown.Image")));
			this.toolMoveDown.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolMoveDown.Name = "toolMoveDown";
			this.toolMoveDown.Size = new System.Drawing.Size(23, 22);
			this.toolMoveDown.Text = "Down";
			// 
			// listTreeView1
			// 
			this.listTreeView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listTreeView1.FullRowSelect = true;
			this.listTreeView1.HideSelection = false;
			this.listTreeView1.HoverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(179)))), ((int)(((byte)(255)))));
			this.listTreeView1.Location = new System.Drawing.Point(0, 25);
			this.listTreeView1.Name = "listTreeView1";
			this.listTreeView1.SelectedBackColor = System.Drawing.SystemColors.Highlight;
			this.listTreeView1.SelectedIndex = -1;
			this.listTreeView1.ShowLines = false;
			this.listTreeView1.ShowRootLines = false;
			this.listTreeView1.Size = new System.Drawing.Size(304, 76);
			this.listTreeView1.TabIndex = 1;
			// 
			// CollectionViewControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.listTreeView1);
			this.Controls.Add(this.toolStrip1);
			this.Name = "CollectionViewControl";
			this.Size = new System.Drawing.Size(304, 101);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
        }
        #endregion

        private IContainer components;
        private ToolStrip toolStrip1;
        private ToolStripButton toolAdd;
        private ToolStripButton toolRemove;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolMoveUp;
        private ToolStripButton toolMoveDown;
        private ListTreeViewControl listTreeView1;
    }
}
