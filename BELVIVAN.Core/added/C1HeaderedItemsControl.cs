// WPF edition of the core's headered items control, the base of the WPF accordion (041's C1Accordion, compiled
// for WPF): 180's derives from its C1ItemsControl, which carries WinUI's item-container transitions that WPF has
// not; WPF's HeaderedItemsControl holds the header.
using System.Windows;
using System.Windows.Controls;

namespace BELVIVAN.Core
{
    /// <summary>
    /// An items control with a header.
    /// </summary>
    public class C1HeaderedItemsControl : HeaderedItemsControl
    {
    }
}
