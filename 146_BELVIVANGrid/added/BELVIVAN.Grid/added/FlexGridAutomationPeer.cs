// Written for the build: the WPF automation peer of the grid. The WinUI edition's peer (163's Automation folder, with
// its panel, row and cell peers) is built on WinUI's automation API (navigation, pattern and children overrides that
// WPF's peers declare otherwise); in WPF the grid gets the framework element's peer and reports focus changes.
using System.Windows.Automation.Peers;

namespace BELVIVAN.Grid.Automation
{
    /// <summary>
    /// Represents an UI Automation peer for the <see cref="FlexGrid"/>.
    /// </summary>
    public class FlexGridAutomationPeer : FrameworkElementAutomationPeer
    {
        public FlexGridAutomationPeer(FlexGrid owner)
            : base(owner)
        {
        }

        protected override string GetClassNameCore()
        {
            return nameof(FlexGrid);
        }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.DataGrid;
        }

        /// <summary>
        /// Tells automation clients that the focused cell changed.
        /// </summary>
        internal void RaiseFocusChanged()
        {
            RaiseAutomationEvent(AutomationEvents.AutomationFocusChanged);
        }
    }
}
