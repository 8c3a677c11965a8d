/*
 * Wraps a tag editor and two drop-down check lists in one XView-hosted control, and forwards most
 * public properties to a view model, the main check list or a theme provider. InitializeComponent
 * builds the object graph. The main drop-down's check list supplies items, selection and
 * SelectionChanged. A second drop-down shows a check list without check boxes for auto-suggest,
 * opened or closed by the view model's AutoCompleting event. Opening either drop-down hides the
 * other, so at most one is visible. Keys go first through UpdateDropDown (F4, Escape, arrows),
 * then through tag-mode single-selection handling, while binding and theme changes are copied on
 * to the inner parts.
 */
namespace C1.Win.Input
{
    using System;
    using System.Linq;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.ComponentModel.Design;
    using System.Security.Permissions;
    using System.Reflection;
    using C1.Util.Licensing;
    using C1.Util;
    using C1.Win;
    using C1.Win.Input.MultiSelect.Localization;
    using C1.Win.TreeView;
    using C1.Win.TreeView.Styles;
    using C1.Framework;
    using C1.Framework.Theming;
    using C1.Win.Themes.Shared;
    using C1.Win.Input.Theme.MultiSelect;

    /// <summary>
    /// Represents a tag editor-based control with check list as drop-down.
    /// </summary>
    [C1Description("C1TagEditor", "Represents a tag editor-based control with check list as drop-down.")]
    [ToolboxBitmap(typeof(C1MultiSelect), "C1MultiSelect.png")]
    [ToolboxItem(true), Designer("C1.Win.Input.MultiSelect.Design.C1MultiSelectDesigner")]

    public class C1MultiSelect : XViewHost, IC1ThemeControl
    {
        #region Fields
        /// <summary>
        /// Shared by all instances: null until a constructor has finished validation, then true, so
        /// later instances skip the check.
        /// </summary>
        static bool? s_licensed;

        /// <summary>
        /// Guards the one-time validation in the constructor.
        /// </summary>
        private static object s_lock = new object();
        /// <summary>
        /// Check list inside the main drop-down; it backs Items, SelectedItems, SelectedValues and
        /// the selection event, and Dispose sets it to null.
        /// </summary>
        private MultiSelectList _checkList;
        /// <summary>
        /// Check list inside the auto-suggest drop-down; check boxes are turned off at creation and
        /// styles are copied from the main list each time it opens.
        /// </summary>
        private MultiSelectList _autoSuggestCheckList;
        /// <summary>
        /// Drop-down opened by AutoCompleting; never shown while the main drop-down is visible.
        /// </summary>
        private C1MultiSelectDropDown _autoSuggestDropDown;
        /// <summary>
        /// Main drop-down; its visibility is the value of DroppedDown.
        /// </summary>
        private C1MultiSelectDropDown _multiSelectDropDown;
        /// <summary>
        /// Null means no explicit height; the getter then returns 200 and the designer does not
        /// serialize it.
        /// </summary>
        private int? _dropDownHeight;
        /// <summary>
        /// Null means no explicit width, so the drop-down width follows the control's current width
        /// until one is set.
        /// </summary>
        private int? _dropDownWidth;
        /// <summary>
        /// Starts at FixedSingle; because the setter acts only on change, assigning FixedSingle
        /// again does not run SetThemedBorder.
        /// </summary>
        private BorderStyle _borderStyle = BorderStyle.FixedSingle;
        /// <summary>
        /// Root element shown by the XView; built from the view model and theme provider.
        /// </summary>
        private MultiSelectElement _multiSelectElement;
        /// <summary>
        /// Holds display settings and both check lists, and raises AutoCompleting.
        /// </summary>
        private MultiSelectViewModel _multiSelectViewModel;
        /// <summary>
        /// Item currently highlighted by FindTextInDropDown, kept so its hot state can be cleared
        /// when the match changes or disappears.
        /// </summary>
        private C1.Win.TreeView.C1CheckListItem _itemForFind;
        /// <summary>
        /// Inner tag editor element, reached through the element tree; used for focus, the
        /// placeholder and restoring editor text.
        /// </summary>
        TagEditorElement _tagEditorElement;
        /// <summary>
        /// Source of Styles; its PropertyChanged drives UpdateTheme and StylesChanged.
        /// </summary>
        C1.Win.Input.Theme.MultiSelect.MultiSelectThemeProvider _themeProvider;
        /// <summary>
        /// Public binding settings; each change is copied into the check lists or view model by
        /// BindingInfo_PropertyChanged.
        /// </summary>
        MultiSelectBindingInfo _bindingInfo;
        #endregion

        #region Events

        /// <summary>
        /// Occurs when the selected state of item was changed.
        /// </summary>
        [C1Category("Behavior"), C1Description("C1CheckList.SelectionChanged", "Occurs when the selected state of item was changed.")]
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Occurs when theme or some style has changed.
        /// </summary>
        [C1Category("Appearance"), C1Description("Style.StylesChanged", "Occurs when theme or some style has changed.")]
        public event EventHandler StylesChanged;
        #endregion

        #region Public Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="C1MultiSelect"/> class.
        /// </summary>
        public C1MultiSelect()
        {

            // Only the first construction validates; once the flag is true the lock and the call
            // are skipped.
            if (s_licensed == null)
            {
                lock (s_lock)
                {
                    // If Validate throws, the flag stays null and the exception leaves the
                    // constructor before InitializeComponent runs.
                    ProviderInfo.Validate(typeof(C1MultiSelect), this);
                    s_licensed = true;
                }
            }

            // Builds the drop-downs, view model, element and event wiring; every later member
            // assumes this has run.
            this.InitializeComponent();
        }

