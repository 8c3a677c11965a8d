/*
 * Edits a list in a dialog without touching it until the user accepts. When ItemsSource is set,
 * its items are copied into a working list, with strings and value types wrapped so the inner
 * property grid can edit them as objects. A parallel list of ListBoxItems at the same indexes
 * feeds the selector. Add, remove, move and wrapper edits change only these two lists and set a
 * dirty flag. Accept raises a cancellable ValueChanging, then clears ItemsSource and refills it
 * from the unwrapped working list, raises ValueChanged and closes the hosting window. Template
 * parts must exist before any of this UI logic runs, which IsUIInitialized guards.
 */
using BELVIVAN;
using BELVIVAN.Core;
using BELVIVAN.Docking;
using BELVIVAN.PropertyGrid;
using cp = BELVIVAN.PropertyGrid;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.TextFormatting;
using System.Windows.Automation;

namespace BELVIVAN.PropertyGrid
{
    /// <summary>
    /// Represents the control which is used to edit the content of a collection property
    /// in a property grid control, such as an array or a generic collection.
    /// </summary>
    [C1.CodeGeneration.C1TemplatePart(Name = "ItemsEditor", Type = typeof(BELVIVAN.PropertyGrid.C1PropertyGrid))]
    [C1.CodeGeneration.C1TemplatePart(Name = "ItemsSelector", Type = typeof(System.Windows.Controls.ListBox))]
    [C1.CodeGeneration.C1TemplatePart(Name = "UpButton", Type = typeof(System.Windows.Controls.Button))]
    [C1.CodeGeneration.C1TemplatePart(Name = "DownButton", Type = typeof(System.Windows.Controls.Button))]
    [C1.CodeGeneration.C1TemplatePart(Name = "AddButton", Type = typeof(System.Windows.Controls.Button))]
    [C1.CodeGeneration.C1TemplatePart(Name = "RemoveButton", Type = typeof(System.Windows.Controls.Button))]
    [C1.CodeGeneration.C1TemplatePart(Name = "AcceptButton", Type = typeof(System.Windows.Controls.Button))]
    [C1.CodeGeneration.C1TemplatePart(Name = "CancelButton", Type = typeof(System.Windows.Controls.Button))]
    [StyleTypedProperty(Property = "EditorStyle", StyleTargetType = typeof(C1PropertyGrid))]
    [StyleTypedProperty(Property = "SelectorStyle", StyleTargetType = typeof(ListBox))]
    [TemplatePart(Name = "ItemsEditor", Type = typeof(BELVIVAN.PropertyGrid.C1PropertyGrid))]
    [TemplatePart(Name = "ItemsSelector", Type = typeof(System.Windows.Controls.ListBox))]
    [TemplatePart(Name = "UpButton", Type = typeof(System.Windows.Controls.Button))]
    [TemplatePart(Name = "DownButton", Type = typeof(System.Windows.Controls.Button))]
    [TemplatePart(Name = "AddButton", Type = typeof(System.Windows.Controls.Button))]
    [TemplatePart(Name = "RemoveButton", Type = typeof(System.Windows.Controls.Button))]
    [TemplatePart(Name = "AcceptButton", Type = typeof(System.Windows.Controls.Button))]
    [TemplatePart(Name = "CancelButton", Type = typeof(System.Windows.Controls.Button))]
    [C1.CodeGeneration.C1Control]
    public class CollectionEditorControl: Control, System.ComponentModel.IComponent
    {
        #region Dependency properties

        /// <summary>
        /// Identifies the <see cref="ItemsEditor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemsEditorProperty =
            DependencyPropertyEx.Register<CollectionEditorControl, C1PropertyGrid>(nameof(ItemsEditor), null,
                null,
                (c, o, n) => { });

        [C1.CodeGeneration.C1DependencyProperty]
        private BELVIVAN.PropertyGrid.C1PropertyGrid _itemsEditor;

        /// <summary>
        /// Identifies the <see cref="ItemsSelector"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemsSelectorProperty =
            DependencyPropertyEx.Register<CollectionEditorControl, ListBox>(nameof(ItemsSelector), null,
                null,
                (c, o, n) => { });

        [C1.CodeGeneration.C1DependencyProperty]
        private System.Windows.Controls.ListBox _itemsSelector;

