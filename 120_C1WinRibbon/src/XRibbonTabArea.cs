/*
 * Builds the ribbon's tab strip and the caption-area parts that sit around it. XRibbonTabArea is a
 * row panel whose first child is the common tab place and whose later children are contextual tab
 * places. It lists their visible tab headers to accessibility clients and opens the ribbon context
 * menu after a right-click that both presses and releases inside the area.
 * XRibbonScrollableTabArea wraps that panel with arrow buttons and scrolls a newly selected tab
 * into view once. XRibbonTabPopup shows a tab as a horizontal drop-down and restores the tab's
 * checked state on close-up. XRibbonWindowButtons holds the four caption buttons by fixed child
 * index, and flags stored by UpdateButtonState and WindowStateChanged only take effect at the next
 * ApplyStyleSet and UpdateStyle.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Util.Win;

namespace C1.Win.Ribbon
{
	/// <summary>
	/// Contains items relevant to the <see cref="C1Ribbon"/> as a whole
	/// and which do not belong to any particular <see cref="RibbonTab"/> object.
	/// </summary>
	internal class XRibbonTabArea : RowPanel, IRibbonAccessibleElement
    {
        #region Fields

        /// <summary>
        /// Owning ribbon control, used to check AllowContextMenu and to convert the click point to
        /// screen coordinates when the context menu is shown.
        /// </summary>
        private C1Ribbon _ribbon;

        /// <summary>
        /// Created on first request in the AccessibleObject getter and reused after that, so every
        /// caller gets the same instance.
        /// </summary>
        private ElementAccessibleObject _accObject;

        /// <summary>
        /// Always Children[0], because the constructor adds it before anything else; the
        /// accessibility Children getter and ApplyStyleSet both rely on that index.
        /// </summary>
        private XRibbonCommonTabPlace _commonTabPlace;

        /// <summary>
        /// Armed by a right button press while the area is hot and consumed by PerformRightClick,
        /// so the menu opens only when both the press and the release land here; an unhot release
        /// also clears it.
        /// </summary>
        private bool _readyForRightClick;

        #endregion

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="XRibbonTabArea"/> class.
        /// </summary>
        internal XRibbonTabArea(C1Ribbon ribbon)
        {
            _ribbon = ribbon;

            HitTestable = true;

            // tabs which are always visible
            _commonTabPlace = new XRibbonCommonTabPlace();
            // Being added first gives this place index 0. Every later child is cast to
            // XRibbonContextualTabPlace elsewhere in this class, so adding a child of any other
            // type would make those casts throw InvalidCastException.
            Children.Add(_commonTabPlace);
        }

        #endregion

        #region IRibbonAccessibleElement Members

        Element IRibbonAccessibleElement.Element
        {
            get { return this; }
        }

        AccessibleObject IRibbonAccessibleElement.AccessibleObject
        {
            get
            {
                // Lazy creation; the object wraps this element and is kept for the element's
                // lifetime.
                if (_accObject == null)
                {
                    _accObject = new ElementAccessibleObject(this);
                }
                return _accObject;
            }
        }

        AccessibleRole IRibbonAccessibleElement.Role
        {
            get { return AccessibleRole.PageTabList; }
        }

        /// <summary>
        /// Fixed, non-localized accessible name for the whole tab list.
        /// </summary>
        String IRibbonAccessibleElement.Name
        {
            get { return "Ribbon Tabs"; }
        }

        String IRibbonAccessibleElement.Value
        {
            get { return String.Empty; }
            set { }
        }

        AccessibleStates IRibbonAccessibleElement.State
        {
            get { return AccessibleStates.None; }
        }

        /// <summary>
        /// Builds a new list on every call, so callers never share it. The common tabs come first
        /// in their child order, followed by the tabs of each contextual place in order. Example:
        /// common tabs A (visible) and B (hidden), contextual place P (visible) with C, and Q
        /// (hidden) with visible D give [A, C].
        /// </summary>
        ArrayList IRibbonAccessibleElement.Children
        {
            get
            {
                ArrayList children = new ArrayList();

                ElementList thisChildren = Children;

                // add non-contextual tab headers
                foreach (XRibbonTab tabHeader in ((XRibbonCommonTabPlace)thisChildren[0]).Children)
                {
                    if (tabHeader.Visible)
					{
                        children.Add(tabHeader);
					}
                }

                // add contextual tab headers
                for (int i = 1; i < thisChildren.Count; i++)
                {
                    XRibbonContextualTabPlace ctp = (XRibbonContextualTabPlace)thisChildren[i];
                    // A hidden contextual place hides all of its headers from accessibility, even
                    // headers that are visible themselves.
                    if (ctp.Visible)
					{
						foreach (XRibbonTab tabHeader in ctp.Children)
                        {
							if (tabHeader.Visible)
							{
								children.Add(tabHeader);
							}
						}
					}
                }

                return children;
            }
        }

        String IRibbonAccessibleElement.DefaultAction
        {
            get { return String.Empty; }
        }

        /// <summary>
        /// No default action and no focus handling; both members are intentional no-ops for the tab
        /// list as a whole.
        /// </summary>
        void IRibbonAccessibleElement.DoDefaultAction()
        {
        }

        void IRibbonAccessibleElement.Focus()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the common tab places.
        /// </summary>
        internal XRibbonCommonTabPlace CommonTabPlace
        {
            get { return _commonTabPlace; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Applies the style set.
        /// </summary>
        /// <param name="xss">The XSS.</param>
        internal void ApplyStyleSet(XStyleSet xss)
        {
            // Restyles the area, the common tab place and every tab header from the same style
            // set, so a style-set change reaches all headers in one call.
            Style = xss[XRibbonStyles.TabArea];
            _commonTabPlace.Style = xss[XCommonStyles.SpreadContents];

            // The as cast followed by a call means a non-XRibbonTab child would raise
            // NullReferenceException rather than being skipped.
            foreach (object item in _commonTabPlace.Children)
            {
                (item as XRibbonTab).ApplyStyleSet(xss, null);
            }

            // Index 0 is skipped because the common tab place was already styled above.
            for (int i = 1; i < Children.Count; i++)
            {
                ((XRibbonContextualTabPlace)Children[i]).ApplyStyleSet(xss);
            }
        }

        #endregion

        #region Mouse Event Handlers

        /// <summary>
        /// Overrides <see cref="Control.OnMouseDown(MouseEventArgs)"/>.
        /// </summary>
        /// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
        public override void OnMouseDown(MouseEventArgs e)
        {
            // Presses while the area is not hot are ignored completely, including the base
            // handler.
            if (IsHot)
            {
                base.OnMouseDown(e);

                if (e.Button == MouseButtons.Right)
                    PrepareRightClick(e);
            }
        }

        /// <summary>
        /// Overrides <see cref="Control.OnMouseUp(MouseEventArgs)"/>.
        /// </summary>
        /// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
        public override void OnMouseUp(MouseEventArgs e)
        {
            // The first release seen while the area is not hot only makes it hot, cancels any armed
            // right click and is swallowed, so that release does not open the menu.
            if (!IsHot)
            {
                IsHot = true;
                _readyForRightClick = false;
                return;
            }

            base.OnMouseUp(e);

            if (e.Button == MouseButtons.Right)
                PerformRightClick(e);
        }

        /// <summary>
        /// Only arms the menu; the point used is the one from the later release in
        /// PerformRightClick.
        /// </summary>
        internal void PrepareRightClick(MouseEventArgs e)
        {
            _readyForRightClick = true;
        }

        internal void PerformRightClick(MouseEventArgs e)
        {
            // The flag is cleared before AllowContextMenu is checked, so a press is consumed even
            // when menus are disabled and cannot fire on a later release.
            if (_readyForRightClick)
            {
                _readyForRightClick = false;
                if (_ribbon.AllowContextMenu)
                {
                    // The release location is converted with the ribbon control's PointToScreen,
                    // so it is treated as being in ribbon client coordinates.
                    _ribbon.XRibbon.ContextMenuHolder.ShowRibbonContextMenu(_ribbon, false, true, _ribbon.PointToScreen(e.Location), _ribbon);
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Provides a <see cref="ScrollableStackPanel"/> designed specifically for Ribbon Tab area.
    /// </summary>
    internal class XRibbonScrollableTabArea : ScrollableStackPanel
    {
        /// <summary>
        /// Image parts of the two scroll buttons; ApplyStyleSet gives them arrow styles and sizes
        /// them to the glyph size.
        /// </summary>
        private ImageElement _arrowNext;
        private ImageElement _arrowPrev;
        /// <summary>
        /// One-shot flag set by TabWasSelected. ScrollToSelectedTab scrolls only while it is set
        /// and then clears it, so later calls leave the scroll position alone until another
        /// selection.
        /// </summary>
        private bool _tabWasSelected;
        /// <summary>
        /// Cast to ISupportDpi wherever logical sizes are converted, so the supplied control must
        /// implement that interface or those casts throw.
        /// </summary>
        private IRibbonControl _ribbon;

        /// <summary>
        /// Initializes a new instance of the <see cref="XRibbonScrollableTabArea"/> class.
        /// </summary>
        public XRibbonScrollableTabArea(XRibbonTabArea tabArea, IRibbonControl ribbon)
		{
			_ribbon = ribbon;

			Orientation = Orientation.Horizontal;
			ForceScrollButtons = false;

			// The tab area becomes the scrolled content, and the two scroll buttons page through
			// its tabs horizontally.
			ContentElement = tabArea;

			// Texts are cleared so the buttons show only the arrow images taken just below.
			ButtonNext.Text = String.Empty;
            ButtonPrevious.Text = String.Empty;

            _arrowNext = ButtonNext.GetImageElement(true);
            _arrowPrev = ButtonPrevious.GetImageElement(true);
		}

        #region Overrides

        /// <summary>
        /// Returns true for the three names it styles and false for all others. For a scroll
        /// button, the border is one logical pixel scaled to device units. A hot button gets the
        /// hot border and hot background, while a cold one only gets its border brush, and its
        /// background provider is left as it was.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
            RibbonStyle rs = ((XStyleSet)ds.Owner).RibbonStyle;
            StyleColorSet scs = rs.ColorSet;
            switch (ds.Name)
            {
                case "StackScrollButton":
                    ds.Border = ((ISupportDpi)_ribbon).LogicalToDeviceUnits(1);
                    if (te.IsHot)
                    {
                        ds.BorderBrush = scs.GetBrush(StyleColor.ButtonBoxHotBorder);
                        ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Hot);
                    }
                    else
                    {
                        ds.BorderBrush = scs.GetBrush(StyleColor.ButtonBoxBorder);
                    }
                    return true;
                case "StackScrollArrowHPrev":
                    // The arrow colour follows the hot state of its own button, not of the element
                    // being styled, so the arrow lights up together with its button.
                    ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.SmallArrowLeft, ButtonPrevious.IsHot ? scs[StyleColor.SmallArrowHot] : scs[StyleColor.SmallArrow],false);
                    return true;
                case "StackScrollArrowHNext":
                    ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.SmallArrowRight, ButtonNext.IsHot ? scs[StyleColor.SmallArrowHot] : scs[StyleColor.SmallArrow], false);
                    return true;
                default:
                    return false;
            }
		}

		#endregion

        #region Internals

        internal void ApplyStyleSet(XStyleSet xss)
        {
            RibbonStyle ribbon = xss.RibbonStyle;

            Style menustyle = xss[XMenuStyles.StackScrollButton];
            ButtonPrevious.Style = menustyle;
            ButtonNext.Style = menustyle;

            // Scroll button size comes from the style constants and is scaled to the device DPI of
            // the ribbon control.
            ButtonSize = ((ISupportDpi)_ribbon).LogicalToDeviceUnits(ribbon.ConstSet[StyleConst.StackScrollButtonHeight]);

            // Both buttons are made as tall as the tab area so they fill the tab row.
            ButtonPrevious.Height = ButtonNext.Height = ((ISupportDpi)_ribbon).LogicalToDeviceUnits(ribbon.ConstSet[StyleConst.TabAreaHeight]);
            _arrowPrev.Style = xss[XMenuStyles.StackScrollArrowHPrev];
            // The arrow element's size is the glyph's size grown by whatever the arrow style's
            // Inflate adds.
            _arrowPrev.Size = _arrowPrev.Style.Inflate(ribbon.GlyphSet.GetSize(StyleGlyph.SmallArrowLeft));
            _arrowNext.Style = xss[XMenuStyles.StackScrollArrowHNext];
            _arrowNext.Size = _arrowNext.Style.Inflate(ribbon.GlyphSet.GetSize(StyleGlyph.SmallArrowRight));
        }

        internal void TabWasSelected()
        {
            _tabWasSelected = true;
        }

        /// <summary>
        /// Does nothing unless TabWasSelected was called since the last scroll, so the caller can
        /// invoke it freely on every pass.
        /// </summary>
        internal void ScrollToSelectedTab(Element tab)
        {
            if (_tabWasSelected)
            {
                _tabWasSelected = false;
                ScrollablePanel.ScrollIntoView(tab);
            }
        }

        #endregion
    }

    /// <summary>
    /// Provides a drop down popup window for ribbon tab which may not be currently visible.
    /// </summary>
    internal class XRibbonTabPopup : XRibbonDropDownBase
    {
        internal XRibbonTabPopup(IRibbonItem ribbonItem) : base(ribbonItem)
        {
            // The popup form is created right after the base constructor and is bound to this
            // drop-down.
            PopupForm = CreatePopupForm();
        }

        protected override void Initialize()
        {
            // Base initialization runs first, so DropDownPane exists before its orientation is set
            // and the drop-down button is appended.
            base.Initialize();
            DropDownPane.Orientation = Orientation.Horizontal;
            Children.Add(DropDownButton);
        }

        /// <summary>
        /// Fixed answers: a tab popup cannot be dragged, does not suppress its owner's tooltips and
        /// never reports itself empty.
        /// </summary>
        internal override bool IsDraggable
        {
            get { return false; }
        }

        internal override bool DisableOwnerTooltips
        {
            get { return false; }
        }

        internal override bool DropDownIsEmpty
        {
            get { return false; }
        }

        /// <summary>
        /// Factory overrides used by the base class to build the pane and the form specific to a
        /// tab popup.
        /// </summary>
        internal override XRibbonDropDownPane CreateDropDownPane()
        {
            return new XRibbonTabPopupPane(this);
        }

        internal override BasePopupForm CreatePopupForm()
        {
            return new TabPopupForm(this);
        }

        /// <summary>
        /// After the base drop-down logic runs, every group in the pane has its hot state cleared,
        /// so no group looks highlighted when the popup opens.
        /// </summary>
        internal override void OnDroppedDown()
        {
            base.OnDroppedDown();
            ElementList l = DropDownPane.Children;
            for (int i = 0; i < l.Count; i++)
            {
                Element te = l[i];
                if (te is XRibbonGroup)
                {
                    te.IsHot = false;
                }
            }
        }

        internal override void OnCloseUp()
        {
            base.OnCloseUp();

            // The cast assumes the owning item is a RibbonTab; any other item type throws
            // InvalidCastException.
            RibbonTab tab = (RibbonTab)RibbonItem;

            // Skipped while the tab is still initializing. Otherwise the hidden tab is deselected,
            // and the tab is checked again only if the ribbon is not hidden.
            if (!tab.Initializing)
            {
                XRibbon xribbon = tab.Ribbon.XRibbon;
                xribbon.DeselectHiddenTab(tab.XRibbonTab);
                if (!xribbon.IsHidden)
                {
                    tab.XRibbonTab.Checked = true;
                }
            }
        }
        
    }

    /// <summary>
    /// Provides an element for the area that contains the Help, Minimize, 
    /// Maximize and Close buttons.
    /// </summary>
    internal class XRibbonWindowButtons : XRibbonElement
    {
        #region Inner Classes

        /// <summary>
        /// Caption button that raises a click only for a left press and release that both happen
        /// over it while it is enabled. It also renders its glyph from a path icon when the glyph
        /// set has no ready image.
        /// </summary>
        private class WindowButtonElement : ButtonElement, IRibbonAccessibleElement, IDisposable
        {
            /// <summary>
            /// Identifies which caption button this is; it selects the glyph in UpdateStyle and
            /// supplies the accessible name.
            /// </summary>
            internal FormButtonStyle FormButtonStyle;

            private ElementAccessibleObject _accObject;
            /// <summary>
            /// Set by a left press while enabled and hot, and cleared by any left release or lost
            /// capture; it ties the release to the matching press.
            /// </summary>
            private bool _mouseDownOccured;
            /// <summary>
            /// Icon, renderer and glyph form a cache that UpdateGlyph rebuilds only when the
            /// requested glyph changes.
            /// </summary>
            private C1PathIcon _icon;
            private PathIconRenderer _renderer;
            private StyleGlyph _glyph;
            private bool _disposed;

            internal WindowButtonElement(FormButtonStyle formButtonStyle) : base(null)
            {
                FormButtonStyle = formButtonStyle;
            }

            #region IRibbonAccessibleElement Members

            Element IRibbonAccessibleElement.Element
            {
                get { return this; }
            }

            AccessibleObject IRibbonAccessibleElement.AccessibleObject
            {
                get
                {
                    if (_accObject == null)
                    {
                        _accObject = new ElementAccessibleObject(this);
                    }
                    return _accObject;
                }
            }

            AccessibleRole IRibbonAccessibleElement.Role
            {
                get { return AccessibleRole.PushButton; }
            }

            String IRibbonAccessibleElement.Name
            {
                // The accessible name is the enum member's name, for example "Close".
                get { return FormButtonStyle.ToString(); }
            }

            String IRibbonAccessibleElement.Value
            {
                get { return String.Empty; }
                set { }
            }

            AccessibleStates IRibbonAccessibleElement.State
            {
                get
                {
                    AccessibleStates states = AccessibleStates.None;
                    // The only state ever reported is Unavailable, and only when the button is
                    // disabled.
                    if (!IsEnabled)
                    {
                        states |= AccessibleStates.Unavailable;
                    }
                    return states;
                }
            }

            ArrayList IRibbonAccessibleElement.Children
            {
                get { return null; }
            }

            String IRibbonAccessibleElement.DefaultAction
            {
                get { return "Click"; }
            }

            /// <summary>
            /// The accessible default action goes through OnClick, so it reaches the same Click
            /// handlers as a mouse click.
            /// </summary>
            void IRibbonAccessibleElement.DoDefaultAction()
            {
                OnClick();
            }

            void IRibbonAccessibleElement.Focus()
            {
            }

            #endregion

            #region Overrides

            public override void OnMouseMove(MouseEventArgs e)
            {
                base.OnMouseMove(e);
                // During an armed left press, hot and pressed follow the pointer, so moving off
                // releases the look and moving back presses it again.
                if (_mouseDownOccured)
                {
                    IsHot = IsPressed = RibbonUtil.IsElementHot(this);
                }
            }

            public override void OnMouseDown(MouseEventArgs e)
            {
                // Presses on a disabled or unhot button are dropped before the base handler runs.
                if (IsEnabled)
                {
                    if (IsHot)
                    {
                        if (e.Button == MouseButtons.Left)
                        {
                            _mouseDownOccured = true;
                        }
                        base.OnMouseDown(e);
                    }
                }
            }

            public override void OnMouseUp(MouseEventArgs e)
            {
                // A click needs all of these: enabled, pressed, a left release, an armed press and
                // the pointer still over the button. Releasing elsewhere therefore cancels without
                // clicking.
                if (IsEnabled)
                {
                    if (IsPressed)
                    {
                        if (e.Button == MouseButtons.Left && _mouseDownOccured)
                        {
                            if (RibbonUtil.IsElementHot(this))
                            {
                                OnClick();
                            }
                        }
                    }
                }

                // Runs even when disabled, so an armed press never survives a left release.
                if (e.Button == MouseButtons.Left)
                {
                    _mouseDownOccured = false;
                }
            }

            /// <summary>
            /// Losing capture disarms the press, so no click is raised afterwards.
            /// </summary>
            public override void OnMouseLostCapture(MouseEventArgs e)
            {
                _mouseDownOccured = false;
            }
            #endregion Overrides

            public void UpdateGlyph(StyleGlyph glyph, RibbonStyle ribbonStyle, Color color)
            {
                // The path icon and renderer are rebuilt only for a new glyph, and the old
                // renderer is disposed first so it is released before being replaced.
                if (_glyph != glyph)
                {
                    // new glyph, update path icon and path icon renderer
                    _glyph = glyph;
                    _icon = ribbonStyle.GlyphSet.CreateIcon(glyph);
                    _renderer?.Dispose();
                    _renderer = new PathIconRenderer(_icon, 96);
                }

                // Colour, DPI and direction are updated on every call, even when the glyph is
                // unchanged, so state and theme changes still reach the cached renderer.
                _renderer.Color = color;
                _renderer.DeviceDpi = GetDeviceDPI();
                _renderer.RightToLeft = RightToLeft;
            }

            public Image GetImage()
            {
                // Returns null until UpdateGlyph has created a renderer.
                return _renderer?.GetImage();
            }

            /// <summary>
            /// Declared with new, so it hides the inherited member; calls through this type or
            /// through the redeclared IDisposable reach it.
            /// </summary>
            public new void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// A second call returns at once. Resetting the glyph to None makes the next
            /// UpdateGlyph treat any glyph as new and build a fresh renderer.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if (_disposed)
                    return;

                if (disposing)
                {
                    _renderer?.Dispose();
                    _glyph = StyleGlyph.None;
                }

                _disposed = true;
            }
        }
        #endregion Inner Classes

        #region Fields
        /// <summary>
        /// Visibility and enabled flags stored by UpdateButtonState and read by ApplyStyleSet,
        /// UpdateStyle and RenderChildren.
        /// </summary>
        private bool _helpVisible;
        private bool _minimizeVisible;
        private bool _minimizeEnabled;
        private bool _maximizeVisible;
        private bool _maximizeEnabled;
        private bool _closeVisible;
        private bool _closeEnabled;
        /// <summary>
        /// Window-state flags from WindowStateChanged; they swap the minimize or maximize glyph and
        /// tooltip to the restore variant.
        /// </summary>
        private bool _showMinimizeAsRestore;
        private bool _showMaximizeAsRestore;
        /// <summary>
        /// Per-button flags checked and cleared by CleanImages before a style set is applied.
        /// </summary>
        private bool _helpImageSet;
        private bool _minImageSet;
        private bool _maxImageSet;
        private bool _closeImageSet;
        #endregion Fields

        #region ctor
        /// <summary>
        /// Children are added in the fixed order Help, Minimize, Maximize, Close, and the four
        /// accessor properties read them by those indexes. Minimize and maximize tooltips are
        /// assigned in ApplyStyleSet because they depend on the window state.
        /// </summary>
        internal XRibbonWindowButtons(IRibbonItem ribbonItem) : base(ribbonItem)
        {
            // Help button
            ButtonElement help = new WindowButtonElement(FormButtonStyle.Help);
            help.ToolTipText = Localization.Strings.WindowButtons.Help;
            help.Click += HelpButton_Click;
            Children.Add(help);

            // Minimize button
            ButtonElement min = new WindowButtonElement(FormButtonStyle.Minimize);
            min.Click += MinimizeButton_Click;
            Children.Add(min);

            // Maximize button
            ButtonElement max = new WindowButtonElement(FormButtonStyle.Maximize);
            max.Click += MaximizeButton_Click;
            Children.Add(max);

            // Close button
            ButtonElement close = new WindowButtonElement(FormButtonStyle.Close);
            close.ToolTipText = Localization.Strings.WindowButtons.Close;
            close.Click += CloseButton_Click;
            Children.Add(close);
        }
        #endregion

        #region Event handlers
        private void HelpButton_Click(object sender, EventArgs e)
        {
            // Every handler first casts the ribbon control to C1Ribbon; when its RibbonForm is
            // null, the click does nothing.
            IC1RibbonForm rb = ((C1Ribbon)RibbonItem.RibbonControl).RibbonForm;
            if (rb != null)
            {
                // exit any ongoing capture operations
                Win32.ReleaseCapture();

                // reset state of the help button
                HelpButton.IsPressed = false;
                HelpButton.IsHot = false;

                rb.ClickHelp();
            }
        }

        private void MinimizeButton_Click(object sender, EventArgs e)
        {
            // Same sequence as the help handler, forwarding to the form's minimize action.
            IC1RibbonForm rb = ((C1Ribbon)RibbonItem.RibbonControl).RibbonForm;
            if (rb != null)
            {
                // exit any ongoing capture operations
                Win32.ReleaseCapture();

                // reset state of the minimize button
                MinimizeButton.IsPressed = false;
                MinimizeButton.IsHot = false;

                rb.ClickMinimize();
            }
        }

        private void MaximizeButton_Click(object sender, EventArgs e)
        {
            // Same sequence; the glyph may show RestoreDown, but the form call is ClickMaximize in
            // both cases.
            IC1RibbonForm rb = ((C1Ribbon)RibbonItem.RibbonControl).RibbonForm;
            if (rb != null)
            {
                // exit any ongoing capture operations
                Win32.ReleaseCapture();

                // reset state of the maximize button
                MaximizeButton.IsPressed = false;
                MaximizeButton.IsHot = false;

                rb.ClickMaximize();
            }
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            // Same sequence, forwarding to the form's close action.
            IC1RibbonForm rb = ((C1Ribbon)RibbonItem.RibbonControl).RibbonForm;
            if (rb != null)
            {
                // exit any ongoing capture operations
                Win32.ReleaseCapture();

                // reset state of the close button
                CloseButton.IsPressed = false;
                CloseButton.IsHot = false;

                rb.ClickClose();
            }
        }
        #endregion Event handlers

        #region Overridden stuff

        internal override bool IsDraggable
        {
            get { return false; }
        }
        #endregion Overridden stuff

        #region Public properties

        /// <summary>
        /// Index-based accessors that depend on the constructor's child order.
        /// </summary>
        internal ButtonElement HelpButton
        {
            get { return (ButtonElement)Children[0]; }
        }

        internal ButtonElement MinimizeButton
        {
            get { return (ButtonElement)Children[1]; }
        }

        internal ButtonElement MaximizeButton
        {
            get { return (ButtonElement)Children[2]; }
        }

        internal ButtonElement CloseButton
        {
            get { return (ButtonElement)Children[3]; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Only stores the flags; nothing is restyled or redrawn here, so ApplyStyleSet must run
        /// afterwards for visibility and enabled changes to appear.
        /// </summary>
        internal void UpdateButtonState(bool helpVisible,
            bool minimizeVisible, bool minimizeEnabled,
            bool maximizeVisible, bool maximizeEnabled,
            bool closeVisible, bool closeEnabled)
        {
            _helpVisible = helpVisible;
            _minimizeVisible = minimizeVisible;
            _minimizeEnabled = minimizeEnabled;
            _maximizeVisible = maximizeVisible;
            _maximizeEnabled = maximizeEnabled;
            _closeVisible = closeVisible;
            _closeEnabled = closeEnabled;
        }

        internal void WindowStateChanged(FormWindowState state)
        {
            // At most one flag is true: Minimized sets the first, Maximized the second, and Normal
            // clears both.
            _showMinimizeAsRestore = (state == FormWindowState.Minimized);
            _showMaximizeAsRestore = (state == FormWindowState.Maximized);
        }

        public override void RenderChildren(Graphics g, Rectangle r)
        {
            C1Ribbon ribbon = (C1Ribbon)RibbonItem.RibbonControl;

            // if still enabled, render as usual but if disabled, because of progress indicator,
            // draw the form buttons, because we are kind of off the rendering pipeline here, 
            // because now we render actual form buttons, rather then draw caption buttons, 
            // which will also draw title text and the icon with border.
            if (ribbon.Enabled)
            {
                base.RenderChildren(g, r);
            }
            else
            {
                // draw the buttons
                if (_helpVisible || _maximizeVisible || _minimizeVisible || _closeVisible)
                {
                    IC1RibbonForm crownForm = ribbon.RibbonForm;
                    if (crownForm != null)
                        crownForm.RenderWindowButtons(g, ribbon.Left, ribbon.Top);
                }
            }
        }

        /// <summary>
        /// Picks the glyph from the button kind, then the colour and background by priority
        /// pressed, then hot, then normal. Example: Maximize in a maximized window, hot, outside
        /// app menu and backstage gives RestoreDown, FormHotGlyph and FormHotButton. Help keeps en
        /// true, so it never takes an inactive colour.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element te)
        {
            RibbonStyle rs = ((XStyleSet)ds.Owner).RibbonStyle;
            StyleColorSet scs = rs.ColorSet;
            StyleGlyph glyph = StyleGlyph.None;
            bool en = true;
            // The as cast is followed by a member access, so this override expects only
            // WindowButtonElement children, which is all the constructor adds.
            WindowButtonElement wbe = te as WindowButtonElement;
            FormButtonStyle tpe = wbe.FormButtonStyle;

            switch (tpe)
            {
                case FormButtonStyle.Help:
                    glyph = StyleGlyph.HelpButton;
                    break;
                case FormButtonStyle.Close:
                    glyph = StyleGlyph.CloseButton;
                    en = _closeEnabled;
                    break;
                case FormButtonStyle.Minimize:
                    glyph = _showMinimizeAsRestore ? StyleGlyph.RestoreDown : StyleGlyph.MinimizeButton;
                    en = _minimizeEnabled;
                    break;
                case FormButtonStyle.Maximize:
                    glyph = _showMaximizeAsRestore ? StyleGlyph.RestoreDown : StyleGlyph.MaximizeButton;
                    en = _maximizeEnabled;
                    break;
            }


            Color c;
            if (te.IsPressed)
            {
				// In the pressed state only the app-menu check changes colours; a button in
				// backstage view uses the regular pressed colours.
				if (IsInAppMenuWholeForm)
				{
                    if(tpe == FormButtonStyle.Close)
					{
						c = scs[StyleColor.FormPressedCloseButton];
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.FormPressedCloseButton);
					}
					else
					{
						c = scs[StyleColor.FormAppMenuPressedGlyph];
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.FormAppMenuPressedButton);
                    }
				}
				else if (tpe == FormButtonStyle.Close)
				{
					c = scs[StyleColor.FormPressedCloseButton];
					ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.FormPressedCloseButton);
				}
				else
				{
					c = scs[StyleColor.FormPressedGlyph];
					ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.FormPressedButton);
				}

			}
			else if (te.IsHot)
			{
				if (IsInAppMenuWholeForm || IsInBackstageView)
				{
                    if (tpe == FormButtonStyle.Close)
					{
						c = scs[StyleColor.FormHotCloseButton];
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.FormHotCloseButton);
					}
					else
					{
						c = scs[StyleColor.FormAppMenuHotGlyph];
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.FormAppMenuHotButton);
					}
				}
				else if (tpe == FormButtonStyle.Close)
				{
					c = scs[StyleColor.FormHotCloseButton];
					ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.FormHotCloseButton);
				}
				else
				{
					c = scs[StyleColor.FormHotGlyph];
					ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.FormHotButton);
				}

			}
			else
			{
				// Normal state: a disabled button takes the inactive colour, and otherwise caption
				// activity chooses between the active and plain glyph colours.
				XRibbon xribbon = ((C1Ribbon)RibbonItem.RibbonControl).XRibbon;
				if (IsInAppMenuWholeForm || IsInBackstageView)
				{
					c = scs[en ? (xribbon.CaptionActive ? StyleColor.FormAppMenuActiveGlyph : StyleColor.FormAppMenuGlyph) : StyleColor.FormAppMenuInactiveGlyph];
				}
				else
				{
					c = scs[en ? (xribbon.CaptionActive ? StyleColor.FormActiveGlyph : StyleColor.FormGlyph) : StyleColor.FormInactiveGlyph];
				}
			}

            ds.BackImage = rs.GlyphSet.GetColored(glyph, c, ds.RightToLeft);

            // Fallback when the glyph set has no coloured image: the element renders its path icon
            // in the same colour, and if that also gives null, BackImage stays null.
            if (ds.BackImage == null)
            {
                wbe.UpdateGlyph(glyph, rs, c);
                Image wbeGlyph = wbe.GetImage();
                if (wbeGlyph != null)
                {
                    ds.BackImage = wbeGlyph;
                }
            }

            // make up for the border
            ds.Border = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(0, rs.ConstSet[StyleConst.FormButtonOffsetY], 0, 0);

            return true;
        }

		#endregion

		#region Internals

        internal override void ApplyStyleSet(XStyleSet xss)
		{
            // Old button images are released before any new styling is applied.
            CleanImages();

            RibbonStyle ribbon = xss.RibbonStyle;

            Height = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(ribbon.ConstSet[StyleConst.FormTitleHeight]);
            Style = xss[XFormAreaStyles.WindowButtonArea];

            // Logical button size is width by offset plus height, then scaled to device units; for
            // example, width 46, offset 1 and height 29 give Size(46, 30) before scaling.
            Size bs = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(new Size(ribbon.ConstSet[StyleConst.FormButtonWidth], ribbon.ConstSet[StyleConst.FormButtonOffsetY] + ribbon.ConstSet[StyleConst.FormButtonHeight]));


			ButtonElement be = HelpButton;
			// A hidden button only gets Visible false, and its size, style and enabled state keep
			// their earlier values; Help's enabled state is never set here.
			if (!_helpVisible)
			{
				be.Visible = false;
			}
			else
			{
        	    be.Size = bs;
        	    be.Style = xss[XFormAreaStyles.WindowButton];
        	    be.Visible = true;
			}

            be = MinimizeButton;
            if (!_minimizeVisible)
            {
                be.Visible = false;
            }
            else
            {
                be.Enabled = _minimizeEnabled;
                be.Size = bs;
                be.Style = xss[XFormAreaStyles.WindowButton];
                be.Visible = true;
                // The tooltip switches to the restore text while the window is minimized, matching
                // the RestoreDown glyph chosen in UpdateStyle.
                if (!_showMinimizeAsRestore)
                {
                    be.ToolTipText = Localization.Strings.WindowButtons.Minimize;
                }
                else
                {
                    be.ToolTipText = Localization.Strings.WindowButtons.RestoreUp;
                }
            }

            be = MaximizeButton;
            if (!_maximizeVisible)
            {
                be.Visible = false;
            }
            else
            {
                be.Enabled = _maximizeEnabled;
                be.Size = bs;
                be.Style = xss[XFormAreaStyles.WindowButton];
                be.Visible = true;
                // Same switch for maximize: a maximized window shows the restore-down tooltip.
                if (!_showMaximizeAsRestore)
                {
                    be.ToolTipText = Localization.Strings.WindowButtons.Maximize;
                }
                else
                {
                    be.ToolTipText = Localization.Strings.WindowButtons.RestoreDown;
                }
            }

            be = CloseButton;
            // Close is handled last, so returning early here skips nothing else.
            if (!_closeVisible)
            {
                be.Visible = false;
                return;
            }
            be.Enabled = _closeEnabled;
            be.Size = bs;
            be.Style = xss[XFormAreaStyles.WindowButton];
            be.Visible = true;
		}
        #endregion

        /// <summary>
        /// For each flag that is set, the normal, hot and pressed background images of that
        /// button's style are disposed and cleared. The element is also disposed, which drops its
        /// renderer so the next UpdateStyle builds a new one. All three images must be non-null
        /// whenever a flag is set, or the Dispose calls throw.
        /// </summary>
        private void CleanImages()
        {
			if (_helpImageSet)
			{
				_helpImageSet = false;
				Style style = HelpButton.Style;
				style.BackImage.Dispose();
				style.Hot.BackImage.Dispose();
				style.Pressed.BackImage.Dispose();
                (HelpButton as WindowButtonElement)?.Dispose();
                style.BackImage = null;
                style.Hot.BackImage = null;
                style.Pressed.BackImage = null;
			}

			if (_minImageSet)
			{
				_minImageSet = false;
				Style style = MinimizeButton.Style;
				style.BackImage.Dispose();
				style.Hot.BackImage.Dispose();
				style.Pressed.BackImage.Dispose();
                (MinimizeButton as WindowButtonElement)?.Dispose();
                style.BackImage = null;
                style.Hot.BackImage = null;
                style.Pressed.BackImage = null;
			}

			if (_maxImageSet)
			{
				_maxImageSet = false;
				Style style = MaximizeButton.Style;
				style.BackImage.Dispose();
				style.Hot.BackImage.Dispose();
				style.Pressed.BackImage.Dispose();
                (MaximizeButton as WindowButtonElement)?.Dispose();
                style.BackImage = null;
                style.Hot.BackImage = null;
                style.Pressed.BackImage = null;
			}

			if (_closeImageSet)
			{
				_closeImageSet = false;
				Style style = CloseButton.Style;
				style.BackImage.Dispose();
				style.Hot.BackImage.Dispose();
				style.Pressed.BackImage.Dispose();
                (CloseButton as WindowButtonElement)?.Dispose();
                style.BackImage = null;
                style.Hot.BackImage = null;
                style.Pressed.BackImage = null;
			}
		}

		/// <summary>
		/// True when any ancestor is the application menu pane; UpdateStyle then uses the app-menu
		/// colour set.
		/// </summary>
		private bool IsInAppMenuWholeForm
		{
			get { return GetParentOfType(typeof(XRibbonAppMenuPane)) != null; }
		}

		/// <summary>
		/// True when any ancestor is the backstage view pane; it affects the hot and normal
		/// colours, not the pressed ones.
		/// </summary>
		private bool IsInBackstageView
		{
			get { return GetParentOfType(typeof(XBackstageViewPane)) != null; }
		}
	}

	/// <summary>
	/// Provides a <see cref="RowPanel"/> for the Contextual Headers.
	/// </summary>
	internal class XRibbonContextualHeaderArea : RowPanel
	{
		/// <summary>
		/// Adds no behaviour of its own; layout and drawing come entirely from RowPanel.
		/// </summary>
		internal XRibbonContextualHeaderArea()
		{
		}
	}
}