        /// <summary>
        /// Order matters here. Both drop-downs must exist before the view model, which takes both
        /// check lists. The element needs the view model and theme provider. The last step's cast
        /// chain assumes that the element's first child is a MultiSelectEditorElement whose tag
        /// editor hosts an XView as its first control, so it can run only after XView.Element is
        /// set. The view is docked to fill and has no border or scroll bars; the border is drawn by
        /// the element or set through BorderStyle.
        /// </summary>
        private void InitializeComponent()
        {
            base.InitializeComponent(null);
            this.XView.Dock = DockStyle.Fill;
            this.XView.BorderStyle = BorderStyle.None;
            this.XView.AutoSizeElement = AutoSizeElement.Both;
            this.XView.ScrollBars = ScrollBars.None;
            this.XView.TabStop = false;
            _multiSelectDropDown = new C1MultiSelectDropDown(this);
            _checkList = _multiSelectDropDown.CheckList;
            _checkList.SelectionChanged += this._checkList_SelectionChanged;
            _checkList.KeyDown += _checkList_KeyDown;
            _autoSuggestDropDown = new C1MultiSelectDropDown(this);
            _autoSuggestCheckList = _autoSuggestDropDown.CheckList;
            _autoSuggestCheckList.ShowCheckBoxes = false;
            _autoSuggestCheckList.KeyDown += _autoSuggestCheckList_KeyDown;
            _themeProvider = new C1.Win.Input.Theme.MultiSelect.MultiSelectThemeProvider(this);
            _themeProvider.CheckList = _checkList;
            _themeProvider.PropertyChanged += _themeProvider_PropertyChanged;
            _bindingInfo = new MultiSelectBindingInfo();
            _bindingInfo.PropertyChanged += BindingInfo_PropertyChanged;
            _multiSelectViewModel = new MultiSelectViewModel(_checkList, _autoSuggestCheckList);
            _multiSelectViewModel.AutoCompleting += _multiSelectViewModel_AutoCompleting;
            _multiSelectElement = new MultiSelectElement(_multiSelectViewModel, _themeProvider);
            this.XView.Element = _multiSelectElement;
            this.XView.EnabledChanged += XView_EnabledChanged;
            this.XView.Enter += XView_Enter;
            this.XView.Leave += XView_Leave;
            // Mono focuses the view on a click (the arrow's); the focus goes on to the text box, whose keys reach OnKeyDown.
            this.XView.GotFocus += XView_Enter;
            _tagEditorElement = ((this.XView.Element.Children[0] as MultiSelectEditorElement).TagEditor.Controls[0] as XView).Element as TagEditorElement;
        }
        #endregion Public Constructor

        #region Public Properties

        /// <summary>
        /// Gets or sets styles.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(ExpandableObjectConverter))]
        [C1Category("Appearance"), C1Description("Styles", "Gets or sets styles.")]
        public C1.Win.Input.Theme.MultiSelect.MultiSelectStyles Styles
        {
            // Yields null when there is no provider or its theme is not MultiSelectStyles;
            // BackColor relies on that null.
            get
            {
                return _themeProvider?.CurrentTheme as C1.Win.Input.Theme.MultiSelect.MultiSelectStyles;
            }
            set
            {
                // Replaces the provider's theme; the provider's PropertyChanged then refreshes the
                // element and raises StylesChanged.
                _themeProvider.CurrentTheme = value;
            }
        }

        /// <summary>
        /// Designer hook: styles are written only when the current theme reports itself as not
        /// default; the cast throws if the theme is not a BaseStyle.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeStyles()
        {
            // Example: after BackColor is changed, IsDefault becomes false here and the styles are
            // serialized.
            return !((C1.Win.Themes.BaseStyle)_themeProvider.CurrentTheme).IsDefault;
        }

        /// <summary>
        /// Designer reset: resets the existing theme object in place rather than assigning a new
        /// one.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetStyles()
        {
            ((C1.Win.Themes.BaseStyle)_themeProvider.CurrentTheme).Reset();
        }

        /// <summary>
        /// Gets or sets an option that controls how automatic completion works for the <see cref="C1MultiSelect"/>.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1MultiSelect.AutoCompleteMode", "Gets or sets an option that controls how automatic completion works for the C1MultiSelect.")]
        [DefaultValue(AutoCompleteMode.None)]
        public AutoCompleteMode AutoCompleteMode
        {
            // Stored in the view model, which decides when to raise AutoCompleting.
            get
            {
                return this._multiSelectViewModel.AutoCompleteMode;
            }
            set
            {
                this._multiSelectViewModel.AutoCompleteMode = value;
            }
        }

