/*
 * Design-time floatie owner for a single ribbon item: it decides when the item's floatie may show,
 * places it under the item, and builds its toolbar of clipboard, image, text, misc and
 * quick-access-toolbar buttons. InitFloatie resolves PersistedItem, the item that saves, deletes,
 * container pastes and the forms act on. Delete and paste find the owning collection (a status
 * bar's left or right pane, or the owner's Items) and wrap each change in a designer transaction
 * with Changing/Changed notifications so it can be undone. FloatieShowing shows one button of each
 * add/remove pair depending on current membership.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using C1.Win.C1Ribbon.Localization;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Win.C1Ribbon.Design;
using System.ComponentModel.Design.Serialization;
using C1.Framework;

namespace C1.Win.C1Ribbon.Design
{
	internal class ItemFloatieOwner : BaseFloatieOwner
	{
		/// <summary>
		/// The item this floatie was created for; used for hit testing, positioning and as the
		/// anchor for sibling pastes.
		/// </summary>
		protected RibbonItem _item;
		/// <summary>
		/// Set in InitFloatie from the service holder's item-to-select; null until then or when
		/// that result is not a RibbonItem, and PersistedItem then falls back to _item.
		/// </summary>
		protected RibbonItem _persistedItem;

		/// <summary>
		/// Created only when the element can be added to the QAT; null otherwise, which
		/// FloatieShowing checks before updating visibility.
		/// </summary>
		protected ToolStripButton _addToQatButton;
		protected ToolStripButton _removeFromQatButton;
		protected ToolStripButton _addToHotItemsButton;
		protected ToolStripButton _removeFromHotItemsButton;

		internal ItemFloatieOwner(RibbonItem item)
		{
			_item = item;
			// List items keep their hit-testing setting; every other item element is made
			// hit-testable so the cursor checks can find it.
			if (!(_item is RibbonListItem))
				_item.XRibbonElement.HitTestable = true;
		}

		internal override C1.Framework.Element Element
		{
			get
			{
				return _item.XRibbonElement;
			}
		}

		internal RibbonItem PersistedItem
		{
			get
			{
				return _persistedItem ?? _item;
			}
		}

		internal override bool IsCursorInsideElement()
		{
			// True only when the item has an owner, the cursor is over its element, it is
			// selected, and the cursor is not over any glyph.
			return ((IRibbonItem)_item).Owner != null && _sh.IsCursorInElement(_item.XRibbonElement) && _sh.IsSelected(_item) && !_sh.IsCursorInSomeGlyph();
		}

		internal override void InitFloatie(ServiceHolder sh)
		{
			base.InitFloatie(sh);
			_persistedItem = sh.GetItemToSelect(_item) as RibbonItem;			
		}

		internal override Point GetFloatiePosition()
		{
			// Bottom-left corner of the element, mapped from view client coordinates to screen
			// coordinates, so the floatie appears just below the item.
			Rectangle r = _sh.XView.GetBounds(_item.XRibbonElement);
			return _sh.XView.PointToScreen(new Point(r.X, r.Y + r.Height));
		}

		protected override void SaveElement(XmlTextWriter w)
		{
			// An element entry with the value Item precedes the item's serialized data.
			C1.Framework.XmlUtil.Write(w, "element", "Item", string.Empty);
			PersistedItem.Save(w);
		}

		protected override void DeleteElement()
		{
			RibbonItem item = PersistedItem;
			IRibbonItem owner = item._owner;

			// An item with no owner or one already disposed is left alone, without even a glyph
			// reset.
			if (owner == null || item._disposed)
				return;

			C1StatusBar sb = _sh.RibbonControl as C1StatusBar;

			int index = -1;
			RibbonItemCollectionBase irc = owner.GetItems(ItemListType.Items);
			PropertyDescriptor pd;
			// On a status bar the item is looked up first in the owner's Items, reported as
			// LeftPaneItems, and if absent in RightPaneItems; elsewhere only Items is searched,
			// and index stays -1 when the collection or the property descriptor is missing.
			if (sb != null)
			{
				index = irc.IndexOfRef(item);
				if (index >= 0)
				{
					pd = TypeDescriptor.GetProperties(owner).Find("LeftPaneItems", false);
				}
				else
				{
					irc = owner.GetItems(ItemListType.RightPaneItems);
					pd = TypeDescriptor.GetProperties(owner).Find("RightPaneItems", false);
					index = irc.IndexOfRef(item);
				}
			}
			else
			{
				pd = TypeDescriptor.GetProperties(owner).Find("Items", false);
				if (irc != null && pd != null)
				{
					index = irc.IndexOfRef(item);
				}
			}

			// An index of -1 skips removal, though glyphs are still reset below. A refused
			// Changing cancels the transaction, and any exception during removal or disposal
			// cancels it too.
			if (index >= 0)
			{
				DesignerTransaction transaction = _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.Delete);
				if (!_sh.Changing(owner as Component, pd))
				{
					transaction.Cancel();
					return;
				}
				try
				{
					// Removal is announced with Changed before the item clears its design-surface
					// collections and is disposed; the transaction commits only after all of that
					// succeeds.
					irc.RemoveAt(index);
					_sh.Changed(owner as Component, pd);
					item.ClearCollectionsOnDesignSurface(_sh.RibbonDesigner as IRibbonClientDesigner);
					item.Dispose();
					transaction.Commit();
				}
				catch
				{
					transaction.Cancel();
				}
			}
			_sh.ResetGlyphs();
		}

		protected override RibbonTab PasteTab(XmlNode nd)
		{
			// Pasting a tab works only in a C1Ribbon view; other hosts get null.
			C1Ribbon ribbon = _sh.XView as C1Ribbon;
			if (ribbon == null)
				return null;

			DesignerTransaction dt = _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.Paste);

			RibbonTab pastedTab = base.PasteTab(nd);
			RibbonTabCollection tabCollection = ribbon.Tabs;
			// The pasted tab goes before the tab holding this item, pushing that tab right; an
			// item with no tab appends it at the end.
			int newTabIndex = _item.TabDirect != null ? tabCollection.IndexOf(_item.TabDirect) : tabCollection.Count;

			// If the Tabs change is refused, the newly created tab is disposed and the transaction
			// cancelled, so nothing remains.
			if (!_sh.ControlChanging("Tabs"))
			{
				pastedTab.Dispose();
				dt.Cancel();
				return null;
			}

			tabCollection.Insert(newTabIndex, pastedTab);
			_sh.ControlChanged("Tabs");

			// Content is loaded only after the tab is in the collection and the change has been
			// announced.
			pastedTab.Load(nd, _sh.RibbonControl);

			dt.Commit();

			// Selection and glyph reset come after the commit, making the new tab the visible one.
			ribbon.SelectedTab = pastedTab;
			_sh.ResetGlyphs();
			return pastedTab;
		}

		protected override RibbonGroup PasteGroup(XmlNode nd)
		{
			// Groups are pasted only when the item lies directly in a tab; the new group takes the
			// index of the item's group, ahead of it.
			RibbonTab tab = _item.TabDirect;
			if (tab == null)
				return null;

			DesignerTransaction dt = _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.Paste);

			RibbonGroup pastedGroup = base.PasteGroup(nd);
			RibbonGroupCollection groupCollection = tab.Groups;
			PropertyDescriptor pd = TypeDescriptor.GetProperties(tab).Find("Groups", false);

			if (!_sh.Changing(tab, pd))
			{
				pastedGroup.Dispose();
				dt.Cancel();
				return null;
			}

			groupCollection.Insert(groupCollection.IndexOf(_item.GroupDirect), pastedGroup);
			_sh.Changed(tab, pd);

			pastedGroup.Load(nd, _sh.RibbonControl);

			dt.Commit();
			_sh.ResetGlyphs();
			return pastedGroup;
		}

		protected override RibbonItem PasteItem(XmlNode nd)
		{
			RibbonItem item = base.PasteItem(nd);
			RibbonItemCollectionBase pasteTarget;

			// If this item's element accepts the pasted element as a child, the item is appended
			// to PersistedItem's Items; otherwise it is inserted as a sibling before this item.
			if (_item.XRibbonElement.CanAcceptDrop(item.XRibbonElement))
			{
				RibbonItem dropTarget = PersistedItem;
				pasteTarget = dropTarget.GetItems(ItemListType.Items);
				PropertyDescriptor pd = TypeDescriptor.GetProperties(dropTarget).Find("Items", false);
				if (pasteTarget != null && pd != null)
				{
					DesignerTransaction dt = _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.Paste);

					if (!_sh.Changing(dropTarget, pd))
					{
						item.Dispose();
						dt.Cancel();
						return null;
					}

					pasteTarget.Add(item);
					_sh.Changed(dropTarget, pd);

					item.Load(nd, _sh.RibbonControl);
					_sh.RibbonControl.RaiseItemDeserialized(new ItemDeserializedEventArgs(item));
					dt.Commit();
					_sh.ResetGlyphs();
					return item;
				}
			}
			else
			{
				// Sibling paste: on a status bar the left pane is tried first, then the right;
				// elsewhere the owner must be a group or an item whose element accepts the pasted
				// element, or the pasted item is disposed and null returned.
				IRibbonItem owner = ((IRibbonItem)_item).Owner;
				C1StatusBar sb = _sh.RibbonControl as C1StatusBar;

				int index = -1;
				pasteTarget = owner.GetItems(ItemListType.Items);
				PropertyDescriptor pd;
				if (sb != null)
				{
					index = pasteTarget.IndexOfRef(_item);
					if (index >= 0)
					{
						pd = TypeDescriptor.GetProperties(owner).Find("LeftPaneItems", false);
					}
					else
					{
						pasteTarget = owner.GetItems(ItemListType.RightPaneItems);
						pd = TypeDescriptor.GetProperties(owner).Find("RightPaneItems", false);
						index = pasteTarget.IndexOfRef(_item);
					}
				}
				else
				{
					if (owner is RibbonItem)
					{
						if (!((RibbonItem)owner).XRibbonElement.CanAcceptDrop(item.XRibbonElement))
						{
							item.Dispose();
							return null;
						}
					}
					else if (!(owner is RibbonGroup))
					{
						item.Dispose();
						return null;
					}

					pd = TypeDescriptor.GetProperties(owner).Find("Items", false);
					if (pasteTarget != null && pd != null)
					{
						index = pasteTarget.IndexOfRef(_item);
					}
				}

				if (index >= 0)
				{
					DesignerTransaction dt = _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.Paste);

					if (!_sh.Changing(owner as Component, pd))
					{
						item.Dispose();
						dt.Cancel();
						return null;
					}

					// Inserting at this item's index places the pasted item immediately before it;
					// Load and the ItemDeserialized event follow the insertion.
					pasteTarget.Insert(index, item);
					_sh.Changed(owner as Component, pd);

					item.Load(nd, _sh.RibbonControl);
					_sh.RibbonControl.RaiseItemDeserialized(new ItemDeserializedEventArgs(item));

					dt.Commit();
					_sh.ResetGlyphs();
					return item;
				}
			}
			// Reached when no target collection or descriptor was found or this item was not in
			// its owner's collection; the unused pasted item is disposed.
			item.Dispose();
			return null;
		}
		
		protected override void FloatieShowing()
		{
			base.FloatieShowing();
			// The QAT and hot-item buttons exist only if CreateFloatie made them, so visibility is
			// refreshed only then.
			if (_addToQatButton != null)
				UpdateQatButtonsVisibility();
			if (_addToHotItemsButton != null)
				UpdateHotItemsButtonsVisibility();
		}

		/// <summary>
		/// Outside a C1Ribbon both buttons are hidden; otherwise exactly one shows: remove when
		/// PersistedItem is already in the QAT items, add when it is not.
		/// </summary>
		internal virtual void UpdateQatButtonsVisibility()
		{
			C1Ribbon ribbon = _sh.XView as C1Ribbon;

			if (ribbon == null)
			{
				_addToQatButton.Visible = false;
				_removeFromQatButton.Visible = false;
			}
			else
			{
				if (ribbon.Qat.Items.Contains(this.PersistedItem))
				{
					_addToQatButton.Visible = false;
					_removeFromQatButton.Visible = true;
				}
				else
				{
					_removeFromQatButton.Visible = false;
					_addToQatButton.Visible = true;
				}
			}
		}

		/// <summary>
		/// Same rule as the QAT pair, but tested against the QAT's MenuItems and with _item rather
		/// than PersistedItem.
		/// </summary>
		internal virtual void UpdateHotItemsButtonsVisibility()
		{
			C1Ribbon ribbon = _sh.XView as C1Ribbon;

			if (ribbon == null)
			{
				_addToHotItemsButton.Visible = false;
				_removeFromHotItemsButton.Visible = false;
			}
			else
			{
				if (ribbon.Qat.MenuItems.Contains(_item))
				{
					_addToHotItemsButton.Visible = false;
					_removeFromHotItemsButton.Visible = true;
				}
				else
				{
					_removeFromHotItemsButton.Visible = false;
					_addToHotItemsButton.Visible = true;
				}
			}
		}

		internal override void CreateFloatie()
		{
			_floatie = new C1.Util.Design.Floaties.PopupFloatie(this);
			_floatie.HelpVisibleChanged += FloatieHelpVisibleChanged;

			// Items that sit in the QAT get no clipboard commands; a control host passes true to
			// AddClipboardCommands.
			if (!(_item._owner is RibbonQat))
			{
				AddClipboardCommands(_item is RibbonControlHost);
			}

			if (_item.XRibbonElement.SupportsImageProperty())
			{
				ToolStripButton imageButton = new ToolStripButton();
				imageButton.Image = ImageUtil.FloatieImage;
				imageButton.Click += OnImageButtonClick;
				imageButton.ToolTipText = DesignStrings.MiscStrings.ChangeImage;
				_floatie.Items.Add(imageButton);
			}

			// Progress bars and track bars get no text button; the misc button is added for every
			// item.
			if (!(_item is RibbonProgressBar) && !(_item is RibbonTrackBar))
			{
				ToolStripButton textButton = new ToolStripButton();
				textButton.Image = ImageUtil.FloatieText;
				textButton.Click += OnTextButtonClick;
				textButton.ToolTipText = DesignStrings.MiscStrings.TextSettings;
				_floatie.Items.Add(textButton);
			}
			ToolStripButton miscButton = new ToolStripButton();
			miscButton.Image = ImageUtil.FloatieMisc;
			miscButton.Click += OnMiscButtonClick;
			miscButton.ToolTipText = DesignStrings.MiscStrings.MiscSettings;
			_floatie.Items.Add(miscButton);

			// All four QAT and hot-item buttons are added together; FloatieShowing later hides one
			// of each pair.
			if (_item.XRibbonElement.CanBeAddedToQat)
			{
				_addToQatButton = new ToolStripButton();
				_addToQatButton.Image = ImageUtil.AddToQat;
				_addToQatButton.Click += OnAddToQatButtonClick;
				_addToQatButton.ToolTipText = DesignStrings.MiscStrings.AddToQuickAccessToolbar;
				_floatie.Items.Add(_addToQatButton);

				_removeFromQatButton = new ToolStripButton();
				_removeFromQatButton.Image = ImageUtil.RemoveFromQat;
				_removeFromQatButton.Click += OnRemoveFromQatButtonClick;
				_removeFromQatButton.ToolTipText = DesignStrings.MiscStrings.RemoveFromQat;
				_floatie.Items.Add(_removeFromQatButton);

				_addToHotItemsButton = new ToolStripButton();
				_addToHotItemsButton.Image = ImageUtil.AddToHotItems;
				_addToHotItemsButton.Click += OnAddToHotItemsButtonClick;
				_addToHotItemsButton.ToolTipText = DesignStrings.MiscStrings.AddToHotItemList;
				_floatie.Items.Add(_addToHotItemsButton);

				_removeFromHotItemsButton = new ToolStripButton();
				_removeFromHotItemsButton.Image = ImageUtil.RemoveFromHotItems;
				_removeFromHotItemsButton.Click += OnRemoveFromHotItemsButtonClick;
				_removeFromHotItemsButton.ToolTipText = DesignStrings.MiscStrings.RemoveFromHot;
				_floatie.Items.Add(_removeFromHotItemsButton);
			}
		}

		void OnImageButtonClick(object sender, EventArgs e)
		{
			BaseFloatieForm form;
			RibbonItem item = this.PersistedItem;

			// Elements that support a large image get the button image form; others get the plain
			// image form.
			if (item.XRibbonElement.SupportsLargeImage())
			{
				form = new ButtonImageFloatieForm(item);
			}
			else
			{
				form = new ImageFloatieForm(item);
			}

			_sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, form);
		}

		void OnTextButtonClick(object sender, EventArgs e)
		{
			RibbonItem item = this.PersistedItem;
			// Combo boxes, date and time pickers, numeric boxes and text boxes get the combo/edit
			// text form; all other items get TextFloatieForm.
			if (item is RibbonComboBox || item is RibbonDatePicker || item is RibbonNumericBox ||
				item is RibbonTextBox || item is RibbonTimePicker)
				_sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new ComboEditTextFloatieForm(item));
			else
				_sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new TextFloatieForm(item));
		}

		void OnMiscButtonClick(object sender, EventArgs e)
		{
			RibbonItem item = this.PersistedItem;
			// Type tests run in this order and the first match picks the form; items matching none
			// get MiscsFloatieForm.
			if (item is RibbonToggleButton)
				_sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new ToggleButtonFloatieForm((RibbonToggleButton)item));
			else if (item is RibbonComboBox || item is RibbonTextBox)
				_sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new ComboEditMiscFloatieForm(item));
			else if (item is RibbonProgressBar)
				_sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new ProgressBarFloatieForm((RibbonProgressBar)item));
			else if (item is RibbonTrackBar)
				_sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new TrackBarFloatieForm((RibbonTrackBar)item));
			else
				_sh.RibbonDesigner.ShowFloatieForm(_floatie, sender as ToolStripItem, new MiscsFloatieForm(item));
		}

		protected void OnAddToQatButtonClick(object sender, EventArgs e)
		{
			C1Ribbon ribbon = _sh.XView as C1Ribbon;
			if (ribbon != null)
			{
				// The add is one undoable transaction; afterwards the buttons are swapped to show
				// remove.
				DesignerTransaction transaction = _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.AddToQuickAccessToolbar);

				ribbon.Qat.Items.Add(this.PersistedItem);

				transaction.Commit();
				UpdateQatButtonsVisibility();
			}
		}

		protected void OnRemoveFromQatButtonClick(object sender, EventArgs e)
		{
			C1Ribbon ribbon = _sh.XView as C1Ribbon;
			if (ribbon == null)
				return;

			RibbonQatItemCollection items = ribbon.Qat.Items;
			// Only an entry found in the QAT is removed: it is deselected on the design surface,
			// detached, removed by index and disposed inside one transaction.
			int index = items.IndexOf(this.PersistedItem);
			RibbonItem item = null;
			if (index >= 0)
			{
				DesignerTransaction transaction = _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.RemoveFromQat);

				item = items[index];
				
				_sh.DeselectQatItem(item);
				item.Detach();

				items.RemoveAt(index);
				item.Dispose();

				transaction.Commit();
			}
			// Visibility is not refreshed when the disposed QAT entry is this owner's own _item.
			if (item != _item)
				UpdateQatButtonsVisibility();
		}

		private void OnAddToHotItemsButtonClick(object sender, EventArgs e)
		{
			C1Ribbon ribbon = _sh.XView as C1Ribbon;
			if (ribbon != null)
			{
				DesignerTransaction transaction = _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.AddToHotItemList);

				ribbon.Qat.MenuItems.Add(this.PersistedItem);

				transaction.Commit();
				UpdateHotItemsButtonsVisibility();
			}
		}

		private void OnRemoveFromHotItemsButtonClick(object sender, EventArgs e)
		{
			C1Ribbon ribbon = _sh.XView as C1Ribbon;
			if (ribbon == null)
				return;

			RibbonQatItemCollection items = ribbon.Qat.MenuItems;
			// Unlike QAT removal there is no deselect step, and the button pair is refreshed
			// whether or not the item was found.
			int index = items.IndexOf(this.PersistedItem);
			if (index >= 0)
			{
				DesignerTransaction transaction = _sh.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.RemoveFromHot);

				RibbonItem item = items[index];

				item.Detach();

				items.RemoveAt(index);
				item.Dispose();

				transaction.Commit();
			}
			UpdateHotItemsButtonsVisibility();
		}
	}
}
