/*
 * Drives the ribbon's right-click menu by refilling one shared drop-down pane, either with
 * built-in Quick Access Toolbar and minimize commands or with the ribbon's user-defined context
 * menu items. Both show methods first clean up any menu this holder has open. They refuse to open
 * while a context menu is flagged globally, record the click position, host and right-to-left
 * flag, and then drop the menu down. Closing the popup runs the same cleanup, which clears the
 * pane, resets the global flag and raises the collapse event for user menus. The button handlers
 * act on the item recorded when the menu was shown.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using C1.Framework;
using C1.Win.C1Ribbon.Localization;

namespace C1.Win.C1Ribbon
{
	internal class XRibbonContextMenuHolder : XRibbonMenu
	{
		internal XRibbonContextMenuHolder(IRibbonItem ribbonItem)
			: base(ribbonItem)
		{
			_addRemoveToQatButton = new XRibbonButton(ribbonItem);
			_addRemoveToQatButton.ElementClicked += addRemoveToQatButton_ElementClicked;

			_showQatAboveBelowButton = new XRibbonButton(ribbonItem);
			_showQatAboveBelowButton.ElementClicked += showQatAboveBelowButton_ElementClicked;

			_separator = new XRibbonSeparator(ribbonItem);

			_minimizeRibbonButton = new XRibbonToggleButton(ribbonItem);
			_minimizeRibbonButton.ElementClicked += minimizeRibbonButton_ElementClicked;
			_minimizeRibbonButton.Text = Strings.RibbonCustomization.MinimizeRibbon;
		}

		internal override bool CanBeAddedToQat
		{
			get
			{
				return false;
			}
		}

		internal override bool IsDraggable
		{
			get
			{
				return false;
			}
		}

		internal override bool SupportsImageProperty()
		{
			return false;
		}

		internal override bool SupportsLargeImage()
		{
			return false;
		}

		internal Point PositionOfClick
		{
			get
			{
				return _positionOfClick;
			}
		}

		internal Control CenteredRelativeTo
		{
			get
			{
				return _centeredRelativeTo;
			}
		}

		internal bool RtlPosition
		{
			get
			{
				return _rtlPosition;
			}
		}

        internal Control GetHostControl()
        {
            // Without an explicit host, the host control of the clicked item's element is used.
            if (_host == null && _ribbonItem != null)
                return (_ribbonItem as IRibbonItem).ThisElement.HostControl;
            return _host;
        }

		internal void ShowRibbonContextMenu(IRibbonItem ribbonItem, bool isOnQat, bool small, Point clickPosition, Control host)
		{
            // A forced cleanup also closes every open popup before the shared pane and buttons are
            // reused.
            DoCleanUp(true);

            // A context menu is still flagged as open, so this request is dropped.
            if (BasePopupForm.InContextMenu)
            {
                return;
            }

            _ribbonItem = ribbonItem;
            _host = host;
            _qatItem = null;

            // The holder's own ribbon item is the ribbon itself; the cast throws if it is anything
            // else.
            C1Ribbon c1Ribbon = (C1Ribbon)RibbonItem;
            bool showMinimizeOption = true;
            _pane.Items.Clear();
            // With the toolbar hidden, no toolbar command is offered and no separator is placed
            // before the minimize button.
            if (!c1Ribbon.Qat.Visible)
            {
                showMinimizeOption = false;
            }
            else if (small)
            {
                // The small variant offers only the position toggle, and its text names the
                // position the toolbar will move to.
                _showQatAboveBelowButton.Text = (c1Ribbon.Qat.BelowRibbon) ? Strings.RibbonCustomization.ShowQatAboveRibbon : Strings.RibbonCustomization.ShowQatBelowRibbon;
                _pane.Items.Add(_showQatAboveBelowButton);
            }
            else
            {
                // index stays -1 when the item is neither a RibbonItem nor a RibbonGroup, so
                // _qatItem stays null.
                int index = -1;
                RibbonQatItemCollection qatItems = c1Ribbon.Qat.Items;
                bool canBeAddedToQat = true;
                if (ribbonItem is RibbonItem)
                {
                    // A group's button on the toolbar is judged by the group it stands for.
                    if (ribbonItem is RibbonQatGroupButton)
                    {
                        RibbonGroup group = ((RibbonQatGroupButton)ribbonItem).InnerGroup;
                        canBeAddedToQat = group.CanBeAddedToQat;
                    }
                    else
                    {
                        canBeAddedToQat = ((RibbonItem)ribbonItem).CanBeAddedToQat;
                    }
                    index = qatItems.IndexOf((RibbonItem)ribbonItem);
                }
                else if (ribbonItem is RibbonGroup)
                {
                    RibbonGroup group = (RibbonGroup)ribbonItem;
                    canBeAddedToQat = group.CanBeAddedToQat;
                    index = qatItems.IndexOf(group);
                }

                if (index >= 0)
                {
                    _qatItem = qatItems[index];
                }
                _addRemoveToQatButton.Text = isOnQat ? Strings.RibbonCustomization.RemoveFromQat : Strings.RibbonCustomization.AddToQat;
                // Adding is allowed only when the item permits it and is not already on the
                // toolbar. A click that came from the toolbar stays enabled so the item can be
                // removed.
                _addRemoveToQatButton.Enabled = canBeAddedToQat && (_qatItem == null || isOnQat);
                _pane.Items.Add(_addRemoveToQatButton);
            }

            if (c1Ribbon.AllowMinimize)
            {
                // The separator is added only when a toolbar command precedes the minimize button.
                if (showMinimizeOption)
                {
                    _pane.Items.Add(_separator);
                }
                // The toggle appears pressed while the ribbon is minimized.
                _minimizeRibbonButton.Pressed = XRibbon.IsHidden;
                _pane.Items.Add(_minimizeRibbonButton);
            }
            else if (!showMinimizeOption)
            {
                // Neither toolbar commands nor minimizing are offered, so the pane is empty and no
                // menu opens.
                return;
            }

            // These values are exposed through PositionOfClick, CenteredRelativeTo and RtlPosition
            // while the menu is open.
            _positionOfClick = clickPosition;
            _centeredRelativeTo = null;
            _rtlPosition = c1Ribbon.Rtl;
            // Setting the global flag before dropping down makes any further show request refuse
            // while this menu is open.
            BasePopupForm.InContextMenu = true;
            _userContextMenu = false;
            _menuVisible = true;
            IsDroppedDown = true;
		}

		internal void ShowUserContextMenu(Control centeredRelativeTo, Point clickPosition, bool rtl)
		{
            DoCleanUp(true);

            if (BasePopupForm.InContextMenu)
            {
                return;
            }
            C1Ribbon c1Ribbon = (C1Ribbon)RibbonItem;
            _host = c1Ribbon;
            _positionOfClick = clickPosition;
            _centeredRelativeTo = centeredRelativeTo;
            _rtlPosition = rtl;            
            // The popup event is raised before the items are gathered, so handlers can change
            // ContextMenuItems or their visibility first.
            c1Ribbon.RaiseContextMenuPopup();
            _pane.Items.Clear();
            foreach (RibbonItem item in c1Ribbon.ContextMenuItems)
            {
                if (item.Visible)
                    _pane.Items.Add(item.XRibbonElement);
            }
            // With no visible item, nothing opens, but the collapse event is still raised to pair
            // with the popup event already raised.
            if (_pane.Items.Count == 0)
            {
                c1Ribbon.RaiseContextMenuCollapse();
                return;
            }
            // Marks the menu as user-defined so that cleanup raises the collapse event.
            _userContextMenu = true;
            BasePopupForm.InContextMenu = true;
            _menuVisible = true;
            IsDroppedDown = true;
		}

		internal override BasePopupForm CreatePopupForm()
		{
			return new ContextMenuPopupForm(this);
		}

		internal override void OnCloseUp()
		{
			base.OnCloseUp();
			DoCleanUp(false);
		}

		private void DoCleanUp(bool forced)
		{
			// Cleanup acts only while a menu is shown, so the forced call from the next show and
			// the call from OnCloseUp reset things once.
			if (_menuVisible)
			{
				_menuVisible = false;
				// Only the show methods force closing of all popups; OnCloseUp passes false.
				if (forced && BasePopupForm.TopForm != null)
				{
					BasePopupForm.TopForm.CloseAllPopups();
				}
				BasePopupForm.InContextMenu = false;
				_pane.Items.Clear();
				if (_userContextMenu)
				{
					_userContextMenu = false;
					((C1Ribbon)RibbonItem).RaiseContextMenuCollapse();
				}
			}
		}

		private void addRemoveToQatButton_ElementClicked(object sender, System.EventArgs e)
		{
			C1Ribbon c1Ribbon = (C1Ribbon)RibbonItem;
			// _qatItem is set only when the clicked item was found on the toolbar, so that entry
			// is removed and disposed; otherwise the clicked item or group is added.
			if (_qatItem != null)
			{
				c1Ribbon.Qat.Items.RemoveRef(_qatItem);
				_qatItem.Dispose();
			}
			else if (_ribbonItem is RibbonItem)
			{
				c1Ribbon.Qat.Items.Add((RibbonItem)_ribbonItem);
			}
			else if (_ribbonItem is RibbonGroup)
			{
				c1Ribbon.Qat.Items.Add((RibbonGroup)_ribbonItem);
			}
			c1Ribbon.XRibbon.UpdateSelectedTab();
		}

		private void showQatAboveBelowButton_ElementClicked(object sender, System.EventArgs e)
		{
			// The ribbon is looked up through RibbonControl, and the click is ignored when none is
			// found.
			C1Ribbon c1Ribbon = (C1Ribbon)RibbonItem.RibbonControl;
			if (c1Ribbon != null)
			{
				c1Ribbon.Qat.BelowRibbon = !c1Ribbon.Qat.BelowRibbon;
			}
		}

		private void minimizeRibbonButton_ElementClicked(object sender, System.EventArgs e)
		{
			C1Ribbon c1Ribbon = (C1Ribbon)RibbonItem.RibbonControl;
			if (c1Ribbon != null && c1Ribbon.AllowMinimize)
			{
                // Open popups are closed before the ribbon is minimized or restored.
                if (BasePopupForm.TopForm != null)
				{
					BasePopupForm.TopForm.CloseAllPopups();
				}
				c1Ribbon.XRibbon.ToggleRibbon();
			}
		}
		
		// internal fields
		private XRibbonButton						_addRemoveToQatButton;
		private XRibbonButton						_showQatAboveBelowButton;
		private XRibbonToggleButton					_minimizeRibbonButton; 
		private XRibbonSeparator					_separator;
		private Point								_positionOfClick;
		private Control								_centeredRelativeTo;
		private bool								_rtlPosition;
		/// <summary>
		/// True while the pane holds the ribbon's user-defined items.
		/// </summary>
		private bool								_userContextMenu;
		private bool								_menuVisible;
		/// <summary>
		/// The item the built-in menu was opened for, read by the add/remove handler.
		/// </summary>
		private IRibbonItem							_ribbonItem;
        /// <summary>
        /// The toolbar entry matching that item, or null when it is not on the toolbar.
        /// </summary>
        private C1.Win.C1Ribbon.RibbonItem          _qatItem;
        private Control                             _host;
	}	// class XRibbonContextMenuHolder
}
