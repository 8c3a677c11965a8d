/*
 * View of one combo item: hot state, a dirty flag cleared by SetContentClean, visibility, height
 * and text, click and hot-change events, access to its element and item, and a content refresh.
 */
using System;
using C1.Framework;

namespace C1.Win.Input.Views
{
    internal interface IComboBoxItemView : IDisposable
    {
           bool IsHot { get; set; }

            bool IsDirty { get; }

        bool Visible { get; set; }
        int Height { get; }
        string Text { get; }

        event EventHandler Click;
        event EventHandler HotChanged;

        void SetContentClean();

        Element GetElement();
        ComboBoxItem GetItem();

        void UpdateContent();
    }
}
