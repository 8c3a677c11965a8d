/*
 * Shows the ribbon's right-click menu, which is either the built-in quick access toolbar commands
 * or the application's own ContextMenuItems. Both show methods first force-close any open menu
 * through DoCleanUp(true), stop if a context menu is still active, and raise ContextMenuPopup so a
 * handler can cancel or switch to the custom menu. They then fill _pane and set IsDroppedDown. The
 * click position, centering control and right-to-left flag are saved for the popup to read back.
 * The _menuVisible flag is shared by the show methods, OnCloseUp and the forced cleanup, so each
 * shown menu is undone once. The button handlers act on the item and QAT entry captured when the
 * menu was built.
 */
using C1.Framework;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.Ribbon.Localization;

namespace C1.Win.Ribbon
{
    #region XRibbonContextMenuHolder : XRibbonMenu
    internal partial class XRibbonContextMenuHolder : XRibbonMenu
    {
        /// <summary>
        /// The four built-in elements are created once and reused. Each show clears _pane and adds
        /// back only the ones that apply.
        /// </summary>
        XRibbonButton _addRemoveToQatButton;
        XRibbonButton _showQatAboveBelowButton;
        XRibbonToggleButton _minimizeRibbonButton;
        XRibbonSeparator _separator;

        /// <summary>
        /// Placement data, exposed through the read-only properties below and set just before each
        /// menu drops down.
        /// </summary>
        Point _positionOfClick;
        Control _centeredRelativeTo;
        bool _rtlPosition;

        /// <summary>
        /// _userContextMenu is true while _pane holds the application's ContextMenuItems, and only
        /// then does DoCleanUp raise ContextMenuCollapse. _menuVisible tells DoCleanUp there is a
        /// shown menu to undo.
        /// </summary>
        bool _userContextMenu;
        bool _menuVisible;

        /// <summary>
        /// _ribbonItem is the element that was right-clicked. _qatItem is its existing entry on the
        /// QAT, or null. _host is an explicit host control; when it is null, GetHostControl takes
        /// the host from _ribbonItem.
        /// </summary>
        IRibbonItem _ribbonItem;
        RibbonItem _qatItem;
        Control _host;

        /// <summary>
        /// Click handlers are wired once here. The minimize text is fixed, while the two QAT button
        /// texts are set on each show because they depend on the current state.
        /// </summary>
        internal XRibbonContextMenuHolder(IRibbonItem ribbonItem)
            : base(ribbonItem)
        {
            _addRemoveToQatButton = new XRibbonButton(ribbonItem);
            _addRemoveToQatButton.ElementClicked += new EventHandler(addRemoveToQatButton_ElementClicked);

            _showQatAboveBelowButton = new XRibbonButton(ribbonItem);
            _showQatAboveBelowButton.ElementClicked += new EventHandler(showQatAboveBelowButton_ElementClicked);

            _separator = new XRibbonSeparator(ribbonItem);

            _minimizeRibbonButton = new XRibbonToggleButton(ribbonItem);
            _minimizeRibbonButton.ElementClicked += new EventHandler(minimizeRibbonButton_ElementClicked);

            _minimizeRibbonButton.Text = Strings.RibbonCustomization.MinimizeRibbon;
        }

        /// <summary>
        /// The holder itself cannot go on the QAT, cannot be dragged and shows no images.
        /// </summary>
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

        internal override bool SupportsMediumImage()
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

        /// <summary>
        /// Returns _host when it is set, otherwise the host control of the clicked item's element,
        /// or null when neither exists. ShowUserContextMenu with an item clears _host, so the
        /// item's HostControl is used.
        /// </summary>
        internal Control GetHostControl()
        {
            if (_host == null && _ribbonItem != null)
                return _ribbonItem.ThisElement.HostControl;

            return _host;
        }

