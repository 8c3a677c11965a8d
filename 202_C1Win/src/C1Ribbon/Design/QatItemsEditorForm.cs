/*
 * A design-time dialog for choosing which ribbon elements appear in a Quick Access Toolbar
 * collection, either its items or its menu items. The left tree mirrors the ribbon: application
 * menu, tabs with their groups and items, contextual tab groups, then the holder items. The right
 * list holds the chosen entries, each wrapping a tree node. A node drawn in GrayText cannot be
 * added, either because it is not allowed or because it is already listed. Adding greys the node
 * and removing restores it, so every node appears in the list at most once. QatList then returns
 * clones of the listed elements in list order.
 */
namespace C1.Win.C1Ribbon.Design
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing;
	using C1.Win.C1Ribbon.Localization;

	internal class QatItemsEditorForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.Button btnAddExisting;
		private System.Windows.Forms.ListBox listBox1;
		private System.Windows.Forms.Button btnUp;
		private System.Windows.Forms.Button btnDown;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lblQatList;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ToolTip toolTip1;

		/// <summary>
		/// _qat supplies the ribbon control the tree is built from; _items is the collection whose
		/// current contents pre-fill the list; _showMenuItems selects menu mode.
		/// </summary>
		RibbonQat _qat;
		RibbonQatItemCollection _items;
		bool _showMenuItems;

		public QatItemsEditorForm()
		{
			InitializeComponent();

			this.btnOK.Text = DesignStrings.MiscStrings.Ok;
			this.btnCancel.Text = DesignStrings.MiscStrings.Cancel;
			label1.Text = DesignStrings.MiscStrings.ExistingItems;
			lblQatList.Text = DesignStrings.MiscStrings.QatItems;
			Text = DesignStrings.MiscStrings.QatItemsCE;
		}

		/// <summary>
		/// PopulateTree must run last, because it needs both _items and the fixed images at indices
		/// 0 to 20.
		/// </summary>
		public QatItemsEditorForm(RibbonQat qat, bool showMenuItems) : this()
		{
			_qat = qat;
			_showMenuItems = showMenuItems;
			if (!showMenuItems)
			{
				_items = qat.Items;
				this.Text = DesignStrings.MiscStrings.QatItemsCE;
				lblQatList.Text = DesignStrings.MiscStrings.QatItems;
				toolTip1.SetToolTip(btnAddExisting, DesignStrings.MiscStrings.AddToQuickAccessToolbar);
				toolTip1.SetToolTip(btnRemove, DesignStrings.MiscStrings.RemoveFromQat);
			}
			else
			{
				_items = qat.MenuItems;
				this.Text = DesignStrings.MiscStrings.QatMenuCE;
				lblQatList.Text = DesignStrings.MiscStrings.QatMenuItems;
				toolTip1.SetToolTip(btnAddExisting, DesignStrings.MiscStrings.AddToHotItemList);
				toolTip1.SetToolTip(btnRemove, DesignStrings.MiscStrings.RemoveFromHot);
			}
			toolTip1.SetToolTip(btnDown, DesignStrings.MiscStrings.MoveDown);
			toolTip1.SetToolTip(btnUp, DesignStrings.MiscStrings.MoveUp);

			// The add order fixes the indices that AddTabGroup, AddTab, AddGroup and AddItem
			// hard-code, so reordering these lines changes every default icon. Element-specific
			// images added later get indices from 21 up.
			ImageList.ImageCollection col = imageList1.Images;
			col.Add(ImageUtil.RibbonTab); // 0
			col.Add(ImageUtil.RibbonGroup); // 1
			col.Add(ImageUtil.RibbonGallery); // 2
			col.Add(ImageUtil.RibbonColorPicker); // 3
			col.Add(ImageUtil.RibbonSplitButton); // 4
			col.Add(ImageUtil.RibbonDatePicker); // 5
			col.Add(ImageUtil.RibbonComboBox); // 6
			col.Add(ImageUtil.RibbonMenu); // 7
			col.Add(ImageUtil.RibbonSeparator); // 8
			col.Add(ImageUtil.RibbonToggleGroup); // 9
			col.Add(ImageUtil.RibbonToolBar); // 10
			col.Add(ImageUtil.RibbonCheckBox); // 11
			col.Add(ImageUtil.RibbonTextBox); // 12
			col.Add(ImageUtil.RibbonLabel); // 13
			col.Add(ImageUtil.RibbonToggleButton); // 14
			col.Add(ImageUtil.RibbonButton); // 15
			col.Add(ImageUtil.RibbonProgressBar); // 16
			col.Add(ImageUtil.RibbonTrackBar); // 17
			col.Add(ImageUtil.RibbonNumericBox); // 18
			col.Add(ImageUtil.RibbonTimePicker); // 19
			col.Add(ImageUtil.RibbonContextualTabGroup); // 20

			PopulateTree();
		}
		/// <summary>
		/// Only entries whose Tag is a RibbonItem or RibbonGroup are cloned; any other entry is
		/// skipped, so the result can be shorter than the list.
		/// </summary>
		internal ArrayList QatList
		{
			get
			{
				int count = listBox1.Items.Count;
				ArrayList items = new ArrayList(count);
				for (int i = 0; i < count; i++)
				{
					MyListItem entry = (MyListItem)listBox1.Items[i];
					RibbonItem item = entry.Item as RibbonItem;
					if (item != null)
					{
						items.Add(item.Clone());
					}
					else
					{
						RibbonGroup group = entry.Item as RibbonGroup;
						if (group != null)
						{
							items.Add(group.Clone());
						}
					}
				}
				return items;
			}
		}

		/// <summary>
		/// The node is greyed so a contextual tab group itself cannot be added, but its tabs are
		/// listed under it.
		/// </summary>
		private void AddTabGroup(TreeNodeCollection tnc, RibbonContextualTabGroup tabGroup)
		{
			TreeNode node = new TreeNode();
			node.Text = RibbonUtil.GetItemLabel(tabGroup);
			node.Tag = tabGroup;
			int img = 20;
			node.ImageIndex = img;
			node.SelectedImageIndex = img;
			node.ForeColor = SystemColors.GrayText;
			tnc.Add(node);

			foreach (RibbonTab tab in tabGroup.Tabs)
			{
				AddTab(node.Nodes, tab);
			}
		}

		/// <summary>
		/// A tab's own image is appended to imageList1 and the index returned by Add is used;
		/// otherwise the default index 0 applies. Tabs are greyed, so only their descendants can be
		/// added.
		/// </summary>
		private void AddTab(TreeNodeCollection tnc, RibbonTab tab)
		{
			TreeNode node = new TreeNode();
			node.Text = RibbonUtil.GetItemLabel(tab);
			node.Tag = tab;
			int img = 0;
			if (tab.Image != null)
			{
				img = imageList1.Images.Add(tab.Image, Color.Transparent);
			}
			node.ImageIndex = img;
			node.SelectedImageIndex = img;
			node.ForeColor = SystemColors.GrayText;
			tnc.Add(node);
			foreach (RibbonGroup group in tab.Groups)
			{
				AddGroup(node.Nodes, group);
			}
		}

		/// <summary>
		/// Groups are not greyed, so a whole group can be listed; PopulateList matches listed
		/// groups through RibbonQatGroupButton.InnerGroup.
		/// </summary>
		private void AddGroup(TreeNodeCollection tnc, RibbonGroup group)
		{
			TreeNode node = new TreeNode();
			node.Text = RibbonUtil.GetItemLabel(group);
			node.Tag = group;
			int img = 1;
			if (group.Image != null)
			{
				img = imageList1.Images.Add(group.Image, Color.Transparent);
			}
			node.ImageIndex = img;
			node.SelectedImageIndex = img;
			tnc.Add(node);

			foreach (RibbonItem item in group.Items)
			{
				AddItem(node.Nodes, item);
			}
		}

		/// <summary>
		/// Icon choice: an item's SmallImage wins; otherwise the first matching type test in the
		/// chain sets the index. An item matching several tests therefore gets the icon of the
		/// earliest one, so moving a test can change icons.
		/// </summary>
		private void AddItem(TreeNodeCollection tnc, RibbonItem item)
		{
			TreeNode node = new TreeNode();
			node.Text = RibbonUtil.GetItemLabel(item);
			node.Tag = item;
			int img = 15; //# standard button
			if (item.SmallImage != null)
			{
				img = imageList1.Images.Add(item.SmallImage, Color.Transparent);
			}
			else if (item is RibbonListItem)
			{
				img = 1;
			}
			else if (item is RibbonGallery)
			{
				img = 2;
			}
			else if (item is RibbonColorPicker || item is RibbonColorPickerItem)
			{
				img = 3;
			}
			else if (item is RibbonSplitButton)
			{
				img = 4;
			}
			else if (item is RibbonDatePicker)
			{
				img = 5;
			}
			else if (item is RibbonComboBox)
			{
				img = 6;
			}
			else if (item is RibbonDropDownBase)
			{
				img = 7;
			}
			else if (item is RibbonSeparator)
			{
				img = 8;
			}
			else if (item is RibbonToggleGroup)
			{
				img = 9;
			}
			else if (item is RibbonItemContainer)
			{
				img = 10;
			}
			else if (item is RibbonCheckBox)
			{
				img = 11;
			}
			else if (item is RibbonTextBox)
			{
				img = 12;
			}
			else if (item is RibbonLabel)
			{
				img = 13;
			}
			else if (item is RibbonToggleButton)
			{
				img = 14;
			}
			else if (item is RibbonButton || item is RibbonGalleryItem)
			{
				img = 15;
			}
			else if (item is RibbonProgressBar)
			{
				img = 16;
			}
			else if (item is RibbonTrackBar)
			{
				img = 17;
			}
			else if (item is RibbonNumericBox)
			{
				img = 18;
			}
			else if (item is RibbonTimePicker)
			{
				img = 19;
			}
			node.ImageIndex = img;
			node.SelectedImageIndex = img;
			tnc.Add(node);
			// Because && binds tighter than ||, this reads as "cannot be added, or is a separator
			// while editing menu items". Greying a parent does not grey its children.
			if (!item.XRibbonElement.CanBeAddedToQat || item is RibbonSeparator && _showMenuItems)
			{
				node.ForeColor = SystemColors.GrayText;
			}
			// Color pickers and date pickers get no child nodes. Combo boxes skip their Items list
			// but still show ExtraItems. The application menu also shows its RightPaneItems.
			if (!(item is RibbonColorPicker) && !(item is RibbonDatePicker))
			{
				IRibbonItem ri = item;
				RibbonItemCollectionBase items;
				if (!(item is RibbonComboBox))
				{
					items = ri.GetItems(ItemListType.Items);
					if (items != null)
					{
						foreach (RibbonItem xitem in items)
						{
							AddItem(node.Nodes, xitem);
						}
					}
				}
				if (item is RibbonApplicationMenu)
				{
					items = ri.GetItems(ItemListType.RightPaneItems);
					if (items != null)
					{
						foreach (RibbonItem xitem in items)
						{
							AddItem(node.Nodes, xitem);
						}
					}
				}
				items = ri.GetItems(ItemListType.ExtraItems);
				if (items != null)
				{
					foreach (RibbonItem xitem in items)
					{
						AddItem(node.Nodes, xitem);
					}
				}
			}
		}

		/// <summary>
		/// Depth-first, pre-order search returning the first node whose Tag is item, or null if
		/// none. The null check keeps a null item from matching untagged nodes.
		/// </summary>
		private TreeNode FindNode(TreeNodeCollection nodes, RibbonItem item)
		{
			TreeNode result = null;
			foreach (TreeNode node in nodes)
			{
				RibbonItem it = node.Tag as RibbonItem;
				if (it != null && it == item)
				{
					result = node;
					break;
				}
				result = FindNode(node.Nodes, item);
				if (result != null)
				{
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Same search as the RibbonItem overload, matching group tags instead.
		/// </summary>
		private TreeNode FindNode(TreeNodeCollection nodes, RibbonGroup group)
		{
			TreeNode result = null;
			foreach (TreeNode node in nodes)
			{
				RibbonGroup g = node.Tag as RibbonGroup;
				if (g != null && g == group)
				{
					result = node;
					break;
				}
				result = FindNode(node.Nodes, group);
				if (result != null)
				{
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// A null node, meaning the element was not found in the tree, and a greyed node are both
		/// ignored. This prevents duplicates and disallowed entries.
		/// </summary>
		private void AddExisting(TreeNode node)
		{
			if (node != null && node.ForeColor != SystemColors.GrayText)
			{
				listBox1.Items.Add(new MyListItem(node));
				node.ForeColor = SystemColors.GrayText;
			}
		}

		/// <summary>
		/// Rebuilds the list from _items in their current order. A RibbonQatGroupButton is matched
		/// by its inner group. Elements with no tree node, or whose node is greyed, are dropped
		/// from the list.
		/// </summary>
		private void PopulateList()
		{
			foreach (RibbonItem item in _items)
			{
				TreeNode node;
				if (item is RibbonQatGroupButton)
				{
					node = FindNode(treeView1.Nodes, ((RibbonQatGroupButton)item).InnerGroup);
				}
				else
				{
					node = FindNode(treeView1.Nodes, item);
				}
				AddExisting(node);
			}
		}

		/// <summary>
		/// The tree must be complete before PopulateList runs, since PopulateList searches it. Root
		/// order is application menu, tabs, contextual tab groups, then QatItemsHolder items.
		/// </summary>
		private void PopulateTree()
		{
			C1Ribbon c1r = (C1Ribbon)_qat._ribbonControl;
			TreeNodeCollection tnc = treeView1.Nodes;
			treeView1.BeginUpdate();
			tnc.Clear();
			AddItem(tnc, c1r.ApplicationMenu);
			foreach (RibbonTab tab in c1r.Tabs)
			{
				AddTab(tnc, tab);
			}
			foreach (RibbonContextualTabGroup tabGroup in c1r.ContextualTabGroups)
			{
				AddTabGroup(tnc, tabGroup);
			}
			foreach (RibbonItem item in c1r.QatItemsHolder)
			{
				AddItem(tnc, item);
			}
			PopulateList();
			treeView1.EndUpdate();
			treeView1.CollapseAll();
		}

		/// <summary>
		/// Example: with 3 entries and index 2 selected, Up is enabled and Down is disabled. With
		/// nothing selected, all three buttons are off.
		/// </summary>
		private void SyncButtons()
		{
			if (listBox1.SelectedIndex >= 0)
			{
				btnUp.Enabled = listBox1.SelectedIndex > 0;
				btnDown.Enabled = listBox1.SelectedIndex < listBox1.Items.Count - 1;
				btnRemove.Enabled = true;
			}
			else
			{
				btnUp.Enabled = false;
				btnDown.Enabled = false;
				btnRemove.Enabled = false;
			}
		}

		private void listBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SyncButtons();
		}

		/// <summary>
		/// e.Index is negative when there is no item to draw, such as in an empty list. The icon
		/// comes from the wrapped node's ImageIndex, so list and tree show the same image. The text
		/// starts 2 pixels after the image.
		/// </summary>
		private void listBox1_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			if (e.Index < 0)
			{
				return;
			}
			MyListItem mli = listBox1.Items[e.Index] as MyListItem;
			Image img = imageList1.Images[mli.Node.ImageIndex];
			e.DrawBackground();
			Point pt = e.Bounds.Location;
			pt.Offset(2, 2);
			e.Graphics.DrawImage(img, pt);
			using (Brush brush = new SolidBrush(e.ForeColor))
			{
				pt.Offset(img.Width + 2, 0);
				e.Graphics.DrawString(mli.ToString(), e.Font, brush, pt);
			}
		}

		/// <summary>
		/// Fixed 20-pixel rows fit the 16-pixel images drawn at a 2-pixel offset.
		/// </summary>
		private void listBox1_MeasureItem(object sender, System.Windows.Forms.MeasureItemEventArgs e)
		{
			e.ItemHeight = 20;
		}

		/// <summary>
		/// Greyed nodes are already listed or not allowed, so Add stays disabled for them.
		/// </summary>
		private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			btnAddExisting.Enabled = (e.Node != null && e.Node.ForeColor != SystemColors.GrayText);
		}

		private void btnAddExisting_Click(object sender, System.EventArgs e)
		{
			AddExisting(treeView1.SelectedNode);
			treeView1.Focus();
		}

		/// <summary>
		/// Restoring ControlText lets the node be added again. The same index is then reselected,
		/// clamped to the new last entry. Example: removing index 2 of 3 selects index 1; removing
		/// the only entry yields -1. Any exception from setting SelectedIndex is swallowed.
		/// </summary>
		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			int index = listBox1.SelectedIndex;
			if (index >= 0)
			{
				MyListItem mli = (MyListItem)listBox1.SelectedItem;
				mli.Node.ForeColor = SystemColors.ControlText;
				listBox1.Items.Remove(mli);
				try
				{
					if (index >= listBox1.Items.Count)
					{
						index = listBox1.Items.Count - 1;
					}
					listBox1.SelectedIndex = index;
				}
				catch (Exception)
				{ }
			}
			listBox1.Focus();
		}

		/// <summary>
		/// Remove and reinsert at index − 1, then reselect the same object so the selection follows
		/// the moved entry.
		/// </summary>
		private void btnUp_Click(object sender, System.EventArgs e)
		{
			int index = listBox1.SelectedIndex;
			if (index > 0)
			{
				object o = listBox1.SelectedItem;
				listBox1.Items.Remove(o);
				listBox1.Items.Insert(index - 1, o);
				listBox1.SelectedItem = o;
				SyncButtons();
				listBox1.Focus();
			}
		}

		/// <summary>
		/// The mirror of btnUp_Click: the last entry cannot move down, so index must be below Count
		/// − 1.
		/// </summary>
		private void btnDown_Click(object sender, System.EventArgs e)
		{
			int index = listBox1.SelectedIndex;
			if ((index >= 0) && (index < listBox1.Items.Count - 1))
			{
				object o = listBox1.SelectedItem;
				listBox1.Items.Remove(o);
				listBox1.Items.Insert(index + 1, o);
				listBox1.SelectedItem = o;
				SyncButtons();
				listBox1.Focus();
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QatItemsEditorForm));
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.btnAddExisting = new System.Windows.Forms.Button();
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.lblQatList = new System.Windows.Forms.Label();
			this.btnRemove = new System.Windows.Forms.Button();
			this.btnDown = new System.Windows.Forms.Button();
			this.btnUp = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// treeView1
			// 
			this.treeView1.ImageIndex = 0;
			this.treeView1.ImageList = this.imageList1;
			this.treeView1.Location = new System.Drawing.Point(16, 30);
			this.treeView1.Name = "treeView1";
			this.treeView1.SelectedImageIndex = 0;
			this.treeView1.Size = new System.Drawing.Size(266, 257);
			this.treeView1.TabIndex = 0;
			this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// btnAddExisting
			// 
			this.btnAddExisting.Enabled = false;
			this.btnAddExisting.Location = new System.Drawing.Point(288, 140);
			this.btnAddExisting.Name = "btnAddExisting";
			this.btnAddExisting.Size = new System.Drawing.Size(33, 27);
			this.btnAddExisting.TabIndex = 1;
			this.btnAddExisting.Text = ">";
			this.btnAddExisting.UseVisualStyleBackColor = true;
			this.btnAddExisting.Click += new System.EventHandler(this.btnAddExisting_Click);
			// 
			// listBox1
			// 
			this.listBox1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.listBox1.FormattingEnabled = true;
			this.listBox1.Location = new System.Drawing.Point(327, 30);
			this.listBox1.Name = "listBox1";
			this.listBox1.Size = new System.Drawing.Size(230, 257);
			this.listBox1.TabIndex = 2;
			this.listBox1.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBox1_DrawItem);
			this.listBox1.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.listBox1_MeasureItem);
			this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(430, 322);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 25);
			this.btnOK.TabIndex = 7;
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(516, 322);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 25);
			this.btnCancel.TabIndex = 8;
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(16, 10);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(0, 13);
			this.label1.TabIndex = 9;
			// 
			// lblQatList
			// 
			this.lblQatList.AutoSize = true;
			this.lblQatList.Location = new System.Drawing.Point(327, 10);
			this.lblQatList.Name = "lblQatList";
			this.lblQatList.Size = new System.Drawing.Size(0, 13);
			this.lblQatList.TabIndex = 10;
			// 
			// btnRemove
			// 
			this.btnRemove.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnRemove.BackgroundImage")));
			this.btnRemove.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btnRemove.Enabled = false;
			this.btnRemove.Location = new System.Drawing.Point(563, 140);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(33, 27);
			this.btnRemove.TabIndex = 5;
			this.btnRemove.UseVisualStyleBackColor = true;
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// btnDown
			// 
			this.btnDown.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnDown.BackgroundImage")));
			this.btnDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btnDown.Enabled = false;
			this.btnDown.Location = new System.Drawing.Point(563, 63);
			this.btnDown.Name = "btnDown";
			this.btnDown.Size = new System.Drawing.Size(33, 27);
			this.btnDown.TabIndex = 4;
			this.btnDown.UseVisualStyleBackColor = true;
			this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
			// 
			// btnUp
			// 
			this.btnUp.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnUp.BackgroundImage")));
			this.btnUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btnUp.Enabled = false;
			this.btnUp.Location = new System.Drawing.Point(563, 30);
			this.btnUp.Name = "btnUp";
			this.btnUp.Size = new System.Drawing.Size(33, 27);
			this.btnUp.TabIndex = 3;
			this.btnUp.UseVisualStyleBackColor = true;
			this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
			// 
			// label2
			// 
			this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label2.Location = new System.Drawing.Point(16, 306);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(580, 2);
			this.label2.TabIndex = 11;
			// 
			// QatItemsEditorForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(609, 361);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.lblQatList);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnRemove);
			this.Controls.Add(this.btnDown);
			this.Controls.Add(this.btnUp);
			this.Controls.Add(this.listBox1);
			this.Controls.Add(this.btnAddExisting);
			this.Controls.Add(this.treeView1);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "QatItemsEditorForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary>
		/// Wraps a tree node so list entries share the node's Tag, text and icon index. Its
		/// ToString is the text drawn by listBox1_DrawItem.
		/// </summary>
		internal class MyListItem
		{
			TreeNode _node;

			public MyListItem(TreeNode node)
			{
				_node = node;
			}

			public TreeNode Node
			{
				get { return _node; }
			}

			public object Item
			{
				get { return _node.Tag; }
			}

			public override string ToString()
			{
				return _node.Text;
			}
		}
	}
}
