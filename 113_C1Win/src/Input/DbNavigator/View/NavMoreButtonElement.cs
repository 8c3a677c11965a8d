/*
 * Overflow button that shows a list of navigator elements in a drop-down form. UpdateItems fills a
 * row or column panel with the given elements and subscribes to their clicks, so any click closes
 * the popup. ApplyStyle only stores the styles. IsDroppedDown applies them to the panel and its
 * elements each time it opens the popup, which is created on first use and then reused. FinalizeUI
 * destroys the popup and unsubscribes the clicks, so UpdateItems must have run before it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using C1.Framework;
using C1.Win.Input.DbNavigator.Events;
using C1.Win.Input.DbNavigator.Items;
using C1.Win.Input.DbNavigator.Styles;

namespace C1.Win.Input.DbNavigator.View
{
    internal class NavMoreButtonElement : NavButtonElement, IDropDownButton, IMnemonicElement
    {
        private DbNavigatorStyles _styles;
        private BasePanel _panel;
        private INavPanel _navPanel;
        private DropDownForm _popupForm;
        private IDictionary<NavItem, NavElement> _items;

        public NavMoreButtonElement(Orientation orientation, NavMoreButton item) : base(orientation, item)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            // A horizontal navigator gets a row panel and any other orientation gets a column
            // panel. _navPanel is the same object seen through its interface.
            _panel = PanelOrientation != Orientation.Horizontal ? new NavColumnPanel() : (BasePanel)(new NavRowPanel());
            _navPanel = (INavPanel)_panel;

            // Places the button image at the bottom of a horizontal bar and at the right of a
            // vertical one.
            Item.ImageAlign = PanelOrientation == Orientation.Horizontal ? ContentAlignment.BottomCenter : ContentAlignment.MiddleRight;
        }

        public void UpdateItems(IDictionary<NavItem, NavElement> items)
        {
            // The dictionary is kept by reference, so the Clear in FinalizeUI empties the caller's
            // dictionary too.
            _items = items;

            _panel.Children.Clear();

            bool first = true;

            // filter out separator item (at the beginning only)

            _items.ForEach((x, e) =>
            {
                // Only leading separators are dropped. first stays true until a non-separator is
                // added, so Separator, Separator, Button, Separator shows Button, Separator.
                if (!first || !(x is NavSeparator))
                {
                    first = false;
                    AddElement(x, e);
                }
            });
        }

        private void AddElement(NavItem item, NavElement element)
        {
            _panel.Children.Add(element);
            item.Click += Item_Click;
        }

        private void ApplyPanelStyle()
        {
            if (_styles == null)
                return;

            // adjust 'Common' style

            NavCommonStyle common = _styles.Common;

            common.ApplyToStyle(_panel.Style);

            // Fallbacks when the common style leaves a value unset: a one-pixel border scaled to
            // DPI, the common fore color for a missing or fully transparent border color, and the
            // host control's back color for the background. The back-color fallback requires
            // HostControl to be a Control.
            if (_panel.Style.Border.IsEmpty)
                _panel.Style.Border = (Thickness)ScaleToDeviceDPI(1);

            if (_panel.Style.BorderColor.IsEmpty || _panel.Style.BorderColor.A == 0)
                _panel.Style.BorderColor = common.ForeColor;

            if (_panel.Style.BackColor.IsEmpty || _panel.Style.BackColor.A == 0)
                _panel.Style.BackColor = ((Control)HostControl).BackColor;

            // apply panel style
            _navPanel.ApplyStyle(_styles);

            // apply element style(s)
            _items.ForEach((item, view) =>
            {
                view.ApplyStyle(_styles);
            });
        }

        private void Item_Click(object sender, NavItemEventArgs e)
        {
            _popupForm?.Close();
        }

        protected override void LayoutChildren(Graphics g)
        {
            base.LayoutChildren(g);
        }

        public override void ApplyStyle(DbNavigatorStyles styles)
        {
            _styles = styles;

            base.ApplyStyle(styles);
        }

        #region IMnemonicElement

        bool IMnemonicElement.HandleMnemonic()
        {
            IsDroppedDown = !IsDroppedDown;
            return true;
        }

        #endregion IMnemonicElement

        protected override void FinalizeUI()
        {
            base.FinalizeUI();
            // Disposes the styles of this element and every descendant, and empties their child
            // lists, before the popup and panel are torn down.
            this.DisposeStyles();

            DestroyPopupForm();

            _panel.Children.Clear();
            _items.ForEach((NavItem item, NavElement e) => item.Click -= Item_Click);
            _items.Clear();
        }

        public bool IsDroppedDown
        {
            get => _popupForm != null && _popupForm.Visible;
            set
            {
                if (IsDroppedDown != value)
                {
                    // check host control must be visible otherwise code generates an exception (don't drop down a hidden control)

                    if (value)
                    {
                        // Opening goes ahead only when the host is a visible XViewLight, the form
                        // is not disposed and there are items. Emptiness counts every item passed
                        // to UpdateItems, including leading separators.
                        if (!(HostControl is XViewLight owner) || !owner.Visible)
                            return;

                        var popupForm = _popupForm ?? (_popupForm = new DropDownForm(this, _panel));

                        if (popupForm == null || popupForm.IsDisposed)
                            return;

                        if (IsDropDownEmpty)
                            return;

                        ApplyPanelStyle();

                        // A vertical navigator opens the popup beside the button, so a 30x20
                        // button gives an offset of (30, -20). A horizontal one uses no offset.
                        popupForm.PopupDeltaLocation = PanelOrientation == Orientation.Horizontal ? Point.Empty : new Point(Bounds.Width, -Bounds.Height);

                        popupForm.OpenPopup();
                    }
                    else
                        _popupForm?.Close();
                }
            }
        }

        private bool IsDropDownEmpty
        { 
            get { return _items.Count == 0; }
        }

        private void DestroyPopupForm()
        {
            DropDownForm form = _popupForm;
            
            if (form != null)
            {
                // The field is cleared before Close, so IsDroppedDown and Item_Click see no popup
                // while the form is closing.
                _popupForm = null;
                form.Close();
                form.Dispose();
            }
        }
    }
}