        /// <summary>
        /// Identifies the <see cref="ItemsSource"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyPropertyEx.Register<CollectionEditorControl, IList>(nameof(ItemsSource), null,
                null,
                (c, o, n) => { c.OnItemsSourceChanged(); });

        [C1.CodeGeneration.C1DependencyProperty]
        private System.Collections.IList _itemsSource;

        /// <summary>
        /// Identifies the <see cref="EditorStyle"/> dependency property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty EditorStyleProperty =
            DependencyPropertyEx.Register<CollectionEditorControl, System.Windows.Style>(nameof(EditorStyle), null,
                  null,
                  (c, o, n) => { c.OnEditorStyleChanged(); });

        [C1.CodeGeneration.C1DependencyProperty]
        private System.Windows.Style _editorStyle;

        /// <summary>
        /// Identifies the <see cref="SelectorStyle"/> dependency property.
        /// </summary>
        public static readonly System.Windows.DependencyProperty SelectorStyleProperty =
            DependencyPropertyEx.Register<CollectionEditorControl, System.Windows.Style>(nameof(SelectorStyle), null,
                  null,
                  (c, o, n) => { c.OnSelectorStyleChanged(); });

        [C1.CodeGeneration.C1DependencyProperty]
        private System.Windows.Style _selectorStyle;

        /// <summary>
        /// Identifies the <see cref="CanUserAddItems"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CanUserAddItemsProperty =
            DependencyPropertyEx.Register<CollectionEditorControl, bool>(nameof(CanUserAddItems), true,
                  null,
                  (c, o, n) => { c.DisableEditorParts(); });

        [C1.CodeGeneration.C1DependencyProperty]
        private bool _canUserAddItems = true;

        /// <summary>
        /// Identifies the <see cref="CanUserRemoveItems"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CanUserRemoveItemsProperty =
            DependencyPropertyEx.Register<CollectionEditorControl, bool>(nameof(CanUserRemoveItems), true,
                  null,
                  (c, o, n) => { c.DisableEditorParts(); });

        [C1.CodeGeneration.C1DependencyProperty]
        private bool _canUserRemoveItems = true;

        /// <summary>
        /// Identifies the <see cref="CanUserSortItems"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CanUserSortItemsProperty =
            DependencyPropertyEx.Register<CollectionEditorControl, bool>(nameof(CanUserSortItems), true,
                  null,
                  (c, o, n) => { c.DisableEditorParts(); });

        [C1.CodeGeneration.C1DependencyProperty]
        private bool _canUserSortItems = true;

        #endregion

        #region Constructors

        static CollectionEditorControl() { 
            // Makes the control pick up the default style keyed by its own type, which supplies
            // the template with the named parts read in OnApplyTemplate.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(CollectionEditorControl), new FrameworkPropertyMetadata(typeof(CollectionEditorControl)));
        }

        /// <summary>
        /// Initializes a new instance of the CollectionEditorControl class.
        /// </summary>
        public CollectionEditorControl() {
            Theme = ThemeEx.ForContext(this);
            C1.Util.Licensing.LicenseHelper.Validate(typeof(CollectionEditorControl), this);
            // The working lists must exist before ItemsSource is set, because its change callback
            // clears them.
            InitializeModel();
        }

        #endregion

        #region AvailableEditors

        // Handed to the inner grid once, in InitializeUI, so it must be set before the template is
        // applied.
        public List<ITypeEditorControl> AvailableEditors { get; set; }

        #endregion

        #region Attributes

        // Copied item by item into the inner grid when the template is applied; null counts as
        // empty, and later changes are not forwarded.
        public ObservableCollection<PropertyAttribute> PropertyAttributes { get; set; }

        public ObservableCollection<MethodAttribute> MethodAttributes { get; set; }

        #endregion

        #region Overrides

