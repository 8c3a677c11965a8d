/*
 * Builds a drop-down combo box editor whose list is a ComboBoxItemCollection, filled either by
 * hand or from a data source through SetItemsDataSource and SetBoundItems. Selection lives in
 * three linked pieces: _selectedItem, _selectedIndex and the editor Value. The SelectedItem and
 * SelectedIndex setters keep these in step, and OnValueChanged and OnDropDownOpened re-derive them
 * from the text through UpdateSelectionWithText. The drop-down form is created lazily and supplies
 * filtering, highlighting and visible rows, so keyboard and wheel navigation walk Items while
 * closed and the form's visible rows while open. An AutoSuggestService is fed text changes and
 * drop-down closing, and reads items, counts and texts back through the IAutoSuggestHolder
 * members.
 */
#region Using directives

using C1.Framework;
using C1.Win.Input.Base;
using C1.Win.Input.Base.Views;
using C1.Win.Input.DropDownForms;
using C1.Win.Input.Editors;
using C1.Win.Input.Localization;
using C1.Win.Input.Styles;
using C1.Win.Input.Theming;
using C1.Win.Input.Utils;
using C1.Win.Input.Views;
using C1.Win.Themes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using Strings = C1.Win.Input.Localization.Strings;

#endregion

namespace C1.Win.Input
{
    /// <summary>
    /// The C1ComboBox control constructs a list based on the items of its <see cref="C1.Win.Input.C1ComboBox.Items" /> property.
    /// The control allows users to filter items using input text fields.
    /// Input text is displayed in the text box portion of this control.
    /// </summary>
    [C1.Win.Input.Localization.C1Description("C1ComboBox", "Represents a Windows combobox control.")]
    [ToolboxItem(true)]
    [System.Drawing.ToolboxBitmap(typeof(C1ComboBox), "C1ComboBox.png")]
    [Designer("C1.Win.Input.Design.C1ComboBoxDesigner, C1.Win.Input.6.Design, Version=6.0.20223.584")]
    public class C1ComboBox : C1DropDownEditorBase, IComboBox, IAutoSuggestHolder, IComboBoxItemsFactoryHolder, IInputEditor, IComboBoxHolder
    {
        #region Public

        /// <summary>
        /// Gets or sets the height of an item in the <see cref="C1ComboBox" />.
        /// </summary>
        [C1Category("Appearance"), C1Description("C1ComboBox.ItemHeight", "The height of an item in the C1ComboBox control.")]
        [DefaultValue(-1)]
        public int ItemHeight { get; set; } = -1;

        /// <summary>
        /// Gets or sets the pattern to build HTML representation of C1ComboBox control items.
        /// The parameter {Text} is replaced by <see cref="ComboBoxItem.Text"/> of the control item.
        /// </summary>
        [C1Category("Behavior"), C1Description("C1ComboBox.HtmlPattern", "The pattern to build HTML representation of C1ComboBox control items.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue("<div>{Text}</div>")]
        public string HtmlPattern { get; set; } = "<div>{Text}</div>";
        #endregion

        #region ** Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ComboBox"/> class.
        /// </summary>
        public C1ComboBox()
            :base(new ComboBoxThemeProvider())
        {
            C1.Util.Licensing.ProviderInfo.Validate(typeof(C1ComboBox), this);
            // Items must exist and be hooked before the view is initialized, because the
            // collection-changed handler keeps the selection and the auto-complete list consistent
            // from the very first item added.
            this.Items = new ComboBoxItemCollection(this);
            this.Items.CollectionChanged += Items_CollectionChanged;
            this._view = new ComboBoxEditorViewBase(null);
            this.InitilizeView(this._view);
            // This is an explicit cast, so if the TextBox set up by the view is not an
            // IInputComboBoxEditor, an InvalidCastException is thrown here.
            this._comboBoxEditor = (IInputComboBoxEditor)this.TextBox;
            // ApplyStyle runs before _autoSuggestService is assigned; it only touches _form
            // through null-conditional calls, and _form is still null at this point.
            this.ApplyStyle();
            this._autoSuggestService = new AutoSuggestService(this);
        }
        #endregion


        #region ** dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">Whether the object is disposing or finalizing.</param>
        protected override void Dispose(bool disposing)
        {
            // A second Dispose call returns here, so the Items handler is not detached twice.
            if (base.IsDisposed)
            {
                return;
            }
            if (disposing)
            {
                // Only managed disposal detaches the Items handler; the finalizer path goes
                // straight to the base.
                this.Items.CollectionChanged -= Items_CollectionChanged;
            }
            base.Dispose(disposing);
        }
        #endregion

        #region ** event handlers

        private void AutoCompleteCustomSource_CollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            // Any edit to the custom auto-complete strings rebuilds the ComboBoxItem list that
            // auto-suggest uses when the source is CustomSource.
            this.UpdateAutoCompliteCustomItems();
        }

        private void DropDownForm_TooltipShowing(object sender, ItemTooltipShowingEventArgs e)
        {
            // Tooltip requests from the drop-down form are re-raised as this control's
            // TooltipShowing event, so handlers attach to the combo box, not the form.
            this.OnTooltipShowing(e);
        }

        private void Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Every change rebuilds the auto-complete strings; removals and resets may also clear
            // the selection first.
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    // The selection is cleared when the selected index equals the removal start,
                    // or lies between the start and start plus the removed count. Example:
                    // removing 2 items at index 3 clears a selection at index 3, 4 or 5. For a
                    // Reset, OldItems is null, so only the equality test applies.
                    if (this._selectedIndex == e.OldStartingIndex || (e.OldItems != null && this._selectedIndex >= e.OldStartingIndex && this._selectedIndex <= e.OldItems.Count + e.OldStartingIndex))
                    {
                        // Going through the SelectedIndex setter clears _selectedItem and raises
                        // SelectedIndexChanged, but it does not raise SelectedItemChanged or reset
                        // Value.
                        this.SelectedIndex = -1;
                    }
                    this.SetAutoCompleteSource();
                    break;
                default:
                    this.SetAutoCompleteSource();
                    break;
            }
        }

        private void BindingSource_ListChanged(object sender, ListChangedEventArgs e)
        {
            // The binding source is already stored in _bindingSource, so this call leaves the
            // event wiring alone and only rebuilds Items from the source's current contents.
            this.SetItemsDataSource(this._bindingSource);
        }

        private void BindingSource_PositionChanged(object sender, EventArgs e)
        {
        }

        private void ItemsImageList_Disposed(object sender, EventArgs e)
        {
            // Disposing the assigned image list sets the property to null, which also detaches
            // this handler.
            this.ItemsImageList = null;
        }
        #endregion

        #region ** Styles