        internal void ShowRibbonContextMenu(IRibbonItem ribbonItem, bool isOnQat, bool small, Point clickPosition, Control host)
        {
            // The forced cleanup closes leftover popups and resets InContextMenu. If the flag is
            // still set afterwards, another menu is active and nothing is shown.
            DoCleanUp(true);

            if (BasePopupForm.InContextMenu)
                return;

            _ribbonItem = ribbonItem;
            _host = host;
            _qatItem = null;

            C1Ribbon ribbon = (C1Ribbon)RibbonItem;
            bool shouldShowMiniToolbar = true;

            // The false flag marks a request for the built-in menu. The handler may set Cancel or
            // UseCustomMenu.
            ContextMenuPopupEventArgs e = new ContextMenuPopupEventArgs(ribbonItem as System.ComponentModel.Component, clickPosition, false);
            ribbon.RaiseContextMenuPopup(e);

            // On cancel, ContextMenuCollapse is raised right away, so listeners still see a
            // popup/collapse pair although nothing opened.
            if (e.Cancel)
            {
                ribbon.RaiseContextMenuCollapse();
                return;
            }

            // When the handler asks for the custom menu, it replaces the built-in commands
            // entirely. If no custom item is visible, it collapses without opening.
            if (e.UseCustomMenu)
            {
                _positionOfClick = clickPosition;
                _centeredRelativeTo = null;
                _rtlPosition = ribbon.Rtl;
                ShowUserContextMenu(ribbon);
            }
            else
            {
                _pane.Items.Clear();

                // With the QAT hidden, no QAT command is offered, and the menu then opens only if
                // minimizing is allowed.
                if (!ribbon.Qat.Visible)
                {
                    shouldShowMiniToolbar = false;
                }
                else if (!small)// add/remove to/from qat
                {
                    // For the full-size case, this works out whether the item may go on the QAT
                    // and whether it already has an entry there. A QAT group button defers to its
                    // inner group. An item that is neither a RibbonItem nor a RibbonGroup keeps
                    // addToQat true and index -1.
                    int index = -1;
                    RibbonQatItemCollection qatItems = ribbon.Qat.Items;

                    bool addToQat = true;
                    if (ribbonItem is RibbonItem)
                    {
                        if (ribbonItem is RibbonQatGroupButton)
                            addToQat = ((RibbonQatGroupButton)ribbonItem).InnerGroup.CanBeAddedToQat;
                        else
                            addToQat = ((RibbonItem)ribbonItem).CanBeAddedToQat;
                        index = qatItems.IndexOf((RibbonItem)ribbonItem);
                    }
                    else if (ribbonItem is RibbonGroup)
                    {
                        addToQat = ((RibbonGroup)ribbonItem).CanBeAddedToQat;
                        index = qatItems.IndexOf((RibbonGroup)ribbonItem);
                    }

                    if (index >= 0)
                        _qatItem = qatItems[index];

                    _addRemoveToQatButton.Text = !isOnQat ? Strings.RibbonCustomization.AddToQat : Strings.RibbonCustomization.RemoveFromQat;
                    // Example: an item already on the QAT is right-clicked in the ribbon body.
                    // isOnQat is false and _qatItem is set, so the button reads "Add" but is
                    // disabled. The same item clicked on the QAT shows an enabled "Remove".
                    _addRemoveToQatButton.Enabled = addToQat && (_qatItem == null || isOnQat);
                    _pane.Items.Add(_addRemoveToQatButton);
                }
                else// hide/show qatbar above/below the ribbon
                {
                    // The label offers the opposite of the current position, so clicking it flips
                    // BelowRibbon.
                    _showQatAboveBelowButton.Text = ribbon.Qat.BelowRibbon ? Strings.RibbonCustomization.ShowQatAboveRibbon : Strings.RibbonCustomization.ShowQatBelowRibbon;
                    _pane.Items.Add(_showQatAboveBelowButton);
                }

                // The separator goes in only after a QAT command. Pressed mirrors whether the
                // ribbon is hidden now. With the QAT hidden and minimizing disallowed, _pane stays
                // empty and the method returns without dropping down.
                if (ribbon.AllowMinimize)
                {
                    if (shouldShowMiniToolbar)
                        _pane.Items.Add(_separator);

                    _minimizeRibbonButton.Pressed = XRibbon.IsHidden;
                    _pane.Items.Add(_minimizeRibbonButton);
                }
                else if (!shouldShowMiniToolbar)
                {
                    return;
                }

                _positionOfClick = clickPosition;
                _centeredRelativeTo = null;
                _rtlPosition = ribbon.Rtl;

                // While InContextMenu is set, later show calls return early until DoCleanUp clears
                // it.
                BasePopupForm.InContextMenu = true;
                _userContextMenu = false;
                _menuVisible = true;
                IsDroppedDown = true;
            }
        }

