using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using C1.Win.Command.Docking;
using C1.Win.Command.Docking.Drawing;
using C1.Win.Command.Docking.Style;
using C1.Win.Command.Localization;
using SmartAssembly.Attributes;
using C1.Win.Themes.Shared;

namespace C1.Win.Command
{
	/// <summary>
	/// The <see cref="C1.Win.Command.C1DockingTab"/> provides a simple way to manage 
	/// multi-task and multi-line interfaces. It also can be used to organize other Controls on tab pages.
	/// </summary>
	[ ToolboxItem( true )
	, ToolboxBitmap( typeof( C1.Win.Command.C1DockingTab ), "C1DockingTab.png" )
	, Designer( "C1.Win.Command.Design.C1DockingTabDesigner" )
	, DesignerCategory( "Form" )
	, C1Description("C1DockingTab", "Represents a tab control that provides overlaying pages accessible via tabs.")
	]
	public partial class C1DockingTab : Control,
#region TabControlHelper methods
		ISupportInitialize,
		IC1StyledControl,
		IDocking,
		IControlsChanged,
#endregion
#region IDockingTab3D methods
		C1.Win.Command.Docking.Drawing.IDockingTab,
		C1.Win.Command.Docking.Drawing.ITabScrollButtons,
		C1.Win.Command.Docking.Drawing.IFontOwner,
#endregion
		IScalableControl,
		SuperTooltip.ISupportSuperTooltip,
		IC1ThemeControl,
		IC1ThemeControlEx
	{
		private void InitInternal()
		{
			// Raised for the whole of setup so that handlers keyed on this flag treat property
			// changes made here as initialization, not user edits; it is cleared before Animate,
			// the style and KeepClosedPages are assigned, so those setters run in normal mode.
			_initializing = true;

			// Double buffering with UserPaint and AllPaintingInWmPaint makes the control draw
			// itself fully in WM_PAINT, with no separate background erase, which keeps tab redraws
			// from flickering.
			SetStyle( ControlStyles.OptimizedDoubleBuffer, true );
			SetStyle( ControlStyles.UserPaint, true );
			SetStyle( ControlStyles.AllPaintingInWmPaint, true );
			// Marks the control as a container so child pages and their controls take part in
			// focus and selection as children of this control.
			SetStyle( ControlStyles.ContainerControl, true );
			// The public TabStop is hidden and always reports false, so the base value is set here
			// directly; the control itself is never a tab stop.
			base.TabStop = false;

			// The page collection, slide helper and page list are created before any property that
			// can call Refresh or touch pages is assigned.
			_pages = new C1DockingTabPages( this );
			_slide = new TabSlide(this);
			_slide.SizeChanged += new EventHandler(_slide_SizeChanged);
			_tabPageList = new TabPageList( this );

			// The bold font is derived from the font current at construction time.
			_boldfont = new Font( this.Font, FontStyle.Bold );
			this._themeRenderer = new DockingTabRendererTheme(this);
			((IC1StyledControl)this).RecreateStyleDescriptor();

			_initUIStrings();

			_initializing = false;

			Animate = true;
			_style = new DockingTabStyle(this);
			KeepClosedPages = true;

			// Page add and remove handlers are hooked last, after the style and defaults exist, so
			// they never run against a half-built control.
			this._pages.PageAdded += new TabPageEventHandler(this.TabPageAdded);
			this._pages.PageRemoved += new TabPageRemovedEventHandler(this.TabPageRemoved);
		}

		/// <summary>
		/// Registers the tooltip strings for the close, pin, scroll and list buttons; each entry
		/// pairs a caption with its help text and is added in enum order.
		/// </summary>
		private void _initUIStrings()
		{
			_uistrings.AddInOrder(UIStringsEnum.DockingTabCloseTooltip, Strings.DockingTabCloseTooltip, Strings.DockingTabCloseTooltipHlp);
			_uistrings.AddInOrder(UIStringsEnum.DockingTabPinTooltip, Strings.DockingTabPinTooltip, Strings.DockingTabPinTooltipHlp);
			_uistrings.AddInOrder(UIStringsEnum.DockingTabScrollNextTooltip, Strings.DockingTabScrollNextTooltip, Strings.DockingTabScrollNextTooltipHlp);
			_uistrings.AddInOrder(UIStringsEnum.DockingTabScrollPrevTooltip, Strings.DockingTabScrollPrevTooltip, Strings.DockingTabScrollPrevTooltipHlp);
			_uistrings.AddInOrder(UIStringsEnum.DockingTabListTooltip, Strings.DockingTabListTooltip, Strings.DockingTabListTooltipHlp);
		}

		#region ITabControlHelper methods
		/// <summary>
		/// BeginInit and EndInit bracket designer-generated property assignments. The layout
		/// counter goes up here and down in EndInit, so nested or unmatched calls leave layout
		/// suspended or unbalanced.
		/// </summary>
		void ISupportInitialize.BeginInit()
		{
			_initializing = true;
			_updatingLayout++;
		}
		void ISupportInitialize.EndInit()
		{
			// Clearing the flags comes before CheckMasterDock and the selection, so both run with
			// normal layout enabled.
			_initializing = false;
			_updatingLayout--;
            CheckMasterDock();
			// A negative stored start page means none was recorded, so the first page is selected;
			// _setSelectedIndex is then expected to cope with an empty page collection.
			if( _initActive < 0 )
				_initActive = 0;
			_setSelectedIndex( _initActive, true, false, false, false );

			// Resets the deferred start page so a later BeginInit/EndInit pair does not reapply
			// it.
			_initActive = -1;
            // Scrolling to the selected tab waits until the selection is final, otherwise the
            // strip could scroll to a stale page.
            if (_scrollActive)
            {
                this.ScrollToSelectedTab();
            }
			// AutoHiding is applied last from the value kept during init, because hiding depends
			// on docking and selection being settled first.
			AutoHiding = _initAutoHiding;
		}
		#endregion

		#region Events
		[C1Description("C1DockingTab.TabClick", "Occurs when the page header of DockingTab is clicked.")]
		public event EventHandler TabClick;
		[C1Description("C1DockingTab.AutoHidingChanging", "Event fires when the AutoHiding property is about to change. Allows to cancel the change.")]
		public event CancelEventHandler AutoHidingChanging;
		internal event EventHandler Refreshed;

		[ C1Description( "C1DockingTab.AutoCreatedDockingTab", "Fired when a new C1DockingTab is automatically created in response to user actions (e.g. tearing off a tab and dropping it elsewhere)." ) ]
		public event AutoCreatedDockingTabHandler AutoCreatedDockingTab;

		[ C1Description( "C1DockingTab.AlignmentChanged", "Occurs when the Alignment property is changed." ) ]
		public event EventHandler AlignmentChanged;
		[ C1Description( "C1DockingTab.AutoHidingChanged", "Occurs when the AutoHiding property is changed." ) ]
		public event EventHandler AutoHidingChanged;
		[ C1Description( "C1DockingTab.CanAutoHideChanged", "Occurs when the CanAutoHide property is changed." ) ]
		public event EventHandler CanAutoHideChanged;
		[ C1Description( "C1DockingTab.CanCloseTabsChanged", "Occurs when the CanCloseTabs property is changed." ) ]
		public event EventHandler CanCloseTabsChanged;
		[ C1Category("Property Changed")]
		[ C1Description( "C1DockingTab.ShowTabsChanged", "Occurs when the ShowTabs property is changed." ) ]
		public event EventHandler ShowTabsChanged;
		[ C1Description( "C1DockingTab.ShowTablistChanged", "Occurs when the ShowTabList property is changed." ) ]
		public event EventHandler ShowTablistChanged;
		[ C1Description( "C1DockingTab.CanMoveTabsChanged", "Occurs when the CanMoveTabs property is changed." ) ]
		public event EventHandler CanMoveTabsChanged;
		[ C1Description( "C1DockingTab.DrawTab", "Allows to override the standard drawing of the tabs with custom drawing." ) ]
		public event DrawTabEventHandler DrawTab;
		[ C1Description( "C1DockingTab.HotTrackChanged", "Occurs when the HotTrack property is changed." ) ]
		public event EventHandler HotTrackChanged;
		[ C1Description( "C1DockingTab.IndentChanged", "Occurs when the Indent property is changed." ) ]
		public event EventHandler IndentChanged;
		[ C1Description( "C1DockingTab.ItemSizeChanged", "Occurs when the ItemSize property is changed." ) ]
		public event EventHandler ItemSizeChanged;
		[ C1Description( "C1DockingTab.MeasureTab", "Allows to arbitrarily change the size of the tabs." ) ]
		public event MeasureTabEventHandler MeasureTab;
		[ C1Description( "C1DockingTab.MultiLineChanged", "Occurs when the MultiLine property is changed." ) ]
		public event EventHandler MultiLineChanged;
		[ C1Description( "C1DockingTab.PaddingChanged", "Occurs when the Padding property is changed." ) ]
		public event EventHandler PaddingChanged;
		[ C1Description( "C1DockingTab.SelectedIndexChanging", "Event fired when the index of the currently selected page is about to change. Allows to cancel the change." ) ]
		public event SelectedIndexChangingEventHandler SelectedIndexChanging;
		[ C1Description( "C1DockingTab.SelectedIndexChanged", "Occurs when the SelectedIndex property is changed." ) ]
		public event EventHandler SelectedIndexChanged;
		[ C1Description( "C1DockingTab.SelectedTabChanged", "Event fired when the SelectedTab is changed." ) ]
		public event EventHandler SelectedTabChanged;
		[ C1Description( "C1DockingTab.ShowSingleTabChanged", "Occurs when the ShowSingleTab property is changed." ) ]
		public event EventHandler ShowSingleTabChanged;
		[ C1Description( "C1DockingTab.ShowCaptionChanged", "Occurs when the ShowCaption property is changed." ) ]
		public event System.EventHandler ShowCaptionChanged;
		[ C1Description( "C1DockingTab.TabLookChanged", "Occurs when the TabLook property is changed." ) ]
		public event EventHandler TabLookChanged;
		[ C1Description( "C1DockingTab.TabLayoutChanged", "Occurs when the TabLayout property is changed." ) ]
		public event EventHandler TabLayoutChanged;
		[ C1Description( "C1DockingTab.TabPageClosing", "Event fired when the currently selected page is about to be closed by the user. Allows to cancel closing the page." ) ]
		public event TabPageCancelEventHandler TabPageClosing;
		[ C1Description( "C1DockingTab.TabPageClosed", "Event fired after a page has been closed." ) ]
		public event TabPageEventHandler TabPageClosed;
		[ C1Description( "C1DockingTab.TabSizeModeChanged", "Occurs when the TabSizeMode property is changed.")]
		public event EventHandler TabSizeModeChanged;
		[ C1Description( "C1DockingTab.AlignTabsChanged", "Occurs when the AlignTabs property is changed." ) ]
		public event EventHandler AlignTabsChanged;
		[ C1Description( "C1DockingTab.TabStyleChanged", "Occurs when the TabStyle property is changed." ) ]
		public event EventHandler TabStyleChanged;
		[ C1Description( "C1DockingTab.FloatingChanged", "Occurs when the Floating property is changed." )]
		public event EventHandler FloatingChanged;
		[ C1Description( "C1DockingTab.RightToLeftLayoutChanged", "Occurs when the RightToLeftLayout property is changed.")]
		public event EventHandler RightToLeftLayoutChanged;
		[ C1Description( "C1DockingTab.TabPageMoved", "Occurs when the tab is moved by the user" ) ]
		[C1Category("Behavior")]
		public event TabPageMovedEventHandler TabPageMoved;

		#endregion

		/// <summary>
		/// One shared list for all instances and threads; the getter hands out the list itself, so
		/// callers change it in place.
		/// </summary>
		static readonly List<Control> s_layoutExclude = new List<Control>();
		public static List<Control> LayoutExclude
		{
			get
			{
				return s_layoutExclude;
			}
		}

		/// <summary>
		/// Gets or sets the alignment of a text shown on the tab.
		/// </summary>
		/// <remarks>
		/// Gets or sets a value that specifies the alignment of a text shown on the tab.
		/// The default is <see cref="F:System.Drawing.StringAlignment.Near"/>.
		/// </remarks>
		[ C1Description("C1DockingTab.TabTextAlignment", "Gets or sets a value that specifies the alignment of a text shown on the tab.")]
		[ C1Category("Appearance")]
		[ Localizable(true)]
		public StringAlignment TabTextAlignment
		{
			// A null backing field means no value was set, and Near is reported; ShouldSerialize
			// and Reset test that null, so setting Near explicitly is still serialized.
			get { return this._tabTextAlignment == null ? StringAlignment.Near : ( this._tabTextAlignment ?? StringAlignment.Near ); }
			set
			{
				// Object.Equals boxes both sides, so a null field against a set value counts as a
				// change and the first assignment, even of Near, is always stored.
				if (!Object.Equals(_tabTextAlignment, value))
				{
					this._tabTextAlignment = value;
					Refresh(false, false);
				}
			}
		}
		private StringAlignment? _tabTextAlignment;

		[ Obfuscation( Exclude = true )]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeTabTextAlignment()
		{
			return this._tabTextAlignment != null;
		}
		[ Obfuscation( Exclude = true )]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetTabTextAlignment()
		{
			if (this._tabTextAlignment != null)
			{
				this._tabTextAlignment = null;
				Refresh(false, false);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether tabs should display focus rectangles.
		/// </summary>
		/// <remarks>
		/// Gets or sets a value indicating whether tabs should display focus rectangles.
		/// </remarks>
		[ C1Description( "C1DockingTab.TabsShowFocusCues", "Gets or sets a value indicating whether tabs should display focus rectangles.")]
		[ DefaultValue(false)]
		[ C1Category("Appearance")]
		public bool TabsShowFocusCues
		{
			get
			{
 				return _tabsShowFocusCues;
			}
			set
			{
				if ( this._tabsShowFocusCues != value )
				{
					_tabsShowFocusCues = value;
					// Focus cues only show on tabs, so only the tab strip rectangle is redrawn,
					// not the page area.
					this.Invalidate(this._tabsArea);
				}
			}
		}

		/// <summary>
		/// Gets or sets position of close box.
		/// </summary>
		/// <remarks>
		/// Gets or sets position of close box.
		/// </remarks>
		[C1Category("Appearance"), C1Description("C1DockingTab.CloseBox", "Gets or sets position of close box.")]
		[DefaultValue(CloseBoxPositionEnum.Default)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public CloseBoxPositionEnum CloseBox 
		{
			get
			{
				return this._closeBox;
			}

			set
			{
				if (_closeBox != value)
				{
					_closeBox = value;
					// Close buttons show only when the tab is not floating, closing is allowed,
					// and either the box sits on the tab or the tab is not locked.
					this._pages.CloseButton(!Floating && this._canCloseTabs && (CloseBox == CloseBoxPositionEnum.Tab || !_locked));
					this.PerformLayout(); 
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets modifier key which, if pressed, will prevent the floating control from
		/// docking when it is moved around at runtime.
		/// </summary>
		[ C1Description("C1DockingTab.DockPreventModifierKey", "Gets or sets modifier key which, if pressed, will prevent the floating control from docking when it is moved around at runtime." )]
		[ DefaultValue( Keys.None )]
		[ C1Category("Behavior")]
		[TypeConverter(typeof(C1.Win.Command.Design.ModifierKeysConverter))]
		public Keys DockPreventModifierKey
		{
			get
			{
				return this._dockPreventModifierKey;
			}

			set
			{
				// Accepts only Control, Shift, Alt or a mix of them; any other key bit throws, so
				// a letter or function key cannot be stored.
				if( ( value & ~( Keys.Control | Keys.Shift | Keys.Alt ) ) != Keys.None )
				{
					throw new ArgumentException( Strings.OnlyModifierKeysAllowed );
				}
				this._dockPreventModifierKey = value;
			}
		}

		/// <summary>
		/// Gets or sets the mode used to draw window outline while moving the window.
		/// </summary>
		[ C1Description("C1DockingTab.OutlineMode", "Gets or sets the mode used to draw window outline while moving the window.")]
		[ C1Category("Behavior")]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public static OutlineModeEnum OutlineMode
		{
			// Static and shared through the dragger, so setting it on one instance changes outline
			// drawing for every docking tab.
			get
			{
				return DockingTabDragger.OutlineMode;
			}
			set
			{
				DockingTabDragger.OutlineMode = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the user can give the focus to the control using the TAB key.
		/// </summary>
		/// <remarks>
		/// Gets or sets a value indicating whether the user can give the focus to the control using the TAB key.
		/// Always returns false; setting the value has no effect.
		/// </remarks>
		[ Browsable(false) ]
		[ EditorBrowsable( EditorBrowsableState.Never )]
		[ DefaultValue(false)]
		public new bool TabStop	{
			// Always false and the setter ignores its value; focus moves to the pages, not to the
			// tab control.
			get
			{
				return false;
			}
			set
			{
			}
		}

		/// <summary>
		/// Gets the collection of tab pages in this control.
		/// </summary>
		/// <remarks>
		/// Gets the collection of <see cref="T:C1.Win.Command.C1DockingTabPage"/> objects within this control.
		/// </remarks>
		[ C1Description( "C1DockingTab.TabPages", "Gets the collection of tab pages in this control.")]
		[ C1Category("Behavior")]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden) ]
		public C1DockingTabPages TabPages
		{
			get
			{
				return this._pages;
			}
		}

		/// <summary>
		/// Gets or sets the currently selected page.
		/// </summary>
		/// <remarks>
		/// Gets or sets the currently selected <see cref="T:C1.Win.Command.C1DockingTabPage"/> object.
		/// </remarks>
		[ C1Description( "C1DockingTab.SelectedTab", "Gets or sets the currently selected page." )]
		[ Browsable(false)]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden) ]
		public C1DockingTabPage SelectedTab
		{
			get
			{
				// Returns null for -1 and for any index left out of range after pages are removed,
				// instead of throwing.
				if(_selectedIndex<0 || _selectedIndex>=_pages.Count)
					return null;

				return _pages[_selectedIndex];
			}
			set
			{
				// A page not in this collection gives IndexOf -1, which asks for no selection.
				this.SelectedIndex = _pages.IndexOf( value );
			}
		}

		/// <summary>
		/// Gets or sets the index of the currently selected page.
		/// </summary>
		/// <remarks>
		/// Gets or sets the index of the currently selected <see cref="T:C1.Win.Command.C1DockingTabPage"/> object.
		/// </remarks>
		[C1Category("Behavior")]
		[C1Description("C1DockingTab.SelectedIndex", "Gets or sets the index of the currently selected page.")]
		public int SelectedIndex
		{
			get
			{
				return this._selectedIndex;
			}
			set
			{
				if( this._selectedIndex != value )
				{
					// Setting the same index is a no-op, so no changing or changed events fire for
					// it.
					_setSelectedIndex( value, false, true, true, false );
				}
			}
		}

		protected void ResetSelectedIndex()
		{
			this.SelectedIndex = 0;
		}

		/// <summary>
		/// Index 0 is treated as the default, so only a selection past the first page is written
		/// out.
		/// </summary>
		protected bool ShouldSerializeSelectedIndex()
		{
			return this.SelectedIndex > 0;
		}

		/// <summary>
		/// Gets or sets the image list used to provide images to show on the control`s tabs.
		/// </summary>
		/// <remarks>
		/// Gets or sets the ImageList used to provide images to show on the control`s tabs.
		/// </remarks>
		[C1Description("C1DockingTab.ImageList", "Gets or sets the image list used to provide images to show on the control`s tabs.")]
		[C1Category("Appearance")]
		[DefaultValue(null)]
		public ImageList ImageList
		{
			get
			{
				return this._imageList;
			}
			set
			{
				// Assigning the same list again returns early, so the Disposed handler is never
				// attached twice.
				if( object.ReferenceEquals( this._imageList, value))
					return;

				// A new delegate over the same method and target equals the earlier one, which is
				// why the removal below detaches the handler added on a previous assignment.
				EventHandler imageListDispose = new EventHandler( this.DetachImageList );
				if( this._imageList != null )
					this._imageList.Disposed -= imageListDispose;

				this._imageList = value;
				if( this._imageList!=null )
					this._imageList.Disposed += imageListDispose;

				Refresh(false, false );
			}
		}

		/// <summary>
		/// Gets or sets the look of the tabs (whether to show text, image or both).
		/// </summary>
		/// <remarks>
		/// Gets or sets the look of the tabs (whether to show text, image or both).
		/// </remarks>
		[C1Description("C1DockingTab.TabLook", "Gets or sets the look of the tabs (whether to show text, image or both).")]
		[C1Category("Appearance")]
		[DefaultValue(ButtonLookFlags.Default)]
		public ButtonLookFlags TabLook 
		{
			get
			{
				return this._tabLook;
			}
			set
			{
				if( this._tabLook != value )
				{
					this._tabLook = value;
					this.OnTabLookChanged( EventArgs.Empty );
					this.Refresh( false, false );
				}
			}
		}

		/// <summary>
		/// Gets or sets the layout of text and images on the tabs.
		/// </summary>
		/// <remarks>
		/// Gets or sets the layout of text and images on the tabs.
		/// </remarks>
		[C1Description("C1DockingTab.TabLayout", "Gets or sets the layout of text and images on the tabs.")]
		[C1Category("Appearance")]
		[DefaultValue(ButtonLayoutEnum.TextOnRight)]
		public ButtonLayoutEnum TabLayout 
		{
			get
			{
				return this._tabLayout;
			}
			set
			{
				if( this._tabLayout != value )
				{
					this._tabLayout = value;
					this.OnTabLayoutChanged( EventArgs.Empty );
					this.Refresh( false, false );
				}
			}
		}

		/// <summary>
		/// Gets or sets the amount of space around images and text shown on the tabs.
		/// </summary>
		/// <remarks>
		/// Gets or sets the amount of space around images and text shown on the tabs.
		/// </remarks>
		[C1Description("C1DockingTab.Padding", "Gets or sets the amount of space around images and text shown on the tabs.")]
		[C1Category("Appearance")]
		public Point Padding
		{
			get
			{
				return this._padding;
			}
			set
			{
				if( this._padding != value )
				{
					this._padding = value;
					this.OnPaddingChanged( EventArgs.Empty );
					this.Refresh( false, false );
				}
			}
		}

		protected bool ShouldSerializePadding()
		{
			// The default padding is (6, 3); any other value is serialized, and ResetPadding
			// restores exactly that pair.
			return this._padding.X != 6 ||
				this._padding.Y != 3;
		}

		protected void ResetPadding()
		{
			this._padding = new Point(6, 3);
			this.OnPaddingChanged( EventArgs.Empty );
			this.Refresh( false, false );
		}

		/// <summary>
		/// Gets or sets the area of the control (top, bottom, left or right) where the tabs are aligned.
		/// </summary>
		/// <remarks>
		/// Gets or sets the area of the control (top, bottom, left or right) where the tabs are aligned.
		/// </remarks>
		[C1Description("C1DockingTab.Alignment", "Gets or sets the area of the control (top, bottom, left or right) where the tabs are aligned.")]
		[C1Category("Appearance")]
		[DefaultValue(TabAlignment.Top)]
		public TabAlignment Alignment
		{
			get
			{
				return this._alignment;
			}
			set
			{
				if( this._alignment != value )
				{
					this._alignment = value;
					// The vertical flag is cached here for layout; left and right alignment lay
					// the tabs out vertically.
					this._vert = ( _alignment == TabAlignment.Left ||
						_alignment == TabAlignment.Right );
					this.OnAlignmentChanged( EventArgs.Empty );
					this.Refresh( false, false );
				}
			}
		}

		/// <summary>
		/// Gets or sets the way in which the tabs are sized.
		/// </summary>
		/// <remarks>
		/// Gets or sets the way in which the tabs are sized.
		/// </remarks>
		[C1Description("C1DockingTab.TabSizeMode", "Gets or sets the way in which the tabs are sized.")]
		[C1Category("Appearance")]
		[DefaultValue(TabSizeModeEnum.Default)]
		public TabSizeModeEnum TabSizeMode
		{
			get
			{
				return this._sizeMode;
			}
			set
			{
				if( this._sizeMode != value )
				{
					this._sizeMode = value;
					// Sizing mode changes every tab width, so scrolling restarts from the first
					// tab instead of keeping a position that may no longer be valid.
					this._firstVisible = 0;
					this.OnTabSizeModeChanged( EventArgs.Empty );
					this.Refresh( false, false );
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the end user can rearrange tabs by dragging them around at
		/// runtime.
		/// </summary>
		/// <remarks>
		/// Gets or sets a value indicating whether the end user can rearrange tabs by dragging them around at
		/// runtime.
		/// </remarks>
		[C1Description("C1DockingTab.CanMoveTabs", "Gets or sets a value indicating whether the end user can rearrange tabs by dragging them around at runtime.")]
		[C1Category("Behavior")]
		[DefaultValue(false)]
		public bool CanMoveTabs
		{
			get
			{
				return this._canMoveTabs;
			}
			set
			{
				if( this._canMoveTabs != value )
				{
					this._canMoveTabs = value;

					this.OnCanMoveTabsChanged( EventArgs.Empty );
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the end user can rename tabs by double clicking on the tab's text.
		/// </summary>
		/// <remarks>
		/// Gets or sets a value indicating whether the end user can rename tabs by double clicking on the tab's text.
		/// </remarks>
		[C1Description("C1DockingTab.CanRenameTabs", "Gets or sets a value indicating whether the end user can rename tabs by double clicking on the tab's text.")]
		[C1Category("Behavior")]
		[DefaultValue(false)]
		public bool CanRenameTabs
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the control's tabs change in appearance when the mouse passes over them.
		/// </summary>
		/// <remarks>
		/// Gets or sets a value indicating whether the control's tabs change in appearance when the mouse passes over them.
		/// </remarks>
		[C1Description("C1DockingTab.HotTrack", "Gets or sets a value indicating whether the control's tabs change in appearance when the mouse passes over them.")]
		[C1Category("Behavior")]
		[DefaultValue(false)]
		public bool HotTrack
		{
			get
			{
				return this._hotTrack;
			}
			set
			{
				if( this._hotTrack != value )
				{
					this._hotTrack = value;
					this.OnHotTrackChanged( EventArgs.Empty );
				}
			}
		}
					
		/// <summary>
		/// Gets or sets the value indicating how tabs are aligned along the side of the page content area.
		/// </summary>
		/// <remarks>
		/// Gets or sets the value indicating how tabs are aligned along the side of the page content area.
		/// </remarks>
		[C1Description("C1DockingTab.AlignTabs", "Gets or sets the value indicating how tabs are aligned along the side of the page content area.")]
		[C1Category("Appearance")]
		[DefaultValue(StringAlignment.Near) ]
		public StringAlignment AlignTabs
		{
			get
			{
				return this._alignTabs;
			}
			set
			{
				if( this._alignTabs != value )
				{
					this._alignTabs = value;
					this.OnAlignTabsChanged( EventArgs.Empty );
					this.Refresh( false, false );
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to use animation when showing or hiding the control.
		/// </summary>
		/// <remarks>
		/// Gets or sets a value indicating whether to use animation when showing or hiding the control.
		/// </remarks>
		[C1Description("C1DockingTab.Animate", "Gets or sets a value indicating whether to use animation when showing or hiding the control.")]
		[C1Category("Behavior")]
		[DefaultValue(true)]
		public bool Animate { get; set; }

		/// <summary>
		/// A form with opacity below 1 turns animation off whatever Animate says; sliding would not
		/// mix with a translucent form.
		/// </summary>
		bool IsAnimate
		{
			get
			{
				Form form = this.FindForm();
				if (form != null && form.Opacity < 1)
					return false;
				return Animate;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether more than one row of tabs can be displayed.
		/// </summary>
		/// <remarks>
		/// Gets or sets a value indicating whether more than one row of tabs can be displayed.
		/// </remarks>
		[C1Description("C1DockingTab.MultiLine", "Gets or sets a value indicating whether more than one row of tabs can be displayed.")]
		[C1Category("Appearance")]
		[DefaultValue(false)]
		public bool MultiLine
		{
			get
			{
				return this._multiline;
			}
			set
			{
				if( this._multiline != value )
				{
					this._multiline = value;
					this.OnMultiLineChanged( EventArgs.Empty );
					// Switching between one and several rows invalidates the scroll position, so
					// the first visible tab goes back to 0.
					this._firstVisible = 0;
					this.Refresh( false, false );
				}
			}
		}

		/// <summary>
		/// Gets the text of the currently selected tab (runtime-only).
		/// </summary>
		/// <remarks>
		/// Gets the text of the currently selected tab (runtime-only).
		/// </remarks>
		[C1Category("Appearance")]
		[C1Description("C1DockingTab.Text", "Gets the text of the currently selected tab (runtime-only)." )]
		[Browsable(false)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public new string Text
		{
			// Reads the base text, and the setter ignores its value, so the caption cannot be set
			// through this control.
			get
			{
				return base.Text;
			}
			set
			{
			}
		}

		/// <summary>
		/// Gets the number of pages in the control.
		/// </summary>
		/// <remarks>
		/// Gets the number of pages in the control.
		/// </remarks>
		[ C1Description( "C1DockingTab.TabCount", "Gets the number of pages in the control.")]
		[ Browsable(false)]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden) ]
		public int TabCount
		{
			get
			{
				return this._pages.Count;
			}
		}

		/// <summary>
		/// Gets the number of tab rows (runtime-only).
		/// </summary>
		/// <remarks>
		/// Gets the number of tab rows (runtime-only).
		/// </remarks>
		[ C1Description( "C1DockingTab.RowCount", "Gets the number of tab rows (runtime-only).")]
		[ Browsable(false)]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden) ]
		public int RowCount
		{
			get
			{
				return this._rowCount;
			}
		}

		/// <summary>
		/// Gets or sets the indentation of the first tab from the side of the control.
		/// </summary>
		/// <remarks>
		/// Gets or sets the indentation of the first tab from the side of the control.
		/// </remarks>
		[ C1Description( "C1DockingTab.Indent", "Gets or sets the indentation of the first tab from the side of the control." )]
		[ C1Category("Appearance")]
		[DefaultValue(5)]
		public int Indent
		{
			get
			{
				return this._indent;
			}
			set
			{
				if( this._indent != value )
				{
					// The indent must be between 0 and a quarter of the current width, for example
					// at most 50 on a 200-pixel wide control; outside that it throws. The check
					// uses the width at the time of the call, so a narrow control can reject a
					// value a wider one would accept.
					if(value<0 || value>this.Width/4)
						throw new ArgumentOutOfRangeException( "value" );
					this._indent = value;
					this.OnIndentChanged( EventArgs.Empty );
					this.Refresh( false, false );
				}
			}
		}

		const int c_emptyTabSpacing = 1000;

		C1DockingTabPages _pages;
		bool _initializing;
		bool _slideParenting;
		bool _disposing;
		int _updatingLayout;
		bool _vert;
		bool _hotTrack;
		bool _rightToLeftLayout;
		TabAlignment _alignment;
		TabSizeModeEnum _sizeMode;
		bool _multiline;
		bool _scrollActive;
		bool _initAutoHiding;
		StringAlignment _alignTabs;
		C1DockingTab _creator;

		private bool _dummy;

		private bool _tabAreaBorder;
		private bool _selectedTabBold;

		private Font _boldfont;
		private VisualStyleDescriptor _styleDescriptor;
		private TabShape _tabShape;

		AnchorStyles _direction = AnchorStyles.None;

		TabTextDirectionEnum _textDirection = TabTextDirectionEnum.Default;

		bool _sliding;

		bool _restoredXml;
		ArrayList _closedPages;

		static readonly C1Timer s_timer;
		static int s_timerIndex = -1;
		static C1DockingTab s_timerOwner;

		System.Windows.Forms.Keys _dockPreventModifierKey;
		bool _invisibleOnTabPageClose;
		bool _invisibleOnTabPageCloseUpdating;
		bool _tabsShowFocusCues;
		
		/// <summary>
		/// One timer is shared by every instance; s_timerOwner and s_timerIndex record which
		/// control and page a tick belongs to, so only one control can use it at a time. A tick
		/// comes every 500 ms.
		/// </summary>
		static C1DockingTab()
		{
			s_timer = new C1Timer();
			s_timer.Interval = 500;
			s_timer.Tick += s_timer_Tick;
		}

		// Returns the appropriate TabSplitter for the current (UI) thread.
		internal static TabSplitter TabSplitter
		{
			get
			{
				// Controls belong to the thread that made them, so each UI thread keeps its own
				// splitter, keyed by managed thread id.
				int tid = Thread.CurrentThread.ManagedThreadId;
				// The table is static and has no lock; a thread always gets its own key, but
				// adding from several threads at once is not synchronized here.
				if (s_tabsSplitterTable.ContainsKey(tid))
					return (TabSplitter)s_tabsSplitterTable[tid];
				TabSplitter t = new TabSplitter();
				s_tabsSplitterTable.Add(tid, t);
				return t;
			}
		}

		DockingTabRendererTheme _themeRenderer;
		DockingTabStyle _style;
		#region Values
		int _selectedIndex;
		int _initActive;

		/// <summary>
		/// The limit for the tab image size used when no other size applies.
		/// </summary>
		static readonly int s_maxImage = 16;
		int			_maxImage;

		ImageList	_imageList;

		Object		_lastSelectedTab;
		int			_tabHeight;
		int			_splitterWidth;

		bool	_mouseWasDown;
		bool	_mouseIsDown;

		Rectangle	_deadSpace;
		int			_hotPageIdx;
		bool		_elementPressed;
		C1DockingTabPage   _hotPage;

		Point		_padding;
		Rectangle	_frameRect;
		Rectangle	_tabsArea;
		Rectangle	_leftArrowRect;
		Rectangle	_rightArrowRect;
		Rectangle	_closeRect;
		Rectangle	_listRect;
		int			_indent;
		readonly int _scrollW;
		int			_rowCount;
		Size		_itemSize;
		bool		_locked;
		int 		_slideSize;
		Rectangle	_oldBounds;

		ButtonLookFlags _tabLook ;
		ButtonLayoutEnum _tabLayout ;

		bool		_hotLeftArrow;
		bool		_hotRightArrow;
		bool		_hotClose;
		bool		_hotList;

		Rectangle	_activeSlideButton;
		int			_activeSlideButtonIdx;

		bool		_dragAll;
		bool		_dragPage;
		Point		_startDragPoint;


		bool		_lastNotFit;

		int			_firstVisible;
		int			_lastVisible;
		int			_visiblePageCount;

		#region UI Strings

		readonly UIStrings _uistrings = new UIStrings();

		#endregion
		#endregion
		bool _floating;

		
		#region Tabs splitter & virtual levels 
#region Tabs splitter
		/// <summary>
		/// Maps a managed thread id to the TabSplitter for that thread. Entries are never removed,
		/// so ended threads stay in the table.
		/// </summary>
		static readonly System.Collections.Hashtable s_tabsSplitterTable = new Hashtable();

#endregion
		#region virtual levels

		#region variables

		CalviNixDock _masterDock;

		bool _docking;

		bool _dockVert;
		TabSlide _slide;
		#endregion

		#endregion
		#endregion 

		#region Restoring state of C1DockingTab from xml file (including floating & sliding)
		bool _canCloseTabs;
		bool _showCaption;
		CloseBoxPositionEnum _closeBox = CloseBoxPositionEnum.Default;
		bool _showTabList;
		bool _canAutoHide;

		/// <summary>
		/// Nullable so that not set can be told apart from an explicit true or false.
		/// </summary>
		bool _tabPageMoving;
		#endregion

		bool _isScrollLeft;
		C1AutoTimer _scrollTimer;
		bool _isAutoHidden;
		bool _suspendLayoutParent;
		ContextMenuStrip _tabEditCtxMenu;
		ToolStripTextBox _tabEditTextBox;
		C1DockingTabPage _renamingTab;
		bool _suspendSelectedIndexChanged;
		bool _showToolTips;
		C1.Win.SuperTooltip.C1SuperTooltipBase _superTooltip;
		MethodInfo _shouldSerializeFont;
		const string _fontPath = "CalviNix\\C1DockingTab\\Font";
		bool _useThemes;
		CalviNixThemeProxy _themeProxy;
		bool _savedShowFocusCues;
		Font _themedFont;

		bool _canMoveTabs;

		bool _acceptsCtrlTab;
		int _tabsSpacing;
		int _tabAreaSpacing;


		#region Properties with special values
		BorderStyle _borderStyle;
		#endregion
#region Properties with special values
		System.Drawing.Color _backColor;
		System.Drawing.Color _tabAreaBackColor;
#endregion

#region member field: Rows
		Point _lastMousePosition;
		int _oldIndex;
		readonly List<TabRow> _rows;

		bool _showSingleTab;
		bool _showTabs;
		#endregion

		TabPageList _tabPageList;

		bool _tabsCanFocus;

		#region IDocking properties
		/// <summary>
		/// Explicit interface members pass through to the class's own Docking and MasterDock
		/// properties.
		/// </summary>
		bool IDocking.Docking
		{
			get
			{
				return this.Docking;
			}
		}

		CalviNixDock IDocking.MasterDock
		{
			get
			{
				return this.MasterDock;
			}
		}
		#endregion
	}
}
