using System;
using System.Threading;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using SmartAssembly.Attributes;
using C1.Win.Command.Docking.Drawing;
using C1.Win.Command.Localization;

namespace C1.Win.Command
{
    #region Enums

    /// <summary>
    /// Tab button alignment.
    /// </summary>
    public enum TabButtonAlignmentEnum
    {
        /// <summary>
        /// No button alignment - a smallest rectangle enclosing the tab image and text is used.
        /// </summary>
        None = 0,
        /// <summary>
        /// Fit only tab image to the same size.
        /// </summary>
        Image = 1,
        /// <summary>
        /// Fit both tab image and text - same size for all buttons.
        /// </summary>
        ImageAndText = 2
    }

    /// <summary>
    /// Shape of the tabs.
    /// </summary>
    public enum TabShape
    {
        /// <summary>
        /// Rectangular tabs - default value.
        /// </summary>
        Rectangle,
        /// <summary>
        /// Rounded tabs.
        /// </summary>
        Rounded,
        /// <summary>
        /// Sloping tabs.
        /// </summary>
        Sloping
    }

    /// <summary>
    /// Direction of the text drawn on tabs.
    /// </summary>
    public enum TabTextDirectionEnum
    {
        /// <summary>
        /// Use default drawing direction.
        /// </summary>
        Default = 0,
        /// <summary>
        /// Use horizontal drawing direction (used on absolutely positioned tabs with text on top).
        /// </summary>
        Horizontal = 1,
        /// <summary>
        /// Inverse proper drawing direction - used on docked tabs with text on bottom (reads bottom-up).
        /// </summary>
        InverseProper = 2,
        /// <summary>
        /// Inverse vertical drawing direction (used on absolutely positioned tabs with text on bottom).
        /// </summary>
        InverseVertical = 3,
        /// <summary>
        /// Proper vertical drawing direction - used on docked tabs (reads top-down).
        /// </summary>
        ProperVertical = 4,
        /// <summary>Chosen from the tab alignment.</summary>
        Auto = 5,
        /// <summary>Rotated to the left.</summary>
        RotateLeft = 6,
        /// <summary>Vertical, read from the bottom.</summary>
        VerticalLeft = 7,
        /// <summary>Vertical, read from the top.</summary>
        VerticalRight = 8
    }

    /// <summary>
    /// Defines picture drawing in tabs.
    /// </summary>
    public enum TabPictureDrawingEnum
    {
        /// <summary>
        /// Draw tab picture centered regardless text position.
        /// </summary>
        Center = 0,
        /// <summary>
        /// Draw tab picture depending on text position. The default.
        /// </summary>
        Normal = 1,
        /// <summary>
        /// draw picture not aligned with text.
        /// </summary>
        NotAligned = 2,
    }
    #endregion

    #region C1DockingTab
    /// <summary>
    /// C1DockingTab is a functional tab control allowing auto-hide, docking windows and multiple window rows.
    /// over underlying C1DockingTabPages.
    /// </summary>
    /// <remarks>
    /// <para>C1DockingTab control is composed of a collection of C1DockingTabPages, which act as windows.</para>
    /// <para>By changing the value of the BorderStyle property, you can display a border around the C1DockingTab.</para>
    /// <para>The area on which a particular page is displayed is dependent upon the ShowCaption, CanCloseTabs and CanAutoHide values.</para>
    /// <para>
    /// To activate a windows and make it visible, use the SelectedTab property.
    /// You can also remove, insert, and rearrange C1DockingTabPages using the methods available through the
    /// C1DockingTabPageCollection object exposed by the TabPages property.
    /// </para>
    /// <para>The default position for the C1DockingTab control when docking is enabled is left - the control is parented in a <see cref="CalviNixDock"/>.</para>
    /// </remarks>
    public partial class C1DockingTab : Control, ISupportInitialize, IC1StyledControl,
        IDocking, IControlsChanged, C1.Win.Command.Docking.Drawing.IDockingTab, C1.Win.Command.Docking.Drawing.ITabScrollButtons,
        C1.Win.Command.Docking.Drawing.IFontOwner, IScalableControl, C1.Win.SuperTooltip.ISupportSuperTooltip,
        Themes.Shared.IC1ThemeControl, Themes.Shared.IC1ThemeControlEx
    {
        #region ItemSize

        /// <summary>
        /// Gets or sets the size of the tabs (if empty, the size is calculated automatically based on content).
        /// </summary>
        [C1Description("C1DockingTab.ItemSize", "Gets or sets the size of the tabs (if empty, the size is calculated automatically based on content).")]
        [C1Category("Appearance")]
        public Size ItemSize
        {
            get { return _itemSize; }
            set
            {
                // During initialization the range check is skipped, because Width and Height may
                // not yet hold their final values when the designer assigns ItemSize. Size.Empty
                // (0, 0) always passes and means the size is calculated automatically.
                if (!Initializing && ((value.Height < 0 || value.Width < 0 || (value.Height > Height) || (value.Width > Width))))
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                if (_itemSize.Height != value.Height || _itemSize.Width != value.Width)
                {
                    _itemSize = value;
                    OnItemSizeChanged(EventArgs.Empty);
                    Refresh(false, false);
                }
            }
        }
        /// <summary>
        /// Returns whether to serialize the size of tabs.
        /// </summary>
        /// <returns>Whether to serialize the size of tabs.</returns>
        protected bool ShouldSerializeItemSize()
        {
            return !_itemSize.IsEmpty;
        }
        /// <summary>
        /// Resets the size of tabs.
        /// </summary>
        protected void ResetItemSize()
        {
            _itemSize = Size.Empty;
            OnItemSizeChanged(EventArgs.Empty);
            Refresh(false, false);
        }
        #endregion

        #region ScrollActive

        /// <summary>
        /// Gets the value indicating whether tabs scrolling arrows are currently shown (runtime-only).
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("C1DockingTab.ScrollActive", "Gets the value indicating whether tabs scrolling arrows are currently shown (runtime-only).")]
        public bool ScrollActive
        { get { return _scrollActive; } }