        /// <summary>
        /// Shows the application's menu at a point, optionally centered on a control. The host
        /// defaults to the ribbon. When an item is given, the host comes from that item through
        /// GetHostControl. Unlike the built-in path, placement is stored before the event is
        /// raised, and the true flag marks a custom-menu request.
        /// </summary>
        internal void ShowUserContextMenu(Control centeredRelativeTo, IRibbonItem ribbonItem, Point clickPosition, bool rtl)
        {
            DoCleanUp(true);

            if (BasePopupForm.InContextMenu)
                return;

            C1Ribbon ribbon = (C1Ribbon)RibbonItem;
            _host = ribbon;
            if (ribbonItem != null)
            {
                _ribbonItem = ribbonItem;
                _host = null;
            }

            _positionOfClick = clickPosition;
            _centeredRelativeTo = centeredRelativeTo;
            _rtlPosition = rtl;

            ContextMenuPopupEventArgs e = new ContextMenuPopupEventArgs(ribbonItem as System.ComponentModel.Component, clickPosition, true);
            ribbon.RaiseContextMenuPopup(e);

            if (e.Cancel)
            {
                ribbon.RaiseContextMenuCollapse();
                return;
            }

            ShowUserContextMenu(ribbon);
        }

        /// <summary>
        /// Only visible ContextMenuItems are added, using their own XRibbonElement objects.
        /// DoCleanUp later clears _pane without disposing them.
        /// </summary>
        void ShowUserContextMenu(C1Ribbon ribbon)
        {
            _pane.Items.Clear();
            foreach (RibbonItem item in ribbon.ContextMenuItems)
            {
                if (item.Visible)
                    _pane.Items.Add(item.XRibbonElement);
            }
            // With no visible items, the menu does not open, but ContextMenuCollapse is still
            // raised to pair with the popup event.
            if (_pane.Items.Count == 0)
            {
                ribbon.RaiseContextMenuCollapse();
                return;
            }

            _userContextMenu = true;
            BasePopupForm.InContextMenu = true;
            _menuVisible = true;
            IsDroppedDown = true;
        }

        internal override BasePopupForm CreatePopupForm()
        {
            return new ContextMenuPopupForm(this);
        }

        /// <summary>
        /// After a normal close the popups are already closing, so the cleanup is unforced and
        /// skips CloseAllPopups.
        /// </summary>
        internal override void OnCloseUp()
        {
            base.OnCloseUp();
            DoCleanUp(false);
        }

        /// <summary>
        /// Does nothing unless a menu is marked visible, so a second call after close is a no-op.
        /// forced is true only when called from a show method, where leftover popups must be
        /// closed.
        /// </summary>
        private void DoCleanUp(bool forced)
        {
            if (_menuVisible)
            {
                _menuVisible = false;
                if (forced && BasePopupForm.TopForm != null)
                    BasePopupForm.TopForm.CloseAllPopups();
                BasePopupForm.InContextMenu = false;
                _pane.Items.Clear();

                if (_userContextMenu)
                {
                    _userContextMenu = false;
                    ((C1Ribbon)RibbonItem).RaiseContextMenuCollapse();
                }
            }
        }

        /// <summary>
        /// If the clicked item has a QAT entry, that entry is removed and disposed; otherwise the
        /// item or group is added. The selected tab is refreshed after the change.
        /// </summary>
        void addRemoveToQatButton_ElementClicked(object sender, EventArgs e)
        {
            C1Ribbon ribbon = (C1Ribbon)RibbonItem;

            if (_qatItem != null)
            {
                ribbon.Qat.Items.RemoveRef(_qatItem);
                _qatItem.Dispose();
            }
            else if (_ribbonItem is RibbonItem)
            {
                ribbon.Qat.Items.Add((RibbonItem)_ribbonItem);
            }
            else if (_ribbonItem is RibbonGroup)
            {
                ribbon.Qat.Items.Add((RibbonGroup)_ribbonItem);
            }

            ribbon.XRibbon.UpdateSelectedTab();
        }

        void showQatAboveBelowButton_ElementClicked(object sender, EventArgs e)
        {
            C1Ribbon ribbon = (C1Ribbon)RibbonItem.RibbonControl;
            if (ribbon != null)
                ribbon.Qat.BelowRibbon = !ribbon.Qat.BelowRibbon;
        }

        /// <summary>
        /// Popups are closed before the ribbon toggles, so none stay open over a layout that has
        /// changed.
        /// </summary>
        void minimizeRibbonButton_ElementClicked(object sender, EventArgs e)
        {
            C1Ribbon ribbon = (C1Ribbon)RibbonItem.RibbonControl;
            if (ribbon != null && ribbon.AllowMinimize)
            {
                if (BasePopupForm.TopForm != null)
                    BasePopupForm.TopForm.CloseAllPopups();
                ribbon.XRibbon.ToggleRibbon();
            }
        }
    }
    #endregion
}
