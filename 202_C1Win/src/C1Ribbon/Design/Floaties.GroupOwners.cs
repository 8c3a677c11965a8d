/*
 * Builds the design-time floating toolbars (floaties) for a hosted-control ribbon item and for a
 * ribbon group, and carries out the edits their buttons and menu entries request. The
 * hosted-control owner turns off copy and paste and offers only text and misc settings forms. The
 * group owners add paste into the group's tab or item list, deletion, an actions menu of new
 * items, and paired add/remove buttons for the launcher, the Quick Access Toolbar and the hot-item
 * list. Each structural edit runs inside a designer transaction: when the service holder's
 * Changing call returns false, the new object is disposed and the transaction cancelled.
 * CreateFloatie must run before FloatieShowing, which reads the pair buttons it creates, and
 * InitFloatie caches the Items descriptor that AppendItem uses.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Reflection;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

using System.Xml.Serialization;
using System.Resources;

using C1.Framework;
using C1.Util.Design.Floaties;
using C1.Win.C1Ribbon;
using C1.Util.Design;

using C1.Win.C1Ribbon.Localization;

#endregion

namespace C1.Win.C1Ribbon.Design
{
	#region class ControlHostFloatieOwner

	/// <summary>
	/// Floatie owner for a ribbon item that hosts a control: copy and paste are switched off, and
	/// the floatie adds only text and misc settings buttons after the clipboard commands.
	/// </summary>
	internal class ControlHostFloatieOwner : ItemFloatieOwner
	{
		RibbonControlHost _controlHost;

		internal ControlHostFloatieOwner(RibbonControlHost controlHost) : base(controlHost)
		{
			_controlHost = controlHost;
		}

		/// <summary>
		/// Returning false here and in CanPasteElement keeps hosted controls out of both copy and
		/// paste.
		/// </summary>
		protected override bool CanCopyElement()
		{
			return false;
		}

		protected override bool CanPasteElement()
		{
			return false;
		}

		internal override void CreateFloatie()
		{
			// Both settings buttons open their form through the ribbon designer, anchored to the
			// clicked toolbar item, and the forms edit the base's _item.
			_floatie = new PopupFloatie(this);
			_floatie.HelpVisibleChanged += FloatieHelpVisibleChanged;
			AddClipboardCommands(true);

			ToolStripButton newElementButton;

			newElementButton = new ToolStripButton();
			newElementButton.Image = ImageUtil.FloatieText;
			newElementButton.Click += OnTextButtonClick;
			newElementButton.ToolTipText = DesignStrings.MiscStrings.TextSettings;
			_floatie.Items.Add(newElementButton);

			newElementButton = new ToolStripButton();
			newElementButton.Image = ImageUtil.FloatieMisc;
			newElementButton.Click += OnMiscButtonClick;
			newElementButton.ToolTipText = DesignStrings.MiscStrings.MiscSettings;
			_floatie.Items.Add(newElementButton);
		}

		private void OnTextButtonClick(object sender, EventArgs e)
		{
			_sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem,
				new TextFloatieForm(_item));
		}

		private void OnMiscButtonClick(object sender, EventArgs e)
		{
			_sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem,
				new MiscsFloatieForm(_item));
		}
	}
	#endregion

	#region class GroupBaseFloatieOwner

	/// <summary>
	/// Shared floatie logic for a ribbon group; subclasses decide where the floatie appears, when
	/// the cursor counts as inside the element, and how AppendItem inserts a new item.
	/// </summary>
	internal abstract class GroupBaseFloatieOwner : BaseFloatieOwner
	{
		internal RibbonGroup _group;
		/// <summary>
		/// Descriptor of the group's Items property, resolved in InitFloatie; AppendItem passes it
		/// to Changing and Changed so the designer sees the collection edit.
		/// </summary>
		internal PropertyDescriptor _pd;

		/// <summary>
		/// Inserts a freshly created item and returns false when the change is refused; callers
		/// then dispose the item and cancel their transaction.
		/// </summary>
		internal abstract bool AppendItem(RibbonItem item);

		/// <summary>
		/// These six buttons form three add/remove pairs, and one button of each pair is visible at
		/// a time. They are created in CreateFloatie, so the Update methods below must not run
		/// before it.
		/// </summary>
		ToolStripButton _addLauncher;
		ToolStripButton _removeLauncher;
		ToolStripButton _addToQatButton;
		ToolStripButton _removeFromQatButton;
		ToolStripButton _addToHotItemsButton;
		ToolStripButton _removeFromHotItemsButton;

		internal GroupBaseFloatieOwner(RibbonGroup group)
		{
			_group = group;
		}

		internal override Element Element
		{
			get { return _group.XRibbonGroup; }
		}

		/// <summary>
		/// The pairs are refreshed on every show so they match the group's current launcher, QAT
		/// and hot-item state, which may have changed since the last show.
		/// </summary>
		protected override void FloatieShowing()
		{
			base.FloatieShowing();
			UpdateAddRemoveButtonsVisibility();
			UpdateQatButtonsVisibility();
			UpdateHotItemsButtonsVisibility();
		}

		/// <summary>
		/// A group that already has a launcher shows only the remove button; any other group shows
		/// only the add button.
		/// </summary>
		private void UpdateAddRemoveButtonsVisibility()
		{
			if (_group.HasLauncherButton)
			{
				_addLauncher.Visible = false;
				_removeLauncher.Visible = true;
				return;
			}
			_removeLauncher.Visible = false;
			_addLauncher.Visible = true;
		}

		private void UpdateQatButtonsVisibility()
		{
			// Membership is tested against the group object itself, the same reference that
			// OnAddToQatButtonClick adds and OnRemoveFromQatButtonClick looks up.
			if (((C1Ribbon)_sh.XView).Qat.Items.Contains(_group))
			{
				_addToQatButton.Visible = false;
				_removeFromQatButton.Visible = true;
				return;
			}
			_removeFromQatButton.Visible = false;
			_addToQatButton.Visible = true;
		}

		private void UpdateHotItemsButtonsVisibility()
		{
			// Hot items are kept in the QAT's MenuItems list, separate from its Items list.
			if (((C1Ribbon)_sh.XView).Qat.MenuItems.Contains(_group))
			{
				_addToHotItemsButton.Visible = false;
				_removeFromHotItemsButton.Visible = true;
				return;
			}
			_removeFromHotItemsButton.Visible = false;
			_addToHotItemsButton.Visible = true;
		}

		protected override void SaveElement(XmlTextWriter w)
		{
			// An element entry of Group is written ahead of the group's own data.
			XmlUtil.Write(w, "element", "Group", string.Empty);
			_group.Save(w);
		}
		
		/// <summary>
		/// A tab pasted while a group is targeted goes just before that group's tab, or at the end
		/// when the group has no tab. Example: tabs A, B, C with the group in B give index 1, so
		/// the result is A, new, B, C.
		/// </summary>
		protected override RibbonTab PasteTab(XmlNode nd)
		{
			// The transaction opens before the base creates the tab, so creation, insertion and
			// loading all belong to one undoable unit.
			DesignerTransaction tran = _sh.DesignerHost.CreateTransaction(
				DesignStrings.MiscStrings.Paste);
			RibbonTab tab = base.PasteTab(nd);
			var ribbon = (C1Ribbon)_sh.XView;
			var tabs = ribbon.Tabs;
			int i = _group.TabDirect != null ? tabs.IndexOf(_group.TabDirect) : tabs.Count;

			// On refusal the tab, not yet in any collection, is disposed and null tells the caller
			// nothing was pasted.
			if (!_sh.ControlChanging("Tabs"))
			{
				tab.Dispose();
				tran.Cancel();
				return null;
			}
			tabs.Insert(i, tab);
			_sh.ControlChanged("Tabs");
			// The node's content is loaded only after the insert has been reported, still inside
			// the same transaction.
			tab.Load(nd, _sh.RibbonControl);
			tran.Commit();
			ribbon.SelectedTab = tab;
			_sh.ResetGlyphs();
			return tab;
		}

		/// <summary>
		/// A pasted group goes right before this group in the same tab. Without a tab there is
		/// nowhere to put it, so null returns before any transaction opens. Example: groups G0, G1
		/// with this group as G1 give index 1, so the result is G0, new, G1.
		/// </summary>
		protected override RibbonGroup PasteGroup(XmlNode nd)
		{
			RibbonTab tab = _group.TabDirect;
			if (tab == null) return null;
			DesignerTransaction tran = _sh.DesignerHost.CreateTransaction(
				DesignStrings.MiscStrings.Paste);
			var group = base.PasteGroup(nd);
			var groups = tab.Groups;
			var pd = TypeDescriptor.GetProperties(tab).Find("Groups", false);

			if (!_sh.Changing(tab, pd))
			{
				group.Dispose();
				tran.Cancel();
				return null;
			}
			groups.Insert(groups.IndexOf(_group), group);
			_sh.Changed(tab, pd);
			group.Load(nd, _sh.RibbonControl);
			tran.Commit();
			_sh.ResetGlyphs();
			return group;
		}

		/// <summary>
		/// A pasted item is appended at the end of this group's Items, whatever item was targeted.
		/// </summary>
		protected override RibbonItem PasteItem(XmlNode nd)
		{
			PropertyDescriptor pd = TypeDescriptor.GetProperties(_group).Find("Items", false);
			DesignerTransaction tran = _sh.DesignerHost.CreateTransaction(
				DesignStrings.MiscStrings.Paste);
			RibbonItem item = base.PasteItem(nd);

			if (!_sh.Changing(_group, pd))
			{
				item.Dispose();
				tran.Cancel();
				return null;
			}
			_group.Items.Add(item);
			_sh.Changed(_group, pd);
			item.Load(nd, _sh.RibbonControl);
			// The deserialized event is raised after Load, so handlers see the item's loaded
			// settings.
			_sh.RibbonControl.RaiseItemDeserialized(new ItemDeserializedEventArgs(item));
			tran.Commit();
			_sh.ResetGlyphs();
			return item;
		}

		protected override void DeleteElement()
		{
			// Remove it from selection
			_sh.SelectionService.SetSelectedComponents(new IComponent[0], SelectionTypes.Replace);
			// A group not attached to a tab is simply disposed, with no transaction or change
			// notice.
			RibbonTab tab = _group.TabDirect;
			if (tab == null)
			{
				_group.Dispose();
				return;
			}
			PropertyDescriptor pd = TypeDescriptor.GetProperties(tab).Find("Groups", false);
			DesignerTransaction t = _sh.DesignerHost.CreateTransaction(
				DesignStrings.MiscStrings.Delete);

			// If the change to Groups is refused, the transaction is cancelled and the group stays
			// in place.
			if (!_sh.Changing(tab, pd))
			{
				t.Cancel();
				return;
			}

			// Any exception while removing or disposing cancels the transaction instead of
			// committing it, and glyphs are reset in both outcomes.
			try
			{
				tab.Groups.RemoveRef(_group);
				_sh.Changed(tab, pd);

				_sh.SmartClear(_group);
				_group.Dispose();
				t.Commit();
			}
			catch
			{
				t.Cancel();
			}
			_sh.ResetGlyphs();
		}

		/// <summary>
		/// The floatie is built in a fixed order: clipboard commands, a separator and the add-item
		/// entries in the actions drop-down, then the image, text and misc buttons, then all six
		/// pair buttons, which FloatieShowing later thins to one per pair.
		/// </summary>
		internal override void CreateFloatie()
		{
			_floatie = new PopupFloatie(this);
			_floatie.HelpVisibleChanged += FloatieHelpVisibleChanged;

			AddClipboardCommands(false);
			// The separator sets off whatever is already in the drop-down from the add-item
			// entries that follow.
			_actionsButton.DropDown.Items.Add(new ToolStripSeparator());

			// Add new actions
			ToolStripMenuItem newElementMenuItem;
			
			newElementMenuItem = new ToolStripMenuItem();
			newElementMenuItem.Image = ImageUtil.RibbonButton;
			newElementMenuItem.Click += addButtonMenuItem_Click;
			newElementMenuItem.Text = DesignStrings.MiscStrings.AddButton;
			_actionsButton.DropDown.Items.Add(newElementMenuItem);
			
			newElementMenuItem = new ToolStripMenuItem();
			newElementMenuItem.Image = ImageUtil.RibbonCheckBox;
			newElementMenuItem.Click += addCheckBoxMenuItem_Click;
			newElementMenuItem.Text = DesignStrings.MiscStrings.AddCheckBox;
			_actionsButton.DropDown.Items.Add(newElementMenuItem);
			
			newElementMenuItem = new ToolStripMenuItem();
			newElementMenuItem.Image = ImageUtil.RibbonColorPicker;
			newElementMenuItem.Click += addColorPickerMenuItem_Click;
			newElementMenuItem.Text = DesignStrings.MiscStrings.AddColorPicker;
			_actionsButton.DropDown.Items.Add(newElementMenuItem);
			
			newElementMenuItem = new ToolStripMenuItem();
			newElementMenuItem.Image = ImageUtil.RibbonComboBox;
			newElementMenuItem.Click += addComboBoxMenuItem_Click;
			newElementMenuItem.Text = DesignStrings.MiscStrings.AddComboBox;
			_actionsButton.DropDown.Items.Add(newElementMenuItem);
			
			newElementMenuItem = new ToolStripMenuItem();
			newElementMenuItem.Image = ImageUtil.RibbonDatePicker;
			newElementMenuItem.Click += addDatePickerMenuItem_Click;
			newElementMenuItem.Text = DesignStrings.MiscStrings.AddDatePicker;
			_actionsButton.DropDown.Items.Add(newElementMenuItem);

			newElementMenuItem = new ToolStripMenuItem();
			// The font combo box entry reuses the combo box image.
			newElementMenuItem.Image = ImageUtil.RibbonComboBox;
			newElementMenuItem.Click += addFontComboBoxMenuItem_Click;
			newElementMenuItem.Text = DesignStrings.MiscStrings.AddFontComboBox;
			_actionsButton.DropDown.Items.Add(newElementMenuItem);

			newElementMenuItem = new ToolStripMenuItem();
			newElementMenuItem.Image = ImageUtil.RibbonGallery;
			newElementMenuItem.Click += addGalleryMenuItem_Click;
			newElementMenuItem.Text = DesignStrings.MiscStrings.AddGallery;
			_actionsButton.DropDown.Items.Add(newElementMenuItem);
			
			newElementMenuItem = new ToolStripMenuItem();
			newElementMenuItem.Image = ImageUtil.RibbonLabel;
			newElementMenuItem.Click += addLabelMenuItem_Click;
			newElementMenuItem.Text = DesignStrings.MiscStrings.AddLabel;
			_actionsButton.DropDown.Items.Add(newElementMenuItem);
			
			newElementMenuItem = new ToolStripMenuItem();
			newElementMenuItem.Image = ImageUtil.RibbonMenu;
			newElementMenuItem.Click += addMenuMenuItem_Click;
			newElementMenuItem.Text = DesignStrings.MiscStrings.AddMenu;
			_actionsButton.DropDown.Items.Add(newElementMenuItem);
			
			newElementMenuItem = new ToolStripMenuItem();
			newElementMenuItem.Image = ImageUtil.RibbonNumericBox;
			newElementMenuItem.Click += addNumericBoxMenuItem_Click;
			newElementMenuItem.Text = DesignStrings.MiscStrings.AddNumericBox;
			_actionsButton.DropDown.Items.Add(newElementMenuItem);
			
			newElementMenuItem = new ToolStripMenuItem();
			newElementMenuItem.Image = ImageUtil.RibbonProgressBar;
			newElementMenuItem.Click += addProgressBarMenuItem_Click;
			newElementMenuItem.Text = DesignStrings.MiscStrings.AddProgressBar;
			_actionsButton.DropDown.Items.Add(newElementMenuItem);
			
			newElementMenuItem = new ToolStripMenuItem();
			newElementMenuItem.Image = ImageUtil.RibbonSeparator;
			newElementMenuItem.Click += addSeparatorMenuItem_Click;
			newElementMenuItem.Text = DesignStrings.MiscStrings.AddSeparator;
			_actionsButton.DropDown.Items.Add(newElementMenuItem);
			
			newElementMenuItem = new ToolStripMenuItem();
			newElementMenuItem.Image = ImageUtil.RibbonSplitButton;
			newElementMenuItem.Click += addSplitButtonMenuItem_Click;
			newElementMenuItem.Text = DesignStrings.MiscStrings.AddSplitButton;
			_actionsButton.DropDown.Items.Add(newElementMenuItem);
			
			newElementMenuItem = new ToolStripMenuItem();
			newElementMenuItem.Image = ImageUtil.RibbonTextBox;
			newElementMenuItem.Click += addTextBoxMenuItem_Click;
			newElementMenuItem.Text = DesignStrings.MiscStrings.AddTextBox;
			_actionsButton.DropDown.Items.Add(newElementMenuItem);
			
			newElementMenuItem = new ToolStripMenuItem();
			newElementMenuItem.Image = ImageUtil.RibbonTimePicker;
			newElementMenuItem.Click += addTimePickerMenuItem_Click;
			newElementMenuItem.Text = DesignStrings.MiscStrings.AddTimePicker;
			_actionsButton.DropDown.Items.Add(newElementMenuItem);
			
			newElementMenuItem = new ToolStripMenuItem();
			newElementMenuItem.Image = ImageUtil.RibbonToggleButton;
			newElementMenuItem.Click += addToggleButtonMenuItem_Click;
			newElementMenuItem.Text = DesignStrings.MiscStrings.AddToggleButton;
			_actionsButton.DropDown.Items.Add(newElementMenuItem);
			
			newElementMenuItem = new ToolStripMenuItem();
			newElementMenuItem.Image = ImageUtil.RibbonToolBar;
			newElementMenuItem.Click += addToolBarMenuItem_Click;
			newElementMenuItem.Text = DesignStrings.MiscStrings.AddToolBar;
			_actionsButton.DropDown.Items.Add(newElementMenuItem);

			newElementMenuItem = new ToolStripMenuItem();
			newElementMenuItem.Image = ImageUtil.RibbonTrackBar;
			newElementMenuItem.Click += addTrackBarMenuItem_Click;
			newElementMenuItem.Text = DesignStrings.MiscStrings.AddTrackBar;
			_actionsButton.DropDown.Items.Add(newElementMenuItem);

			// Custom Controls Handling
			newElementMenuItem = new ToolStripMenuItem();
			// Unlike the other entries, this one asks for a control type in a dialog before any
			// item exists.
			newElementMenuItem.Image = ImageUtil.RibbonControlHost;
			newElementMenuItem.Click += addControlHostMenuItem_Click;
			newElementMenuItem.Text = DesignStrings.MiscStrings.AddControlHost;
			_actionsButton.DropDown.Items.Add(newElementMenuItem);	

			ToolStripButton newElementButton;

			newElementButton = new ToolStripButton();
			newElementButton.Image = ImageUtil.FloatieImage;
			newElementButton.Click += OnImageButtonClick;
			newElementButton.ToolTipText = DesignStrings.MiscStrings.ChangeImage;
			_floatie.Items.Add(newElementButton);

			newElementButton = new ToolStripButton();
			newElementButton.Image = ImageUtil.FloatieText;
			newElementButton.Click += OnTextButtonClick;
			newElementButton.ToolTipText = DesignStrings.MiscStrings.TextSettings;
			_floatie.Items.Add(newElementButton);

			newElementButton = new ToolStripButton();
			newElementButton.Image = ImageUtil.FloatieMisc;
			newElementButton.Click += OnMiscButtonClick;
			newElementButton.ToolTipText = DesignStrings.MiscStrings.MiscSettings;
			_floatie.Items.Add(newElementButton);

			// Add launcher (+) button
			_addLauncher = new ToolStripButton();
			_addLauncher.Image = ImageUtil.AddLauncher;
			_addLauncher.Click += OnAddLauncherButtonClick;
			_addLauncher.ToolTipText = DesignStrings.MiscStrings.AddLauncherButton;
			_floatie.Items.Add(_addLauncher);

			// Remove launcher (-) button
			_removeLauncher = new ToolStripButton();
			_removeLauncher.Image = ImageUtil.RemoveLauncher;
			_removeLauncher.Click += OnRemoveLauncherButtonClick;
			_removeLauncher.ToolTipText = DesignStrings.MiscStrings.RemoveLauncherButton;
			_floatie.Items.Add(_removeLauncher);

			// Add to QAT (+) button
			_addToQatButton = new ToolStripButton();
			_addToQatButton.Image = ImageUtil.AddToQat;
			_addToQatButton.Click += OnAddToQatButtonClick;
			_addToQatButton.ToolTipText = DesignStrings.MiscStrings.AddToQuickAccessToolbar;
			_floatie.Items.Add(_addToQatButton);

			// Remove from QAT (-) button
			_removeFromQatButton = new ToolStripButton();
			_removeFromQatButton.Image = ImageUtil.RemoveFromQat;
			_removeFromQatButton.Click += OnRemoveFromQatButtonClick;
			_removeFromQatButton.ToolTipText = DesignStrings.MiscStrings.RemoveFromQat;
			_floatie.Items.Add(_removeFromQatButton);

			// Add to hot items (+) button
			_addToHotItemsButton = new ToolStripButton();
			_addToHotItemsButton.Image = ImageUtil.AddToHotItems;
			_addToHotItemsButton.Click += OnAddToHotItemsButtonClick;
			_addToHotItemsButton.ToolTipText = DesignStrings.MiscStrings.AddToHotItemList;
			_floatie.Items.Add(_addToHotItemsButton);

			// Remove from hot items (-) button
			_removeFromHotItemsButton = new ToolStripButton();
			_removeFromHotItemsButton.Image = ImageUtil.RemoveFromHotItems;
			_removeFromHotItemsButton.Click += OnRemoveFromHotItemsButtonClick;
			_removeFromHotItemsButton.ToolTipText = DesignStrings.MiscStrings.RemoveFromHot;
			_floatie.Items.Add(_removeFromHotItemsButton);
		}

		private void LoadGroupTemplate(object sender, EventArgs e)
		{
		}

		private void SaveGroupTemplate(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// The base call runs first because the Items descriptor is looked up through _sh.
		/// </summary>
		internal override void InitFloatie(ServiceHolder sh)
		{
			base.InitFloatie(sh);
			_pd = _sh.GetDescriptor(_group, "Items");
		}

		/// <summary>
		/// Wraps AppendItem in a transaction named by description. On success the transaction
		/// commits and glyphs are reset; on refusal the unused item is disposed and the transaction
		/// cancelled.
		/// </summary>
		private void AppendItemTran(RibbonItem item, string description)
		{
			DesignerTransaction tran = _sh.DesignerHost.CreateTransaction(description);
			if (AppendItem(item))
			{
				tran.Commit();
				_sh.ResetGlyphs();
			}
			else
			{
				item.Dispose();
				tran.Cancel();
			}
		}

		#region Append Items Menu Handlers

		/// <summary>
		/// Each handler below creates one item of its type and appends it, with its menu caption as
		/// the transaction description.
		/// </summary>
		private void addButtonMenuItem_Click(object sender, EventArgs e)
		{
			AppendItemTran(new RibbonButton(), DesignStrings.MiscStrings.AddButton);
		}

		private void addCheckBoxMenuItem_Click(object sender, EventArgs e)
		{
			AppendItemTran(new RibbonCheckBox(), DesignStrings.MiscStrings.AddCheckBox);
		}

		private void addColorPickerMenuItem_Click(object sender, EventArgs e)
		{
			AppendItemTran(new RibbonColorPicker(), DesignStrings.MiscStrings.AddColorPicker);
		}

		private void addComboBoxMenuItem_Click(object sender, EventArgs e)
		{
			AppendItemTran(new RibbonComboBox(), DesignStrings.MiscStrings.AddComboBox);
		}

		private void addDatePickerMenuItem_Click(object sender, EventArgs e)
		{
			AppendItemTran(new RibbonDatePicker(), DesignStrings.MiscStrings.AddDatePicker);
		}

		private void addFontComboBoxMenuItem_Click(object sender, EventArgs e)
		{
			AppendItemTran(new RibbonFontComboBox(), DesignStrings.MiscStrings.AddFontComboBox);
		}

		private void addGalleryMenuItem_Click(object sender, EventArgs e)
		{
			AppendItemTran(new RibbonGallery(), DesignStrings.MiscStrings.AddGallery);
		}

		private void addLabelMenuItem_Click(object sender, EventArgs e)
		{
			AppendItemTran(new RibbonLabel(), DesignStrings.MiscStrings.AddLabel);
		}

		private void addMenuMenuItem_Click(object sender, EventArgs e)
		{
			AppendItemTran(new RibbonMenu(), DesignStrings.MiscStrings.AddMenu);
		}

		private void addNumericBoxMenuItem_Click(object sender, EventArgs e)
		{
			AppendItemTran(new RibbonNumericBox(), DesignStrings.MiscStrings.AddNumericBox);
		}

		private void addProgressBarMenuItem_Click(object sender, EventArgs e)
		{
			AppendItemTran(new RibbonProgressBar(), DesignStrings.MiscStrings.AddProgressBar);
		}

		private void addSeparatorMenuItem_Click(object sender, EventArgs e)
		{
			AppendItemTran(new RibbonSeparator(), DesignStrings.MiscStrings.AddSeparator);
		}

		private void addSplitButtonMenuItem_Click(object sender, EventArgs e)
		{
			AppendItemTran(new RibbonSplitButton(), DesignStrings.MiscStrings.AddSplitButton);
		}

		private void addTextBoxMenuItem_Click(object sender, EventArgs e)
		{
			AppendItemTran(new RibbonTextBox(), DesignStrings.MiscStrings.AddTextBox);
		}

		private void addTimePickerMenuItem_Click(object sender, EventArgs e)
		{
			AppendItemTran(new RibbonTimePicker(), DesignStrings.MiscStrings.AddTimePicker);
		}

		private void addToggleButtonMenuItem_Click(object sender, EventArgs e)
		{
			AppendItemTran(new RibbonToggleButton(), DesignStrings.MiscStrings.AddToggleButton);
		}

		/// <summary>
		/// A new toolbar is appended and then given one button inside it, with both steps in the
		/// same transaction.
		/// </summary>
		private void addToolBarMenuItem_Click(object sender, EventArgs e)
		{
			DesignerTransaction tran = _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.AddToolBar);
			RibbonToolBar item = new RibbonToolBar();
			if (!AppendItem(item))
			{
				item.Dispose();
				tran.Cancel();
				return;
			}
			RibbonButton innerItem = new RibbonButton();
			// The inner button is initialized against the toolbar's collection before being added,
			// as AppendItem does for group items.
			innerItem.InitializeNew(item.Items);
			PropertyDescriptor pd = _sh.GetDescriptor(item, "Items");
			_sh.Changing(item, pd);
			item.Items.Add(innerItem);
			_sh.Changed(item, pd);
			tran.Commit();
		}

		private void addTrackBarMenuItem_Click(object sender, EventArgs e)
		{
			AppendItemTran(new RibbonTrackBar(), DesignStrings.MiscStrings.AddTrackBar);
		}

		/// <summary>
		/// The dialog supplies a constructor for the chosen type, which is invoked with no
		/// arguments only when the result is OK. The form is disposed before the item is appended,
		/// and a cancelled dialog leaves item null, so nothing is added.
		/// </summary>
		private void addControlHostMenuItem_Click(object sender, System.EventArgs e)
		{
			ControlHostForm controlHostForm = new ControlHostForm(_sh.DesignerHost, true);
			RibbonItem item = null;
			if (controlHostForm.ShowDialog() == DialogResult.OK)
				item = (RibbonItem)controlHostForm.ConstructorInfo.Invoke(new object[] { });
			controlHostForm.Dispose();
			if (item != null)
				AppendItemTran(item, DesignStrings.MiscStrings.AddControlHost);
		}
		#endregion

		private void OnTextButtonClick(object sender, EventArgs e)
		{
			_sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem,
				new TabGroupTextFloatieForm(_group));
		}

		private void OnImageButtonClick(object sender, EventArgs e)
		{
			_sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem,
				new ImageFloatieForm(_group));
		}

		private void OnMiscButtonClick(object sender, EventArgs e)
		{
			_sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem,
				new MiscsFloatieForm(_group));
		}

		private void OnAddLauncherButtonClick(object sender, EventArgs e)
		{
			// The value is set through the property descriptor rather than on the group directly,
			// and the pair is refreshed right after.
			_sh.GetDescriptor(_group, "HasLauncherButton").SetValue(_group, true);
			UpdateAddRemoveButtonsVisibility();
		}

		private void OnRemoveLauncherButtonClick(object sender, EventArgs e)
		{
			_sh.GetDescriptor(_group, "HasLauncherButton").SetValue(_group, false);
			UpdateAddRemoveButtonsVisibility();
		}

		private void OnAddToQatButtonClick(object sender, EventArgs e)
		{
			DesignerTransaction tran = _sh.DesignerHost.CreateTransaction(
				DesignStrings.MiscStrings.AddToQuickAccessToolbar);
			((C1Ribbon)_sh.XView).Qat.Items.Add(_group);
			tran.Commit();
			UpdateQatButtonsVisibility();
		}

		private void OnRemoveFromQatButtonClick(object sender, EventArgs e)
		{
			// The group is looked up by IndexOf. If it is absent nothing changes and only the
			// buttons are refreshed; otherwise the entry is detached, removed from the list and
			// disposed, in that order, within one transaction.
			var qat = ((C1Ribbon)_sh.XView).Qat.Items;
			int index = qat.IndexOf(_group);
			if (index >= 0)
			{
				DesignerTransaction tran = _sh.DesignerHost.CreateTransaction(
					DesignStrings.MiscStrings.RemoveFromQat);
				RibbonItem item = qat[index];
				item.Detach();
				qat.RemoveAt(index);
				item.Dispose();
				tran.Commit();
			}
			UpdateQatButtonsVisibility();
		}

		private void OnAddToHotItemsButtonClick(object sender, EventArgs e)
		{
			DesignerTransaction tran = _sh.DesignerHost.CreateTransaction(
				DesignStrings.MiscStrings.AddToHotItemList);
			((C1Ribbon)_sh.XView).Qat.MenuItems.Add(_group);
			tran.Commit();
			UpdateHotItemsButtonsVisibility();
		}

		private void OnRemoveFromHotItemsButtonClick(object sender, EventArgs e)
		{
			// Mirrors the QAT removal, applied to the hot-item list.
			var hotItems = ((C1Ribbon)_sh.XView).Qat.MenuItems;
			int index = hotItems.IndexOf(_group);
			if (index >= 0)
			{
				DesignerTransaction tran = _sh.DesignerHost.CreateTransaction(
					DesignStrings.MiscStrings.RemoveFromHot);
				RibbonItem item = hotItems[index];
				item.Detach();
				hotItems.RemoveAt(index);
				item.Dispose();
				tran.Commit();
			}
			UpdateHotItemsButtonsVisibility();
		}
	}
	#endregion

	#region class GroupCaptionFloatieOwner

	/// <summary>
	/// Floatie owner for a group's caption: it targets the group button when one is found,
	/// otherwise the group's label area, and places the floatie just below that element.
	/// </summary>
	internal class GroupCaptionFloatieOwner : GroupBaseFloatieOwner
	{

		internal GroupCaptionFloatieOwner(RibbonGroup group) : base(group)
		{}
		
		internal override bool IsCursorInsideElement()
		{
			// The floatie applies only to a selected group, and never while the cursor is over a
			// glyph.
			if (!_sh.IsSelected(_group) || _sh.IsCursorInSomeGlyph())
				return false;
			XRibbonGroup group = _group.XRibbonGroup;
			// TestForGroupButton's result is used only when it is an XRibbonGroupButton; otherwise
			// the label area is tested instead.
			XRibbonGroupButton button = _sh.TestForGroupButton(group) as XRibbonGroupButton;
			return _sh.IsCursorInElement((Element)button ?? group.LabelArea);
		}
		
		internal override Point GetFloatiePosition()
		{
			XRibbonGroup group = _group.XRibbonGroup;
			XRibbonGroupButton button = _sh.TestForGroupButton(group) as XRibbonGroupButton;

			// The floatie's top-left corner sits at the element's bottom-left. Example: bounds at
			// (10, 40) with height 20 give the view point (10, 60), which is then converted to
			// screen coordinates.
			Rectangle rc = _sh.XView.GetBounds((Element)button ?? group.LabelArea);
			return _sh.XView.PointToScreen(new Point(rc.X, rc.Y + rc.Height));
		}

		/// <summary>
		/// InitializeNew runs before Changing, so a refused item is initialized but never added,
		/// and the caller disposes it. Accepted items always go to the end of the group's Items.
		/// </summary>
		internal override bool AppendItem(RibbonItem item)
		{
			item.InitializeNew(_group.Items);
			if (!_sh.Changing(_group, _pd))
				return false;
			_group.Items.Add(item);
			_sh.Changed(_group, _pd);
			return true;
		}
	}
	#endregion
}