        #endregion

        #region AutoHiding

        /// <summary>
        /// Gets or sets the value indicating whether the pages of the tab control are in auto-hiding mode.
        /// </summary>
        /// <value>True for overlapping pages (which may be subsequently hidden after the user action) or false for on top shown pages.
        /// </value>
        [C1Description("C1DockingTab.AutoHiding", "Gets or sets the value indicating whether the pages of the tab control are in auto-hiding mode.")]
        [C1Category("Behavior")]
        [DefaultValue(false)]
        public bool AutoHiding
        {
            get { return !_locked; }
            set
            {
                if (_initializing)
                {
                    // Deferred until initialization ends, because the pin toggle needs pages and
                    // docking state that may not exist yet.
                    _initAutoHiding = value;
                    return;
                }
                // AutoHiding is the inverse of _locked, so value == _locked means the requested
                // state differs from the current one. The pin toggle runs only for a docked
                // control that has pages and allows auto-hide; otherwise the set is silently
                // ignored.
                if (value == _locked && _docking && TabCount > 0 && _canAutoHide)
                {
                    PinButtonClick();
                }
            }
        }
        internal bool AllowFloat
        {
            get { return ((Parent != null) && (Parent is CalviNixDock)) && ((CalviNixDock)Parent).AllowFloat; }
        }
        #endregion

        #region ShowSingleTab

        /// <summary>
        /// Gets or sets a value indicating whether a tab will be shown when there is only one page in the control.
        /// </summary>
        [C1Description("C1DockingTab.ShowSingleTab", "Gets or sets a value indicating whether a tab will be shown when there is only one page in the control.")]
        [C1Category("Behavior")]
        [DefaultValue(true)]
        public bool ShowSingleTab
        {
            get { return _showSingleTab; }
            set
            {
                if (_showSingleTab != value)
                {
                    _showSingleTab = value;
                    Refresh();
                    OnShowSingleTabChanged(EventArgs.Empty);
                }
            }
        }
        #endregion

        #region CanCloseTabs