        /// <summary>
        /// Called when this template is applied to the control.
        /// </summary>
        public override void OnApplyTemplate() {
            base.OnApplyTemplate();
            // Set before the parts are fetched so the handlers that InitializeUI calls take their
            // template branches.
            IsUIInitialized = true;

            // Each `as` cast yields null if the part is missing, and InitializeUI dereferences
            // every part except the editor and selector styles without checks, so the template
            // must supply all eight.
            _elementItemsEditor = base.GetTemplateChild("ItemsEditor") as C1PropertyGrid;
            _elementItemsSelector = base.GetTemplateChild("ItemsSelector") as ListBox;
            _elementUpButton = base.GetTemplateChild("UpButton") as System.Windows.Controls.Button;
            _elementDownButton = base.GetTemplateChild("DownButton") as System.Windows.Controls.Button;
            _elementAddButton = base.GetTemplateChild("AddButton") as System.Windows.Controls.Button;
            _elementRemoveButton = base.GetTemplateChild("RemoveButton") as System.Windows.Controls.Button;
            _elementAcceptButton = base.GetTemplateChild("AcceptButton") as System.Windows.Controls.Button;
            _elementCancelButton = base.GetTemplateChild("CancelButton") as System.Windows.Controls.Button;

            this.InitializeUI();
        }

        #endregion

        #region Initialized

        // False until OnApplyTemplate and again after Dispose; the ItemsSource, style, selection
        // and enable logic skip the template parts while it is false.
        private bool IsUIInitialized {
            get; set;
        }

        // The working copy the user edits; strings and value types are held as PropertyWrapper
        // objects, while reference items are the same instances as in ItemsSource.
        private IList _cachedList;
        // Set by add, remove, move and wrapper edits; Accept writes back to ItemsSource only when
        // this is true.
        private bool _collectionChanged;
        // Holds one ListBoxItem per working item at the same index; every operation changes both
        // lists at the same position to keep the indexes aligned.
        private IList _showList;

        private C1PropertyGrid _elementItemsEditor;
        private ListBox _elementItemsSelector;
        private System.Windows.Controls.Button _elementUpButton;
        private System.Windows.Controls.Button _elementDownButton;
        private System.Windows.Controls.Button _elementAddButton;
        private System.Windows.Controls.Button _elementRemoveButton;
        private System.Windows.Controls.Button _elementAcceptButton;
        private System.Windows.Controls.Button _elementCancelButton;

        internal ThemeEx Theme { get; set; }

        private void InitializeModel() {
            this._cachedList = new ObservableCollection<object>();
            this._showList = new ObservableCollection<ListBoxItem>();
        }

        private void InitializeUI() {
            // Runs first so the selector gets its items before SelectedIndex is set below; the
            // style handlers then apply any styles set before the template existed.
            this.OnItemsSourceChanged();
            this.OnEditorStyleChanged();
            this.OnSelectorStyleChanged();

            // Subscribed before the first item is selected, so that selection immediately pushes
            // the item into the inner grid.
            this._elementItemsSelector.SelectionChanged += _elementItemsSelector_SelectionChanged;

            if(this.ItemsSource != null && this.ItemsSource.Count > 0) {
                this._elementItemsSelector.SelectedIndex = 0;
            }

            this._elementRemoveButton.Click += new RoutedEventHandler(this._elementRemoveButton_Click);
            this._elementUpButton.Click += new RoutedEventHandler(_elementUpButton_Click);
            this._elementDownButton.Click += new RoutedEventHandler(_elementDownButton_Click);
            this._elementAddButton.Click += new RoutedEventHandler(_elementAddButton_Click);
            this._elementAcceptButton.Click += new RoutedEventHandler(_elementAcceptButton_Click);
            // Cancel just closes; the working lists are dropped and ItemsSource is left as it was.
            this._elementCancelButton.Click += new RoutedEventHandler((s, e) => CloseWindow());

            this._elementItemsEditor.AvailableEditors = this.AvailableEditors;

            _elementItemsEditor.MethodAttributes.Clear();
            foreach(var item in MethodAttributes ?? Enumerable.Empty<MethodAttribute>()) {
                _elementItemsEditor.MethodAttributes.Add(item);
            }

            _elementItemsEditor.PropertyAttributes.Clear();
            foreach(var item in PropertyAttributes ?? Enumerable.Empty<PropertyAttribute>()) {
                _elementItemsEditor.PropertyAttributes.Add(item);
            }

            this._elementItemsEditor.ValueChanged += _elementItemsEditor_ValueChanged;

            // Runs last because it sets IsEnabled on the buttons wired above.
            this.DisableEditorParts();
        }

        #endregion

        #region ItemsEditor

        /// <summary>
        /// Gets or sets a reference to C1PropertyGrid. This is the element that displays the items editor of the collection.
        /// </summary>
        public BELVIVAN.PropertyGrid.C1PropertyGrid ItemsEditor {
            // The control's own logic works on the template part found under the name ItemsEditor,
            // not on the value of this property.
            get { return (C1PropertyGrid)GetValue(ItemsEditorProperty); }
            set { SetValue(ItemsEditorProperty, value); }
        }

