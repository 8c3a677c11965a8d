/*
 * Makes a menu command that owns a list of command links and acts as its own popup bar,
 * implementing the bar, styled-control and theme interfaces that the shared bar code uses to lay
 * out, paint, hit-test and show a submenu. Initialize creates a MenuCommandAddIn, which does the
 * popup work (showing, closing, invalidating, tracking the current link), and it also creates the
 * link collections, the side caption and the style descriptor. Appearance and behavior values are
 * resolved in layers: a value set on the menu itself, then the bar of the parent link recorded by
 * SetParentLink, then the owner or a system default. Property setters refresh bars and raise
 * change events through the OnXXX methods, and several of these first pass the notification to the
 * menu this one was merged from. ThemeChanged rebuilds the style descriptor and passes the theme
 * down to every nested submenu.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;

using C1.Win.Command.Localization;
using C1.Util.Win;
using C1.Win.SuperTooltip;
using C1.Win.Themes.Shared;

namespace C1.Win.Command
{
    /// <summary>
    /// Represents a command with a submenu (collection of command links).
    /// </summary>
    [Designer("C1.Win.Command.Design.CalviNixMenuDesigner"),
    DesignerCategory("Component"),
    DesignTimeVisible(false),
    ToolboxItem(false),
    C1Description("CalviNixMenu", "Represents a command with a submenu (collection of command links).")]
    public class CalviNixMenu : CalviNix, IBarInternal, ICalviNixBar, 
        IC1StyledControl, 
        ISupportSuperTooltip, IC1ThemeControl, IC1ThemeControlEx
    {
        /// <summary>
        /// Links currently laid out in the popup. Created in Initialize with this menu as owner and
        /// exposed through both IBarInternal.VisibleLinks and the internal VisibleLinks property,
        /// which return the same object.
        /// </summary>
        private C1VisibleLinks _visibleLinks;
        /// <summary>
        /// Backing store for CommandLinks. It is assigned only in Initialize, so the collection
        /// object stays the same for the life of the menu. RecreateStyleDescriptor and
        /// OnFontChanged call SetMeasureFlag(false) on it.
        /// </summary>
        private CalviNixLinks _commandLinks;
        /// <summary>
        /// Reading direction. SetParentLink copies it from the parent bar without a refresh, and
        /// the RightToLeft setter stores it and refreshes. ICalviNixBar.ShortcutFormat reads it to
        /// pick a string format.
        /// </summary>
        private RightToLeft _rightToLeft;
        /// <summary>
        /// Owned descriptor. RecreateStyleDescriptor disposes and replaces it, and Dispose releases
        /// it, so callers must read it again through IC1StyledControl.StyleDescriptor rather than
        /// keep an old reference.
        /// </summary>
        private VisualStyleDescriptor _styleDescriptor;
        /// <summary>
        /// Only stored: the HideFirstDelimiter setter neither refreshes bars nor raises an event.
        /// </summary>
        private bool _hideFirstDelimiter;

        // colors
        protected Color m_foreColor = Color.Empty;
        /// <summary>
        /// For all four color fields, Color.Empty means the menu has no color of its own. The
        /// matching getter then falls back to the style descriptor default and then to a system
        /// color, and ShouldSerialize returns false.
        /// </summary>
        protected Color m_backColor = Color.Empty;
        protected Color m_foreHiColor = Color.Empty;
        protected Color m_backHiColor = Color.Empty;

        // image here because in menu s_a is not rendered
        protected Image m_backgroundImage = null;
        /// <summary>
        /// Tile matches the DefaultValue of BackgroundImageLayout. This field and m_backgroundImage
        /// are passed into the style descriptor by SetParentLink and UpdateStyleDescriptor.
        /// </summary>
        protected ImageLayout m_imageLayout = ImageLayout.Tile;

        // temporary - so that we know whether to invalidate rects for border etc.:
        private CalviNixLink _parentLink;
        /// <summary>
        /// Does the popup work for this menu. MenuPopup, Bounds, CurrentCL, invalidation, layout
        /// metrics and the customization mode all come from it, and most IBarInternal members
        /// delegate here.
        /// </summary>
        private MenuCommandAddIn _barAddIn;
        /// <summary>
        /// When true, the next read of IC1StyledControl.StyleDescriptor resets the descriptor once
        /// and clears this flag.
        /// </summary>
        private bool _systemColorsChanged;
        /// <summary>
        /// Protected Control field, so the MasterForm getter checks that it holds a Form before
        /// returning it. When it does not, the root bar of the current CalviNixStack supplies the
        /// form.
        /// </summary>
        protected Control m_masterForm;

        // new members:
        private int _width;
        /// <summary>
        /// Null means the menu inherits its font. The Font getter then uses the parent bar's font
        /// and, failing that, SystemInformation.MenuFont.
        /// </summary>
        private Font _font;
        private LargeMenuDisplayEnum _largeMenuDisplay;
        /// <summary>
        /// Three states. Null inherits from the parent link's bar or from the owner, and true or
        /// false is an explicit choice. ShowTooltipValues holds the three matching display strings
        /// in that order.
        /// </summary>
        private bool? _showToolTips;
        private bool _separateCheckBar;
        /// <summary>
        /// Defaults to true. SetParentLink overwrites it from the parent bar without raising
        /// HideNonRecentLinksChanged.
        /// </summary>
        private bool _hideNonRecentLinks = true;
        private bool _closeOnItemClick = true;
        /// <summary>
        /// A value of 0 asks for an automatically calculated width, as the property description
        /// states. Any change triggers RefreshBars(true).
        /// </summary>
        private int _imageBarWidth;
        /// <summary>
        /// Created in Initialize with this menu as owner. ResetSideCaption resets it in place,
        /// while the setter replaces it.
        /// </summary>
        private C1SideCaption _sideCaption;
        /// <summary>
        /// Readonly and set only by the internal merge constructor. When it is non-null, the
        /// OnPopup, OnClosed, OnLargeMenuDisplayChanged, OnWidthChanged, OnShowToolTipsChanged and
        /// OnHideNonRecentLinksChanged methods pass the same EventArgs to it before raising their
        /// own event.
        /// </summary>
        private readonly CalviNixMenu _mergeMenu;

        // events:
        private EventHandler _popupEvent;
        /// <summary>
        /// Each event keeps its own delegate field behind explicit add/remove accessors. The
        /// raising code checks for null first, so an event with no subscribers does nothing.
        /// </summary>
        private EventHandler _closedEvent;
        private EventHandler _largeMenuDisplayChangedEvent;
        private EventHandler _fontChangedEvent;
        private EventHandler _widthChangedEvent;
        private EventHandler _sideCaptionChangedEvent;
        private EventHandler _showToolTipsChangedEvent;
        private EventHandler _backColorChangedEvent;
        private EventHandler _foreColorChangedEvent;
        private EventHandler _backHiColorChangedEvent;
        private EventHandler _foreHiColorChangedEvent;
        private EventHandler _backgroundImageChangedEvent;
        private EventHandler _hideNonRecentLinksChangedEvent;
        /// <summary>
        /// These three delegates are raised only by the IBarInternal.OnMeasureLink, OnDrawLink and
        /// OnDrawBar implementations. Those pass the caller's sender through unchanged instead of
        /// this menu.
        /// </summary>
        private MeasureLinkEventHandler _measureLinkEvent;
        private DrawLinkEventHandler _drawLinkEvent;
        private DrawBarEventHandler _drawBarEvent;
        /// <summary>
        /// Raised by IBarInternal.OnCurrentLinkChanged. When there are no subscribers, the
        /// notification goes to the parent bar instead.
        /// </summary>
        private CommandLinkEventHandler _currentLinkChangedEvent;
        /// <summary>
        /// Raised both by the internal OnLayoutLink and by the explicit IBarInternal.OnLayoutLink,
        /// which have the same body.
        /// </summary>
        private LayoutLinkEventHandler _layoutLinkEvent;

        /// <summary>
        /// Creates a new instance of the command menu.
        /// </summary>
        public CalviNixMenu()
        {
            // After this call the add-in, both link collections, the side caption and the style
            // descriptor exist. Most members use them without a null check.
            this.Initialize();
        }

        /// <summary>
        /// Builds a menu from another menu through the base constructor, then stores it in _mergeMenu, so
        /// every OnXXX forwarding branch that tests _mergeMenu forwards to it for instances made here.
        /// </summary>
        internal CalviNixMenu(CalviNixMenu mergeMenu)
            : base(mergeMenu)
        {
            // Initialize runs after the base constructor, so the collections, add-in and
            // descriptor created here are new objects of this menu and are not taken from
            // mergeMenu.
            this.Initialize();
            this._mergeMenu = mergeMenu;
        }

        /// <summary>
        /// The order of steps matters. The collections are created before RecreateStyleDescriptor
        /// runs, because that method calls CommandLinks.SetMeasureFlag and would hit a null
        /// collection if it ran earlier.
        /// </summary>
        private void Initialize()
        {
            this._barAddIn = new MenuCommandAddIn(this);
            this._visibleLinks = new C1VisibleLinks(this);
            this._commandLinks = new CalviNixLinks(this);
            this._sideCaption = new C1SideCaption(this);
            ((IC1StyledControl)this).RecreateStyleDescriptor();
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="CalviNixMenu"/>
        /// and optionally releases the managed resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed cleanup happens only when disposing. The owned descriptor is disposed, and
            // if this menu is still on the current CalviNixStack, BarAddIn.PopDownAll(false)
            // closes the open popups before the base class is disposed.
            if (disposing)
            {
                if (this._styleDescriptor != null)
                {
                    this._styleDescriptor.Dispose();
                }
                if (CalviNixStack.CurrentStack.Contains(this))
                {
                    BarAddIn.PopDownAll(false);
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets the value representing whether the command can has at least one command link.
        /// </summary>
        /// <remarks>Use this property to make the command enabled/disabled depending on the whether sub-items are present.</remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool IsParent
        {
            get
            {
                // Stops at the first visible link that counts. A visible link whose command is a
                // CalviNixMdiList counts only if IsEmpty returns false, and hidden links are
                // skipped. Example: for links [hidden, visible empty MDI list, visible plain
                // command], the first two are passed over and the third returns true. An empty
                // collection returns false.
                foreach (CalviNixLink cl in this.CommandLinks)
                {
                    if (cl.Visible)
                    {
                        if (cl.Command is CalviNixMdiList)
                        {
                            if (((CalviNixMdiList)cl.Command).IsEmpty())
                                continue;
                            return true;
                        }
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Invokes the command.
        /// </summary>
        public override void Invoke(ClickEventArgs e)
        {
            base.Invoke(e);
        }

        #region events

        /// <summary>
        /// Occurs when the command's submenu is displayed.
        /// </summary>
        [C1Description("CalviNixMenu.Popup", "Occurs before the command's submenu is displayed.")]
        public event EventHandler Popup
        {
            add { this._popupEvent += value; }
            remove { this._popupEvent -= value; }
        }

        /// <summary>
        /// Occurs when the command's submenu is closed.
        /// </summary>
        [C1Description("CalviNixMenu.Closed", "Occurs after the command's submenu is closed.")]
        public event EventHandler Closed
        {
            add { this._closedEvent += value; }
            remove { this._closedEvent -= value; }
        }

        /// <summary>
        /// Occurs when the LargeMenuDisplay property is changed.
        /// </summary>
        [C1Description("CalviNixMenu.LargeMenuDisplayChanged", "Event fired when the LargeMenuDisplay property of menu is changed.")]
        public event EventHandler LargeMenuDisplayChanged
        {
            add { this._largeMenuDisplayChangedEvent += value; }
            remove { this._largeMenuDisplayChangedEvent -= value; }
        }

        /// <summary>
        /// Occurs when the Font property is changed.
        /// </summary>
        [C1Description("CalviNixMenu.FontChanged", "Event fired when the Font property of menu is changed.")]
        public event EventHandler FontChanged
        {
            add { this._fontChangedEvent += value; }
            remove { this._fontChangedEvent -= value; }
        }

        /// <summary>
        /// Occurs when the Width property is changed.
        /// </summary>
        [C1Description("CalviNixMenu.WidthChanged", "Event fired when the Width property of menu is changed.")]
        public event EventHandler WidthChanged
        {
            add { this._widthChangedEvent += value; }
            remove { this._widthChangedEvent -= value; }
        }

        /// <summary>
        /// Occurs when the SideCaption property is changed.
        /// </summary>
        [C1Description("CalviNixMenu.SideCaptionChanged", "Event fired when the SideCaption property of menu is changed.")]
        public event EventHandler SideCaptionChanged
        {
            add { this._sideCaptionChangedEvent += value; }
            remove { this._sideCaptionChangedEvent -= value; }
        }

        /// <summary>
        /// Occurs when the ShowToolTips property is changed.
        /// </summary>
        [C1Description("CalviNixMenu.ShowToolTipsChanged", "Event fired when the ShowToolTips property of menu is changed.")]
        public event EventHandler ShowToolTipsChanged
        {
            add { this._showToolTipsChangedEvent += value; }
            remove { this._showToolTipsChangedEvent -= value; }
        }

        /// <summary>
        /// Occurs when the value of the BackColor property changes.
        /// </summary>
        [C1Description("CalviNixMenu.BackColorChanged", "Occurs when the value of the BackColor property changes.")]
        public event EventHandler BackColorChanged
        {
            add { this._backColorChangedEvent += value; }
            remove { this._backColorChangedEvent -= value; }
        }

        /// <summary>
        /// Occurs when the value of the ForeColor property changes.
        /// </summary>
        [C1Description("CalviNixMenu.ForeColorChanged", "Occurs when the value of the ForeColor property changes.")]
        public event EventHandler ForeColorChanged
        {
            add { this._foreColorChangedEvent += value; }
            remove { this._foreColorChangedEvent -= value; }
        }

        /// <summary>
        /// Occurs when the value of the BackHiColor property changes.
        /// </summary>
        [C1Description("CalviNixMenu.BackHiColorChanged", "Occurs when the value of the BackHiColor property changes.")]
        public event EventHandler BackHiColorChanged
        {
            add { this._backHiColorChangedEvent += value; }
            remove { this._backHiColorChangedEvent -= value; }
        }

        /// <summary>
        /// Occurs when the value of the ForeHiColor property changes.
        /// </summary>
        [C1Description("CalviNixMenu.ForeHiColorChanged", "Occurs when the value of the ForeHiColor property changes.")]
        public event EventHandler ForeHiColorChanged
        {
            add { this._foreHiColorChangedEvent += value; }
            remove { this._foreHiColorChangedEvent -= value; }
        }

        /// <summary>
        /// Occurs when the value of the BackgroundImage property changes.
        /// </summary>
        [C1Description("CalviNixMenu.BackgroundImageChanged", "Occurs when the value of the BackgroundImage property changes.")]
        public event EventHandler BackgroundImageChanged
        {
            add { this._backgroundImageChangedEvent += value; }
            remove { this._backgroundImageChangedEvent -= value; }
        }

        /// <summary>
        /// Occurs when the value of the HideNonRecentLinks property changes.
        /// </summary>
        [C1Description("CalviNixMenu.HideNonRecentLinksChanged", "Occurs when the value of the HideNonRecentLinks property changes.")]
        public event EventHandler HideNonRecentLinksChanged
        {
            add { _hideNonRecentLinksChangedEvent += value; }
            remove { _hideNonRecentLinksChangedEvent -= value; }
        }

        /// <summary>
        /// Occurs when an owner drawn link needs to be measured.
        /// </summary>
        [C1Description("CalviNixMenu.MeasureLink", "Occurs when an owner drawn link needs to be measured.")]
        public event MeasureLinkEventHandler MeasureLink
        {
            add { this._measureLinkEvent += value; }
            remove { this._measureLinkEvent -= value; }
        }

        /// <summary>
        /// Occurs when an owner drawn link needs to be drawn.
        /// </summary>
        [C1Description("CalviNixMenu.DrawLink", "Occurs when an owner drawn link needs to be drawn.")]
        public event DrawLinkEventHandler DrawLink
        {
            add { this._drawLinkEvent += value; }
            remove { this._drawLinkEvent -= value; }
        }

        /// <summary>
        /// Occurs when an owner drawn menu or toolbar needs to be drawn.
        /// </summary>
        [C1Description("CalviNixMenu.DrawBar", "Occurs when an owner drawn menu or toolbar needs to be drawn.")]
        public event DrawBarEventHandler DrawBar
        {
            add { this._drawBarEvent += value; }
            remove { this._drawBarEvent -= value; }
        }

        /// <summary>
        /// Occurs when the current command link changes.
        /// </summary>
        [C1Description("CalviNixMenu.CurrentLinkChanged", "Occurs when the current command link changes.")]
        public event CommandLinkEventHandler CurrentLinkChanged
        {
            add { this._currentLinkChangedEvent += value; }
            remove { this._currentLinkChangedEvent -= value; }
        }

        /// <summary>
        /// Occurs when an owner drawn link needs to layout its text, 
        /// image and control within the link bounds.
        /// </summary>
        [C1Description("CalviNixMenu.LayoutLink", "Occurs when an owner drawn link needs to layout its text, image and control within the link bounds.")]
        public event LayoutLinkEventHandler LayoutLink
        {
            add { this._layoutLinkEvent += value; }
            remove { this._layoutLinkEvent -= value; }
        }
        #endregion events

        /// <summary>
        /// Assigns another command instance to this instance. 
        /// </summary>
        /// <param name="cmd"></param>
        protected internal override void AssignFrom(CalviNix cmd)
        {
            // The base command state is copied first. Then, only when cmd is a CalviNixMenu, each
            // listed property is assigned through its public setter, so this menu raises its own
            // change events and refreshes its bars.
            base.AssignFrom(cmd);
            CalviNixMenu from = cmd as CalviNixMenu;
            if (from != null)
            {
                // The source's getters return resolved values. A source that never set BackColor
                // still hands over its fallback color, which this menu's setter then stores as an
                // explicit, serializable color. Font is different: a font equal to this menu's
                // DefaultFont is not stored.
                this.BackColor = from.BackColor;
                this.BackgroundImage = from.BackgroundImage;
                this.BackgroundImageLayout = from.BackgroundImageLayout;
                this.BackHiColor = from.BackHiColor;
                this.CloseOnItemClick = from.CloseOnItemClick;
                this.Font = from.Font;
                this.ForeColor = from.ForeColor;
                this.ForeHiColor = from.ForeHiColor;
                this.HideNonRecentLinks = from.HideNonRecentLinks;
                this.ImageBarWidth = from.ImageBarWidth;
                this.LargeMenuDisplay = from.LargeMenuDisplay;
                this.SeparateCheckBar = from.SeparateCheckBar;
                // SideCaption is assigned by reference, so afterwards both menus hold the same
                // C1SideCaption object.
                this.SideCaption = from.SideCaption;
                this.Width = from.Width;
            }
        }

        /// <summary>
        /// Creates the descriptor on demand before copying, so this works even when
        /// _styleDescriptor is null.
        /// </summary>
        internal void CopyStyleDescriptor(VisualStyleDescriptor descriptor)
        {
            if (this._styleDescriptor == null)
            {
                ((IC1StyledControl)this).RecreateStyleDescriptor();
            }
            this._styleDescriptor.CopyFrom(descriptor);
        }

        #region Events firing
        /// <summary>
        /// Raises LayoutLink with the caller's sender instead of this menu.
        /// </summary>
        internal void OnLayoutLink(object sender, LayoutLinkEventArgs e)
        {
            if (this._layoutLinkEvent != null)
            {
                this._layoutLinkEvent(sender, e);
            }
        }
        #endregion Events firing

        #region Property change handling code
        internal void SetParentLink(CalviNixLink parentLink)
        {
            // Records the link this submenu hangs from. Passing null only clears that link: values
            // inherited earlier stay in the fields, and ParentBar becomes null.
            this._parentLink = parentLink;
            if (this._parentLink != null)
            {
                // copy style descriptor from bar
                if (_parentLink.Bar != null)
                {
                    // Assumes _styleDescriptor exists (Initialize creates it). The parent bar's
                    // descriptor is the copy source, and this menu's own colors, image layout and
                    // background image are passed alongside it.
                    this._styleDescriptor.CopyFrom(((IC1StyledControl)_parentLink.Bar).StyleDescriptor,
                        this.m_backColor, this.m_foreColor, this.m_backHiColor,
                        this.m_foreHiColor, this.m_imageLayout, this.m_backgroundImage);
                }
                // The font goes through the Font setter. DefaultFont now returns this same parent
                // bar font, so the value equals DefaultFont and is not stored: _font stays null
                // and the getter keeps following the parent. HideNonRecentLinks and RightToLeft
                // are written straight into their fields, with no event and no refresh.
                if (this._parentLink.Bar != null)
                {
                    // copy fonts, stringformat, rtl
                    if (this._font == null)
                        this.Font = ((IC1StyledControl)this._parentLink.Bar).Font;
                    // copy hide non-recent links attribute
                    this._hideNonRecentLinks = this._parentLink.Bar.HideNonRecentLinks;
                    this._rightToLeft = this._parentLink.Bar.RightToLeft;
                }
            }
        }

        /// <summary>
        /// Internal entry points that raise Popup and Closed with EventArgs.Empty for code outside
        /// the class.
        /// </summary>
        internal void FirePopupEvent()
        {
            this.OnPopup(EventArgs.Empty);
        }
        internal void FireClosedEvent()
        {
            this.OnClosed(EventArgs.Empty);
        }

        /// <summary>
        /// Updates the internal style descriptor, taking colors and images from internal props. Called
        /// when the properties are reset.
        /// </summary>
        internal void UpdateStyleDescriptor()
        {
            // Passes the descriptor as its own copy source together with the current color, layout
            // and image fields, so it takes them up without a parent bar. Does nothing when no
            // descriptor exists yet.
            if (this._styleDescriptor != null)
            {
                this._styleDescriptor.CopyFrom(_styleDescriptor, m_backColor, m_foreColor,
                    m_backHiColor, m_foreHiColor, m_imageLayout, m_backgroundImage);
            }
        }
        #endregion Property change handling code

        #region OnXXXXX methods
        /// <summary>
        /// Forwards to the merge menu before raising its own event. _mergeMenu is readonly and
        /// set only by the merge constructor, so the forward runs only for merged instances.
        /// </summary>
        protected virtual void OnPopup(EventArgs e)
        {
            // The forwarded call runs the merged-from menu's own OnPopup, which forwards again if
            // that menu was itself merged. The chain is therefore walked outward with the same
            // EventArgs before this menu's subscribers run.
            if (this._mergeMenu != null)
            {
                this._mergeMenu.OnPopup(e);
            }
            if (this._popupEvent != null)
            {
                this._popupEvent(this, e);
            }
        }
        /// <summary>
        /// Same order as OnPopup: the merged-from menu, and any menu it was merged from, raises
        /// Closed before this menu's Closed handlers run.
        /// </summary>
        protected virtual void OnClosed(EventArgs e)
        {
            if (this._mergeMenu != null)
            {
                this._mergeMenu.OnClosed(e);
            }
            if (this._closedEvent != null)
            {
                this._closedEvent(this, e);
            }
        }
        /// <summary>
        /// Only the notification is forwarded. The merged-from menu's LargeMenuDisplay value is not
        /// changed here.
        /// </summary>
        protected virtual void OnLargeMenuDisplayChanged(EventArgs e)
        {
            if (this._mergeMenu != null)
            {
                this._mergeMenu.OnLargeMenuDisplayChanged(e);
            }
            if (this._largeMenuDisplayChangedEvent != null)
            {
                this._largeMenuDisplayChangedEvent(this, e);
            }
        }
        protected virtual void OnFontChanged(EventArgs e)
        {
            // Clearing the measure flag makes the links get measured again with the new font. The
            // bars are refreshed before FontChanged handlers run, and this method raises only this
            // menu's event, with no call to _mergeMenu.
            this.CommandLinks.SetMeasureFlag(false);
            RefreshBars(true);
            if (this._fontChangedEvent != null)
            {
                this._fontChangedEvent(this, e);
            }
        }
        protected virtual void OnWidthChanged(EventArgs e)
        {
            // Same outward forwarding as OnPopup. The Width setter has already refreshed the bars
            // by the time this runs.
            if (this._mergeMenu != null)
            {
                this._mergeMenu.OnWidthChanged(e);
            }
            if (this._widthChangedEvent != null)
            {
                this._widthChangedEvent(this, e);
            }
        }
        /// <summary>
        /// BackColorChanged and the other three color handlers, along with the background image
        /// handler, only raise their own event. They neither refresh bars nor call _mergeMenu.
        /// </summary>
        protected virtual void OnBackColorChanged(EventArgs e)
        {
            if (this._backColorChangedEvent != null)
            {
                this._backColorChangedEvent(this, e);
            }
        }
        protected virtual void OnForeColorChanged(EventArgs e)
        {
            if (this._foreColorChangedEvent != null)
            {
                this._foreColorChangedEvent(this, e);
            }
        }
        protected virtual void OnBackHiColorChanged(EventArgs e)
        {
            if (this._backHiColorChangedEvent != null)
            {
                this._backHiColorChangedEvent(this, e);
            }
        }
        protected virtual void OnForeHiColorChanged(EventArgs e)
        {
            if (this._foreHiColorChangedEvent != null)
            {
                this._foreHiColorChangedEvent(this, e);
            }
        }
        protected virtual void OnBackgroundImageChanged(EventArgs e)
        {
            if (this._backgroundImageChangedEvent != null)
            {
                this._backgroundImageChangedEvent(this, e);
            }
        }
        protected virtual void OnShowToolTipsChanged(EventArgs e)
        {
            // Forwarded outward like OnPopup. The ShowToolTips setter calls this before it hides
            // any visible super tooltip.
            if (this._mergeMenu != null)
            {
                this._mergeMenu.OnShowToolTipsChanged(e);
            }
            if (this._showToolTipsChangedEvent != null)
            {
                this._showToolTipsChangedEvent(this, e);
            }
        }
        protected virtual void OnHideNonRecentLinksChanged(EventArgs e)
        {
            // Forwarded outward like OnPopup. The HideNonRecentLinks setter has already called
            // RefreshBars(false).
            if (this._mergeMenu != null)
            {
                this._mergeMenu.OnHideNonRecentLinksChanged(e);
            }
            if (this._hideNonRecentLinksChangedEvent != null)
            {
                this._hideNonRecentLinksChangedEvent(this, e);
            }
        }
        protected virtual void OnSideCaptionChanged(EventArgs e)
        {
            // Refreshes bars with true, as the Width and font changes do, and then raises
            // SideCaptionChanged.
            RefreshBars(true);
            if (this._sideCaptionChangedEvent != null)
            {
                this._sideCaptionChangedEvent(this, e);
            }
        }

        /// <summary>
        /// Lets code that changes the caption's contents signal the change. The SideCaption setter
        /// fires only when a different object is assigned, so edits made inside the same caption
        /// would otherwise raise nothing.
        /// </summary>
        internal void CallSideCaptionChanged()
        {
            this.OnSideCaptionChanged(EventArgs.Empty);
        }
        #endregion OnXXXXX methods

        #region Interface implementation
        // general properties

        C1VisibleLinks IBarInternal.VisibleLinks
        {
            get
            {
                return this._visibleLinks;
            }
        }

        /// <summary>
        /// Always null for a menu, so callers that use IBarInternal must accept a null MoreLinks.
        /// </summary>
        C1VisibleLinks IBarInternal.MoreLinks
        {
            get
            {
                return null;
            }
        }

        void IBarInternal.ClearExtension()
        {
        }

        /// <summary>
        /// Returns null, so code that reads IC1StyledControl.Control must handle a menu giving no
        /// control.
        /// </summary>
        Control IC1StyledControl.Control
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Always true, so code that checks ICalviNixBar.BarLikeMenu treats this command as a
        /// menu-style bar.
        /// </summary>
        bool ICalviNixBar.BarLikeMenu
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The bar's holder is the command's Owner, which may be null.
        /// </summary>
        CalviNixHolder IBarInternal.CommandHolder
        {
            get
            {
                return this.Owner;
            }
        }

        /// <summary>
        /// This and the four color members below return the resolved public values, fallbacks
        /// included, rather than the raw fields.
        /// </summary>
        Font IC1StyledControl.Font
        {
            get
            {
                return this.Font;
            }
        }

        Color IC1StyledControl.ForeColor
        {
            get
            {
                return this.ForeColor;
            }
        }

        Color IC1StyledControl.BackColor
        {
            get
            {
                return this.BackColor;
            }
        }

        Color IC1StyledControl.ForeHiColor
        {
            get
            {
                return this.ForeHiColor;
            }
        }

        Color IC1StyledControl.BackHiColor
        {
            get
            {
                return this.BackHiColor;
            }
        }

        ISite IBarInternal.Site
        {
            get
            {
                return this.Site;
            }
        }

        /// <summary>
        /// Acts only at design time while this menu is open on the current stack; in every other
        /// case nothing happens. Child popups close first. With no popup form, this menu simply
        /// pops down. Otherwise the parent link, parent bar, current link and bounds are saved
        /// before OnPopDown and used to open the popup again, and a menu with no links stays
        /// closed.
        /// </summary>
        void IBarInternal.Refresh()
        {
            if (this.DesignMode && CalviNixStack.CurrentStack.Contains(this))
            {
                this._barAddIn.PopDownAllChildren();
                if ((this as IBarInternal).MenuForm == null)
                {
                    this._barAddIn.OnPopDown(false);
                }
                else
                {
                    CalviNixLink tempLink = this._parentLink;
                    IBarInternal tempBar = (this as IBarInternal).ParentBar;
                    CalviNixLink tempCl = this._barAddIn.CurrentCL;
                    Rectangle r = this._barAddIn.Bounds;

                    this._barAddIn.OnPopDown(false);
                    if (this.CommandLinks.Count > 0)
                    {
                        // With a parent bar, that bar's current link is set back to this menu's
                        // parent link, and the popup reopens from it only if the assignment held.
                        if (tempBar != null)
                        {
                            tempBar.BarAddIn.CurrentCL = tempLink;
                            if (tempBar.BarAddIn.CurrentCL != null)
                                this._barAddIn.OnPopUp(tempBar, tempBar.BarAddIn.CurrentCL);
                        }
                        else
                        {
                            // At top level, a throwaway link of zero size anchors the popup one
                            // pixel below the old top edge. Example: old bounds at (100,200) give
                            // an anchor at (100,201).
                            CalviNixLink temptempCL = new CalviNixLink();
                            r.Y += 1;
                            temptempCL.SetBounds(new Rectangle(r.Location, Size.Empty));
                            this._barAddIn.OnPopUp(null, temptempCL);
                        }
                        // Restores the link that was highlighted before the refresh.
                        this._barAddIn.CurrentCL = tempCl;
                    }
                }
            }
        }

        void IBarInternal.Invalidate()
        {
            this._barAddIn.Invalidate();
        }

        void IBarInternal.Invalidate(Rectangle r)
        {
            this._barAddIn.Invalidate(r);
        }

        /// <summary>
        /// A null link is ignored. A null parent is passed on, as Refresh does for a top-level
        /// menu.
        /// </summary>
        void IBarInternal.PopUp(IBarInternal parent, CalviNixLink cl)
        {
            if (this._barAddIn != null && cl != null)
            {
                this._barAddIn.OnPopUp(parent, cl);
            }
        }

        void IBarInternal.PopDown(bool restoreActive)
        {
            if (this._barAddIn != null)
            {
                _barAddIn.OnPopDown(restoreActive);
            }
        }

        /// <summary>
        /// Resolution order: the stored form, then the root bar's MasterForm when the root bar is a
        /// different bar, then null. The RootBar != this test keeps a root menu with no form from
        /// calling its own getter again without end.
        /// </summary>
        Form IBarInternal.MasterForm
        {
            get
            {
                // support for root menus - this can only be set for the root menu
                if (this.m_masterForm != null && this.m_masterForm is Form)
                {
                    return this.m_masterForm as Form;
                }
                else if (CalviNixStack.CurrentStack.RootBar != null
                    && CalviNixStack.CurrentStack.RootBar != this)
                {
                    return CalviNixStack.CurrentStack.RootBar.MasterForm;
                }
                return null;
            }
            set
            {
                // The value is kept in the Control-typed field m_masterForm, which the getter
                // returns only while it holds a Form.
                this.m_masterForm = value;
            }
        }

        Control IBarInternal.MasterParent
        {
            get
            {
                // Starts from MasterForm. When that resolves to null, the root bar's MasterParent
                // is used, with the same self-check as MasterForm, so a root menu never asks
                // itself.
                Control c = (this as IBarInternal).MasterForm;
                if (c == null && CalviNixStack.CurrentStack.RootBar != null
                    && CalviNixStack.CurrentStack.RootBar != this)
                {
                    c = CalviNixStack.CurrentStack.RootBar.MasterParent;
                }
                return c;
            }
        }

        /// <summary>
        /// Rebuilds the style descriptor before storing the master form.
        /// </summary>
        void IBarInternal.SetHolderAndMasterForm(CalviNixHolder h, Form f)
        {
            ((IC1StyledControl)this).RecreateStyleDescriptor();
            (this as IBarInternal).MasterForm = f;
        }

        /// <summary>
        /// The add-in's popup form. Refresh and ContainsScreenPoint test whether it is null.
        /// </summary>
        Form IBarInternal.MenuForm
        {
            get
            {
                return this._barAddIn.MenuPopup;
            }
        }

        /// <summary>
        /// Uses the same popup form as MenuForm, so activation is tracked against the popup window.
        /// </summary>
        IContainerControl IBarInternal.ActivationMaster
        {
            get
            {
                return this._barAddIn.MenuPopup;
            }
        }

        /// <summary>
        /// Always true for a menu.
        /// </summary>
        bool IBarInternal.FilterAccessKeys
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Overload for callers that do not need the hit control; it discards it.
        /// </summary>
        bool IBarInternal.ContainsScreenPoint(Point p)
        {
            Control c;
            return (this as IBarInternal).ContainsScreenPoint(p, out c);
        }

        bool IBarInternal.ContainsScreenPoint(Point p, out Control ctrl)
        {
            // Returns false with ctrl null when there is no popup, the popup is closing, or its
            // handle belongs to another thread (InvokeRequired). In those cases no window of the
            // popup is touched.
            ctrl = null;
            if (this._barAddIn.MenuPopup == null || this._barAddIn.MenuPopup.IsClosing
                || this._barAddIn.MenuPopup.InvokeRequired)
            {
                return false;
            }
            
            Point p2 = p;

            // fix for stack overflow when the menu is used with the application layout.
            C1.Util.Win.Win32.POINT win32P;
            win32P.x = p2.X;
            win32P.y = p2.Y;
            // WindowFromPoint returns the deepest visible window under the point. A point over a
            // child control of the popup gives the child's handle rather than the popup's, so it
            // fails here and is handled by the loop below.
            bool r =
                // for cases e.g. when point in scrollbar ( performance )
                (C1.Util.Win.Win32.WindowFromPoint(win32P) == this._barAddIn.MenuPopup.Handle)
                ;

            if (!r)
            {
                // scroll buttons
                foreach (Control sb in this._barAddIn.MenuPopup.Controls)
                {
                    // PointToClient turns the screen point into the child's coordinates, where
                    // ClientRectangle starts at (0,0). Example: a 16x16 child at screen (300,400)
                    // and the point (310,405) give (10,5), a hit, so ctrl becomes that child.
                    r = sb.ClientRectangle.Contains(sb.PointToClient(p2));
                    if (r)
                    {
                        ctrl = sb;
                        break;
                    }
                }
            }
            return r;
        }

        VisualStyleDescriptor IC1StyledControl.StyleDescriptor
        {
            get
            {
                // A pending system-color change is applied lazily on the next read. The flag is
                // cleared, so later reads return the descriptor without resetting it again.
                if (this._systemColorsChanged)
                {
                    this._systemColorsChanged = false;
                    this._styleDescriptor.Reset();
                }
                return _styleDescriptor;
            }
        }

        void IC1StyledControl.StyleDescriptorChanged()
        {
            // Any descriptor change repaints the whole popup through the add-in.
            this._barAddIn.Invalidate();
        }

        BarAddIn IBarInternal.BarAddIn
        {
            get
            {
                return this._barAddIn;
            }
        }

        IBarInternal IBarInternal.ParentBar
        {
            get
            {
                // The parent bar comes from the parent link recorded by SetParentLink, and is null
                // for a menu that has none.
                return this._parentLink == null
                    ? null
                    : this._parentLink.Bar
                    ;
            }
        }

        CalviNixLink IBarInternal.ParentLink
        {
            get
            {
                return this._parentLink;
            }
        }

        IBarInternal IBarInternal.TopBar
        {
            get
            {
                // Climbs ParentBar until a bar has no parent. A menu without a parent link returns
                // itself.
                IBarInternal cur = this;
                while (cur.ParentBar != null)
                {
                    cur = cur.ParentBar;
                }
                return cur;
            }
        }

        /// <summary>
        /// Query states of all commands.
        /// </summary>
        void IBarInternal.QueryCommandsStatus()
        {
            // Calls StateQuery on the command of each non-null link, in collection order, so that
            // the commands update their state.
            foreach (CalviNixLink cl in this.CommandLinks)
            {
                if (cl != null)
                {
                    cl.Command.StateQuery();
                }
            }
        }

        bool IBarInternal.DesignMode
        {
            get
            {
                return this.DesignMode;
            }
        }

        /// <summary>
        /// controls whether run-time customization is enabled or not
        /// </summary>
        bool IBarInternal.CustomizeMode
        {
            // The setter stores the mode on the add-in and then calls Refresh, which does anything
            // only at design time while this menu is open.
            get
            {
                return this._barAddIn.CustMode;
            }
            set
            {
                this._barAddIn.CustMode = value;
                (this as IBarInternal).Refresh();
            }
        }

        /// <summary>
        /// Drag and drop is allowed exactly when customization mode is on.
        /// </summary>
        bool IBarInternal.AllowDragDrop
        {
            get
            {
                return this._barAddIn.CustMode;
            }
        }

        /// <summary>
        /// The caller's sender is passed through unchanged to MeasureLink handlers; nothing happens
        /// when there are none.
        /// </summary>
        void IBarInternal.OnMeasureLink(object sender, MeasureLinkEventArgs e)
        {
            if (this._measureLinkEvent != null)
            {
                this._measureLinkEvent(sender, e);
            }
        }

        void IBarInternal.OnDrawLink(object sender, DrawLinkEventArgs e)
        {
            if (this._drawLinkEvent != null)
            {
                this._drawLinkEvent(sender, e);
            }
        }

        void IBarInternal.OnDrawBar(object sender, DrawBarEventArgs e)
        {
            if (this._drawBarEvent != null)
            {
                this._drawBarEvent(sender, e);
            }
        }

        void IBarInternal.OnLayoutLink(object sender, LayoutLinkEventArgs e)
        {
            if (this._layoutLinkEvent != null)
            {
                this._layoutLinkEvent(sender, e);
            }
        }

        // styles
        void IC1StyledControl.RecreateStyleDescriptor()
        {
            // The measure flags are cleared so links are measured again against the new
            // descriptor. The old descriptor is disposed before a new one is built from this menu
            // and reset, so any reference kept to the old one now points at a disposed object.
            this.CommandLinks.SetMeasureFlag(false);
            if (this._styleDescriptor != null)
            {
                this._styleDescriptor.Dispose();
            }
            this._styleDescriptor = VisualStyleDescriptor.CreateStyleDescriptor(this);
            this._styleDescriptor.Reset();
        }


        // ICalviNixBar members
        bool ICalviNixBar.Horizontal
        {
            // Orientation, parking state and item size for a menu all come from the add-in.
            get
            {
                return _barAddIn.Horizontal;
            }
        }
        bool ICalviNixBar.BarIsParked
        {
            get
            {
                return _barAddIn.BarIsParked;
            }
        }
        int ICalviNixBar.DefaultItemSize
        {
            get
            {
                return _barAddIn.ItemSize;
            }
        }

        /// <summary>
        /// The text format is shared from the add-in, not built per menu.
        /// </summary>
        StringFormat ICalviNixBar.TextFormat
        {
            get
            {
                return this._barAddIn.TextFormat;
            }
        }
        StringFormat ICalviNixBar.ShortcutFormat
        {
            get
            {
                // Only RightToLeft.No gets the shared left-to-right shortcut format. Both Yes and
                // Inherit get the right-to-left variant.
                return this.RightToLeft == RightToLeft.No
                    ? BarAddIn.s_menuShortcutFormat
                    : BarAddIn.s_menuShortcutFormatR;
            }
        }
        /// <summary>
        /// Horizontal and vertical padding are read from the add-in.
        /// </summary>
        int ICalviNixBar.PaddingH
        {
            get
            {
                return this._barAddIn.PaddingH;
            }
        }
        int ICalviNixBar.PaddingV
        {
            get
            {
                return this._barAddIn.PaddingV;
            }
        }
        CommandBarRenderer ICalviNixBar.Renderer
        {
            get
            {
                // Each read creates a new CommandBarRenderer, so callers never share one instance
                // through this property.
                return new CommandBarRenderer();
            }
        }
        #endregion Interface implementation

        #region IBarInternal members - for merging
        void IBarInternal.OnCurrentLinkChanged(CommandLinkEventArgs e)
        {
            // With subscribers, the event is raised with this menu as sender. Without any, the
            // same args go to the parent bar, so a chain of submenus with no handlers passes the
            // change upward. Example: a third-level submenu with no handler forwards to its parent
            // menu, which forwards again if it has none either.
            if (this._currentLinkChangedEvent != null)
            {
                this._currentLinkChangedEvent(this, e);
            }
            else
            {
                IBarInternal parentBar = (this as IBarInternal).ParentBar;
                if (parentBar != null)
                {
                    parentBar.OnCurrentLinkChanged(e);
                }
            }
        }
        #endregion IBarInternal members - for merging

        #region Public obj properties
        // properties
        internal static readonly string[] ShowTooltipValues = new string[] { "Parent's value", "False", "True" };
        /// <summary>
        /// Gets or sets the value indicating whether to show tooltip texts when mouse cursor is over menu item.
        /// </summary>
        [C1Category("Behavior"),
        C1Description("CalviNixMenu.ShowToolTips", "Gets or sets the value indicating whether to show tooltip texts when mouse cursor is over menu item."),
        Editor(typeof(BoolRefEditor), typeof(UITypeEditor)),
        TypeConverter(typeof(CustomBoolConverter))]
        public bool ShowToolTips
        {
            get
            {
                // Resolution order: the explicit value, then the parent link's bar, then
                // Owner.ShowMenuTooltips. The result is false when there is no owner.
                if (this._showToolTips.HasValue)
                {
                    return this._showToolTips.Value;
                }
                else
                {
                    if (this._parentLink != null && this._parentLink.Bar != null)
                    {
                        return this._parentLink.Bar.ShowToolTips;
                    }
                    else
                    {
                        return this.Owner != null && this.Owner.ShowMenuTooltips;
                    }
                }
            }
            set
            {
                // Comparing a bool with a null bool? counts as different. Assigning while
                // inheriting therefore always stores the value and raises the event, turning the
                // inherited state into an explicit one. Assigning an explicit value equal to the
                // stored one does nothing.
                if (value != this._showToolTips || this.IsParentShowToolTipsUsed())
                {
                    this._showToolTips = value;
                    this.OnShowToolTipsChanged(EventArgs.Empty);
                    // Reads the resolved value and hides an active super tooltip when tooltips are
                    // now off.
                    if (!ShowToolTips)
                    {
                        HideSuperTooltip();
                    }
                }
            }
        }

        internal void ResetShowToolTips()
        {
            // Goes back to inheriting without raising ShowToolTipsChanged and without hiding a
            // tooltip.
            this._showToolTips = null;
        }

        internal bool IsParentShowToolTipsUsed()
        {
            return !this._showToolTips.HasValue;
        }

        /// <summary>
        /// Use this to suppress serialization of the ShowToolTips property if the default value is set.
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeShowToolTips()
        {
            // Serialized only when a value is explicit, so inherited menus keep following their
            // parent.
            return this._showToolTips.HasValue;
        }

        /// <summary>
        /// An explicit tooltip for this menu. Null means the SuperTooltip getter looks it up from
        /// the parent link's bar and then from the owner.
        /// </summary>
        private C1SuperTooltipBase _superTooltip;
        /// <summary>
        /// The external instance of C1SuperTooltip class used to display tooltips.
        /// </summary>
        /// <remarks>Define an external C1SuperTooltip component and use it to display tooltips.
        /// Use the <see cref="ShowToolTips"/> property to control whether to show tooltips. Use this
        /// property only if you want to provide your own instance of C1SuperTooltip class used to display tooltip texts.
        /// </remarks>
        [C1Category("Behavior"),
        C1Description("SuperTooltip", "The external instance of C1SuperTooltip class used to display tooltips.")]
        public C1SuperTooltipBase SuperTooltip
        {
            get
            {
                // Resolution order: the explicit instance, then the parent link's bar, then the
                // owner. The result is null when none of these supplies one.
                return _superTooltip ?? _parentLink?.Bar?.SuperTooltip ?? Owner?.SuperTooltip;
            }
            set
            {
                // The tooltip currently resolved, which may be an inherited one, is hidden before
                // the field changes. A tooltip shown through the old instance is therefore not
                // left on screen.
                if (_superTooltip != value)
                {
                    this.HideSuperTooltip();
                    this._superTooltip = value;
                }
            }
        }

        internal void ResetSuperTooltip()
        {
            // Clears the explicit tooltip so the getter inherits again; nothing is hidden.
            this._superTooltip = null;
        }

        protected bool ShouldSerializeSuperTooltip()
        {
            return this._superTooltip != null;
        }

        private void HideSuperTooltip()
        {
            // Acts only when the resolved tooltip exists and reports itself Active.
            var superTooltip = this.SuperTooltip;
            if (superTooltip != null && superTooltip.Active)
            {
                superTooltip.Hide();
            }
        }


        /// <summary>
        /// Gets or sets a value indicating whether the control should hide the first delimiter.
        /// </summary>
        [C1Category("Appearance"),
        DefaultValue(false),
        C1Description("CalviNixMenu.HideFirstDelimiter", "Gets or sets a value indicating whether the control should hide the first delimiter.")]
        public bool HideFirstDelimiter
        {
            get
            {
                return this._hideFirstDelimiter;
            }
            set
            {
                this._hideFirstDelimiter = value;
            }
        }

        private void ResetStyleProperties()
        {
            // Clears the four explicit colors and the image. The BackColor and ForeColor resets
            // raise their events, and the BackgroundImage setter raises its event only if an image
            // was set.
            this.ResetBackColor();
            this.ResetForeColor();
            this.ResetBackHiColor();
            this.ResetForeHiColor();
            this.BackgroundImage = null;
        }

        /// <summary>
        /// Gets or sets the base background color of the menu.
        /// </summary>
        [C1Category("Appearance"),
        Browsable(true),
        C1Description("CalviNixMenu.BackColor", "Gets or sets the base background color of the menu.")]
        public Color BackColor
        {
            get
            {
                // Fallback order: the explicit color, then the style descriptor default, then
                // SystemColors.Control. The setter raises BackColorChanged only when the stored
                // value really changes.
                if (!this.m_backColor.IsEmpty)
                    return this.m_backColor;
                if (this._styleDescriptor != null)
                    return this._styleDescriptor.DefaultBackColor;
                return System.Drawing.SystemColors.Control;
            }
            set
            {
                if (this.m_backColor != value)
                {
                    this.m_backColor = value;
                    this.OnBackColorChanged(EventArgs.Empty);
                }
            }
        }
        protected void ResetBackColor()
        {
            // BackColorChanged is raised even when the field was already Empty.
            this.m_backColor = Color.Empty;
            this.OnBackColorChanged(EventArgs.Empty);
        }
        protected bool ShouldSerializeBackColor()
        {
            return !this.m_backColor.IsEmpty;
        }
        /// <summary>
        /// Gets or sets the text color of the menu.
        /// </summary>
        [C1Category("Appearance"),
        Browsable(true),
        C1Description("CalviNixMenu.ForeColor", "Gets or sets the text color of the menu.")]
        public Color ForeColor
        {
            get
            {
                // Same three-step fallback as BackColor, ending at SystemColors.ControlText.
                if (!m_foreColor.IsEmpty)
                    return this.m_foreColor;
                if (this._styleDescriptor != null)
                    return this._styleDescriptor.DefaultForeColor;
                return System.Drawing.SystemColors.ControlText;
            }
            set
            {
                if (m_foreColor != value)
                {
                    this.m_foreColor = value;
                    this.OnForeColorChanged(EventArgs.Empty);
                }
            }
        }
        public void ResetForeColor()
        {
            // Public, and raises ForeColorChanged on every call.
            m_foreColor = Color.Empty;
            this.OnForeColorChanged(EventArgs.Empty);
        }
        protected bool ShouldSerializeForeColor()
        {
            return !this.m_foreColor.IsEmpty;
        }

        /// <summary>
        /// Gets or sets the base background color of the highlighted item.
        /// </summary>
        [C1Category("Appearance"),
        Browsable(true),
        C1Description("CalviNixMenu.BackHiColor", "Gets or sets the base background color of the highlighted item.")]
        public Color BackHiColor
        {
            get
            {
                // Same three-step fallback, ending at SystemColors.Highlight.
                if (!this.m_backHiColor.IsEmpty)
                    return this.m_backHiColor;
                if (this._styleDescriptor != null)
                    return this._styleDescriptor.DefaultBackHiColor;
                return System.Drawing.SystemColors.Highlight;
            }
            set
            {
                if (this.m_backHiColor != value)
                {
                    this.m_backHiColor = value;
                    this.OnBackHiColorChanged(EventArgs.Empty);
                }
            }
        }
        protected void ResetBackHiColor()
        {
            // Clears the explicit value so the getter falls back again.
            this.m_backHiColor = Color.Empty;
        }
        protected bool ShouldSerializeBackHiColor()
        {
            return !this.m_backHiColor.IsEmpty;
        }
        /// <summary>
        /// Gets or sets the text color of the highlighted item.
        /// </summary>
        [C1Category("Appearance"),
        Browsable(true),
        C1Description("CalviNixMenu.ForeHiColor", "Gets or sets the text color of the highlighted item.")]
        public Color ForeHiColor
        {
            get
            {
                // Same three-step fallback, ending at SystemColors.HighlightText.
                if (!this.m_foreHiColor.IsEmpty)
                    return this.m_foreHiColor;
                if (this._styleDescriptor != null)
                    return this._styleDescriptor.DefaultForeHiColor;
                return System.Drawing.SystemColors.HighlightText;
            }
            set
            {
                if (this.m_foreHiColor != value)
                {
                    this.m_foreHiColor = value;
                    this.OnForeHiColorChanged(EventArgs.Empty);
                }
            }
        }
        public void ResetForeHiColor()
        {
            // Clears the explicit value so the getter falls back again.
            this.m_foreHiColor = Color.Empty;
        }
        protected bool ShouldSerializeForeHiColor()
        {
            return !this.m_foreHiColor.IsEmpty;
        }
        /// <summary>
        /// Gets or sets the background image displayed in the menu.
        /// </summary>
        [C1Category("Appearance"),
        Browsable(true),
        DefaultValue(null),
        C1Description("CalviNixMenu.BackgroundImage", "Gets or sets the background image displayed in the menu.")]
        public Image BackgroundImage
        {
            get
            {
                // There is no fallback here: null means no image. The setter compares references
                // and fires only on a different object.
                return m_backgroundImage;
            }
            set
            {
                if (m_backgroundImage != value)
                {
                    this.m_backgroundImage = value;
                    this.OnBackgroundImageChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the background image layout in the menu.
        /// </summary>
        [C1Category("Appearance"),
        Browsable(true),
        DefaultValue(ImageLayout.Tile),
        C1Description("CalviNixMenu.BackgroundImageLayout", "Gets or sets the background image layout in the menu.")]
        public ImageLayout BackgroundImageLayout
        {
            get
            {
                return m_imageLayout;
            }
            set
            {
                // Raises BackgroundImageChanged on every assignment, including an unchanged
                // layout.
                this.m_imageLayout = value;
                this.OnBackgroundImageChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets the minimum width of the menu.
        /// </summary>
        [C1Category("Appearance"),
        C1Description("CalviNixMenu.Width", "Gets or sets the minimum width of the menu."),
        EditorBrowsable(EditorBrowsableState.Always), DefaultValue(0)]
        public int Width
        {
            get
            {
                return this._width;
            }
            set
            {
                // A minimum width, with 0 as the default. The bars are refreshed before
                // WidthChanged runs, so handlers see the new layout.
                if (this._width != value)
                {
                    this._width = value;
                    RefreshBars(true);
                    this.OnWidthChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the width of the image/checkbox bar in the menu. If set to 0, the width is calculated automatically.
        /// </summary>
        [C1Category("Appearance"),
        C1Description("CalviNixMenu.ImageBarWidth", "Gets or sets the width of the image/checkbox bar in the menu. If set to 0, the width is calculated automatically."),
        EditorBrowsable(EditorBrowsableState.Always), DefaultValue(0)]
        public int ImageBarWidth
        {
            get
            {
                return this._imageBarWidth;
            }
            set
            {
                // A change refreshes the bars but raises no event.
                if (this._imageBarWidth != value)
                {
                    this._imageBarWidth = value;
                    RefreshBars(true);
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string DefaultText
        {
            get
            {
                // Localized default caption taken from the Strings resource.
                return Strings.NewMenuText;
            }
        }

        /// <summary>
        /// Determines the way large menus (when all items cannot fit in one column) are displayed.
        /// </summary>
        [C1Category("Behavior"),
        C1Description("CalviNixMenu.LargeMenuDisplay", "Determines the way large menus (when all items cannot fit in one column) are displayed."),
        DefaultValue(LargeMenuDisplayEnum.Wrap)]
        public LargeMenuDisplayEnum LargeMenuDisplay
        {
            get
            {
                return this._largeMenuDisplay;
            }
            set
            {
                // Passes false to RefreshBars, as HideNonRecentLinks does, whereas Width,
                // ImageBarWidth, SeparateCheckBar, font, side caption and RightToLeft changes pass
                // true.
                if (this._largeMenuDisplay != value)
                {
                    this._largeMenuDisplay = value;
                    RefreshBars(false);
                    this.OnLargeMenuDisplayChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether to hide rarely used menu items
        /// </summary>
        [C1Category("Behavior"),
        C1Description("CalviNixMenu.HideNonRecentLinks", "Gets or sets the value indicating whether to hide rarely used menu items"),
        DefaultValue(true)]
        public bool HideNonRecentLinks
        {
            get
            {
                return this._hideNonRecentLinks;
            }
            set
            {
                if (this._hideNonRecentLinks != value)
                {
                    // Stores the value and refreshes before raising the event. SetParentLink may
                    // later overwrite the field from the parent bar.
                    this._hideNonRecentLinks = value;
                    RefreshBars(false);
                    this.OnHideNonRecentLinksChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the font of menu.
        /// </summary>
        [C1Category("Appearance"),
        C1Description("CalviNixMenu.Font", "Gets or sets the font of menu.")]
        public virtual Font Font
        {
            // Fallback order: the menu's own font, then the parent bar's styled-control font, then
            // SystemInformation.MenuFont. When _font is null the result always equals DefaultFont.
            get
            {
                // check menu font
                if (this._font != null)
                    return this._font;

                // check parent font
                IBarInternal parentBar = (this as IBarInternal).ParentBar;
                if (parentBar != null && ((IC1StyledControl)parentBar).Font != null)
                {
                    return ((IC1StyledControl)parentBar).Font;
                }

                // return default
                return SystemInformation.MenuFont;
            }
            set
            {
                // Null clears an explicit font and returns; null with no explicit font does
                // nothing.
                if (value == null && this._font != null)
                {
                    this._font = null;
                    this.OnFontChanged(EventArgs.Empty);
                    return;
                }
                // A value equal to DefaultFont clears an explicit font instead of storing a copy
                // of the inherited one.
                if (this._font != null && value != null && value.Equals(DefaultFont))
                {
                    this._font = null;
                    this.OnFontChanged(EventArgs.Empty);
                    return;
                }
                // Any other new font is stored and announced. Example: with no parent bar,
                // assigning SystemInformation.MenuFont while _font is null does nothing, while
                // assigning a bold font stores it and raises FontChanged.
                if (value != null && !value.Equals(this.DefaultFont)
                    && !value.Equals(this._font))
                {
                    this._font = value;
                    this.OnFontChanged(EventArgs.Empty);
                }
            }
        }
        public virtual void ResetFont()
        {
            // Raises FontChanged even when no explicit font was set.
            this._font = null;
            this.OnFontChanged(EventArgs.Empty);
        }
        protected bool ShouldSerializeFont()
        {
            // Also false when the stored font equals the current DefaultFont. That can happen
            // after the parent bar's font changes to match it.
            if (this._font == null)
                return false;
            return !this._font.Equals(this.DefaultFont);
        }

        /// <summary>
        /// Gets the collection of commandlinks.
        /// </summary>
        [C1Category("Behavior"),
        C1Description("CalviNixMenu.CommandLinks", "Gets the collection of commandlinks."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CalviNixLinks CommandLinks
        {
            get
            {
                // Serialized as content, so designers write the links' contents into this same
                // collection rather than assigning a new one.
                return this._commandLinks;
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether to show check marks instead of images or in a separate bar.
        /// </summary>
        [C1Category("Behavior"),
        C1Description("CalviNixMenu.SeparateCheckBar", "Gets or sets the value indicating whether to show check marks instead of images or in a separate bar."),
        DefaultValue(false)]
        public bool SeparateCheckBar
        {
            get
            {
                return this._separateCheckBar;
            }
            set
            {
                // A change refreshes the bars; no event is raised.
                if (this._separateCheckBar != value)
                {
                    this._separateCheckBar = value;
                    this.RefreshBars(true);
                }
            }
        }

        /// <summary>
        /// Allows to specify a caption (text and/or image) to be shown alongside the left edge of the menu.
        /// </summary>
        [C1Category("Appearance"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        C1Description("CalviNixMenu.SideCaption", "Allows to specify a caption (text and/or image) to be shown alongside the left edge of the menu."),
        Editor(typeof(UITypeEditor), typeof(UITypeEditor))]
        public C1SideCaption SideCaption
        {
            get
            {
                return this._sideCaption;
            }
            set
            {
                // Compared by reference, so editing the current caption's properties does not fire
                // here; CallSideCaptionChanged covers that case.
                if (this._sideCaption != value)
                {
                    this._sideCaption = value;
                    this.OnSideCaptionChanged(EventArgs.Empty);
                }
            }
        }

        public void ResetSideCaption()
        {
            // Resets the existing caption in place, so the setter's change event does not fire.
            this._sideCaption.Reset();
        }

        protected bool ShouldSerializeSideCaption()
        {
            // Serialized only when the caption is not empty.
            return !this._sideCaption.IsEmpty();
        }

        /// <summary>
        /// Gets or sets the value indicating whether to close the menu when an item is clicked.
        /// </summary>
        [C1Category("Behavior"),
        C1Description("CalviNixMenu.CloseOnItemClick", "Gets or sets the value indicating whether to close the menu when an item is clicked."),
        DefaultValue(true)]
        public bool CloseOnItemClick
        {
            get
            {
                return this._closeOnItemClick;
            }
            set
            {
                // Only stored; no refresh and no event.
                this._closeOnItemClick = value;
            }
        }

        [DefaultValue(RightToLeft.No)]
        public virtual RightToLeft RightToLeft
        {
            get
            {
                return this._rightToLeft;
            }
            set
            {
                // Refreshes on every assignment, changed or not. ShortcutFormat also reads this
                // value.
                this._rightToLeft = value;
                this.RefreshBars(true);
            }
        }

        internal Font DefaultFont
        {
            get
            {
                // Same result as the Font getter would give with no explicit font. The Font setter
                // and ShouldSerializeFont use it to decide whether a font is worth storing.
                IBarInternal parentBar = (this as IBarInternal).ParentBar;
                if (parentBar != null && ((IC1StyledControl)parentBar).Font != null)
                {
                    return ((IC1StyledControl)parentBar).Font;
                }

                // return default
                return SystemInformation.MenuFont;
            }
        }


        #endregion Public obj properties
        #region internal properties
        /// <summary>
        /// Internal view of the same object that IBarInternal.VisibleLinks returns.
        /// </summary>
        internal C1VisibleLinks VisibleLinks
        {
            get
            {
                return this._visibleLinks;
            }
        }
        #endregion internal properties
        /// <summary>
        /// True while a theme is applied; ThemeChanged sets and clears it.
        /// </summary>
        private bool _useThemes = false;
        /// <summary>
        /// Built from the theme object by ThemeChanged, and null when no theme is set.
        /// </summary>
        private CalviNixThemeProxy _themeProxy = null;

        /// <summary>
        /// The font ThemeChanged last applied from a theme. Font is compared with it later to tell
        /// a theme-set font from one set in another way, so only a theme-set font is reset.
        /// </summary>
        private Font _themedFont = null;

        bool IC1ThemeControlEx.UseTheme
        {
            get
            {
                return this._useThemes;
            }
        }
        CalviNixThemeProxy IC1ThemeControlEx.ThemeProxy
        {
            get
            {
                return this._themeProxy;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object theme)
        {
            if (theme == null)
            {
                // Removing a theme does anything further only if one was in use. A font still
                // equal to the themed one is reset to inherit, and the side caption's background,
                // font and fore color are cleared.
                this._themeProxy = null;
                if (this._useThemes)
                {
                    this._useThemes = false;
                    if (this.Font.Equals(this._themedFont))
                    {
                        this.ResetFont();
                        this.SideCaption.Font = this.Font;
                        this._themedFont = null;
                    }
                    this.SideCaption.ThemeBackground = null;
                    this.SideCaption.Font = null;
                    this.SideCaption.ForeColor = Color.Empty;
                }
            }
            else
            {
                // With a theme, a new proxy is built and each value is applied only when its key
                // is present. The menu font is remembered in _themedFont.
                this._themeProxy = new CalviNixThemeProxy(theme);
                this._useThemes = true;
                // menu font:
                if (this._themeProxy.HasValue("CalviNix\\CalviNixMenu\\Font"))
                {
                    this.Font = this._themedFont = this._themeProxy.GetFont("CalviNix\\CalviNixMenu\\Font");
                }
                else if (this.Font.Equals(this._themedFont))
                {
                    this.ResetFont();
                    this._themedFont = null;
                }

                // side cpation or default
                if (this._themeProxy.HasValue("CalviNix\\CalviNixMenu\\Bar\\SideCaption\\Font"))
                {
                    // The side caption uses its own themed font when one exists, and otherwise the
                    // menu's font resolved just above.
                    this.SideCaption.Font = this._themeProxy.GetFont("CalviNix\\CalviNixMenu\\Bar\\SideCaption\\Font");
                }
                else
                {
                    this.SideCaption.Font = this.Font;
                }
                // side caption fore colors:
                if (this._themeProxy.HasValue("CalviNix\\CalviNixMenu\\Bar\\SideCaption\\ForeColor"))
                {
                    this.SideCaption.ForeColor = this._themeProxy.GetColor("CalviNix\\CalviNixMenu\\Bar\\SideCaption\\ForeColor");
                }
                // The side caption background brush is created from the proxy and assigned, with
                // no HasValue check first.
                ThemeBrushHelper brHelper = new ThemeBrushHelper();
                brHelper.ThemeBrush = this._themeProxy.CreateThemeBrush("CalviNix\\CalviNixMenu\\Bar\\SideCaption\\Background");
                this.SideCaption.ThemeBackground = brHelper.ThemeBrush;
            }
            ((IC1StyledControl)this).RecreateStyleDescriptor();
            // The descriptor is rebuilt in both branches before this loop. Links are then walked
            // from last to first, and each one whose command is a CalviNixMenu receives the same
            // theme, so the whole submenu tree is themed or unthemed together.
            for (int i = this.CommandLinks.Count - 1; i >= 0; --i)
            {
                CalviNixLink link = this.CommandLinks[i];
                // Links without a command, or with a command that is not a menu, are skipped.
                if (link.Command != null && link.Command is CalviNixMenu)
                {
                    ((CalviNixMenu)link.Command).ThemeChanged(theme);
                }
            }
        }
    }
}
