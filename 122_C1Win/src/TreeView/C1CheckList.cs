/*
 * Implements a check list control that hosts an inner tree view, C1TreeViewInternal, set up as a
 * flat multi-select list with check boxes, a hidden value column and a header check box that
 * selects or unselects all items. The outer control forwards most of its public properties to the
 * inner tree view. It rebuilds its Items collection from the tree's node changes and keeps
 * SelectedItems in step with node selection. Inside the tree view a node's Checked and Selected
 * flags are copied into each other, and a nesting counter folds bursts of selection changes into
 * one MultipleSelectionChanged, which the outer control raises as SelectionChanged. Styles are
 * rebuilt from system colors and then overridden from a theme proxy, which is set only while
 * ApplyTheme runs.
 */
using C1.C1Localization;
using C1.Util.Licensing;
using C1.Win.TreeView.Design;
using C1.Win.TreeView.Localization;
using C1.Win.TreeView.Styles;
using C1.Win.TreeView.Util;
using C1.Win.Themes.Shared;
using SmartAssembly.Attributes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using System.Security.Permissions;
using System.Windows.Forms;

namespace C1.Win.TreeView
{
    /// <summary>
    /// Represents a list-based control with optional check boxes for each item, different selection modes and ability to select/unselect all items.
    /// </summary>
    [C1Description("C1CheckList", "Represents a list-based control with optional check boxes for each item, different selection modes and ability to select/unselect all items.")]
    [ToolboxBitmapAttribute(typeof(C1CheckList), "C1CheckList.png")]
    [LicenseProviderAttribute()]
    [ToolboxItem(true)]
    [Designer("C1.Win.TreeView.Design.C1CheckListDesigner")]
    public class C1CheckList : C1.Framework.XViewHost, C1.Win.Themes.Shared.IC1ThemeControl
    {
        #region Fields

        /// <summary>
        /// Inner tree view that does the actual display and input handling; the outer control
        /// subscribes to its events in InitializeComponent and unsubscribes in Dispose.
        /// </summary>
        internal class C1TreeViewInternal : C1TreeView
        {
            #region Fields

            /// <summary>
            /// Theme proxy read by the Init*Style methods; it is non-null only inside ApplyTheme,
            /// so any style reload outside that call falls back to system colors.
            /// </summary>
            private C1ThemeProxy _tp;
            private string _themePath;
            /// <summary>
            /// Nesting depth of SuspendMultiSelection calls; while above zero,
            /// OnMultipleSelectionChanged records changes instead of raising the event.
            /// </summary>
            private int _stopMultipleSelectionChanged;
            /// <summary>
            /// Set by OnMultipleSelectionChanged whenever a change occurs, so ResumeMultiSelection
            /// knows whether a deferred event is owed when the depth returns to zero.
            /// </summary>
            private bool _selectionWasChanged;

            /// <summary>
            /// Prefix for theme keys, for example this prefix plus "Default\\ForeColor" gives the
            /// key for the default fore color.
            /// </summary>
            private readonly string c_defaultThemePath = "C1TreeView\\C1CheckList\\";
            #endregion

            #region Ctor

            public C1TreeViewInternal()
                : base()
            {
                // With these settings every node shows a check box and a click on the header row
                // can be selected, which is where the select-all check box lives.
                AutoCheckChildNodes = true;
                MoveDownByEnter = false;
                CanSelectHeader = true;
                CheckBoxes = true;

                // Column 0 is the visible text column; its DisplayFieldName is filled later from
                // BindingInfo, and AutoWidth is later toggled by OnStylesChanged.
                var column = Columns[0];
                column.DisplayFieldName = "";
                column.Name = "c1TreeColumn";
                column.IsTypedEditor = false;
                column.AutoWidth = true;

                // Column 1 holds the bound value and stays hidden; BindingInfo_PropertyChanged
                // sets its DisplayFieldName from ValueMemberPath.
                var valueColumn = Columns.Add("Value");
                valueColumn.Visible = false;

                this.Dock = DockStyle.Fill;
                this.HeaderCheckBox.Visible = true;
                this.IsFocusSynchronizedWithSelection = false;
                this.Name = "_treeView";
                // Starts in Multi mode with no modifier, matching the outer control's default
                // SelectionMode.Multiple as mapped in its SelectionMode setter.
                this.SelectionMode = C1TreeViewSelectionMode.Multi;
                this.SelectionModifier = C1.Win.TreeView.SelectionModifier.None;
                this.ShowColumnHeaders = false;
                this.ExtendLastColumn = true;

                // LoadStyles builds the default style set and ResetStyles applies it and hooks
                // Styles.Selected; at this point no theme proxy is set, so system colors are used.
                LoadStyles();
                ResetStyles();

                // Pairs with OnHeaderCheckStateChanging: the suspension opened there is closed
                // when the header check box reports a property change.
                HeaderCheckBox.PropertyChanged += HeaderCheckBox_PropertyChanged;
            }

            protected override void Dispose(bool disposing)
            {
                // Unhooks the handler that ResetStyles attached to the current Selected style.
                if(disposing && Styles != null && Styles.Selected != null)
                {
                    Styles.Selected.PropertyChanged -= Styles_PropertyChanged;
                }
                base.Dispose(disposing);
            }
            #endregion

            #region Events

            public event EventHandler<C1TreeViewEventArgs> ItemValueChanged;

            /// <summary>
            /// Raised from OnBoundItemChanged; the outer control maps the node to its item and
            /// raises its own ItemValueChanged.
            /// </summary>
            protected void OnItemValueChanged(C1TreeViewEventArgs e)
            {
                ItemValueChanged?.Invoke(this, e);
            }

            #endregion

            #region Public Methods

            /// <summary>
            /// Radio mode is encoded as Single selection with the Ctrl modifier, the pair the outer
            /// SelectionMode setter writes for SelectionMode.Radio.
            /// </summary>
            public bool IsRadioMode
            {
                get
                {
                    return SelectionMode == C1TreeViewSelectionMode.Single &&
                        SelectionModifier == SelectionModifier.Ctrl;
                }
            }

