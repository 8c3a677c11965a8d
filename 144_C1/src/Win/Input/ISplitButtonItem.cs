/*
 * Two contracts for split button items. ISplitButtonItem links an item to its owning button and
 * parent item and holds child items, so items form a tree. ISplitButtonItemComponent adds the
 * shown and clicked parts of an item: text, check state, icon, dialog result, enabled and visible
 * state.
 */
namespace C1.Win.Input
{
    using System;
    using System.Collections.ObjectModel;
    using System.Windows.Forms;
    using C1.Framework;

    internal interface ISplitButtonItem : IDropDownOwner, IDropDownOwnerExtended
    {
        ISplitButton Button { get; set; }
        ISplitButtonItem Parent { get; set; }
        /// <summary>
        /// Children are concrete SplitButtonItem objects in an ObservableCollection, so adding or
        /// removing them raises change notifications.
        /// </summary>
        ObservableCollection<SplitButtonItem> Items { get; }
        bool DroppedDown { get; set; }
        bool DropDownIsEmpty { get; }

        void PerformClick();

        event EventHandler DropDownOpened;
        event EventHandler DropDownClosed;
    }

    internal interface ISplitButtonItemComponent : ISplitButtonItem, IDropDownOwner, IDropDownOwnerExtended
    {
        event EventHandler Click;

        bool CheckOnClick { get; set; }
        string Text { get; set; }
        bool Checked { get; set; }
        DialogResult DialogResult { get; set; }
        C1Icon Icon { get; set; }
        int ImageIndex { get; set; }
        string ImageKey { get; set; }
        /// <summary>
        /// ImageList is get-only here, while ISplitButton.ItemsImageList can be set.
        /// </summary>
        ImageList ImageList { get; }
        bool Enabled { get; set; }
        bool Visible { get; set; }
        object Tag { get; set; }
    }
}