        #endregion

        #region ItemsSelector

        /// <summary>
        /// Gets a reference to a ListBox. This is the element that displays string representations of the items.
        /// </summary>
        public System.Windows.Controls.ListBox ItemsSelector {
            get { return (ListBox)GetValue(ItemsSelectorProperty); }
            set { SetValue(ItemsSelectorProperty, value); }
        }

        #endregion

        #region ItemsSource

        /// <summary>
        /// Gets or sets the collection whose items are edited by this editor.
        /// </summary>
        public IList ItemsSource {
            get { return (IList)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        // Rebuilds both working lists from ItemsSource, dropping any unaccepted edits. For
        // example, for ItemsSource {3, "a", obj} the working list is [PropertyWrapper<int>,
        // PropertyWrapper<string>, obj] and the selector shows "Int32", "String" and obj's type
        // name. A null item is stored as null and gets an empty entry.
        private void OnItemsSourceChanged() {
            this._cachedList.Clear();
            this._showList.Clear();
            // Called before the rebuild; it only reads ItemsSource and the part references, not
            // the working lists.
            this.DisableEditorParts();

            if(ItemsSource != null) {
                foreach(var item in ItemsSource) {
                    if(item != null && (item.GetType().IsValueType || item.GetType() == typeof(string))) {
                        _cachedList.Add(PropertyWrapperFactory.GetWrapper(item));
                    } else {
                        _cachedList.Add(item);
                    }

                    var content = item as ContentControl;
                    // ContentControl items show their own Content, so their entry can follow later
                    // Content edits; other items show their runtime type name.
                    _showList.Add(new ListBoxItem() { Content = content == null ? item?.GetType().Name : content.Content });
                }
            }

            // Before the template exists there is no selector; InitializeUI calls this method
            // again to bind it.
            if(IsUIInitialized) {
                _elementItemsSelector.ItemsSource = this._showList;
            }
        }

        #endregion

        #region EditorStyle

        public System.Windows.Style EditorStyle {
            get { return (System.Windows.Style)GetValue(EditorStyleProperty); }
            set { SetValue(EditorStyleProperty, value); }
        }

        // Applied only once the part exists; InitializeUI repeats the call so a style set earlier
        // still takes effect.
        private void OnEditorStyleChanged() {
            if(this.IsUIInitialized && this._elementItemsEditor != null) {
                this._elementItemsEditor.Style = this.EditorStyle;
            }
        }

        #endregion

        #region SelectorStyle

        public System.Windows.Style SelectorStyle {
            get { return (System.Windows.Style)GetValue(SelectorStyleProperty); }
            set { SetValue(SelectorStyleProperty, value); }
        }

        private void OnSelectorStyleChanged() {
            if(this.IsUIInitialized && this._elementItemsSelector != null) {
                this._elementItemsSelector.Style = this.SelectorStyle;
            }
        }

        #endregion

        #region CanUserAddItems

        /// <summary>
        /// Determines whether the collection can be added new items.
        /// This allows the control to be used in view-only/configuration-only situations.
        /// </summary>
        public bool CanUserAddItems {
            get { return (bool)GetValue(CanUserAddItemsProperty); }
            set { SetValue(CanUserAddItemsProperty, value); }
        }

        #endregion
        #region CanUserRemoveItems

        /// <summary>
        /// Determines whether the collection can be removed items.
        /// This allows the control to be used in view-only/configuration-only situations.
        /// </summary>
        public bool CanUserRemoveItems {
            get { return (bool)GetValue(CanUserRemoveItemsProperty); }
            set { SetValue(CanUserRemoveItemsProperty, value); }
        }

        #endregion
        #region CanUserSortItems

        /// <summary>
        /// Determines whether the collection can be sorted.
        /// This allows the control to be used in view-only/configuration-only situations.
        /// </summary>
        public bool CanUserSortItems {
            get { return (bool)GetValue(CanUserSortItemsProperty); }
            set { SetValue(CanUserSortItemsProperty, value); }
        }

        #endregion

        #region ControlBar

        // Removes the selected item from both lists, then keeps a nearby selection. For example,
        // with 3 items, removing index 2 leaves Count 2, which is not greater than 2, so index 1
        // (the new last item) is selected. Removing index 0 keeps index 0 selected. When the list
        // becomes empty, nothing is selected.
        private void _elementRemoveButton_Click(object sender, RoutedEventArgs e) {
            if(this._elementItemsSelector.SelectedIndex != -1) {
                var index = this._elementItemsSelector.SelectedIndex;
                // The selector is bound to the display list, not this one, so SelectedIndex is
                // still the original index here.
                this._cachedList.RemoveAt(this._elementItemsSelector.SelectedIndex);
                this._showList.RemoveAt(this._elementItemsSelector.SelectedIndex);

                _collectionChanged = true;

                if(_cachedList != null && _cachedList.Count > 0) {
                    index = _cachedList.Count > index ? index : index - 1;
                    this._elementItemsSelector.SelectedIndex = index;
                }
            }
        }

        // With index 0, MoveItem receives -1 and does nothing; with no selection it receives -2
        // and also returns.
        private void _elementUpButton_Click(object sender, RoutedEventArgs e) {
            var index = this._elementItemsSelector.SelectedIndex;
            MoveItem(--index);
        }

        // On the last item the new index equals Count and is rejected. With no selection, 0 passes
        // the range check, but MoveItem returns because SelectedIndex is -1.
        private void _elementDownButton_Click(object sender, RoutedEventArgs e) {
            var index = this._elementItemsSelector.SelectedIndex;
            MoveItem(++index);
        }

        // Appends a freshly created item to the end of both lists, shown by its type name.
        // CreateDataItem returns null when the item type is unknown or cannot be wrapped, and then
        // nothing is added.
        private void _elementAddButton_Click(object sender, RoutedEventArgs e) {
            var obj = CreateDataItem();
            if(obj != null) {
                _cachedList.Add(obj);
                _showList.Add(
                    new ListBoxItem() { Content = obj.GetType().Name });

                // Giving a new ContentControl its type name as Content keeps its list entry and
                // its Content the same text.
                if(obj is ContentControl) {
                    (obj as ContentControl).Content = obj.GetType().Name;
                }

                // Selecting the new item loads it into the inner grid for editing.
                this._elementItemsSelector.SelectedIndex = _cachedList.Count - 1;

                _collectionChanged = true;
            }
        }

        // ItemsSource is rewritten only when the working list is dirty and no ValueChanging
        // handler sets Cancel. On commit, the same ItemsSource instance is cleared and refilled in
        // the working order, with each wrapper replaced by its Value. The window closes in every
        // case, including a cancelled commit.
        private void _elementAcceptButton_Click(object sender, RoutedEventArgs e) {
            if(_collectionChanged) {
                var commit = true;
                if(this.ValueChanging != null) {
                    var eventsArgs = new CommitChangesEventsArgs() { Cancel = false, OldList = this.ItemsSource, NewList = _cachedList };
                    this.ValueChanging(this, eventsArgs);
                    commit = !eventsArgs.Cancel;
                }

                if(commit) {
                    this.ItemsSource.Clear();
                    foreach(var item in _cachedList) {
                        var value = item as PropertyWrapper;
                        this.ItemsSource.Add(value != null ? value.Value : item);
                    }

                    if(this.ValueChanged != null) {
                        this.ValueChanged(this, new EventArgs());
                    }
                }
            }
            this.CloseWindow();
        }

        #endregion

        #region ItemsSelector

        // The inner grid edits the working entry itself. Wrapped values are copies, but reference
        // items are the original objects, so property edits on them reach the source object before
        // Accept.
        private void _elementItemsSelector_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if(this.IsUIInitialized) {
                if(_elementItemsSelector.SelectedIndex != -1) {
                    this._elementItemsEditor.SelectedObject = this._cachedList[_elementItemsSelector.SelectedIndex];
                } else {
                    this._elementItemsEditor.SelectedObject = null;
                }
            }
        }

        #endregion
        #region ItemsEditor

        // Only wrapper edits set the dirty flag, because a wrapped value reaches ItemsSource only
        // through Accept's write-back.
        private void _elementItemsEditor_ValueChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            if(this._elementItemsEditor.SelectedObject is PropertyWrapper) {
                this._collectionChanged = true;
            }

            if(e.PropertyName == "Content") { // PropertyName "Content" for ListBoxItem
                // Uses the selected index because the grid edits the selected working item; the
                // display entry at the same index is updated.
                var index = this._elementItemsSelector.SelectedIndex;
                var collection = this._cachedList[index] as ContentControl;
                if(collection != null) {
                    (this._showList[index] as ListBoxItem).Content = collection.Content;
                }
            }
        }