            /// <summary>
            /// Update selection of the treeview based on Checked flag of the nodes.
            /// </summary>
            public void UpdateSelection()
            {
                // Suspending around the loop turns any number of node selection changes into at
                // most one MultipleSelectionChanged, raised by ResumeMultiSelection.
                SuspendMultiSelection();

                foreach (var node in Nodes)
                {
                    // Only top-level nodes are visited; selection is made equal to the check state
                    // of each.
                    node.Selected = node.Checked;
                }

                ResumeMultiSelection();
            }

            /// <summary>
            /// Pushes one item's Selected flag into its node, under suspension so at most one
            /// selection event results.
            /// </summary>
            public void UpdateSelection(C1CheckListItem item)
            {
                SuspendMultiSelection();

                item.Node.Selected = item.Selected;

                ResumeMultiSelection();
            }

            /// <summary>
            /// Pushes each item's Selected flag into its node; an empty sequence changes nothing
            /// and raises no event.
            /// </summary>
            public void UpdateSelection(IEnumerable<C1CheckListItem> items)
            {
                SuspendMultiSelection();

                foreach (var item in items)
                {
                    item.Node.Selected = item.Selected;
                }

                ResumeMultiSelection();
            }

            /// <summary>
            /// Enables or disables the first child of the column presenter, which holds the header
            /// check box row.
            /// </summary>
            public void SetHeaderEnabled(bool enabled)
            {
                var columnPresenter = GetColumnPresenter();
                if (columnPresenter.HasChildren)
                {
                    columnPresenter.Children[0].Enabled = enabled;
                }
            }

            /// <summary>
            /// Entering the outermost level clears the pending flag, so only changes made during
            /// this suspension cause the event on resume.
            /// </summary>
            public void SuspendMultiSelection()
            {
                if (_stopMultipleSelectionChanged == 0)
                {
                    _selectionWasChanged = false;
                }
                ++_stopMultipleSelectionChanged;
            }

            /// <summary>
            /// The event is raised once, when the depth reaches zero and a change was recorded.
            /// Example: two Suspend calls, three node changes, two Resume calls give one
            /// MultipleSelectionChanged, raised on the second Resume.
            /// </summary>
            public void ResumeMultiSelection()
            {
                --_stopMultipleSelectionChanged;
                if(_stopMultipleSelectionChanged <= 0 && _selectionWasChanged)
                {
                    // The depth is set back to zero here, so an extra Resume with a pending change
                    // still leaves a usable zero count.
                    _stopMultipleSelectionChanged = 0;
                    _selectionWasChanged = false;
                    // Calls the override, which sees a zero depth and forwards the event to the
                    // base tree view.
                    OnMultipleSelectionChanged(EventArgs.Empty);
                }
            }

            #endregion

            #region Internal Properties
            /// <summary>
            /// Background color of the Default cell style from the last LoadStyles; the outer
            /// control treats it as the default BackColor for serialization and reset.
            /// </summary>
            public Color DefaultBackColorInternal { get; set; }

            public string ThemePath
            {
                get
                {
                    // A null path falls back to the built-in prefix, so theme keys always have a
                    // prefix.
                    return _themePath ?? c_defaultThemePath;
                }
                set
                {
                    // Changing the path reloads and reapplies styles; since no theme proxy is set
                    // outside ApplyTheme, this reload uses system colors only.
                    if (_themePath != value)
                    {
                        _themePath = value;
                        LoadStyles();
                        ResetStyles();
                    }
                }
            }
            #endregion

            #region Private Methods
            /// <summary>
            /// Copies the Selected colors into UnfocusedSelected whenever Selected changes, so
            /// selected rows look the same with or without focus.
            /// </summary>
            private void Styles_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                Styles.UnfocusedSelected.ForeColor = Styles.Selected.ForeColor;
                Styles.UnfocusedSelected.BackColor = Styles.Selected.BackColor;
            }

            /// <summary>
            /// The proxy is stored only for the reload, so each Init*Style call reads theme values;
            /// a null proxy restores system defaults.
            /// </summary>
            public void ApplyTheme(C1ThemeProxy tp)
            {
                _tp = tp;
                LoadStyles();
                ResetStyles();
                _tp = null;
            }

            /// <summary>
            /// Exposes the base ShouldSerializeStyles to the outer control, which uses it as its
            /// own ShouldSerializeStyles.
            /// </summary>
            public bool ShouldSerializeStylesProperty()
            {
                return ShouldSerializeStyles();
            }

            /// <summary>
            /// Detaching before the base reset and attaching after keeps exactly one subscription
            /// on the Selected style, even if the reset replaces that style object.
            /// </summary>
            public void ResetStyles()
            {
                Styles.Selected.PropertyChanged -= Styles_PropertyChanged;
                base.ResetStyles();
                Styles.Selected.PropertyChanged += Styles_PropertyChanged;
            }

            protected override void OnStylesChanged(EventArgs e)
            {
                base.OnStylesChanged(e);
                // Only a WordWrap change touches column width, and it reads the property name from
                // the event data, so it expects PropertyChangedEventArgs.
                if ((e as PropertyChangedEventArgs).PropertyName == "WordWrap")
                {
                    // Auto width is kept only when neither cells nor the column header wrap text;
                    // with wrapping on, the column width no longer follows the text.
                    Columns[0].AutoWidth = !Styles.WordWrap && !Styles.ColumnHeader.WordWrap;
                }
            }

            private void LoadStyles()
            {
                // Builds a fresh style set every time, so earlier theme values never carry over
                // into a reload.
                var styles = new TreeViewStyles();

                InitCellStyles(styles);
                InitHeaderStyle(styles.ColumnHeader);

                // The inner tree view draws no border or lines of its own, and check boxes default
                // to the Windows10 style.
                styles.Border = 0;
                styles.BorderStyle = C1TreeViewBorderStyle.None;
                styles.ShowLines = false;
                styles.CheckBoxStyle = CheckBoxStyle.Windows10;

                // The control's BackColor and the remembered default are both taken from the
                // Default cell style just built.
                this.BackColor = DefaultBackColorInternal = styles.Default.BackColor;

                if (_tp != null)
                {
                    string path = ThemePath;
                    styles.CheckBoxStyle = _tp.GetEnum(path + "Common\\CheckBoxStyle", styles.CheckBoxStyle);
                    // The theme border color falls back to the current BorderColor when the key is
                    // missing.
                    styles.BorderColor = _tp.GetColor(path + "Common\\BorderColor", BorderColor);
                }

                // Installs the new set as the default styles; callers then call ResetStyles to
                // apply it.
                SetDefaultStyles(styles);
            }