        /// <summary>
        /// Gets or sets value indicates whether the control is auto-size.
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
                // Acts only on a real change, so setting the same value again does no layout work.
                if (base.AutoSize != value)
                {
                    base.AutoSize = value;
                    // The tag editor must size along with the control, or the host would grow
                    // while the tags stay at their old size.
                    this._multiSelectElement.AutoSizeTagEditor = value;
                    // Flagged dirty and laid out immediately so the new sizing mode shows at once.
                    this._multiSelectElement.SetDirty(true);
                    this._multiSelectElement.Layout();
                }
            }
        }

        /// <summary>
        /// Gets or sets an option that controls how candidates searching works in auto-suggest mode.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1MultiSelect.AutoSuggestMode", "Gets or sets an option that controls how candidates searching works in auto-suggest mode.")]
        [DefaultValue(AutoSuggestMode.Startswith)]
        public AutoSuggestMode AutoSuggestMode
        {
            // Forwarded to the view model, which uses it to search for suggestion candidates.
            get
            {
                return this._multiSelectViewModel.AutoSuggestMode;
            }
            set
            {
                this._multiSelectViewModel.AutoSuggestMode = value;
            }
        }

        /// <summary>
        /// Gets or sets the background colour.
        /// </summary>
        public override Color BackColor
        {
            // The color lives in the tag editor's common style rather than in Control's own
            // storage.
            get
            {
                if (this.Styles == null)
                {
                    // No styles means no color to report, so Color.Empty is returned.
                    return Color.Empty;
                }

                return this.Styles.TagEditor.Common.BackColor;
            }
            set
            {
                // Without styles the value is dropped silently and no change event is raised.
                if (this.Styles == null)
                {
                    return;
                }

                // BackColorChanged is raised only when the stored color actually differs.
                if (this.Styles.TagEditor.Common.BackColor != value)
                {
                    this.Styles.TagEditor.Common.BackColor = value;
                    this.OnBackColorChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Designer hook: serialized only when the color differs from the default tag editor
        /// theme's back color.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeBackColor()
        {
            return !BackColor.Equals((_themeProvider.TagEditorThemeProvider.DefaultTheme as C1.Win.Input.Theme.MultiSelect.TagEditorStyles).Common.BackColor);
        }

        /// <summary>
        /// Reset the <see cref="BackColor"/> property to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ResetBackColor()
        {
            (this._themeProvider.CurrentTheme as C1.Win.Input.Theme.MultiSelect.MultiSelectStyles).TagEditor.Common.ResetBackColor();
        }

        /// <summary>
        /// Gets or sets the color of the control border.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1CheckList.BorderColor", "Gets or sets the color of the control border.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color BorderColor
        {
            // Read straight from styles; unlike BackColor there is no null check.
            get
            {
                return this.Styles.TagEditor.Common.BorderColor;
            }
            // The color goes both to the host view and to the tag editor style so that both
            // borders match.
            set
            {
                (this.XView as XView).BorderColor = value;
                this.Styles.TagEditor.Common.BorderColor = value;
            }
        }

        /// <summary>
        /// Designer hook comparing against the default tag editor theme's border color.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeBorderColor()
        {
            return !BorderColor.Equals((_themeProvider.TagEditorThemeProvider.DefaultTheme as C1.Win.Input.Theme.MultiSelect.TagEditorStyles).Common.BorderColor);
        }

        /// <summary>
        /// Designer reset of the border color in the current theme's tag editor style.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetBorderColor()
        {
            (this._themeProvider.CurrentTheme as C1.Win.Input.Theme.MultiSelect.MultiSelectStyles).TagEditor.Common.ResetBorderColor();
        }

        /// <summary>
        /// Gets or sets the BorderStyle value determining the type of border around the control.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1CheckList.BorderStyle", "Gets or sets the BorderStyle value determining the type of border around the control.")]
        [DefaultValue(BorderStyle.FixedSingle)]
        public BorderStyle BorderStyle
        {
            get
            {
                return this._borderStyle;
            }
            set
            {
                // Acts only on change; the field is updated before the switch so the helpers see
                // the new value.
                if (value != this._borderStyle)
                {
                    this._borderStyle = value;
                    // None hides every border; Fixed3D lets the host view draw a 3D border with
                    // the element border hidden; FixedSingle (the default branch) hides the host
                    // border and shows the element's themed border.
                    switch (this._borderStyle)
                    {
                        case BorderStyle.None:
                            this.HideBorder();
                            break;
                        case BorderStyle.Fixed3D:
                            this.Set3DBorder();
                            break;
                        default:
                            this.SetThemedBorder();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Contains information about data binding.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Data")]
        [C1Description("C1CheckList.BindingInfo", "Contains information about data binding.")]
        public MultiSelectBindingInfo BindingInfo
        {
            // Read-only reference; callers change its properties, and each change is copied on
            // through its PropertyChanged handler.
            get
            {
                return this._bindingInfo;
            }
        }

        /// <summary>
        /// Gets or sets a value indicates whether to show tag mode or text mode.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1TagEditor.DisplayMode", "Gets or sets a value indicates whether to show tag mode or text mode.")]
        [DefaultValue(DisplayMode.Tag)]
        public DisplayMode DisplayMode
        {
            // Tag or text mode is kept in the view model; OnKeyDown applies its Backspace rule
            // only in Tag mode.
            get
            {
                return this._multiSelectViewModel.DisplayMode;
            }
            set
            {
                this._multiSelectViewModel.DisplayMode = value;
            }
        }

        /// <summary>
        /// Gets or sets the height in pixels of the drop-down portion of the <see cref="C1MultiSelect"/>.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1MultiSelect.DropDownHeight", "Gets or sets the height in pixels of the drop-down portion of the C1MultiSelect.")]
        public int DropDownHeight
        {
            // Example: never set gives 200; set to 150 gives 150 until ResetDropDownHeight.
            get
            {
                return this._dropDownHeight ?? 200;
            }
            set
            {
                // Assigning 200 while unset still stores it, so the value then counts as explicit
                // and is serialized.
                if (this._dropDownHeight == null || this._dropDownHeight.Value != value)
                {
                    this._dropDownHeight = value;
                }
            }
        }

        /// <summary>
        /// Designer hook: serialized only after an explicit assignment.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeDropDownHeight()
        {
            return this._dropDownHeight.HasValue;
        }

        /// <summary>
        /// Clears the explicit value so the getter falls back to 200.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetDropDownHeight()
        {
            this._dropDownHeight = null;
        }

        /// <summary>
        /// Gets or sets the width in pixels of the drop-down portion of the <see cref="C1MultiSelect"/>.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1MultiSelect.DropDownWidth", "Gets or sets the width in pixels of the drop-down portion of the C1MultiSelect.")]
        public int DropDownWidth
        {
            // Example: unset on a 180-pixel-wide control gives 180, and 240 after resizing to 240;
            // once set to 300 it stays 300.
            get
            {
                return this._dropDownWidth ?? base.Width;
            }
            set
            {
                if (this._dropDownWidth == null || this._dropDownWidth.Value != value)
                {
                    this._dropDownWidth = value;
                }
            }
        }

        /// <summary>
        /// Designer hook: only an explicit width is written.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeDropDownWidth()
        {
            return this._dropDownWidth.HasValue;
        }

        /// <summary>
        /// Returns the width to following the control's width.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetDropDownWidth()
        {
            this._dropDownWidth = null;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="C1MultiSelect"/> is displaying its drop-down portion.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category("Behavior"), C1Description("C1MultiSelect.DroppedDown", "Gets or sets a value indicating whether the C1MultiSelect is displaying its drop-down portion.")]
        [DefaultValue("")]
        public bool DroppedDown
        {
            // Reflects whether the main drop-down is visible, not a stored flag.
            get
            {
                return this._multiSelectDropDown.Visible;
            }
            set
            {
                // Only a change calls SetDroppedDown, which closes the suggest drop-down before
                // opening this one.
                if (this.DroppedDown != value)
                {
                    this.SetDroppedDown(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the format string used to create the header content when the control has more than MaxHeaderItems items selected.
        /// The format string can contain any characters. In addition, following are any special predefined keywords:
        /// {count} - Number of items in the source.
        /// {selected_count} - Number of items currently selected.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1MultiSelect.HeaderFormat", "Gets or sets the format string used to create the header content when the control has more than MaxHeaderItems items selected.")]
        [DefaultValue("{count} items selected")]
        public string HeaderFormat
        {
            // Kept in the view model; IsHeaderFormatVisible decides when it is used.
            get
            {
                return this._multiSelectViewModel.HeaderFormat;
            }
            set
            {
                this._multiSelectViewModel.HeaderFormat = value;
            }
        }

        /// <summary>
        /// Gets a value that indicates whether header format is shown.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1MultiSelect.IsHeaderFormatVisible", "Gets a value that indicates whether header format is shown.")]
        [Browsable(false)]
        public bool IsHeaderFormatVisible
        {
            // Example: MaxHeaderItems 2 with 3 selected gives true, while 2 selected gives false;
            // the default -1 always gives false.
            get
            {
                return this.MaxHeaderItems > -1 && this.MaxHeaderItems < this._checkList.SelectedItems.Count;
            }
        }

        /// <summary>
        /// Gets the collection of items in the drop-down <see cref="C1CheckList"/> control.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1MultiSelect.Items", "Gets the collection of items in the drop-down C1CheckList control.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public C1CheckListItemCollection Items
        {
            // Items belong to the main check list; the suggest list is not exposed here.
            get
            {
                return this._checkList.Items;
            }
        }

        /// <summary>
        /// Gets or sets the maximum number of items to display on the control header.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1MultiSelect.MaxHeaderItems", "Gets or sets the maximum number of items to display on the control header.")]
        [DefaultValue(-1)]
        public int MaxHeaderItems
        {
            // -1, the default, turns off the header format; see IsHeaderFormatVisible.
            get
            {
                return this._multiSelectViewModel.MaxHeaderItems;
            }
            set
            {
                this._multiSelectViewModel.MaxHeaderItems = value;
            }
        }

        /// <summary>
        /// Gets or sets the string shown as a hint when the control is empty.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1TagEditor.Placeholder", "Gets or sets the string shown as a hint when the control is empty.")]
        [DefaultValue("")]
        public string Placeholder
        {
            // Hint text held by the view model; the tag editor swaps it with the editor element on
            // enter and leave.
            get
            {
                return this._multiSelectViewModel.Placeholder;
            }
            set
            {
                this._multiSelectViewModel.Placeholder = value;
            }
        }

        /// <summary>
        /// Gets or sets the index of the currently selected item in the drop-down list.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category("Data")]
        [C1Description("C1MultiSelect.SelectedIndex", "Gets or sets the index of the currently selected item in the drop-down list.")]
        public int SelectedIndex
        {
            // Derived, not stored: the Items index of the last entry in SelectedItems.
            get
            {
                if (this.Items != null && this.Items.Count > 0 && this.SelectedItems != null && this.SelectedItems.Count > 0)
                {
                    return this.Items.IndexOf(this.SelectedItems[this.SelectedItems.Count - 1]);
                }

                // Returned when there are no items or no selection.
                return -1;
            }

            // Only sets Selected on the item at that index; other items are not unselected here,
            // and no range check is made before the indexer.
            set
            {
                if (this.Items != null)
                {
                    this.Items[value].Selected = true;
                }
            }
        }

        /// <summary>
        /// Get or set the caption for Select All checkbox.
        /// </summary>
        [C1Category("Appearance"), C1Description("C1CheckList.SelectAllCaption", "Get or set the caption for Select All checkbox.")]
        [DefaultValue("")]
        public string SelectAllCaption
        {
            // Forwarded to the main check list only.
            get
            {
                return this._checkList.SelectAllCaption;
            }
            set
            {
                this._checkList.SelectAllCaption = value;
            }
        }

        /// <summary>
        /// Gets or sets the item that is currently selected in the drop-down list.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category("Data"), C1Description("C1MultiSelect.SelectedItem", "Gets or sets the item that is currently selected in the drop-down list.")]
        public C1CheckListItem SelectedItem
        {
            // Returns the last entry of SelectedItems, or null when nothing is selected.
            get
            {
                if (this.SelectedItems != null && this.SelectedItems.Count > 0)
                {
                    return this.SelectedItems[this.SelectedItems.Count - 1];
                }

                return null;
            }

            // A null value or an item not in Items is ignored; otherwise only its Selected flag is
            // set.
            set
            {
                if (this.Items != null && value != null && this.Items.Contains(value))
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
        [C1Category("Data")]
        [C1Description("C1MultiSelect.SelectedItems", "Gets the collection of selected items in the drop-down list.")]
        public C1CheckListSelectedItemCollection SelectedItems
        {
            // Live collection of the main check list.
            get
            {
                return this._checkList.SelectedItems;
            }
        }

        /// <summary>
        /// Represents the array of selected item values in this <see cref="C1CheckList"/>.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Category("Data"), C1Description("C1CheckList.SelectedValues", "Represents the array of selected item values in this C1CheckList.")]
        public object[] SelectedValues
        {
            // Taken from the main check list, so it follows BindingInfo's value member path.
            get
            {
                return this._checkList.SelectedValues;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating selection mode.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1MultiSelect.SelectionMode", "Gets or sets a value indicating selection mode.")]
        [DefaultValue(C1.Win.TreeView.SelectionMode.Multiple)]
        public C1.Win.TreeView.SelectionMode SelectionMode
        {
            // Selection mode of the main check list.
            get
            {
                return this._checkList.SelectionMode;
            }
            set
            {
                // The list is updated first, then the element learns whether the control is in
                // single mode.
                this._checkList.SelectionMode = value;
                // One and OneWithCheckBox both count as single; OnKeyDown applies the same test
                // for its Backspace handling.
                this._multiSelectElement.IsSingle = value == C1.Win.TreeView.SelectionMode.One || value == C1.Win.TreeView.SelectionMode.OneWithCheckBox;
            }
        }

        /// <summary>
        /// Defines a separator string to separate items in text mode.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1TagEditor.Separator", "Defines a separator string to separate items in text mode.")]
        [DefaultValue(",")]
        public string Separator
        {
            // Separator between items in text mode, kept in the view model.
            get
            {
                return this._multiSelectViewModel.Separator;
            }
            set
            {
                this._multiSelectViewModel.Separator = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether check boxes should be visible or not.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1CheckList.ShowCheckBoxes", "Gets or sets a value indicating whether check boxes should be visible or not.")]
        [DefaultValue(true)]
        public bool ShowCheckBoxes
        {
            // Affects only the main list; the suggest list keeps its check boxes hidden.
            get
            {
                return this._checkList.ShowCheckBoxes;
            }
            set
            {
                this._checkList.ShowCheckBoxes = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicates whether to show drop-down button.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1MultiSelect.ShowDropDownButton", "Gets or sets a value indicates whether to show drop-down button.")]
        [DefaultValue(true)]
        public bool ShowDropDownButton
        {
            // Stored in the view model, which the element reads when laying out.
            get
            {
                return this._multiSelectViewModel.ShowDropDownButton;
            }
            set
            {
                this._multiSelectViewModel.ShowDropDownButton = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicates whether to show remove button in each tag.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1TagEditor.ShowRemoveButton", "Gets or sets a value indicates whether to show remove button in each tag.")]
        [DefaultValue(true)]
        public bool ShowRemoveButton
        {
            // Per-tag remove buttons, controlled through the view model.
            get
            {
                return this._multiSelectViewModel.ShowRemoveButton;
            }
            set
            {
                this._multiSelectViewModel.ShowRemoveButton = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to show select all checkbox or not.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1CheckList.ShowSelectAll", "Gets or sets a value that indicates whether to show select all checkbox or not.")]
        [DefaultValue(false)]
        public bool ShowSelectAll
        {
            // Forwarded to the main check list.
            get
            {
                return this._checkList.ShowSelectAll;
            }
            set
            {
                this._checkList.ShowSelectAll = value;
            }
        }


        /// <summary>
        /// Get or set the caption for Unselect All checkbox.
        /// </summary>
        [C1Category("Appearance"), C1Description("C1CheckList.UnselectAllCaption", "Get or set the caption for Unselect All checkbox.")]
        [DefaultValue("")]
        public string UnselectAllCaption
        {
            // Forwarded to the main check list.
            get
            {
                return this._checkList.UnselectAllCaption;
            }
            set
            {
                this._checkList.UnselectAllCaption = value;
            }
        }

        /// <summary>
        /// Indicates whether a tag editor control automatically wraps tags to the beginning of the next line when necessary.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1TagEditor.TagWrap", "Indicates whether a tag editor control automatically wraps tags to the beginning of the next line when necessary.")]
        [DefaultValue(false)]
        public bool TagWrap
        {
            // Tag wrapping setting held in the view model.
            get
            {
                return this._multiSelectViewModel.TagWrap;
            }
            set
            {
                this._multiSelectViewModel.TagWrap = value;
            }
        }

        /// <summary>
        /// Gets or sets the text associated with the control.
        /// </summary>
        [DefaultValue("")]
        public override string Text
        {
            // Text comes from the element, not from Control's own text storage.
            get
            {
                return this._multiSelectElement.Text;
            }
            set
            {
                this._multiSelectElement.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control is read-only.
        /// </summary>
        [DefaultValue(false)]
        [C1Category("Behavior"), C1Description("C1MultiSelect.ReadOnly", "The value indicating whether text editor in the C1MultiSelect is read-only.")]
        public bool ReadOnly
        {
            // Read-only state held in the view model.
            get
            {
                return this._multiSelectViewModel.ReadOnly;
            }
            set
            {
                this._multiSelectViewModel.ReadOnly = value;
            }
        }
        #endregion Public Properties

        #region Internal Properties
        /// <summary>
        /// Internal access to the main drop-down for related types.
        /// </summary>
        internal C1MultiSelectDropDown MultiSelectDropDown
        {
            get
            {
                return this._multiSelectDropDown;
            }
        }

        /// <summary>
        /// Internal access to the suggest drop-down.
        /// </summary>
        internal C1MultiSelectDropDown AutoSuggestDropDown
        {
            get
            {
                return this._autoSuggestDropDown;
            }
        }

        /// <summary>
        /// Exposes the shared view model that both check lists are attached to.
        /// </summary>
        internal MultiSelectViewModel MultiSelectViewModel
        {
            get
            {
                return this._multiSelectViewModel;
            }
        }

        /// <summary>
        /// Root element; null after Dispose.
        /// </summary>
        internal MultiSelectElement MultiSelectElement
        {
            get
            {
                return this._multiSelectElement;
            }
        }

        /// <summary>
        /// IsEditing changes two rules: Escape closes the main drop-down only when it is false, and
        /// CanPlaceTag uses a different lookup when it is true.
        /// </summary>
        internal bool IsEditing
        {
            get
            {
                return _multiSelectElement.IsEditing;
            }
        }

        /// <summary>
        /// Visibility of the suggest drop-down; setting it goes through SetAutoSuggestDroppedDown,
        /// which closes the main drop-down first.
        /// </summary>
        internal bool AutoSuggestDroppedDown
        {
            get
            {
                return this._autoSuggestDropDown.Visible;
            }
            set
            {
                if (this.AutoSuggestDroppedDown != value)
                {
                    this.SetAutoSuggestDroppedDown(value);
                }
            }
        }
        #endregion

        #region Public Method

        /// <summary>
        /// Select all items in the drop-down list.
        /// </summary>
        public void SelectAll()
        {
            // Delegates to the main check list, whose SelectionChanged is then surfaced through
            // this control.
            _checkList.SelectAll();
        }

        /// <summary>
        /// Unselect all items in the drop-down list.
        /// </summary>
        public void UnselectAll()
        {
            // Delegates to the main check list.
            _checkList.UnselectAll();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Releases the resources used by the control.
        /// </summary>
        /// <param name="disposing">true if resources should be disposed; otherwise - false.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed cleanup runs only when disposing is true; base.Dispose is always called.
            if (disposing)
            {
                // Handlers are detached before each reference is dropped, so a list that outlives
                // this control does not call back into it.
                if (_checkList != null)
                {
                    _checkList.SelectionChanged -= this._checkList_SelectionChanged;
                    _checkList.KeyDown -= _checkList_KeyDown;
                    _checkList = null;
                }

                if (_autoSuggestCheckList != null)
                {
                    _autoSuggestCheckList.KeyDown -= _autoSuggestCheckList_KeyDown;
                    _autoSuggestCheckList = null;
                }

                // Element is disposed before the drop-downs that own the check lists it used.
                if (this._multiSelectElement != null)
                {
                    this._multiSelectElement.Dispose();
                    this._multiSelectElement = null;
                }

                if (this._multiSelectViewModel != null)
                {
                    this._multiSelectViewModel.AutoCompleting -= _multiSelectViewModel_AutoCompleting;
                    this._multiSelectViewModel = null;
                }

                if (this._autoSuggestDropDown != null)
                {
                    this._autoSuggestDropDown.Dispose();
                    this._autoSuggestDropDown = null;
                }

                if (this._multiSelectDropDown != null)
                {
                    this._multiSelectDropDown.Dispose();
                    this._multiSelectDropDown = null;
                }

                // The provider's handler is removed before the provider is disposed.
                if (this._themeProvider != null)
                {
                    this._themeProvider.PropertyChanged -= _themeProvider_PropertyChanged;
                    this._themeProvider.Dispose();
                    this._themeProvider = null;
                }

                // Only the event handlers are detached from the view here; the view itself is not
                // disposed in this method.
                if (this.XView != null)
                {
                    this.XView.EnabledChanged -= XView_EnabledChanged;
                    this.XView.Enter -= XView_Enter;
                    this.XView.Leave -= XView_Leave;
                }
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Protected properties & methods

        /// <summary>
        /// Occurs when the control is enabled or disabled.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            // Base first, then the element copies the new Enabled value.
            base.OnEnabledChanged(e);
            this._multiSelectElement.Enabled = this.Enabled;
        }

        /// <summary>
        /// Occurs when the <see cref="P:System.Windows.Forms.Control.RightToLeft"/> property value changes.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"></see> that contains the event data.</param>
        protected override void OnRightToLeftChanged(EventArgs e)
        {
            // Each target is checked for null because Dispose sets these fields to null.
            if (this._multiSelectElement != null)
            {
                this._multiSelectElement.SetRightToLeft(this.RightToLeft);
            }

            if (this._checkList != null)
            {
                this._checkList.RightToLeft = this.RightToLeft;
            }

            if (this._autoSuggestCheckList != null)
            {
                this._autoSuggestCheckList.RightToLeft = this.RightToLeft;
            }

            // Base runs last, after the element and both lists already have the new direction.
            base.OnRightToLeftChanged(e);
        }

        /// <summary>
        /// Raises the SelectionChanged event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected internal virtual void OnSelectionChanged(EventArgs e)
        {
            // Raised for every selection change of the main check list.
            if (this.SelectionChanged != null)
            {
                this.SelectionChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the StylesChanged event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected void OnStylesChanged(EventArgs e)
        {
            // Raised after the element has refreshed its styles.
            if (this.StylesChanged != null)
            {
                this.StylesChanged(this, e);
            }
        }

        /// <summary>
        /// Occurs when a key changes state from up to down.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.KeyEventArgs" /> that contains the event data.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Drop-down keys are handled first; Handled is then only ever raised to true below.
            e.Handled = this.UpdateDropDown(e.KeyCode);

            // Only tag mode with single selection gets extra handling, and only while an item is
            // selected.
            if (this.DisplayMode == DisplayMode.Tag)
            {
                if (this.SelectionMode == C1.Win.TreeView.SelectionMode.One || this.SelectionMode == C1.Win.TreeView.SelectionMode.OneWithCheckBox)
                {
                    if (this.SelectedItems.Count > 0)
                    {
                        this.HandleKeyDown(e);

                        // Example: with one tag shown, Backspace unselects it, which clears the
                        // tag.
                        if (e.KeyCode == Keys.Back && this.SelectedItems.Count == 1) // Backspace
                        {
                            this.SelectedItems[0].Selected = false;
                            e.Handled = true;
                        }
                    }
                }
            }

            // Base still runs, so KeyDown subscribers see the key even when it was handled.
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Raise the KeyDown event (internal).
        /// </summary>
        /// <param name="e">Event data.</param>
        internal void RaiseKeyDown(KeyEventArgs e)
        {
            // Lets inner elements route a key through this control's full OnKeyDown path.
            this.OnKeyDown(e);
        }

        /// <summary>
        /// These Raise methods let child parts report input as events of this control.
        /// </summary>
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

        /// <summary>
        /// Null check allows a call after Dispose, which leaves the element null.
        /// </summary>
        internal void FinishEditing()
        {
            if (_multiSelectElement != null)
            {
                _multiSelectElement.FinishEditing();
            }
        }

        /// <summary>
        /// Forwarded to the element.
        /// </summary>
        internal bool CanPlaceEditingTag()
        {
            return this._multiSelectElement.CanPlaceEditingTag();
        }

        /// <summary>
        /// Not editing: a match must come from GetNotSelectedEnabledItem; editing: any match from
        /// GetItem is enough.
        /// </summary>
        internal bool CanPlaceTag(string tagText)
        {
            return (!this.IsEditing && this._checkList.GetNotSelectedEnabledItem(tagText, true) != null)
                || (this.IsEditing && this._checkList.GetItem(tagText, 0, true) != null);
        }

        /// <summary>
        /// Maps tag text to the matching item's DisplayText, or null when no item matches.
        /// </summary>
        internal string GetItemTextByTag(string tagText)
        {
            var item = this._checkList.GetItem(tagText, 0, true);
            return item != null ? item.DisplayText : null;
        }

        /// <summary>
        /// True when GetNotSelectedEnabledItem finds a match for the text.
        /// </summary>
        internal bool HasNotSelectedTag(string tagText)
        {
            return this._checkList.GetNotSelectedEnabledItem(tagText, false) != null;
        }

        /// <summary>
        /// Works only while the main drop-down is open; otherwise nothing changes.
        /// </summary>
        internal void FindTextInDropDown(string text)
        {
            if (this.DroppedDown)
            {
                var foundItem = this._checkList.FindNotCheckedItem(text, false);
                if (foundItem != null)
                {
                    // The previous highlight is cleared only when it is another item and not
                    // selected, so selected items keep their state.
                    if (_itemForFind != null && _itemForFind != foundItem && !_itemForFind.Selected)
                    {
                        this._checkList.SetItemHotState(_itemForFind, false);
                        _itemForFind = null;
                    }

                    // The new match is highlighted, focused and scrolled into view.
                    _itemForFind = foundItem;
                    this._checkList.SetItemHotState(_itemForFind, true);
                    this._checkList.SetItemFocus(_itemForFind);
                    this._checkList.ScrollToItem(_itemForFind);
                }
                else if (_itemForFind != null && !_itemForFind.Selected)
                {
                    // No match: the unselected previous item loses its highlight and the list
                    // loses its focused item.
                    this._checkList.SetItemHotState(_itemForFind, false);
                    this._checkList.SetItemFocus(null);
                    _itemForFind = null;
                }
            }
        }

        /// <summary>
        /// Alt+Up closes, Alt+Down toggles, Enter while open goes to the check list, Escape while
        /// closed drops suggestions and restores the editor text; Escape while open is handled by
        /// UpdateDropDown instead.
        /// </summary>
        internal void HandleKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up && e.Alt)
            {
                this.DroppedDown = false;
            }
            else if (e.KeyCode == Keys.Down && e.Alt)
            {
                this.DroppedDown = !this.DroppedDown;
            }
            else if (e.KeyCode == Keys.Enter && this.DroppedDown)
            {
                _checkList.HandleKeyDown(e);
            }
            else if (e.KeyCode == Keys.Escape && !this.DroppedDown)
            {
                this.SetAutoSuggestDroppedDown(false);
                _tagEditorElement.RestoreEditorText();
            }
        }

        /// <summary>
        /// Element styles are refreshed before StylesChanged, so handlers see the updated look.
        /// </summary>
        void _themeProvider_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.UpdateTheme();
            this.OnStylesChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Property names are matched as string literals, so renaming a binding property also needs
        /// the matching case updated here.
        /// </summary>
        void BindingInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "DataSource":
                    // Data source, data member, checked and disabled paths reach only the main
                    // list.
                    this._checkList.BindingInfo.DataSource = this._bindingInfo.DataSource;
                    break;
                case "DataMember":
                    this._checkList.BindingInfo.DataMember = this._bindingInfo.DataMember;
                    break;
                case "CheckedMemberPath":
                    this._checkList.BindingInfo.CheckedMemberPath = this._bindingInfo.CheckedMemberPath;
                    break;
                case "DisabledMemberPath":
                    this._checkList.BindingInfo.DisabledMemberPath = this._bindingInfo.DisabledMemberPath;
                    break;
                case "DisplayMemberPath":
                    this._checkList.BindingInfo.DisplayMemberPath = this._bindingInfo.DisplayMemberPath;
                    // Display and value paths go to both lists so suggestions show the same text
                    // and values.
                    this._autoSuggestCheckList.BindingInfo.DisplayMemberPath = this._bindingInfo.DisplayMemberPath;
                    break;
                case "ValueMemberPath":
                    this._checkList.BindingInfo.ValueMemberPath = this._bindingInfo.ValueMemberPath;
                    this._autoSuggestCheckList.BindingInfo.ValueMemberPath = this._bindingInfo.ValueMemberPath;
                    break;
                case "TagsDataSource":
                    // Tag binding belongs to the view model, not to either list.
                    this._multiSelectViewModel.TagsDataSource = this._bindingInfo.TagsDataSource;
                    break;
                case "TagsMemberPath":
                    this._multiSelectViewModel.TagsMemberPath = this._bindingInfo.TagsMemberPath;
                    break;
                default:
                    // Unknown property names are ignored.
                    break;
            }
        }

        private void _checkList_SelectionChanged(object sender, EventArgs e)
        {
            // Re-raises the check list's change as this control's SelectionChanged.
            this.OnSelectionChanged(e);
        }

        private void _multiSelectViewModel_AutoCompleting(object sender, AutoCompletingEventArgs e)
        {
            // Example: Suggest or SuggestAppend with no cancel opens the list; Append, None or a
            // cancelled event closes it.
            this.SetAutoSuggestDroppedDown(!e.Cancel &&
                (this.AutoCompleteMode == AutoCompleteMode.Suggest || this.AutoCompleteMode == AutoCompleteMode.SuggestAppend));
        }

        private void XView_EnabledChanged(object sender, EventArgs e)
        {
            // Keeps the element's Enabled in step with the view.
            _multiSelectElement.Enabled = this.XView.Enabled;
        }

        private void XView_Enter(object sender, EventArgs e)
        {
            // Shows the editor in place of the placeholder, then moves focus into the text box
            // when HasParentControlFocus reports true.
            _tagEditorElement.ReplacePlaceholderToEditorElement();

            if (_tagEditorElement.HasParentControlFocus())
            {
                _tagEditorElement.SetTextboxFocus();
            }
        }

        private void XView_Leave(object sender, EventArgs e)
        {
            // Puts the placeholder back when focus leaves.
            _tagEditorElement.ReplaceEditorElementToPlaceholder();
        }

        private void _autoSuggestCheckList_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys pressed inside the suggest list follow the same drop-down rules.
            e.Handled = this.UpdateDropDown(e.KeyCode);
        }

        private void _checkList_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys pressed inside the main list follow the same drop-down rules.
            e.Handled = this.UpdateDropDown(e.KeyCode);
        }

        /// <summary>
        /// Returns true when the key was consumed. Main open: F4, or Escape while not editing,
        /// closes it, and an arrow or page key with no focused item focuses the first item. Suggest
        /// open: the same focus rule applies to its list. Both closed: F4 opens the main drop-down.
        /// Example: both closed, Down gives false and leaves the key to the editor.
        /// </summary>
        private bool UpdateDropDown(Keys key)
        {
            if (this.DroppedDown)
            {
                if ((!this.IsEditing && key == Keys.Escape) || key == Keys.F4)
                {
                    this.DroppedDown = false;
                    return true;
                }
                if ((key == Keys.Down || key == Keys.Up || key == Keys.PageDown || key == Keys.PageUp)
                    && this._checkList.GetFocusedNode() == null)
                {
                    this._checkList.SetFirstItemFocus();
                    return true;
                }
            }
            else if (this.AutoSuggestDroppedDown)
            {
                if ((key == Keys.Down || key == Keys.Up || key == Keys.PageDown || key == Keys.PageUp)
                    && this._autoSuggestCheckList.GetFocusedNode() == null)
                {
                    this._autoSuggestCheckList.SetFirstItemFocus();
                    return true;
                }
            }
            else if (key == Keys.F4)
            {
                this.DroppedDown = true;
                return true;
            }

            return false;

        }

        private void UpdateTheme()
        {
            // Element restyles from the provider's current theme.
            _multiSelectElement.UpdateStyles();
        }

        private void SetDroppedDown(bool droppedDown)
        {
            if (droppedDown)
            {
                // The suggest drop-down is closed first so the two never show together.
                if (this.AutoSuggestDroppedDown)
                {
                    this.AutoSuggestDroppedDown = false;
                }
                this._multiSelectDropDown.Show();
            }
            else
            {
                // Hiding does not touch the suggest drop-down.
                this._multiSelectDropDown.Hide();
            }
        }

        private void SetAutoSuggestDroppedDown(bool droppedDown)
        {
            if (droppedDown)
            {
                // Closing the main drop-down keeps the two mutually exclusive.
                if (this.DroppedDown)
                {
                    this.DroppedDown = false;
                }
                // Styles are copied on every show, so theme changes made since the last open carry
                // over.
                this._autoSuggestCheckList.ApplyStyles(this._checkList);
                this._autoSuggestDropDown.Show();
            }
            else
            {
                // Only the suggest drop-down is hidden.
                this._autoSuggestDropDown.Hide();
            }
        }

        private void HideBorder()
        {
            // No border from the host or from the element.
            this.XView.BorderStyle = BorderStyle.None;
            this._multiSelectElement.HideBorder();
        }

        private void Set3DBorder()
        {
            // 3D border from the host view; the element's own border is hidden so it does not draw
            // twice.
            this.XView.BorderStyle = BorderStyle.Fixed3D;
            this._multiSelectElement.HideBorder();
        }

        private void SetThemedBorder()
        {
            // Themed border drawn by the element; the host view draws none.
            this.XView.BorderStyle = BorderStyle.None;
            this._multiSelectElement.ShowBorder();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            // Base first; the font then goes to the tag editor, the check list and its item styles
            // so all parts match.
            base.OnFontChanged(e);
            var selectedFont = this.Font;
            this._multiSelectElement.TagEditor.Font = selectedFont;
            // The provider can be null after Dispose.
            if (_themeProvider != null)
            {
                this._themeProvider.CheckList.Font = selectedFont;
                (this._themeProvider.CheckList.Styles as CheckListItemStyles).Font = selectedFont;
            }
        }

        /// <summary>
        /// Alt+Up and Alt+Down stay with the text box's KeyDown: Mono's form would take them for a focus
        /// move, where .NET leaves arrows with Alt to the control.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Returning false skips dialog processing for these two chords only.
            if (keyData == (Keys.Alt | Keys.Down) || keyData == (Keys.Alt | Keys.Up))
                return false;
            // All other keys get the default dialog handling.
            return base.ProcessDialogKey(keyData);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            // Shift+Tab asks the parent to select the previous control; true is returned only when
            // that move succeeded and focus has left this control, so the key is not processed a
            // second time.
            if (keyData == (Keys.Tab | Keys.Shift) && this.Parent != null &&
                this.Parent.SelectNextControl(this, false, true, true, true) && !this.ContainsFocus)
            {
                return true;
            }

            // Every other key is reported as not an input key, without calling the base method.
            return false;
        }
        #endregion

        #region C1ThemeControl members

        /// <summary>
        /// A non-null theme forces FixedSingle so the themed border shows; null leaves the border
        /// as it is. Provider work is bracketed by BeginUpdate and EndUpdate, and the suggest list
        /// is themed after that.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object newTheme)
        {
            if (newTheme != null)
            {
                this.BorderStyle = BorderStyle.FixedSingle;
            }

            this._themeProvider.BeginUpdate();
            this._themeProvider.CheckList.ThemeChanged(newTheme);
            this._themeProvider.TagEditorThemeProvider.ApplyTheme(newTheme);
            this._themeProvider.ApplyTheme(newTheme);
            this._themeProvider.EndUpdate();
            this._autoSuggestCheckList.ThemeChanged(newTheme);
        }
        #endregion
    }
}
