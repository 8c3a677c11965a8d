/*
 * Base class for grid peers that have no XAML element behind them, giving a fixed answer for each
 * AutomationPeer core query. It reports no keys, automation id, help text, item status, item type
 * or label. The clickable point is (0, 0), the bounds are empty and there is no focus. Every such
 * peer is an enabled control and content element, and SetFocusCore does nothing. The row, cell and
 * panel peers override the members they can answer themselves, such as bounds, focus, children and
 * parent navigation.
 */
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Windows.Foundation;

namespace C1.WinUI.Grid.Automation
{
    public abstract class GridVirtualAutomationPeer : AutomationPeer
    {
        protected GridVirtualAutomationPeer()
        {
        }

        protected override string GetAcceleratorKeyCore()
        {
            return null;
        }

        protected override string GetAccessKeyCore()
        {
            return null;
        }

        protected override string GetAutomationIdCore()
        {
            return null;
        }

        /// <summary>
        /// A default Point is (0, 0).
        /// </summary>
        protected override Point GetClickablePointCore()
        {
            return new Point();
        }

        protected override string GetHelpTextCore()
        {
            return null;
        }

        protected override string GetItemStatusCore()
        {
            return null;
        }

        protected override string GetItemTypeCore()
        {
            return null;
        }

        protected override AutomationPeer GetLabeledByCore()
        {
            return null;
        }

        protected override bool HasKeyboardFocusCore()
        {
            return false;
        }

        protected override bool IsContentElementCore()
        {
            return true;
        }

        protected override bool IsControlElementCore()
        {
            return true;
        }

        protected override bool IsEnabledCore()
        {
            return true;
        }

        protected override bool IsKeyboardFocusableCore()
        {
            return false;
        }

        /// <summary>
        /// Subclasses return this same empty rectangle when they have nothing to measure, as the
        /// cell peer does without a realized view.
        /// </summary>
        protected override Rect GetBoundingRectangleCore()
        {
            return Rect.Empty;
        }

        protected override bool IsPasswordCore()
        {
            return false;
        }

        protected override bool IsRequiredForFormCore()
        {
            return false;
        }

        protected override void SetFocusCore()
        {
        }
    }
}
