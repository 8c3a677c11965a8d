/*
 * Hosts a tag-editor header and two pop-up check lists inside one control: a main drop-down where
 * items are checked, and a suggestion drop-down without check boxes that opens while text is
 * typed. InitializeComponent builds both lists, a theme provider, a binding-info object and a view
 * model that gets both lists, then plugs the element tree into the hosted XView. Most public
 * properties only forward to the view model, the main check list or the theme's tag-editor styles,
 * so the check list's selection is the single source of truth for Items, SelectedItems and the
 * header. Keys arrive through OnKeyDown and the lists' KeyDown handlers and are routed through
 * UpdateDropDown and HandleKeyDown. SetDroppedDown and SetAutoSuggestDroppedDown close each
 * other's pop-up before opening their own, so at most one pop-up is shown at a time.
 */
using C1.Framework;
using C1.Util.Licensing;
using C1.Win.Input.MultiSelect.Localization;
using C1.Win.Input.Theme.MultiSelect;
using C1.Win.TreeView;
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using C1.Framework.Theming;
using C1.Util;
using SelectionMode = C1.Win.TreeView.SelectionMode;

namespace C1.Win.Input
{
    /// <summary>
    /// Represents a tag editor-based control with check list as drop-down.
    /// </summary>
    [C1Description("C1TagEditor", "Represents a tag editor-based control with check list as drop-down.")]
    [ToolboxBitmap(typeof(C1MultiSelect), "C1MultiSelect.png")]
    [LicenseProvider(typeof(LicenseProvider))]
    [ToolboxItem(true)]
    [Designer(typeof(C1.Win.Input.Design.C1MultiSelectDesigner))]
    public class C1MultiSelect : XViewHost, C1.Win.C1Themes.Shared.IC1ThemeControl
    {
        #region Fields

        /// <summary>
        /// Per-type license flag: null until the first instance has passed ProviderInfo.Validate,
        /// then true for every later construction in the process.
        /// </summary>
        static bool? s_licensed;
        /// <summary>
        /// Check list of the suggestion pop-up; check boxes are turned off for it in
        /// InitializeComponent, and it takes the main list's styles each time it is shown.
        /// </summary>
        MultiSelectList _autoSuggestCheckList;
        private C1MultiSelectDropDown _autoSuggestDropDown;
        BorderStyle _borderStyle = BorderStyle.FixedSingle;
        /// <summary>
        /// Check list of the main drop-down; it owns Items, SelectedItems and SelectionMode, and
        /// its SelectionChanged event is re-raised as this control's SelectionChanged.
        /// </summary>
        MultiSelectList _checkList;
        /// <summary>
        /// Null means the height was never set, so the getter falls back to 200 and
        /// ShouldSerializeDropDownHeight skips it.
        /// </summary>
        int? _dropDownHeight;
        int? _dropDownWidth;
        /// <summary>
        /// Item that FindTextInDropDown last hot-tracked while typing; kept so its hot state can be
        /// cleared when another match or no match follows.
        /// </summary>
        C1CheckListItem _itemForFind;
        MultiSelectElement _multiSelectElement;
        private MultiSelectViewModel _multiSelectViewModel;
        C1MultiSelectDropDown _multiSelectDropDown;
        MultiSelectThemeProvider _themeProvider;
        MultiSelectBindingInfo _bindingInfo;

        /// <summary>
        /// Cached from deep inside the element tree at the end of InitializeComponent; used for
        /// placeholder swapping on Enter and Leave and for restoring text on Escape.
        /// </summary>
        private TagEditorElement _tagEditorElement;

        #endregion Fields

        #region initialize

        /// <summary>
        /// Initializes a new instance of the <see cref="C1MultiSelect"/> class.
        /// </summary>
        public C1MultiSelect()
        {
            // Validation runs only while the flag is still null, so the license check costs one
            // call per process instead of one per instance.
            if (s_licensed == null)
            {
                lock (s_lock)
                {
                    // The flag is set only after Validate returns, so a failing validation leaves
                    // it null and the next construction tries again.
                    ProviderInfo.Validate(typeof(C1MultiSelect), this);
                    s_licensed = true;
                }
            }

            // Must run after licensing; every property below assumes the fields created here are
            // non-null.
            InitializeComponent();
        }

        /// <summary>
        /// Static initializers run before any instance constructor, so this lock exists before the
        /// constructor first uses it, even though it is declared below.
        /// </summary>
        private static object s_lock = new object();

        /// <summary>
        /// Builds the control in dependency order: the hosted XView is set to fill and size to its
        /// element with no scrollbars or tab stop, then both drop-downs and their lists are
        /// created, then the theme provider that styles the main list, then binding info, then the
        /// view model that needs both lists, and finally the element that needs the view model and
        /// theme provider. The last two lines cast down the tree (first child, then the tag
        /// editor's first control), so they only work once XView.Element is assigned and the
        /// element has built that child structure.
        /// </summary>
        private void InitializeComponent()
        {
            InitializeComponent(null);

            XView.Dock = DockStyle.Fill;
            XView.BorderStyle = BorderStyle.None;
            XView.AutoSizeElement = AutoSizeElement.Both;
            XView.ScrollBars = ScrollBars.None;

            XView.TabStop = false;

            _multiSelectDropDown = new C1MultiSelectDropDown(this);
            _checkList = _multiSelectDropDown.CheckList;
            _checkList.SelectionChanged += new EventHandler(_checkList_SelectionChanged);
            _checkList.KeyDown += new KeyEventHandler(_checkList_KeyDown);

            _autoSuggestDropDown = new C1MultiSelectDropDown(this);
            _autoSuggestCheckList = _autoSuggestDropDown.CheckList;
            _autoSuggestCheckList.ShowCheckBoxes = false;
            _autoSuggestCheckList.KeyDown += _autoSuggestCheckList_KeyDown;

            _themeProvider = new MultiSelectThemeProvider(this);
            _themeProvider.CheckList = _checkList;
            _themeProvider.PropertyChanged += new PropertyChangedEventHandler(_themeProvider_PropertyChanged);

            _bindingInfo = new MultiSelectBindingInfo();
            _bindingInfo.PropertyChanged += new PropertyChangedEventHandler(BindingInfo_PropertyChanged);

            _multiSelectViewModel = new MultiSelectViewModel(_checkList, _autoSuggestCheckList);
            _multiSelectViewModel.AutoCompleting += this._multiSelectViewModel_AutoCompleting;
            _multiSelectElement = new MultiSelectElement(_multiSelectViewModel, _themeProvider);
            XView.Element = _multiSelectElement;

            XView.EnabledChanged += this.XView_EnabledChanged;
            XView.Enter += this.XView_Enter;
            XView.Leave += this.XView_Leave;

            C1TagEditor tagEditor = ((MultiSelectEditorElement)XView.Element.Children[0]).TagEditor;
            _tagEditorElement = ((XView)tagEditor.Controls[0]).Element as TagEditorElement;
        }
        #endregion initialize