            private void ApplyBrush(NodeCellStyle style, string path)
            {
                // Looks up the BBProvider property by reflection, whatever its visibility; if the
                // style type has none, the brush is left as set by the caller.
                var bbProp = style.GetType().GetProperty("BBProvider", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
                if(bbProp != null)
                {
                    var provider = (C1.Framework.BackgroundBrushProvider)bbProp.GetValue(style, null);
                    // Applies the theme brush at the given key to the style's background provider.
                    _tp.ApplyBrush(provider, path);
                }
            }

            private void InitCellStyles(TreeNodeCellStyles styles)
            {
                InitDefaultStyle(styles.Default);
                InitHotStyle(styles.Hot);
                InitSelectedStyle(styles.Selected);
                // UnfocusedSelected first receives the Selected settings and is then overwritten
                // by its own initializer on the next lines.
                InitSelectedStyle(styles.UnfocusedSelected);
                InitHotSelectedStyle(styles.HotSelected);
                InitUnfocusedSelectedStyle(styles.UnfocusedSelected);
                InitDisabledStyle(styles.Disabled);

                // Theme values for font, alignment and word wrap apply to the whole cell style
                // set, each falling back to the value already present.
                if (_tp != null)
                {
                    string path = ThemePath;
                    styles.Font = _tp.GetThemedFont(path + "Common\\Font", styles.Font);
                    styles.HorizontalAlign = _tp.GetEnum<HorizontalAlignment>(path + "Common\\HorizontalAlign", styles.HorizontalAlign);
                    styles.VerticalAlign = _tp.GetEnum<System.Windows.Forms.VisualStyles.VerticalAlignment>(path + "Common\\VerticalAlign", styles.VerticalAlign);
                    styles.WordWrap = _tp.GetBool(path + "Common\\WordWrap", styles.WordWrap);
                }
            }

            /// <summary>
            /// Each Init*Style method follows the same pattern: system colors first, then the
            /// theme's background brush and fore color under its own key when a proxy is set.
            /// </summary>
            private void InitDefaultStyle(NodeCellStyle style)
            {
                style.BackColor = SystemColors.Window;
                style.ForeColor = SystemColors.ControlText;

                if (_tp != null)
                {
                    string path = ThemePath;
                    ApplyBrush(style, path + "Default\\Background");
                    style.ForeColor = _tp.GetColor(path + "Default\\ForeColor", style.ForeColor);
                }
            }

            /// <summary>
            /// Disabled rows use the control color and gray text unless the theme's "Disabled" keys
            /// override them.
            /// </summary>
            private void InitDisabledStyle(NodeCellStyle style)
            {
                style.BackColor = SystemColors.Control;
                style.ForeColor = SystemColors.GrayText;

                if (_tp != null)
                {
                    string path = ThemePath;
                    ApplyBrush(style, path + "Disabled\\Background");
                    style.ForeColor = _tp.GetColor(path + "Disabled\\ForeColor", style.ForeColor);
                }
            }

            /// <summary>
            /// Hot (hover) rows keep the normal window colors by default, so hover changes nothing
            /// unless the theme defines "Hot" values.
            /// </summary>
            private void InitHotStyle(NodeCellStyle style)
            {
                style.BackColor = SystemColors.Window;
                style.ForeColor = SystemColors.ControlText;

                if (_tp != null)
                {
                    string path = ThemePath;
                    ApplyBrush(style, path + "Hot\\Background");
                    style.ForeColor = _tp.GetColor(path + "Hot\\ForeColor", style.ForeColor);
                }
            }

            /// <summary>
            /// Used for both Selected and, before its own initializer runs, UnfocusedSelected.
            /// </summary>
            private void InitSelectedStyle(NodeCellStyle style)
            {
                style.BackColor = SystemColors.Highlight;
                style.ForeColor = SystemColors.HighlightText;

                if (_tp != null)
                {
                    string path = ThemePath;
                    ApplyBrush(style, path + "Selected\\Background");
                    style.ForeColor = _tp.GetColor(path + "Selected\\ForeColor", style.ForeColor);
                }
            }

            /// <summary>
            /// Hovering over a selected row keeps the highlight colors by default.
            /// </summary>
            private void InitHotSelectedStyle(NodeCellStyle style)
            {
                style.BackColor = SystemColors.Highlight;
                style.ForeColor = SystemColors.HighlightText;

                if (_tp != null)
                {
                    string path = ThemePath;
                    ApplyBrush(style, path + "HotSelected\\Background");
                    style.ForeColor = _tp.GetColor(path + "HotSelected\\ForeColor", style.ForeColor);
                }
            }

            /// <summary>
            /// Defaults match Selected; the theme may give unfocused selection its own look under
            /// "UnfocusedSelected".
            /// </summary>
            private void InitUnfocusedSelectedStyle(NodeCellStyle style)
            {
                style.BackColor = SystemColors.Highlight;
                style.ForeColor = SystemColors.HighlightText;

                if (_tp != null)
                {
                    string path = ThemePath;
                    ApplyBrush(style, path + "UnfocusedSelected\\Background");
                    style.ForeColor = _tp.GetColor(path + "UnfocusedSelected\\ForeColor", style.ForeColor);
                }
            }

            /// <summary>
            /// The header row hosts the select-all check box and caption; the theme can set its
            /// background, colors, alignment, wrapping and font.
            /// </summary>
            private void InitHeaderStyle(HeaderStyle style)
            {
                style.BackColor = SystemColors.Window;
                style.ForeColor = SystemColors.ControlText;

                if (_tp != null)
                {
                    string path = ThemePath;
                    ApplyBrush(style, path + "Header\\Background");
                    style.ForeColor = _tp.GetColor(path + "Header\\ForeColor", style.ForeColor);
                    style.HorizontalAlign = _tp.GetEnum<HorizontalAlignment>(path + "Header\\HorizontalAlign", style.HorizontalAlign);
                    style.VerticalAlign = _tp.GetEnum<System.Windows.Forms.VisualStyles.VerticalAlignment>(path + "Header\\VerticalAlign", style.VerticalAlign);
                    style.WordWrap = _tp.GetBool(path + "Header\\WordWrap", style.WordWrap);
                    style.Font = _tp.GetThemedFont(path + "Header\\Font", style.Font);
                }
            }

            protected override void OnNodeCheckBoxClick(C1TreeViewCheckBoxEventArgs e)
            {
                // The click is marked handled before the base handler runs.
                e.Handled = true;
                base.OnNodeCheckBoxClick(e);   
            }

            protected override void OnBoundItemChanged(C1TreeViewEventArgs e)
            {
                base.OnBoundItemChanged(e);

                // A bound item's change makes the node's selection match its check state, then
                // ItemValueChanged is raised for the outer control.
                e.Node.Selected = e.Node.Checked;

                OnItemValueChanged(e);
            }

            protected override void OnSelectionChanged(C1TreeViewEventArgs e)
            {
                // Copies selection into the check box before the base handler runs, so listeners
                // already see matching Checked and Selected values.
                e.Node.Checked = e.Node.Selected;
                base.OnSelectionChanged(e);
            }

            protected override void OnCheckStateChanged(C1TreeViewEventArgs e)
            {
                // Copies the check state into selection under suspension, so checking a node
                // raises at most one MultipleSelectionChanged; the base handler runs after the
                // event is raised.
                SuspendMultiSelection();
                {
                    e.Node.Selected = e.Node.Checked;
                }
                ResumeMultiSelection();
                base.OnCheckStateChanged(e);
            }

            protected override void OnHeaderCheckStateChanging(System.ComponentModel.CancelEventArgs e)
            {
                // Opens a suspension for the whole header toggle, so checking or unchecking all
                // nodes gives a single selection event; HeaderCheckBox_PropertyChanged closes it.
                SuspendMultiSelection();
                base.OnHeaderCheckStateChanging(e);
            }

            private void HeaderCheckBox_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                // Closes the suspension opened in OnHeaderCheckStateChanging and raises the
                // deferred selection event if any node changed.
                ResumeMultiSelection();
            }

