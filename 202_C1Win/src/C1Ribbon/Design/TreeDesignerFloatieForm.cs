/*
 * Floating design-time window listing the ribbon's tabs, groups and items in a checkbox tree.
 * Ticking or clicking a node sets that component's Visible property. RefreshControlsValues builds
 * the tree once, recursively through AddTab, AddGroup and AddItem, and on every later call only
 * re-syncs check marks and grey text. Selecting a node moves the ServiceHolder's hover to the
 * matching ribbon element and, where possible, selects its tab so the glyphs show it. The content
 * panel also draws a size grip, and dragging it resizes the form.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using System.Drawing;

namespace C1.Win.C1Ribbon.Design
{
	internal class TreeDesignerFloatieForm : BaseFloatieForm
	{
		private C1Ribbon _ribbon;
		private TreeNode _currentNode;
		/// <summary>
		/// Offset between the form's size and the mouse position at the start of a grip drag.
		/// </summary>
		private int _dx, _dy;
		/// <summary>
		/// _cursorMode is set while the pointer shows the resize cursor, _resizeMode while the grip
		/// is being dragged, and _treeFilled once the tree has been built.
		/// </summary>
		private bool _resizeMode, _cursorMode, _treeFilled;
		private System.ComponentModel.IContainer components;

		private TreeView elementsTree;
		private ImageList imageList1;

		public TreeDesignerFloatieForm()
		{
			InitializeComponent();
			// localization
			this.labFormCaption.Text = Localization.DesignStrings.MiscStrings.HideShowItems;
		}

		public TreeDesignerFloatieForm(C1Ribbon ribbon)
			: this()
		{
			_component = ribbon;
			_ribbon = ribbon;

			// images
			ImageList.ImageCollection images = this.imageList1.Images;
			// These fixed indices 0 to 20 are what AddTabGroup, AddTab and AddItem hard-code;
			// custom images added later get indices from 21 upwards.
			images.Add(ImageUtil.RibbonTab); // 0
			images.Add(ImageUtil.RibbonGroup); // 1
			images.Add(ImageUtil.RibbonGallery); // 2
			images.Add(ImageUtil.RibbonColorPicker); // 3
			images.Add(ImageUtil.RibbonSplitButton); // 4
			images.Add(ImageUtil.RibbonDatePicker); // 5
			images.Add(ImageUtil.RibbonComboBox); // 6
			images.Add(ImageUtil.RibbonMenu); // 7
			images.Add(ImageUtil.RibbonSeparator); // 8
			images.Add(ImageUtil.RibbonToggleGroup); // 9
			images.Add(ImageUtil.RibbonToolBar); // 10
			images.Add(ImageUtil.RibbonCheckBox); // 11
			images.Add(ImageUtil.RibbonTextBox); // 12
			images.Add(ImageUtil.RibbonLabel); // 13
			images.Add(ImageUtil.RibbonToggleButton); // 14
			images.Add(ImageUtil.RibbonButton); // 15
			images.Add(ImageUtil.RibbonProgressBar); // 16
			images.Add(ImageUtil.RibbonTrackBar); // 17
			images.Add(ImageUtil.RibbonNumericBox); // 18
			images.Add(ImageUtil.RibbonTimePicker); // 19
			images.Add(ImageUtil.RibbonContextualTabGroup); // 20
		}

		private void AddTabGroup(TreeNodeCollection tnc, RibbonContextualTabGroup tabGroup)
		{
			TreeNode node = new TreeNode();
			node.Text = RibbonUtil.GetItemLabel(tabGroup);
			node.Tag = tabGroup;
			// Index 20 is the contextual tab group image added in the constructor.
			int index = 20;
			node.ImageIndex = index;
			node.SelectedImageIndex = index;
			tnc.Add(node);
			// The node of the hovered component is remembered so it can be selected once the tree
			// is filled.
			if (_sh.Hovering == tabGroup)
				_currentNode = node;

			foreach (RibbonTab tab in tabGroup.Tabs)
				AddTab(node.Nodes, tab);
		}

		private void AddTab(TreeNodeCollection tnc, RibbonTab tab)
		{
			TreeNode node = new TreeNode();
			node.Text = RibbonUtil.GetItemLabel(tab);
			node.Tag = tab;
			int index = 0; // tab
			if (tab.Image != null)
				index = this.imageList1.Images.Add(tab.Image, Color.Transparent);
			node.ImageIndex = index;
			node.SelectedImageIndex = index;
			tnc.Add(node);
			if (_sh.Hovering == tab)
				_currentNode = node;

			foreach (RibbonGroup group in tab.Groups)
				AddGroup(node.Nodes, group);
		}

		private void AddGroup(TreeNodeCollection tnc, RibbonGroup group)
		{
			TreeNode node = new TreeNode();
			node.Text = RibbonUtil.GetItemLabel(group);
			node.Tag = group;
			int index = 1; // group
			if (group.Image != null)
				index = this.imageList1.Images.Add(group.Image, Color.Transparent);
			node.ImageIndex = index;
			node.SelectedImageIndex = index;
			tnc.Add(node);
			if (_sh.Hovering == group)
				_currentNode = node;

			foreach (RibbonItem item in group.Items)
				AddItem(node.Nodes, item);
		}

		private void AddItem(TreeNodeCollection tnc, RibbonItem item)
		{
			TreeNode node = new TreeNode();

			// text, tag
			node.Text = RibbonUtil.GetItemLabel(item);
			node.Tag = item;

			// icon
			int index = 15; // some button by default
			// The first matching test wins, so an item's own SmallImage always takes priority, and
			// the order of the type tests decides the icon when an item fits several.
			if (item.SmallImage != null)
				index = this.imageList1.Images.Add(item.SmallImage, Color.Transparent);
			else if (item is RibbonListItem)
				index = 1; // group
			else if (item is RibbonGallery)
				index = 2;
			else if (item is RibbonColorPicker || item is RibbonColorPickerItem)
				index = 3;
			else if (item is RibbonSplitButton)
				index = 4;
			else if (item is RibbonDatePicker)
				index = 5;
			else if (item is RibbonComboBox)
				index = 6;
			else if (item is RibbonDropDownBase)
				index = 7;
			else if (item is RibbonSeparator)
				index = 8;
			else if (item is RibbonToggleGroup)
				index = 9;
			else if (item is RibbonItemContainer)
				index = 10;
			else if (item is RibbonCheckBox)
				index = 11;
			else if (item is RibbonTextBox)
				index = 12;
			else if (item is RibbonLabel)
				index = 13;
			else if (item is RibbonToggleButton)
				index = 14;
			else if (item is RibbonButton || item is RibbonGalleryItem)
				index = 15;
			else if (item is RibbonProgressBar)
				index = 16;
			else if (item is RibbonTrackBar)
				index = 17;
			else if (item is RibbonNumericBox)
				index = 18;
			else if (item is RibbonTimePicker)
				index = 19;
			node.ImageIndex = index;
			node.SelectedImageIndex = index;

			tnc.Add(node);
			// The node of the hovered component is remembered for selection after filling.
			if (_sh.Hovering == item) _currentNode = node;

			// descendants
			if (!(item is RibbonQat || item is RibbonColorPicker || item is RibbonDatePicker))
			{
				// Qat, color picker and date picker nodes get no children. A combo box skips its
				// Items list but still lists ExtraItems. The application menu also lists
				// RightPaneItems.
				IRibbonItem ii = item;
				RibbonItemCollectionBase items;
				if (!(item is RibbonComboBox))
				{
					items = ii.GetItems(ItemListType.Items);
					if (items != null)
						foreach (RibbonItem ri in items)
							AddItem(node.Nodes, ri);
				}
				if (item is RibbonApplicationMenu)
				{
					items = ii.GetItems(ItemListType.RightPaneItems);
					if (items != null)
						foreach (RibbonItem ri in items)
							AddItem(node.Nodes, ri);
				}
				items = ii.GetItems(ItemListType.ExtraItems);
				if (items != null)
					foreach (RibbonItem ri in items)
						AddItem(node.Nodes, ri);
			}
		}

		// by hiding dimming children for those, which intentionally did not get checked.
		private void UpdateCheck(TreeNode node, bool dimmed)
		{
			// checked state
			bool check = false;
			// The check mark mirrors Visible; a tag of any other type stays unchecked.
			if (node.Tag is RibbonItem)
				check = ((RibbonItem)node.Tag).Visible;
			else if (node.Tag is RibbonGroup)
				check = ((RibbonGroup)node.Tag).Visible;
			else if (node.Tag is RibbonTab)
				check = ((RibbonTab)node.Tag).Visible;
			else if (node.Tag is RibbonContextualTabGroup)
				check = ((RibbonContextualTabGroup)node.Tag).Visible;
			node.Checked = check;

			// visible state
			node.ForeColor = dimmed ? SystemColors.GrayText : SystemColors.WindowText;
			// A node is greyed only by a hidden ancestor, while its children are greyed if it or
			// any ancestor is hidden. For example, a hidden group under a visible tab is unchecked
			// but drawn normally, and all its items are grey.
			dimmed |= !check;

			// children
			foreach (TreeNode cn in node.Nodes)
				UpdateCheck(cn, dimmed);
		}

		protected override void RefreshControlsValues()
		{
			TreeNodeCollection tnc = elementsTree.Nodes;

			// fill tree
			if (!_treeFilled)
			{
				elementsTree.BeginUpdate();
				tnc.Clear();
				// The Qat appears first when above the ribbon and after the tabs when BelowRibbon
				// is set.
				if (!_ribbon.Qat.BelowRibbon) AddItem(tnc, _ribbon.Qat);

				// below tab
				AddItem(tnc, _ribbon.ApplicationMenu);
				AddItem(tnc, _ribbon.TopToolBar);
				AddItem(tnc, _ribbon.ConfigToolBar);
				AddItem(tnc, _ribbon.BottomToolBar);

				foreach (RibbonTab tab in _ribbon.Tabs)
					AddTab(tnc, tab);

				foreach (RibbonContextualTabGroup tabGroup in _ribbon.ContextualTabGroups)
					AddTabGroup(tnc, tabGroup);

				if (_ribbon.Qat.BelowRibbon) AddItem(tnc, _ribbon.Qat);

				// qat items
				foreach (RibbonItem item in _ribbon.QatItemsHolder)
					AddItem(tnc, item);

				elementsTree.EndUpdate();

				if (_currentNode != null)
					elementsTree.SelectedNode = _currentNode;
				// The flag is set only after SelectedNode is assigned, so the AfterSelect fired by
				// that assignment reaches UpdateSelection while it still returns early and leaves
				// the hover alone.
				_treeFilled = true;

				elementsTree.CollapseAll();
			}
			// update
			foreach (TreeNode root in tnc)
				UpdateCheck(root, false);
		}

		/// <summary>
		/// Only keyboard toggles are handled here; mouse toggles arrive through NodeMouseClick, and
		/// check changes made by UpdateCheck are ignored.
		/// </summary>
		private void elementsTree_AfterCheck(object sender, TreeViewEventArgs e)
		{
			// to not handle changes caused by our intervention
			if (e.Action == TreeViewAction.ByKeyboard)
				HandleItemCheck(e.Node);
		}

		private void elementsTree_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			// Also wired to NodeMouseDoubleClick.
			HandleItemCheck(e.Node);
		}

		private void HandleItemCheck(TreeNode node)
		{
			Component item = (Component)node.Tag;
			// Visible is set through a descriptor obtained from the ServiceHolder rather than
			// directly on the object.
			PropertyDescriptor pd = _sh.GetDescriptor(item, "Visible");
			try
			{
				pd.SetValue(item, node.Checked);
			}
			catch (Exception ex)
			{
				// On failure the error is shown and no refresh or reselection happens.
				_sh.RibbonDesigner.ShowError(ex);
				return;
			}
			FullRefresh();
			// If the node is already selected, AfterSelect will not fire, so the selection update
			// is run directly.
			if (elementsTree.SelectedNode != node)
				elementsTree.SelectedNode = node;
			else
				UpdateSelection(node.Tag);
		}

		private void UpdateSelection(object component)
		{
			if (!_treeFilled) return;
			// The hover is cleared first so a hidden component leaves nothing highlighted.
			_sh.Hovering = null;
			if (component is RibbonQat ||
				component is RibbonApplicationMenu ||
				component is RibbonConfigToolBar ||
				component is RibbonTopToolBar ||
				component is RibbonBottomToolBar)
				{
				if (((RibbonItem)component).Visible)
					_sh.Hovering = (IRibbonItem)component;
			}
			else if (component is RibbonContextualTabGroup)
			{
				RibbonContextualTabGroup tgi = (RibbonContextualTabGroup)component;
				if (tgi.Visible)
					_sh.Hovering = tgi;
			}
			else
			{
				// xt collects the tab containing the component so that tab can be selected at the
				// end when it is visible.
				XRibbonTab xt = null;
				if (component is RibbonItem)
				{
					// find out parent, whose dropdown pane is in visible state, but keep XRibbonTab with visible RibbonElement
					XRibbonElement xe = ((RibbonItem)component).XRibbonElement;
					// The loop climbs from each dropdown pane to the dropdown that owns it until
					// the element is not inside any pane, so an item deep in a menu highlights the
					// outermost dropdown placed on the ribbon.
					while (true)
					{
						XRibbonDropDownPane xdp = (XRibbonDropDownPane)xe.GetParentOfType(typeof(XRibbonDropDownPane));
						if (xdp == null) break;
						xe = xdp.OwnerDropDown;
					}

					if (xe.IsVisible)
						_sh.Hovering = ((IRibbonElement)xe).RibbonItem;
					xt = xe.XRibbonTab;
				}
				else if (component is RibbonGroup)
				{
					RibbonGroup g = (RibbonGroup)component;
					xt = g.XRibbonGroup.XRibbonTab;
					if (g.XRibbonGroup.IsVisible)
						_sh.Hovering = g;
				}
				else if (component is RibbonTab)
				{
					RibbonTab t = (RibbonTab)component;
					xt = t.XRibbonTab;
					if (xt.IsVisible)
						_sh.Hovering = t;
				}

				// hack: visit this parent tab, if it is visible
				if (xt != null && xt.IsVisible)
					_ribbon.XRibbon.SelectTab(xt, _ribbon.XRibbon.SelectedTab);
			}
			// Repaints the adorner layer so the glyphs reflect the new hover.
			_sh.BehaviorService.Invalidate();
		}

		private void elementsTree_AfterSelect(object sender, TreeViewEventArgs e)
		{
			UpdateSelection(e.Node.Tag);
		}

		private Rectangle GetSizeGripRect()
		{
			Rectangle r = panelContent.ClientRectangle;
			// A 14 by 15 box inset from the bottom-right corner; with a 306 by 243 client area it
			// is (290, 227, 14, 15).
			return new Rectangle(r.Right - 16, r.Bottom - 16, 14, 15);
		}

		private void panelContent_Paint(object sender, PaintEventArgs e)
		{
			Rectangle rect = GetSizeGripRect();
			if (e.ClipRectangle.IntersectsWith(rect))
				ControlPaint.DrawSizeGrip(e.Graphics, panelContent.BackColor, rect);
		}

		private void elementsTree_MouseMove(object sender, MouseEventArgs e)
		{
			// Restores the arrow when the pointer leaves the grip onto the tree, where the panel's
			// MouseMove no longer fires.
			if (_cursorMode)
			{
				_cursorMode = false;
				this.Cursor = Cursors.Arrow;
			}
		}

		private void panelContent_MouseMove(object sender, MouseEventArgs e)
		{
			// With the left button up, only the cursor is switched according to whether the
			// pointer is over the grip.
			if ((e.Button & MouseButtons.Left) != MouseButtons.Left)
			{
				if (GetSizeGripRect().Contains(e.Location))
				{
					if (!_cursorMode)
					{
						_cursorMode = true;
						this.Cursor = Cursors.SizeNWSE;
					}
				}
				else
				{
					if (_cursorMode)
					{
						_cursorMode = false;
						this.Cursor = Cursors.Arrow;
					}
				}
			}
			else if (_resizeMode)
			{
				Rectangle oldRect = GetSizeGripRect();
				// Adding the offset captured at MouseDown keeps the grab point fixed. For example,
				// Width 366 with the mouse down at X 300 gives _dx 66, and moving to X 320 makes
				// the width 386.
				this.Size = new Size(e.Location.X + _dx, e.Location.Y + _dy);
				// Both the old and new grip areas are invalidated so the old grip is erased and
				// the new one drawn.
				panelContent.Invalidate(oldRect);
				panelContent.Invalidate(GetSizeGripRect());
			}
		}

		private void panelContent_MouseDown(object sender, MouseEventArgs e)
		{
			if (_cursorMode)
			{
				// A resize starts only when the press lands while the grip cursor is showing.
				_dx = this.Width - e.Location.X;
				_dy = this.Height - e.Location.Y;
				_resizeMode = true;
			}
		}

		private void panelContent_MouseUp(object sender, MouseEventArgs e)
		{
			// Any button release ends a grip drag.
			_resizeMode = false;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.elementsTree = new System.Windows.Forms.TreeView();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.panelCaption.SuspendLayout();
			this.panelContent.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelCaption
			// 
			this.panelCaption.Size = new System.Drawing.Size(306, 19);
			// 
			// panelContent
			// 
			this.panelContent.Controls.Add(this.elementsTree);
			this.panelContent.Size = new System.Drawing.Size(306, 243);
			this.panelContent.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelContent_MouseDown);
			this.panelContent.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelContent_MouseMove);
			this.panelContent.Paint += new System.Windows.Forms.PaintEventHandler(this.panelContent_Paint);
			this.panelContent.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panelContent_MouseUp);
			this.panelContent.Controls.SetChildIndex(this.linkResetToDefault, 0);
			this.panelContent.Controls.SetChildIndex(this.elementsTree, 0);
			// 
			// linkResetToDefault
			// 
			this.linkResetToDefault.Location = new System.Drawing.Point(3, 155);
			this.linkResetToDefault.TabIndex = 1;
			this.linkResetToDefault.Visible = false;
			// 
			// labFormCaption
			// 
			this.labFormCaption.Size = new System.Drawing.Size(288, 15);
			// 
			// elementsTree
			// 
			this.elementsTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.elementsTree.CheckBoxes = true;
			this.elementsTree.ImageIndex = 0;
			this.elementsTree.ImageList = this.imageList1;
			this.elementsTree.Location = new System.Drawing.Point(12, 15);
			this.elementsTree.Name = "elementsTree";
			this.elementsTree.SelectedImageIndex = 0;
			this.elementsTree.Size = new System.Drawing.Size(282, 216);
			this.elementsTree.TabIndex = 0;
			this.elementsTree.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.elementsTree_AfterCheck);
			this.elementsTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.elementsTree_AfterSelect);
			this.elementsTree.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.elementsTree_NodeMouseClick);
			this.elementsTree.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.elementsTree_NodeMouseClick);
			this.elementsTree.MouseMove += new System.Windows.Forms.MouseEventHandler(this.elementsTree_MouseMove);
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// TreeDesignerFloatieForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(366, 262);
			this.Name = "TreeDesignerFloatieForm";
			this.panelCaption.ResumeLayout(false);
			this.panelContent.ResumeLayout(false);
			this.panelContent.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