        #region propertys

        #region events

        /// <summary>
        /// Occurs when the selected state of item was changed.
        /// </summary>
        [C1Description("C1CheckList.SelectionChanged", "Occurs when the selected state of item was changed.")]
        [C1Category("Behavior")]
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Occurs when theme or some style has changed.
        /// </summary>
        [C1Description("Style.StylesChanged", "Occurs when theme or some style has changed.")]
        [C1Category("Appearance")]
        public event EventHandler StylesChanged;

        #endregion events

        #region appearance

        /// <summary>
        /// Gets or sets styles.
        /// </summary>
        [C1Description("Styles", "Gets or sets styles.")]
        [C1Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public MultiSelectStyles Styles
        {
            // Returns null before InitializeComponent has created the theme provider and after
            // Dispose has cleared it; BackColor and OnFontChanged depend on that null case.
            get
            {
                if (_themeProvider == null)
                    return null;
                return _themeProvider.CurrentTheme as MultiSelectStyles;
            }
            set
            {
                // Replaces the whole current theme; changes raise the provider's PropertyChanged,
                // which reaches UpdateTheme and StylesChanged.
                _themeProvider.CurrentTheme = value;
            }
        }

        /// <summary>
        /// Designer serialization hook found by name: Styles are written only when the current
        /// theme reports it is not the default.
        /// </summary>
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeStyles()
        {
            return !_themeProvider.CurrentTheme.IsDefault;
        }

        /// <summary>
        /// Resets the current theme object in place rather than replacing it, so references already
        /// held to Styles stay valid.
        /// </summary>
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetStyles()
        {
            _themeProvider.CurrentTheme.Reset();
        }

        #endregion appearance

        #region set tagEditor common style to control appearance

        /// <summary>
        /// Gets or sets an option that controls how automatic completion works for the C1MultiSelect.
        /// </summary>
        [C1Description("C1MultiSelect.AutoCompleteMode", "Gets or sets an option that controls how automatic completion works for the C1MultiSelect.")]
        [C1Category("Behavior")]
        [DefaultValue(AutoCompleteMode.None)]
        public AutoCompleteMode AutoCompleteMode
        {
            // AutoCompleteMode lives on the view model, whose AutoCompleting event decides in
            // _multiSelectViewModel_AutoCompleting whether the suggestion pop-up opens.
            get
            {
                return _multiSelectViewModel.AutoCompleteMode;
            }
            set
            {
                _multiSelectViewModel.AutoCompleteMode = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to autoSize control by its content.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override bool AutoSize
        {
            get
            {
                return base.AutoSize;
            }
            set
            {
                // Acts only on a real change: the tag editor's own auto-size follows the
                // control's, and the element is marked dirty before Layout so the new sizing rule
                // is applied straight away.
                if (base.AutoSize != value)
                {
                    base.AutoSize = value;
                    _multiSelectElement.AutoSizeTagEditor = value;
                    _multiSelectElement.SetDirty(true);
                    _multiSelectElement.Layout();
                }
            }
        }

        /// <summary>
        /// Gets or sets an option that controls how candidates searching works in auto-suggest mode.
        /// </summary>
        [C1Description("C1MultiSelect.AutoSuggestMode", "Gets or sets an option that controls how candidates searching works in auto-suggest mode.")]
        [C1Category("Behavior")]
        [DefaultValue(default(C1.Win.GaldaZo.AutoSuggestMode))]
        public C1.Win.GaldaZo.AutoSuggestMode AutoSuggestMode
        {
            get
            {
                return _multiSelectViewModel.AutoSuggestMode;
            }
            set
            {
                _multiSelectViewModel.AutoSuggestMode = value;
            }
        }

        /// <summary>
        /// Indicates the color of the control's background.
        /// </summary>
        public override System.Drawing.Color BackColor
        {
            get
            {
                // Back color is stored in the tag-editor common style rather than in the base
                // Control; Color.Empty covers the window before the theme provider exists, for
                // example if the base constructor reads BackColor.
                if (Styles == null)
                    return Color.Empty;
                else
                {
                    return Styles.TagEditor.Common.BackColor;
                }
            }
            set
            {
                if (Styles == null)
                    return;
                // Only a real change writes the style and raises BackColorChanged, so setting the
                // same color twice fires no event.
                if (Styles.TagEditor.Common.BackColor != value)
                {
                    Styles.TagEditor.Common.BackColor = value;
                    OnBackColorChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Compared against the tag-editor provider's default theme rather than Control's default,
        /// because the getter reads the themed value.
        /// </summary>
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeBackColor()
        {
            return !BackColor.Equals(((TagEditorStyles)_themeProvider.TagEditorThemeProvider.DefaultTheme).Common.BackColor);
        }

        /// <summary>
        /// Reset the Backcolor to default.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ResetBackColor()
        {
            ((MultiSelectStyles)_themeProvider.CurrentTheme).TagEditor.Common.ResetBackColor();
        }

        /// <summary>
        /// Gets or sets the color of the control border.
        /// </summary>
        [C1Description("C1CheckList.BorderColor", "Gets or sets the color of the control border.")]
        [C1Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color BorderColor
        {
            // Reads the themed color only; the setter below writes both the XView border and the
            // style, so the two stay in step only when changes go through this property.
            get
            {
                return Styles.TagEditor.Common.BorderColor;
            }
            set
            {
                XView.BorderColor = value;
                Styles.TagEditor.Common.BorderColor = value;
            }
        }

        /// <summary>
        /// Serialized only when the themed border color differs from the tag-editor default theme's
        /// border color.
        /// </summary>
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeBorderColor()
        {
            return !BorderColor.Equals(((TagEditorStyles)_themeProvider.TagEditorThemeProvider.DefaultTheme).Common.BorderColor);
        }

        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetBorderColor()
        {
            ((MultiSelectStyles)_themeProvider.CurrentTheme).TagEditor.Common.ResetBorderColor();
        }

        /// <summary>
        /// Gets or sets the BorderStyle value determining the type of border around the control.
        /// </summary>
        [C1Description("C1CheckList.BorderStyle", "Gets or sets the BorderStyle value determining the type of border around the control.")]
        [C1Category("Appearance")]
        [DefaultValue(BorderStyle.FixedSingle)]
        public BorderStyle BorderStyle
        {
            // The stored value is authoritative; XView and element borders are only updated
            // through the switch in the setter, and only when the value changes.
            get
            { return _borderStyle; }
            set
            {
                if (value != _borderStyle)
                {
                    _borderStyle = value;
                    // None hides every border; Fixed3D uses the hosted XView's native 3D border
                    // and hides the element's; FixedSingle falls to the default branch and uses
                    // the element's themed border.
                    switch (_borderStyle)
                    {
                        case BorderStyle.None:
                            HideBorder();
                            break;
                        case BorderStyle.Fixed3D:
                            Set3DBorder();
                            break;
                        default:
                            SetThemedBorder();
                            break;
                    }
                }
            }
        }

        #endregion set tagEditor common style to control appearance

        #region set properity to control itself

        #region data

        /// <summary>
        /// Contains information about data binding.
        /// </summary>
        [C1Description("C1CheckList.BindingInfo", "Contains information about data binding.")]
        [C1Category("Data")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public MultiSelectBindingInfo BindingInfo
        {
            // Read-only; changes to its properties reach the check lists and view model through
            // BindingInfo_PropertyChanged.
            get
            {
                return _bindingInfo;
            }
        }

        /// <summary>
        /// Gets or sets a value indicates whether to show tag mode or text mode.
        /// </summary>
        [C1Description("C1TagEditor.DisplayMode", "Gets or sets a value indicates whether to show tag mode or text mode.")]
        [C1Category("Behavior")]
        [DefaultValue(DisplayMode.Tag)]
        public DisplayMode DisplayMode
        {
            get
            {
                return _multiSelectViewModel.DisplayMode;
            }
            set
            {
                _multiSelectViewModel.DisplayMode = value;
            }
        }

        /// <summary>
        /// Gets or sets the height in pixels of the drop-down portion of the C1MultiSelect.
        /// </summary>
        [C1Description("C1MultiSelect.DropDownHeight", "Gets or sets the height in pixels of the drop-down portion of the C1MultiSelect.")]
        [C1Category("Behavior")]
        public int DropDownHeight
        {
            get
            {
                // An unset height reads as 200 pixels; once set, even to 200, the value is stored
                // and serialized.
                if (_dropDownHeight == null)
                    return 200;
                else
                    return _dropDownHeight.Value;
            }
            set
            {
                if (_dropDownHeight == null || _dropDownHeight.Value != value)
                {
                    _dropDownHeight = value;
                }
            }
        }

        /// <summary>
        /// Serialized whenever the height was set explicitly, regardless of its value;
        /// ResetDropDownHeight returns it to the unset state.
        /// </summary>
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeDropDownHeight()
        {
            return (_dropDownHeight != null);
        }

        [SmartAssembly.Attributes.DoNotObfuscate]
        void ResetDropDownHeight()
        {
            _dropDownHeight = null;
        }

        /// <summary>
        /// Gets or sets the width in pixels of the drop-down portion of the C1MultiSelect.
        /// </summary>
        [C1Description("C1MultiSelect.DropDownWidth", "Gets or sets the width in pixels of the drop-down portion of the C1MultiSelect.")]
        [C1Category("Behavior")]
        public int DropDownWidth
        {
            get
            {
                // Unset width tracks the control's current Width, so a resized control gets a
                // matching drop-down until a width is set explicitly.
                if (_dropDownWidth == null)
                    return this.Width;
                else
                    return _dropDownWidth.Value;
            }
            set
            {
                if (_dropDownWidth == null || _dropDownWidth.Value != value)
                {
                    _dropDownWidth = value;
                }
            }
        }

        /// <summary>
        /// Like the height, serialized only after an explicit set; resetting makes the width follow
        /// the control again.
        /// </summary>
        [SmartAssembly.Attributes.DoNotObfuscate]
        bool ShouldSerializeDropDownWidth()
        {
            return (_dropDownWidth != null);
        }

        [SmartAssembly.Attributes.DoNotObfuscate]
        void ResetDropDownWidth()
        {
            _dropDownWidth = null;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the C1MultiSelect is displaying its drop-down portion.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("C1MultiSelect.DroppedDown", "Gets or sets a value indicating whether the C1MultiSelect is displaying its drop-down portion.")]
        [C1Category("Behavior")]
        [DefaultValue("")]
        public bool DroppedDown
        {
            get
            {
                // The main pop-up's visibility is the state; SetDroppedDown is called only on a
                // change, so repeated sets do not re-show or re-hide it.
                return _multiSelectDropDown.Visible;
            }
            set
            {
                if (DroppedDown != value)
                {
                    SetDroppedDown(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the format string used to create the header content when the control has more than MaxHeaderItems items selected.
        /// </summary>
        [C1Description("C1MultiSelect.HeaderFormat", "Gets or sets the format string used to create the header content when the control has more than MaxHeaderItems items selected.")]
        [C1Category("Behavior")]
        [DefaultValue("{count} items selected")]
        public string HeaderFormat
        {
            get
            {
                return _multiSelectViewModel.HeaderFormat;
            }
            set
            {
                _multiSelectViewModel.HeaderFormat = value;
            }
        }

        /// <summary>
        /// Gets a value that indicates whether header format is shown.
        /// </summary>
        [Browsable(false)]
        [C1Description("C1MultiSelect.IsHeaderFormatVisible", "Gets a value that indicates whether header format is shown.")]
        [C1Category("Behavior")]
        public bool IsHeaderFormatVisible
        {
            get
            {
                // A MaxHeaderItems of -1 turns the summary header off. Example: MaxHeaderItems 2
                // with 3 selected gives true; with 2 selected gives false; MaxHeaderItems 0 shows
                // it as soon as one item is selected.
                return MaxHeaderItems > -1 && MaxHeaderItems < _checkList.SelectedItems.Count;
            }
        }

        /// <summary>
        /// Gets the collection of items in the drop-down C1CheckList control.
        /// </summary>
        [C1Description("C1MultiSelect.Items", "Gets the collection of items in the drop-down C1CheckList control.")]
        [C1Category("Data")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public C1CheckListItemCollection Items
        {
            get
            {
                return _checkList.Items;
            }
        }

        /// <summary>
        /// Gets or sets the maximum number of items to display on the control header.
        /// </summary>
        [C1Description("C1MultiSelect.MaxHeaderItems", "Gets or sets the maximum number of items to display on the control header.")]
        [C1Category("Behavior")]
        [DefaultValue(-1)]
        public int MaxHeaderItems
        {
            get
            {
                return _multiSelectViewModel.MaxHeaderItems;
            }
            set
            {
                _multiSelectViewModel.MaxHeaderItems = value;
            }
        }

        /// <summary>
        /// Gets or sets the string shown as a hint when the control is empty.
        /// </summary>
        [C1Description("C1TagEditor.Placeholder", "Gets or sets the string shown as a hint when the control is empty.")]
        [C1Category("Appearance")]
        [DefaultValue("")]
        public string Placeholder
        {
            get
            {
                return _multiSelectViewModel.Placeholder;
            }
            set
            {
                _multiSelectViewModel.Placeholder = value;
            }
        }

        /// <summary>
        /// Gets or sets the index of the currently selected item in the drop-down list.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("C1MultiSelect.SelectedIndex", "Gets or sets the index of the currently selected item in the drop-down list.")]
        [C1Category("Data")]
        public int SelectedIndex
        {
            get
            {
                // Takes the last entry in SelectedItems and returns its position in Items.
                // Example: Items A, B, C, D with B then D selected returns 3; with nothing
                // selected returns -1.
                if (Items != null && Items.Count > 0 && SelectedItems != null && SelectedItems.Count > 0)
                    return Items.IndexOf(SelectedItems[SelectedItems.Count - 1]);
                else
                    return -1;
            }
            set
            {
                if (Items != null)
                {
                    // Only marks the item at that index as selected; the value goes straight to
                    // the Items indexer, and deselecting other items is left to the check list's
                    // selection mode.
                    Items[value].Selected = true;
                }
            }
        }

        /// <summary>
        /// Get or set the caption for Select All checkbox.
        /// </summary>
        [C1Description("C1CheckList.SelectAllCaption", "Get or set the caption for Select All checkbox.")]
        [C1Category("Appearance")]
        [DefaultValue("")]
        public string SelectAllCaption
        {
            get
            {
                return _checkList.SelectAllCaption;
            }
            set
            {
                _checkList.SelectAllCaption = value;
            }
        }

        /// <summary>
        /// Gets or sets the item that is currently selected in the drop-down list.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("C1MultiSelect.SelectedItem", "Gets or sets the item that is currently selected in the drop-down list.")]
        [C1Category("Data")]
        public C1CheckListItem SelectedItem
        {
            get
            {
                // The most recent entry of SelectedItems, or null when nothing is selected.
                if (SelectedItems != null && SelectedItems.Count > 0)
                    return SelectedItems[SelectedItems.Count - 1];
                else
                    return null;
            }
            set
            {
                // Ignored when value is null or not in Items, so an item from another list cannot
                // be selected through this control.
                if (Items != null && null != value && Items.Contains(value))
                {
                    value.Selected = true;
                }
            }
        }

        /// <summary>
        /// Gets the collection of selected items in the drop-down list.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("C1MultiSelect.SelectedItems", "Gets the collection of selected items in the drop-down list.")]
        [C1Category("Data")]
        public C1CheckListSelectedItemCollection SelectedItems
        {
            get
            {
                return _checkList.SelectedItems;
            }
        }


        /// <summary>
        /// Represents the array of selected item values in this C1CheckList.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("C1CheckList.SelectedValues", "Represents the array of selected item values in this C1CheckList.")]
        [C1Category("Data")]
        public object[] SelectedValues
        {
            get
            {
                return _checkList.SelectedValues;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating selection mode.
        /// </summary>
        [C1Description("C1MultiSelect.SelectionMode", "Gets or sets a value indicating selection mode.")]
        [C1Category("Behavior")]
        [DefaultValue(SelectionMode.MultipleRecursive)]
        public SelectionMode SelectionMode
        {
            get
            {
                return _checkList.SelectionMode;
            }
            set
            {
                // Besides the list's own mode, the element is told whether the mode is
                // single-choice (Single or SingleRecursive), which OnKeyDown also checks for
                // Backspace handling.
                _checkList.SelectionMode = value;
                _multiSelectElement.IsSingle = value == SelectionMode.Single || value == SelectionMode.SingleRecursive;
            }
        }

        /// <summary>
        /// Defines a separator string to separate items in text mode.
        /// </summary>
        [C1Description("C1TagEditor.Separator", "Defines a separator string to separate items in text mode.")]
        [C1Category("Behavior")]
        [DefaultValue(",")]
        public string Separator
        {
            get
            {
                return _multiSelectViewModel.Separator;
            }
            set
            {
                _multiSelectViewModel.Separator = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether check boxes should be visible or not.
        /// </summary>
        [C1Description("C1CheckList.ShowCheckBoxes", "Gets or sets a value indicating whether check boxes should be visible or not.")]
        [C1Category("Appearance")]
        [DefaultValue(true)]
        public bool ShowCheckBoxes
        {
            get
            {
                return _checkList.ShowCheckBoxes;
            }
            set
            {
                _checkList.ShowCheckBoxes = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicates whether to show drop-down button.
        /// </summary>
        [C1Description("C1MultiSelect.ShowDropDownButton", "Gets or sets a value indicates whether to show drop-down button.")]
        [C1Category("Behavior")]
        [DefaultValue(true)]
        public bool ShowDropDownButton
        {
            get
            {
                return _multiSelectViewModel.ShowDropDownButton;
            }
            set
            {
                _multiSelectViewModel.ShowDropDownButton = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicates whether to show remove button in each tag.
        /// </summary>
        [C1Description("C1TagEditor.ShowRemoveButton", "Gets or sets a value indicates whether to show remove button in each tag.")]
        [C1Category("Behavior")]
        [DefaultValue(true)]
        public bool ShowRemoveButton
        {
            get
            {
                return _multiSelectViewModel.ShowRemoveButton;
            }
            set
            {
                _multiSelectViewModel.ShowRemoveButton = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to show select all checkbox or not.
        /// </summary>
        [C1Description("C1CheckList.ShowSelectAll", "Gets or sets a value that indicates whether to show select all checkbox or not.")]
        [C1Category("Behavior")]
        [DefaultValue(false)]
        public bool ShowSelectAll
        {
            get
            {
                return _checkList.ShowSelectAll;
            }
            set
            {
                _checkList.ShowSelectAll = value;
            }
        }

        /// <summary>
        /// Get or set the caption for Unselect All checkbox.
        /// </summary>
        [C1Description("C1CheckList.UnselectAllCaption", "Get or set the caption for Unselect All checkbox.")]
        [C1Category("Appearance")]
        [DefaultValue("")]
        public string UnselectAllCaption
        {
            get
            {
                return _checkList.UnselectAllCaption;
            }
            set
            {
                _checkList.UnselectAllCaption = value;
            }
        }

        /// <summary>
        /// Indicates whether a tag editor control automatically wraps tags to the beginning of the next line when necessary.
        /// </summary>
        [C1Description("C1TagEditor.TagWrap", "Indicates whether a tag editor control automatically wraps tags to the beginning of the next line when necessary.")]
        [C1Category("Behavior")]
        [DefaultValue(false)]
        public bool TagWrap
        {
            get
            {
                return _multiSelectViewModel.TagWrap;
            }
            set
            {
                _multiSelectViewModel.TagWrap = value;
            }
        }

        #endregion data
        #region behavior

        /// <summary>
        /// Gets or sets the current text in the tag editor.
        /// </summary>
        [DefaultValue("")]
        public override string Text
        {
            get
            {
                // Text is kept on the element, not on the base Control, so base.Text does not
                // follow these reads and writes.
                return _multiSelectElement.Text;
            }
            set
            {
                _multiSelectElement.Text = value;
            }
        }
         
        /// <summary>
        /// The value indicating whether text editor in the C1MultiSelect is read-only.
        /// </summary>
        [DefaultValue(false)]
        [C1Description("C1MultiSelect.ReadOnly", "The value indicating whether text editor in the C1MultiSelect is read-only.")]
        [C1Category("Behavior")]
        public bool ReadOnly
        {
            get
            {
                return _multiSelectViewModel.ReadOnly;
            }
            set
            {
                _multiSelectViewModel.ReadOnly = value;
            }
        }

        internal C1MultiSelectDropDown MultiSelectDropDown
        {
            get
            {
                return _multiSelectDropDown;
            }
        }


        internal C1MultiSelectDropDown AutoSuggestDropDown
        {
            get { return _autoSuggestDropDown; }
        }
        internal MultiSelectViewModel MultiSelectViewModel { get => _multiSelectViewModel; }
        internal MultiSelectElement MultiSelectElement { get => _multiSelectElement; }
        internal bool IsEditing { get => _multiSelectElement.IsEditing; }
        /// <summary>
        /// Visibility of the suggestion pop-up; as with DroppedDown, SetAutoSuggestDroppedDown runs
        /// only on a change.
        /// </summary>
        internal bool AutoSuggestDroppedDown
        {
            get
            {
                return _autoSuggestDropDown.Visible;
            }
            set
            {
                if (AutoSuggestDroppedDown != value)
                    SetAutoSuggestDroppedDown(value);
            }
        }
        #endregion behavior

        #endregion set properity to control itself

        #endregion properity

        #region methods

        #region Public

        /// <summary>
        /// Selects all items in all levels.
        /// If check boxes aren't shown, does nothing.
        /// </summary>
        public void SelectAll()
        {
            _checkList.SelectAll();
        }

        /// <summary>
        /// Unselect all items in all levels.
        /// If check boxes aren't shown, does nothing.
        /// </summary>
        public void UnselectAll()
        {
            _checkList.UnselectAll();
        }

        #endregion Public
        #region Protected

        /// <summary>
        /// Releases the unmanaged resources used by the Control and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><see langword="true"/> to release both managed and unmanaged resources; <see langword="false"/> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed cleanup removes each handler before clearing the field, and releases the two
            // drop-downs and the theme provider this control created.
            if (disposing)
            {
                if (_checkList != null)
                {
                    _checkList.SelectionChanged -= new EventHandler(_checkList_SelectionChanged);
                    _checkList.KeyDown -= _checkList_KeyDown;
                    _checkList = null;
                }

                if (_autoSuggestCheckList != null)
                {
                    _autoSuggestCheckList.KeyDown -= _autoSuggestCheckList_KeyDown;
                    _autoSuggestCheckList = null;
                }

                if (_multiSelectElement != null)
                {
                    _multiSelectElement.Dispose();
                    _multiSelectElement = null;
                }

                if (_multiSelectViewModel != null)
                {
                    _multiSelectViewModel.AutoCompleting -= this._multiSelectViewModel_AutoCompleting;
                    _multiSelectViewModel = null;
                }

                if (_autoSuggestDropDown != null)
                {
                    _autoSuggestDropDown.Dispose();
                    _autoSuggestDropDown = null;
                }

                if (_multiSelectDropDown != null)
                {
                    _multiSelectDropDown.Dispose();
                    _multiSelectDropDown = null;
                }

                if (_themeProvider != null)
                {
                    _themeProvider.PropertyChanged -= new PropertyChangedEventHandler(_themeProvider_PropertyChanged);
                    _themeProvider.Dispose();
                    _themeProvider = null;
                }

                // XView handlers are detached here; disposing the XView itself is left to
                // base.Dispose.
                if (XView != null)
                {
                    XView.EnabledChanged -= this.XView_EnabledChanged;
                    XView.Enter -= this.XView_Enter;
                    XView.Leave -= this.XView_Leave;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Raises the <see cref="Control.EnabledChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);

            // Keeps the element's enabled state equal to the control's; XView_EnabledChanged does
            // the same from the hosted XView's side.
            _multiSelectElement.Enabled = Enabled;
        }

        /// <summary>
        /// Raises the <see cref="Control.RightToLeftChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
        protected override void OnRightToLeftChanged(EventArgs e)
        {
            // Null checks let this run before InitializeComponent has created the parts or after
            // Dispose has cleared them; right-to-left is pushed to the header element and to both
            // lists.
            if (_multiSelectElement != null)
            {
                _multiSelectElement.SetRightToLeft(RightToLeft);
            }
            if(_checkList != null)
            {
                _checkList.RightToLeft = RightToLeft;
            }
            if(_autoSuggestCheckList != null)
            {
                _autoSuggestCheckList.RightToLeft = RightToLeft;
            }
            base.OnRightToLeftChanged(e);
        }

        /// <summary>
        /// Raises the <see cref="SelectionChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
        protected internal virtual void OnSelectionChanged(EventArgs e)
        {
            // Raises SelectionChanged with this control as sender; _checkList_SelectionChanged
            // forwards each change of the main list here.
            if (SelectionChanged != null)
                SelectionChanged(this, e);
        }

        /// <summary>
        /// Raises the <see cref="StylesChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
        protected void OnStylesChanged(EventArgs e)
        {
            // Raised after UpdateTheme whenever the theme provider reports a property change.
            if (StylesChanged != null)
                StylesChanged(this, e);
        }

        #endregion Protected
        #region Internals
        #region event handler

        /// <summary>
        /// Raises the <see cref="Control.KeyDown" /> event.
        /// </summary>
        /// <param name="e">An <see cref="KeyEventArgs" /> that contains the event data.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Drop-down keys (F4, Escape, arrows and paging) are tried first; Handled reflects
            // whether UpdateDropDown consumed the key.
            e.Handled = UpdateDropDown(e.KeyCode);

            if (DisplayMode == DisplayMode.Tag)
            {
                // The extra handling only applies in tag display mode with single selection and at
                // least one selected item; multi-select modes rely on the tag editor for these
                // keys.
                if (SelectionMode == SelectionMode.Single || SelectionMode == SelectionMode.SingleRecursive)
                {
                    if (SelectedItems.Count > 0)
                    {
                        HandleKeyDown(e);
                        // With one tag shown, Backspace removes it by deselecting the single item,
                        // which also updates the header through the check list.
                        if (e.KeyCode == Keys.Back && SelectedItems.Count == 1)
                        {
                            SelectedItems[0].Selected = false;
                            e.Handled = true;
                        }
                    }
                }
            }

            // Runs last so KeyDown subscribers see the Handled value set above.
            base.OnKeyDown(e);
        }

        /// <summary>
        /// These Raise methods let internal parts such as the header element and drop-downs fire
        /// the control's protected On... methods, so user handlers see events coming from this
        /// control.
        /// </summary>
        internal void RaiseKeyDown(KeyEventArgs e)
        {
            this.OnKeyDown(e);
        }

        internal void RaiseClick(EventArgs e)
        {
            this.OnClick(e);
        }

        internal void RaiseMouseClick(MouseEventArgs e)
        {
            this.OnMouseClick(e);
        }
        internal void RaiseDoubleClick(EventArgs e)
        {
            this.OnDoubleClick(e);
        }

        internal void RaiseMouseDoubleClick(MouseEventArgs e)
        {
            this.OnMouseDoubleClick(e);
        }

        internal void RaiseMouseEnter(EventArgs e)
        {
            this.OnMouseEnter(e);
        }

        internal void RaiseMouseHover(EventArgs e)
        {
            this.OnMouseHover(e);
        }

        internal void RaiseMouseLeave(EventArgs e)
        {
            this.OnMouseLeave(e);
        }

        internal void RaiseTextChanged(EventArgs e)
        {
            this.OnTextChanged(e);
        }

        #endregion event handler

        /// <summary>
        /// Safe to call after Dispose, since the element field is null-checked.
        /// </summary>
        internal void FinishEditing()
        {
            _multiSelectElement?.FinishEditing();
        }
        internal bool CanPlaceEditingTag()
        {
            return _multiSelectElement.CanPlaceEditingTag();
        }

        internal bool CanPlaceTag(string tagText)
        {
            // Outside editing, a tag can be placed only if an enabled, not yet selected item
            // matches the text; while editing, any matching item is enough.
            if (!IsEditing && _checkList.GetNotSelectedEnabledItem(tagText, true) != null
                || IsEditing && _checkList.GetItem(tagText, 0, true) != null)
                return true;
            return false;
        }

        internal string GetItemTextByTag(string tagText)
        {
            // Returns null when no item matches, through the null-conditional access.
            return _checkList.GetItem(tagText, 0, true)?.DisplayText;
        }

        internal bool HasNotSelectedTag(string tagText)
        {
            // True when an enabled item matching the text is still unselected.
            return _checkList.GetNotSelectedEnabledItem(tagText, false) != null;
        }

        /// <summary>
        /// Works only while the main drop-down is open: the first unchecked item matching the typed
        /// text is hot-tracked, focused and scrolled into view.
        /// </summary>
        internal void FindTextInDropDown(string text)
        {
            if (this.DroppedDown)
            {
                var findItem = _checkList.FindNotCheckedItem(text, false);
                if (findItem != null)
                {
                    // The previous match loses its hot state only if it is still unselected; a
                    // selected item keeps its highlight.
                    if (_itemForFind != null && _itemForFind != findItem)
                    {
                        if (!_itemForFind.Selected)
                        {
                            _checkList.SetItemHotState(_itemForFind, false);
                            _itemForFind = null;
                        }
                    }
                    _itemForFind = findItem;
                    _checkList.SetItemHotState(_itemForFind, true);
                    _checkList.SetItemFocus(_itemForFind);
                    _checkList.ScrollToItem(_itemForFind);
                }
                else if (_itemForFind != null)
                {
                    // With no match, the previous highlight and focus are cleared, unless that
                    // item became selected, in which case it stays remembered.
                    if (!_itemForFind.Selected)
                    {
                        _checkList.SetItemHotState(_itemForFind, false);
                        _checkList.SetItemFocus(null);
                        _itemForFind = null;
                    }
                }
            }
        }

        internal void HandleKeyDown(KeyEventArgs e)
        {
            // Alt+Up always closes the main pop-up and Alt+Down toggles it.
            if (e.KeyCode == Keys.Up && e.Alt)
            {
                this.DroppedDown = false;
            }
            else if (e.KeyCode == Keys.Down && e.Alt)
            {
                this.DroppedDown = !DroppedDown;
            }
            else if (e.KeyCode == Keys.Return && DroppedDown)
            {
                // Enter while the pop-up is open is passed to the check list, which handles the
                // focused item.
                _checkList.HandleKeyDown(e);
            }
            else if (e.KeyCode == Keys.Escape && !DroppedDown)
            {
                // Escape with the main pop-up closed dismisses suggestions and puts back the
                // editor text stored by the tag editor element.
                SetAutoSuggestDroppedDown(false);
                _tagEditorElement.RestoreEditorText();
            }
        }

        #endregion Internals
        #region Privates
        #region event handler

        private void _themeProvider_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Styles are refreshed on the element before StylesChanged fires, so handlers read the
            // updated look.
            UpdateTheme();
            OnStylesChanged(EventArgs.Empty);
        }

        private void BindingInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Each binding property is copied to the part that uses it; property names not listed
            // here are ignored.
            switch (e.PropertyName)
            {
                case "DataSource":
                    _checkList.BindingInfo.DataSource = _bindingInfo.DataSource;
                    break;
                case "DataMember":
                    _checkList.BindingInfo.DataMember = _bindingInfo.DataMember;
                    break;
                case "CheckedMemberPath":
                    _checkList.BindingInfo.CheckedMemberPath = _bindingInfo.CheckedMemberPath;
                    break;
                case "DisabledMemberPath":
                    _checkList.BindingInfo.DisabledMemberPath = _bindingInfo.DisabledMemberPath;
                    break;
                case "DisplayMemberPath":
                    // Display and value paths go to both lists so suggestions show the same text
                    // and yield the same values as the main list.
                    _checkList.BindingInfo.DisplayMemberPath = _bindingInfo.DisplayMemberPath;
                    _autoSuggestCheckList.BindingInfo.DisplayMemberPath = _bindingInfo.DisplayMemberPath;
                    break;
                case "ValueMemberPath":
                    _checkList.BindingInfo.ValueMemberPath = _bindingInfo.ValueMemberPath;
                    _autoSuggestCheckList.BindingInfo.ValueMemberPath = _bindingInfo.ValueMemberPath;
                    break;
                // Tag source and member path are view-model settings rather than check-list
                // settings.
                case "TagsDataSource":
                    _multiSelectViewModel.TagsDataSource = _bindingInfo.TagsDataSource;
                    break;
                case "TagsMemberPath":
                    _multiSelectViewModel.TagsMemberPath = _bindingInfo.TagsMemberPath;
                    break;
            }
        }

        private void _checkList_SelectionChanged(object sender, EventArgs e)
        {
            OnSelectionChanged(e);
        }

        private void _multiSelectViewModel_AutoCompleting(object sender, AutoCompletingEventArgs e)
        {
            // Opens the suggestion pop-up only when completion is not cancelled and the mode is
            // Suggest or SuggestAppend; for Append, None or a cancel it hides it.
            this.SetAutoSuggestDroppedDown(!e.Cancel && (this.AutoCompleteMode == AutoCompleteMode.Suggest || this.AutoCompleteMode == AutoCompleteMode.SuggestAppend));
        }

        private void XView_EnabledChanged(object sender, EventArgs e)
        {
            // Mirrors the hosted XView's enabled state onto the element.
            _multiSelectElement.Enabled = base.XView.Enabled;
        }

        private void XView_Enter(object sender, EventArgs e)
        {
            // On entry the placeholder is swapped for the editor; the text box gets focus only
            // when the tag editor reports that its parent control has focus.
            _tagEditorElement.ReplacePlaceholderToEditorElement();
            if (_tagEditorElement.HasParentControlFocus())
            {
                _tagEditorElement.SetTextboxFocus();
            }
        }

        private void XView_Leave(object sender, EventArgs e)
        {
            // Leaving puts the placeholder back in place of the editor.
            _tagEditorElement.ReplaceEditorElementToPlaceholder();
        }

        private void _autoSuggestCheckList_KeyDown(object sender, KeyEventArgs e)
        {
            // Both lists' key handlers share UpdateDropDown, so F4, Escape and arrows behave the
            // same whichever list has focus.
            e.Handled = UpdateDropDown(e.KeyCode);
        }

        private void _checkList_KeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = UpdateDropDown(e.KeyCode);
        }
        #endregion event handler

        private bool UpdateDropDown(Keys key)
        {
            // Returns true when the key was consumed. Open main pop-up: F4, or Escape when not
            // editing, closes it. Open suggestions: arrows and paging move focus into the list.
            // Both closed: F4 opens the main pop-up.
            if (DroppedDown)
            {
                // Escape while editing is not consumed here, so it falls through to false and
                // later handlers such as HandleKeyDown see it.
                if ((!IsEditing && key == Keys.Escape) || key == Keys.F4)
                {
                    DroppedDown = false;
                    return true;
                }
                else if ((key == Keys.Down || key == Keys.Up || key == Keys.PageUp || key == Keys.PageDown) && _checkList.GetFocusedNode() == null)
                {
                    // Arrows or paging with no focused node put focus on the first item instead of
                    // moving, so the first press always lands on a visible item.
                    _checkList.SetFirstItemFocus();
                    return true;
                }
            }
            else if (AutoSuggestDroppedDown)
            {
                // Same first-item focusing for the suggestion list; F4 is not handled while
                // suggestions are showing.
                if ((key == Keys.Down || key == Keys.Up || key == Keys.PageUp || key == Keys.PageDown) && _autoSuggestCheckList.GetFocusedNode() == null)
                {
                    _autoSuggestCheckList.SetFirstItemFocus();
                    return true;
                }
            }
            else if (key == Keys.F4)
            {
                // F4 opens the main pop-up only when neither pop-up is showing.
                this.DroppedDown = true;
                return true;
            }

            return false;
        }

        private void UpdateTheme()
        {
            _multiSelectElement.UpdateStyles();
        }

        private void SetDroppedDown(bool droppedDown)
        {
            // Opening the main pop-up first closes suggestions, keeping the two pop-ups mutually
            // exclusive.
            if (droppedDown)
            {
                if (AutoSuggestDroppedDown)
                {
                    AutoSuggestDroppedDown = false;
                }
                _multiSelectDropDown.Show();
            }
            else
            {
                _multiSelectDropDown.Hide();
            }
        }

        private void SetAutoSuggestDroppedDown(bool droppedDown)
        {
            if (droppedDown)
            {
                // The reverse rule: suggestions close the main pop-up before they open.
                if (DroppedDown)
                {
                    DroppedDown = false;
                }
                // Styles are copied from the main list each time, so theme changes made since the
                // last showing also reach the suggestions.
                _autoSuggestCheckList.ApplyStyles(this._checkList);
                _autoSuggestDropDown.Show();
            }
            else
            {
                _autoSuggestDropDown.Hide();
            }
        }

        #region set appearance

        /// <summary>
        /// No border at all: the XView draws none and the element border is hidden.
        /// </summary>
        private void HideBorder()
        {
            XView.BorderStyle = BorderStyle.None;
            _multiSelectElement.HideBorder();
        }

        /// <summary>
        /// The native 3D border comes from the XView, so the element's border is hidden to avoid
        /// drawing two.
        /// </summary>
        private void Set3DBorder()
        {
            XView.BorderStyle = BorderStyle.Fixed3D;
            _multiSelectElement.HideBorder();
        }

        /// <summary>
        /// The themed single border is drawn by the element, so the XView border stays off.
        /// </summary>
        private void SetThemedBorder()
        {
            XView.BorderStyle = BorderStyle.None;
            _multiSelectElement.ShowBorder();
        }

        #endregion set appearance

        #endregion Privates

        #region override
        /// <seealso cref="Control.OnFontChanged(EventArgs)"/>
        protected override void OnFontChanged(EventArgs e)
        {
            // The font goes to the tag editor and to the main list both as a control font and in
            // its styles; the suggestion list picks it up through ApplyStyles when shown.
            base.OnFontChanged(e);
            Font font = this.Font;
            _multiSelectElement.TagEditor.Font = font;
            if (this._themeProvider != null)
            {
                // The theme provider may be null before initialization or after Dispose.
                this._themeProvider.CheckList.Font = font;
                this._themeProvider.CheckList.Styles.Font = font;
            }
        }

        /// <summary>
        /// Determines whether the specified key is a regular input key that the control should process or a special key that requires preprocessing.
        /// </summary>
        /// <param name="keyData">One of the <see cref="Keys"/> values.</param>
        /// <returns>true if the specified key is a regular input key that should be handled by the control; otherwise, false.</returns>
        protected override bool IsInputKey(Keys keyData)
        {
            // The combined flags equal Shift+Tab (LButton 0x01 with Back 0x08 gives Tab 0x09);
            // focus is moved to the previous control in tab order, and the result depends on
            // whether focus actually left this control. All other keys report false.
            if (keyData == (Keys.LButton | Keys.Back | Keys.Shift))
            {
                if(Parent != null && Parent.SelectNextControl(this, false, true, true, true))
                {
                    return !ContainsFocus;
                }
            }
            return false;
        }
        #endregion

        #region Themes
        /// <summary>
        /// Applies a new theme to the control.
        /// </summary>
        /// <param name="newTheme">New theme name.</param>

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object newTheme)
        {
            // A non-null theme forces FixedSingle so the themed border drawn by the element is
            // used; a null theme leaves the border style unchanged.
            if (newTheme != null)
                this.BorderStyle = BorderStyle.FixedSingle;
     
            // The main list, tag editor and multi-select theme are applied inside the provider's
            // BeginUpdate and EndUpdate pair.
            _themeProvider.BeginUpdate();
            _themeProvider.CheckList.ThemeChanged(newTheme);
            _themeProvider.TagEditorThemeProvider.ApplyTheme(newTheme);
            _themeProvider.ApplyTheme(newTheme);
            _themeProvider.EndUpdate();
            // The suggestion list is themed separately, outside that pair, and is not reached
            // through the provider.
            _autoSuggestCheckList.ThemeChanged(newTheme);
        }
        #endregion
        #endregion methods
    }
}