            protected override void OnMultipleSelectionChanged(EventArgs e)
            {
                // The change is always recorded, so a suspended change is raised later by
                // ResumeMultiSelection.
                _selectionWasChanged = true;
                if(_stopMultipleSelectionChanged == 0)
                {
                    base.OnMultipleSelectionChanged(e);
                }
            }

            protected override void OnKeyDown(KeyEventArgs e)
            {
                // Keyboard handling for the focused element runs before the base handler; if it
                // handles the key, the base handler gets it marked as handled.
                HandleFocusedElementKeyDown(e, FocusedElement);
                base.OnKeyDown(e);
            }

            internal void HandleFocusedElementKeyDown(KeyEventArgs e, C1.Framework.Element focusedElement)
            {
                // A key already handled elsewhere is left alone.
                if (e.Handled)
                {
                    return;
                }

                if (focusedElement != null && focusedElement.HostControl != null)
                {
                    var columnPresenter = GetColumnPresenter();
                    // Keys on the header row only toggle the select-all box, and only with Enter,
                    // a selectable header and a visible box.
                    if (columnPresenter != null &&
                        focusedElement.IsChildOf(columnPresenter))
                    {
                        if (CanSelectHeader && e.KeyCode == Keys.Enter && HeaderCheckBox.Visible)
                        {
                            HeaderCheckBox.Checked = !HeaderCheckBox.Checked;
                            e.Handled = true;
                        }
                    }
                    else
                    {
                        // The focused node is found by hit-testing the top-left corner of the
                        // focused element's bounds.
                        var node = GetNodeAtPoint(GetBounds(focusedElement).Location);
                        if (node != null)
                        {
                            if (e.KeyCode == Keys.Space || e.KeyCode == Keys.Enter)
                            {
                                // In radio mode Space or Enter can only check the node, never
                                // uncheck it, so one item stays chosen; otherwise the key toggles
                                // the check.
                                if (IsRadioMode)
                                {
                                    node.Checked = true;
                                }
                                else
                                {
                                    node.Checked = !node.Checked;
                                }
                                e.Handled = true;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// The first child of the root element is the header row; returns null when the root or
            /// its children are missing.
            /// </summary>
            private C1.Framework.Element GetHeaderTreeRow()
            {
                var children = Element?.Children;
                if (children != null && children.Count > 0)
                {
                    return children[0];
                }
                return null;
            }

            /// <summary>
            /// The column presenter is the first child of the header row; returns null when any
            /// level is absent.
            /// </summary>
            private C1.Framework.Element GetColumnPresenter()
            {
                var children = GetHeaderTreeRow()?.Children;
                if (children != null && children.Count > 0)
                {
                    return children[0];
                }
                return null;
            }

            /// <summary>
            /// Provides the check list's own accessibility object for the inner tree view.
            /// </summary>
            protected override System.Windows.Forms.AccessibleObject CreateAccessibilityInstance()
            {
                return new CheckListInnerAccessibleObject(this);
            }
            #endregion
        }

        #endregion

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="C1CheckList"/> class.
        /// </summary>
        public C1CheckList()
        {
            // Validation runs while no result is stored; once it succeeds the flag is set and
            // later constructions skip the call.
            if (!s_licensed.HasValue)
            {
                lock (s_lock)
                {
                    C1.Util.Licensing.ProviderInfo.Validate(typeof(C1CheckList), this);
                    s_licensed = true;
                }
            }

            // Builds the inner tree view and all collections; the property accessors below depend
            // on these objects existing.
            InitializeComponent();
        }

        private static bool? s_licensed;
        private static object s_lock = new object();

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="C1CheckList"/> control and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; 
        /// <b>false</b> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Event handlers are detached before the inner tree view is disposed, so the disposed
            // control raises nothing back into this one.
            if (disposing)
            {
                if (BindingInfo != null)
                {
                    BindingInfo.PropertyChanged -= BindingInfo_PropertyChanged;
                    BindingInfo = null;
                }

                if (Items != null)
                {
                    Items.CollectionChanged -= Items_CollectionChanged;
                }

                if (TreeView != null)
                {
                    TreeView.ApplyNodeStyles -= TreeView_ApplyNodeStyles;
                    TreeView.Nodes.CollectionChanged -= Nodes_CollectionChanged;
                    TreeView.MultipleSelectionChanged -= TreeView_MultipleSelectionChanged;
                    TreeView.HeaderCheckStateChanged -= TreeView_HeaderCheckStateChanged;
                    TreeView.ItemValueChanged -= TreeView_ItemValueChanged;

                    TreeView.Dispose();
                    // The TreeView property is set to null, which BackColor's getter checks before
                    // reading from it.
                    TreeView = null;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Order matters: the tree view must exist before the base host takes it, and Items must
        /// exist before UpdateHeaderCheckBox reads Items.Count.
        /// </summary>
        private void InitializeComponent()
        {
            TreeView = new C1TreeViewInternal();

            base.InitializeComponent(TreeView);

            TreeView.ApplyNodeStyles += TreeView_ApplyNodeStyles;
            TreeView.Nodes.CollectionChanged += Nodes_CollectionChanged;
            TreeView.MultipleSelectionChanged += TreeView_MultipleSelectionChanged;
            TreeView.HeaderCheckStateChanged += TreeView_HeaderCheckStateChanged;
            TreeView.ItemValueChanged += TreeView_ItemValueChanged;
            TreeView.KeyDown += (s, e) => OnKeyDown(e); // a key in the list is the check list's KeyDown (the multi-select's Escape, F4)

            BindingInfo = new CheckListBindingInfo();
            BindingInfo.PropertyChanged += BindingInfo_PropertyChanged;
            Styles = new CheckListStyles(TreeView.Styles);

            Items = new C1CheckListItemCollection(this);
            Items.CollectionChanged += Items_CollectionChanged;
            SelectedItems = new C1CheckListSelectedItemCollection(this);

            UpdateHeaderCheckBox();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the image list that is used to indicate the state of the <see cref="C1CheckList"/> items.
        /// </summary>
        [C1Description("C1CheckList.CheckImageList", "The image list that is used to indicate the state of the C1CheckList items.")]
        [C1Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor(typeof(C1.Win.TreeView.Design.CheckListCheckImageListEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(C1.Win.TreeView.Util.ImageListConverter))]
        public ImageList CheckImageList
        {
            get
            {
                return TreeView.CheckImageList;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the CheckImageList property should be persisted.
        /// </summary>
        /// <returns>A value indicating whether the CheckImageList property should be persisted.</returns>
        protected bool ShouldSerializeCheckImageList()
        {
            // Persisted when any image list setting differs from the values ResetCheckImageList
            // restores: no images, the default size, transparent color, no tag, 8-bit depth.
            return !CheckImageList.Images.Empty ||
                !CheckImageList.ImageSize.Equals(Consts.CheckImageListDefaultSize) ||
                !CheckImageList.TransparentColor.Equals(Color.Transparent) ||
                CheckImageList.Tag != null ||
                !CheckImageList.ColorDepth.Equals(ColorDepth.Depth8Bit);
        }

        /// <summary>
        /// Resets the CheckImageList property to its default value.
        /// </summary>
        protected void ResetCheckImageList()
        {
            CheckImageList.Images.Clear();
            CheckImageList.ImageSize = Consts.CheckImageListDefaultSize;
            CheckImageList.TransparentColor = Color.Transparent;
            CheckImageList.Tag = null;
            CheckImageList.ColorDepth = ColorDepth.Depth8Bit;
        }

        /// <summary>
        /// Indicates whether a item can be selected by right click.
        /// </summary>
        [C1Description("C1CheckList.RightClickSelect", "Indicates whether a item can be selected by right click.")]
        [C1Category("Behavior")]
        [DefaultValue(true)]
        public bool RightClickSelect
        {
            get
            {
                return TreeView.RightClickSelect;
            }
            set
            {
                TreeView.RightClickSelect = value;
            }
        }

        /// <summary>
        /// Contains information about a data binding.
        /// </summary>
        [C1Description("C1CheckList.BindingInfo", "Contains information about a data binding.")]
        [C1Category("Data")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CheckListBindingInfo BindingInfo
        {
            get;
            private set;
        }

        /// <summary>
        /// The background color of the control.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                // The getter may run before InitializeComponent has created the tree view, so it
                // falls back to the base value in that case.
                if (TreeView == null)
                {
                    return base.BackColor;
                }
                return TreeView.BackColor;
            }
            set
            {
                // BackColorChanged is raised only on an actual change, and the value is kept on
                // the inner tree view rather than on this control.
                if (TreeView.BackColor != value)
                {
                    TreeView.BackColor = value;
                    OnBackColorChanged(EventArgs.Empty);
                }
            }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate()]
        internal bool ShouldSerializeBackColor()
        {
            // BackColor is persisted only when it differs from the Default style color remembered
            // by the last style load.
            return !object.Equals(BackColor, TreeView.DefaultBackColorInternal);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate()]
        public override void ResetBackColor()
        {
            // Resets to the color captured by the last LoadStyles, which may be a themed color.
            BackColor = TreeView.DefaultBackColorInternal;
        }

        /// <summary>
        /// Gets or sets the color of the control border.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1CheckList.BorderColor", "Gets or sets the color of the control border.")]
        public Color BorderColor
        {
            get
            {
                return TreeView.BorderColor;
            }
            set
            {
                TreeView.BorderColor = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the BorderColor property should be persisted.
        /// </summary>
        /// <returns>A value indicating whether the BorderColor property should be persisted.</returns>
        protected bool ShouldSerializeBorderColor()
        {
            // An empty color counts as the default, so only an explicitly set border color is
            // persisted.
            return !TreeView.BorderColor.IsEmpty;
        }

        /// <summary>
        /// Resets the BorderColor property to its default value.
        /// </summary>
        protected void ResetBorderColor()
        {
            BorderColor = Color.Empty;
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
                return TreeView.BorderStyle;
            } 
            set 
            { 
                TreeView.BorderStyle = value; 
            } 
        }

        /// <summary>
        /// Gets the collection of items in this <see cref="C1CheckList"/>.
        /// </summary>
        [C1Description("C1CheckList.Items", "Gets the collection of items in this C1CheckList.")]
        [C1Category("Data")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor("C1.Win.TreeView.Design.C1CheckListItemCollectionEditor", typeof(UITypeEditor))]
        public C1CheckListItemCollection Items { get; private set; }

        private string _selectAllCaption = string.Empty;
        /// <summary>
        /// Gets or sets the caption for Select All checkbox.
        /// </summary>
        [C1Description("C1CheckList.SelectAllCaption", "Gets or sets the caption for Select All checkbox.")]
        [C1Category("Appearance")]
        [DefaultValue("")]
        public string SelectAllCaption
        {
            get
            {
                return _selectAllCaption;
            }
            set
            {
                if (_selectAllCaption != value)
                {
                    _selectAllCaption = value;
                    UpdateHeaderCheckBoxCaption();
                }
            }
        }

        /// <summary>
        /// Gets the zero-based index of the currently selected item in this <see cref="C1CheckList"/>.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectedIndex
        {
            get
            {
                if (SelectedItems.Count > 0)
                {
                    // Returns the position in Items of the most recently added selected item.
                    // Example: Items [A, B, C] and SelectedItems [C, A] give 0; with nothing
                    // selected the result is -1.
                    return Items.IndexOf(SelectedItems[SelectedItems.Count - 1]);
                }
                return -1;
            }
            set
            {
                // Out-of-range values, such as -1 or Items.Count, are ignored; a valid index only
                // selects that item and does not clear other selections.
                if (value >= 0 && Items.Count > value)
                {
                    Items[value].Selected = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets currently selected item in the C1CheckList.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1CheckListItem SelectedItem
        {
            get
            {
                // The last entry of SelectedItems, or null when nothing is selected.
                return SelectedItems.LastOrDefault();
            }
            set
            {
                // Null or an item from another list is ignored.
                if (value != null && Items.Contains(value))
                {
                    value.Selected = true;
                }
            }
        }

        /// <summary>
        /// Gets selected items.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1CheckListSelectedItemCollection SelectedItems { get; private set; }

        /// <summary>
        /// Gets the values of selected list items.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object[] SelectedValues
        {
            get
            {
                // Values follow the order of SelectedItems, not the order of Items.
                return SelectedItems.Select(x => x.Value).ToArray();
            }
        }

        private SelectionMode _selectionMode = SelectionMode.Multiple;
        /// <summary>
        /// Gets or sets a value indicating selection method for items of this <see cref="C1CheckList"/> control.
        /// </summary>
        [C1Description("C1CheckList.SelectionMode", "Gets or sets a value indicating selection method for items of this C1CheckList control.")]
        [C1Category("Behavior")]
        [DefaultValue(SelectionMode.Multiple)]
        public SelectionMode SelectionMode
        {
            get
            {
                return _selectionMode;
            }
            set
            {
                if (_selectionMode != value)
                {
                    _selectionMode = value;
                    // Maps the four list modes onto tree view settings: Single and Radio use
                    // single selection, Multiple and Extended use multi-selection, and Radio and
                    // Extended add the Ctrl modifier.
                    switch (value)
                    {
                        case SelectionMode.Single:
                            TreeView.SelectionMode = C1TreeViewSelectionMode.Single;
                            TreeView.SelectionModifier = C1.Win.TreeView.SelectionModifier.None;
                            break;

                        case SelectionMode.Radio:
                            TreeView.SelectionMode = C1TreeViewSelectionMode.Single;
                            TreeView.SelectionModifier = C1.Win.TreeView.SelectionModifier.Ctrl;
                            break;

                        case SelectionMode.Multiple:
                            TreeView.SelectionMode = C1TreeViewSelectionMode.Multi;
                            TreeView.SelectionModifier = C1.Win.TreeView.SelectionModifier.None;
                            break;

                        case SelectionMode.Extended:
                            TreeView.SelectionMode = C1TreeViewSelectionMode.Multi;
                            TreeView.SelectionModifier = C1.Win.TreeView.SelectionModifier.Ctrl;
                            break;
                    }
                    // The header check box is enabled only in multi-selection modes, so it is
                    // re-evaluated after each mode change.
                    UpdateHeaderCheckBox();
                }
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
                return TreeView.CheckBoxes;
            }
            set
            {
                TreeView.CheckBoxes = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether show select all checkbox or not.
        /// </summary>
        [C1Description("C1CheckList.ShowSelectAll", "Gets or sets a value that indicates whether show select all checkbox or not.")]
        [C1Category("Behavior")]
        [DefaultValue(false)]
        public bool ShowSelectAll
        {
            get
            {
                return TreeView.ShowColumnHeaders;
            }
            set
            {
                // Select-all lives in the column header row, so showing the headers shows the
                // check box.
                TreeView.ShowColumnHeaders = value;
            }
        }

        /// <summary>
        /// Gets or sets styles.
        /// </summary>
        [C1Description("Styles", "Gets or sets styles.")]
        [C1Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public CheckListStyles Styles
        {
            get;
            private set;
        }

        public bool ShouldSerializeStyles()
        {
            // Delegates to the inner tree view, which owns the style objects that CheckListStyles
            // wraps.
            return TreeView.ShouldSerializeStylesProperty();
        }

        public void ResetStyles()
        {
            TreeView.ResetStyles();
        }

        private string _unselectAllCaption = string.Empty;
        /// <summary>
        /// Gets or sets the Caption for Unselect All checkbox.
        /// </summary>
        [C1Description("C1CheckList.UnselectAllCaption", "Gets or sets the Caption for Unselect All checkbox.")]
        [C1Category("Appearance")]
        [DefaultValue("")]
        public string UnselectAllCaption
        {
            get
            {
                return _unselectAllCaption;
            }
            set
            {
                if (_unselectAllCaption != value)
                {
                    _unselectAllCaption = value;
                    UpdateHeaderCheckBoxCaption();
                }
            }
        }

        internal C1TreeViewInternal TreeView { get; private set; }
        #endregion

        #region Events

        /// <summary>
        /// Occurs when the selected state of item was changed.
        /// </summary>
        [C1Description("C1CheckList.SelectionChanged", "Occurs when the selected state of item was changed.")]
        [C1Category("Behavior")]
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Raises the <see cref="SelectionChanged"/> event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnSelectionChanged(EventArgs e)
        {
            // Raised from TreeView_MultipleSelectionChanged, after SelectedItems has been brought
            // up to date unless Items is being changed.
            if(SelectionChanged != null)
            {
                SelectionChanged(this, e);
            }
        }

        /// <summary>
        /// Occurs before applying styles to a list item.
        /// </summary>
        [C1Description("C1TreeView.ApplyItemStyles", "Occurs before applying styles to a list item.")]
        [C1Category("Behavior")]
        public event C1CheckListItemStylesEventHandler ApplyItemStyles;

        /// <summary>
        /// Raises the <see cref="ApplyItemStyles"/> event.
        /// </summary>
        /// <param name="e">The event arguments passed by the event.</param>
        protected virtual void OnApplyItemStyles(C1CheckListItemStylesEventArgs e)
        {
            if(ApplyItemStyles != null)
            {
                ApplyItemStyles(this, e);
            }
        }

        /// <summary>
        /// Occurs when the item value changed.
        /// </summary>
        [C1Description("C1CheckList.ItemValueChanged", "Occurs when the item value changed.")]
        [C1Category("Behavior")]
        public event EventHandler<C1CheckListEventArgs> ItemValueChanged;

        /// <summary>
        /// Raises the <see cref="ItemValueChanged"/> event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnItemValueChanged(C1CheckListEventArgs e)
        {
            if (ItemValueChanged != null)
            {
                ItemValueChanged(this, e);
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Size given to a new control when none is set: 120 by 96 pixels.
        /// </summary>
        private static readonly Size _defaultSize = new Size(120, 96);

        /// <summary>
        /// Gets the default size of the control.
        /// </summary>
        protected override System.Drawing.Size DefaultSize
        {
            get
            {
                return _defaultSize;
            }
        }

        #endregion
        #region Public Methods

        /// <summary>
        /// If <see cref="SelectionMode"/> is set to Multiple or to Extended selects all items of this <see cref="C1CheckList"/>.
        /// </summary>
        public void SelectAll()
        {
            var nodes = TreeView.Nodes;
            if (SelectionMode == SelectionMode.Multiple ||
                SelectionMode == SelectionMode.Extended)
            {
                // Only when some top-level node is unselected is the header box set to Checked,
                // which selects every node under one header suspension; Single and Radio modes do
                // nothing.
                if (nodes.Any(n => !n.Selected))
                {
                    TreeView.HeaderCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
                }
            }
        }

        /// <summary>
        /// Unselects all selected items in this <see cref="C1CheckList"/>.
        /// </summary>
        public void UnselectAll()
        {
            // Nothing happens when nothing is selected or the list is empty; otherwise unchecking
            // the header box clears all nodes.
            if (SelectedItems.Count == 0 || Items.Count == 0)
            {
                return;
            }

            TreeView.HeaderCheckBox.CheckState = System.Windows.Forms.CheckState.Unchecked;
        }

        /// <summary>
        /// Suspends the change of selection state for items.
        /// </summary>
        public void SuspendSelection()
        {
            // Calls must be paired with ResumeSelection; selection changes made in between raise
            // SelectionChanged once, on the matching resume.
            TreeView.SuspendMultiSelection();
        }

        /// <summary>
        /// Resumes opertion of the selection state change.
        /// </summary>
        public void ResumeSelection()
        {
            TreeView.ResumeMultiSelection();
        }

        /// <summary>
        /// Scrolls view to given item.
        /// </summary>
        /// <param name="item">An item that will be scrolled to.</param>
        public void ScrollToItem(C1CheckListItem item)
        {
            // Scrolls to the item's node; both flags passed to ScrollToNode are false.
            TreeView.ScrollToNode(item.Node, false, false);
        }

        /// <summary>
        /// Focuses a value item.
        /// </summary>
        /// <param name="item">An item that will be focused.</param>
        public void Focus(C1CheckListItem item)
        {
            // Focuses column 0, the visible text cell, of the item's node.
            TreeView.FocusCell(item.Node, 0);
        }

        /// <summary>
        /// Applies item's styles.
        /// </summary>
        /// <param name="item">An item that styles will be applyed.</param>
        public void RaiseApplyItemStyles(C1CheckListItem item)
        {
            // Goes through the tree view's ApplyNodeStyles event, which TreeView_ApplyNodeStyles
            // turns into ApplyItemStyles.
            TreeView.RaiseApplyNodeStyles(item.Node);
        }
        #endregion

        #region Private Methods

        private void TreeView_ItemValueChanged(object sender, C1TreeViewEventArgs e)
        {
            // Finds the item by a linear search over Items; a node with no matching item raises
            // nothing.
            var item = Items.FirstOrDefault(x => x.Node == e.Node);
            if (item != null)
            {
                OnItemValueChanged(new C1CheckListEventArgs(item));
            }
        }

        private void BindingInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Each binding setting is copied to the inner tree view's binding under the tree's own
            // field names.
            switch (e.PropertyName)
            {
                case "DataSource":
                    TreeView.BindingInfo.DataSource = BindingInfo.DataSource;
                    break;

                case "DataMember":
                    TreeView.BindingInfo.DataMember = BindingInfo.DataMember;
                    break;

                case "CheckedMemberPath":
                    TreeView.BindingInfo.CheckedFieldName = BindingInfo.CheckedMemberPath;
                    break;

                case "DisabledMemberPath":
                    TreeView.BindingInfo.DisabledFieldName = BindingInfo.DisabledMemberPath;
                    break;

                case "DisplayMemberPath":
                case "ValueMemberPath":
                    var c = TreeView.Columns[0];
                    // Text comes from DisplayMemberPath, or from ValueMemberPath when that is null
                    // or empty. Example: Display "" and Value "Id" put "Id" in both columns.
                    c.DisplayFieldName = string.IsNullOrEmpty(BindingInfo.DisplayMemberPath)
                        ? BindingInfo.ValueMemberPath
                        : BindingInfo.DisplayMemberPath;

                    TreeView.Columns[1].DisplayFieldName = BindingInfo.ValueMemberPath;
                    break;
            }

            // After any binding change, including unlisted properties, node selection is made
            // equal to the check states again.
            TreeView.UpdateSelection();
        }

        private void TreeView_HeaderCheckStateChanged(object sender, EventArgs e)
        {
            UpdateHeaderCheckBox();
        }

        private void TreeView_ApplyNodeStyles(object sender, C1TreeViewNodeStylesEventArgs e)
        {
            // The item may be null when no item wraps the node; handlers receive that null item.
            var args = new C1CheckListItemStylesEventArgs(e, Items.FirstOrDefault(x => x.Node == e.Node));
            OnApplyItemStyles(args);
        }

        private void TreeView_MultipleSelectionChanged(object sender, EventArgs e)
        {
            // While Items_CollectionChanged is running it updates SelectedItems itself, so the
            // rebuild is skipped here; SelectionChanged is raised either way.
            if (!_collectionChanging)
            {
                UpdateSelectedItems();
            }
            OnSelectionChanged(EventArgs.Empty);
        }


        /// <summary>
        /// True only while Items_CollectionChanged runs.
        /// </summary>
        private bool _collectionChanging = false;
        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            _collectionChanging = true;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // New items already marked Selected join SelectedItems, and their nodes are
                    // selected under one suspension.
                    var selectedItems = e.NewItems.Cast<C1CheckListItem>().Where(x => x.Selected).ToList();
                    SelectedItems.AddRange(selectedItems);
                    TreeView.UpdateSelection(selectedItems);
                    break;

                case NotifyCollectionChangedAction.Remove:
                    // Removed items leave SelectedItems whether or not they were selected.
                    SelectedItems.RemoveAll(e.OldItems.Cast<C1CheckListItem>());
                    break;

                // A replace is handled as removing the old item and, if the new one is selected,
                // adding and selecting it; only the first item on each side is used.
                case NotifyCollectionChangedAction.Replace:
                    var addedItem = e.NewItems.Cast<C1CheckListItem>().FirstOrDefault();
                    var removedItem = e.OldItems.Cast<C1CheckListItem>().FirstOrDefault();
                    SelectedItems.Remove(removedItem);
                    if (addedItem.Selected)
                    {
                        SelectedItems.Add(addedItem);
                        TreeView.UpdateSelection(addedItem);
                    }
                    break;

                case NotifyCollectionChangedAction.Reset:
                    // A reset rebuilds SelectedItems from the Selected flags in Items.
                    UpdateSelectedItems();
                    break;
            }
            _collectionChanging = false;
        }

        private void Nodes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Items follows node changes; the header is re-evaluated because it is enabled only
            // when the list has items.
            Items.UpdateCollection(e);
            UpdateHeaderCheckBox();
        }

        [Obfuscation(Exclude = false, ApplyToMembers = true)]
        [DoNotObfuscate()]
        internal void SetThemePath(string tag)
        {
            // Assigning the path reloads styles with the new prefix.
            TreeView.ThemePath = tag;
        }
        #endregion

        private void UpdateSelectedItems()
        {
            // Lazy query: it is evaluated again on each use below, so it reflects the current
            // Selected flags.
            var selectedItems = Items.Where(x => x.Selected);
            // Entries that are no longer selected are collected into a list first, so
            // SelectedItems is not changed while it is being enumerated.
            var removedItems = SelectedItems.Where(x => !selectedItems.Contains(x)).ToList();
            foreach (var item in removedItems)
            {
                SelectedItems.Remove(item);
            }

            // Then every currently selected item is handed to AddRange.
            SelectedItems.AddRange(selectedItems);
        }

        private void UpdateHeaderCheckBoxCaption()
        {
            // An unchecked header offers "select all"; a checked or indeterminate header offers
            // "unselect all". An empty custom caption falls back to the localized default text.
            if (TreeView.HeaderCheckBox.CheckState == System.Windows.Forms.CheckState.Unchecked)
            {
                TreeView.Columns[0].HeaderText = string.IsNullOrEmpty(_selectAllCaption) ? Strings.SelectAll : _selectAllCaption;
            }
            else
            {
                TreeView.Columns[0].HeaderText = string.IsNullOrEmpty(_unselectAllCaption) ? Strings.UnselectAll : _unselectAllCaption;
            }
        }

        internal void UpdateHeaderCheckBox()
        {
            // Enabled only in Multiple or Extended mode with at least one item; the caption is
            // refreshed either way.
            TreeView.SetHeaderEnabled(SelectionMode != SelectionMode.Single && SelectionMode != SelectionMode.Radio && Items.Count > 0);
            UpdateHeaderCheckBoxCaption();
        }        

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(Object newTheme)
        {
            // A null theme resets the scroll bars, and the null proxy passed to ApplyTheme
            // restores system-color styles.
            C1ThemeProxy theme = null;

            if (newTheme != null)
                theme = new C1ThemeProxy(newTheme);
            else
            {
                if (TreeView.ThemeScrollBars != null)
                    TreeView.ThemeScrollBars.ResetScrollBarsStyle();
            }

            if (theme != null)
            {
                // A themed control always gets a single-line border, and its scroll bars take the
                // theme's "BaseThemeProperties\\ScrollBars" settings.
                BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                if (TreeView.ThemeScrollBars != null)
                    TreeView.ThemeScrollBars.ApplyScrollBarsStyle(newTheme, "BaseThemeProperties\\ScrollBars");
            }

            // Rebuilds the inner tree view's styles, themed when a proxy was created and system
            // defaults otherwise.
            TreeView.ApplyTheme(theme);
        }
    }
}
