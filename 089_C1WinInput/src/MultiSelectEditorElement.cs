/*
 * Hosts a tag editor control inside a multi-select element and keeps the two in step. The hosted
 * control is created borderless and out of the tab order. Its mouse, click and key events are
 * forwarded to matching Handle methods on the parent MultiSelectElement. Changes to its tag
 * collection become add, remove, replace or reset calls on the parent's selected items. The parent
 * pushes item changes back in through the item methods, which use each item's DisplayText as the
 * tag text. The Update methods copy single settings onto the control, and every member here does
 * nothing once Dispose has cleared it.
 */
using C1.Win.TreeView;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.Input
{
    internal class MultiSelectEditorElement : C1.Framework.ControlHostElement, IDisposable
    {
        public MultiSelectEditorElement()
        {
            // The control comes back from CreateC1TagEditorControl with its event handlers already
            // attached. Only the collection handler is added here, because it hangs off the Tags
            // collection rather than the control.
            Control = CreateC1TagEditorControl();
            var tagEditor = TagEditor;
            if (tagEditor != null)
            {
                tagEditor.Tags.CollectionChanged += Tags_CollectionChanged;
            }
        }

        /// <summary>
        /// Re-raises the hosted editor's AutoCompleting with the same arguments object, so changes
        /// a listener makes to that object are seen by the editor.
        /// </summary>
        public event AutoCompletingEventHandler AutoCompleting;

        public bool IsEditing
        {
            get
            {
                // False when there is no hosted control, for example after Dispose.
                return TagEditor != null && TagEditor.IsEditing;
            }
        }

        public string Text
        {
            get
            {
                var tagEditor = TagEditor;
                if (tagEditor != null)
                {
                    return tagEditor.Text;
                }
                else
                {
                    // With no control, for example after Dispose, the text reads as empty and
                    // assigned values are dropped.
                    return string.Empty;
                }
            }
            set
            {
                var tagEditor = TagEditor;
                if (tagEditor != null)
                {
                    tagEditor.Text = value;
                }
            }
        }

        /// <summary>
        /// Null whenever Control is not a C1TagEditor, including after Dispose sets Control to
        /// null. Every member below checks for that case.
        /// </summary>
        internal C1TagEditor TagEditor
        {
            get { return Control as C1TagEditor; }
        }

        /// <summary>
        /// Null when the parent is not a MultiSelectElement, and then forwarded events and tag
        /// changes go nowhere.
        /// </summary>
        private MultiSelectElement Owner
        {
            get
            {
                return Parent as MultiSelectElement;
            }
        }

        public override void ApplyStyle()
        {
            // Only the enabled state is carried over to the hosted control; no style values are
            // applied to it.
            if (Control != null)
            {
                Control.Enabled = IsEnabled;
            }
        }

        public void AddItemToTagCollection(C1CheckListItem item)
        {
            C1TagEditor tagEditor = TagEditor;
            if (tagEditor != null)
            {
                // Adding raises Tags.CollectionChanged, which Tags_CollectionChanged turns into an
                // owner call to add the same text to the selection.
                tagEditor.Tags.Add(item.DisplayText);
            }
        }

        public void Dispose()
        {
            var tagEditor = TagEditor;
            if (tagEditor != null)
            {
                // Detaches the same handlers that CreateC1TagEditorControl and the constructor
                // attached, so the disposed control can no longer call into this element or its
                // owner.
                tagEditor.MouseDown -= TagEditor_MouseDown;
                tagEditor.Click -= TagEditor_Click;
                tagEditor.MouseClick -= TagEditor_MouseClick;
                tagEditor.DoubleClick -= TagEditor_DoubleClick;
                tagEditor.MouseDoubleClick -= TagEditor_MouseDoubleClick;
                tagEditor.MouseEnter -= TagEditor_MouseEnter;
                tagEditor.MouseHover -= TagEditor_MouseHover;
                tagEditor.MouseLeave -= TagEditor_MouseLeave;
                tagEditor.KeyDown -= TagEditor_KeyDown;

                tagEditor.AutoCompleting -= TagEditor_AutoCompleting;
                tagEditor.Tags.CollectionChanged -= Tags_CollectionChanged;

                tagEditor.Dispose();
                // Clearing Control makes TagEditor null, so every later call on this element
                // becomes a no-op.
                Control = null;
            }
        }

        public void FinishEditing()
        {
            var tagEditor = TagEditor;
            if (tagEditor != null)
            {
                tagEditor.FinishEditing();
            }
        }

        public void RemoveItemFromTagCollection(C1CheckListItem item)
        {
            var tagEditor = TagEditor;
            if (tagEditor != null)
            {
                // Text that is not among the tags is skipped rather than passed to Remove.
                if (tagEditor.Tags.Contains(item.DisplayText))
                {
                    tagEditor.Tags.Remove(item.DisplayText);
                }
            }
        }

        public void ResetItemsInTagCollection(C1CheckListItem[] items)
        {
            var tagEditor = TagEditor;
            if (tagEditor != null)
            {
                var displayTexts = new List<object>();
                foreach (C1CheckListItem item in items)
                {
                    displayTexts.Add(item.DisplayText);
                }
                // Reset replaces all tags at once and raises a single Reset change, which sends
                // the whole new tag list to the owner.
                tagEditor.Tags.Reset(displayTexts);
            }
        }

        public void UpdateDisplayMode(DisplayMode displayMode)
        {
            var tagEditor = TagEditor;
            if (tagEditor != null)
            {
                tagEditor.DisplayMode = displayMode;
            }
        }

        public void UpdateHeaderFormat(string headerFormat)
        {
            var tagEditor = TagEditor;
            if (tagEditor != null)
            {
                tagEditor.HeaderFormat = headerFormat;
            }
        }

        public void UpdateMaxHeaderItems(int maxHeaderItems)
        {
            var tagEditor = TagEditor;
            if (tagEditor != null)
            {
                tagEditor.MaxHeaderItems = maxHeaderItems;
            }
        }

        public void UpdatePlaceholder(string placeholder)
        {
            var tagEditor = TagEditor;
            if (tagEditor != null)
            {
                tagEditor.Placeholder = placeholder;
            }
        }

        public void UpdateSeparator(string separator)
        {
            var tagEditor = TagEditor;
            if (tagEditor != null)
            {
                tagEditor.Separator = separator;
            }
        }

        public void UpdateShowRemoveButton(bool showRemoveButton)
        {
            var tagEditor = TagEditor;
            if (tagEditor != null)
            {
                tagEditor.ShowRemoveButton = showRemoveButton;
            }
        }

        public void UpdateTagWrap(bool tagWrap)
        {
            var tagEditor = TagEditor;
            if (tagEditor != null)
            {
                tagEditor.TagWrap = tagWrap;
            }
        }

        public void UpdateReadOnly(bool readOnly)
        {
            var tagEditor = TagEditor;
            if (tagEditor != null)
            {
                tagEditor.ReadOnly = readOnly;
            }
        }
        /// <summary>
        /// Returned as a plain Control so it can be assigned to the host's Control property;
        /// TagEditor casts it back.
        /// </summary>
        private Control CreateC1TagEditorControl()
        {
            // The private subclass is used so that theme changes reach this editor only through
            // ThemeChangedInternal.
            var tagEditor = new C1TagEditorInternal()
            {
                TabStop = false,
                BorderStyle = System.Windows.Forms.BorderStyle.None
            };

            tagEditor.AutoCompleting += TagEditor_AutoCompleting;
            tagEditor.MouseDown += TagEditor_MouseDown;
            tagEditor.Click += TagEditor_Click;
            tagEditor.MouseClick += TagEditor_MouseClick;
            tagEditor.DoubleClick += TagEditor_DoubleClick;
            tagEditor.MouseDoubleClick += TagEditor_MouseDoubleClick;
            tagEditor.MouseEnter += TagEditor_MouseEnter;
            tagEditor.MouseHover += TagEditor_MouseHover;
            tagEditor.MouseLeave += TagEditor_MouseLeave;
            tagEditor.KeyDown += TagEditor_KeyDown;

            return tagEditor;
        }

        private void AddTagToSelectedItemCollection(string tag)
        {
            var owner = Owner;
            if ( owner != null )
            {
                owner.AddTagToSelectedItemCollection(tag);
            }
        }

        private void OnAutoCompleting(AutoCompletingEventArgs e)
        {
            // Handlers receive this element as the sender, not the hosted editor.
            AutoCompleting?.Invoke(this, e);
        }

        private void RemoveTagFromSelectedItemCollection(string tag)
        {
            var owner = Owner;
            if (owner != null)
            {
                owner.RemoveTagFromSelectedItemCollection(tag);
            }
        }

        private void ReplaceTagInSelectedItemCollection(string oldTag, string newTag)
        {
            var owner = Owner;
            if (owner != null)
            {
                owner.ReplaceTagInSelectedItemCollection(oldTag, newTag);
            }
        }

        private void ResetTagsInSelectedItemCollection(string[] tags)
        {
            var owner = Owner;
            if (owner != null)
            {
                owner.ResetTagsInSelectedItemCollection(tags);
            }
        }

        private void TagEditor_AutoCompleting(object sender, AutoCompletingEventArgs e)
        {
            OnAutoCompleting(e);
        }

        /// <summary>
        /// MouseDown is the only forwarded event whose arguments are not passed on to the owner.
        /// </summary>
        private void TagEditor_MouseDown(object sender, MouseEventArgs e)
        {
            var owner = Owner;
            if (owner != null)
            {
                owner.HandleEditorMouseDown();
            }
        }

        private void TagEditor_Click(object sender, EventArgs e)
        {
            var owner = Owner;
            if (owner != null)
            {
                owner.HandleEditorClick(e);
            }
        }

        private void TagEditor_MouseClick(object sender, MouseEventArgs e)
        {
            var owner = Owner;
            if (owner != null)
            {
                owner.HandleEditorMouseClick(e);
            }
        }

        private void TagEditor_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            var owner = Owner;
            if (owner != null)
            {
                owner.HandleEditorMouseDoubleClick(e);
            }
        }

        private void TagEditor_DoubleClick(object sender, EventArgs e)
        {
            var owner = Owner;
            if (owner != null)
            {
                owner.HandleEditorDoubleClick(e);
            }
        }

        private void TagEditor_MouseEnter(object sender, EventArgs e)
        {
            var owner = Owner;
            if (owner != null)
            {
                owner.HandleEditorMouseEnter(e);
            }
        }

        private void TagEditor_MouseHover(object sender, EventArgs e)
        {
            var owner = Owner;
            if (owner != null)
            {
                owner.HandleEditorMouseHover(e);
            }
        }

        private void TagEditor_MouseLeave(object sender, EventArgs e)
        {
            var owner = Owner;
            if (owner != null)
            {
                owner.HandleEditorMouseLeave(e);
            }
        }

        private void TagEditor_KeyDown(object sender, KeyEventArgs e)
        {
            var owner = Owner;
            if (owner != null)
            {
                owner.HandleEditorKeyDown(e);
            }
        }

        /// <summary>
        /// Only the first entry of NewItems or OldItems is read, so each change is taken to carry a
        /// single tag. Other actions, such as Move, match no case and leave the owner's selection
        /// unchanged.
        /// </summary>
        private void Tags_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // For example, typing the tag Red appends it, the event carries Red in
                    // NewItems, and the owner adds Red to its selected items.
                    AddTagToSelectedItemCollection(e.NewItems[0] as string);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    RemoveTagFromSelectedItemCollection(e.OldItems[0] as string);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    ReplaceTagInSelectedItemCollection(e.OldItems[0] as string, e.NewItems[0] as string);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    var tagEditor = TagEditor;
                    if (tagEditor != null)
                    {
                        // A reset carries no item list, so the current tags are read back from the
                        // editor and sent in full.
                        ResetTagsInSelectedItemCollection(tagEditor.Tags.ToArray());
                    }
                    break;
            }
        }

        /// <summary>
        /// A negative index means the item is not among the tags, and nothing changes. The tag is
        /// set from DisplayText, as elsewhere.
        /// </summary>
        internal void ChangeItemInTagCollection(C1CheckListItem item, int index)
        {
            var tagEditor = TagEditor;
            if ( tagEditor != null && index > -1)
            {
                tagEditor.Tags[index] = item.DisplayText;
            }
        }

        /// <summary>
        /// Blocks theme changes that arrive through ThemeChanged unless ThemeChangedInternal is
        /// running.
        /// </summary>
        private class C1TagEditorInternal : C1TagEditor
        {
            bool _allowThemeChanging;

            public void ThemeChangedInternal(object newTheme)
            {
                // The flag is raised only for the length of this call, so a direct ThemeChanged
                // call at any other time does nothing.
                _allowThemeChanging = true;
                ThemeChanged(newTheme);
                _allowThemeChanging = false;
            }

            public void ThemeChanged(object newTheme)
            {
                if (_allowThemeChanging)
                {
                    base.ThemeChanged(newTheme);
                }
            }
        }
    }
}