        /// <summary>
        /// Gets or sets a value indicating whether individual tab pages can be closed by the end user. If CanCloseTabs is true,
        /// a close icon appears either in the caption area (if ShowCaption is true), or in the tabs area otherwise.
        /// </summary>
        [C1Description("C1DockingTab.CanCloseTabs", "Gets or sets a value indicating whether individual tab pages can be closed by the end user. If CanCloseTabs is true, a close icon appears either in the caption area (if ShowCaption is true), or in the tabs area otherwise.")]
        [C1Category("Behavior")]
        [DefaultValue(false)]
        public bool CanCloseTabs
        {
            get { return _canCloseTabs; }
            set
            {
                if (_canCloseTabs != value)
                {
                    _canCloseTabs = value;
                    // The close button is shown on pages only when closing is enabled and either
                    // the pointer is over the close box or the pages are not locked.
                    _pages.CloseButton(_canCloseTabs && (CloseBoxPositionEnum.Default == CloseBox || !_locked));
                    Refresh(false, false);
                    OnCanCloseTabsChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a tab page closed by the end user should be kept in
        /// an internal array (used when a previously saved tabs layout is restored). The default is true.
        /// </summary>
        [C1Description("C1DockingTab.KeepClosedPages", "Gets or sets a value indicating whether a tab page closed by the end user should be kept in an internal array (used when a previously saved tabs layout is restored). The default is true.")]
        [C1Category("Behavior")]
        [DefaultValue(true)]
        public bool KeepClosedPages { get; set; }
        #endregion


        #region ShowCaption

        /// <summary>
        /// Gets or sets a value indicating whether caption is shown on the pages.
        /// </summary>
        [C1Description("C1DockingTab.ShowCaption", "Gets or sets a value indicating whether caption is shown on the pages.")]
        [C1Category("Behavior")]
        [DefaultValue(false)]
        public bool ShowCaption
        {
            get { return _showCaption; }
            set
            {
                if (_showCaption != value)
                {
                    _showCaption = value;
                    _pages.CaptionVisible(_showCaption);
                    Refresh(false, false);
                    OnShowCaptionChanged(EventArgs.Empty);
                }
            }
        }
        #endregion

        #region CanAutoHide

        /// <summary>
        /// Gets or sets a value indicating whether the pages can auto-hide (if both CanAutoHide and
        /// ShowCaption are true, a pin icon appears in the caption area).
        /// </summary>
        [C1Description("C1DockingTab.CanAutoHide", "Gets or sets a value indicating whether the pages can auto-hide (if both CanAutoHide and ShowCaption are true, a pin icon appears in the caption area).")]
        [C1Category("Behavior")]
        [DefaultValue(false)]
        public bool CanAutoHide
        {
            get { return _canAutoHide; }
            set
            {
                if (_canAutoHide != value)
                {
                    // Leaving auto-hide while pages are unpinned: the slide-out panel is hidden
                    // first and the control is locked, so it is never left unpinned once
                    // CanAutoHide is false.
                    if (!_locked && !value)
                    {
                        if (_slide.IsVisible) SlideHide(false, true); 
                        Lock();
                    }
                    _canAutoHide = value;
                    if (_canAutoHide && _docking)
                    {
                        // Pin buttons appear only on docked controls that can auto-hide. They show
                        // the unpin state (On) when the control is locked and the pin state (Off) otherwise.
                        _pages.Pin((_locked) ? C1DockingTabPage.PinEnum.On : C1DockingTabPage.PinEnum.Off);
                    }
                    else
                    {
                        _pages.Pin(C1DockingTabPage.PinEnum.Hide);
                    }
                    Refresh(false, false);
             
                    OnCanAutoHideChanged(EventArgs.Empty);
                }
            }
        }
        #endregion

        #region SplitterWidth

        /// <summary>
        /// Gets or sets the width of automatic splitters drawn between pages of the control when page docking is enabled.
        /// </summary>
        [C1Description("C1DockingTab.SplitterWidth", "Gets or sets the width of automatic splitters drawn between pages of the control when page docking is enabled.")]
        [C1Category("Appearance")]
        [DefaultValue(3)]
        public int SplitterWidth
        {
            get { return _splitterWidth; }
            set
            {
                // Invalid values are ignored without raising an error. The value must be positive
                // and less than a quarter of the control's width. For example, with Width 300,
                // values 1 through 74 are accepted.
                if ((_splitterWidth != value) && (value > 0) && (value < Width / 4))
                {
                    _splitterWidth = value;
                    Refresh(false, false);
                }
            }
        }
        
        #endregion


        #region TextDirection

        /// <summary>
        /// Gets or sets the direction of the text drawn on the tabs.
        /// </summary>
        [C1Description("C1DockingTab.TextDirection", "Gets or sets the direction of the text drawn on the tabs.")]
        [C1Category("Appearance")]
        [DefaultValue(TabTextDirectionEnum.Default)]
        public TabTextDirectionEnum TextDirection
        {
            get { return _textDirection; }
            set
            {
                if (_textDirection != value)
                {
                    _textDirection = value;
                    Refresh(false, false);
                }
            }
        }
        #endregion

        #region Dock

        /// <summary>
        /// Gets or sets the docking of the control in the parent container.
        /// Can be specified only for controls not parented in a CalviNixDock.
        /// </summary>
        [DefaultValue(DockStyle.None)]
        [C1Description("C1DockingTab.Dock", "Gets or sets the docking of the control in the parent container. Can be specified only for controls not parented in a CalviNixDock.")]
        public new DockStyle Dock
        {
            get { return base.Dock; }
            set
            {
                if (base.Dock != value)
                {
                    // A docked control is laid out by its CalviNixDock, so only DockStyle.None is
                    // allowed while docking.
                    if (_docking && (value != DockStyle.None))
                    {
                        throw new ArgumentException(Localization.Strings.DockingTabDock);
                    }
                    base.Dock = value;
                }
            }
        }
        #endregion

        #region BorderStyle

        /// <summary>
        /// Indicates the border style for the DockingTab.
        /// </summary>
        [C1Description("C1DockingTab.BorderStyle", "Indicates the border style for the DockingTab.")]
        [C1Category("Appearance")]
        [DefaultValue(BorderStyle.FixedSingle)]
        public BorderStyle BorderStyle
        {
            get { return _borderStyle; }
            set
            {
                if (_borderStyle != value)
                {
                    _borderStyle = value;
                    Refresh(false, false);
                }
            }
        }
        #endregion

        #region TabShape
        /// <summary>
        /// Indicates the tab shape.
        /// </summary>
        [C1Description("C1DockingTab.TabShape", "Indicates the tab shape.")]
        [C1Category("Appearance")]
        [DefaultValue(TabShape.Rectangle)]
        [RefreshProperties(RefreshProperties.All)]
        public TabShape TabShape
        {
            get
            {
                return _tabShape;
            }
            set
            {
                if (_tabShape != value)
                {
                    _tabShape = value;
                    // A rounded shape with zero-size corners would look rectangular, so a default
                    // corner size is applied. Switching back to Rectangle leaves the corner
                    // setting unchanged.
                    if (_tabShape == TabShape.Rounded && _style.Corners.Tab == 0)
                    {
                        _style.Corners.Tab = 8;
                    }
                    Refresh(false, false);
                }
            }
        }
        #endregion

        #region TabsCanFocus

        /// <summary>
        /// Gets or sets a value indicating whether tabs can receive focus on mouse click.
        /// </summary>
        [C1Description("C1DockingTab.TabsCanFocus", "Gets or sets a value indicating whether tabs can receive focus on mouse click.")]
        [C1Category("Behavior")]
        [DefaultValue(true)]
        public bool TabsCanFocus
        {
            get { return _tabsCanFocus; }
            set
            {
                if (_tabsCanFocus != value)
                {
                    _tabsCanFocus = value;
                    // Focus is moved to the selected tab's page when the control itself holds
                    // focus and tabs may no longer take it.
                    if (!_tabsCanFocus && Focused)
                    {
                        _focusOnSelectedTab(true);
                    }
                }
            }
        }
        #endregion

        #region AcceptsCtrlTab
        /// <summary>
        /// Gets or sets a value indicating whether the control handles Ctrl-Tab and Ctrl-Shift-Tab keys.
        /// </summary>
        [C1Description("C1DockingTab.AcceptsCtrlTab", "Gets or sets a value indicating whether the control handles Ctrl-Tab and Ctrl-Shift-Tab keys.")]
        [C1Category("Behavior")]
        [DefaultValue(true)]
        public bool AcceptsCtrlTab
        {
            get { return _acceptsCtrlTab; }
            set
            {
                _acceptsCtrlTab = value;
            }
        }
        #endregion

        #region CreatorDockingTab

        /// <summary>
        /// Gets the C1DockingTab which automatically created this instance in response to user actions.
        /// </summary>
        [Browsable(false)]
        [C1Description("C1DockingTab.CreatorDockingTab", "Gets the C1DockingTab which automatically created this instance in response to user actions.")]
        public C1DockingTab CreatorDockingTab
        {
            get { return _creator; }
        }
        #endregion

        #region BackColor

        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        public override System.Drawing.Color BackColor
        {
            get
            {
                // An explicit colour wins over the style descriptor's default, which in turn wins
                // over the inherited value.
                if (!_backColor.IsEmpty) return _backColor;
                if (_styleDescriptor != null)
                {
                    return _styleDescriptor.DefaultBackColor;
                }
                return base.BackColor;
            }
            set
            {
                // Assigning Color.Empty is treated the same as a reset.
                if (value.IsEmpty)
                {
                    ResetBackColor();
                    return;
                }
                if (_backColor != value)
                {
                    _backColor = value;
                    base.BackColor = value;
                    OnBackColorChanged(EventArgs.Empty);
                }
            }
        }

        internal System.Drawing.Color GetDefaultBackColor()
        {
            if (_styleDescriptor != null)
            {
                return _styleDescriptor.DefaultBackColor;
            }
            return Control.DefaultBackColor;
        }

        /// <summary>
        /// Resets the background color from local to inherited value.
        /// </summary>
        public override void ResetBackColor()
        {
            if (!_backColor.IsEmpty)
            {
                _backColor = Color.Empty;
                base.ResetBackColor();
            }
        }
        /// <summary>
        /// Returns whether to serialize the background color.
        /// </summary>
        /// <returns>whether to serialize the background color.</returns>
        protected bool ShouldSerializeBackColor()
        {
            return !_backColor.IsEmpty;
        }
        #endregion

        #region TabAreaBackColor

        /// <summary>
        /// Gets or sets the background color for the tab area.
        /// </summary>
        [C1Description("C1DockingTab.TabAreaBackColor", "Gets or sets the background color for the tab area.")]
        [C1Category("Appearance")]
        public Color TabAreaBackColor
        {
            get
            {
                if (!_tabAreaBackColor.IsEmpty) return _tabAreaBackColor;
                return BackColor;
            }
            set
            {
                // The new value is compared with the effective colour, so setting the current
                // BackColor while no tab-area colour is stored changes nothing and stays
                // unserialized.
                if (value != TabAreaBackColor)
                {
                    _tabAreaBackColor = value;
                    OnBackColorChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Resets the tab area background color from local to inherited value.
        /// </summary>
        public void ResetTabAreaBackColor()
        {
            _tabAreaBackColor = Color.Empty;
            OnBackColorChanged(EventArgs.Empty);
        }
        /// <summary>
        /// Returns whether to serialize the tab area background color.
        /// </summary>
        protected internal bool ShouldSerializeTabAreaBackColor()
        {
            return !_tabAreaBackColor.IsEmpty;
        }

        #endregion

        #region Floating

        /// <summary>
        /// Gets the value indicating whether the C1DockingTab is currently floating (runtime-only).
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("C1DockingTab.Floating", "Gets the value indicating whether the C1DockingTab is currently floating (runtime-only).")]
        public bool Floating
        {
            get { return _floating; }
        }
        #endregion

        #region UIStrings

        /// <summary>
        /// Gets the array of user interface strings.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Localizable(true)]
        [C1Description("C1DockingTab.UIStrings", "Gets the array of user interface strings.")]
        [C1Category("Appearance")]
        public UIStrings UIStrings
        {
            get { return _uistrings; }
        }

        /// <summary>
        /// Returns whether to serialize the localizable array of user interface strings.
        /// </summary>
        /// <returns>Whether to serialize the localizable array of user interface strings.</returns>
        protected bool ShouldSerializeUIStrings()
        {
            return _uistrings.ShouldSerialize();
        }
        /// <summary>
        /// Resets the array of user interface strings.
        /// </summary>
        protected void ResetUIStrings()
        {
            _uistrings.Reset();
        }
        #endregion

        #region TabsArea

        /// <summary>
        /// Gets or sets the value indicating whether to draw border around the tab area.
        /// </summary>
        [C1Description("C1DockingTab.TabAreaBorder", "Gets or sets the value indicating whether to draw border around the tab area.")]
        [C1Category("Appearance")]
        [DefaultValue(false)]
        public bool TabAreaBorder
        {
            get { return _tabAreaBorder; }
            set
            {
                if (_tabAreaBorder != value)
                {
                    _tabAreaBorder = value;
                    Refresh(false, false);
                }
            }
        }
        #endregion

        #region TabsSpacing

        /// <summary>
        /// Gets or sets the distance between tabs (may be negative to overlap tabs).
        /// </summary>
        [C1Description("C1DockingTab.TabsSpacing", "Gets or sets the distance between tabs (may be negative to overlap tabs).")]
        [C1Category("Appearance")]
        public int TabsSpacing
        {
            get
            {
                if (_tabsSpacing != c_emptyTabSpacing) return _tabsSpacing;
                return DefaultTabsSpacing;
            }
            set
            {
                if (_tabsSpacing != value)
                {
                    // A value equal to the theme default is stored as the sentinel, so the spacing
                    // keeps following the theme and is not serialized.
                    _tabsSpacing = value == DefaultTabsSpacing ? c_emptyTabSpacing : value;
                    Refresh(false, false);
                }
            }
        }

        /// <summary>
        /// Returns whether the TabsSpacing should be serialized.
        /// </summary>
        /// <returns>Returns whether the TabsSpacing should be serialized.</returns>
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private bool ShouldSerializeTabsSpacing()
        {
            return _tabsSpacing != c_emptyTabSpacing;
        }
        /// <summary>
        /// Resets the TabsSpacing variable.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        private void ResetTabsSpacing()
        {
            _tabsSpacing = c_emptyTabSpacing;
            Refresh(false, false);
        }
        private int DefaultTabsSpacing
        {
            // The default spacing depends on the renderer and on the current tab height, so it can
            // change with theme or font.
            get { return _themeRenderer.GetTabSpace(_tabHeight); }
        }
        #endregion

        #region Utils
        private void SaveLastMousePosition(Point point)
        {
            _lastMousePosition = point;
        }
        internal bool CanRenameCurrentTab
        {
            get
            {
                return CanRenameTabs && SelectedTab != null && SelectedTab.Enabled && TabLook != ButtonLookFlags.Image;
            }
        }
        internal bool IsBand1
        {
            get
            {
                if (MasterDock != null)
                {
                    if (((ILayoutable)MasterDock).Band1Controls.Contains(this))
                    {
                        return true;
                    }
                }
                return false;
            }
            set
            {
                if (MasterDock != null)
                {
                    bool val = ((ILayoutable)MasterDock).Band1Controls.Contains(this);
                    if (value && !val)
                    {
                        ((ILayoutable)MasterDock).Band1Controls.Add(this);
                    }
                    else if (!value & val)
                    {
                        ((ILayoutable)MasterDock).Band1Controls.Remove(this);
                    }
                }
            }
        }
        internal CalviNixDock DockToRestoreTo { get; set; }

        private bool CurrentTabContainsMouse
        {
            get
            {
                // A tab with no text has no text rectangle to hit, so its whole tab bounds are
                // tested instead.
                if (!SelectedTab.TxtRect.Contains(_lastMousePosition))
                    return string.IsNullOrEmpty(SelectedTab.Text) ? SelectedTab.TabBounds.Contains(_lastMousePosition) : false;
                return true;
            }
        }
        #region TabAreaSpacing

        /// <summary>
        /// Gets or sets the spacing between the edge of the tab area and the tabs.
        /// </summary>
        [C1Description("C1DockingTab.TabAreaSpacing", "Gets or sets the spacing between the edge of the tab area and the tabs.")]
        [C1Category("Appearance")]
        [DefaultValue(2)]
        public int TabAreaSpacing
        {
            get { return _tabAreaSpacing; }
            set
            {
                if (_tabAreaSpacing != value)
                {
                    _tabAreaSpacing = value;
                    Refresh(false, false);
                }
            }
        }
        #endregion

        #region SelectedTabBold

        /// <summary>
        /// Gets or sets the value indicating whether to draw selected tab text with bold font.
        /// </summary>
        [C1Description("C1DockingTab.SelectedTabBold", "Gets or sets the value indicating whether to draw selected tab text with bold font.")]
        [C1Category("Appearance")]
        [DefaultValue(false)]
        public bool SelectedTabBold
        {
            get { return _selectedTabBold; }
            set
            {
                if (_selectedTabBold != value)
                {
                    _selectedTabBold = value;
                    Refresh(false, false);
                }
            }
        }
        #endregion

        #region ShowTabList

        /// <summary>
        /// Gets or sets the value indicating whether to show a button with dropdown list of all tabs (ignored in multiline mode).
        /// </summary>
        [C1Description("C1DockingTab.ShowTabList", "Gets or sets the value indicating whether to show a button with dropdown list of all tabs (ignored in multiline mode).")]
        [C1Category("Behavior")]
        [DefaultValue(false)]
        public bool ShowTabList
        {
            get { return _showTabList; }
            set
            {
                if (_showTabList != value)
                {
                    _showTabList = value;
                    _pages.ListButton(_showTabList);
                    Refresh(false, false);
                    OnShowTabListChanged(EventArgs.Empty);
                }
            }
        }
        #endregion

        #region TabsVisible

        /// <summary>
        /// Gets or sets whether tabs area is displayed.
        /// </summary>
        [C1Description("C1DockingTab.ShowTabs", " Gets or sets whether tabs area is displayed.")]
        [C1Category("Appearance")]
        [DefaultValue(true)]
        public bool ShowTabs
        {
            get { return _showTabs; }
            set
            {
                if (_showTabs != value)
                {
                    _showTabs = value;
                    Refresh(false, false);
                    OnShowTabsChanged(EventArgs.Empty);
                }
            }
        }
        #endregion

        #region ApplyRightToLeft
        /// <summary>
        /// Gets or sets a value indicating whether right-to-left mirror placement is turned on.
        /// </summary>
        [C1Description("C1DockingTab.RightToLeftLayout", "Gets or sets a value indicating whether right-to-left mirror placement is turned on.")]
        [C1Category("Behavior")]
        [DefaultValue(false)]
        public bool RightToLeftLayout
        {
            get { return _rightToLeftLayout; }
            set
            {
                if (_rightToLeftLayout != value)
                {
                    _rightToLeftLayout = value;
                    Refresh(false, true);
                    OnRightToLeftLayoutChanged(EventArgs.Empty);
                }
            }
        }
        #endregion

        #region Min - Max sizes

        /// <summary>
        /// Gets or sets the minimum size that the control can be resized to.
        /// </summary>
        public override Size MinimumSize
        {
            get
            {
                // While pages are unpinned (auto-hide), the control ignores any user-set size
                // limits and reports the defaults instead.
                if (!_locked) return DefaultMinimumSize;
                return base.MinimumSize;
            }
            set
            {
                base.MinimumSize = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum size that the control can be resized to.
        /// </summary>
        public override Size MaximumSize
        {
            get
            {
                if (!_locked) return DefaultMaximumSize;
                return base.MaximumSize;
            }
            set
            {
                base.MaximumSize = value;
            }
        }

        #endregion
        #endregion
        #region Static Variables
        internal static bool Resizing { get; set; }
        #endregion
        #region Properties
        internal bool SlideParenting { get { return _slideParenting; } }
        internal bool IsDesignMode { get { return DesignMode; } }
        internal bool Initializing { get { return _initializing; } }
        internal bool IsDisposing { get { return _disposing; } }
        internal TabSlide Slide { get { return _slide; } }
        internal Font BoldFont { get { return _boldfont; } }
        internal bool DragAll { get { return _dragAll; } set { _dragAll = value; } }
        internal Rectangle ActiveSlideButton { get { return _activeSlideButton; } }
        internal Rectangle TabsArea { get { return _tabsArea; } }
        internal bool Docking { get { return _docking; } }
        internal bool Horizontal { get { return !_vert; } }
        internal int SlideSize { get { return _slideSize; } set { _slideSize = value; } }
        internal IDockingTabRenderer Renderer { get { return _themeRenderer; } }
        internal bool Locked { get { return _locked; } }
        internal bool Dummy { get { return _dummy; } set { _dummy = value; } }
        internal CalviNixDock MasterDock { get { return _masterDock; } set { _masterDock = value; } }
        internal bool RestoredXml
        {
            get { return _restoredXml; }
            set
            {
                _restoredXml = value;
                if (!value) ClearRestoredFlagInPages();
            }
        }
        private void ClearRestoredFlagInPages()
        {
            foreach (C1DockingTabPage p in _pages) p.RestoredXML = false;
        }
        internal C1DockingTab RootCreator
        {
            get
            {
                C1DockingTab c = this;
                // Follows the creator chain up to the control that has no creator.
                for (; c.CreatorDockingTab != null; c = c.CreatorDockingTab) { }
                return c;
            }
        }
        internal TabPageList TabPageList { get { return _tabPageList; } }
        internal bool UseRightToLeft
        {
            get
            {
                // Mirroring requires both RightToLeft set to Yes and RightToLeftLayout set to
                // true.
                return RightToLeft == RightToLeft.Yes && RightToLeftLayout;
            }
        }
        internal ButtonLayoutEnum TabLayoutInternal
        {
            get
            {
                // Under mirrored layout, text-on-left and text-on-right are swapped, so the text
                // keeps its reading-side position.
                if (TabLayout == ButtonLayoutEnum.TextOnLeft && UseRightToLeft)
                {
                    return ButtonLayoutEnum.TextOnRight;
                }
                if (TabLayout == ButtonLayoutEnum.TextOnRight && UseRightToLeft)
                {
                    return ButtonLayoutEnum.TextOnLeft;
                }
                return TabLayout;
            }
        }
        internal bool IsHotPage(C1DockingTabPage page)
        {
            // When locked, the hot page is tracked by _hotPageIdx. When unpinned, it is the active
            // slide button instead. Both indexes are -1 when there is none.
            return ((_locked && _hotPageIdx >= 0 && page == TabPages[_hotPageIdx]) ||
                       (!_locked && _activeSlideButtonIdx >= 0 && TabPages[_activeSlideButtonIdx] == page));
        }
        internal bool IsPressedPage(C1DockingTabPage page)
        {
            return (IsHotPage(page) && _elementPressed);
        }
        internal bool IsMousePressed
        {
            get { return _mouseIsDown; }
        }
        internal void SetHotCloseBoxes(Point p)
        {
            for (int i = 0; i < _pages.Count; i++)
            {
                if (_pages[i].HasCloseBox)
                {
                    // An empty point clears every hot close box.
                    _pages[i].IsHotClose = ((!p.IsEmpty) && _pages[i].CloseRectTab.Contains(p));
                }
                else
                {
                    _pages[i].IsHotClose = false;
                }
            }
        }
        private void CloseHotPage()
        {
            for (int i = 0; i < _pages.Count; i++)
            {
                if (_pages[i].IsHotClose)
                {
                    _pages[i].CloseButtonClick();
                    // Only the first hot page is closed. The pending mouse-down is also cleared,
                    // so the release does not act on the page that slides into its place.
                    _mouseWasDown = false;
                    break;
                }
            }
        }
        internal void CloseNonRestoredPages()
        {
            int i = 0;
            while (i < _pages.Count)
            {
                // Pages restored from XML are kept only when CheckLayoutExclude allows it for this
                // control; every other page is closed.
                if (_pages[i].RestoredXML && CheckLayoutExclude(this))
                {
                    i++;
                    continue;
                }
                C1DockingTabPage p = _pages[i];
                Close(p);
                // Close may remove the page from _pages, shifting the next page into slot i. The
                // index only advances when the page is still at i, for example when it was kept.
                if (_pages.IndexOf(p) == i) i++;
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Raises the AutoHidingChanging event.
        /// </summary>
        /// <param name="e">A <see cref="CancelEventArgs"/> that contains the event data.</param>
        protected virtual void OnAutoHidingChanging(CancelEventArgs e)
        {
            if (AutoHidingChanging != null)
            {
                AutoHidingChanging(this, e);
            }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Overloaded.
        /// Returns an instance of the control's accessibility object, which indicates this is a tab control.
        /// </summary>
        /// <returns>
        /// An instance of <see cref="T:System.Windows.Forms.AccessibleObject"/> for this tab control object.
        /// </returns>
        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new DockingTabAccessibleObject(this);
        }

        /// <summary>
        /// Overloaded.
        /// Clears any pages created for the control.
        /// </summary>
        /// <param name="disposing">Whether the control is being disposed.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The shared scroll timer is owned by one instance at a time and is released so a
                // disposed control does not keep it.
                if (s_timerOwner == this)
                    s_timerOwner = null;
                _disposing = true;
                if (_pages != null)
                {
                    // Handlers are detached before the slide panel and the list are disposed, so
                    // their events cannot reach a disposing control.
                    _pages.PageAdded -= TabPageAdded;
                    _pages.PageRemoved -= TabPageRemoved;
                }

                if (_closedPages != null)
                    _closedPages.Clear();

                if (_imageList != null)
                    _imageList.Disposed -= DetachImageList;

                if (_tabPageList != null)
                {
                    _tabPageList.CloseMenu();
                    ((IDisposable)_tabPageList).Dispose();
                    _tabPageList = null;
                }

                if (_slide != null)
                {
                    _slide.SizeChanged -= _slide_SizeChanged;
                    _slide.Dispose(); _slide = null;
                }
                if (_styleDescriptor != null)
                {
                    _styleDescriptor.Dispose();
                }
                _styleDescriptor = null;
                ReleaseScrollTimer();
            }
            base.Dispose(disposing);
        }
        internal bool CurrentVisible
        {
            get
            {
                // Reads the internal Control visibility state flag through reflection, so the
                // result reflects this control's own Visible flag rather than the inherited
                // visibility that the Visible getter reports. If the method cannot be found, it
                // falls back to Visible.
                MethodInfo mi = typeof(Control).GetMethod("GetState", BindingFlags.Instance | BindingFlags.NonPublic);
                if (mi != null)
                    return (bool)mi.Invoke(this, new object[] { 2 });
                return Visible;
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            bool vis = CurrentVisible;
            if (vis)
            {
                MakePageVisible(SelectedTab);
            }
            if ((!vis) && (!_invisibleOnTabPageCloseUpdating))
            {
                _invisibleOnTabPageClose = false;
            }
            base.OnVisibleChanged(e);

        }
        protected override Size DefaultSize
        {
            get
            {
                return new Size(300, 200);
            }
        }

        public override Rectangle DisplayRectangle
        {
            get
            {
                Rectangle rect = _frameRect;
                // While unpinned there is no client area for the page, so the display rectangle is
                // empty.
                if (!_locked) rect = Rectangle.Empty;
                else
                    rect = Renderer.InflateBorder(this, rect);
                return rect;
            }
        }
        /// <summary>
        /// Forces the control to invalidate its drawing storage and to immediately redraw itself and any child controls and pages.
        /// </summary>
        public override void Refresh()
        {
            Refresh(true);
        }

        private bool GetVisiblePageIdx(ref int index)
        {
            var tmpIndex = -1;
            for (int i = 0; i < _pages.Count; ++i)
            {
                if (_pages[i].TabVisible)
                    tmpIndex = i;
                // The loop stops at the first visible page at or after index. If there is none, it
                // stops at the nearest visible page before index. For example, with visible pages
                // {0, 3} and index 2, the result is 3. With visible pages {0, 1} and index 2, the
                // result is 1. It returns false only when no page is visible.
                if (tmpIndex >= index || (tmpIndex > -1 && i > index))
                    break;
            }
            index = tmpIndex;
            return tmpIndex != -1;
        }


        internal void Refresh(bool setSelectedIndex, bool layoutPage = false)
        {
            // Calls made during a nested layout update, or while the control is being disposed,
            // are ignored. The counter is also raised around _setSelectedIndex, so a Refresh
            // triggered from inside that call returns early instead of recursing.
            if (_updatingLayout > 0 || _disposing) return;
            var newSelIndex = _selectedIndex;
            if (setSelectedIndex)
            {
                if (GetVisiblePageIdx(ref newSelIndex))
                {
                    ++_updatingLayout;
                    _setSelectedIndex(newSelIndex, true, false, true, true);
                    --_updatingLayout;
                }
            }
            InternalLayout();
            PerformLayout();
            Invalidate();
            if (layoutPage && SelectedTab != null)
            {
                SelectedTab.PerformLayout();
            }
            if (Refreshed != null)
                Refreshed(this, EventArgs.Empty);
        }


        protected override Control.ControlCollection CreateControlsInstance()
        {
            return new C1DockingTabControlCollection(this);
        }


        protected override void OnPaint(PaintEventArgs e)
        {
            // Painting is skipped during initialization, disposal and layout updates, because
            // rectangles may be stale.
            if (_initializing || _disposing || _updatingLayout > 0) return;
            if (e.ClipRectangle.IsEmpty) return;
            base.OnPaint(e);
            if (_locked)
            {
                if ((!_tabsArea.IsEmpty) && ShowTabs)
                {
                    Renderer.DrawTabArea(this, e.Graphics, _frameRect, _tabsArea);
                    if (_scrollActive)
                        Renderer.DrawScrollButtons(this, e.Graphics, _leftArrowRect, _rightArrowRect, _hotLeftArrow, _hotRightArrow, RightToLeftLayout);
                    if (!_closeRect.IsEmpty)
                    {
                        Renderer.DrawCloseButtonOnTabArea(this, e.Graphics, _closeRect, _hotClose, true);
                    }
                    if (!_listRect.IsEmpty)
                    {
                        Renderer.DrawListButtonOnTabArea(this, e.Graphics, _listRect, _hotList);
                    }
                    // Tabs are drawn from the last one back to the first, so earlier tabs paint
                    // over later ones where TabsSpacing is negative. When scrolling is active, the
                    // range is limited to _lastVisible; otherwise it runs to the final page.
                    var stop = (_scrollActive && _lastVisible > 0) ? _lastVisible : _pages.Count - 1;
                    int selidx = -1;
                    for (var i = stop; i >= _firstVisible; --i)
                    {
                        C1DockingTabPage p = _pages[i];
                        if (p != null)
                        {
                            if (e.ClipRectangle.IntersectsWith(p.TabRect) && p.TabVisible)
                            {
                                if (i != _selectedIndex)
                                {
                                    if (DrawTab != null)
                                    {
                                        DrawTabEventArgs args = new DrawTabEventArgs(e.Graphics, p, p.TabRect, false);
                                        DrawTab(this, args);
                                        if (args.Done) continue;
                                    }
                                    Renderer.DrawTabPage(this, e.Graphics, p, i, _hotPageIdx);
                                }
                                else
                                {
                                    // The selected tab is skipped here and drawn after the area
                                    // border and frame, so it stays on top of both and of its
                                    // neighbours.
                                    selidx = i;
                                }
                            }
                        }
                    }
                    Renderer.DrawTabAreaBorder(this, e.Graphics, _frameRect, _tabsArea);
                    Renderer.DrawBorders(this, e.Graphics, _frameRect);
                    if (selidx >= 0)
                    {
                        C1DockingTabPage p = _pages[_selectedIndex];
                        if (DrawTab != null)
                        {
                            DrawTabEventArgs args = new DrawTabEventArgs(e.Graphics, p, p.TabRect, false);
                            DrawTab(this, args);
                            // If a DrawTab handler marks the selected tab as done, the renderer
                            // drawing and the focus rectangle are both skipped.
                            if (args.Done) return;
                        }
                        Renderer.DrawTabPage(this, e.Graphics, p, _selectedIndex, _hotPageIdx);
                        if (TabsShowFocusCues && p.Focused) Renderer.DrawFocusRectangle(e.Graphics, p.TxtRect);
                    }
                }
                else
                {
                    // With tabs hidden or no tab area, only the frame border is drawn.
                    Renderer.DrawBorders(this, e.Graphics, _frameRect);
                    return;
                }
            }
            else
            {
                if (ShowTabs)
                {
                    for (int i = 0; i < TabCount; i++)
                        Renderer.DrawUnpinnedPage(this, e.Graphics, _pages[i], i, _activeSlideButtonIdx, _dockVert);
                }
            }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            InternalLayout();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            var pageIndex = PageIndexAtPoint(e.X, e.Y);
            if (pageIndex >= 0)
            {
                // The page's own TabClick is raised before the control's event.
                _pages[pageIndex].RiseTabClick();
                OnTabClick(EventArgs.Empty);
            }
            base.OnMouseClick(e);
            // The close button acts only at run time, and only after ValidateActivePage succeeds.
            if (_hotClose && !DesignMode)
            {
                _hotClose = false;
                if (ValidateActivePage()) Close(SelectedTab);
            }
        }
        #endregion

    }

    #endregion
}
