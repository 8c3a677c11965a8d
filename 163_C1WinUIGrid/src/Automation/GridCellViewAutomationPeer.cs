/*
 * Wraps a cell view element in the standard framework-element automation peer without changing any
 * of its behavior.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Windows.Foundation;

namespace C1.WinUI.Grid.Automation
{
    public class GridCellViewAutomationPeer : FrameworkElementAutomationPeer
    {
        public GridCellViewAutomationPeer(FrameworkElement owner) : base(owner)
        {
        }
    }
}