        #endregion

        #region Methods

        // Runs after the template is applied and ItemsSource is non-null; otherwise it does
        // nothing. A read-only collection disables all editing buttons and the inner grid.
        // Otherwise each button follows its CanUser flag.
        private void DisableEditorParts() {
            if( this.IsUIInitialized && this.ItemsSource != null) {
                var canModify = !this.ItemsSource.IsReadOnlyCollection();
                if(!canModify) {
                    this._elementRemoveButton.IsEnabled = canModify;
                    this._elementUpButton.IsEnabled = canModify;
                    this._elementDownButton.IsEnabled = canModify;
                    this._elementAddButton.IsEnabled = canModify;
                    this._elementItemsEditor.IsEnabled = canModify;
                } else {
                    // Add also requires a creatable item, so this probes CreateDataItem, which
                    // constructs an instance each time the flags or ItemsSource change.
                    this._elementAddButton.IsEnabled = this.CanUserAddItems && this.CreateDataItem() != null;
                    this._elementRemoveButton.IsEnabled = this.CanUserRemoveItems;
                    this._elementUpButton.IsEnabled = this.CanUserSortItems;
                    this._elementDownButton.IsEnabled = this.CanUserSortItems;
                }
            }
        }

        private void CloseWindow() {
            // Closes only when the direct parent is a C1Window; hosted anywhere else, Accept and
            // Cancel leave the control open.
            var window = this.Parent as C1Window;
            window?.Close();
        }

