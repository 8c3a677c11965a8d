/*
 * A split button is both an IButton and an ISplitButtonItem, so it has Items, a Parent and
 * drop-down state like any item. It adds DPI, styles, an image list for items, and an ItemClicked
 * event with a matching raise method.
 */
namespace C1.Win.Input
{
    using System;
    using System.Windows.Forms;
    using C1.Framework;
    using C1.Win.Input.Base;
    using C1.Win.Input.Styles;

    internal interface ISplitButton : IButton, ISplitButtonItem
    {
        int DeviceDpi { get; }
        SplitButtonStyles Styles { get; }
        ImageList ItemsImageList { get; set; }

        event EventHandler<ItemClickedEventArgs> ItemClicked;
        void RaiseItemClicked(ItemClickedEventArgs args);
    }
}
