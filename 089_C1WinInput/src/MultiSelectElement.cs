/*
 * Hosts a tag editor element and a drop-down button element side by side in one row, and keeps the
 * editor's tags in step with a multi-select view model. The constructor subscribes to the view
 * model's collection, property and value events. Its handlers turn each event into a call on the
 * editor element. Tag edits travel the other way through the public tag methods, which pass them
 * back to the view model. Border styling is read from the theme provider's current theme. Layout
 * either fits the editor into the content width or, in auto-size mode, resizes the hosting
 * C1MultiSelect to fit the tag editor. Dispose detaches every handler the constructor attached.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using C1.Framework;
using C1.Win.TreeView;
using C1.Win.Input.Theme.MultiSelect;

namespace C1.Win.Input
{
    internal class MultiSelectElement : C1.Framework.RowPanel, IDisposable
    {
        #region Fields
        /// <summary>
        /// Remembers that HideBorder was called. UpdateStyles reloads borders from the theme, and
        /// this flag lets it zero them again; ShowBorder clears the flag.
        /// </summary>
        private bool _hideBorder;
        /// <summary>
        /// Shared with the drop-down button element. The constructor links the tag editor's own
        /// provider into it, so theme lookups reach the tag editor too.
        /// </summary>
        private MultiSelectThemeProvider _themeProvider;

        /// <summary>
        /// Source of the selected items and display settings. Its events drive almost every update
        /// of the editor element.
        /// </summary>
        private MultiSelectViewModel _multiSelectViewModel;
        private MultiSelectEditorElement _multiSelectEditorElement;
        private MultiSelectDropDownButtonElement _multiSelectDropDownButtonElement;
        #endregion

        #region Public

        #region Properties
        /// <summary>
        /// Gives internal callers direct access to the editor element, bypassing the wrappers
        /// below.
        /// </summary>
        internal MultiSelectEditorElement multiSelectEditorElement
        {
            get
            {
                return _multiSelectEditorElement;
            }
        }
        #endregion

        #region ctor

        /// <summary>
        /// The order of steps matters here. Both children and the Hot and Disabled styles must
        /// exist before the final UpdateStyles call, because it writes into all of them and into
        /// the button.
        /// </summary>
        public MultiSelectElement(MultiSelectViewModel multiSelectViewModel, MultiSelectThemeProvider themeProvider)
        {
            _themeProvider = themeProvider;
            _multiSelectViewModel = multiSelectViewModel;
            _multiSelectViewModel.CollectionChanged += _multiSelectViewModel_CollectionChanged;
            _multiSelectViewModel.PropertyChanged += _multiSelectViewModel_PropertyChanged;
            _multiSelectViewModel.ValueChanged += _multiSelectViewModel_ValueChanged;

            // The editor is added first and the button second. LayoutChildren depends on this
            // order, because it treats the last child as the right-most element when sizing the
            // host.
            ArrayList children = (ArrayList)this.Children;

            _multiSelectEditorElement = new MultiSelectEditorElement();
            // Links the tag editor's theme provider before any style is read, so the themes
            // resolved by UpdateStyles and by the button can include tag editor settings.
            _themeProvider.TagEditorThemeProvider = _multiSelectEditorElement.TagEditor.ThemeProvider;
            _multiSelectEditorElement.TagEditor.SizeChanged += TagEditor_SizeChanged;
            _multiSelectEditorElement.TagEditor.StylesChanged += TagEditor_StylesChanged;
            _multiSelectEditorElement.TagEditor.TextChanged += TagEditor_TextChanged;
            _multiSelectEditorElement.AutoCompleting += _multiSelectEditorElement_AutoCompleting;
            children.Add(_multiSelectEditorElement);

            _multiSelectDropDownButtonElement = new MultiSelectDropDownButtonElement(_themeProvider);
            children.Add(_multiSelectDropDownButtonElement);

            //Style.
            this.Style = new Framework.Style();
            // Hot and Disabled are created here because UpdateStyles, HideBorder and ShowBorder
            // assign into them and would otherwise dereference null.
            this.Style.Hot = new Framework.Style();
            this.Style.Disabled = new Framework.Style();

            // fix the row height
            this.Style.VerticalAlignment = Alignment.Stretch;
            // Stretch is set on every state so the row height stays the same when the element is
            // hovered or disabled.
            this.Style.Hot.VerticalAlignment = Alignment.Stretch;
            this.Style.Disabled.VerticalAlignment = Alignment.Stretch;

            // Runs last because it needs the theme link, the styles and the button element to be
            // in place.
            UpdateStyles();

        }

        #endregion

        #region Properties
        public C1TagEditor TagEditor
        {
            get
            {
                return _multiSelectEditorElement.TagEditor;
            }
        }

        /// <summary>
        /// The null guards let this be read after Dispose, when the getter returns false and the
        /// setter does nothing.
        /// </summary>
        public bool IsSingle
        {
            get
            {
                if (_multiSelectEditorElement != null && _multiSelectEditorElement.TagEditor != null) return _multiSelectEditorElement.TagEditor.IsSingle;

                return false;
            }
            set
            {
                if (_multiSelectEditorElement != null && _multiSelectEditorElement.TagEditor != null) _multiSelectEditorElement.TagEditor.IsSingle = value;
            }
        }

        /// <summary>
        /// When true, LayoutChildren stops fitting the editor to the content width. The editor
        /// instead takes the tag editor's own size, and the hosting control is resized to match.
        /// After Dispose this reads as false.
        /// </summary>
        public bool AutoSizeTagEditor
        {
            get
            {
                if (_multiSelectEditorElement != null && _multiSelectEditorElement.TagEditor != null) return _multiSelectEditorElement.TagEditor.AutoSize;

                return false;
            }
            set
            {
                if (_multiSelectEditorElement != null && _multiSelectEditorElement.TagEditor != null) _multiSelectEditorElement.TagEditor.AutoSize = value;
            }
        }

        /// <summary>
        /// Has no null guard, unlike IsSingle, so it must not be used after Dispose has cleared the
        /// editor element.
        /// </summary>
        public string Text
        {
            get
            {
                return _multiSelectEditorElement.Text;
            }
            set
            {
                _multiSelectEditorElement.Text = value;
            }
        }

        public bool IsEditing
        {
            get
            {
                return _multiSelectEditorElement.IsEditing;
            }
        }

        public MultiSelectDropDownButtonElement ButtonElement
        {
            get
            {
                return _multiSelectDropDownButtonElement;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Guarded so it can be called after Dispose without effect.
        /// </summary>
        public void FinishEditing()
        {
            if (_multiSelectEditorElement != null)
            {
                _multiSelectEditorElement.FinishEditing();
            }
        }

        /// <summary>
        /// Must not be called after Dispose, because the editor element is then null.
        /// </summary>
        public bool CanPlaceEditingTag()
        {
            return _multiSelectEditorElement.TagEditor.CanPlaceEditingTag();
        }

        /// <summary>
        /// Sends a tag typed in the editor back to the view model's selection, the reverse of the
        /// collection handlers below.
        /// </summary>
        public void AddTagToSelectedItemCollection(string tag)
        {
            _multiSelectViewModel.AddTagToSelection(tag);
        }
        #endregion

        #endregion

        #region Protected
        #endregion

        #region Private
        #region Properties
        /// <summary>
        /// Uses an as cast, so this is null when the current theme is not a MultiSelectStyles.
        /// UpdateStyles and ShowBorder need a non-null theme.
        /// </summary>
        private MultiSelectStyles Theme
        {
            get
            {
                return _themeProvider.CurrentTheme as MultiSelectStyles;
            }
        }
        #endregion

        #region Methods

        #region Private
        #endregion

        #region Friend
        /// <summary>
        /// Copies the tag editor's common border width and color into the normal, hot and disabled
        /// states. ShowBorder, by contrast, reads the separate Hot and Disabled border values.
        /// </summary>
        internal void UpdateStyles()
        {
            this.Style.Border = this.Theme.TagEditor.Common.Border;
            this.Style.BorderColor = this.Theme.TagEditor.Common.BorderColor;

            this.Style.Hot.Border = this.Theme.TagEditor.Common.Border;
            this.Style.Hot.BorderColor = this.Theme.TagEditor.Common.BorderColor;

            this.Style.Disabled.Border = this.Theme.TagEditor.Common.Border;
            this.Style.Disabled.BorderColor = this.Theme.TagEditor.Common.BorderColor;

            // Lets the button refresh its own styles from the shared theme provider.
            if (_multiSelectDropDownButtonElement != null)
            {
                _multiSelectDropDownButtonElement.UpdateStyles();
            }
            // Reapplies a hidden border after the theme values have been copied in, so a theme
            // change does not bring the border back.
            if (_hideBorder)
            {
                HideBorder();
            }
            // Marks the element dirty so the new styles are used on the next layout and paint.
            this.SetDirty(true);
        }

        /// <summary>
        /// Sets the border width to 0 in all three states and hides the button's border as well.
        /// The flag keeps the border hidden through later UpdateStyles calls.
        /// </summary>
        internal void HideBorder()
        {
            _hideBorder = true;

            this.Style.Border = 0;
            this.Style.Hot.Border = 0;
            this.Style.Disabled.Border = 0;

            _multiSelectDropDownButtonElement.HideBorder();
        }

        /// <summary>
        /// Clears the flag and restores per-state border widths from the theme's Common, Hot and
        /// Disabled settings. It also restores the button's border.
        /// </summary>
        internal void ShowBorder()
        {
            _hideBorder = false;
            this.Style.Border = this.Theme.TagEditor.Common.Border;
            this.Style.Hot.Border = this.Theme.TagEditor.Common.Hot.Border;
            this.Style.Disabled.Border = this.Theme.TagEditor.Common.Disabled.Border;

            _multiSelectDropDownButtonElement.ShowBorder();
        }
        #endregion

        #region Protected
        /// <summary>
        /// Sets the children's sizes before the base layout places them. For example, with a
        /// content width of 200 and a scroll bar width of 17, the button gets 17 and the editor
        /// gets 183. If the button is hidden, the editor gets all 200.
        /// </summary>
        protected override void LayoutChildren(Graphics g)
        {
            int padLeft = this.ContentBounds.X;
            int padBottom = this.ContentBounds.Y;

            if (_multiSelectDropDownButtonElement.Visible)
            {
                _multiSelectDropDownButtonElement.Width = SystemInformation.VerticalScrollBarWidth;
            }
            else
            {
                _multiSelectDropDownButtonElement.Width = 0;
            }

            // In fixed mode the editor takes whatever width is left after the button, and its
            // height is left to the row.
            if ((!AutoSizeTagEditor))
            {
                _multiSelectEditorElement.Width = this.ContentBounds.Width - _multiSelectDropDownButtonElement.Width;
            }
            else
            {
                // In auto-size mode the editor follows the tag editor's measured size. The
                // button's height is matched to it, so the button keeps the same height as the
                // editor.
                _multiSelectEditorElement.Width = _multiSelectEditorElement.TagEditor.Width;
                _multiSelectEditorElement.Height = _multiSelectEditorElement.TagEditor.Height;

                // fix the overlap between dropdown button and editor content due to removing an widget line with control border #301167
                _multiSelectDropDownButtonElement.Height = _multiSelectEditorElement.Height;
            }

            // Must run after the widths are set, because it positions the children from those
            // sizes.
            base.LayoutChildren(g);

            // The host can only be resized after the base layout has given the children their
            // final locations.
            if (AutoSizeTagEditor)
            {
                C1MultiSelect multiSelect = this.HostControl.Parent as C1MultiSelect;

                if (multiSelect != null)
                {
                    ElementList children = this.Children;
                    if (children.Count > 0)
                    {
                        // The last child is the button. Its right and bottom edges, plus the
                        // content origin offsets, give the host size. For example, a button at X
                        // 183 with width 17 and padLeft 1 makes the host 201 wide.
                        Element child = children[children.Count - 1];
                        if (!RightToLeft)
                        {
                            multiSelect.Width = child.Location.X + child.Width + padLeft;
                            multiSelect.Height = child.Location.Y + child.Height + padBottom;
                        }
                        else
                        {
                            // In right-to-left order the last child may not be right-most, so the
                            // width is built from the sum of all child widths instead. For
                            // example, 183 + 17 + padLeft 1 gives 201.
                            int width = 0;
                            foreach (Element item in children)
                            {
                                width += item.Width;
                            }

                            multiSelect.Width = width + padLeft;
                            multiSelect.Height = child.Location.Y + child.Height + padBottom;
                        }
                    }
                }
            }
        }
        #endregion

        #endregion

        #region Event handling

        #region Private
        /// <summary>
        /// Refreshes the borders whenever the tag editor reports a style change.
        /// </summary>
        private void TagEditor_StylesChanged(object sender, EventArgs e)
        {
            UpdateStyles();
        }

        /// <summary>
        /// Lets the view model handle auto-completion. It receives the same event args the editor
        /// element raised.
        /// </summary>
        private void _multiSelectEditorElement_AutoCompleting(object sender, AutoCompletingEventArgs e)
        {
            _multiSelectViewModel.HandleAutoCompleting(e);
        }

        /// <summary>
        /// Add and Remove pass each affected item to the editor one at a time. Reset rebuilds the
        /// editor from the view model's current SelectedItems rather than from the event args. Any
        /// other action is ignored.
        /// </summary>
        private void _multiSelectViewModel_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (C1CheckListItem item in e.NewItems)
                    {
                        AddItemToTagCollection(item);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (C1CheckListItem item in e.OldItems)
                    {
                        RemoveItemFromTagCollection(item);
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    ResetItemsInTagCollection(_multiSelectViewModel.SelectedItems);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Matches the view model's property names as string literals, so a renamed property stops
        /// updating silently. A change to either TagsDataSource or TagsMemberPath rebinds with the
        /// current values of both.
        /// </summary>
        private void _multiSelectViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "DisplayMode":
                    UpdateDisplayMode(_multiSelectViewModel.DisplayMode);
                    break;
                case "HeaderFormat":
                    UpdateHeaderFormat(_multiSelectViewModel.HeaderFormat);
                    break;
                case "MaxHeaderItems":
                    UpdateMaxHeaderItems(_multiSelectViewModel.MaxHeaderItems);
                    break;
                case "TagsDataSource":
                case "TagsMemberPath":
                    UpdateBinding(_multiSelectViewModel.TagsDataSource, _multiSelectViewModel.TagsMemberPath);
                    break;
                case "Placeholder":
                    UpdatePlaceholder(_multiSelectViewModel.Placeholder);
                    break;
                case "ReadOnly":
                    // ReadOnly is the one setting passed straight to the editor element, with no
                    // wrapper method.
                    _multiSelectEditorElement.UpdateReadOnly(_multiSelectViewModel.ReadOnly);
                    break;
                case "Separator":
                    UpdateSeparator(_multiSelectViewModel.Separator);
                    break;
                case "ShowDropDownButton":
                    UpdateShowDropDownButton(_multiSelectViewModel.ShowDropDownButton);
                    break;
                case "ShowRemoveButton":
                    UpdateShowRemoveButton(_multiSelectViewModel.ShowRemoveButton);
                    break;
                case "TagWrap":
                    UpdateTagWrap(_multiSelectViewModel.TagWrap);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Only selected items are updated here. The item's position in the selection is passed
        /// along, so the editor changes the tag at that index. Deselected items are ignored by this
        /// handler.
        /// </summary>
        private void _multiSelectViewModel_ValueChanged(object sender, C1CheckListEventArgs e)
        {
            if (e.Item.Selected)
            {
                int selectedItemIndex = _multiSelectViewModel.GetSelectedItemIndex(e.Item);
                ChangeItemInTagCollection(e.Item, selectedItemIndex);
            }
        }

        #endregion

        #region Friend
        #endregion

        #region Protected
        #endregion
        #region Public
        #endregion
        #region Controls
        #endregion

        #endregion

        #endregion

        /// <summary>
        /// Sets the display member first, so the path is already in place when the data source is
        /// assigned.
        /// </summary>
        void UpdateBinding(object dataSource, string displayMember)
        {
            _multiSelectEditorElement.TagEditor.BindingInfo.DisplayMemberPath = displayMember;
            _multiSelectEditorElement.TagEditor.BindingInfo.DataSource = dataSource;
        }

        void AddItemToTagCollection(C1CheckListItem item)
        {
            _multiSelectEditorElement.AddItemToTagCollection(item);
        }

        void RemoveItemFromTagCollection(C1CheckListItem item)
        {
            _multiSelectEditorElement.RemoveItemFromTagCollection(item);
        }

        void ResetItemsInTagCollection(C1CheckListItem[] items)
        {
            _multiSelectEditorElement.ResetItemsInTagCollection(items);
        }

        void ChangeItemInTagCollection(C1CheckListItem item, int index)
        {
            _multiSelectEditorElement.ChangeItemInTagCollection(item, index);
        }

        /// <summary>
        /// Relayouts only in auto-size mode. In fixed mode the editor width comes from the content
        /// bounds, so a change in the tag editor's size does not affect it.
        /// </summary>
        private void TagEditor_SizeChanged(object sender, EventArgs e)
        {
            if (AutoSizeTagEditor)
            {
                SetDirty(true);
                Layout();
            }
        }

        /// <summary>
        /// Re-raises text changes on the hosting C1MultiSelect, if the host is one, so the
        /// control's own TextChanged subscribers see edits.
        /// </summary>
        private void TagEditor_TextChanged(object sender, EventArgs e)
        {
            C1MultiSelect multiSelect = this.HostControl.Parent as C1MultiSelect;

            if (multiSelect != null)
            {
                multiSelect.RaiseTextChanged(e);
            }
        }

        void UpdateDisplayMode(DisplayMode displayMode)
        {
            _multiSelectEditorElement.UpdateDisplayMode(displayMode);
        }

        void UpdateHeaderFormat(string headerFormat)
        {
            _multiSelectEditorElement.UpdateHeaderFormat(headerFormat);
        }

        void UpdateMaxHeaderItems(int maxHeaderItems)
        {
            _multiSelectEditorElement.UpdateMaxHeaderItems(maxHeaderItems);
        }

        void UpdatePlaceholder(string placeholder)
        {
            _multiSelectEditorElement.UpdatePlaceholder(placeholder);
        }

        void UpdateSeparator(string separator)
        {
            _multiSelectEditorElement.UpdateSeparator(separator);
        }

        /// <summary>
        /// Only toggles visibility. The next LayoutChildren then gives the button a width of 17 or
        /// 0 and widens or narrows the editor to match.
        /// </summary>
        void UpdateShowDropDownButton(bool showDropDownButton)
        {
            _multiSelectDropDownButtonElement.Visible = showDropDownButton;
        }

        void UpdateShowRemoveButton(bool showRemoveButton)
        {
            _multiSelectEditorElement.UpdateShowRemoveButton(showRemoveButton);
        }

        void UpdateTagWrap(bool tagWrap)
        {
            _multiSelectEditorElement.UpdateTagWrap(tagWrap);
        }

        /// <summary>
        /// Commits any tag being edited before toggling the drop-down, so the selection is up to
        /// date when the list opens or closes.
        /// </summary>
        public void HandleDropDownButtonMouseDown()
        {
            if (_multiSelectEditorElement != null)
            {
                this._multiSelectEditorElement.FinishEditing();
            }

            C1MultiSelect host = this.HostControl.Parent as C1MultiSelect;

            if (host != null)
            {
                host.DroppedDown = !(host.DroppedDown);
            }
        }

        /// <summary>
        /// Clicking into the editor always closes the drop-down.
        /// </summary>
        public void HandleEditorMouseDown()
        {
            C1MultiSelect host = this.HostControl.Parent as C1MultiSelect;

            if (host != null)
            {
                host.DroppedDown = false;
            }
        }

        /// <summary>
        /// This and the following Handle methods re-raise editor input on the hosting
        /// C1MultiSelect. They do nothing when the host control's parent is not one.
        /// </summary>
        public void HandleEditorClick(EventArgs e)
        {
            C1MultiSelect host = this.HostControl.Parent as C1MultiSelect;

            if (host != null)
            {
                host.RaiseClick(e);
            }
        }

        public void HandleEditorMouseClick(MouseEventArgs e)
        {
            C1MultiSelect host = this.HostControl.Parent as C1MultiSelect;

            if (host != null)
            {
                host.RaiseMouseClick(e);
            }
        }

        public void HandleEditorDoubleClick(EventArgs e)
        {
            C1MultiSelect host = this.HostControl.Parent as C1MultiSelect;

            if (host != null)
            {
                host.RaiseDoubleClick(e);
            }
        }

        public void HandleEditorMouseDoubleClick(MouseEventArgs e)
        {
            C1MultiSelect host = this.HostControl.Parent as C1MultiSelect;

            if (host != null)
            {
                host.RaiseMouseDoubleClick(e);
            }
        }

        public void HandleEditorMouseEnter(EventArgs e)
        {
            C1MultiSelect host = this.HostControl.Parent as C1MultiSelect;

            if (host != null)
            {
                host.RaiseMouseEnter(e);
            }
        }

        public void HandleEditorMouseHover(EventArgs e)
        {
            C1MultiSelect host = this.HostControl.Parent as C1MultiSelect;

            if (host != null)
            {
                host.RaiseMouseHover(e);
            }
        }

        public void HandleEditorMouseLeave(EventArgs e)
        {
            C1MultiSelect host = this.HostControl.Parent as C1MultiSelect;

            if (host != null)
            {
                host.RaiseMouseLeave(e);
            }
        }

        public void HandleEditorKeyDown(KeyEventArgs e)
        {
            C1MultiSelect host = this.HostControl.Parent as C1MultiSelect;

            if (host != null)
            {
                host.RaiseKeyDown(e);
            }
        }

        /// <summary>
        /// Passes a tag removed in the editor back to the view model's selection.
        /// </summary>
        public void RemoveTagFromSelectedItemCollection(string tag)
        {
            _multiSelectViewModel.RemoveTagFromSelection(tag);
        }

        /// <summary>
        /// Passes a tag renamed in the editor back to the view model as an old and new pair.
        /// </summary>
        public void ReplaceTagInSelectedItemCollection(string oldTag, string newTag)
        {
            _multiSelectViewModel.ReplaceTagInSelection(oldTag, newTag);
        }

        /// <summary>
        /// Replaces the view model's selection with the editor's full tag list.
        /// </summary>
        public void ResetTagsInSelectedItemCollection(string[] tags)
        {
            _multiSelectViewModel.ResetTagsInSelection(tags);
        }

        /// <summary>
        /// Detaching every handler removes this element from the editor's and the view model's
        /// event lists. The editor is disposed and set to null. A second call skips the editor
        /// block, and removing handlers that are already gone is a no-op in C#.
        /// </summary>
        public void Dispose()
        {
            if (_multiSelectEditorElement != null)
            {
                _multiSelectEditorElement.AutoCompleting -= _multiSelectEditorElement_AutoCompleting;
                _multiSelectEditorElement.TagEditor.SizeChanged -= TagEditor_SizeChanged;
                _multiSelectEditorElement.TagEditor.StylesChanged -= TagEditor_StylesChanged;
                _multiSelectEditorElement.TagEditor.TextChanged -= TagEditor_TextChanged;
                _multiSelectEditorElement.Dispose();
                _multiSelectEditorElement = null;
            }
            if (_multiSelectViewModel != null)
            {
                _multiSelectViewModel.CollectionChanged -= _multiSelectViewModel_CollectionChanged;
                _multiSelectViewModel.PropertyChanged -= _multiSelectViewModel_PropertyChanged;
                _multiSelectViewModel.ValueChanged -= _multiSelectViewModel_ValueChanged;
            }
        }

        /// <summary>
        /// Only RightToLeft.Yes maps to true, so both No and Inherit give left-to-right. The tag
        /// editor then refreshes its own direction.
        /// </summary>
        public void SetRightToLeft(RightToLeft rightToLeft)
        {
            this.RightToLeft = (rightToLeft == System.Windows.Forms.RightToLeft.Yes) ? true : false;
            this._multiSelectEditorElement.TagEditor.UpdateRightToLeft();
        }
    }
}