        // Moves the selected item to newIndex in both lists and keeps it selected. For example,
        // [A,B,C] with index 2 selected and newIndex 1 becomes [A,C,B] with index 1 selected. The
        // rebuilt entry's text comes from ToString(), so a wrapper shows its value's full type
        // name, such as System.Int32.
        private void MoveItem(int newIndex) {
            if(newIndex < 0 || newIndex >= _cachedList.Count) {
                return;
            }

            var index = this._elementItemsSelector.SelectedIndex;
            if(index < 0) {
                return;
            }
            var obj = this._cachedList[index];
            this._cachedList.RemoveAt(index);
            this._cachedList.Insert(newIndex, obj);

            this._showList.RemoveAt(index);
            this._showList.Insert(newIndex, new ListBoxItem() { Content = obj.ToString() });

            this._elementItemsSelector.SelectedIndex = newIndex;

            _collectionChanged = true;
        }

        private object CreateDataItem() {
            // GetItemType reads ItemsSource, so it must be non-null here; a null item type means
            // no item can be created.
            var itemType = this.ItemsSource.GetItemType();
            if(itemType == null) {
                return null;
            }

            // Strings and value types get a wrapper holding the type's default value; the wrapper
            // factory returns null for value types it does not list.
            if(itemType == typeof(string) || itemType.IsValueType) {
                return PropertyWrapperFactory.GetDefaultWrapper(itemType);
            }
            return itemType.New();
        }

        // Discards unaccepted edits by rebuilding from ItemsSource, then selects the first item if
        // there is one.
        public void ReloadItems() {
            OnItemsSourceChanged();
            if(IsUIInitialized && _cachedList.Count > 0) {
                _elementItemsSelector.SelectedIndex = 0;
            }
        }

        #endregion
        #region MemberAccess region(for network project)

        // Raised after Accept has written the working list back into ItemsSource.
        public event EventHandler? ValueChanged;

        // Raised before the write-back, with the current and working lists; setting Cancel on the
        // arguments keeps ItemsSource unchanged.
        public event EventHandler<CommitChangesEventsArgs>? ValueChanging;

        #endregion

        #region IComponent

        public bool IsDisposed { get; private set; }

        public event EventHandler? Disposed;

        public System.ComponentModel.ISite Site { get; set; }

        // Clearing IsUIInitialized makes later ItemsSource, style and selection callbacks skip the
        // template parts.
        public void Dispose() {
            if(IsUIInitialized) {
                IsUIInitialized = false;
            }
            this.Disposed?.Invoke(this, new EventArgs());
        }

        #endregion
    }
}
