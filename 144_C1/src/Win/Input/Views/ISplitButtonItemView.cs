/*
 * View of one split-button item: text, icon, checked, enabled and visible flags, empty and
 * dropped-down dropdown state, click and hot events, and access to its item and element.
 */
using System;
using C1.Framework;

namespace C1.Win.Input.Views
{
    internal interface ISplitButtonItemView : IDisposable
    {
        string Text { get; set; }
        C1Icon Icon { get; set; }
        bool Checked { get; set; }
        bool Enabled { get; set; }
        bool Visible { get; set; }
        bool DropDownIsEmpty { get; set; }
        bool DroppedDown { get; set; }

        event EventHandler Click;
        event EventHandler HotChanged;

        bool IsHot { get; }

        ISplitButtonItem GetItem();
        Element GetElement();
    }
}
