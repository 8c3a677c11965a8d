using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using C1.WinUI.Core;
using Microsoft.UI.Xaml.Automation.Peers;
using Windows.System;
using Windows.Foundation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Documents;

namespace C1.WinUI.Input
{
    partial class C1AutoCompleteTextBox
    {
    }
}
