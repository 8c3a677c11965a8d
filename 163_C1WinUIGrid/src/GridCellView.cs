using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Media;
using C1.WinUI.Grid.Automation;

#nullable enable

namespace C1.WinUI.Grid
{
    /// <summary>
    /// Represents a cell or header cell in an <see cref="FlexGrid"/> control.
    /// </summary>
    public class GridCellView : GridControlCellView
    {

        private GridCellViewAutomationPeer? _peer;

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // Created once and reused, so automation clients always get the same peer for this
            // cell.
            return _peer ?? (_peer = new GridCellViewAutomationPeer(this));
        }

    }
}