        /// <summary>
        /// Gets or sets the styles of the <see cref="C1ComboBox"/> control.
        /// </summary>
        [C1Category("Appearance"), C1Description("C1ComboBox.Styles", "The C1ComboBox styles.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ComboBoxStyles Styles
        {
            get
            {
                // The as-cast yields null if the theme provider's current theme is not a
                // ComboBoxStyles.
                return this.ThemeProvider.CurrentTheme as ComboBoxStyles;
            }
            set
            {
                // Assigning a styles object does not replace the theme; its settings are copied
                // into the existing theme object, so references to the old Styles stay live.
                if (this.ThemeProvider.CurrentTheme != value)
                {
                    this.ThemeProvider.CurrentTheme.Copy((BaseStyle)value);
                }
            }
        }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Initialize(object value, IDictionary attrs)
        {
            // The border is removed before any optional attributes are applied. Each attribute is
            // applied only when its key is present; a value of the wrong type throws
            // InvalidCastException at the cast.
            this.Styles.Border = Thickness.Empty;
            if (attrs.Contains("BackColor"))
            {
                this.Styles.Default.BackColor =
                    (System.Drawing.Color)attrs["BackColor"];
            }
            if (attrs.Contains("ForeColor"))
            {
                this.Styles.Default.ForeColor =
                    (System.Drawing.Color)attrs["ForeColor"];
            }
            if (attrs.Contains("Font"))
            {
                this.Styles.Font =
                    (System.Drawing.Font)attrs["Font"];
            }
            if (attrs.Contains("TranslateValue"))
            {
                this.TranslateValue =
                    (bool)attrs["TranslateValue"];
            }
            // The base initialization runs last, so it sees the styles and TranslateValue already
            // set from the dictionary.
            base.Initialize(value, attrs);
        }

        BaseStyle IInputEditor.GetStyles() => this.Styles;
        #endregion

        #region AutoSuggestMode
        /// <summary>
        /// Gets or sets the mode to using to search item in suggestions list while typying.
        /// </summary>
        [DefaultValue(AutoSuggestMode.Default)]
        [C1Category("Behavior")]
        [C1Description("C1ComboBox.AutoSuggestMode", "The search method used in auto-suggest mode.")]
        public AutoSuggestMode AutoSuggestMode { get; set; }
        #endregion

        #region ** ItemsImageList
        /// <summary>
        /// Gets or sets the System.Windows.Forms.ImageList to use when displaying the items of the C1ComboBox.
        /// </summary>
        [C1Category("Appearance"), C1Description("C1ComboBox.ItemsImageList", "The ImageList to get the images to display in the combobox items.")]
        [DefaultValue(null)]
        public ImageList ItemsImageList
        {
            get
            {
                return _itemsImageList;
            }
            set
            {
                // Reassigning the same list does nothing, so the Disposed handler is never
                // attached twice to one list.
                if (_itemsImageList != value)
                {
                    if (_itemsImageList != null)
                    {
                        _itemsImageList.Disposed -= ItemsImageList_Disposed;
                    }
                    _itemsImageList = value;
                    if (_itemsImageList != null)
                    {
                        _itemsImageList.Disposed += ItemsImageList_Disposed;
                    }

                }
            }
        }
        #endregion

        #region ** Items
        /// <summary>
        /// Gets a collection of <see cref="ComboBoxItem"/> objects that represent the items in the C1ComboBox control.
        /// </summary>
        [C1Category("Data"), C1Description("C1ComboBox.Items", "The collection of the items contained in this C1ComboBox control.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ComboBoxItemCollection Items { get; }

        /// <summary>
        /// Determines whether should serialize <see cref="C1ComboBox.Items"/>.
        /// </summary>
        protected bool ShouldSerializeItems()
        {
            // The items are serialized by the designer only when at least one item exists;
            // otherwise they are treated as default.
            return this.Items.Count > 0;
        }

        /// <summary>
        /// Resets items collection.
        /// </summary>
        protected void ResetItems()
        {
            // Clearing raises a Reset notification, which goes through Items_CollectionChanged.
            this.Items.Clear();
        }

        #endregion

        #region ItemsDataSource
        /// <summary>
        /// Gets or sets the data source for items of this C1ComboBox control.
        /// </summary>
        /// <example>
        /// This sample shows how to use <see cref="C1ComboBox.ItemsDataSource"/> to fill combobox in basic scenario:
        /// <code lang="cs" title="Set combobox data source">
        /// object enumValues = Enum.GetValues(typeof(MyItemType));
        /// this.comboDataSource.ItemsDataSource = enumValues;
        /// </code>
        /// <code lang="vb" title="Set combobox data source">
        /// Dim enumValues As Object = [Enum].GetValues(GetType(MyItemType))
        /// Me.comboDataSource.ItemsDataSource = enumValues
        /// </code>
        /// </example>
        [C1Category("Data"), C1Description("C1ComboBox.ItemsDataSource", "The data source for items of this C1ComboBox control.")]
        [DefaultValue(null)]
        [AttributeProvider(typeof(IListSource))]
        public object ItemsDataSource
        {
            get
            {
                return this._itemsDataSource;
            }
            set
            {
                // The items are rebuilt only when a different object is assigned; mutations of the
                // same list are picked up only when it is a BindingSource, through its ListChanged
                // event.
                if (this._itemsDataSource != value)
                {
                    this._itemsDataSource = value;
                    this.SetItemsDataSource(this._itemsDataSource);
                }
            }
        }
        #endregion

        #region ItemsDisplayMember
        /// <summary>
        /// Gets or sets the property to display items for this C1ComboBox control.
        /// </summary>
        [C1Category("Data"), C1Description("C1ComboBox.ItemsDisplayMember", "The property to display items for this C1ComboBox control.")]
        [DefaultValue("")]
        public string ItemsDisplayMember
        {
            get
            {
                return this._itemsDisplayMember;
            }
            set
            {
                if (this._itemsDisplayMember != value)
                {
                    // Null and empty are both stored as empty, so SetBoundItems then takes display
                    // text from ItemsValueMember.
                    if (string.IsNullOrEmpty(value))
                    {
                        this._itemsDisplayMember = string.Empty;
                    }
                    else
                    {
                        this._itemsDisplayMember = value;
                    }
                    // Changing the display member immediately rebuilds every bound item, which
                    // clears and refills Items.
                    this.SetItemsDataSource(this.ItemsDataSource);
                }
            }
        }
        #endregion

        #region ItemsValueMember
        /// <summary>
        /// Gets or sets the property to use as the actual value for the items in the C1ComboBox control.
        /// </summary>
        [C1Category("Data"), C1Description("C1ComboBox.ItemsValueMember", "The path of the property to use as the actual value for the items in the C1ComboBox control.")]
        [DefaultValue("")]
        public string ItemsValueMember
        {
            get
            {
                return this._itemsValueMember;
            }
            set
            {
                if (this._itemsValueMember != value)
                {
                    if (string.IsNullOrEmpty(value))
                    {
                        this._itemsValueMember = string.Empty;
                    }
                    else
                    {
                        this._itemsValueMember = value;
                    }
                }
                // This rebuild sits outside the change check, so every assignment re-creates the
                // bound items, even one with the same value.
                this.SetItemsDataSource(this.ItemsDataSource);
            }
        }
        #endregion

        #region ** SelectedItem
        /// <summary>
        /// Gets or sets the currently selected item in the combobox.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ComboBoxItem SelectedItem
        {
            get
            {
                return this._selectedItem;
            }
            set
            {
                // The change branch runs only for a different item. It mirrors the item into the
                // open drop-down, copies its Value into the editor Value, refreshes the icon and
                // raises SelectedItemChanged.
                if (this._selectedItem != value)
                {
                    this._selectedItem = value;

                    if (DroppedDown)
                    {
                        this._form.SelectedItem = this._selectedItem;
                    }
                    this.UpdateValueFromSelectedItem();
                    this.UpdateIcon();
                    this.OnSelectedItemChanged(EventArgs.Empty);
                }
                // The index is synchronized after the item. Its setter calls back into
                // SelectedItem with Items[index], which is the same object, so the change branch
                // does not run twice. For an item not in Items, IndexOf gives -1; if the index was
                // not already -1, the index setter then clears _selectedItem.
                this.SelectedIndex = this.Items.IndexOf(_selectedItem);
            }
        }
        #endregion

        #region SelectedValue
        /// <summary>
        /// Gets or sets the value of the member property specified by the <see cref="C1.Win.Input.C1ComboBox.ItemsValueMember"/> property.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object SelectedValue
        {
            get => this.SelectedItem?.Value;
            set
            {
                // An item matches when its Value is the same reference as the argument or Equals
                // it, so a null argument matches the first item whose Value is null.
                ComboBoxItem item = this.Items.FirstOrDefault(x => x.Value == value || (x.Value != null && x.Value.Equals(value)));
                if (item == null)
                {
                    // An unmatched value is rejected with an exception rather than clearing the
                    // selection.
                    throw new ArgumentOutOfRangeException(Strings.ExceptionMessages.ValueNotFoundInItems);
                }
                this.SelectedItem = item;
            }
        }
        #endregion

        #region ** SelectedIndex
        /// <summary>
        /// Gets or sets the index specifying the currently selected item in the combobox.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectedIndex
        {
            set
            {
                if (_selectedIndex != value)
                {
                    // The field is stored before SelectedItem is set, so the nested SelectedIndex
                    // assignment inside the SelectedItem setter sees an equal value and returns at
                    // once.
                    _selectedIndex = value;
                    if (_selectedIndex == -1)
                    {
                        // Index -1 clears only the backing field; it does not raise
                        // SelectedItemChanged, update Value or refresh the icon.
                        _selectedItem = null;
                    }
                    else
                    {
                        SelectedItem = Items[_selectedIndex];
                    }
                    this.OnSelectedIndexChanged(EventArgs.Empty);
                    // The auto-suggest service is told about every index change, after listeners
                    // have received SelectedIndexChanged.
                    this._autoSuggestService.UpdateTextSelection();
                }
            }
            get
            {
                return this._selectedIndex;
            }
        }
        /// <summary>
        /// Holds -1 when nothing is selected; otherwise it is a position in Items, not in the
        /// drop-down's filtered rows.
        /// </summary>
        private int _selectedIndex = -1;
        #endregion

        #region ** AllowSpinLoop
        /// <summary>
        /// Gets or sets a value indicating whether the spinner moves to the first item when it reaches the last, or to the last when it reaches the first.
        /// </summary>
        [C1Category("Behavior"), C1Description("C1ComboBox.AllowSpinLoop", "Determines whether the spinner moves to the first item when it reaches the last, or to the last when it reaches the first.")]
        [DefaultValue(false)]
        public bool AllowSpinLoop { get; set; }
        #endregion

        #region ** MaxDropDownItems
        /// <summary>
        /// Gets or sets the maximum number of items to be shown in the drop-down portion of the <see cref="C1.Win.Input.C1ComboBox" />.
        /// </summary>
        [C1Category("Behavior"), C1Description("C1ComboBox.MaxDropDownItems", "The maximum number of items to be shown in the drop-down portion of the C1ComboBox.")]
        [DefaultValue(0)]
        public int MaxDropDownItems
        {
            get
            {
                return _maxDropDownItems;
            }
            set
            {
                // The valid range is 0 to 100 inclusive; 0 is the default. For example, 101 throws
                // with the rejected value formatted into the message.
                if (value < 0 || value > 100)
                {
                    throw new ArgumentOutOfRangeException("MaxDropDownItems", 
                        string.Format(Strings.ExceptionMessages.WrongMaxDropDownItems, value));
                }
                _maxDropDownItems = value;
            }
        }
        #endregion

        #region ItemMode
        /// <summary>
        /// Indicates how to display items: a drop-down form of the C1ComboBox displays items in column of specified width 
        /// (<see cref="ComboBoxItemMode.Text"/>, <see cref="ComboBoxItemMode.TextIcon"/>), or a drop-down form may contain menu rows (<see cref="ComboBoxItemMode.Menu"/>)
        /// or one-column (<see cref="ComboBoxItemMode.Html"/>) or multi-column (<see cref="ComboBoxItemMode.HtmlPattern"/>) HTML.
        /// </summary>
        [C1Category("Behavior"), C1Description("C1ComboBox.ItemMode", "The C1ComboBox item mode.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(ComboBoxItemMode.Default)]
        public ComboBoxItemMode ItemMode { get; set; }
        #endregion

        #region ** AutoCompleteSource
        /// <summary>
        /// Gets or sets a System.Windows.Forms.AutoCompleteStringCollection item used for automatic completion.
        /// </summary>
        [C1Description("C1TextBox.AutoCompleteCustomSource", "A custom StringCollection to use when the AutoCompleteSource property is set to CustomSource.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor("System.Windows.Forms.Design.StringCollectionEditor, System.Design.Core", typeof(UITypeEditor))]
        public override AutoCompleteStringCollection AutoCompleteCustomSource
        {
            get
            {
                // The collection is created lazily, on first read, and hooked at the same time, so
                // reading the property never returns null.
                if (_autoCompleteCustomSource == null)
                {
                    _autoCompleteCustomSource = new AutoCompleteStringCollection();
                    _autoCompleteCustomSource.CollectionChanged += AutoCompleteCustomSource_CollectionChanged;
                }
                return _autoCompleteCustomSource;
            }
            set
            {
                if (this._autoCompleteCustomSource != value)
                {

                    // The old collection is unhooked before the swap, so edits to a collection no
                    // longer assigned do not rebuild the custom items.
                    if (_autoCompleteCustomSource != null)
                    {
                        _autoCompleteCustomSource.CollectionChanged -= AutoCompleteCustomSource_CollectionChanged;
                    }
                    _autoCompleteCustomSource = value;
                    // The custom items are rebuilt before the new collection is hooked. A null
                    // assignment empties them; the next read of the getter then creates a fresh
                    // collection.
                    this.UpdateAutoCompliteCustomItems();
                    if (_autoCompleteCustomSource != null)
                    {
                        _autoCompleteCustomSource.CollectionChanged += AutoCompleteCustomSource_CollectionChanged;
                    }
                    this.SetAutoCompleteSource();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value specifying the source of complete strings used for automatic completion.
        /// </summary>
        [C1Description("C1TextBox.AutoCompleteSource", "Specifies the source of complete strings used for automatic completion.")]
        [DefaultValue(AutoCompleteSource.None)]
        public override AutoCompleteSource AutoCompleteSource
        {
            get
            {
                // ListItems is never passed to the base. It is remembered in a flag, and the
                // getter reports it from there.
                if (_autoCompleteSourceListItemsMode)
                {
                    return AutoCompleteSource.ListItems;
                }

                return base.AutoCompleteSource;
            }
            set
            {
                if (value == AutoCompleteSource.ListItems)
                {
                    this._autoCompleteSourceListItemsMode = true;
                    // The base runs with CustomSource, and SetAutoCompleteSource feeds it a
                    // collection of the items' display texts, so list items reach it as custom
                    // strings.
                    base.AutoCompleteSource = AutoCompleteSource.CustomSource;
                }
                else
                {
                    this._autoCompleteSourceListItemsMode = false;
                    base.AutoCompleteSource = value;
                }
                this.SetAutoCompleteSource();
            }
        }

        /// <summary>
        /// Gets or sets a value specifying the source of complete strings used for automatic completion.
        /// </summary>
        [C1Description("C1DropDownTextControlBase.AutoCompleteMode", "An option that controls how automatic completion works for the control.")]
        [DefaultValue(AutoCompleteMode.None)]
        public override AutoCompleteMode AutoCompleteMode
        {
            get
            {
                return this._autoCompleteMode;
            }
            set
            {
                // The requested mode is kept locally and reported by the getter, while the base
                // text box always receives None.
                this._autoCompleteMode = value;
                base.AutoCompleteMode = AutoCompleteMode.None;
            }
        }

        #endregion

        #region ** ShowTooltip
        /// <summary>
        /// Gets or sets the value that indicates whether the <see cref="C1.Win.Input.C1ComboBox" /> displays a tooltip for the highlighted drop-down list item.
        /// </summary>
        [C1Category("Behavior"), C1Description("C1ComboBox.ShowTooltip", "Indicates whether the C1ComboBox displays a tooltip for the highlighted drop-down list item or not.")]
        [DefaultValue(false)]
        public bool ShowTooltip { get; set; }

        /// <summary>
        /// Occurs before a tooltip is displayed for a highlighted drop-down list item.
        /// </summary>
        [C1Category("Behavior"), C1Description("C1ComboBox.TooltipShowing", "Occurs before a tooltip is displayed for a highlighted drop-down list item.")]
        public event EventHandler<ItemTooltipShowingEventArgs> TooltipShowing;

        /// <summary>
        /// Raises the <see cref="TooltipShowing"/> event.
        /// </summary>
        /// <param name="e">A <see cref="ItemTooltipShowingEventArgs"/> that contains the event data.</param>
        protected virtual void OnTooltipShowing(ItemTooltipShowingEventArgs e)
        {
            TooltipShowing?.Invoke(this, e);
        }
        #endregion

        #region ** TranslateValue
        /// <summary>
        /// Gets or sets the value indicating that <see cref="C1.Win.Input.C1ComboBox.Value"/> property should be translated 
        /// to the <see cref="C1.Win.Input.C1TextBoxBase.Text"/> property with <see cref="C1.Win.Input.ComboBoxItem"/> properties 
        /// <see cref="C1.Win.Input.ComboBoxItem.Text"/> and <see cref="C1.Win.Input.ComboBoxItem.Value"/>.
        /// </summary>
        [C1Category("Behavior"), C1Description("C1ComboBox.TranslateValue", "The value indicating that C1ComboBox.Value property should be translated to the Text property with ComboBoxItem properties ComboBoxItem.DisplayText and ComboBoxItem.Value.")]
        [DefaultValue(false)]
        public bool TranslateValue { get; set; }
        #endregion

        #region ** events
        /// <summary>
        /// Sets <see cref="C1.Win.Input.C1ComboBox.ItemsDataSource"/> value and selected item.
        /// </summary>
        /// <param name="dataSource">The data source.</param>
        /// <param name="selectedIndex">The selected index.</param>
        public void SetItemsDataSource(object dataSource, int selectedIndex = -1)
        {
            // The event wiring is redone only when a different object arrives; the ListChanged
            // handler passes the same binding source back in and leaves its wiring alone.
            if (dataSource != this._bindingSource)
            {
                if (this._bindingSource != null)
                {
                    this._bindingSource.ListChanged -= BindingSource_ListChanged;
                    this._bindingSource.PositionChanged -= BindingSource_PositionChanged;
                }
                BindingSource bindingSource = dataSource as BindingSource;
                if (bindingSource != null)
                {
                    this._bindingSource = bindingSource;
                    this._bindingSource.ListChanged += BindingSource_ListChanged;
                    this._bindingSource.PositionChanged += BindingSource_PositionChanged;
                }
                else
                {
                    this._bindingSource = null;
                }
            }

            // The source is resolved in this order: null, enum Type, IList, IListSource, then any
            // IEnumerable. A BindingSource implements IList, so it is read through the IList
            // branch. Any other object leaves Items unchanged.
            if (dataSource == null)
            {
                this.SetBoundItems(null);
                return;
            }
            Type type = dataSource as Type;
            if (type != null && type.IsEnum)
            {
                // Passing typeof of an enum fills the list with that enum's values, with names and
                // values read through the member names.
                this.SetBoundItems(Enum.GetValues(type));
                return;
            }
            IList list = dataSource as IList;
            if (list != null)
            {
                this.SetBoundItems(list);
                return;
            }
            IListSource listSource = dataSource as IListSource;
            if (listSource != null)
            {
                this.SetBoundItems(listSource.GetList());
                return;
            }
            IEnumerable enumerable = dataSource as IEnumerable;
            if (enumerable != null)
            {
                this.SetBoundItems(enumerable);
            }
        }
        #endregion

        #region ** Interface implementation

        /// <summary>
        /// Only RightToLeft.Yes counts; Inherit and No both report left-to-right.
        /// </summary>
        bool IComboBoxItemsFactoryHolder.IsRtl => this.RightToLeft == RightToLeft.Yes;

        string IComboBoxItemsFactoryHolder.GetActualHtmlPattern() { 
            if(ItemMode == ComboBoxItemMode.HtmlPattern)
            {
                // The {Text} placeholder becomes a format slot. Example: "<div>{Text}</div>"
                // becomes "<div>{0}</div>". Every other item mode uses the bare "{0}".
                return this.HtmlPattern.Replace("{Text}", "{0}");
            }
            return "{0}";
        }

        /// <summary>
        /// Auto-suggest mode decides whether the list is sorted; CustomSource as the reported
        /// source decides whether the custom strings are used instead of Items. ListItems is
        /// reported as ListItems, so it uses Items.
        /// </summary>
        List<ComboBoxItem> IComboBoxItemsFactoryHolder.GetItems() => this.GetItems(this._autoSuggestService.InAutoSuggestMode, this.AutoCompleteSource == AutoCompleteSource.CustomSource);

        bool IAutoSuggestHolder.IsImeCharComposition => this.InternalTextBox.IsImeCharComposition;

        /// <summary>
        /// When the source is ListItems, the getter reports ListItems rather than CustomSource, so
        /// the count comes from Items.
        /// </summary>
        int IAutoSuggestHolder.ItemsCount => this.AutoCompleteSource == AutoCompleteSource.CustomSource ?
                    this.AutoCompleteCustomSource.Count : this.Items.Count;

        bool IAutoSuggestHolder.HideSelection
        {
            get => this.TextBox.HideSelection;
            set => this.TextBox.HideSelection = value;
        }

        int IAutoSuggestHolder.GetHighlightItemIndex() => this._form.GetHighlightItemIndex();

        void IAutoSuggestHolder.SetFilter(AutoSuggestMode mode, string filter)
        {
            // Filtering can be requested before the drop-down has ever opened, so the form is
            // created on demand.
            if(_form == null)
            {
                this.CreateDropDownForm();
            }
            _form.SetFilter(mode, filter);
        }

        string IAutoSuggestHolder.GetItemText(int index)
        {
            if (this.AutoCompleteSource == AutoCompleteSource.CustomSource)
            {
                // The index is read in the same source that ItemsCount counted, so callers must
                // stay within that count.
                return this.AutoCompleteCustomSource[index];
            }
            return this.Items[index].DisplayText;
        }

        void IAutoSuggestHolder.SetBaseText(string text) => this._comboBoxEditor.SetBaseText(text);

        string IComboBoxHolder.GetDisplayText()
        {
            // The fast path compares with ==, so it applies only when the selected item's Value is
            // the same reference as Value; otherwise the items are searched with Equals.
            if(SelectedItem != null && SelectedItem.Value == Value)
            {
                return SelectedItem.DisplayText;
            }
            if (!Utils.Util.IsObjectDbNull(Value))
            {
                // When no item matches, the null-conditional yields null rather than an empty
                // string.
                return this.Items.FirstOrDefault(x => this.Value.Equals(x.Value))?.DisplayText;
            }
            return string.Empty;
        }

        AutoSuggestService IComboBoxHolder.AutoSuggestService => this._autoSuggestService;
        #endregion

        #region ** Private 

        private int _maxDropDownItems;
        private AutoCompleteMode _autoCompleteMode;
        /// <summary>
        /// Set when ListItems is requested, so the base can run in CustomSource mode while the
        /// control still reports ListItems.
        /// </summary>
        private bool _autoCompleteSourceListItemsMode;
        /// <summary>
        /// Reused list of item display texts handed to the base while in ListItems mode; it is
        /// cleared and refilled on each update.
        /// </summary>
        private AutoCompleteStringCollection _autoCompleteListItems;
        private AutoCompleteStringCollection _autoCompleteCustomSource;

        private readonly AutoSuggestService _autoSuggestService;

        private readonly IDropDownEditorViewBase _view;
        private readonly IInputComboBoxEditor _comboBoxEditor;
        /// <summary>
        /// Created lazily by CreateDropDownForm, which is triggered from filtering, icon updates or
        /// the base drop-down logic; several members use it without a null check and rely on it
        /// existing while dropped down.
        /// </summary>
        private IComboDropDownForm _form;
        private ImageList _itemsImageList;
        private object _itemsDataSource;
        private string _itemsDisplayMember = string.Empty;
        private string _itemsValueMember = string.Empty;

        private BindingSource _bindingSource;
        /// <summary>
        /// Wraps each custom auto-complete string in a ComboBoxItem for auto-suggest; it is
        /// replaced, not mutated, whenever the custom source changes.
        /// </summary>
        private List<ComboBoxItem> _autoCompliteCustomItems = new List<ComboBoxItem>();
        private ComboBoxItem _selectedItem;

        /// <summary>
        /// Occurs when the <see cref="C1.Win.Input.C1ComboBox.SelectedItem"/> property changes.
        /// </summary>
        [C1.Win.Input.Localization.C1Category("Property Changed")]
        [C1.Win.Input.Localization.C1Description("C1ComboBox.SelectedItemChanged", "OOccurs when the SelectedItem property changes.")]
        public event EventHandler SelectedItemChanged;

        /// <summary>
        /// Raises the <see cref="C1.Win.Input.C1ComboBox.SelectedItemChanged" /> event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs" /> that contains the event data.</param>
        protected virtual void OnSelectedItemChanged(EventArgs e)
        {
            SelectedItemChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when the <see cref="C1.Win.Input.C1ComboBox.SelectedIndex" /> property changes.
        /// </summary>
        [C1.Win.Input.Localization.C1Category("Property Changed")]
        [C1.Win.Input.Localization.C1Description("C1ComboBox.SelectedIndexChanged", "Occurs when the SelectedIndex property changes.")]
        public event EventHandler SelectedIndexChanged;

        /// <summary>
        /// Raises the <see cref="C1.Win.Input.C1ComboBox.SelectedIndexChanged" /> event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs" /> that contains the event data.</param>
        protected virtual void OnSelectedIndexChanged(EventArgs e)
        {
            SelectedIndexChanged?.Invoke(this, e);
        }
        #endregion

        #region ** protected

        /// <summary>
        /// Process the opening of the drop-down form.
        /// </summary>
        protected override void DropDownFormOpening()
        {
            // With an empty Items the form is not populated and the base opening step is skipped.
            if (this.Items.Count > 0)
            {
                this._form.Populate();

                base.DropDownFormOpening();
            }
        }

        /// <summary>
        /// Destroys the drop-down form.
        /// </summary>
        protected override void DestroyForm()
        {
            if (this._form != null)
            {
                // The tooltip handler is detached before the base destroys the form, so the
                // control keeps no subscription to a destroyed form.
                this._form.TooltipShowing -= DropDownForm_TooltipShowing;
            }
            base.DestroyForm();
        }


        /// <summary>
        /// Handles a click on the drop-down button.
        /// </summary>
        protected override void DropDownClicked()
        {
            // In DropDownList style the button does nothing here; OnClick opens the drop-down
            // instead, so a click anywhere on the control toggles it.
            if (this.DropDownStyle != DropDownStyle.DropDownList)
            {
                base.DropDownClicked();
            }
        }

        /// <summary>
        /// Raises the DropDownOpened event and synchronizes the drop-down selection with the text.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs" /> that contains the event data.</param>
        protected override void OnDropDownOpened(EventArgs e)
        {
            base.OnDropDownOpened(e);
            // While auto-suggest drives the drop-down, its filtered highlight is left alone.
            // Otherwise the selection is re-matched to the current text, cleared if nothing
            // matches, mirrored into the form and scrolled to the top.
            if (!this._autoSuggestService.InAutoSuggestMode)
            {
                if (!this.UpdateSelectionWithText())
                {
                    this.SelectedIndex = -1;
                }
                this._form.SelectedItem = this.SelectedItem;
                if (this.SelectedItem != null)
                {
                    this._form.ScrollItemToTop(this.SelectedItem);
                }
            }
        }

        /// <summary>
        /// Applies the item clicked in the drop-down form.
        /// </summary>
        /// <param name="clickedElement">The clicked element.</param>
        protected override void OnPostChanges(Element clickedElement)
        {
            IComboBoxItemView itemView = clickedElement as IComboBoxItemView;
            if (itemView != null)
            {
                // The item goes through SetSelectedItem, so an item with no owner only sets the
                // text instead of becoming the selection.
                this.SetSelectedItem(itemView.GetItem());
                this.InternalTextBox.UpdateSelection();
            }
        }

        /// <summary>
        /// Create a new drop-down form. You can override this method to create your own form.
        /// </summary>
        protected override IDropDownForm CreateDropDownForm()
        {
            // The control itself is passed for all three constructor arguments, so the form
            // reaches items, auto-suggest and combo data through this control's interface members.
            this._form = new ComboDropDownForm(this, this, this);
            this._form.TooltipShowing += DropDownForm_TooltipShowing;
            return this._form;
        }

        /// <summary>
        /// Updates the <see cref="ComboBox"/> icon in accordance with current <see cref="ItemMode"/>.
        /// </summary>
        protected override void UpdateIcon()
        {
            if (this.SelectedItem != null)
            {
                if (this.ItemMode == ComboBoxItemMode.Html || this.ItemMode == ComboBoxItemMode.HtmlPattern)
                {
                    // Rendering an HTML item image needs the form, so it is created here if the
                    // drop-down has not opened yet.
                    if (this._form == null)
                    {
                        this.CreateDropDownForm();
                    }
                    var htmlImage = this._form.GetSelectedHtmlItemImage(this._selectedItem);
                    // If no image is produced, the previous icon stays in place.
                    if (htmlImage != null)
                    {
                        this._view.Icon = new C1BitmapIcon { Source = htmlImage, Size = DefaultIconSize };
                    }
                }
                else
                {
                    this._view.Icon = this.SelectedItem.Icon;
                }
            }
            else
            {
                // With no selection, the base decides the icon.
                base.UpdateIcon();
            }
        }

        /// <summary>
        /// Called when the <see cref="TextBox.Text"/>  has changed.
        /// </summary>
        /// <param name="e">The EventArgs instance containing the event data.</param>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if(!this._autoSuggestService.InAutoSuggestMode)
            {
                // Typing over an open list with a selection drops only the form's highlight when
                // the text no longer equals the selected item's display text; the control's own
                // SelectedIndex is kept.
                if (this.DroppedDown && this.SelectedIndex > -1)
                {
                    if (this.SelectedItem?.DisplayText?.ToString() != this.Text)
                    {
                        this._form.SelectedItem = null;
                    }
                }
            }
            // The auto-suggest service always receives the change, even while it is itself driving
            // the text.
            this._autoSuggestService.HandleTextChanged();
        }

        /// <summary>
        /// Called when the <see cref="IInputEditor.Value"/>  has changed.
        /// </summary>
        /// <param name="e">The EventArgs instance containing the event data.</param>
        protected override void OnValueChanged(EventArgs e)
        {
            base.OnValueChanged(e);
            if (!this._autoSuggestService.InAutoSuggestMode)
            {
                // Any value change outside auto-suggest re-syncs the selection from the text, and
                // clears it when no item matches.
                if (!this.UpdateSelectionWithText())
                {
                    this.SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="Control.Click"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (this.DropDownStyle == DropDownStyle.DropDownList)
            {
                base.DropDownClicked();
            }
        }

        /// <summary>
        /// Raises the <see cref="C1TextBoxBase.MouseWheel"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            HandledMouseEventArgs extendedMouseEventArgs;
            extendedMouseEventArgs = e as HandledMouseEventArgs;
            // The wheel is ignored when an earlier handler already marked the event handled, which
            // avoids stepping twice.
            if (extendedMouseEventArgs != null && extendedMouseEventArgs.Handled)
            {
                return;
            }

            // The selection steps only when the editor is editable and closed. A positive delta
            // moves to the previous item; zero or negative moves to the next.
            if (!this.TextBox.ReadOnly && !this.DroppedDown)
            {
                if (e.Delta > 0)
                {
                    this.SelectPrevItem();
                    if (extendedMouseEventArgs != null)
                    {
                        extendedMouseEventArgs.Handled = true;
                    }
                }
                else
                {
                    this.SelectNextItem();
                    if (extendedMouseEventArgs != null)
                    {
                        extendedMouseEventArgs.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="Control.KeyDown"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.Windows.Forms.KeyEventArgs"/> that contains the event data.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // When the event was already handled, the key is passed on to the base without any
            // combo box processing.
            if (e.Handled)
            {
                base.OnKeyDown(e);
                return;
            }
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    if (this.SelectedItem != null)
                    {
                        // Escape puts Value back to the selected item's value, discarding typed
                        // text that did not change the selection.
                        this.UpdateValueFromSelectedItem();
                    }
                    if (this.DroppedDown)
                    {
                        this.DroppedDown = false;
                        e.Handled = true;
                    }
                    break;
                case Keys.Enter:
                    if (this.DroppedDown)
                    {
                        // Enter commits the form's highlighted row only when there is one; in
                        // either case the list closes and the key is consumed.
                        if (this._form.SelectedItem != null)
                        {
                            this.SetSelectedItem(this._form.SelectedItem);
                        }
                        this.DroppedDown = false;
                        e.Handled = true;
                    }
                    break;
                case Keys.F4:
                    if (this.DroppedDown)
                    {
                        // F4 while open commits whatever the form holds. When nothing is
                        // highlighted, this passes null and clears the selection.
                        this.SetSelectedItem(this._form.SelectedItem);
                    }
                    this.DroppedDown = !this.DroppedDown;
                    // After closing, Value is re-synced from the selected item, so text typed
                    // while the list was open gives way to the selection.
                    if (!this.DroppedDown
                        && this.SelectedItem != null)
                    {
                        this.UpdateValueFromSelectedItem();
                    }
                    e.Handled = true;
                    break;
                case Keys.Down:
                    e.Handled = this.SelectNextItem();
                    break;
                case Keys.PageDown:
                    e.Handled = this.SelectNextPage();
                    break;
                case Keys.Up:
                    e.Handled = this.SelectPrevItem();
                    break;
                case Keys.PageUp:
                    e.Handled = this.SelectPrevPage();
                    break;
                default:
                    // Letter jumps apply only to DropDownList style with the list open; editable
                    // styles let the key reach the text box.
                    if (this.DropDownStyle == DropDownStyle.DropDownList)
                    {
                        if (this.DroppedDown)
                        {
                            e.Handled = this.HandleSelectionByKeyCode(e.KeyCode);
                        }
                    }
                    break;
            }
            // The base always runs last, so it sees the Handled flag set by the cases above.
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Raises the <see cref="C1.Win.Input.C1ComboBox.DropDownClosed" /> event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs" /> that contains the event data.</param>
        protected override void OnDropDownClosed(EventArgs e)
        {
            base.OnDropDownClosed(e);

            // The base closing logic runs first, then the auto-suggest service is told the list is
            // gone.
            this._autoSuggestService.HandleDropDownClosed();
        }

        /// <summary>
        /// Applies the current style to the control and the drop-down form.
        /// </summary>
        protected override void ApplyStyle()
        {
            // The form's cache is cleared before the base applies styles, and the styles are
            // reapplied after, so the form picks up the current theme at the control's DPI.
            _form?.ClearCache();
            base.ApplyStyle();
            _form?.ReapplyStyle(this.ThemeProvider.CurrentTheme, this.DeviceDpi);
        }

        /// <summary>
        /// Returns the accessible object for current instance.
        /// </summary>
        /// <returns>The <see cref="C1.Win.Input.Accessibility.ComboBoxAccessibleObject" /> instance.</returns>
        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new Accessibility.ComboBoxAccessibleObject(this);
        }
        #endregion

        #region ** internal
        internal List<ComboBoxItem> GetItems(bool inAutoSuggestMode, bool isCustomSource)
        {
            // With auto-suggest on a custom source, the wrapped custom strings are returned as
            // they are. In auto-suggest mode with Items, a sorted copy is returned. Otherwise a
            // copy is returned in collection order.
            if(inAutoSuggestMode & isCustomSource)
            {
                return this._autoCompliteCustomItems;
            }
            if (inAutoSuggestMode)
            {
                return this.Items.OrderBy(item => item.DisplayText).ToList();
            }
            return this.Items.ToList();
        }
        #endregion

        #region ** private

        /// <summary>
        /// Sets a <see cref="C1.Win.Input.C1ComboBox.SelectedItem"/>.
        /// </summary>
        /// <param name="item"></param>
        private void SetSelectedItem(ComboBoxItem item)
        {
            // Items that report no owner only replace the text, and selection then follows through
            // OnValueChanged or text matching; null or owned items become SelectedItem directly.
            if(item != null && !item.HasOwner)
            {
                this.Text = item.DisplayText;
            }
            else
            {
                this.SelectedItem = item;
            }
        }

        private void UpdateValueFromSelectedItem()
        {
            // With no selection, Value is set to null.
            this.Value = this._selectedItem?.Value;
        }

        private bool UpdateSelectionWithText()
        {
            // The search starts at the current SelectedIndex, so the current item wins if it still
            // matches; Skip(-1) starts at the first item. Example: texts A, B, A with index 1 and
            // text "A" selects the item at index 2.
            ComboBoxItem itemByText = this.Items
                .Skip(this.SelectedIndex)
                .FirstOrDefault(x => this.IsItemMatchingText(x, this.Text));
            if (itemByText != null)
            {
                this.SelectedItem = itemByText;
                return true;
            }
            else if (this.SelectedIndex > 0)
            {
                // When nothing matches from the current index onward, the search wraps to the
                // start. This is needed only when the index is above 0, since otherwise the first
                // pass already covered every item.
                itemByText = this.Items.FirstOrDefault(x => this.IsItemMatchingText(x, this.Text));
                if (itemByText != null)
                {
                    this.SelectedItem = itemByText;
                    return true;
                }
            }
            return false;
        }

        private int GetActualHighlightIndex()
        {
            if (!this.DroppedDown)
            {
                // While closed, the highlight is the selection inside Items; while open, it is the
                // form's position among its visible, possibly filtered, rows.
                return this.SelectedIndex;
            }
            return this._form.GetHighlightItemIndex();
        }

        private int GetVisibleItemsCount()
        {
            if (!this.DroppedDown)
            {
                return this.Items.Count;
            }
            return this._form.GetVisibleItemsCount();
        }

        private int GetActualItemIndex(int index)
        {
            if (!this.DroppedDown)
            {
                return index;
            }
            // A visible-row position is mapped back to its index in Items, so SelectedIndex always
            // refers to the full collection.
            return this.Items.IndexOf(this._form.GetVisibleItem(index));
        }

        private bool HandleSelectionByKeyCode(Keys keyCode)
        {
            string keyString = this.GetKeyString(keyCode);

            // FirstOrDefault on an empty key string yields the null character, and the length
            // check below then rejects it.
            ComboBoxItem item = this._form?.GetVisibleItem(keyString.FirstOrDefault());

            // Only key names of one character select an item. Example: Keys.A gives "A" and can
            // select; F5 gives "F5" and returns false.
            if (keyString.Length == 1 && item != null)
            {
                this.SelectedItem = item;
                return true;
            }
            return false;
        }

        private string GetKeyString(Keys key)
        {
            KeysConverter converter = new KeysConverter();

            string keyString = converter.ConvertToString(key);

            if (Control.IsKeyLocked(Keys.NumLock))
            {
                // With NumLock on, a name such as NumPad3 loses its prefix and becomes "3", so
                // keypad digits jump like ordinary characters.
                keyString = converter.ConvertToString(key).Replace("NumPad", "");
            }
            return keyString;

        }

        private bool SelectNextItem()
        {
            bool selectionUpdated = false;
            // With nothing selected but text typed, the first step selects the item matching that
            // text and selects all of the text, instead of moving.
            if (this.SelectedIndex == -1 && this.Text != "")
            {
                selectionUpdated = this.UpdateSelectionWithText();
                if (selectionUpdated)
                {
                    this.SelectAll();
                }
            }
            if (!selectionUpdated)
            {
                int actualHighlightIndex = this.GetActualHighlightIndex() + 1;
                int visibleItemsCount = this.GetVisibleItemsCount();
                // Example: 5 rows with the highlight at 4 gives next 5, which is out of range;
                // with AllowSpinLoop it wraps to row 0. From -1 the next row is 0. An empty list
                // changes nothing.
                if (actualHighlightIndex >= 0 && actualHighlightIndex < visibleItemsCount)
                {
                    this.SelectedIndex = this.GetActualItemIndex(actualHighlightIndex);
                }
                else if (this.AllowSpinLoop && actualHighlightIndex > 0)
                {
                    this.SelectedIndex = this.GetActualItemIndex(0);
                }
                // The key counts as handled even when no move happened, such as at the end without
                // spin-looping.
                selectionUpdated = true;
            }
            return selectionUpdated;
        }

        private bool SelectNextPage()
        {
            // The page step is a fixed 22 rows. Example: 30 rows, highlight 10 gives 32, which is
            // out of range, so the last row, 29, is selected.
            int actualHighlightIndex = this.GetActualHighlightIndex() + 22;
            int visibleItemsCount = this.GetVisibleItemsCount();
            if (actualHighlightIndex >= 0 && actualHighlightIndex < visibleItemsCount)
            {
                this.SelectedIndex = this.GetActualItemIndex(actualHighlightIndex);
            }
            else if (visibleItemsCount > 0)
            {
                this.SelectedIndex = this.GetActualItemIndex(visibleItemsCount - 1);
            }
            return true;
        }

        private bool SelectPrevItem()
        {
            bool selectionUpdated = false;
            if (this.SelectedIndex == -1 && this.Text != "")
            {
                selectionUpdated = this.UpdateSelectionWithText();
                if (selectionUpdated)
                {
                    this.SelectAll();
                }
            }
            if (!selectionUpdated)
            {
                int actualHighlightIndex = this.GetActualHighlightIndex();
                int visibleItemsCount = this.GetVisibleItemsCount();
                // With nothing highlighted, the step goes to the last row. From row 0 the target
                // becomes -1, which wraps to the last row only when AllowSpinLoop is set.
                int desiredHighlightIndex = actualHighlightIndex == -1 ? visibleItemsCount - 1 : actualHighlightIndex - 1;
                if (desiredHighlightIndex >= 0 && desiredHighlightIndex < visibleItemsCount)
                {
                    this.SelectedIndex = this.GetActualItemIndex(desiredHighlightIndex);
                }
                else if (this.AllowSpinLoop && desiredHighlightIndex == -1)
                {
                    this.SelectedIndex = this.GetActualItemIndex(visibleItemsCount - 1);
                }
                selectionUpdated = true;
            }
            return selectionUpdated;
        }

        private bool SelectPrevPage()
        {
            // Example: highlight 10 minus 22 gives -12, which is out of range, so the first row is
            // selected when any rows exist.
            int actualHighlightIndex = this.GetActualHighlightIndex() - 22;
            int visibleItemsCount = this.GetVisibleItemsCount();
            if (actualHighlightIndex >= 0 && actualHighlightIndex < visibleItemsCount)
            {
                this.SelectedIndex = this.GetActualItemIndex(actualHighlightIndex);
            }
            else if (visibleItemsCount > 0)
            {
                this.SelectedIndex = this.GetActualItemIndex(0);
            }
            return true;
        }

        private void SetBoundItems(IEnumerable items)
        {
            // The bound flag is lowered before clearing and adding, and raised again only after a
            // non-null source has been loaded, so a null source leaves the collection unbound and
            // empty.
            this.Items.IsBoundMode = false;
            this.Items.Clear();
            if (items != null)
            {
                // Display text falls back to the value member when no display member is set.
                // Example: display "" and value "Id" show each Id's string.
                string name = string.IsNullOrEmpty(this.ItemsDisplayMember) ? this.ItemsValueMember : this.ItemsDisplayMember;
                foreach (object current in items)
                {
                    this.Items.Add(new ComboBoxItem(this)
                    {
                        DisplayText = current.GetValueByMemberName(name)?.ToString(),
                        Value = current.GetValueByMemberName(this.ItemsValueMember),
                        BoundItem = current
                    });
                }
                this.Items.IsBoundMode = true;
            }
        }

        private void SetAutoCompleteSource()
        {
            // In ListItems mode the shared collection is refilled with every item's display text
            // and handed to the base. Otherwise the raw custom field is passed, which may be null
            // because the lazy getter is bypassed.
            if (this.AutoCompleteSource == AutoCompleteSource.ListItems)
            {
                if (_autoCompleteListItems == null)
                {
                    _autoCompleteListItems = new AutoCompleteStringCollection();
                }
                _autoCompleteListItems.Clear();
                if (this.Items.Count > 0)
                {
                    _autoCompleteListItems.AddRange(Items.Select(x => x.DisplayText).ToArray());
                }
                base.AutoCompleteCustomSource = _autoCompleteListItems;
                return;
            }
            base.AutoCompleteCustomSource = _autoCompleteCustomSource;
        }

        private void UpdateAutoCompliteCustomItems()
        {
            if(_autoCompleteCustomSource == null)
            {
                _autoCompliteCustomItems.Clear();
            }
            else
            {
                // Each string becomes an item whose Value is that string; the list is rebuilt as a
                // new instance on every change.
                _autoCompliteCustomItems = _autoCompleteCustomSource.Cast<string>()
                    .Select(x=>new ComboBoxItem() { Value = x })
                    .ToList();
            }
        }

        private bool IsItemMatchingText(ComboBoxItem item, string text)
        {
            // TranslateValue decides whether typed text is compared with each item's display text
            // or with its Value as a string. The comparison ignores case under the invariant
            // culture, and an empty or null candidate never matches.
            string val = TranslateValue ? item.DisplayText : item.Value?.ToString();
            return !string.IsNullOrEmpty(val) && val.Equals(text, StringComparison.InvariantCultureIgnoreCase);
        }
        #endregion
    }
}
