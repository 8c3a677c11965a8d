/*
 * Keeps a set of expandable pages inside one scrollable view, holding the pages in an observable
 * collection owned by an AccordionModel and placing each page's PageView, in the same order, in
 * the children of a single AccordionView that the base XView hosts as its Element. Collection
 * change notifications drive the wiring: added pages are bound, styled, subscribed and sited in
 * the designer container, while removed pages are unhooked and their views dropped. Page expand
 * events come back here, where the AllowCollapseAll and AllowExpandMany rules are applied before
 * the public events are raised. Theme changes flow through an AccordionThemeProvider whose
 * PropertyChanged re-runs ApplyStyle on the control and the view. Between BeginInit and EndInit
 * the rule checks and page siting are held back, and EndInit runs the checks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Framework;
using C1.Util.Licensing;
using C1.Win.Accordion.AccordionPage;
using C1.Win.Accordion.Localization;
using C1.Win.Accordion.Styles;
using C1.Win.Themes.Shared;
using C1.Win.Util;

namespace C1.Win.Accordion
{
    /// <summary>
    /// Provides a control with expanded-collapsed panels which can hold various content. Supports additional visual styles.
    /// </summary>
    [C1Description("C1Accordion", "Provides a control with expanded-collapsed panels which can hold various content. Supports additional visual styles.")]
    [ToolboxBitmap(typeof(C1Accordion), "C1Accordion.png")]
    [ToolboxItem(true)]
    [Designer("C1.Win.Accordion.Design.C1AccordionDesigner, C1.Win.Accordion.6.Design, Version=6.0.20223.584")]
    public class C1Accordion : XView, ISupportInitialize, IC1ThemeControl
    {
        private ExpandDirection _expandDirection;
        /// <summary>
        /// Holds either null or a member of Pages. The ActivePage setter rejects anything else, and
        /// RemoveOldItems resets it to null when its page leaves the collection.
        /// </summary>
        private C1AccordionPage _activePage;
        private bool _allowCollapseAll;
        private bool _allowExpandMany;
        /// <summary>
        /// This is the root element assigned to Element. Its Children hold one AccordionPageView
        /// per page, kept in the order of Pages by PagesCollectionChanged.
        /// </summary>
        private AccordionView _view;
        /// <summary>
        /// Owns the Pages collection and runs the expand and collapse rule checks that the public
        /// methods and handlers delegate to.
        /// </summary>
        private AccordionModel _model;
        /// <summary>
        /// Supplies CurrentTheme for Styles and ApplyStyle. Its PropertyChanged event triggers a
        /// restyle.
        /// </summary>
        private AccordionThemeProvider _themeProvider;

        /// <summary>
        /// Gets a <see cref="C1AccordionPageSettings"/> object that contains settings applied to
        /// the Accordion pages.
        /// </summary>
        /// <value>
        /// The <see cref="C1AccordionPageSettings"/> object that contains settings applied to the Accordion pages.
        /// </value>
        [C1Category("Appearance")]
        [C1Description("C1Accordion.PageSettings", "The common displaying settings for Accordion pages.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public C1AccordionPageSettings PageSettings { get; } = new C1AccordionPageSettings();

        #region Constructor/Dispose + Subscribe/Unsubscribe
        /// <summary>
        /// Initializes a new instance of the <see cref="C1Accordion" /> class.
        /// </summary>
        public C1Accordion() : base()
        {
            // The licensing check from C1.Util.Licensing runs first, before the model, view or
            // theme provider exist.
            ProviderInfo.Validate(typeof(C1Accordion), this);

            // Initialize must run before Subscribe, because Pages reads from _model. Subscribing
            // first would dereference a model that has not been created yet.
            Initialize();
            Subscribe();
        }

        /// <summary>
        /// Creates the model, view and theme provider in that order. It then configures the control
        /// and styles it once, after InitializeComponent has set Element, so the view is in place
        /// when ApplyStyle reaches it.
        /// </summary>
        private void Initialize()
        {
            // The model comes first because the Pages getter, and through it everything that
            // touches pages, depends on it.
            _model = new AccordionModel();
            // Starting vertical matches the vertical scroll bar and height autosizing set in
            // InitializeComponent. The ExpandDirection setter switches all three together later.
            _view = new AccordionView(this, Orientation.Vertical);

            _themeProvider = new AccordionThemeProvider(this);
            _themeProvider.PropertyChanged += ThemeProvider_PropertyChanged;

            InitializeComponent();
            // The initial styling passes themeApplied as true, the same flag a change of
            // CurrentTheme produces.
            ApplyStyle(_themeProvider, true);
        }

        private void ThemeProvider_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change to CurrentTheme is passed on as themeApplied true. Any other provider
            // property change restyles with false.
            ApplyStyle(_themeProvider, e.PropertyName == "CurrentTheme");
        }

        /// <summary>
        /// Sets the defaults for a vertical layout: a vertical scroll bar and height-based
        /// autosizing. The ExpandDirection setter swaps these to horizontal and width when the
        /// orientation changes.
        /// </summary>
        private void InitializeComponent()
        {
            this.BorderStyle = BorderStyle.FixedSingle;
            this.SetStyle(ControlStyles.ResizeRedraw, true);

            // set AutoSizeElement and ScrollBars correctly
            AutoSizeElement = AutoSizeElement.Height;
            ScrollBars = ScrollBars.Vertical;
            _view.Width = this.Width;

            // set Element
            this.Element = _view;

            this.HandleElementFocus = true;
        }

        /// <summary>
        /// Hooks only collection-level and settings-level changes. Per-page handlers are attached
        /// one page at a time in AddNewItems as pages arrive.
        /// </summary>
        private void Subscribe()
        {
            this.Pages.CollectionChanged += PagesCollectionChanged;
            this.PageSettings.PropertyChanged += PageSettings_PropertyChanged;
        }

        /// <summary>
        /// Called only from Dispose when disposing is true. It detaches the collection and settings
        /// handlers, the expand handlers of pages still in Pages, and the theme provider handler
        /// when a provider exists.
        /// </summary>
        private void Unsubscribe()
        {
            this.Pages.CollectionChanged -= PagesCollectionChanged;
            this.PageSettings.PropertyChanged -= PageSettings_PropertyChanged;

            foreach (var page in Pages)
            {
                page.ExpandStateChanging -= Page_ExpandStateChanging;
                page.ExpandStateChanged -= Page_ExpandStateChanged;
            }

            if (_themeProvider != null)
            {
                _themeProvider.PropertyChanged -= ThemeProvider_PropertyChanged;
            }
        }
        #endregion

        #region C1AccordionPages
        /// <summary>
        /// Gets an <see cref="ObservableCollection{C1AccordionPage}"/> object that represents a collection of the Accordion pages.
        /// </summary>
        /// <value>
        /// An <see cref="ObservableCollection{C1AccordionPage}"/> object that represents a collection of the Accordion pages.
        /// </value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("C1Accordion.Pages", "Gets collection of the C1AccordionPages.")]
        [Editor("C1.Win.Accordion.Design.AccordionPageCollectionEditor, C1.Win.Accordion.6.Design, Version=6.0.20223.584", typeof(System.Drawing.Design.UITypeEditor))]
        public ObservableCollection<C1AccordionPage> Pages
        {
            get
            {
                // Returns the model's collection itself, so pages added here are the same
                // instances the model's rule checks see.
                return _model.Pages;
            }
        }

        /// <summary>
        /// Mirrors every change to Pages into _view.Children and keeps page event subscriptions in
        /// step. Afterwards it asks the model to re-apply the collapse and expand rules to the new
        /// set of pages.
        /// </summary>
        private void PagesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    if (e.NewItems != null)
                    {
                        AddNewItems(e);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    if (e.OldItems != null)
                    {
                        RemoveOldItems(e);
                    }
                    break;
                case NotifyCollectionChangedAction.Move:
                    if (e.NewItems != null)
                    {
                        // For a Move, the moved views are taken out and put back at the new index.
                        // Example: with Pages [A,B,C], moving A to index 2 removes A's view to
                        // give [B,C], then inserts it at 2 to give [B,C,A], matching the
                        // collection.
                        foreach (C1AccordionPage page in e.NewItems)
                        {
                            _view.Children.Remove(page.PageView);
                        }

                        _view.Children.InsertRange(e.NewStartingIndex, e.NewItems.Cast<C1AccordionPage>().Select(x => x.PageView).ToArray());
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    // A Replace unhooks and removes the old page, then adds the new one at the
                    // same index, not at the end.
                    if (e.OldItems != null && e.NewItems != null)
                    {
                        RemoveOldItems(e);
                        AddNewItems(e, e.NewStartingIndex);
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // A Reset carries no OldItems, so handlers are detached by walking the
                    // existing child views and reaching each page through Owner. This happens
                    // before the children are cleared, because after Clear those views can no
                    // longer be reached.
                    foreach (var page in _view.Children)
                    {
                        var accordionPage = ((AccordionPageView)page).Owner;

                        accordionPage.GotFocus -= Page_GotFocus;
                        accordionPage.HeaderClick -= Page_HeaderClick;
                        accordionPage.ExpandStateChanging -= Page_ExpandStateChanging;
                        accordionPage.ExpandStateChanged -= Page_ExpandStateChanged;
                    }
                    _view.Children.Clear();
                    break;
            }

            // Rule checks are skipped during an initialization batch and in the designer. EndInit
            // performs the deferred check once all pages are loaded.
            if (!IsInitialising && !DesignMode)
            {
                _model.CheckCollapsedPages(AllowCollapseAll);
                _model.CheckExpandedPages(AllowExpandMany);
            }
        }

        /// <summary>
        /// Detaches all six page handlers, so a removed page no longer drives this control. If the
        /// page is active it clears ActivePage first, which also deactivates and restyles the page,
        /// and only then drops its view.
        /// </summary>
        private void RemoveOldItems(NotifyCollectionChangedEventArgs e)
        {
            foreach (C1AccordionPage page in e.OldItems)
            {
                page.ExpandStateChanging -= Page_ExpandStateChanging;
                page.ExpandStateChanged -= Page_ExpandStateChanged;
                page.GotFocus -= Page_GotFocus;
                page.HeaderClick -= Page_HeaderClick;
                page.ControlAdded -= Page_Content_ControlAdded;
                page.ControlRemoved -= Page_Content_ControlRemoved;


                if (this.ActivePage != null && this.ActivePage.Equals(page))
                {
                    this.ActivePage = null;
                }

                _view.Children.Remove(page.PageView);
            }
        }

        /// <summary>
        /// An index of -1 appends the new views after the existing ones. Any other value switches
        /// to insertion, and the position used is e.NewStartingIndex. Each page is bound to this
        /// control and styled with the current theme and DPI before its handlers are attached and
        /// it is sited.
        /// </summary>
        private void AddNewItems(NotifyCollectionChangedEventArgs e, int index = -1)
        {
            foreach (C1AccordionPage page in e.NewItems)
            {
                page.UpdateView(this);
                page.ApplyStyle(this._themeProvider, true, this.DeviceDpi);
                
                page.ExpandStateChanging += Page_ExpandStateChanging;
                page.ExpandStateChanged += Page_ExpandStateChanged;
                page.GotFocus += Page_GotFocus;
                page.HeaderClick += Page_HeaderClick;
                page.ControlAdded += Page_Content_ControlAdded;
                page.ControlRemoved += Page_Content_ControlRemoved;

                SitePage(page);
            }

            if (index == -1)
            {
                // Views are added in the same order as NewItems, so a multi-item add keeps the
                // order of Pages.
                _view.Children.AddRange(e.NewItems.Cast<C1AccordionPage>().Select(x => x.PageView).ToArray());
            }
            else
            {
                _view.Children.InsertRange(e.NewStartingIndex, e.NewItems.Cast<C1AccordionPage>().Select(x => x.PageView).ToArray());
            }
        }

        /// <summary>
        /// Adds a page to the control's designer container under the page's Name so it gets a Site.
        /// It does nothing while initialising, when the page already has a Site, or when the
        /// control has no Container.
        /// </summary>
        internal void SitePage(C1AccordionPage page)
        {
            if (!IsInitialising && page.Site == null)
            {
                var container = this.Container;
                container?.Add(page, page.Name);
            }
        }

        private void Page_Content_ControlRemoved(object sender, ControlEventArgs e)
        {
            // Re-raises a control removal inside a page's content as this accordion's own
            // ControlRemoved event.
            this.OnControlRemoved(e);
        }

        private void Page_Content_ControlAdded(object sender, ControlEventArgs e)
        {
            // Re-raises a control added inside a page's content as this accordion's own
            // ControlAdded event.
            this.OnControlAdded(e);
        }

        /// <summary>
        /// A header click makes its page active before PageHeaderClick fires, so handlers of that
        /// event already see the clicked page in ActivePage.
        /// </summary>
        private void Page_HeaderClick(object sender, PageHeaderClickEventArgs e)
        {
            var page = sender as C1AccordionPage;

            this.ActivePage = page;
            OnPageHeaderClick(e);
        }

        private void Page_GotFocus(object sender, EventArgs e)
        {
            // Focus entering a page makes it the active page. A sender that is not a page yields
            // null, which clears ActivePage.
            this.ActivePage = sender as C1AccordionPage;
        }

        #endregion

        #region ActivePage
        /// <summary>
        /// Gets or sets the active Accordion page.
        /// </summary>
        /// <value>
        /// The active Accordion page. Default is null.
        /// </value>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1AccordionPage ActivePage
        {
            get
            {
                return _activePage;
            }
            // The setter ignores the same value and any page that is not in Pages. Example: with A
            // active, setting B sets A.IsActive to false and restyles A, builds the args as (A,
            // B), sets B.IsActive to true, restyles B, scrolls B's header into view, and then
            // raises ActivePageChanged.
            set
            {
                if (_activePage != value)
                {
                    if (value == null || this.Pages.Contains(value))
                    {
                        if (_activePage != null)
                        {
                            _activePage.IsActive = false;
                            _activePage.ApplyStyle(_themeProvider, true, this.DeviceDpi);
                        }

                        // The args are built before the field changes, so they still carry the
                        // previous page as the old value.
                        var e = new ActivePageChangedEventArgs(_activePage, value);

                        this._activePage = value;

                        if (_activePage != null)
                        {
                            _activePage.IsActive = true;
                            _activePage.ApplyStyle(_themeProvider, true, this.DeviceDpi);
                            this.ScrollIntoView(_activePage.Header);
                        }

                        this.OnActivePageChanged(e);
                    }
                }
            }
        }

        /// <summary>
        /// Occurs when the <see cref="ActivePage"/> property changed.
        /// </summary>
        [C1Category("Property Changed")]
        [C1Description("C1Accordion.ActivePageChanged", "Occurs when the ActivePage property changed.")]
        public event EventHandler<ActivePageChangedEventArgs> ActivePageChanged;

        /// <summary>
        /// Raises the <see cref="ActivePageChanged" /> event.
        /// </summary>
        /// <param name="e">The <see cref="ActivePageChangedEventArgs" /> instance containing the event data.</param>
        protected virtual void OnActivePageChanged(ActivePageChangedEventArgs e)
        {
            // The event is raised for every accepted change, including a change to null when the
            // active page is removed.
            this.ActivePageChanged?.Invoke(this, e);
        }
        #endregion

        #region Animation
        /// <summary>
        /// Determines whether collapsing or expanding page should be animated.
        /// </summary>
        /// <value>
        /// An <see cref="C1.Win.Accordion.Animation"/> enumerable value. Default is animation off.
        /// </value>
        [C1Category("Behavior")]
        [C1Description("C1Accordion.Animation", "Determines whether collapsing or expanding page should be animated.")]
        [DefaultValue(Animation.Off)]
        internal Animation Animation { get; set; }
        #endregion

        #region ScrollBarVisibility
        /// <summary>
        /// Gets or sets a value that specifies the visibility of a <see cref="ScrollBarVisibility"/> for C1Accordion content.
        /// </summary>
        /// <value>
        /// One of the <see cref="ScrollBarVisibility"/> enumerable values.
        /// </value>
        [C1Category("Appearance")]
        [C1Description("C1Accordion.ScrollBarVisibility", "Gets or sets a value that specifies the visibility of a ScrollBar for C1Accordion content.")]
        [DefaultValue( ScrollBarVisibility.Auto)]
        public ScrollBarVisibility ScrollBarVisibility { get; set; }
        #endregion

        #region PageHeaderClick
        /// <summary>
        /// Occurs when an <see cref="C1AccordionPage"/> header is clicked.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1Accordion.PageHeaderClick", "Occurs when an C1AccordionPage header is clicked.")]
        public event EventHandler<PageHeaderClickEventArgs> PageHeaderClick;

        /// <summary>
        /// Raises the <see cref="PageHeaderClick" /> event.
        /// </summary>
        /// <param name="e">The <see cref="PageHeaderClickEventArgs" /> instance containing the event data.</param>
        protected virtual void OnPageHeaderClick(PageHeaderClickEventArgs e)
        {
            // The event is raised only after ActivePage has already been updated by
            // Page_HeaderClick.
            this.PageHeaderClick?.Invoke(this, e);
        }

        #endregion

        #region AllowCollapseAll
        /// <summary>
        /// Determines whether users should be allowed to collapse all the items.
        /// </summary>
        /// <value>
        /// Boolean value. Default is false.
        /// </value>
        [C1Category("Behavior")]
        [C1Description("C1Accordion.AllowCollapseAll", "Determines whether users should be allowed to collapse all the items.")]
        [DefaultValue(false)]
        public bool AllowCollapseAll
        {
            get
            {
                return _allowCollapseAll;
            }
            // The model re-checks collapsed pages only when the value actually changes. Setting
            // the same value twice does no work.
            set
            {
                if (_allowCollapseAll != value)
                {
                    _allowCollapseAll = value;
                    _model.CheckCollapsedPages(value);
                }
            }
        }
        #endregion

        #region AllowExpandMany
        /// <summary>
        /// Determines whether users should be allowed to expand multiple pages at a time.
        /// </summary>
        /// <value>
        /// Boolean value. Default is false.
        /// </value>
        [C1Category("Behavior")]
        [C1Description("C1Accordion.AllowExpandMany", "Determines whether users should be allowed to expand multiple pages at a time.")]
        [DefaultValue(false)]
        public bool AllowExpandMany
        {
            get
            {
                return _allowExpandMany;
            }
            // The model re-checks expanded pages only when the value actually changes. Setting the
            // same value twice does no work.
            set
            {
                if (_allowExpandMany != value)
                {
                    _allowExpandMany = value;
                    _model.CheckExpandedPages(value);
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Collapses all pages except the one which must stay expanded.
        /// </summary>
        /// <param name="stayExpanded">Zero-based index of the page that must stay expanded.</param>
        public void CollapseAll(int stayExpanded = 0)
        {
            // The public overload passes the current AllowCollapseAll setting, while the private
            // overload lets the caller supply the flag explicitly. The default stayExpanded of 0
            // keeps the first page.
            _model.CollapseAll(AllowCollapseAll, stayExpanded);
        }

        private void CollapseAll(bool allowCollapseAll, int stayExpanded = 0)
        {
            // Used by Page_ExpandStateChanged, which always passes false together with the index
            // of the page that was just expanded.
            _model.CollapseAll(allowCollapseAll, stayExpanded);
        }

        /// <summary>
        /// Expands all pages at once.
        /// </summary>
        public void ExpandAll()
        {
            // The model receives AllowExpandMany, so it decides how the rule limits expanding all
            // pages.
            _model.ExpandAll(AllowExpandMany);
        }

        /// <summary>
        /// Collapses a page at the specified index.
        /// </summary>
        /// <param name="index">Zero-based index of the page that must be collapsed.</param>
        public void CollapseAt(int index)
        {
            _model.CollapseAt(index);
        }

        /// <summary>
        /// Expands a page at the specified index.
        /// </summary>
        /// <param name="index">Zero-based index of the page that must be expanded.</param>
        public void ExpandAt(int index)
        {
            _model.ExpandAt(index);
        }

        /// <summary>
        /// After a page expands while AllowExpandMany is false, every other page is collapsed and
        /// the new page is kept. Example: with pages [A,B,C] and A expanded, expanding C gives
        /// IndexOf(C) as 2, so CollapseAll(false, 2) collapses the others. The public event
        /// follows, and the view is then marked dirty so it lays out again.
        /// </summary>
        private void Page_ExpandStateChanged(object sender, PageExpandStateChangedEventArgs e)
        {
            if (e.NewExpandedState)
            {
                if (!AllowExpandMany)
                {
                    CollapseAll(false, Pages.IndexOf(e.Page));
                }
            }

            OnPageExpandStateChanged(e);
            this._view.SetDirty();
        }

        /// <summary>
        /// Blocks collapsing the last open page when AllowCollapseAll is false. Example: when only
        /// B reports IsExpanded and B asks to collapse, the count is 1, so Cancel is set and
        /// subscribers are not notified. With two pages expanded the count is 2 and the collapse
        /// goes ahead.
        /// </summary>
        private void Page_ExpandStateChanging(object sender, PageExpandStateChangingEventArgs e)
        {
            if (!e.NewExpandedState)
            {
                if (!AllowCollapseAll)
                {
                    if (this.Pages.Where(p => p.IsExpanded).Count() == 1)
                    {
                        e.Cancel = true;
                    }
                }
            }

            // Subscribers see only changes the rule has not already vetoed, and they can still set
            // Cancel themselves.
            if (!e.Cancel)
            {
                OnPageExpandStateChanging(e);
            }
        }

        /// <summary>
        /// Occurs when one of the <see cref="C1Accordion.Pages"/> <see cref="C1AccordionPage.IsExpanded"/> property is changing.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1Accordion.PageExpandStateChanging", "Occurs when one of the C1Accordion.Pages C1AccordionPage.IsExpanded property is changing.")]
        public event EventHandler<PageExpandStateChangingEventArgs> PageExpandStateChanging;

        /// <summary>
        /// Raises the <see cref="PageExpandStateChanging"/> event.
        /// </summary>
        /// <param name="e">The <see cref="PageExpandStateChangingEventArgs" /> instance containing the event data.</param>
        protected virtual void OnPageExpandStateChanging(PageExpandStateChangingEventArgs e)
        {
            this.PageExpandStateChanging?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when one of the <see cref="C1Accordion.Pages"/> <see cref="C1AccordionPage.IsExpanded"/> property has changed.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1Accordion.PageExpandStateChanged", "Occurs when one of the C1Accordion.Pages C1AccordionPage.IsExpanded property has changed.")]
        public event EventHandler<PageExpandStateChangedEventArgs> PageExpandStateChanged;

        /// <summary>
        /// Raises the <see cref="PageExpandStateChanged"/> event. 
        /// </summary>
        /// <param name="e">The <see cref="PageExpandStateChangedEventArgs" /> instance containing the event data.</param>
        protected virtual void OnPageExpandStateChanged(PageExpandStateChangedEventArgs e)
        {
            this.PageExpandStateChanged?.Invoke(this, e);
        }
        #endregion

        #region ExpandDirection
        /// <summary>
        /// Indicates where the content area of an expanded <see cref="C1AccordionPage"/> is displayed in relation to its header.
        /// </summary>
        /// <value>
        /// An <see cref="C1.Win.Accordion.ExpandDirection"/> enumerable value. Default is Down.
        /// </value>
        [C1Category("Behavior")]
        [C1Description("C1Accordion.ExpandDirection", "Indicates where the content area of an expanded C1AccordionPage is displayed in relation to its header.")]
        [DefaultValue(Accordion.ExpandDirection.Down)]
        public ExpandDirection ExpandDirection
        {
            get
            {
                return _expandDirection;
            }
            // Changes orientation, scrolling and page direction together, after an
            // ExpandDirectionChanging handler has had the chance to cancel. Example: going from
            // Down to Right maps Vertical to Horizontal. Each page is redirected, the view turns
            // horizontal, horizontal scroll bars and width autosizing are set, the active header
            // is scrolled into view, and then ExpandDirectionChanged is raised.
            set
            {
                var expDirection = value;

                if (_expandDirection != value)
                {
                    var newOrientation = DetermineOrientation(value);

                    var changingArgs = new ExpandDirectionChangingEventArgs(_expandDirection, value, Orientation, newOrientation);
                    // Cancelling here leaves the field, the pages and the view exactly as they
                    // were, and no Changed event is raised.
                    this.OnExpandDirectionChanging(changingArgs);
                    if (changingArgs.Cancel)
                    {
                        return;
                    }

                    // The changed args are built before the field and the view are updated, so
                    // Orientation still reports the old orientation when they are created.
                    var changedArgs = new ExpandDirectionChangedEventArgs(_expandDirection, value, Orientation, newOrientation);

                    _expandDirection = expDirection;
                    foreach (C1AccordionPage page in this.Pages)
                    {
                        page.SetDirection(_expandDirection, stopOnEquality: true);
                    }

                    // Going between Down and Up, or between two horizontal directions, leaves the
                    // view's orientation unchanged.
                    if (changedArgs.OrientationChanged)
                    {
                        _view.Orientation = newOrientation;
                    }

                    // The scroll bar and autosize settings are re-applied on every accepted
                    // change, even when the orientation stays the same.
                    if (newOrientation == Orientation.Vertical)
                    {
                        ScrollBars = ScrollBars.Vertical;
                        AutoSizeElement = AutoSizeElement.Height;
                    }
                    else
                    {
                        ScrollBars = ScrollBars.Horizontal;
                        AutoSizeElement = AutoSizeElement.Width;
                    }

                    if (this.ActivePage != null)
                    {
                        this.ScrollIntoView(this.ActivePage.Header);
                    }

                    OnExpandDirectionChanged(changedArgs);
                }
            }
        }

        /// <summary>
        /// Gets a <see cref="Orientation"/> of the Accordion.
        /// </summary>
        [Browsable(false)]
        public Orientation Orientation
        {
            get
            {
                // The orientation is read from the view. Only the ExpandDirection setter and the
                // view's constructor set it here.
                return _view.Orientation;
            }
        }

        private Orientation DetermineOrientation(ExpandDirection direction)
        {
            // Down and Up map to Vertical, and every other direction maps to Horizontal.
            return direction == Accordion.ExpandDirection.Down || direction == Accordion.ExpandDirection.Up ? Orientation.Vertical : Orientation.Horizontal;
        }

        /// <summary>
        /// Occurs when the <see cref="ExpandDirection"/> property is changing.
        /// </summary>
        [C1Category("Property Changed")]
        [C1Description("C1Accordion.ExpandDirectionChanging", "Occurs when the ExpandDirection property is changing.")]
        public event EventHandler<ExpandDirectionChangingEventArgs> ExpandDirectionChanging;

        /// <summary>
        /// Raises the <see cref="ExpandDirectionChanging" /> event.
        /// </summary>
        /// <param name="e">The <see cref="ExpandDirectionChangingEventArgs" /> instance containing the event data.</param>
        protected virtual void OnExpandDirectionChanging(ExpandDirectionChangingEventArgs e)
        {
            this.ExpandDirectionChanging?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when the <see cref="ExpandDirection"/> property changed.
        /// </summary>
        [C1Category("Property Changed")]
        [C1Description("C1Accordion.ExpandDirectionChanged", "Occurs when the ExpandDirection property changed.")]
        public event EventHandler<ExpandDirectionChangedEventArgs> ExpandDirectionChanged;

        /// <summary>
        /// Raises the <see cref="ExpandDirectionChanged" /> event.
        /// </summary>
        /// <param name="e">The <see cref="ExpandDirectionChangedEventArgs" /> instance containing the event data.</param>
        protected virtual void OnExpandDirectionChanged(ExpandDirectionChangedEventArgs e)
        {
            this.ExpandDirectionChanged?.Invoke(this, e);
        }

        #endregion

        #region PageSettings
        /// <summary>
        /// Indicates whether the <see cref="PageSettings"/> property should be serialized at run time.
        /// </summary>
        /// <returns>True when PageSettings should be serialized at run time; otherwise false.</returns>
        protected bool ShouldSerializePageSettings()
        {
            // WinForms designers find ShouldSerializeX and ResetX methods by name. This pair lets
            // the settings object decide for itself whether it holds non-default values.
            return PageSettings.IsSerialized();
        }

        /// <summary>
        /// Resets <see cref="PageSettings"/> to its default value.
        /// </summary>
        protected void ResetPageSettings()
        {
            PageSettings.Reset();
        }

        /// <summary>
        /// Handles the <see cref="INotifyPropertyChanged.PropertyChanged"/> event of <see cref="PageSettings"/> object.
        /// </summary>
        /// <param name="sender">The object who raised event.</param>
        /// <param name="e">Event args.</param>
        protected void PageSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Pushes a changed setting to every page. The four expand and collapse image
            // properties share one branch that resends all four images together, because SetIcons
            // takes them as a set. Any other property name is ignored here.
            switch (e.PropertyName)
            {
                case nameof(C1AccordionPageSettings.ShowIcon):
                    foreach (C1AccordionPage page in this.Pages)
                    {
                        page.DisplayIcon(IconType.HeaderIcon, this.PageSettings.ShowIcon);
                    }
                    break;
                case nameof(C1AccordionPageSettings.ShowExpandIcon):
                    foreach (C1AccordionPage page in this.Pages)
                    {
                        page.DisplayIcon(IconType.ExpandCollapseIcon, this.PageSettings.ShowExpandIcon);
                    }

                    break;
                case nameof(C1AccordionPageSettings.ShowCloseButton):
                    foreach (C1AccordionPage page in this.Pages)
                    {
                        page.DisplayIcon(IconType.CloseIcon, this.PageSettings.ShowCloseButton);
                    }

                    break;
                case nameof(C1AccordionPageSettings.CloseIconImage):
                    foreach (C1AccordionPage page in this.Pages)
                    {
                        page.SetCloseIcon(this.PageSettings.CloseIconImage);
                    }

                    break;
                case nameof(C1AccordionPageSettings.ExpandDownIconImage):
                case nameof(C1AccordionPageSettings.CollapseDownIconImage):
                case nameof(C1AccordionPageSettings.ExpandRightIconImage):
                case nameof(C1AccordionPageSettings.CollapseRightIconImage):
                    foreach (C1AccordionPage page in this.Pages)
                    {
                        page.SetIcons(this.PageSettings.CollapseDownIconImage, this.PageSettings.ExpandDownIconImage,
                            this.PageSettings.CollapseRightIconImage, this.PageSettings.ExpandRightIconImage);
                    }

                    break;
            }
        }
        #endregion

        #region C1Style
        /// <summary>
        /// Gets or sets C1Accordion styles. 
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [C1Description("C1Accordion.Styles", "Gets or sets C1Accordion styles.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Appearance")]
        public AccordionTheme Styles
        {
            get
            {
                // Returns the provider's current theme cast with as, so the result is null if that
                // theme is not an AccordionTheme.
                return this._themeProvider.CurrentTheme as AccordionTheme;
            }
            internal set
            {
                // The setter copies the given theme's values into the existing theme object rather
                // than swapping the reference, so the provider keeps its own instance. A reference
                // equal to the current theme is skipped.
                if (this._themeProvider.CurrentTheme != value)
                {
                    this._themeProvider.CurrentTheme.Copy(value);
                }
            }
        }

        public void ApplyStyle(C1.Win.Themes.BaseThemeProvider provider, bool themeApplied)
        {
            // The explicit cast throws InvalidCastException when the provider's theme is not an
            // AccordionTheme.
            var theme = (AccordionTheme)provider.CurrentTheme;

            // Theme margins are scaled to the control's current DeviceDpi before being applied.
            this.Margin = DpiHelper.ScaleToDPI(theme.Common.Margins, this.DeviceDpi);

            if (theme.Common.ShowBorder == true)
            {
                this.BorderStyle = BorderStyle.FixedSingle;
            }
            else
            {
                this.BorderStyle = BorderStyle.None;
            }

            // The border colour follows the Enabled state, taken from either the theme's Default
            // or its Disabled colours.
            this.BorderColor = this.Enabled ? theme.Common.Default.BorderColor : theme.Common.Disabled.BorderColor;

            // The view then styles itself and, through it, its children, using the same provider,
            // flag and DPI.
            _view.ApplyStyle(provider, themeApplied, this.DeviceDpi);
            this.Invalidate();
        }

        #endregion

        /// <summary>
        /// Overridden. <see cref="Control.OnRightToLeftChanged"/>
        /// </summary>
        protected override void OnRightToLeftChanged(EventArgs e)
        {
            base.OnRightToLeftChanged(e);

            // Yes and No map straight onto the view's flag. Inherit walks up the parents until one
            // has an explicit value. Example: an accordion set to Inherit inside a panel set to
            // Inherit inside a form set to Yes resolves to true.
            switch (this.RightToLeft)
            {
                case RightToLeft.Yes:
                    _view.RightToLeft = true;
                    break;
                case RightToLeft.No:
                    _view.RightToLeft = false;
                    break;
                case RightToLeft.Inherit:
                    var control = this.Parent;

                    while (control.RightToLeft == RightToLeft.Inherit)
                    {
                        control = control.Parent;
                    }

                    _view.RightToLeft = control.RightToLeft == RightToLeft.Yes;
                    break;
            }

            this.Invalidate();
        }

        /// <summary>
        /// Overridden. <see cref="Control.OnEnabledChanged"/>
        /// </summary>
        /// <param name="e"></param>
        protected override void OnEnabledChanged(EventArgs e)
        {
            // The view's flag is flipped on each change, so it tracks Enabled as long as the two
            // begin equal.
            _view.Enabled = !_view.Enabled;
            base.OnEnabledChanged(e);
            this.Invalidate();
        }

        /// <summary>
        /// Overriden. <see cref="Control.OnScroll(ScrollBars)"/>
        /// </summary>
        /// <param name="sb"></param>
        protected override void OnScroll(ScrollBars sb)
        {
            // After a scroll, each page recomputes its size against the new scroll position.
            base.OnScroll(sb);

            foreach (var page in this.Pages)
            {
                page.UpdatePageSize();
            }
        }

        /// <summary>
        /// Overridden. <see cref="Control.GetPreferredSize"/>
        /// </summary>
        /// <param name="proposedSize"></param>
        /// <returns></returns>
        public override Size GetPreferredSize(Size proposedSize)
        {
            return base.GetPreferredSize(proposedSize);
        }

        #region Designer properties
        /// <summary>
        /// Overridden. <see cref="Control.DefaultSize"/>
        /// </summary>
        protected override Size DefaultSize
        {
            get
            {
                // The default size of a new control comes from Consts.DefaultAccordionSize.
                return Consts.DefaultAccordionSize;
            }
        }

        /// <summary>
        /// Overridden.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new ControlCollection Controls
        {
            // This is hidden from serialization and from the editor, yet still returns the base
            // control collection.
            get
            {
                return base.Controls;
            }
        }

        /// <summary>
        /// Overridden.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new AutoSizeElement AutoSizeElement
        {
            get
            {
                return base.AutoSizeElement;
            }
            // The internal setter means only code in this assembly, such as InitializeComponent
            // and the ExpandDirection setter, changes autosizing.
            internal set
            {
                base.AutoSizeElement = value;
            }
        }

        /// <summary>
        /// Overridden.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new BorderStyle BorderStyle
        {
            get
            {
                return base.BorderStyle;
            }
            // The setter is internal because the border is driven by the theme's ShowBorder in
            // ApplyStyle.
            internal set
            {
                base.BorderStyle = value;
            }
        }

        /// <summary>
        /// Overridden.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Padding Margin
        {
            get
            {
                return base.Margin;
            }
            // The setter is internal because ApplyStyle sets the margin from the DPI-scaled theme
            // margins.
            internal set
            {
                base.Margin = value;
            }
        }

        /// <summary>
        /// Overridden.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Padding Padding
        {
            get
            {
                return base.Padding;
            }

            // Values assigned to Padding are discarded, so the getter always returns the base
            // padding.
            set
            { }
        }

        /// <summary>
        /// Overridden.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color BackColor
        {
            get
            {
                // While the provider is alive, the colour comes from the theme according to the
                // Enabled state. After the provider is disposed, the getter falls back to the base
                // control's colour.
                if (!_themeProvider.IsDisposed)
                {
                    if (this.Enabled)
                    {
                        return this.Styles.Common.Default.BackColor;
                    }
                    else
                    {
                        return this.Styles.Common.Disabled.BackColor;
                    }
                }
                else
                {
                    return base.BackColor;
                }
            }
            set
            {
                if (this.Enabled)
                {
                    this.Styles.Common.Default.BackColor = value;
                }
                else
                {
                    this.Styles.Common.Default.BackColor = value;
                }
            }
        }

        /// <summary>
        /// Overridden.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Font Font
        {
            get
            {
                return base.Font;
            }
            // Values assigned to Font are discarded, so the getter always returns the base font.
            set
            { }
        }

        /// <summary>
        /// Overridden.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color ForeColor
        {
            get
            {
                // Always reports Color.Empty, and values assigned to ForeColor are discarded.
                return Color.Empty;
            }
            set
            { }
        }

        /// <summary>
        /// Overridden.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new ScrollBars ScrollBars
        {
            get
            {
                return base.ScrollBars;
            }
            // The setter is internal because InitializeComponent and the ExpandDirection setter
            // choose the scroll bars from the orientation.
            internal set
            {
                base.ScrollBars = value;
            }
        }

        /// <summary>
        /// Overridden.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Overridden.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // A second Dispose returns early, so handlers are not detached twice.
            if (this.IsDisposed)
            {
                return;
            }

            if (disposing)
            {
                // Event handlers are detached only on an explicit dispose, not from a finalizer.
                Unsubscribe();
            }

            base.Dispose(disposing);
        }
        #endregion

        # region ISupportInitialize Members
        /// <summary>
        /// This is true between BeginInit and EndInit. While it is set, PagesCollectionChanged
        /// skips the rule checks and SitePage skips siting.
        /// </summary>
        internal bool IsInitialising { get; set; }

        void ISupportInitialize.BeginInit()
        {
            this.IsInitialising = true;
        }

        /// <summary>
        /// The flag is cleared first, and then the rules deferred during loading run once over the
        /// complete page set. The view is marked dirty so it lays out again.
        /// </summary>
        void ISupportInitialize.EndInit()
        {
            this.IsInitialising = false;
            _model.CheckCollapsedPages(AllowCollapseAll);
            _model.CheckExpandedPages(AllowExpandMany);
            _view.SetDirty();
        }
        #endregion

        #region HitTest

        /// <summary>
        /// Calculates the page under the specified point.
        /// </summary>
        /// <param name="point">Point coordinates.</param>
        /// <returns>The page under the specified point.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1AccordionPage HitTestPage(Point point)
        {
            // A hit on a header goes through its parent page view to the owning page. A hit on a
            // page view gives its owner directly. Any other element, or no element, gives null.
            var element = this.HitTest(point);

            var header = element as AccordionPageHeader;
            if (header != null)
            {
                return ((AccordionPageView)header.Parent).Owner;
            }

            var view = element as AccordionPageView;
            if (view != null)
            {
                return view.Owner;
            }

            return null;
        }
        #endregion

        #region IC1ThemeControl

        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object newTheme)
        {
            // A null theme resets the scroll bar styling. A non-null theme is wrapped in a proxy,
            // and that proxy only decides whether the scroll bar style is applied after the
            // provider has taken the new theme.
            C1ThemeProxy proxyTheme = null;
            if (newTheme != null)
            {
                proxyTheme = new C1ThemeProxy(newTheme);
            }
            else
            {
                ThemeScrollBars?.ResetScrollBarsStyle();
            }

            _themeProvider.ApplyTheme(newTheme);
            // Assigning through the BackColor setter writes the theme's default back colour into
            // Styles.Common.Default.
            BackColor = this.Styles.Common.Default.BackColor;

            if (proxyTheme != null)
            {
                ThemeScrollBars?.ApplyScrollBarsStyle(newTheme, @"BaseThemeProperties\ScrollBars");
            }
        }

        #endregion
    }
}
