/*
 * Provides the design-time popup for a Quick Access Toolbar group button. Its buttons add or
 * remove the button's inner group in two collections: the toolbar's items (Qat.Items) and its menu
 * items (Qat.MenuItems, labelled "hot items"). CreateFloatie builds four toolstrip buttons. Each
 * click handler changes one of those collections and then calls the matching Update…Visibility
 * method, so only one button of each add/remove pair is visible. Every handler reaches the ribbon
 * by casting _sh.XView to C1Ribbon, so the service holder must be set before any button is
 * clicked.
 */
using System;
using C1.Util.Design.Floaties;
using C1.Util.Localization;
using static C1.Win.C1Ribbon.Localization.DesignStrings;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.C1Ribbon.Design
{
    internal class QatGroupButtonFloatieOwner : ItemFloatieOwner
    {
		/// <summary>
		/// Taken once from the button's InnerGroup in the constructor; every membership test, add
		/// and removal works on this group, not on the button itself.
		/// </summary>
		private RibbonGroup _group;

		internal QatGroupButtonFloatieOwner(RibbonQatGroupButton gb)
            : base (gb)
        {
			_group = gb.InnerGroup;
        }

		internal override void UpdateQatButtonsVisibility()
        {
			C1Ribbon elem = (C1Ribbon)_sh.XView;
			// Whether the group is in Qat.Items decides which button of the pair shows; the two
			// are always set to opposite states.
			if (elem.Qat.Items.Contains(_group))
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

		internal override void UpdateHotItemsButtonsVisibility()
		{
			C1Ribbon elem = (C1Ribbon)_sh.XView;
			// Same toggle as the toolbar pair, but tested against Qat.MenuItems.
			if (elem.Qat.MenuItems.Contains(_group))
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

        internal override void CreateFloatie()
        {
			// Buttons are added in the order add-QAT, remove-QAT, add-hot, remove-hot; their
			// visibility is left to the two Update methods rather than set here.
			_floatie = new PopupFloatie(this);
            _floatie.HelpVisibleChanged += new EventHandler(FloatieHelpVisibleChanged);

            // create buttons
            _addToQatButton = new ToolStripButton();
            _addToQatButton.Image = ImageUtil.AddToQat;
            _addToQatButton.Click += new EventHandler(OnAddToQatButtonClick);
            _addToQatButton.ToolTipText = MiscStrings.AddToQuickAccessToolbar;
            _floatie.Items.Add(_addToQatButton);

			_removeFromQatButton = new ToolStripButton();
            _removeFromQatButton.Image = ImageUtil.RemoveFromQat;
            _removeFromQatButton.Click += new EventHandler(OnRemoveFromQatButtonClick);
            _removeFromQatButton.ToolTipText = MiscStrings.RemoveFromQat;
            _floatie.Items.Add(_removeFromQatButton);

            _addToHotItemsButton = new ToolStripButton();
            _addToHotItemsButton.Image = ImageUtil.AddToHotItems;
            _addToHotItemsButton.Click += new EventHandler(OnAddToHotItemsButtonClick);
            _addToHotItemsButton.ToolTipText = MiscStrings.AddToHotItemList;
            _floatie.Items.Add(_addToHotItemsButton);

			_removeFromHotItemsButton = new ToolStripButton();
            _removeFromHotItemsButton.Image = ImageUtil.RemoveFromHotItems;
			_removeFromHotItemsButton.Click += new EventHandler(OnRemoveFromHotItemsButtonClick);
            _removeFromHotItemsButton.ToolTipText = MiscStrings.RemoveFromHot;
            _floatie.Items.Add(_removeFromHotItemsButton);
        }

		protected void OnAddToQatButtonClick(object sender, EventArgs e)
		{
			C1Ribbon ribbon = (C1Ribbon)_sh.XView;
			ribbon.Qat.Items.Add(_group);
            UpdateQatButtonsVisibility();
		}

		protected void OnRemoveFromQatButtonClick(object sender, EventArgs e)
		{
            C1Ribbon ribbon = (C1Ribbon)_sh.XView;
			RibbonQatItemCollection items = ribbon.Qat.Items;
			// A result of -1 means the group is not on the toolbar; nothing is removed and item
			// stays null.
			int index = items.IndexOf(_group);
			RibbonItem item = null;
			if (index >= 0)
			{
				item = items[index];
				// The entry is deselected, detached, taken out of the collection and only then
				// disposed, so neither the selection nor the collection still holds a disposed
				// item.
				_sh.DeselectQatItem(item);
				item.Detach();
				items.RemoveAt(index);
				item.Dispose();
			}
            // If the removed entry is this floatie's own item, it has just been disposed and the
            // buttons are not refreshed. When nothing was found, item is null and the refresh runs
            // unless _item is null too.
            if (item != _item)
            {
                UpdateQatButtonsVisibility();
            }
		}

		private void OnAddToHotItemsButtonClick(object sender, EventArgs e)
		{
            C1Ribbon ribbon = (C1Ribbon)_sh.XView;
            ribbon.Qat.MenuItems.Add(_group);
            UpdateHotItemsButtonsVisibility();
		}

		private void OnRemoveFromHotItemsButtonClick(object sender, EventArgs e)
		{
			C1Ribbon ribbon = (C1Ribbon)_sh.XView;
			RibbonQatItemCollection items = ribbon.Qat.MenuItems;
			int index = items.IndexOf(_group);
			// Unlike the toolbar removal there is no deselect step, and the buttons are refreshed
			// whether or not the group was found.
			if (index >= 0)
			{
				RibbonItem item = items[index];
				item.Detach();
				items.RemoveAt(index);
				item.Dispose();
			}
			UpdateHotItemsButtonsVisibility();
		}

    }
}
