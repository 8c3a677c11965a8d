using C1.WinUI.Core;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation.Peers;
using Windows.Devices.Input;
using Windows.Foundation;
using Windows.UI;

namespace C1.WinUI.Input
{
    partial class C1TextBox
    {
    }
}
