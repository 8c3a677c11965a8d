/*
 * Hosts a ribbon command bar as a Windows Forms control: C1Ribbon owns the regular and contextual
 * tab collections plus one application menu, one QAT and three toolbars, and builds an XRibbon
 * element tree from them the first time the XRibbon property is read. Property setters and event
 * handlers do not lay out directly; they set bits in _flags and call an UpdateState overload, and
 * the pending theme and layout work runs in UpdateThemeAndLayout either at once or on the next
 * paint, held back while a BeginUpdate/EndUpdate scope is open. Layout fits the selected tab's
 * groups into the parent's width by measuring smaller group sizings step by step in StretchRibbon,
 * then trims tab header padding. Keyboard access runs through a stack of key-tip generators driven
 * by Alt, F10 and mnemonic keys, plus a parallel list of shortcut keys. The control can be saved
 * to and rebuilt from XML, and when attached to a ribbon form it draws and hit-tests that form's
 * caption area.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using C1.Framework;
using C1.Util.Licensing;
using C1.Win.C1Ribbon.Design;
using C1.Win.C1Ribbon.Localization;
using C1.Win.SuperTooltip;
using System.IO;
using System.Xml;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using C1.Util.Win;
using C1.Win.C1Themes;
using C1.Win.C1Themes.Shared;
using System.Diagnostics.CodeAnalysis;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Organizes related commands into tabs and groups in the classic ribbon interface.
	/// </summary>
	/// <remarks>
	///	<para>The C1Ribbon control displays a collection of commands in a ribbon interface that can be positioned at the
	///	top of a C1RibbonForm or in a regular .NET container.</para>
	/// </remarks>
	[Obsolete("This is a legacy control; use C1Ribbon from the C1.Win.Ribbon assembly instead.")]
	[ClassInterface(ClassInterfaceType.AutoDispatch)]
	[ComVisible(true)]
	[DefaultEvent("RibbonEvent")]
	[ToolboxBitmap(typeof(C1Ribbon), "C1Ribbon.png")]
	[ToolboxItem(typeof(C1.Win.Util.Toolbox.ClassicItem))]
	[LicenseProvider()]
	[C1Description("C1Ribbon", "Organizes related commands into tabs and groups in the classic ribbon interface.")]
	[Designer("C1.Win.C1Ribbon.Design.C1RibbonDesigner, C1.Win.C1Ribbon")]
	[ProvideProperty("ShowInQat", typeof(RibbonItem))]
	public class C1Ribbon : XView, IC1Ribbon, IRibbonControl, IRibbonItem, IKeyTipGenerator, ISupportInitialize, IExtenderProvider, IC1ThemeControl
	{
		/// <summary>
		/// Bit masks for _flags; each constant is a distinct power of two from 0x1 up to
		/// 0x10000000, so every flag owns one bit of the BitVector32 and the indexer can read or
		/// write it without touching the others.
		/// </summary>
		const int FLAG_AllowContextMenu				= 0x00000001;
		const int FLAG_AllowMinimize				= 0x00000002;
		const int FLAG_AltDown						= 0x00000004;
		const int FLAG_CaptureAltKeyInTerminalSession = 0x00000008;
		const int FLAG_CaptureF10Key				= 0x00000010;
		const int FLAG_ChildCaptionInSquareBrackets	= 0x00000020;
		const int FLAG_HiddenMode					= 0x00000040;
		const int FLAG_HideAppMenuWithTHR			= 0x00000080; // the logic is not reversed, because the default value is false
		const int FLAG_HideTabHeaderRow				= 0x00000100;
		const int FLAG_HideTabText					= 0x00000200;
		const int FLAG_HidingKeyTip					= 0x00000400;
		const int FLAG_InGroupRefreshing			= 0x00000800;
		const int FLAG_Initialized					= 0x00001000;
		const int FLAG_Initializing					= 0x00002000;
		const int FLAG_InLayoutTab					= 0x00004000;
		const int FLAG_InMdiActivate				= 0x00008000;
		const int FLAG_InSelTabChanging				= 0x00010000;
		const int FLAG_InUpdateTheme				= 0x00020000;
		const int FLAG_LoadXmlMode					= 0x00040000;
		const int FLAG_NeedReapplyTheme				= 0x00080000;
		const int FLAG_NeedUpdateLayout				= 0x00100000;
		const int FLAG_NeedUpdateState				= 0x00200000;
		const int FLAG_NoSysKeyUp					= 0x00400000;
		const int FLAG_NoTipsOnAltUp				= 0x00800000;
		const int FLAG_OwnsRibbonStyle				= 0x01000000;
		const int FLAG_PermanentIDs					= 0x02000000;
		const int FLAG_RestrictedGroupSizing		= 0x04000000;
		const int FLAG_StyleSetNeedsRefresh			= 0x08000000;
		const int FLAG_SupportsKeyTips				= 0x10000000;

		/// <summary>
		/// Packed Boolean state for the whole control, read and written only through the FLAG_
		/// masks; it is default-constructed, so every flag starts false until the constructor turns
		/// on the ones whose properties default to true.
		/// </summary>
		BitVector32 _flags = new BitVector32();

		/// <summary>
		/// Root of the element tree that is laid out and painted; null until
		/// EnsureRibbonElementCreated runs and null again after DestroyRibbonElement, which is why
		/// most internal code reads it through the XRibbon property that creates it on demand.
		/// </summary>
		internal XRibbon _xRibbon;
		int _minimumWidth = Util.Scale(0);
		int _minimumHeight = Util.Scale(0);
		RibbonTabCollection _tabs;
		RibbonTabGroupCollection _tabGroups;
		RibbonApplicationMenu _appMenu;
		RibbonQat _qat;
		RibbonConfigToolBar _configToolBar;
		RibbonTopToolBar _topToolBar;
		RibbonBottomToolBar _bottomToolBar;
		int _tabPadding = Util.Scale(12);
		/// <summary>
		/// -1 means no cap on the tab popup width; StretchRibbon applies the value only when it is
		/// positive.
		/// </summary>
		int _tabPopupWidth = -1;
		/// <summary>
		/// Pool of key-tip windows kept between showings; only the first _ktWinCount entries belong
		/// to the tips prepared for the current level.
		/// </summary>
		List<KeyTipWindow> _ktWindows = new List<KeyTipWindow>();
		/// <summary>
		/// Stack of key-tip generators, one per nested level with the ribbon itself at the bottom;
		/// a non-empty stack is exactly what KeyTipsVisible reports as key-tip mode.
		/// </summary>
		List<IKeyTipGenerator> _ktStack = new List<IKeyTipGenerator>();
		/// <summary>
		/// Scratch list refilled by a generator's EnumerateElements each time a level is prepared;
		/// PrepareKeyTipsFromList turns its entries into windows.
		/// </summary>
		List<IKeyTipOwner> _ktList = new List<IKeyTipOwner>();
		/// <summary>
		/// Milliseconds Alt must be held before the timer shows root key tips; 0 means tips appear
		/// only when Alt is released.
		/// </summary>
		int _altKeyPressDelay = 800;
		/// <summary>
		/// Characters typed so far toward a multi-character key tip; emptied whenever ShowKeyTips
		/// opens a new level.
		/// </summary>
		string _typedKeys = string.Empty;
		/// <summary>
		/// _shortcutItems and _shortcutKeys are parallel lists: the key at index i triggers the
		/// item at index i, and AddShortcut keeps at most one entry per item.
		/// </summary>
		List<SharedItem> _shortcutItems = new List<SharedItem>();
		List<Keys> _shortcutKeys = new List<Keys>();
		ToolTipSettings _toolTipSettings;
		Control _previousFocus;
		IC1RibbonForm _ribbonForm;
		/// <summary>
		/// The parent whose Resize and VisibleChanged events are subscribed; remembered so
		/// OnParentChanged can unsubscribe from it when the ribbon moves to another parent.
		/// </summary>
		Control _parentControl;
		/// <summary>
		/// The effective visual style returned by the VisualStyle getter and used by CustomStyle;
		/// IC1Ribbon.UpdateVisualStyle updates it even before the element tree exists, and
		/// CreateRibbonElement copies it into the new tree.
		/// </summary>
		VisualStyle _deferredVisualStyle = VisualStyle.Office2007Blue;
		/// <summary>
		/// Tracks whether the visual style was set explicitly or comes from the ambient value,
		/// which is what ShouldSerializeVisualStyle and ResetVisualStyle rely on.
		/// </summary>
		AmbientProperty<VisualStyle> _ambVisualStyle;
		RibbonStyle _ribbonStyle;
		ImageList _smallImageList;
		ImageList _largeImageList;
		XRibbonContextualHeaderArea _contextualHeaderArea;
		XRibbonTabArea _tabArea;
		/// <summary>
		/// Index over the regular tabs followed by every contextual group's tabs in order;
		/// SelectLastSelectedTab decodes it back to a tab.
		/// </summary>
		int _lastSelectedTabIndex;
		/// <summary>
		/// Number of leading _ktWindows entries prepared for the current level; a value of 0 is
		/// also the guard that lets ShowKeyTips start a new level.
		/// </summary>
		int _ktWinCount = 0;
		/// <summary>
		/// Hidden child control that takes focus while key tips are showing; created on first use
		/// and re-parented onto the host of the first tip each time tips appear.
		/// </summary>
		KeyTipEventSink _kte;
		/// <summary>
		/// Focus chain saved when key tips appear, so HideKeyTips can put the same controls back as
		/// active afterwards.
		/// </summary>
		List<Control> _activeControlChain;
		/// <summary>
		/// MDI parent whose Move and Resize events end key-tip mode; set only while tips are shown
		/// for a ribbon on an MDI child C1RibbonForm.
		/// </summary>
		Form _mdiParent;

		TipSourceKey _tipSourceKey;
		/// <summary>
		/// Created lazily by HandleAltKeyDown; its tick shows root key tips if Alt is still held.
		/// </summary>
		Timer _ktTimer;

		/// <summary>
		/// Items that live only in the QAT rather than in a tab; exposed through
		/// IRibbonItem.GetItems(Items) and serialized under the qatItems element.
		/// </summary>
		RibbonItemCollection _qatItemsHolder;
		RibbonItemCollection _contextMenuItems;

		/// <summary>
		/// BeginUpdate nesting depth; while it is non-zero, painting, background erasing and
		/// UpdateImmediately are skipped and pending work waits in the flags.
		/// </summary>
		int _updating = 0;
		Image _headerWatermark;
		/// <summary>
		/// Opacity-adjusted, and for right-to-left mirrored, copy of _headerWatermark built by
		/// GetWatermark and owned by this control; _lastWatermarkOpacity records which opacity it
		/// was built for.
		/// </summary>
		Image _cachedWatermark;
		int _lastWatermarkOpacity;
		/// <summary>
		/// Created only when a legacy appearance property is first set, so the getters can report
		/// defaults without allocating.
		/// </summary>
		ObsoleteCustomFields _obcf;
		HorizontalAlignment _captionAlignment = HorizontalAlignment.Center;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1Ribbon"/> class.
		/// </summary>
		[MethodImplAttribute(MethodImplOptions.NoInlining)]
		public C1Ribbon()
		{
			// Validation is skipped when RibbonUtil.CheckKnownSignatures accepts the calling
			// assembly; NoInlining keeps GetCallingAssembly reporting the constructor's real
			// caller rather than an inlining method's assembly.
			if (!RibbonUtil.CheckKnownSignatures(System.Reflection.Assembly.GetCallingAssembly()))
				ProviderInfo.Validate(typeof(C1Ribbon), this);

			// The ribbon cannot take focus by default; OptimizedDoubleBuffer together with Opaque
			// means every pixel comes from OnPaint without a separate background erase.
			SetStyle(ControlStyles.Selectable, false);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.Opaque, true);

			// The third argument is the style used when neither an explicit nor an ambient value
			// applies.
			_ambVisualStyle = new AmbientProperty<VisualStyle>(this, "VisualStyle", C1.Win.C1Ribbon.VisualStyle.Office2007Blue);

			// Initializing stays raised for the rest of construction so setters and
			// SelectFirstVisibleTab, which test it, skip their work while parts are still being
			// built.
			_flags[FLAG_Initializing] = true;

			// These five flags default to true, matching the DefaultValue(true) attributes on
			// their properties and the defaults used by Load and Save.
			_flags[FLAG_CaptureF10Key] = true;
			_flags[FLAG_StyleSetNeedsRefresh] = true;
			_flags[FLAG_SupportsKeyTips] = true;
			_flags[FLAG_AllowContextMenu] = true;
			_flags[FLAG_AllowMinimize] = true;

			ScrollBars = ScrollBars.None;
			// BorderStyle, AutoSizeElement, AutoSize and Dock are assigned through base because
			// this class's overrides discard assigned values; the ribbon thereby always docks to
			// the top and sizes itself.
			base.BorderStyle = BorderStyle.None;
			base.AutoSizeElement = AutoSizeElement.Horizontal;
			base.AutoSize = true;
			base.Dock = DockStyle.Top;
			base.TabStop = false;
			TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

			ShowToolTips = true;
			// ToolTipSettings wraps the inner tooltip; the two handlers subscribed next are moved
			// to any replacement tooltip by ResubscribeTooltip.
			_toolTipSettings = new ToolTipSettings(InnerTooltip, Font);
			InnerTooltip.LinkClicked += new C1SuperLabelLinkClickedEventHandler(ToolTip_LinkClicked);
			InnerTooltip.Popup += new PopupEventHandler(ToolTip_Popup);

			// The header and tab areas outlive any one element tree: DestroyRibbonElement removes
			// them from their parent rather than disposing them.
			_qatItemsHolder = new RibbonItemCollection(this, ItemListType.Items);
			_contextMenuItems = new RibbonItemCollection(this, ItemListType.ExtraItems);
			_contextualHeaderArea = new XRibbonContextualHeaderArea(this);
			_tabArea = new XRibbonTabArea(this);

			_tabs = new RibbonTabCollection(this);
			_tabGroups = new RibbonTabGroupCollection(this);

			// Cleared only once all parts and collections exist; full initialization happens later
			// in EndInit, either from the designer or from OnParentChanged.
			_flags[FLAG_Initializing] = false;
		}

		/// <summary>
		/// Apply themes for providing a consistent style to controls in the application
		/// It's a system level method so it belong to C1's theme system
		/// </summary>
		/// <param name="newTheme">The new theme object.</param>
		[
		SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
			Justification = "The code C1ThemeProxy handles it correctly.")
		]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object newTheme)
		{
			// A theme whose VisualStyle entry names a built-in style only switches VisualStyle and
			// returns; a Custom entry, or a null theme, falls through to rebuilding the
			// RibbonStyle that the Custom style draws with.
			C1ThemeProxy proxy = null;
			if (newTheme != null)
			{
				proxy = new C1ThemeProxy(newTheme);
				VisualStyle newVisualStyle = proxy.GetEnum("C1Ribbon\\VisualStyle", VisualStyle.Custom);
				if (newVisualStyle != this.VisualStyle)
				{
					this.VisualStyle = newVisualStyle;
				}
				if (newVisualStyle != VisualStyle.Custom)
				{
					return;
				}
			}

			// The current style object is modified only when this control created it; a shared or
			// caller-supplied RibbonStyle is left alone and a new one is built instead.
			RibbonStyle newStyleSet = _ribbonStyle;
			bool ownsStyle = false;
			if (newStyleSet == null || !OwnsRibbonStyle)
			{
				newStyleSet = new RibbonStyle();
				ownsStyle = true;
			}

			Image newWatermark = null;
			if (proxy == null)
			{
				// A null theme restores the default theme color and lightness.
				newStyleSet.Refresh(RibbonStyle.DefaultThemeColor, RibbonStyle.DefaultThemeLightness, false);
			}
			else
			{
				// The watermark is taken from the theme only if the theme defines one; otherwise
				// newWatermark stays null and clears any previous watermark below.
				CommonTheme.UpdateRibbonStyle(newStyleSet, proxy);
				string path = "C1Ribbon\\Form\\Miscellaneous\\WatermarkImage";
				if (proxy.HasValue(path))
				{
					newWatermark = proxy.GetImage(path);
				}
			}

			// OwnsRibbonStyle is set after the assignment because the RibbonStyle setter calls
			// DetachRibbonStyle, which clears that flag and disposes an old owned style.
			if (ownsStyle)
			{
				RibbonStyle = newStyleSet;
				OwnsRibbonStyle = true;
			}

			HeaderWatermark = newWatermark;
		}

		protected override void ResubscribeTooltip(C1SuperTooltipBase oldTooltip, C1SuperTooltipBase newTooltip)
		{
			// Delegates built from the same method and target compare equal, so these new
			// instances remove the handlers that were added in the constructor.
			oldTooltip.LinkClicked -= new C1SuperLabelLinkClickedEventHandler(ToolTip_LinkClicked);
			oldTooltip.Popup -= new PopupEventHandler(ToolTip_Popup);
			newTooltip.LinkClicked	+= new C1SuperLabelLinkClickedEventHandler(ToolTip_LinkClicked);
			newTooltip.Popup += new PopupEventHandler(ToolTip_Popup);
		}

		/// <summary>
		/// Releases all resources used by this component.
		/// </summary>
		[
		SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Legacy code"),
		SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Legacy code")
		]
		protected override void Dispose(bool disposing)
		{
			// A very large update count makes UpdatingSuppressed true and stops painting and
			// UpdateImmediately while the parts are torn down; it is set even on a second Dispose
			// call.
			_updating = 1000000; // locking
			if (!IsDisposed)
			{
				// Raising Initializing makes setters reached during teardown, such as
				// AllowMinimize, skip their side effects.
				_flags[FLAG_Initializing] = true;
				if (disposing)
				{
					// The timer is disabled before disposal so no tick can reach ktTimer_Tick in
					// between.
					if (_ktTimer != null)
					{
						_ktTimer.Enabled = false;
						_ktTimer.Dispose();
						_ktTimer = null;
					}
					if (_kte != null)
					{
						_kte.Dispose();
						_kte = null;
					}

					// Every pooled key-tip window is disposed, not just the _ktWinCount currently
					// in use.
					for (int i = 0; i < _ktWindows.Count; i++)
						_ktWindows[i].Dispose();
					_ktWindows.Clear();
					_ktWinCount = 0;

					if (_qat != null)
						_qat.Dispose();
					// Item lists go first, then the singleton parts, then tab groups and tabs, and
					// the element tree last, after everything attached to it is gone.
					_qatItemsHolder.ClearAndDisposeItemsDirect();
					_contextMenuItems.ClearAndDisposeItemsDirect();

					if (_appMenu != null)
						_appMenu.Dispose();
					if (_configToolBar != null)
						_configToolBar.Dispose();
					if (_topToolBar != null)
						_topToolBar.Dispose();
					if (_bottomToolBar != null)
						_bottomToolBar.Dispose();
					_tabGroups.ClearAndDisposeTabGroups();
					_tabs.ClearAndDisposeTabs();

					if (_xRibbon != null)
						_xRibbon.Dispose();

					// DetachRibbonStyle disposes the style only when this control owns it;
					// ClearCachedWatermark disposes only the cached copy, not _headerWatermark.
					DetachRibbonStyle();
					ClearCachedWatermark();
				}
			}
			base.Dispose(disposing);
		}

		#region IExtenderProvider implementation

		/// <summary>
		/// The ShowInQat extender property is offered only for items owned by this ribbon whose
		/// element reports it can be added to the QAT.
		/// </summary>
		bool IExtenderProvider.CanExtend(object extendee)
		{
			RibbonItem ri = extendee as RibbonItem;
			return (ri != null && ri._ribbonControl == this && ri.XRibbonElement.CanBeAddedToQat);
		}

		/// <summary>
		/// Returns a value indicating whether the corresponding item is displayed on the Quick Access Tollbar
		/// </summary>
		/// <param name="item">A RibbonItem object</param>
		/// <returns>A boolean value indicating whether the corresponding item is displayed on the Quick Access Tollbar. If
		/// the RibbonItem object isn't a part of the Ribbon, it returns 'false'.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool GetShowInQat(RibbonItem item)
		{
			// Always throws, whatever the argument.
			throw new ApplicationException("This method is not supposed to be called from user code.");
		}

		#endregion

		#region ISupportInitialize implementation

		/// <summary>
		/// BeginInit opens an update scope that the matching EndInit closes, so nothing is laid out
		/// while properties are being assigned.
		/// </summary>
		void ISupportInitialize.BeginInit()
		{
			BeginUpdate();
			_flags[FLAG_Initializing] = true;
		}

		void ISupportInitialize.EndInit()
		{
			// The element tree, and with it every singleton part, is created first so the rest of
			// EndInit can use _qat and the toolbars without null checks.
			EnsureRibbonElementCreated();
			InitializeInternals();

			_xRibbon.UpdateContentArea();
			// Initializing is cleared before SelectFirstVisibleTab, which returns without
			// selecting anything while the flag is set.
			_flags[FLAG_Initializing] = false;

			UpdateCultureInfo();

			// A Reset notification lets QAT listeners rebuild from the final item set.
			_qat.RaiseItemsChanged(new QatItemsChangedEventArgs(QatItemAction.Reset, null));
			SelectFirstVisibleTab(null);

			// EndUpdate closes the BeginInit scope and flushes any theme or layout work flagged
			// during initialization.
			EndUpdate();

			// NeedUpdateState is raised after the flush, so tooltip defaults and right-to-left are
			// applied on the next update or paint.
			_flags[FLAG_NeedUpdateState] = true;
			_flags[FLAG_Initialized] = true;

			// force QAT refreshing
			if (_qat.BelowRibbon && _qat.Visible)
				_qat.XRibbonElement.SetDirty();
		}

		#endregion

		#region IC1Ribbon implementation

		/// <summary>
		/// Called when the ribbon is attached to a form; the caption text, icon, window state,
		/// border and caption-button states are copied into the element tree so the ribbon can draw
		/// them.
		/// </summary>
		void IC1Ribbon.AttachToRibbonForm(IC1RibbonForm form, bool captionActive, FormWindowState state, FormBorderStyle border,
			Image windowIcon, string windowCaption, bool helpVisible,
			bool minimizeVisible, bool minimizeEnabled,
			bool maximizeVisible, bool maximizeEnabled,
			bool closeVisible, bool closeEnabled)
		{
			_ribbonForm = form;

			XRibbon.WindowIcon = windowIcon;
			this.XRibbon.WindowCaption.SetCaption(windowCaption);
			this.XRibbon.WindowState = state;
			this.XRibbon.WindowBorder = border;
			this.XRibbon.WindowButtons.WindowStateChanged(state);
			this.XRibbon.WindowButtons.UpdateButtonState(helpVisible,
				minimizeVisible, minimizeEnabled,
				maximizeVisible, maximizeEnabled,
				closeVisible, closeEnabled);
			// Without a form border the caption is always treated as active, whatever
			// captionActive says.
			if (FormHasBorder)
			{
				this.XRibbon.CaptionActive = captionActive;
				this.XRibbon.WindowCaption.OnFormBorderUpdated(true);
			}
			else
			{
				this.XRibbon.CaptionActive = true;
				this.XRibbon.WindowCaption.OnFormBorderUpdated(false);
			}
		}

		/// <summary>
		/// After this, AttachedToRibbonForm, FormHasBorder and HasGlassEffect all report false.
		/// </summary>
		void IC1Ribbon.DetachFromRibbonForm()
		{
			_ribbonForm = null;
		}

		bool IC1Ribbon.Visible
		{
			get
			{
				return this.Visible;
			}
		}

		bool IC1Ribbon.Minimized
		{
			get
			{
				return this.Minimized;
			}
		}

		bool IC1Ribbon.Enabled
		{
			get
			{
				return base.Enabled;
			}
		}

		bool IC1Ribbon.ShowItemsInFormCaption
		{
			get
			{
				// The caption row holds ribbon content when the QAT sits above the ribbon, when
				// the tab header row is hidden but the application menu is visible, or when the
				// top toolbar reserves space.
				return (_qat.Visible && !_qat.BelowRibbon)
					|| (HideTabHeaderRow && _appMenu.Visible)
					|| _topToolBar.ShouldReserveSpace;
			}
		}

		bool IC1Ribbon.SupportsKeyTips
		{
			get
			{
				return _flags[FLAG_SupportsKeyTips];
			}
		}

		bool IC1Ribbon.Win7Look
		{
			get
			{
				return _appMenu.ActualWin7Look;
			}
		}

		int IC1Ribbon.TitleBarHeight
		{
			get
			{
				return XRibbon.WindowHeaderArea.Height;
			}
		}

		/// <summary>
		/// The caption-button bounds are screen rectangles; a hidden or disabled button gives
		/// Rectangle.Empty.
		/// </summary>
		Rectangle IC1Ribbon.MinimizeButtonBounds
		{
			get
			{
				ButtonElement be = XRibbon.WindowButtons.MinimizeButton;
				if (be.Visible && be.Enabled)
					return RectangleToScreen(GetBounds(be));
				return Rectangle.Empty;
			}
		}

		Rectangle IC1Ribbon.MaximizeButtonBounds
		{
			get
			{
				ButtonElement be = XRibbon.WindowButtons.MaximizeButton;
				if (be.Visible && be.Enabled)
					return RectangleToScreen(GetBounds(be));
				return Rectangle.Empty;
			}
		}

		Rectangle IC1Ribbon.CloseButtonBounds
		{
			get
			{
				ButtonElement be = XRibbon.WindowButtons.CloseButton;
				if (be.Visible && be.Enabled)
					return RectangleToScreen(GetBounds(be));
				return Rectangle.Empty;
			}
		}

		Rectangle IC1Ribbon.CaptionBounds
		{
			get
			{
				// While a whole-form application menu is dropped down, the bounds of its pane
				// caption are returned instead of the window caption's.
				if (_appMenu != null && _appMenu.Appearance == AppMenuAppearance.WholeForm && _appMenu.DroppedDown)
					return RectangleToScreen(GetBounds(XRibbon.AppMenu.XRibbonAppMenuPane.Caption));
				return RectangleToScreen(GetBounds(XRibbon.WindowCaption));
			}
		}

		/// <summary>
		/// Stored for the form around MDI activation; the ribbon itself only keeps the value.
		/// </summary>
		bool IC1Ribbon.InMdiActivate
		{
			get
			{
				return _flags[FLAG_InMdiActivate];
			}
			set
			{
				_flags[FLAG_InMdiActivate] = value;
			}
		}

		void IC1Ribbon.UpdateButtonState(bool helpVisible,
			bool minimizeVisible, bool minimizeEnabled,
			bool maximizeVisible, bool maximizeEnabled,
			bool closeVisible, bool closeEnabled)
		{
			this.XRibbon.WindowButtons.UpdateButtonState(helpVisible,
				minimizeVisible, minimizeEnabled,
				maximizeVisible, maximizeEnabled,
				closeVisible, closeEnabled);
		}

		void IC1Ribbon.SetWindowIcon(Image windowIcon)
		{
			this.XRibbon.WindowIcon = windowIcon;
		}

		void IC1Ribbon.SetWindowCaption(string windowCaption)
		{
			this.XRibbon.WindowCaption.SetCaption(windowCaption);
		}

		void IC1Ribbon.SetChildFormCaption(string childFormCaption)
		{
			this.XRibbon.WindowCaption.SetChildCaption(childFormCaption);
		}

		/// <summary>
		/// Only a real change triggers an update, and UpdateState(false) reapplies appearance only
		/// for built-in styles.
		/// </summary>
		void IC1Ribbon.UpdateCaptionActive(bool captionActive)
		{
			if (this.XRibbon.CaptionActive != captionActive)
			{
				this.XRibbon.CaptionActive = captionActive;
				UpdateState(false);
			}
		}

		/// <summary>
		/// True only for a point inside the tab row that misses every visible child of the tab
		/// area, and only on a ribbon form whose style is Custom or passes RibbonUtil.Is2010Style
		/// with a non-dirty layout; WndProc reports such points as transparent.
		/// </summary>
		bool IC1Ribbon.InTabFreeArea(int x, int y)
		{
			if (_tabArea.IsVisible
				&& RectangleToScreen(_tabArea.Parent.GetBounds(null)).Contains(x, y))
			{
				XRibbon ribbon = this.XRibbon;
				VisualStyle vs = this.VisualStyle;
				if (_ribbonForm != null
					&& (vs == VisualStyle.Custom || RibbonUtil.Is2010Style(vs))
					&& !ribbon.IsDirty)
				{
					ElementList children = _tabArea.Children;

					for (int i = 0; i < children.Count; i++)
					{
						Element element = children[i];
						if (element.Visible)
						{
							if (RectangleToScreen(element.GetBounds(null)).Contains(x, y))
							{
								return false;
							}
						}
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Stores the style even before the element tree exists, in which case CreateRibbonElement
		/// applies it later; VisualStyleChanged fires only when the value actually changes.
		/// </summary>
		void IC1Ribbon.UpdateVisualStyle(VisualStyle visualStyle)
		{
			if (this.VisualStyle != visualStyle)
			{
				_deferredVisualStyle = visualStyle;

				if (_xRibbon != null)
				{
					_xRibbon.VisualStyle = visualStyle;
					CheckHeaderLayout();
				}

				UpdateState();
				OnVisualStyleChanged(EventArgs.Empty);
			}
		}

		void IC1Ribbon.SetRibbonStyle(RibbonStyle rs)
		{
			this.RibbonStyle = rs;
		}

		/// <summary>
		/// Key tips are hidden and every pooled tip window disposed, so new windows are created on
		/// the next PrepareKeyTipsFromList; then appearance and layout are redone.
		/// </summary>
		void IC1Ribbon.UpdateWindowsStyle()
		{
			if (KeyTipsVisible)
			{
				HideKeyTips(true);
				_ktStack.Clear();
			}

			for (int i = 0; i < _ktWindows.Count; i++)
				_ktWindows[i].Dispose();
			_ktWindows.Clear();

			UpdateState(true, true);
		}

		/// <summary>
		/// Same border rule as AttachToRibbonForm: a borderless form forces an active caption.
		/// </summary>
		void IC1Ribbon.OnFormStateChanged(FormWindowState state, FormBorderStyle border, bool captionActive)
		{
			this.XRibbon.WindowState = state;
			this.XRibbon.WindowButtons.WindowStateChanged(state);
			this.XRibbon.WindowBorder = border;
			if (FormHasBorder)
			{
				this.XRibbon.CaptionActive = captionActive;
				this.XRibbon.WindowCaption.OnFormBorderUpdated(true);
			}
			else
			{
				this.XRibbon.CaptionActive = true;
				this.XRibbon.WindowCaption.OnFormBorderUpdated(false);
			}
			UpdateState(true);
		}

		/// <summary>
		/// Shows the maximized MDI child's caption and its caption buttons inside the ribbon, then
		/// redoes appearance and layout.
		/// </summary>
		void IC1Ribbon.OnChildWindowMaximized(Form childForm)
		{
			this.XRibbon.WindowCaption.SetChildCaption(childForm.Text);
			this.XRibbon.ChildWindowButtons.ShowButtons(childForm);
			UpdateState(true, true);
		}

		void IC1Ribbon.OnChildWindowRestored()
		{
			this.XRibbon.WindowCaption.SetChildCaption(string.Empty);
			this.XRibbon.ChildWindowButtons.HideButtons();
			UpdateState(true, true);
		}

		void IC1Ribbon.UpdateHiddenMode(int width, int height)
		{
			UpdateRibbonHiddenMode(width, height);
		}

		void IC1Ribbon.Invalidate()
		{
			Invalidate();
		}

		#endregion

		#region IRibbonControl implementation

		/// <summary>
		/// Parts query these members during their own setup; Initializing mirrors FLAG_Initializing
		/// and UpdatingSuppressed is true whenever a BeginUpdate scope or disposal is in progress.
		/// </summary>
		bool IRibbonControl.Initializing
		{
			get
			{
				return _flags[FLAG_Initializing];
			}
		}

		bool IRibbonControl.UpdatingSuppressed
		{
			get
			{
				return _updating != 0;
			}
		}

		bool IRibbonControl.DesignMode
		{
			get
			{
				return this.DesignMode;
			}
		}

		bool IRibbonControl.Rtl
		{
			get
			{
				return this.Rtl;
			}
		}

		Font IRibbonControl.Font
		{
			get
			{
				return this.Font;
			}
		}

		/// <summary>
		/// Reads the deferred style, so it is correct even before the element tree exists.
		/// </summary>
		bool IRibbonControl.CustomStyle
		{
			get
			{
				return _deferredVisualStyle == VisualStyle.Custom;
			}
		}

		RibbonStyle IRibbonControl.RibbonStyle
		{
			get
			{
				return this.RibbonStyle;
			}
		}

		RibbonTheme IRibbonControl.Theme
		{
			get
			{
				return XRibbon.Theme;
			}
		}

		XStyleSet IRibbonControl.XStyleSet
		{
			get
			{
				return XRibbon.XStyleSet;
			}
		}

		ImageList IRibbonControl.SmallImageList
		{
			get
			{
				return _smallImageList;
			}
		}

		ImageList IRibbonControl.LargeImageList
		{
			get
			{
				return _largeImageList;
			}
		}

		/// <summary>
		/// Returns the designer only in design mode and only once it reports itself initialized;
		/// callers treat null as no designer.
		/// </summary>
		IRibbonClientDesigner IRibbonControl.ClientDesigner
		{
			get
			{
				ISite site = Site;
				if (site != null && site.DesignMode)
				{
					IDesignerHost dh = (IDesignerHost)site.GetService(typeof(IDesignerHost));
					if (dh != null)
					{
						IRibbonClientDesigner rcd = dh.GetDesigner(this) as IRibbonClientDesigner;
						if (rcd != null)
						{
							if (rcd.Initialized)
							{
								return rcd;
							}
						}
					}
				}
				return null;
			}
		}

		/// <summary>
		/// True when an external SuperTooltip is assigned instead of the built-in one.
		/// </summary>
		bool IRibbonControl.IsExternalTooltip
		{
			get
			{
				return SuperTooltip != null;
			}
		}

		C1SuperTooltipBase IRibbonControl.EffectiveTooltip
		{
			get
			{
				return this.EffectiveTooltip;
			}
		}

		ToolTipSettings IRibbonControl.ToolTipSettings
		{
			get
			{
				return _toolTipSettings;
			}
		}

		bool IRibbonControl.PermanentIDs
		{
			get
			{
				return _flags[FLAG_PermanentIDs];
			}
		}

		Control IRibbonControl.PreviousFocus
		{
			get
			{
				return _previousFocus;
			}
			set
			{
				_previousFocus = value;
			}
		}

		void IRibbonControl.AddShortcut(SharedItem item, Keys key)
		{
			this.AddShortcut(item, key);
		}

		void IRibbonControl.RemoveShortcut(SharedItem item)
		{
			this.RemoveShortcut(item);
		}

		void IRibbonControl.Update(bool forceReapplyTheme)
		{
			UpdateState(forceReapplyTheme);
		}

		void IRibbonControl.Update(bool updateAppearance, bool updateLayout)
		{
			UpdateState(updateAppearance, updateLayout);
		}

		void IRibbonControl.UpdateState()
		{
			UpdateState();
		}

		/// <summary>
		/// The item is cast to Component, so every IRibbonItem passed here must also be a
		/// Component.
		/// </summary>
		void IRibbonControl.RaiseRibbonEvent(IRibbonItem item, RibbonEventType eventType)
		{
			OnRibbonEvent(new RibbonEventArgs((Component)item, eventType));
		}

		void IRibbonControl.RaiseLinkClickedEvent(object sender, C1SuperLabelLinkClickedEventArgs e)
		{
			RaiseToolTipLinkClicked(sender, e);
		}

		void IRibbonControl.RaiseControlHostFromXml(ControlHostFromXmlNodeEventArgs e)
		{
			OnControlHostFromXmlNode(e);
		}

		void IRibbonControl.RaiseItemDeserialized(ItemDeserializedEventArgs e)
		{
			OnItemDeserialized(e);
		}

		void IRibbonControl.RaiseGroupDeserialized(GroupDeserializedEventArgs e)
		{
			OnGroupDeserialized(e);
		}

		void IRibbonControl.RaiseTabDeserialized(TabDeserializedEventArgs e)
		{
			OnTabDeserialized(e);
		}

		void IRibbonControl.RaiseTabGroupDeserialized(TabGroupDeserializedEventArgs e)
		{
			OnTabGroupDeserialized(e);
		}

		/// <summary>
		/// Lets hosted parts run the control's mouse enter and leave handling as if the pointer had
		/// crossed the control.
		/// </summary>
		void IRibbonControl.EnsureMouseEntered()
		{
			this.OnMouseEnter(EventArgs.Empty);
		}

		void IRibbonControl.EnsureMouseLeaved()
		{
			this.OnMouseLeave(EventArgs.Empty);
		}
		#endregion

		#region IRibbonItem implementation

		/// <summary>
		/// Through IRibbonItem the ribbon acts as the root owner of its parts: it has no owner, is
		/// always parent-visible, and ignores SetOwner and RibbonControl assignments.
		/// </summary>
		bool IRibbonItem.Initializing
		{
			get
			{
				return _flags[FLAG_Initializing];
			}
		}

		string IRibbonItem.Name
		{
			get
			{
				return this.Name;
			}
		}

		IRibbonControl IRibbonItem.RibbonControl
		{
			get
			{
				return this;
			}
			set
			{
			}
		}

		bool IRibbonItem.ParentVisible
		{
			get
			{
				return true;
			}
		}

		void IRibbonItem.OnParentVisibleUpdated()
		{
		}

		IRibbonItem IRibbonItem.Owner
		{
			get
			{
				return null;
			}
		}

		IContainer IRibbonItem.Container
		{
			get
			{
				return this.Container;
			}
		}

		void IRibbonItem.SetOwner(IRibbonItem owner, CollectionBase ownerCollection)
		{
		}

		RibbonItemTypeCode IRibbonItem.TypeCode
		{
			get
			{
				return RibbonItemTypeCode.Ribbon;
			}
		}

		Element IRibbonItem.ThisElement
		{
			get
			{
				return _xRibbon;
			}
		}

		string IRibbonItem.TextLabel
		{
			get
			{
				return this.Text;
			}
		}

		Font IRibbonItem.Font
		{
			get
			{
				return this.Font;
			}
		}

		/// <summary>
		/// Items maps to the QAT-only holder and ExtraItems to the context-menu items; any other
		/// list type has no collection here.
		/// </summary>
		RibbonItemCollectionBase IRibbonItem.GetItems(ItemListType listType)
		{
			if (listType == ItemListType.Items)
				return _qatItemsHolder;
			if (listType == ItemListType.ExtraItems)
				return _contextMenuItems;
			return null;
		}

		ElementList IRibbonItem.GetElements(ItemListType listType)
		{
			return null;
		}

		/// <summary>
		/// Item types the collection editor can create for the context menu; the other lists offer
		/// none.
		/// </summary>
		Type[] IRibbonItem.GetEditorNewItemTypes(ItemListType listType)
		{
			if (listType == ItemListType.ExtraItems)
			{
				return new Type[]
					{
						typeof(RibbonButton),
						typeof(RibbonColorPicker),
						typeof(RibbonColorPickerItem),
						typeof(RibbonComboBox),
						typeof(RibbonGallery),
						typeof(RibbonLabel),
						typeof(RibbonMenu),
						typeof(RibbonSeparator),
						typeof(RibbonSplitButton),
						typeof(RibbonToggleButton)
					};
			}
			return null;
		}

		/// <summary>
		/// The accepted sets differ: the QAT list also takes check boxes, date, time and numeric
		/// pickers and font combo boxes, while the context menu also takes labels, control hosts,
		/// color-picker items and toggle groups; anything else is rejected.
		/// </summary>
		bool IRibbonItem.IsValidItem(IRibbonItem item, ItemListType listType)
		{
			RibbonItemTypeCode typeCode = item.TypeCode;
			if (listType == ItemListType.Items)
			{
				if (typeCode == RibbonItemTypeCode.Button ||
					typeCode == RibbonItemTypeCode.CheckBox ||
					typeCode == RibbonItemTypeCode.ColorPicker ||
					typeCode == RibbonItemTypeCode.ComboBox ||
					typeCode == RibbonItemTypeCode.DatePicker ||
					typeCode == RibbonItemTypeCode.FontComboBox ||
					typeCode == RibbonItemTypeCode.Gallery ||
					typeCode == RibbonItemTypeCode.Menu ||
					typeCode == RibbonItemTypeCode.NumericBox ||
					typeCode == RibbonItemTypeCode.Separator ||
					typeCode == RibbonItemTypeCode.SplitButton ||
					typeCode == RibbonItemTypeCode.TimePicker ||
					typeCode == RibbonItemTypeCode.ToggleButton)
					return true;
			}
			else if (listType == ItemListType.ExtraItems)
			{
				if (typeCode == RibbonItemTypeCode.Button ||
					typeCode == RibbonItemTypeCode.ColorPicker ||
					typeCode == RibbonItemTypeCode.ColorPickerItem ||
					typeCode == RibbonItemTypeCode.ComboBox ||
					typeCode == RibbonItemTypeCode.ControlHost ||
					typeCode == RibbonItemTypeCode.Gallery ||
					typeCode == RibbonItemTypeCode.Label ||
					typeCode == RibbonItemTypeCode.Menu ||
					typeCode == RibbonItemTypeCode.Separator ||
					typeCode == RibbonItemTypeCode.SplitButton ||
					typeCode == RibbonItemTypeCode.ToggleButton ||
					typeCode == RibbonItemTypeCode.ToggleGroup)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Caption shown by the collection editor for the context-menu item list only.
		/// </summary>
		string IRibbonItem.GetEditorCaption(ItemListType listType)
		{
			if (listType == ItemListType.ExtraItems)
				return Strings.MiscStrings.MenuItemsCE;
			return null;
		}

		#endregion

		#region Loading from and saving to XML

		/// <summary>
		/// Loads C1Ribbon control from an XML file.
		/// </summary>
		/// <param name="fileName">XML File that contains an C1Ribbon in XML.</param>
		public bool Load(string fileName)
		{
			// XmlResolver is null, so loading cannot pull in external entities or DTDs.
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(fileName);
			return this.Load(doc);
		}

		/// <summary>
		/// Loads C1Ribbon control from a Stream.
		/// </summary>
		/// <param name="stream">Stream that contains an C1Ribbon in XML.</param>
		public bool Load(Stream stream)
		{
			// Same resolver rule as the file overload; the stream is read but not closed here.
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(stream);
			return this.Load(doc);
		}

		/// <summary>
		/// Loads C1Ribbon control from an XmlDocument.
		/// </summary>
		/// <param name="doc">XmlDocument that contains an C1Ribbon in XML.</param>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Legacy code")]
		[SuppressMessage("Microsoft.Performance", "CA1800", Justification = "Legacy code")]
		public bool Load(XmlDocument doc)
		{
			// Only a document whose root element is named ribbon is accepted; anything else
			// returns false without touching the control.
			XmlNode rootnode = doc.SelectSingleNode("ribbon");
			if (rootnode == null)
				return false;

			// In design mode all changes go into one designer transaction, committed at the end or
			// cancelled in finally if an exception escapes.
			IRibbonClientDesigner rcd = ((IRibbonControl)this).ClientDesigner;
			DesignerTransaction dt = null;

			if (rcd != null)
			{
				dt = rcd.DesignerHost.CreateTransaction(DesignStrings.MiscStrings.LoadRibbonTemplate);
			}

			// Update suppression and LoadXmlMode cover the whole load and are undone in finally,
			// so even a failed load ends with painting enabled.
			BeginUpdate();
			_flags[FLAG_LoadXmlMode] = true;
			try
			{
				// The shortcut list is emptied because every item is about to be replaced.
				ClearShortcuts();
				if (rcd != null)
				{
					rcd.ClearFloatieOwners();
				}

				//Attributes
				this.AllowContextMenu = XmlUtil.Read(rootnode, "allowContextMenu", true);
				// Each attribute falls back to the property's default when absent, the same
				// defaults Save omits, so a saved file reads back to the same values.
				this.AllowMinimize = XmlUtil.Read(rootnode, "allowMinimize", true);

				// Enum names are parsed case-sensitively; an unknown name throws and aborts the
				// load.
				string val = XmlUtil.Read(rootnode, "captionAlignment", string.Empty);
				if (val.Length > 0)
					this.CaptionAlignment = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), val);
				else
					this.CaptionAlignment = HorizontalAlignment.Center;
				this.ChildCaptionInSquareBrackets = XmlUtil.Read(rootnode, "childCaptionInSquareBrackets", false);

				this.HideTabHeaderRow = XmlUtil.Read(rootnode, "hideTabHeaderRow", false);
				this.RestrictedGroupSizing = XmlUtil.Read(rootnode, "restrictedGroupSizing", false);

				this.MinimumHeight = XmlUtil.Read(rootnode, "minimumHeight", 0);
				this.MinimumWidth = XmlUtil.Read(rootnode, "minimumWidth", 0);
				this.TabPopupWidth = XmlUtil.Read(rootnode, "tabPopupWidth", -1);

				this.SupportsKeyTips = XmlUtil.Read(rootnode, "supportsKeyTips", true);
				this.AltKeyPressDelay = XmlUtil.Read(rootnode, "altKeyPressDelay", 800);
				this.CaptureF10Key = XmlUtil.Read(rootnode, "captureF10Key", true);

				//Font
				val = XmlUtil.Read(rootnode, "font", string.Empty);
				if (val.Length > 0)
				{
					// The font string is parsed with the invariant culture, matching Save, so a
					// file written under one locale reads back under another.
					TypeConverter tc = TypeDescriptor.GetConverter(typeof(Font));
					Font = (Font)tc.ConvertFromString(null, CultureInfo.InvariantCulture, val);
				}
				else
					ResetFont();

				val = XmlUtil.Read(rootnode, "fontPadding", string.Empty);
				if (val.Length > 0)
					this.FontPadding = (FontPadding)Enum.Parse(typeof(FontPadding), val);
				else
					this.FontPadding = FontPadding.Inherit;

				//ForeColors
				val = XmlUtil.Read(rootnode, "foreColorDisabled0x", string.Empty);
				// Each color prefers the hex attribute written by Save, falls back to the decimal
				// attribute without the 0x suffix, and otherwise resets to Transparent (unset).
				// Hex values with alpha of 0x80 or more parse to negative Int32 values, e.g.
				// FF102030 gives -15720400, which ColorFromArgb receives.
				if (val.Length > 0)
					ForeColorDisabled = RibbonColorPalette.ColorFromArgb(int.Parse(val, System.Globalization.NumberStyles.AllowHexSpecifier));
				else
				{
					val = XmlUtil.Read(rootnode, "foreColorDisabled", string.Empty);
					if (val.Length > 0)
						ForeColorDisabled = RibbonColorPalette.ColorFromArgb(int.Parse(val));
					else
						ResetForeColorDisabled();
				}
				val = XmlUtil.Read(rootnode, "foreColorInner0x", string.Empty);
				if (val.Length > 0)
					ForeColorInner = RibbonColorPalette.ColorFromArgb(int.Parse(val, System.Globalization.NumberStyles.AllowHexSpecifier));
				else
				{
					val = XmlUtil.Read(rootnode, "foreColorInner", string.Empty);
					if (val.Length > 0)
						ForeColorInner = RibbonColorPalette.ColorFromArgb(int.Parse(val));
					else
						ResetForeColorInner();
				}
				val = XmlUtil.Read(rootnode, "foreColorMenuItem0x", string.Empty);
				if (val.Length > 0)
					ForeColorMenuItem = RibbonColorPalette.ColorFromArgb(int.Parse(val, System.Globalization.NumberStyles.AllowHexSpecifier));
				else
				{
					val = XmlUtil.Read(rootnode, "foreColorMenuItem", string.Empty);
					if (val.Length > 0)
						ForeColorMenuItem = RibbonColorPalette.ColorFromArgb(int.Parse(val));
					else
						ResetForeColorMenuItem();
				}
				val = XmlUtil.Read(rootnode, "foreColorOuter0x", string.Empty);
				if (val.Length > 0)
					ForeColorOuter = RibbonColorPalette.ColorFromArgb(int.Parse(val, System.Globalization.NumberStyles.AllowHexSpecifier));
				else
				{
					val = XmlUtil.Read(rootnode, "foreColorOuter", string.Empty);
					if (val.Length > 0)
						ForeColorOuter = RibbonColorPalette.ColorFromArgb(int.Parse(val));
					else
						ResetForeColorOuter();
				}
				val = XmlUtil.Read(rootnode, "foreColorTextBox0x", string.Empty);
				if (val.Length > 0)
					ForeColorTextBox = RibbonColorPalette.ColorFromArgb(int.Parse(val, System.Globalization.NumberStyles.AllowHexSpecifier));
				else
				{
					val = XmlUtil.Read(rootnode, "foreColorTextBox", string.Empty);
					if (val.Length > 0)
						ForeColorTextBox = RibbonColorPalette.ColorFromArgb(int.Parse(val));
					else
						ResetForeColorTextBox();
				}

				//ToolTip
				XmlNode tnode = rootnode.SelectSingleNode("toolTipSettings");
				// A toolTipSettings element wins; without it only the maximum width is read, from
				// the toolTipMaxWidth attribute.
				if (tnode == null)
					InnerTooltip.MaximumWidth = XmlUtil.Read(rootnode, "toolTipMaxWidth", 0);
				else
					_toolTipSettings.Load(tnode);

				//Qat
				this.Qat.ClearCollections();
				// ClearCollections empties the QAT links first; both link lists stay locked for
				// the rest of the load and are unlocked in finally.
				this.Qat.ItemLinks.ItemsLocked = true;
				this.Qat.HotItemLinks.ItemsLocked = true;
				tnode = rootnode.SelectSingleNode("qat");
				if (tnode != null)
				{
					this.Qat.Load(tnode, this);
					if (DesignMode)
					{
						// In design mode a part whose ID differs from its site name, ignoring
						// case, is renamed to that ID, made unique within the container.
						if (!string.IsNullOrEmpty(_qat.ID) && String.Compare(_qat.Site.Name, _qat.ID, true) != 0)
						{
							_qat.Site.Name = Util.GetUniqueName(_qat.Site.Container, _qat.ID);
						}
						if (rcd != null)
						{
							rcd.AddQatFloatieOwner(_qat);
						}
					}
					// ItemDeserialized fires for each singleton part right after it has loaded.
					OnItemDeserialized(new ItemDeserializedEventArgs(_qat));
				}

				//ApplicationMenu
				tnode = rootnode.SelectSingleNode("appMenu");
				if (tnode != null)
				{
					this.ApplicationMenu.Load(tnode, this);
					if (DesignMode)
					{
						if (!string.IsNullOrEmpty(_appMenu.ID) && String.Compare(_appMenu.Site.Name, _appMenu.ID, true) != 0)
						{
							_appMenu.Site.Name = Util.GetUniqueName(_appMenu.Site.Container, _appMenu.ID);
						}
						if (rcd != null)
						{
							rcd.AddAppMenuFloatieOwner(_appMenu);
						}
					}
					OnItemDeserialized(new ItemDeserializedEventArgs(_appMenu));
				}

				//TopToolBar
				tnode = rootnode.SelectSingleNode("topToolBar");
				if (tnode != null)
				{
					this.TopToolBar.Load(tnode, this);
					if (DesignMode)
					{
						if (!string.IsNullOrEmpty(_topToolBar.ID) && String.Compare(_topToolBar.Site.Name, _topToolBar.ID, true) != 0)
						{
							_topToolBar.Site.Name = Util.GetUniqueName(_topToolBar.Site.Container, _topToolBar.ID);
						}
						if (rcd != null)
						{
							rcd.AddTopToolBarFloatieOwner(_topToolBar);
						}
					}
					OnItemDeserialized(new ItemDeserializedEventArgs(_topToolBar));
				}

				//BottomToolBar
				tnode = rootnode.SelectSingleNode("bottomToolBar");
				if (tnode != null)
				{
					this.BottomToolBar.Load(tnode, this);
					if (DesignMode)
					{
						if (!string.IsNullOrEmpty(_bottomToolBar.ID) && String.Compare(_bottomToolBar.Site.Name, _bottomToolBar.ID, true) != 0)
						{
							_bottomToolBar.Site.Name = Util.GetUniqueName(_bottomToolBar.Site.Container, _bottomToolBar.ID);
						}
						if (rcd != null)
						{
							rcd.AddBottomToolBarFloatieOwner(_bottomToolBar);
						}
					}
					OnItemDeserialized(new ItemDeserializedEventArgs(_bottomToolBar));
				}

				//ConfigToolBar
				tnode = rootnode.SelectSingleNode("configToolBar");
				if (tnode != null)
				{
					this.ConfigToolBar.Load(tnode, this);
					if (DesignMode)
					{
						if (!string.IsNullOrEmpty(_configToolBar.ID) && String.Compare(_configToolBar.Site.Name, _configToolBar.ID, true) != 0)
						{
							_configToolBar.Site.Name = Util.GetUniqueName(_configToolBar.Site.Container, _configToolBar.ID);
						}
						if (rcd != null)
						{
							rcd.AddConfigToolBarFloatieOwner(_configToolBar);
						}
					}
					OnItemDeserialized(new ItemDeserializedEventArgs(_configToolBar));
				}

				//QatItems
				_qatItemsHolder.ClearAndDisposeItemsDirect();
				// The previous QAT-only items were disposed above; each new item is created from
				// its element, added to the collection, and only then loaded, while non-element
				// nodes such as comments are skipped.
				tnode = rootnode.SelectSingleNode("qatItems");
				if (tnode != null)
					foreach (XmlNode node in tnode.ChildNodes)
						if (node.NodeType == XmlNodeType.Element)
						{
							RibbonItem item = RibbonItem.Create(node, this);
							_qatItemsHolder.Add(item);
							item.Load(node, this);
							OnItemDeserialized(new ItemDeserializedEventArgs(item));
						}

				//ContextMenuItems
				_contextMenuItems.ClearAndDisposeItemsDirect();
				tnode = rootnode.SelectSingleNode("contextMenuItems");
				if (tnode != null)
					foreach (XmlNode node in tnode.ChildNodes)
						if (node.NodeType == XmlNodeType.Element)
						{
							RibbonItem item = RibbonItem.Create(node, this);
							_contextMenuItems.Add(item);
							item.Load(node, this);
							OnItemDeserialized(new ItemDeserializedEventArgs(item));
						}

				//Tabs
				_tabs.ClearAndDisposeTabs();
				// Each tab gets its Name from the id attribute before being added, then loads its
				// own content.
				foreach (XmlNode node in rootnode.SelectNodes("tabs/tab"))
				{
					RibbonTab tab = new RibbonTab();
					tab.Name = XmlUtil.Read(node, "id", string.Empty);
					_tabs.Add(tab);
					tab.Load(node, this);
				}

				//TabGroups
				_tabGroups.ClearAndDisposeTabGroups();
				foreach (XmlNode node in rootnode.SelectNodes("tabGroups/tabGroup"))
				{
					RibbonContextualTabGroup tab = new RibbonContextualTabGroup();
					tab.Name = XmlUtil.Read(node, "id", string.Empty);
					_tabGroups.Add(tab);
					tab.Load(node, this);
				}

				// A missing headerImage element clears the watermark.
				HeaderWatermark = XmlUtil.ReadImage(rootnode, "headerImage");

				// Runs only after all tabs, groups and items of the file have been loaded.
				Qat.UpdateLoadedItems();
				// RibbonDeserialized fires before the designer is notified and before the
				// transaction commits.
				OnRibbonDeserialized(EventArgs.Empty);

				if (rcd != null)
				{
					rcd.Changed(this.Qat, null);
					rcd.Changed(this.ApplicationMenu, null);
					rcd.Changed(this.TopToolBar, null);
					rcd.Changed(this.ConfigToolBar, null);
					rcd.Changed(this.BottomToolBar, null);
				}

				if (dt != null)
				{
					dt.Commit();
					dt = null;
				}
			}
			finally
			{
				// dt is still non-null here only when an exception left the try block before
				// Commit.
				if (dt != null)
					dt.Cancel();

				Qat.ItemLinks.ItemsLocked = false;
				Qat.HotItemLinks.ItemsLocked = false;
				_flags[FLAG_LoadXmlMode] = false;
				EndUpdate();
			}

			// Runs after EndUpdate, so selection happens with updates enabled; an exception skips
			// it and propagates to the caller.
			SelectFirstVisibleTab(null);
			return true;
		}

		/// <summary>
		/// Saves C1Ribbon control to an XML file.
		/// </summary>
		/// <param name="fileName">XML File to save C1Ribbon in XML.</param>
		public void Save(string fileName)
		{
			// Writes indented UTF-8; disposing the writer closes the file.
			using (XmlTextWriter xt = new XmlTextWriter(fileName, Encoding.UTF8))
			{
				xt.Formatting = Formatting.Indented;
				Save(xt);
			}
		}

		/// <summary>
		/// Saves C1Ribbon control to a Stream.
		/// </summary>
		/// <param name="stream">Stream to save C1Ribbon in XML.</param>
		public void Save(Stream stream)
		{
			// Disposing the XmlTextWriter also closes the stream passed in.
			using (XmlTextWriter xt = new XmlTextWriter(stream, Encoding.UTF8))
			{
				xt.Formatting = Formatting.Indented;
				Save(xt);
			}
		}

		/// <summary>
		/// Saves C1Ribbon control to a XmlWriter.
		/// </summary>
		/// <param name="writer">XmlWriter to save C1Ribbon in XML.</param>
		[SuppressMessage("Microsoft.Performance", "CA1800", Justification = "Legacy code")]
		public void Save(XmlTextWriter writer)
		{
			// Writes the attributes Load reads, passing the same defaults Load uses so default
			// values can be left out.
			writer.WriteStartElement("ribbon");

			XmlUtil.Write(writer, "allowContextMenu", this.AllowContextMenu, true);
			XmlUtil.Write(writer, "allowMinimize", this.AllowMinimize, true);
			if (this.CaptionAlignment != HorizontalAlignment.Center)
				writer.WriteAttributeString("captionAlignment", this.CaptionAlignment.ToString());
			XmlUtil.Write(writer, "childCaptionInSquareBrackets", this.ChildCaptionInSquareBrackets, false);

			XmlUtil.Write(writer, "hideTabHeaderRow", this.HideTabHeaderRow, false);
			XmlUtil.Write(writer, "restrictedGroupSizing", this.RestrictedGroupSizing, false);
			XmlUtil.Write(writer, "minimumHeight", this.MinimumHeight, 0);
			XmlUtil.Write(writer, "minimumWidth", this.MinimumWidth, 0);
			XmlUtil.Write(writer, "tabPopupWidth", this.TabPopupWidth, -1);

			XmlUtil.Write(writer, "supportsKeyTips", this.SupportsKeyTips, true);
			XmlUtil.Write(writer, "altKeyPressDelay", this.AltKeyPressDelay, 800);
			XmlUtil.Write(writer, "captureF10Key", this.CaptureF10Key, true);

			//Font
			System.Reflection.MethodInfo shouldSerializeMethod = this.GetType().GetMethod("ShouldSerializeFont",
				System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			// ShouldSerializeFont is not public here, so it is looked up by reflection on the
			// runtime type; the font is written only when it should be serialized, in the
			// invariant culture.
			if (shouldSerializeMethod != null && (bool)shouldSerializeMethod.Invoke(this, null))
			{
				string val = TypeDescriptor.GetConverter(typeof(Font)).ConvertToString(null, CultureInfo.InvariantCulture, Font);
				writer.WriteAttributeString("font", val);
			}
			if (this.FontPadding != FontPadding.Inherit)
				writer.WriteAttributeString("fontPadding", this.FontPadding.ToString());
			// Colors are written as eight hex digits of ToArgb under the 0x attribute names;
			// opaque red, for example, is written as FFFF0000.
			if (ShouldSerializeForeColorDisabled())
				writer.WriteAttributeString("foreColorDisabled0x", ForeColorDisabled.ToArgb().ToString("X8"));
			if (ShouldSerializeForeColorInner())
				writer.WriteAttributeString("foreColorInner0x", ForeColorInner.ToArgb().ToString("X8"));
			if (ShouldSerializeForeColorMenuItem())
				writer.WriteAttributeString("foreColorMenuItem0x", ForeColorMenuItem.ToArgb().ToString("X8"));
			if (ShouldSerializeForeColorOuter())
				writer.WriteAttributeString("foreColorOuter0x", ForeColorOuter.ToArgb().ToString("X8"));
			if (ShouldSerializeForeColorTextBox())
				writer.WriteAttributeString("foreColorTextBox0x", ForeColorTextBox.ToArgb().ToString("X8"));

			// The singleton parts are written before the item lists; Load finds each one by
			// element name, so this order is not needed for reading.
			this.ToolTipSettings.Save(writer);
			ApplicationMenu.Save(writer);
			Qat.Save(writer);
			TopToolBar.Save(writer);
			ConfigToolBar.Save(writer);
			BottomToolBar.Save(writer);

			writer.WriteStartElement("qatItems");
			foreach (RibbonItem item in _qatItemsHolder)
				item.Save(writer);
			writer.WriteEndElement();

			writer.WriteStartElement("contextMenuItems");
			foreach (RibbonItem item in _contextMenuItems)
				item.Save(writer);
			writer.WriteEndElement();

			writer.WriteStartElement("tabs");
			foreach (RibbonTab tab in this.Tabs)
				tab.Save(writer);
			writer.WriteEndElement();

			writer.WriteStartElement("tabGroups");
			foreach (RibbonContextualTabGroup tabGroup in this.ContextualTabGroups)
				tabGroup.Save(writer);
			writer.WriteEndElement();

			if (HeaderWatermark != null)
			{
				XmlUtil.WriteImage(writer, "headerImage", HeaderWatermark);
			}

			writer.WriteEndElement();
		}

		#endregion

		#region General properties

		[
		C1Category("Items"),
		C1Description("C1Ribbon.ApplicationMenu", "Gets the object that represents the Application menu at the top-left corner of the Ribbon."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public RibbonApplicationMenu ApplicationMenu
		{
			// Created on first access, so ApplicationMenu never returns null.
			get
			{
				if (_appMenu == null)
					SetApplicationMenu(new RibbonApplicationMenu());
				return _appMenu;
			}
		}

		/// <summary>
		/// Serialized counterpart of ApplicationMenu: reading it never creates a menu, and
		/// assigning replaces an existing menu only in design mode.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public RibbonApplicationMenu ApplicationMenuHolder
		{
			get
			{
				return _appMenu;
			}
			set
			{
				if (_appMenu != value)
				{
					if (_appMenu != null)
					{
						// Outside the designer an existing menu cannot be replaced; in the
						// designer the element tree is destroyed first because it holds the old
						// menu's element, and the next XRibbon access rebuilds it.
						if (!DesignMode)
							throw new ApplicationException(Strings.MiscStrings.ApplicationMenuAlreadyAssigned);

						DestroyRibbonElement();
						_appMenu.Dispose();
						_appMenu = null;
					}

					if (value != null)
						SetApplicationMenu(value);
				}
			}
		}

		/// <summary>
		/// Called by DestroyRibbonElement before the tree is disposed, so the menu's element is no
		/// longer a child of that tree.
		/// </summary>
		private void DetachApplicationMenu()
		{
			if (_appMenu != null)
			{
				Element parent = _appMenu.XRibbonElement.Parent;
				if (parent != null)
				{
					parent.Children.Remove(_appMenu.XRibbonElement);
				}
			}
		}

		[
		C1Category("Items"),
		C1Description("C1Ribbon.Qat", "Gets the object that represents the Quick Access Toolbar (QAT)."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public RibbonQat Qat
		{
			// Same lazy creation as ApplicationMenu; Qat never returns null.
			get
			{
				if (_qat == null)
					SetQat(new RibbonQat());
				return _qat;
			}
		}

		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public RibbonQat QatHolder
		{
			get
			{
				return _qat;
			}
			set
			{
				if (_qat != value)
				{
					if (_qat != null)
					{
						// Same replacement rule as ApplicationMenuHolder: only the designer may
						// swap an existing QAT.
						if (!DesignMode)
							throw new ApplicationException(Strings.MiscStrings.QatAlreadyAssigned);

						DestroyRibbonElement();
						_qat.Dispose();
						_qat = null;
					}

					if (value != null)
						SetQat(value);
				}
			}
		}

		/// <summary>
		/// Same detaching as DetachApplicationMenu, for the QAT element; the toolbar Detach methods
		/// below do the same for their elements.
		/// </summary>
		private void DetachQat()
		{
			if (_qat != null)
			{
				Element parent = _qat.XRibbonElement.Parent;
				if (parent != null)
				{
					parent.Children.Remove(_qat.XRibbonElement);
				}
			}
		}

		[
		C1Category("Items"),
		C1Description("C1Ribbon.ConfigToolBar", "Gets the object that represents the toolbar in the same line with the tab headers."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public RibbonConfigToolBar ConfigToolBar
		{
			get
			{
				if (_configToolBar == null)
					SetConfigToolBar(new RibbonConfigToolBar());
				return _configToolBar;
			}
		}

		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public RibbonConfigToolBar ConfigToolBarHolder
		{
			get
			{
				return _configToolBar;
			}
			set
			{
				if (_configToolBar != value)
				{
					if (_configToolBar != null)
					{
						if (!DesignMode)
							throw new ApplicationException(Strings.MiscStrings.ConfigToolBarAlreadyAssigned);

						DestroyRibbonElement();
						_configToolBar.Dispose();
						_configToolBar = null;
					}

					if (value != null)
						SetConfigToolBar(value);
				}
			}
		}

		private void DetachConfigToolBar()
		{
			if (_configToolBar != null)
			{
				Element parent = _configToolBar.XRibbonElement.Parent;
				if (parent != null)
				{
					parent.Children.Remove(_configToolBar.XRibbonElement);
				}
			}
		}

		[
		C1Category("Items"),
		C1Description("C1Ribbon.TopToolBar", "A toolbar at the window title bar, beside the system buttons."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public RibbonTopToolBar TopToolBar
		{
			get
			{
				if (_topToolBar == null)
					SetTopToolBar(new RibbonTopToolBar());
				return _topToolBar;
			}
		}

		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public RibbonTopToolBar TopToolBarHolder
		{
			get
			{
				return _topToolBar;
			}
			set
			{
				if (_topToolBar != value)
				{
					if (_topToolBar != null)
					{
						if (!DesignMode)
							throw new ApplicationException(Strings.MiscStrings.TopToolBarAlreadyAssigned);

						DestroyRibbonElement();
						_topToolBar.Dispose();
						_topToolBar = null;
					}

					if (value != null)
						SetTopToolBar(value);
				}
			}
		}

		private void DetachTopToolBar()
		{
			if (_topToolBar != null)
			{
				Element parent = _topToolBar.XRibbonElement.Parent;
				if (parent != null)
				{
					parent.Children.Remove(_topToolBar.XRibbonElement);
				}
			}
		}

		[
		C1Category("Items"),
		C1Description("C1Ribbon.BottomToolBar", "A toolbar that appears below the Ribbon."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public RibbonBottomToolBar BottomToolBar
		{
			get
			{
				if (_bottomToolBar == null)
					SetBottomToolBar(new RibbonBottomToolBar());
				return _bottomToolBar;
			}
		}

		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public RibbonBottomToolBar BottomToolBarHolder
		{
			get
			{
				return _bottomToolBar;
			}
			set
			{
				if (_bottomToolBar != value)
				{
					if (_bottomToolBar != null)
					{
						if (!DesignMode)
							throw new ApplicationException(Strings.MiscStrings.BottomToolBarAlreadyAssigned);

						DestroyRibbonElement();
						_bottomToolBar.Dispose();
						_bottomToolBar = null;
					}

					if (value != null)
						SetBottomToolBar(value);
				}
			}
		}

		private void DetachBottomToolBar()
		{
			if (_bottomToolBar != null)
			{
				Element parent = _bottomToolBar.XRibbonElement.Parent;
				if (parent != null)
				{
					parent.Children.Remove(_bottomToolBar.XRibbonElement);
				}
			}
		}

		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DefaultValue(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
		]
		public bool PermanentIDs
		{
			get
			{
				return _flags[FLAG_PermanentIDs];
			}
			set
			{
				_flags[FLAG_PermanentIDs] = value;
			}
		}

		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public RibbonItemCollection QatItemsHolder
		{
			get
			{
				return _qatItemsHolder;
			}
		}

		[
		C1Category("Items"),
		C1Description("C1Ribbon.ContextMenuItems", "The collection of menu items displayed with the ShowContextMenu method."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public RibbonItemCollection ContextMenuItems
		{
			get
			{
				return _contextMenuItems;
			}
		}

		/// <summary>
		/// Context-menu items are serialized only when there are some.
		/// </summary>
		protected bool ShouldSerializeContextMenuItems()
		{
			return (_contextMenuItems.Count > 0);
		}

		[
		C1Category("Behavior"),
		C1Description("C1Ribbon.AllowContextMenu", "Indicates whether the special context menu should appear when a user clicks the Ribbon with the right mouse button."),
		DefaultValue(true)
		]
		public bool AllowContextMenu
		{
			get
			{
				return _flags[FLAG_AllowContextMenu];
			}
			set
			{
				_flags[FLAG_AllowContextMenu] = value;
			}
		}

		[
		C1Category("Behavior"),
		C1Description("C1Ribbon.AllowMinimize", "Gets or sets whether the Ribbon can be minimized."),
		DefaultValue(true)
		]
		public bool AllowMinimize
		{
			get
			{
				return _flags[FLAG_AllowMinimize];
			}
			set
			{
				if (this.AllowMinimize != value)
				{
					_flags[FLAG_AllowMinimize] = value;
					// Turning minimization off while the ribbon is minimized restores it, except
					// during initialization.
					if (!value && !_flags[FLAG_Initializing] && XRibbon.IsHidden)
						XRibbon.ToggleRibbon();
				}
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Advanced)
		]
		public bool HideAppMenuWithTHR
		{
			get
			{
				return _flags[FLAG_HideAppMenuWithTHR];
			}
			set
			{
				if (_flags[FLAG_HideAppMenuWithTHR] != value)
				{
					// With the header row already hidden, it is shown and hidden again around the
					// change so CheckHeaderLayout and the layout run with the new value.
					if (HideTabHeaderRow)
					{
						HideTabHeaderRow = false;
						_flags[FLAG_HideAppMenuWithTHR] = value;
						HideTabHeaderRow = true;
					}
					else
					{
						_flags[FLAG_HideAppMenuWithTHR] = value;
					}
				}
			}
		}

		[
		C1Category("Behavior"),
		C1Description("C1Ribbon.HideTabHeaderRow", "Indicates if the tab header row (including the application menu and config toolbar) is hidden."),
		DefaultValue(false)
		]
		public bool HideTabHeaderRow
		{
			get
			{
				return _flags[FLAG_HideTabHeaderRow];
			}
			set
			{
				if (HideTabHeaderRow != value)
				{
					_flags[FLAG_HideTabHeaderRow] = value;

					// Before the element tree exists only the flag changes; CreateRibbonElement
					// applies it later through CheckHeaderLayout.
					if (_xRibbon != null)
					{
						CheckHeaderLayout();
						UpdateState(true, true);
					}
				}
			}
		}

		[
		C1Category("Behavior"),
		C1Description("C1Ribbon.RestrictedGroupSizing", "Indicates whether the RibbonGroup sizing is limited to the Maximized and Collapsed states."),
		DefaultValue(false)
		]
		public bool RestrictedGroupSizing
		{
			get
			{
				return _flags[FLAG_RestrictedGroupSizing];
			}
			set
			{
				if (RestrictedGroupSizing != value)
				{
					_flags[FLAG_RestrictedGroupSizing] = value;
					// Group sizing affects layout only, so appearance is not reapplied.
					UpdateState(false, true);
				}
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public bool Minimized
		{
			get
			{
				return this.XRibbon.IsHidden;
			}
			set
			{
				// Setting Minimized does nothing while AllowMinimize is false, and toggles only
				// when the requested state differs.
				if (_flags[FLAG_AllowMinimize] && this.XRibbon.IsHidden != value)
					this.XRibbon.ToggleRibbon();
			}
		}

		[
		C1Category("Behavior"),
		C1Description("C1Ribbon.MinimumWidth", "Gets or sets the minimum width of Ribbon's parent container."),
		DefaultValue(0),
		Localizable(true)
		]
		public int MinimumWidth
		{
			get
			{
				return _minimumWidth;
			}
			set
			{
				if (_minimumWidth != value)
				{
					_minimumWidth = value;
					// The new limit is checked against the parent's inner size at once, which may
					// hide or show the ribbon.
					UpdateRibbonHiddenMode();
				}
			}
		}

		[
		C1Category("Behavior"),
		C1Description("C1Ribbon.MinimumHeight", "Gets or sets the minimum height of Ribbon's parent container."),
		DefaultValue(0),
		Localizable(true)
		]
		public int MinimumHeight
		{
			get
			{
				return _minimumHeight;
			}
			set
			{
				if (_minimumHeight != value)
				{
					_minimumHeight = value;
					UpdateRibbonHiddenMode();
				}
			}
		}

		[
		C1Category("Behavior"),
		C1Description("C1Ribbon.TabPopupWidth", "Gets or sets the maximum width of the tab popup window when the Ribbon is minimized. If -1, the popup window is stretched to the whole width of the owner window."),
		DefaultValue(-1),
		Localizable(true)
		]
		public int TabPopupWidth
		{
			get
			{
				return _tabPopupWidth;
			}
			set
			{
				if (_tabPopupWidth != value)
				{
					// Values below 100 other than -1 go through Util.ConstraintGE with the bound
					// 100 before being stored.
					if (value < 100 && value != -1)
						Util.ConstraintGE("C1Ribbon.TabPopupWidth", value, 100);
					_tabPopupWidth = value;
				}
			}
		}

		[
		C1Category("Behavior"),
		C1Description("C1Ribbon.Selectable", "Indicates whether the Ribbon can receive the input focus."),
		DefaultValue(false)
		]
		public bool Selectable
		{
			get
			{
				return GetStyle(ControlStyles.Selectable);
			}
			set
			{
				SetStyle(ControlStyles.Selectable, value);
			}
		}

		[
		C1Category("Behavior"),
		C1Description("C1Ribbon.SupportsKeyTips", "Indicates whether the Ribbon can show KeyTips."),
		DefaultValue(true)
		]
		public bool SupportsKeyTips
		{
			get
			{
				return _flags[FLAG_SupportsKeyTips];
			}
			set
			{
				_flags[FLAG_SupportsKeyTips] = value;
			}
		}

		[
		C1Category("Behavior"),
		C1Description("C1Ribbon.AltKeyPressDelay", "Delay (in milliseconds) after pressing the Alt key before displaying KeyTips."),
		DefaultValue(800)
		]
		public int AltKeyPressDelay
		{
			get
			{
				return _altKeyPressDelay;
			}
			set
			{
				// Negative delays are clamped to 0; a delay of 0 stops a running timer and,
				// through HandleAltKeyUp, makes key tips appear on Alt release.
				if (value < 0)
					value = 0;

				if (_altKeyPressDelay != value)
				{
					_altKeyPressDelay = value;
					if (_ktTimer != null)
					{
						if (value > 0)
						{
							_ktTimer.Interval = value;
						}
						else
						{
							_ktTimer.Enabled = false;
						}
					}
				}
			}
		}

		[
		C1Category("Behavior"),
		C1Description("C1Ribbon.CaptureF10Key", "Indicates whether the F10 key can be used for displaying KeyTips."),
		DefaultValue(true)
		]
		public bool CaptureF10Key
		{
			get
			{
				return _flags[FLAG_CaptureF10Key];
			}
			set
			{
				_flags[FLAG_CaptureF10Key] = value;
			}
		}

		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Advanced),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public bool CaptureAltKeyInTerminalSession
		{
			get
			{
				return _flags[FLAG_CaptureAltKeyInTerminalSession];
			}
			set
			{
				_flags[FLAG_CaptureAltKeyInTerminalSession] = value;
			}
		}

		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Advanced),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public bool NoSysKeyUp
		{
			get
			{
				return _flags[FLAG_NoSysKeyUp];
			}
			set
			{
				_flags[FLAG_NoSysKeyUp] = value;
			}
		}

		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Advanced),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public bool KeyTipsVisible
		{
			get
			{
				// Key-tip mode is defined by the generator stack being non-empty, not by any
				// window's visibility.
				return _ktStack.Count > 0;
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public bool HotTransitionEffect
		{
			get
			{
				// Always false, and assignments are ignored.
				return false;
			}
			set
			{
			}
		}

		/// <summary>
		/// Creates the holder for legacy appearance values on first use; setters go through here,
		/// getters read _obcf directly.
		/// </summary>
		private ObsoleteCustomFields Obcf
		{
			get
			{
				if (_obcf == null)
				{
					_obcf = new ObsoleteCustomFields();
				}
				return _obcf;
			}
		}

		[
		C1Category("Appearance"),
		C1Description("C1Ribbon.FontPadding", "Specifies whether the Ribbon should use padding to avoid text clipping."),
		DefaultValue(FontPadding.Inherit),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public FontPadding FontPadding
		{
			get
			{
				// Reading never creates the holder; Inherit is reported while it is absent.
				return _obcf == null ? FontPadding.Inherit : _obcf.FontPadding;
			}
			set
			{
				if (this.FontPadding != value)
				{
					this.Obcf.FontPadding = value;
					// Only built-in styles redo appearance and layout for a new padding.
					if (this.VisualStyle != VisualStyle.Custom)
						UpdateState(true, true);
				}
			}
		}

		[
		C1Category("Appearance"),
		C1Description("C1Ribbon.ForeColorDisabled", "The foreground color for disabled elements."),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public Color ForeColorDisabled
		{
			get
			{
				// Transparent means unset; ShouldSerializeForeColorDisabled and
				// ResetForeColorDisabled use it as the default.
				return _obcf == null ? Color.Transparent : _obcf.ForeColorDisabled;
			}
			set
			{
				if (this.ForeColorDisabled != value)
				{
					this.Obcf.ForeColorDisabled = value;
					UpdateState(false);
				}
			}
		}

		protected bool ShouldSerializeForeColorDisabled()
		{
			return ForeColorDisabled != System.Drawing.Color.Transparent;
		}

		/// <summary>
		/// Resetting goes through the setter, so it also triggers UpdateState(false) when a color
		/// had been set.
		/// </summary>
		protected void ResetForeColorDisabled()
		{
			ForeColorDisabled = System.Drawing.Color.Transparent;
		}

		[
		C1Category("Appearance"),
		C1Description("C1Ribbon.ForeColorInner", "The foreground color for inner elements."),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public Color ForeColorInner
		{
			get
			{
				return _obcf == null ? Color.Transparent : _obcf.ForeColorInner;
			}
			set
			{
				if (this.ForeColorInner != value)
				{
					this.Obcf.ForeColorInner = value;
					UpdateState(false);
				}
			}
		}

		protected bool ShouldSerializeForeColorInner()
		{
			return ForeColorInner != System.Drawing.Color.Transparent;
		}

		protected void ResetForeColorInner()
		{
			ForeColorInner = System.Drawing.Color.Transparent;
		}

		[
		C1Category("Appearance"),
		C1Description("C1Ribbon.ForeColorMenuItem", "The foreground color for menu item elements."),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public Color ForeColorMenuItem
		{
			get
			{
				return _obcf == null ? Color.Transparent : _obcf.ForeColorMenuItem;
			}
			set
			{
				if (ForeColorMenuItem != value)
				{
					this.Obcf.ForeColorMenuItem = value;
					UpdateState(false);
				}
			}
		}

		protected bool ShouldSerializeForeColorMenuItem()
		{
			return ForeColorMenuItem != System.Drawing.Color.Transparent;
		}

		protected void ResetForeColorMenuItem()
		{
			ForeColorMenuItem = System.Drawing.Color.Transparent;
		}

		[
		C1Category("Appearance"),
		C1Description("C1Ribbon.ForeColorOuter", "The foreground color for outer elements."),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public Color ForeColorOuter
		{
			get
			{
				return _obcf == null ? Color.Transparent : _obcf.ForeColorOuter;
			}
			set
			{
				if (this.ForeColorOuter != value)
				{
					this.Obcf.ForeColorOuter = value;
					UpdateState(false);
				}
			}
		}

		protected bool ShouldSerializeForeColorOuter()
		{
			return ForeColorOuter != System.Drawing.Color.Transparent;
		}

		protected void ResetForeColorOuter()
		{
			ForeColorOuter = System.Drawing.Color.Transparent;
		}

		[
		C1Category("Appearance"),
		C1Description("C1Ribbon.ForeColorTextBox", "The foreground color for text edit elements."),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public Color ForeColorTextBox
		{
			get
			{
				return _obcf == null ? Color.Transparent : _obcf.ForeColorTextBox;
			}
			set
			{
				if (this.ForeColorTextBox != value)
				{
					this.Obcf.ForeColorTextBox = value;
					UpdateState(false);
				}
			}
		}

		protected bool ShouldSerializeForeColorTextBox()
		{
			return ForeColorTextBox != System.Drawing.Color.Transparent;
		}

		protected void ResetForeColorTextBox()
		{
			ForeColorTextBox = System.Drawing.Color.Transparent;
		}

		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Obsolete("Use the ToolTipSettings.MaximumWidth property instead.", false)
		]
		public int ToolTipMaxWidth
		{
			get
			{
				return InnerTooltip.MaximumWidth;
			}
			set
			{
				InnerTooltip.MaximumWidth = value;
			}
		}

		[
		C1Category("Appearance"),
		C1Description("C1Ribbon.CaptionAlignment", "Specifies how the form caption is horizontally aligned."),
		DefaultValue(HorizontalAlignment.Center)
		]
		public HorizontalAlignment CaptionAlignment
		{
			get
			{
				return _captionAlignment;
			}
			set
			{
				if (_captionAlignment != value)
				{
					_captionAlignment = value;
					Invalidate();
				}
			}
		}

		[
		C1Category("Appearance"),
		C1Description("C1Ribbon.ChildCaptionInSquareBrackets", "Indicates if the title of a maximized MDI child window " +
			"should appear in square brackets after the main Form's title."),
		DefaultValue(false)
		]
		public bool ChildCaptionInSquareBrackets
		{
			get
			{
				return _flags[FLAG_ChildCaptionInSquareBrackets];
			}
			set
			{
				if (_flags[FLAG_ChildCaptionInSquareBrackets] != value)
				{
					_flags[FLAG_ChildCaptionInSquareBrackets] = value;
					Invalidate();
				}
			}
		}

		[
		C1Category("Appearance"),
		C1Description("C1Ribbon.HeaderWatermark", "Specifies an image displayed as the header watermark for the Custom visual style."),
		DefaultValue(null)
		]
		public Image HeaderWatermark
		{
			get
			{
				return _headerWatermark;
			}
			set
			{
				// The cached copy is dropped so GetWatermark rebuilds it; only the Custom style
				// repaints for the change.
				if (_headerWatermark != value)
				{
					_headerWatermark = value;
					ClearCachedWatermark();
					if (VisualStyle == VisualStyle.Custom)
					{
						Invalidate();
					}
				}
			}
		}

		[
		C1Category("Appearance"),
		C1Description("C1Ribbon.SmallImageList", "The ImageList to get the small images to display on the Ribbon."),
		DefaultValue(null),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public ImageList SmallImageList
		{
			get
			{
				return _smallImageList;
			}
			set
			{
				if (_smallImageList != value)
				{
					// Fresh delegate instances equal the ones added earlier, since method and
					// target match, so -= detaches the old list; the Disposed handler clears the
					// field if the list is disposed elsewhere.
					EventHandler recreateHandle = new EventHandler(this.ImageListRecreateHandle);
					EventHandler disposed = new EventHandler(this.DetachSmallImageList);

					if (_smallImageList != null)
					{
						_smallImageList.RecreateHandle -= recreateHandle;
						_smallImageList.Disposed -= disposed;
					}
					_smallImageList = value;

					if (value != null)
					{
						value.RecreateHandle += recreateHandle;
						value.Disposed += disposed;
					}
					UpdateState(true, true);
				}
			}
		}

		[
		C1Category("Appearance"),
		C1Description("C1Ribbon.LargeImageList", "The ImageList to get the large images to display on the Ribbon."),
		DefaultValue(null),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public ImageList LargeImageList
		{
			get
			{
				return _largeImageList;
			}
			set
			{
				if (_largeImageList != value)
				{
					EventHandler recreateHandle = new EventHandler(this.ImageListRecreateHandle);
					EventHandler rhd = new EventHandler(this.DetachLargeImageList);
					if (_largeImageList != null)
					{
						_largeImageList.RecreateHandle -= recreateHandle;
						_largeImageList.Disposed -= rhd;
					}
					_largeImageList = value;
					if (value != null)
					{
						value.RecreateHandle += recreateHandle;
						value.Disposed += rhd;
					}
					UpdateState(true, true);
				}
			}
		}

		[
		C1Category("Appearance"),
		C1Description("C1Ribbon.VisualStyle", "Gets or sets the visual style of the Ribbon control.")
		]
		public VisualStyle VisualStyle
		{
			get
			{
				return _deferredVisualStyle;
			}
			set
			{
				// The value is recorded as explicit, then routed: through an attached
				// C1RibbonForm, via its PropertyDescriptor in design mode so the designer sees the
				// change, or else applied here and pushed to the containing form by
				// RibbonUtil.UpdateVisualStyle.
				_ambVisualStyle.SetValue(value);
				C1RibbonForm form = _ribbonForm as C1RibbonForm;
				if (form != null)
				{
					if (!DesignMode)
					{
						form.VisualStyle = value;
					}
					else
					{
						PropertyDescriptor pd = TypeDescriptor.GetProperties(form)["VisualStyle"];
						if (pd != null)
						{
							pd.SetValue(form, value);
						}
					}
				}
				else
				{
					((IC1Ribbon)this).UpdateVisualStyle(value);
					Form f = this.FindForm();
					if (f != null)
					{
						RibbonUtil.UpdateVisualStyle(f, value, this);
					}
				}
			}
		}

		protected bool ShouldSerializeVisualStyle()
		{
			// Serialized only when no ribbon form is attached and the ambient helper reports an
			// explicit value.
			return _ribbonForm == null && _ambVisualStyle.ShouldSerializeValue();
		}

		protected void ResetVisualStyle()
		{
			if (_ribbonForm == null)
			{
				_ambVisualStyle.ResetValue();
				VisualStyle visualStyle = _ambVisualStyle.GetValue();
				((IC1Ribbon)this).UpdateVisualStyle(visualStyle);
				Form f = this.FindForm();
				if (f != null)
				{
					RibbonUtil.ResetVisualStyle(f, this);
				}
			}
		}

		/// <summary>
		/// Follows ambient changes only while no ribbon form is attached.
		/// </summary>
		protected void OnAmbientChangedVisualStyle()
		{
			if (_ribbonForm == null)
			{
				((IC1Ribbon)this).UpdateVisualStyle(_ambVisualStyle.GetValue());
			}
		}

		/// <summary>
		/// Internal variants that change or reset the style without the form round-trip done by the
		/// VisualStyle setter.
		/// </summary>
		internal void InnerUpdateVisualStyle(VisualStyle vs)
		{
			_ambVisualStyle.SetValue(vs);
			((IC1Ribbon)this).UpdateVisualStyle(vs);
		}

		internal void InnerResetVisualStyle()
		{
			_ambVisualStyle.ResetValue();
			VisualStyle visualStyle = _ambVisualStyle.GetValue();
			((IC1Ribbon)this).UpdateVisualStyle(visualStyle);
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public RibbonStyle RibbonStyle
		{
			get
			{
				if (_ribbonStyle == null)
				{
					// Without an assigned style the shared RibbonStyle.Instance is used and
					// subscribed; it is not owned, so DetachRibbonStyle never disposes it.
					_ribbonStyle = Win.C1Ribbon.RibbonStyle.Instance;
					_ribbonStyle.StyleChanged += RibbonStyleChanged;
				}
				return _ribbonStyle;
			}
			set
			{
				if (_ribbonStyle != value)
				{
					DetachRibbonStyle();
					_ribbonStyle = value;
					if (value != null)
					{
						_ribbonStyle.StyleChanged += RibbonStyleChanged;
					}
					// Runs even for a null value, so the refresh flag is set and a Custom-style
					// update happens.
					RibbonStyleChanged(this, EventArgs.Empty);
				}
			}
		}

		private void RibbonStyleChanged(object sender, EventArgs e)
		{
			// StyleSetNeedsRefresh is raised for every change, but an immediate update happens
			// only in the Custom style.
			_flags[FLAG_StyleSetNeedsRefresh] = true;
			if (this.VisualStyle == VisualStyle.Custom)
			{
				UpdateState();
			}
		}

		[
		C1Category("Behavior"),
		C1Description("C1Ribbon.ToolTipSettings", "Gets or sets the properties of the built-in tooltip."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public ToolTipSettings ToolTipSettings
		{
			get
			{
				return _toolTipSettings;
			}
		}

		protected bool ShouldSerializeToolTipSettings()
		{
			return Util.ShouldSerializeObject(_toolTipSettings);
		}

		[
		C1Category("Items"),
		C1Description("C1Ribbon.Tabs", "Gets the tabs collection of this C1Ribbon."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public RibbonTabCollection Tabs
		{
			get
			{
				return _tabs;
			}
		}

		protected bool ShouldSerializeTabs()
		{
			return (_tabs.Count > 0);
		}

		[
		C1Category("Items"),
		C1Description("C1Ribbon.ContextualTabGroups", "Gets the collection of contextual tab groups."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public RibbonTabGroupCollection ContextualTabGroups
		{
			get
			{
				return _tabGroups;
			}
		}

		protected bool ShouldSerializeContextualTabGroups()
		{
			return (_tabGroups.Count > 0);
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public RibbonTab SelectedTab
		{
			get
			{
				// The selected element's RibbonItem is cast back to RibbonTab; assigning null
				// clears the selection.
				XRibbonTab xt = this.XRibbon.SelectedTab;
				if (xt != null)
					return (RibbonTab)xt.RibbonItem;
				return null;
			}
			set
			{
				this.XRibbon.SelectedTab = (value != null) ? value.XRibbonTab : null;
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public int SelectedTabIndex
		{
			get
			{
				return this.XRibbon.SelectedTabIndex;
			}
			set
			{
				this.XRibbon.SelectedTabIndex = value;
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public string QatItemNames
		{
			get
			{
				// Joins the names of QAT items with semicolons, a QAT group button contributing
				// its group's name and unnamed items being skipped; items Bold and a group button
				// for group Clipboard give Bold;Clipboard.
				StringBuilder sb = new StringBuilder();
				if (_qat != null)
					foreach (RibbonItem item in _qat.Items)
					{
						string id = (item is RibbonQatGroupButton) ?
							((RibbonQatGroupButton)item).InnerGroup.Name :
							item.Name;
						if (!string.IsNullOrEmpty(id))
							sb.Append(id).Append(';');
					}
				if (sb.Length > 0)
				{
					sb.Length--; // [';']
					return sb.ToString();
				}
				return string.Empty;
			}
			set
			{
				if (_qat != null)
				{
					RibbonQatItemCollection qc = _qat.Items;
					// Existing QAT items are cleared and each semicolon-separated, trimmed ID is
					// resolved with GetItemByID; IDs that match nothing are ignored, and nothing
					// happens while _qat is null.
					qc.IgnoreItemHolder = true;
					qc.Clear();
					if (!string.IsNullOrEmpty(value))
					{
						string[] ids = value.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
						for (int i = 0; i < ids.Length; i++)
						{
							Component item = GetItemByID(ids[i].Trim());
							if (item is RibbonItem)
								qc.Add((RibbonItem)item);
							else if (item is RibbonGroup)
								qc.Add((RibbonGroup)item);
						}
					}
					qc.IgnoreItemHolder = false;
				}
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public string QatItemIDs
		{
			// Alias of QatItemNames.
			get
			{
				return QatItemNames;
			}
			set
			{
				QatItemNames = value;
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Advanced)
		]
		public new System.Drawing.Text.TextRenderingHint TextRenderingHint
		{
			get
			{
				return base.TextRenderingHint;
			}
			set
			{
				base.TextRenderingHint = value;
			}
		}

		#endregion

		[
		C1Category("Behavior"),
		C1Description("C1Ribbon.Visible", "Gets or sets a value indicating whether the control and all its parent controls are displayed."),
		Localizable(true)
		]
		public new bool Visible
		{
			get
			{
				return base.Visible;
			}
			set
			{
				C1RibbonForm rf = _ribbonForm as C1RibbonForm;
				// When the ribbon sits directly on its C1RibbonForm, KeepClientSize is switched
				// off for the change and restored afterwards.
				if (rf != null && _ribbonForm == _parentControl)
				{
					bool resize = rf.KeepClientSize;
					rf.KeepClientSize = false;
					base.Visible = value;
					rf.KeepClientSize = resize;
				}
				else
				{
					base.Visible = value;
				}
			}
		}

		#region Hidden properties

		/// <summary>
		/// This and the following overrides hide inherited layout and appearance properties; most
		/// setters discard the value, so the ribbon keeps the docking and sizing set in the
		/// constructor.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public new C1.Framework.AutoSizeElement AutoSizeElement
		{
			get
			{
				return base.AutoSizeElement;
			}
			set
			{
			}
		}

		[
		Browsable(false),
		Localizable(false)
		]
		public new Point Location
		{
			get
			{
				return base.Location;
			}
			set
			{
				base.Location = value;
			}
		}

		[
		Browsable(false),
		Localizable(false)
		]
		public new Size Size
		{
			get
			{
				return base.Size;
			}
			set
			{
				base.Size = value;
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Localizable(false)
		]
		new public Padding Padding
		{
			get
			{
				return base.Padding;
			}
			set
			{
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public override AnchorStyles Anchor
		{
			get
			{
				return base.Anchor;
			}
			set
			{
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public override bool AutoSize
		{
			get
			{
				return base.AutoSize;
			}
			set
			{
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public override Size MaximumSize
		{
			get
			{
				return base.MaximumSize;
			}
			set
			{
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public override Size MinimumSize
		{
			get
			{
				return base.MinimumSize;
			}
			set
			{
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public override Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public override Image BackgroundImage
		{
			get
			{
				return base.BackgroundImage;
			}
			set
			{
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public override ImageLayout BackgroundImageLayout
		{
			get
			{
				return base.BackgroundImageLayout;
			}
			set
			{
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public override BorderStyle BorderStyle
		{
			get
			{
				return base.BorderStyle;
			}
			set
			{
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public override Cursor Cursor
		{
			get
			{
				return base.Cursor;
			}
			set
			{
				base.Cursor = value;
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public override DockStyle Dock
		{
			get
			{
				return base.Dock;
			}
			set
			{
			}
		}

		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DefaultValue(false)
		]
		public new bool TabStop
		{
			get
			{
				return false;
			}
			set
			{
			}
		}

		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DefaultValue(0)
		]
		public new int TabIndex
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		[
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public override ScrollBars ScrollBars
		{
			get
			{
				return base.ScrollBars;
			}
			set
			{
			}
		}

		[
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public override Point ScrollPosition
		{
			get
			{
				return base.ScrollPosition;
			}
			set
			{
			}
		}

		[
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public override Size ScrollSize
		{
			get
			{
				return base.ScrollSize;
			}
			set
			{
				// The scroll size is applied only once a window handle exists.
				if (this.IsHandleCreated)
					base.ScrollSize = value;
			}
		}

		[
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public override bool ScrollTrack
		{
			get
			{
				return base.ScrollTrack;
			}
			set
			{
			}
		}

		#endregion

		#region Events

		[
		C1Category("Action"),
		C1Description("C1Ribbon.RibbonEvent", "Occurs when other Ribbon events occur.")
		]
		public event RibbonEventHandler RibbonEvent;

		/// <summary>
		/// Each On method raises its event synchronously with this control as sender.
		/// </summary>
		protected virtual void OnRibbonEvent(RibbonEventArgs e)
		{
			if (RibbonEvent != null)
				RibbonEvent(this, e);
		}

		[
		C1Category("Action"),
		C1Description("C1Ribbon.ToolTipLinkClicked", "Occurs after the user clicks a hyperlink in the tooltip.")
		]
		public event ToolTipLinkClickedEventHandler ToolTipLinkClicked;

		protected virtual void OnToolTipLinkClicked(ToolTipLinkClickedEventArgs e)
		{
			if (ToolTipLinkClicked != null)
				ToolTipLinkClicked(this, e);
		}

		internal void RaiseToolTipLinkClicked(object sender, C1SuperLabelLinkClickedEventArgs e)
		{
			// Closes all popups and hides the tooltip before raising ToolTipLinkClicked; does
			// nothing after disposal.
			if (!IsDisposed)
			{
				CloseAllPopups();
				Util.HideTooltip(this, sender as C1SuperTooltipBase);
				OnToolTipLinkClicked(new ToolTipLinkClickedEventArgs(e.Button, e.HRef, e.Target));
			}
		}

		[
		C1Category("Behavior"),
		C1Description("C1Ribbon.SelectedTabChanged", "Occurs when the tab selection changes.")
		]
		public event EventHandler SelectedTabChanged;

		protected virtual void OnSelectedTabChanged(EventArgs e)
		{
			if (SelectedTabChanged != null)
				SelectedTabChanged(this, e);
		}

		internal void RaiseSelectedTabChanged()
		{
			// These Raise helpers skip raising once the control is disposed.
			if (!IsDisposed)
				OnSelectedTabChanged(EventArgs.Empty);
		}

		[
		C1Category("PropertyChanged", "Property Changed"),
		C1Description("C1Ribbon.VisualStyleChanged", "Occurs when the value of the VisualStyle property changes.")
		]
		public event EventHandler VisualStyleChanged;

		protected virtual void OnVisualStyleChanged(EventArgs e)
		{
			if (VisualStyleChanged != null)
				VisualStyleChanged(this, e);
		}

		[
		C1Category("PropertyChanged", "Property Changed"),
		C1Description("C1Ribbon.MinimizedChanged", "Occurs when the value of the Minimized property changes.")
		]
		public event EventHandler MinimizedChanged;

		protected virtual void OnMinimizedChanged(EventArgs e)
		{
			if (MinimizedChanged != null)
				MinimizedChanged(this, e);
		}

		internal void RaiseMinimizedChanged()
		{
			if (!IsDisposed)
				OnMinimizedChanged(EventArgs.Empty);
		}

		[
		C1Category("Behavior"),
		C1Description("C1Ribbon.ContextMenuPopup", "Occurs before the contextual menu is displayed.")
		]
		public event EventHandler ContextMenuPopup;

		protected virtual void OnContextMenuPopup(EventArgs e)
		{
			if (ContextMenuPopup != null)
				ContextMenuPopup(this, e);
		}

		internal void RaiseContextMenuPopup()
		{
			if (!IsDisposed)
				OnContextMenuPopup(EventArgs.Empty);
		}

		[
		C1Category("Behavior"),
		C1Description("C1Ribbon.ContextMenuCollapse", "Occurs when the contextual menu collapses.")
		]
		public event EventHandler ContextMenuCollapse;

		protected virtual void OnContextMenuCollapse(EventArgs e)
		{
			if (ContextMenuCollapse != null)
				ContextMenuCollapse(this, e);
		}

		internal void RaiseContextMenuCollapse()
		{
			if (!IsDisposed)
				OnContextMenuCollapse(EventArgs.Empty);
		}

		[
		C1Category("Serialization"),
		C1Description("C1Ribbon.ControlHostFromXmlNode", "Occurs before a RibbonControlHost starts loading from XML.")
		]
		public event EventHandler<ControlHostFromXmlNodeEventArgs> ControlHostFromXmlNode;

		protected virtual void OnControlHostFromXmlNode(ControlHostFromXmlNodeEventArgs e)
		{
			if (ControlHostFromXmlNode != null)
				ControlHostFromXmlNode(this, e);
		}

		[
		C1Category("Serialization"),
		C1Description("C1Ribbon.RibbonDeserialized", "Occurs when the C1Ribbon control is loaded from XML.")
		]
		public event EventHandler<EventArgs> RibbonDeserialized;

		protected virtual void OnRibbonDeserialized(EventArgs e)
		{
			if (RibbonDeserialized != null)
				RibbonDeserialized(this, e);
		}

		[
		C1Category("Serialization"),
		C1Description("C1Ribbon.ItemDeserialized", "Occurs when a RibbonItem is loaded from XML.")
		]
		public event EventHandler<ItemDeserializedEventArgs> ItemDeserialized;

		protected virtual void OnItemDeserialized(ItemDeserializedEventArgs e)
		{
			if (ItemDeserialized != null)
				ItemDeserialized(this, e);
		}

		[
		C1Category("Serialization"),
		C1Description("C1Ribbon.GroupDeserialized", "Occurs when a RibbonGroup is loaded from XML.")
		]
		public event EventHandler<GroupDeserializedEventArgs> GroupDeserialized;

		protected virtual void OnGroupDeserialized(GroupDeserializedEventArgs e)
		{
			if (GroupDeserialized != null)
				GroupDeserialized(this, e);
		}

		[
		C1Category("Serialization"),
		C1Description("C1Ribbon.TabDeserialized", "Occurs when a RibbonTab is loaded from XML.")
		]
		public event EventHandler<TabDeserializedEventArgs> TabDeserialized;

		protected virtual void OnTabDeserialized(TabDeserializedEventArgs e)
		{
			if (TabDeserialized != null)
				TabDeserialized(this, e);
		}

		[
		C1Category("Serialization"),
		C1Description("C1Ribbon.TabGroupDeserialized", "Occurs when a RibbonContextualTabGroup is loaded from XML.")
		]
		public event EventHandler<TabGroupDeserializedEventArgs> TabGroupDeserialized;

		protected virtual void OnTabGroupDeserialized(TabGroupDeserializedEventArgs e)
		{
			if (TabGroupDeserialized != null)
				TabGroupDeserialized(this, e);
		}

		#endregion

		#region Ignored events

		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new event EventHandler BackColorChanged
		{
			// Subscriptions to these inherited events are silently dropped.
			add { }
			remove { }
		}

		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new event EventHandler BackgroundImageChanged
		{
			add { }
			remove { }
		}

		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new event EventHandler BackgroundImageLayoutChanged
		{
			add { }
			remove { }
		}

		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new event EventHandler DockChanged
		{
			add { }
			remove { }
		}

		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new event EventHandler ForeColorChanged
		{
			add { }
			remove { }
		}

		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new event ControlEventHandler ControlAdded
		{
			add { }
			remove { }
		}

		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new event ControlEventHandler ControlRemoved
		{
			add { }
			remove { }
		}

		#endregion

		#region Updating

		public void BeginUpdate()
		{
			// Nested calls only count; the outermost call turns redrawing off with WM_SETREDRAW
			// when a handle exists. Begin, Begin, End leaves the count at 1 and redrawing still
			// off.
			if (_updating > 0)
			{
				_updating++;
				return;
			}
			_updating = 1;
			if (IsHandleCreated)
				Win32.SendMessage(Handle, Win32.WM_SETREDRAW, IntPtr.Zero, IntPtr.Zero);
		}

		public void EndUpdate()
		{
			// Only the call that brings the count from 1 to 0 re-enables redrawing, invalidates
			// the control and its children, and runs theme or layout work flagged meanwhile; an
			// extra EndUpdate at 0 does nothing.
			if (_updating > 1)
			{
				_updating--;
				return;
			}
			if (_updating != 0)
			{
				_updating = 0;
				if (IsHandleCreated)
				{
					Win32.SendMessage(Handle, Win32.WM_SETREDRAW, new IntPtr(1), IntPtr.Zero);
					Invalidate(true);
				}
				if (_flags[FLAG_NeedReapplyTheme] || _flags[FLAG_NeedUpdateLayout])
					UpdateImmediately();
			}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Shows the contextual menu assigned to the Ribbon.
		/// </summary>
		/// <param name="control">A WinForms Control associated with the contextual menu.</param>
		public void ShowContextMenu(Control control)
		{
			// Uses _xRibbon directly, so the element tree must already exist.
			_xRibbon.ContextMenuHolder.ShowUserContextMenu(control, Point.Empty, false);
		}

		/// <summary>
		/// Shows the contextual menu assigned to the Ribbon at the specified position.
		/// </summary>
		/// <param name="pt">The position at which to display the contextual menu.</param>
		public void ShowContextMenu(Point pt)
		{
			// The Point overload aligns by the control's right-to-left state; the
			// LeftRightAlignment overload treats Right as right alignment.
			_xRibbon.ContextMenuHolder.ShowUserContextMenu(null, pt, this.Rtl);
		}

		/// <summary>
		/// Shows the contextual menu assigned to the Ribbon at the specified position.
		/// </summary>
		/// <param name="pt">The position at which to display the contextual menu.</param>
		/// <param name="alignment">The alignment of the shortcut menu is determined by this <see cref="T:System.Windows.Forms.LeftRightAlignment"/> value.</param>
		public void ShowContextMenu(Point pt, LeftRightAlignment alignment)
		{
			_xRibbon.ContextMenuHolder.ShowUserContextMenu(null, pt, alignment == LeftRightAlignment.Right);
		}

		/// <summary>
		/// Returns a RibbonItem object hosting the corresponding RibbonControlHost object.
		/// </summary>
		/// <param name="control">A Control associated with the RibbonControlHost.</param>
		/// <returns>A RibbonItem object corresponding to the specified Control.</returns>
		public static RibbonItem GetHostRibbonItem(Control control)
		{
			// Only a TextBox whose Tag holds a SizableTextBoxElement maps back to a ribbon item;
			// every other control gives null.
			if (control is TextBox)
			{
				SizableTextBoxElement ste = control.Tag as SizableTextBoxElement;
				if (ste != null)
					return ste.Owner.RibbonItem;
			}
			return null;
		}

		/// <summary>
		/// Gets a <see cref="System.ComponentModel.Component"></see> with the specified name in the <see cref="C1Ribbon"></see> object.
		/// </summary>
		/// <param name="name">The name of the <see cref="C1.Framework.Component"></see> to search for.</param>
		/// <returns>The <see cref="System.ComponentModel.Component"></see>, or a null reference.</returns>
		public Component GetItemByName(string name)
		{
			// Searches in a fixed order and returns the first match: QAT-only items, context-menu
			// items, the application menu's three panes, the three toolbars, regular tabs with
			// their groups and items, then contextual groups with their tabs, groups and items.
			// Tab and group names are compared case-sensitively; null or empty gives null.
			Component item = null;
			if (!string.IsNullOrEmpty(name))
			{
				//Qat
				if (RibbonUtil.SearchItemByName(name, _qatItemsHolder, ref item))
				{
					return item;
				}
				//ContextMenuItems
				if (RibbonUtil.SearchItemByName(name, _contextMenuItems, ref item))
				{
					return item;
				}
				//ApplicationMenu
				if (_appMenu != null)
				{
					if (RibbonUtil.SearchItemByName(name, _appMenu.LeftPaneItems, ref item))
						return item;

					if (RibbonUtil.SearchItemByName(name, _appMenu.RightPaneItems, ref item))
						return item;

					if (RibbonUtil.SearchItemByName(name, _appMenu.BottomPaneItems, ref item))
						return item;
				}
				//ConfigToolBar
				if (_configToolBar != null && RibbonUtil.SearchItemByName(name, _configToolBar.Items, ref item))
				{
					return item;
				}
				//TopToolBar
				if (_topToolBar != null && RibbonUtil.SearchItemByName(name, _topToolBar.Items, ref item))
				{
					return item;
				}
				//BottomToolBar
				if (_bottomToolBar != null && RibbonUtil.SearchItemByName(name, _bottomToolBar.Items, ref item))
				{
					return item;
				}
				//Tabs
				foreach (RibbonTab tab in _tabs)
				{
					if (name.Equals(tab.Name))
					{
						return tab;
					}
					foreach (RibbonGroup group in tab.Groups)
					{
						if (name.Equals(group.Name))
						{
							return group;
						}
						if (RibbonUtil.SearchItemByName(name, group.Items, ref item))
							return item;
					}
				}
				//ContextualTabGroups
				foreach (RibbonContextualTabGroup g in _tabGroups)
				{
					if (name.Equals(g.Name))
					{
						return g;
					}
					foreach (RibbonTab tab in g.Tabs)
					{
						if (name.Equals(tab.Name))
						{
							return tab;
						}
						foreach (RibbonGroup group in tab.Groups)
						{
							if (name.Equals(group.Name))
							{
								return group;
							}
							if (RibbonUtil.SearchItemByName(name, group.Items, ref item))
								return item;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Gets a <see cref="System.ComponentModel.Component"></see> with the specified Id in the <see cref="C1Ribbon"></see> object.
		/// </summary>
		/// <param name="ID">The Id of the <see cref="C1.Framework.Component"></see> to search for.</param>
		/// <returns>The <see cref="System.ComponentModel.Component"></see>, or a null reference if search failed.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Component GetItemByID(string ID)
		{
			// Same order as GetItemByName, but tab names and contextual group names are never
			// matched; only groups and items come back.
			Component item = null;
			if (!string.IsNullOrEmpty(ID))
			{
				//Qat
				if (RibbonUtil.SearchItemByName(ID, _qatItemsHolder, ref item))
				{
					return item;
				}
				//ContextMenuItems
				if (RibbonUtil.SearchItemByName(ID, _contextMenuItems, ref item))
				{
					return item;
				}
				//ApplicationMenu
				if (_appMenu != null)
				{
					if (RibbonUtil.SearchItemByName(ID, _appMenu.LeftPaneItems, ref item))
						return item;

					if (RibbonUtil.SearchItemByName(ID, _appMenu.RightPaneItems, ref item))
						return item;

					if (RibbonUtil.SearchItemByName(ID, _appMenu.BottomPaneItems, ref item))
						return item;
				}
				//ConfigToolBar
				if (_configToolBar != null && RibbonUtil.SearchItemByName(ID, _configToolBar.Items, ref item))
				{
					return item;
				}
				//TopToolBar
				if (_topToolBar != null && RibbonUtil.SearchItemByName(ID, _topToolBar.Items, ref item))
				{
					return item;
				}
				//BottomToolBar
				if (_bottomToolBar != null && RibbonUtil.SearchItemByName(ID, _bottomToolBar.Items, ref item))
				{
					return item;
				}
				//Tabs
				foreach (RibbonTab tab in _tabs)
					foreach (RibbonGroup group in tab.Groups)
					{
						if (ID.Equals(group.Name))
							return group;
						if (RibbonUtil.SearchItemByName(ID, group.Items, ref item))
							return item;
					}
				//ContextualTabGroups
				foreach (RibbonContextualTabGroup g in _tabGroups)
					foreach (RibbonTab tab in g.Tabs)
						foreach (RibbonGroup group in tab.Groups)
						{
							if (ID.Equals(group.Name))
								return group;
							if (RibbonUtil.SearchItemByName(ID, group.Items, ref item))
								return item;
						}
			}
			return null;
		}

		/// <summary>
		/// Retrieves the child item that is located at a specified position.
		/// </summary>
		/// <param name="point">Point indicating the location to look for a child item.</param>
		/// <returns>Child item that belongs to the Ribbon and located at the specified position. If there's no child item at the given location, the return value is 'null'.</returns>
		public Component GetItemAt(Point point)
		{
			// Walks up to the nearest IRibbonElement, maps group and QAT group buttons to their
			// groups and the QAT drop-down to the QAT, and returns only items, groups, tabs or
			// contextual groups; any other point in the client area gives the ribbon itself, and
			// points outside give null.
			Element element = HitTest(point);
			while (element != null && !(element is IRibbonElement))
				element = element.Parent;

			if (element is XRibbonGroupButton)
				element = ((XRibbonGroupButton)element).Group;
			else if (element is XRibbonQatGroupButton)
				element = ((XRibbonQatGroupButton)element).Group;
			else if (element is XRibbonQatDropDown)
				element = this.XRibbon.Qat;

			Component result = null;
			if (element != null)
			{
				IRibbonItem ri = ((IRibbonElement)element).RibbonItem;
				if (ri is RibbonItem || ri is RibbonGroup || ri is RibbonTab || ri is RibbonContextualTabGroup)
					result = (Component)ri;
			}

			if (result == null)
			{
				if (ClientRectangle.Contains(point))
					result = this;
			}
			return result;
		}

		/// <summary>
		/// Retrieves the child item that is located at the specified coordinates.
		/// </summary>
		/// <param name="x">x-coordinate value indicating the location to look for a child item.</param>
		/// <param name="y">y-coordinate value indicating the location to look for a child item.</param>
		/// <returns>Child item that belongs to the Ribbon and located at the specified position. If there's no child item at the given location, the return value is 'null'.</returns>
		public Component GetItemAt(int x, int y)
		{
			return GetItemAt(new Point(x, y));
		}

		/// <summary>
		/// Returns the dimension and information for a particular object.
		/// </summary>
		/// <param name="item">The object of interest.</param>
		/// <returns>The dimension and information for a particular object.</returns>
		public Rectangle GetItemBounds(Component item)
		{
			if (item == null)
				throw new ArgumentNullException("item");

			Element element = null;

			if (item is RibbonItem)
			{
				// When the item's own element has no host control, the first synchronized element
				// that has one is used instead.
				element = ((RibbonItem)item)._xElement;
				if (element.HostControl == null)
				{
					foreach (XRibbonElement xe in ((RibbonItem)item).SharedItem.SyncElements)
					{
						if (xe.HostControl != null)
						{
							element = xe;
							break;
						}
					}
				}
			}
			else if (item is RibbonGroup)
			{
				element = ((RibbonGroup)item).XRibbonGroup;
			}
			else if (item is RibbonTab)
			{
				element = ((RibbonTab)item).XRibbonTab;
			}

			// Bounds are returned only for elements hosted by this control; anything hosted
			// elsewhere gives Rectangle.Empty.
			if (element != null && element.HostControl == this)
				return GetBounds(element);

			return Rectangle.Empty;
		}

		/// <summary>
		/// Closes all popups created by the Ribbon.
		/// </summary>
		public void CloseAllPopups()
		{
			// Closes the whole popup chain through the top-most popup, if one is open.
			if (BasePopupForm.TopForm != null)
				BasePopupForm.TopForm.CloseAllPopups();
		}

		/// <summary>
		/// Creates an instance of the AccessibleObject class for the System.Windows.Forms.Control.
		/// </summary>
		/// <returns>The System.Windows.Forms.AccessibleObject for the System.Windows.Forms.Control.</returns>
		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return new RibbonAccessibleObject(this);
		}

		#endregion

		#region Protected overrides

		protected override bool IsMouseInsideXView()
		{
			return Util.IsMouseInWindow(this.Handle);
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);

			// A font change invalidates the style set and marks the whole tree dirty before a full
			// update.
			_flags[FLAG_StyleSetNeedsRefresh] = true;
			if (_xRibbon != null)
				RibbonUtil.SetElementDirty(_xRibbon);
			UpdateState();
		}

		protected override void CreateHandle()
		{
			// Handle creation runs under RibbonUtil.RibbonLock, the same lock used by painting,
			// updating and window subclassing.
			RibbonUtil.B(26);
			lock (RibbonUtil.RibbonLock)
			{
				RibbonUtil.E(26);
				base.CreateHandle();
			}
			RibbonUtil.A(26);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Nothing is painted while updates are suppressed, including during disposal.
			if (_updating != 0)
				return;

			RibbonUtil.B(27);
			lock (RibbonUtil.RibbonLock)
			{
				RibbonUtil.E(27);
				// Pending theme and layout work is flushed before painting, unless this paint
				// happens inside UpdateThemeAndLayout itself.
				if (!_flags[FLAG_InUpdateTheme])
				{
					UpdateThemeAndLayout();
				}

				VisualStyle vs = this.VisualStyle;
				// With a glass form and a built-in style the background is cleared to transparent;
				// only styles failing RibbonUtil.Is2010Style then draw their own tab-area image.
				if (vs != VisualStyle.Custom && HasGlassEffect)
				{
					e.Graphics.Clear(Color.Transparent);
					if (!RibbonUtil.Is2010Style(vs))
					{
						DrawGlassBackground(e.Graphics, vs);
					}
				}

				base.OnPaint(e);
			}
			RibbonUtil.A(27);
		}

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			if (_updating == 0)
			{
				base.OnPaintBackground(pevent);
			}
		}

		/// <summary>
		/// _hooks maps each subclassed parent window handle to the procedure it had before; it is
		/// static because MessageReceived is static and serves every ribbon.
		/// </summary>
		private delegate IntPtr WndProcDelegate(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
		private static Dictionary<IntPtr, IntPtr> _hooks = new Dictionary<IntPtr, IntPtr>();
		private static WndProcDelegate _messageReceivedProc = new WndProcDelegate(MessageReceived);

		/// <summary>
		/// Forwards every message to the saved procedure except WM_NCHITTEST, which restores the
		/// old procedure, forgets the window and answers transparent, so each hook lasts for one
		/// hit test.
		/// </summary>
		private static IntPtr MessageReceived(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
		{
			RibbonUtil.B(1);
			IntPtr result;
			lock (RibbonUtil.RibbonLock)
			{
				RibbonUtil.E(1);
				IntPtr oldWndProc = _hooks[hWnd];
				if (msg != Win32.WM_NCHITTEST)
				{
					result = Win32.CallWindowProc(oldWndProc, hWnd, msg, wParam, lParam);
				}
				else
				{
					_hooks.Remove(hWnd);
					Win32.SetWindowLongPtr(hWnd, Win32.GWLP_WNDPROC, oldWndProc);
					result = new IntPtr(-1); // "transparent", i.e. HTTRANSPARENT
				}
			}
			RibbonUtil.A(1);
			return result;
		}

		/// <summary>
		/// Walks from the direct parent up to, but not including, the ribbon form, installing
		/// MessageReceived on each window so it also reports transparent for the next hit test;
		/// stops at the first window whose procedure could not be replaced.
		/// </summary>
		private void EnumerateParentsForSubclassing()
		{
			RibbonUtil.B(2);
			lock (RibbonUtil.RibbonLock)
			{
				RibbonUtil.E(2);
				// The delegate passed to GetFunctionPointerForDelegate must not be collected while
				// the native pointer is installed. A static field holds a reference to it.
				IntPtr newProc = Marshal.GetFunctionPointerForDelegate(_messageReceivedProc);
				Control c = Parent;
				while (c != null && c != _ribbonForm)
				{
					IntPtr handle = c.Handle;
					IntPtr oldProc = Win32.SetWindowLongPtr(handle, Win32.GWLP_WNDPROC, newProc);
					if (oldProc == IntPtr.Zero) // cannot subclass
					{
						Win32.SetWindowLongPtr(handle, Win32.GWLP_WNDPROC, oldProc);
						break;
					}
					_hooks.Add(handle, oldProc);
					c = c.Parent;
				}
			}
			RibbonUtil.A(2);
		}

		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m)
		{
			// A few messages are handled before the base view sees them; the rest fall through to
			// base.WndProc.
			switch (m.Msg)
			{
				// WM_CLOSE sent to the ribbon is never passed on; on a ribbon form it releases
				// mouse capture and closes through the form's ClickClose.
				case Win32.WM_CLOSE:
					m.Result = IntPtr.Zero;
					if (_ribbonForm != null)
					{
						Win32.ReleaseCapture();
						_ribbonForm.ClickClose();
					}
					return;
				case Win32.WM_ERASEBKGND:
					if (_updating != 0)
					{
						m.Result = new IntPtr(1); // eat the message, no erasing
						return;
					}
					break;
				// Any left button press ends key-tip mode.
				case Win32.WM_LBUTTONDOWN:
					this.StopKeyTipMode();
					break;
				case Win32.WM_CONTEXTMENU:
					// In design mode the context-menu message is swallowed.
					if (this.DesignMode)
						return;
					break;
				case Win32.WM_NCHITTEST:
					if (this.CustomStyle && this.RibbonForm != null && _appMenu != null && _appMenu.DroppedDown && _appMenu.Appearance == AppMenuAppearance.WholeForm)
					{
						// temporarily eat the message to close application menu on Nonclient caption click
						m.Result = new IntPtr(-1);
						return;
					}
					else if (FormHasBorder && !this.DesignMode)
					{
						// On a bordered ribbon form outside the designer, points over the system
						// buttons, the caption outside its contextual header area, the top glass
						// area or a free part of the tab row answer transparent; parents are
						// subclassed first so they answer transparent too.
						int x = Win32.GET_X_LPARAM(m.LParam);
						int y = Win32.GET_Y_LPARAM(m.LParam);
						XRibbon r = this.XRibbon;
						if (RectangleToScreen(GetBounds((Element)r.SystemButtonArea)).Contains(x, y)
							|| (RectangleToScreen(GetBounds((Element)r.WindowCaption)).Contains(x, y)
								&& !RectangleToScreen(GetBounds((Element)r.WindowCaption.ContextualHeaderArea)).Contains(x, y))
							|| (RectangleToScreen(GetBounds((Element)r.TopGlassArea)).Contains(x, y)))
						{
							EnumerateParentsForSubclassing();
							m.Result = new IntPtr(-1); // "transparent", i.e. HTTRANSPARENT
							return;
						}
						else if (((IC1Ribbon)this).InTabFreeArea(x, y))
						{
							EnumerateParentsForSubclassing();
							m.Result = new IntPtr(-1); // "transparent", i.e. HTTRANSPARENT
							return;
						}
						else if (_appMenu.ActualWin7Look && r.FormIconArea.Visible)
						{
							// With ActualWin7Look, the visible form icon area answers with the
							// system-menu hit code.
							if (RectangleToScreen(GetBounds((Element)r.FormIconArea)).Contains(x, y))
							{
								m.Result = new IntPtr(3); // HTSYSMENU
								return;
							}
						}
					}
					break;
			}
			base.WndProc(ref m);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);

			HandledMouseEventArgs hme = e as HandledMouseEventArgs;

			// The wheel switches tabs only with a visible tab header row, no open popup and a host
			// that is not a C1RibbonForm.
			if (HideTabHeaderRow || BasePopupForm.TopForm != null || this.RibbonForm is C1RibbonForm)
				return;
			if (hme != null && hme.Handled)
				return;

			Form form = FindForm();
			if (form != null)
			{
				// A focused TextBox hosted directly on the ribbon keeps the wheel; the event is
				// marked handled so the base view does not scroll either.
				Control activeControl = Util.GetFocusedControl(form);
				if (activeControl is TextBox && this == activeControl.Parent)
				{
					if (hme != null)
						hme.Handled = true; // so the XView doesn't scroll
					return;
				}
			}

			Rectangle screenRect = this.RectangleToScreen(Bounds);
			if (!screenRect.Contains(Cursor.Position))
				return;

			StopKeyTipMode();
			// Negative delta moves to the next tab, positive to the previous one, with no
			// wrap-around at either end.
			SelectNextTab(e.Delta < 0, false);

			if (hme != null)
				hme.Handled = true;
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);

			XRibbon ribbon = _xRibbon;
			// Leaving focus while minimized deselects the tab shown from the hidden ribbon.
			if (ribbon != null && ribbon.IsHidden)
			{
				ribbon.DeselectHiddenTab(ribbon.SelectedTab);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (!IsDisposed)
			{
				if ((e.Button == MouseButtons.Left) && this.DesignMode)
				{
					// In the designer a left click on a disabled, unchecked tab still raises that
					// tab's click.
					XRibbonTab xt = HitTest(e.Location) as XRibbonTab;
					if (xt != null && !xt.IsEnabled && !xt.Checked)
					{
						xt.RaiseOnClick();
					}
				}
				base.OnMouseUp(e);
			}
		}

		/// <summary>
		/// The element's Enabled follows the control's before the base raises EnabledChanged.
		/// </summary>
		protected override void OnEnabledChanged(EventArgs e)
		{
			if (_xRibbon != null)
				_xRibbon.Enabled = Enabled;
			base.OnEnabledChanged(e);
			UpdateState(false);
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			// On a ribbon form the form is invalidated; on other hosts a ribbon that becomes
			// visible updates itself. Hiding always closes the application menu.
			if (_ribbonForm != null)
				InvalidateRibbonForm();
			else if (Visible)
				UpdateState(true, true);
			if (!Visible && _appMenu != null)
			{
				_appMenu.DroppedDown = false;
			}
		}

		protected override void OnRightToLeftChanged(EventArgs e)
		{
			base.OnRightToLeftChanged(e);
			ClearCachedWatermark();
			UpdateState();
		}

		protected override void OnInvalidated(InvalidateEventArgs e)
		{
			// Invalidations raised while groups are being refreshed are dropped.
			if (!_flags[FLAG_InGroupRefreshing])
				base.OnInvalidated(e);
		}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);

			// Handlers move from the old parent to the new one; a ribbon never initialized, such
			// as one created in code without BeginInit/EndInit, initializes itself when first
			// parented.
			if (_parentControl != null)
			{
				_parentControl.Resize -= new EventHandler(ParentControl_Resize);
				_parentControl.VisibleChanged -= new EventHandler(ParentControl_VisibleChanged);
			}

			_parentControl = this.Parent;

			if (_parentControl != null)
			{
				_parentControl.Resize += new EventHandler(ParentControl_Resize);
				_parentControl.VisibleChanged += new EventHandler(ParentControl_VisibleChanged);

				if (!_flags[FLAG_Initialized] && !_flags[FLAG_Initializing])
				{
					( (ISupportInitialize) this ).BeginInit();
					( (ISupportInitialize) this ).EndInit();
				}
				else
				{
					UpdateState();
				}

				UpdateRibbonHiddenMode();
			}
		}

		/// <summary>
		/// Minimizing the form closes popups and clears hover state; every resize rechecks hidden
		/// mode, redoes layout, refreshes the application menu bounds and closes popups.
		/// </summary>
		private void ParentControl_Resize(object sender, EventArgs e)
		{
			Form frm = this.FindForm();
			if (frm != null)
			{
				if (frm.WindowState == FormWindowState.Minimized)
				{
					if (BasePopupForm.TopForm != null)
						BasePopupForm.TopForm.CloseAllPopups();
					this.OnMouseLeave(EventArgs.Empty);
				}
			}
			UpdateRibbonHiddenMode();
			UpdateState(false, true);
			if (_appMenu != null)
				_appMenu.RefreshBounds();
			CloseAllPopups();
		}

		/// <summary>
		/// A parent turning visible or hidden forces a full appearance and layout update and
		/// rechecks hidden mode.
		/// </summary>
		private void ParentControl_VisibleChanged(object sender, EventArgs e)
		{
			UpdateState(true, true);
			UpdateRibbonHiddenMode();
		}

		#endregion

		#region Event handlers

		private void ToolTip_LinkClicked(object sender, C1SuperLabelLinkClickedEventArgs e)
		{
			RaiseToolTipLinkClicked(sender, e);
		}

		private void ToolTip_Popup(object sender, PopupEventArgs e)
		{
			// Balloon tooltips keep their position; otherwise, for this ribbon or a control
			// hosting one of its elements, the tooltip moves below the ribbon with X from the
			// hovered element: a group's label left, one pixel inside a group button, an item's
			// left edge when it belongs directly to a tab, or two pixels left of a group's
			// launcher; other elements keep the default.
			if (_toolTipSettings.IsBalloon)
				return;

			bool isForeign = !ReferenceEquals(e.Control, this);
			if (isForeign)
			{
				Element element = e.Control.Tag as Element;
				if (element != null)
				{
					XRibbonElement ie = (XRibbonElement)element.GetParentOfType(typeof(XRibbonElement));
					if (ie != null && ie.RibbonItem.RibbonControl == this)
						isForeign = false;
				}
			}

			if (!isForeign)
			{
				Point pt = PointToClient(e.Location);
				Element el = HitTest(pt);
				while (el != null && !(el is IRibbonElement))
					el = el.Parent;
				if (el == null)
					return;

				Rectangle r;
				bool toLeft = false;

				if (el is XRibbonGroup)
				{
					r = GetBounds((Element)((XRibbonGroup)el).LabelElement);
					pt.X = toLeft ? r.Right : r.X;
				}
				else if (el is XRibbonGroupButton)
				{
					r = GetBounds(el);
					pt.X = toLeft ? r.Right - 1 : r.X + 1;
				}
				else
				{
					IRibbonItem item = ((IRibbonElement)el).RibbonItem;

					RibbonItem ri = item as RibbonItem;
					if (ri != null && ri.TabDirect != null)
					{
						r = GetBounds(ri.XRibbonElement);
						pt.X = toLeft ? r.Right : r.X;
					}
					else
					{
						RibbonGroup rg = item as RibbonGroup;
						if (rg != null && rg.TabDirect != null && rg.HasLauncherButton)
						{
							r = GetBounds(rg.XRibbonGroup.Launcher);
							pt.X = toLeft ? r.Right + 2 : r.X - 2;
						}
						else
						{
							return;
						}
					}
				}

				// Y is the ribbon's bottom edge, one pixel lower for the Custom style.
				pt.Y = CustomStyle ? Height + 1 : Height;
				e.Location = PointToScreen(pt);
			}
		}

		private void ImageListRecreateHandle(object sender, EventArgs e)
		{
			UpdateState(true, true);
		}

		private void DetachSmallImageList(object sender, EventArgs e)
		{
			// Runs when the assigned list is disposed elsewhere; it unsubscribes and drops the
			// reference without triggering an update.
			if (_smallImageList != null)
			{
				_smallImageList.RecreateHandle -= new EventHandler(this.ImageListRecreateHandle);
				_smallImageList.Disposed -= new EventHandler(this.DetachSmallImageList);
				_smallImageList = null;
			}
		}

		private void DetachLargeImageList(object sender, EventArgs e)
		{
			if (_largeImageList != null)
			{
				_largeImageList.RecreateHandle -= new EventHandler(this.ImageListRecreateHandle);
				_largeImageList.Disposed -= new EventHandler(this.DetachLargeImageList);
				_largeImageList = null;
			}
		}

		#endregion

		#region Internal and private members

		internal XRibbon XRibbon
		{
			get
			{
				// Access through this property builds the element tree, and every singleton part,
				// on demand.
				EnsureRibbonElementCreated();
				return _xRibbon;
			}
		}

		bool OwnsRibbonStyle
		{
			get
			{
				return _flags[FLAG_OwnsRibbonStyle];
			}
			set
			{
				_flags[FLAG_OwnsRibbonStyle] = value;
			}
		}

		/// <summary>
		/// Unsubscribes from the current style and disposes it only when this control created it.
		/// </summary>
		private void DetachRibbonStyle()
		{
			if (_ribbonStyle != null)
			{
				_ribbonStyle.StyleChanged -= RibbonStyleChanged;
				if (OwnsRibbonStyle)
				{
					OwnsRibbonStyle = false;
					_ribbonStyle.Dispose();
				}
				_ribbonStyle = null;
			}
		}

		internal bool StyleSetNeedsRefresh
		{
			get
			{
				return _flags[FLAG_StyleSetNeedsRefresh];
			}
			set
			{
				_flags[FLAG_StyleSetNeedsRefresh] = value;
			}
		}

		internal bool AttachedToRibbonForm
		{
			get
			{
				return _ribbonForm != null;
			}
		}

		internal XRibbonContextualHeaderArea ContextualHeaderArea
		{
			get
			{
				return _contextualHeaderArea;
			}
		}

		internal XRibbonTabArea TabArea
		{
			get
			{
				return _tabArea;
			}
		}

		internal bool Initializing
		{
			get
			{
				return _flags[FLAG_Initializing];
			}
		}

		internal bool LoadXmlMode
		{
			get
			{
				return _flags[FLAG_LoadXmlMode];
			}
		}

		internal bool InGroupRefreshing
		{
			get
			{
				return _flags[FLAG_InGroupRefreshing];
			}
			set
			{
				_flags[FLAG_InGroupRefreshing] = value;
			}
		}

		internal bool InSelTabChanging
		{
			get
			{
				return _flags[FLAG_InSelTabChanging];
			}
			set
			{
				_flags[FLAG_InSelTabChanging] = value;
			}
		}

		internal bool InLayoutTab
		{
			get
			{
				return _flags[FLAG_InLayoutTab];
			}
		}

		internal IC1RibbonForm RibbonForm
		{
			get
			{
				return _ribbonForm;
			}
		}

		/// <summary>
		/// Glass applies only when attached to a ribbon form that reports a glass effect.
		/// </summary>
		internal bool HasGlassEffect
		{
			get
			{
				return _ribbonForm != null && _ribbonForm.HasGlassEffect;
			}
		}

		/// <summary>
		/// Before the element tree exists the tabs are assumed visible; afterwards true if any
		/// regular tab, or any tab of a visible contextual group, is visible.
		/// </summary>
		internal bool TabsVisible
		{
			get
			{
				if (_xRibbon == null)
					return true;

				foreach (RibbonTab t in _tabs)
					if (t.Visible)
						return true;

				foreach (RibbonContextualTabGroup context in _tabGroups)
				{
					if (!context.Visible)
						continue;
					foreach (RibbonTab t in context.Tabs)
						if (t.Visible)
							return true;
				}
				return false;
			}
		}

		internal bool TabRowVisible
		{
			get
			{
				// Also true for a visible application menu or a visible item on a visible config
				// toolbar; once _xRibbon exists, CreateRibbonElement has already created _appMenu
				// and _configToolBar.
				if (_xRibbon == null || _appMenu.Visible)
					return true;

				foreach (RibbonTab t in _tabs)
					if (t.Visible)
						return true;

				foreach (RibbonContextualTabGroup context in _tabGroups)
				{
					if (!context.Visible)
						continue;
					foreach (RibbonTab t in context.Tabs)
						if (t.Visible)
							return true;
				}
				if (_configToolBar.Visible)
				{
					foreach (RibbonItem item in _configToolBar.Items)
						if (item.Visible)
							return true;
				}
				return false;
			}
		}

		internal bool FormHasBorder
		{
			get
			{
				return _ribbonForm != null && _ribbonForm.HasBorder;
			}
		}

		internal bool NoElementsInCaption
		{
			get
			{
				// True when nothing needs the caption row: no form border, no QAT above the ribbon
				// and no top toolbar reserving space.
				return !FormHasBorder &&
					!(_qat.Visible && !_qat.BelowRibbon) &&
					!_topToolBar.ShouldReserveSpace;
			}
		}

		/// <summary>
		/// Width of the form's glass caption-button area, or 0 without a bordered ribbon form.
		/// </summary>
		internal int GlassButtonAreaWidth
		{
			get
			{
				if (FormHasBorder)
					return _ribbonForm.GlassButtonAreaWidth;
				return 0;
			}
		}

		internal int TabPadding
		{
			get
			{
				return _tabPadding;
			}
		}

		internal bool HideTabText
		{
			get
			{
				return _flags[FLAG_HideTabText];
			}
		}

		internal bool CustomStyle
		{
			get
			{
				return _deferredVisualStyle == VisualStyle.Custom;
			}
		}

		internal bool Rtl
		{
			get
			{
				// Right-to-left needs RightToLeft.Yes and, when attached, a form that is also
				// right-to-left.
				return RightToLeft == RightToLeft.Yes && (_ribbonForm == null || _ribbonForm.Rtl);
			}
		}

		/// <summary>
		/// Disposes the owned copy; the next GetWatermark builds a new one.
		/// </summary>
		private void ClearCachedWatermark()
		{
			if (_cachedWatermark != null)
			{
				_cachedWatermark.Dispose();
				_cachedWatermark = null;
			}
		}

		internal Image GetWatermark(int opacity)
		{
			// A cached copy is reused only for the same opacity. 100 or more without right-to-left
			// returns the original uncached, below 1 returns null; otherwise the image is redrawn
			// with alpha times opacity/100 (40 gives 0.4) and mirrored for right-to-left. The
			// redraw reads _headerWatermark's size, so it needs a watermark.
			Image cw = _cachedWatermark;
			if ((cw != null) && (opacity == _lastWatermarkOpacity))
			{
				return cw;
			}
			ClearCachedWatermark();
			if (opacity >= 100 && !Rtl)
			{
				return _headerWatermark;
			}
			if (opacity < 1)
			{
				return null;
			}
			float[][] matrix;
			if (opacity >= 100)
			{
				matrix = null;
			}
			else
			{
				matrix = new float[5][];
				matrix[0] = new float[] { 1, 0, 0, 0, 0 };
				matrix[1] = new float[] { 0, 1, 0, 0, 0 };
				matrix[2] = new float[] { 0, 0, 1, 0, 0 };
				// This row scales the alpha channel; the other rows pass color through unchanged.
				matrix[3] = new float[] { 0, 0, 0, ((float)opacity) / 100, 0 };
				matrix[4] = new float[] { 0, 0, 0, 0, 1 };
			}

			int wh = _headerWatermark.Width;
			int hh = _headerWatermark.Height;
			cw = new Bitmap(wh, hh, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			using (Graphics g = Graphics.FromImage(cw))
			{
				System.Drawing.Imaging.ImageAttributes wattr = new System.Drawing.Imaging.ImageAttributes();
				if (matrix != null)
				{
					wattr.SetColorMatrix(new System.Drawing.Imaging.ColorMatrix(matrix));
				}
				g.DrawImage(_headerWatermark, new Rectangle(0, 0, wh, hh), 0, 0, wh, hh,
					GraphicsUnit.Pixel, wattr);
				wattr.Dispose();
			}
			if (Rtl)
			{
				cw.RotateFlip(RotateFlipType.RotateNoneFlipX);
			}
			_cachedWatermark = cw;
			_lastWatermarkOpacity = opacity;
			return cw;
		}

		/// <summary>
		/// Shows the middle level row only with the header row visible; SwitchToOffice2007Look is
		/// used only when the header row shows, the style passes RibbonUtil.Is2007Style and the
		/// menu is visible without Win7Look, otherwise SwitchToWin7Look, with true only for a
		/// hidden header row, a visible menu and HideAppMenuWithTHR off.
		/// </summary>
		internal void CheckHeaderLayout()
		{
			if (_xRibbon != null && _appMenu != null && !_appMenu.IsDisposed)
			{
				// visibility
				bool thr = this.HideTabHeaderRow;
				_xRibbon.MiddleLevelArea.Visible = !thr;

				// appearance
				if (thr || !RibbonUtil.Is2007Style(_deferredVisualStyle) || _appMenu.Win7Look || !_appMenu.Visible)
				{
					_xRibbon.SwitchToWin7Look(thr && _appMenu.Visible && !this.HideAppMenuWithTHR);
				}
				else
				{
					_xRibbon.SwitchToOffice2007Look();
				}
			}
		}

		#region Wired XRibbon element creation and destruction

		internal bool IsRibbonElementCreated()
		{
			return _xRibbon != null;
		}

		internal void EnsureRibbonElementCreated()
		{
			if (_xRibbon == null)
				CreateRibbonElement();
		}

		/// <summary>
		/// Parts are created first so they exist when XRibbon is constructed and when
		/// CheckHeaderLayout reads them; the deferred style and Enabled are copied over, and
		/// assigning Element hands the tree to the base view.
		/// </summary>
		private void CreateRibbonElement()
		{
			if (_appMenu == null)
				SetApplicationMenu(new RibbonApplicationMenu());

			if (_qat == null)
				SetQat(new RibbonQat());

			if (_configToolBar == null)
				SetConfigToolBar(new RibbonConfigToolBar());

			if (_topToolBar == null)
				SetTopToolBar(new RibbonTopToolBar());

			if (_bottomToolBar == null)
				SetBottomToolBar(new RibbonBottomToolBar());

			_xRibbon = new XRibbon(this);
			_xRibbon.VisualStyle = _deferredVisualStyle;

			_qat.UpdateQatItemsVisibility(true);
			_qat.UpdateDeferredProperties();

			CheckHeaderLayout();

			_xRibbon.Enabled = Enabled;
			Element = _xRibbon;
		}

		/// <summary>
		/// Detaches the parts, the tab pages, the contextual header area and the tab area before
		/// disposing the tree, then clears Element so the base view no longer refers to it.
		/// </summary>
		private void DestroyRibbonElement()
		{
			if (_xRibbon != null)
			{
				DetachApplicationMenu();
				DetachQat();
				DetachConfigToolBar();
				DetachTopToolBar();
				DetachBottomToolBar();

				// this will disconnect controls hosted on the ribbon's element tree
				_xRibbon.TabPagesArea.Children.Clear();
				Element parent = _contextualHeaderArea.Parent;
				if (parent != null)
				{
					parent.Children.Remove(_contextualHeaderArea);
				}
				parent = _tabArea.Parent;
				if (parent != null)
				{
					parent.Children.Remove(_tabArea);
				}
				_xRibbon.Dispose();
				_xRibbon = null;

				Element = null;
			}
		}

		#endregion

		/// <summary>
		/// Only in design mode, parts without a site are added to the container so they become
		/// designer components; Container is taken to be non-null then.
		/// </summary>
		internal void InitializeInternals()
		{
			if (this.DesignMode)
			{
				IContainer container = Container;

				if (_appMenu.Site == null)
					container.Add(_appMenu);

				if (_qat.Site == null)
					container.Add(_qat);

				if (_configToolBar.Site == null)
					container.Add(_configToolBar);

				if (_topToolBar.Site == null)
					container.Add(_topToolBar);

				if (_bottomToolBar.Site == null)
					container.Add(_bottomToolBar);
			}
		}

		/// <summary>
		/// Each Set method stores the part and makes the ribbon its owner with no owner collection.
		/// </summary>
		private void SetApplicationMenu(RibbonApplicationMenu appMenu)
		{
			_appMenu = appMenu;
			((IRibbonItem)_appMenu).SetOwner(this, null);
		}

		private void SetQat(RibbonQat qat)
		{
			_qat = qat;
			((IRibbonItem)_qat).SetOwner(this, null);
		}

		private void SetConfigToolBar(RibbonConfigToolBar configToolBar)
		{
			_configToolBar = configToolBar;
			((IRibbonItem)_configToolBar).SetOwner(this, null);
		}

		private void SetTopToolBar(RibbonTopToolBar topToolBar)
		{
			_topToolBar = topToolBar;
			((IRibbonItem)_topToolBar).SetOwner(this, null);
		}

		private void SetBottomToolBar(RibbonBottomToolBar bottomToolBar)
		{
			_bottomToolBar = bottomToolBar;
			((IRibbonItem)_bottomToolBar).SetOwner(this, null);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NoTipsOnAltUp()
		{
			// Suppresses key tips for the current Alt press; HandleAltKeyUp clears the flag again.
			_flags[FLAG_NoTipsOnAltUp] = true;
		}

		internal void ResetGlyphs()
		{
			IRibbonClientDesigner rcd = ((IRibbonControl)this).ClientDesigner;
			if (rcd != null)
				rcd.ResetGlyphsIfNotHovered();
		}

		internal void InvalidateRibbonForm()
		{
			if (FormHasBorder)
				_ribbonForm.InvalidateForm();
		}

		/// <summary>
		/// This method invokes UpdateCultureInfo  on  all of the item collections.
		/// </summary>
		private void UpdateCultureInfo()
		{
			// Covers every item collection: application menu, QAT items and menu items, QAT-only
			// and context-menu items, the three toolbars, and group items under regular and
			// contextual tabs.
			_appMenu.Items.UpdateCultureInfo();
			_qat.Items.UpdateCultureInfo();
			_qat.MenuItems.UpdateCultureInfo();
			_qatItemsHolder.UpdateCultureInfo();
			_contextMenuItems.UpdateCultureInfo();
			_configToolBar.Items.UpdateCultureInfo();
			_topToolBar.Items.UpdateCultureInfo();
			_bottomToolBar.Items.UpdateCultureInfo();
			foreach (RibbonTab tab in this.Tabs)
			{
				foreach (RibbonGroup group in tab.Groups)
				{
					group.Items.UpdateCultureInfo();
				}
			}
			foreach (RibbonContextualTabGroup cg in this.ContextualTabGroups)
			{
				foreach (RibbonTab tab in cg.Tabs)
				{
					foreach (RibbonGroup group in tab.Groups)
					{
						group.Items.UpdateCultureInfo();
					}
				}
			}
		}

		/// <summary>
		/// Hides the ribbon when the given size is below either minimum and never shows it again;
		/// BeforeRibbonHide and AfterRibbonHide bracket the change on a ribbon form.
		/// </summary>
		private void UpdateRibbonHiddenMode(int width, int height)
		{
			if (width < _minimumWidth || height < _minimumHeight)
			{
				if (!_flags[FLAG_HiddenMode] && this.Visible)
				{
					if (_ribbonForm != null)
						_ribbonForm.BeforeRibbonHide();

					_flags[FLAG_HiddenMode] = true;
					this.Visible = false;

					if (_ribbonForm != null)
						_ribbonForm.AfterRibbonHide();
				}
			}
		}

		/// <summary>
		/// Uses the parent's client size minus padding and is skipped for a minimized form, so
		/// minimizing never hides the ribbon; a ribbon hidden by other means stays hidden.
		/// MinimumWidth 500 with client width 520 and horizontal padding 30 gives 490, which hides
		/// it; reaching 500 again shows it.
		/// </summary>
		private void UpdateRibbonHiddenMode()
		{
			if (_parentControl != null && _parentControl.Visible && !this.IsDisposed)
			{
				if (_flags[FLAG_HiddenMode] || this.Visible)
				{
					Size ps = _parentControl.ClientSize;
					ps.Width -= _parentControl.Padding.Horizontal;
					ps.Height -= _parentControl.Padding.Vertical;

					Form form = FindForm();
					if (form == null || form.WindowState != FormWindowState.Minimized)
					{
						if (ps.Width < _minimumWidth || ps.Height < _minimumHeight)
						{
							if (!_flags[FLAG_HiddenMode] && this.Visible)
							{
								if (_ribbonForm != null)
									_ribbonForm.BeforeRibbonHide();

								_flags[FLAG_HiddenMode] = true;
								this.Visible = false;

								if (_ribbonForm != null)
									_ribbonForm.AfterRibbonHide();
							}
						}
						else if (_flags[FLAG_HiddenMode])
						{
							_flags[FLAG_HiddenMode] = false;
							this.Visible = true;

							if (_ribbonForm != null)
								_ribbonForm.AfterRibbonShow();
						}
					}
				}
			}
		}

		/// <summary>
		/// Only flags and invalidates, so the work happens on the next paint; built-in styles
		/// always reapply, the Custom style only when forced.
		/// </summary>
		internal void UpdateState(bool forceReapplyTheme)
		{
			if (forceReapplyTheme || this.VisualStyle != VisualStyle.Custom)
			{
				_flags[FLAG_NeedReapplyTheme] = true;
				Invalidate();
			}
		}

		/// <summary>
		/// Sets only the requested flags and flushes at once if possible; whatever cannot run yet
		/// stays flagged.
		/// </summary>
		internal void UpdateState(bool updateAppearance, bool updateLayout)
		{
			if (updateAppearance)
				_flags[FLAG_NeedReapplyTheme] = true;
			if (updateLayout)
				_flags[FLAG_NeedUpdateLayout] = true;

			UpdateImmediately();
		}

		/// <summary>
		/// Requests state, theme and layout together.
		/// </summary>
		internal void UpdateState()
		{
			_flags[FLAG_NeedUpdateState] = true;
			_flags[FLAG_NeedReapplyTheme] = true;
			_flags[FLAG_NeedUpdateLayout] = true;

			UpdateImmediately();
		}

		/// <summary>
		/// Runs only with no open update scope, an existing element tree and a parent; otherwise
		/// the flags wait for EndUpdate, OnPaint or a later call, and InUpdateTheme stops reentry
		/// from layout code.
		/// </summary>
		private void UpdateImmediately()
		{
			if (_updating == 0 && _xRibbon != null && _parentControl != null)
			{
				RibbonUtil.B(3);
				lock (RibbonUtil.RibbonLock)
				{
					RibbonUtil.E(3);
					if (!_flags[FLAG_InUpdateTheme])
					{
						UpdateThemeAndLayout();
					}
				}
				RibbonUtil.A(3);
			}
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		private void UpdateThemeAndLayout()
		{
			// Steps run in order: state (tooltip defaults and right-to-left), then theme, then
			// layout, so layout measures with the applied theme; the layout flag is cleared only
			// for a visible ribbon, so a hidden one lays out once shown.
			_flags[FLAG_InUpdateTheme] = true;
			if (_flags[FLAG_NeedUpdateState])
			{
				_flags[FLAG_NeedUpdateState] = false;

				UpdateToolTipSettings();
				_xRibbon.RightToLeft = Rtl;
			}
			if (_flags[FLAG_NeedReapplyTheme])
			{
				_flags[FLAG_NeedReapplyTheme] = false;

				_xRibbon.ApplyTheme();
			}
			if (_flags[FLAG_NeedUpdateLayout])
			{
				if (this.Visible)
				{
					_flags[FLAG_NeedUpdateLayout] = false;

					UpdateRibbonLayoutInner();
				}
			}
			_flags[FLAG_InUpdateTheme] = false;
		}

		private void UpdateToolTipSettings()
		{
			ToolTipSettings ts = _toolTipSettings;
			// Built-in styles pick a gradient by style, leaving unlisted styles with the previous
			// gradient, and reset the other defaults; the Custom style takes every default from
			// RibbonStyle, with the background made opaque.
			if (this.VisualStyle != VisualStyle.Custom)
			{
				switch (this.VisualStyle)
				{
					case VisualStyle.Office2007Black:
					case VisualStyle.Office2010Black:
					case VisualStyle.Windows7:
						ts.DefaultGradient = ToolTipGradient.Vista;
						break;
					case VisualStyle.Office2007Blue:
					case VisualStyle.Office2010Blue:
						ts.DefaultGradient = ToolTipGradient.Blue;
						break;
					case VisualStyle.Office2007Silver:
					case VisualStyle.Office2010Silver:
						ts.DefaultGradient = ToolTipGradient.Silver;
						break;
					default:
						break;
				}
				ts.DefaultFont = this.Font;
				ts.ResetDefaultBackColor();
				ts.ResetDefaultForeColor();
				ts.ResetDefaultBorderColor();
				ts.ResetDefaultBorder();
				ts.ResetDefaultShadow();
				ts.ResetDefaultRoundedCorners();
				ts.ResetDefaultUseFading();
				return;
			}

			RibbonStyle rs = this.RibbonStyle;
			ts.DefaultGradient = (ToolTipGradient)rs.ConstSet[StyleConst.TooltipGradient];
			ts.DefaultFont = rs.FontSet[StyleFont.Tooltip].GetFont(this.Font);
			ts.DefaultBackColor = Util.MakeOpaque(rs.ColorSet[StyleColor.TooltipBackground]);
			ts.DefaultForeColor = rs.ColorSet[StyleColor.TooltipText];
			ts.DefaultBorderColor = rs.ColorSet[StyleColor.TooltipBorder];
			ts.DefaultBorder = rs.FlagSet[StyleFlag.TooltipBorder];
			ts.DefaultShadow = rs.FlagSet[StyleFlag.TooltipShadow];
			ts.DefaultRoundedCorners = rs.FlagSet[StyleFlag.TooltipRoundedCorners];
			ts.DefaultUseFading = rs.FlagSet[StyleFlag.TooltipUseFading];
		}

		private void UpdateRibbonLayoutInner()
		{
			// The inner width is the parent client width minus horizontal padding; the height
			// comes from the ribbon's own layout.
			Size ps = _parentControl.ClientSize;
			ps.Width -= _parentControl.Padding.Horizontal;
			ps.Height -= _parentControl.Padding.Vertical;
			this.StretchRibbon(ps.Width);
			// The groups are measured at their natural width; the ribbon then spans the control (the element view
			// fits its element to the control only when the control is resized).
			if (this.XRibbon.Width != ps.Width && ps.Width > 0)
			{
				this.XRibbon.Width = ps.Width;
				using (Graphics g = CreateGraphics())
					this.XRibbon.Layout(g);
			}
			ps.Height = this.XRibbon.Height;
			this.ClientSize = ps;
		}

		private void DrawGlassBackground(Graphics g, VisualStyle vs)
		{
			// Uses the header area's background image, or a colored tab-area image when the
			// selected visible tab, or its contextual group, has a non-default color.
			XRibbon xr = this.XRibbon;
			Style style = xr.Theme[RibbonStyles.RibbonHeaderArea];
			Image tac = style.BackImage;
			RibbonTabColor color = RibbonTabColor.Default;
			XRibbonTab tab = xr.SelectedTab;
			if (tab != null && tab.Visible)
			{
				color = tab.TabColor;
				if (color == RibbonTabColor.Default)
				{
					RibbonContextualTabGroup rg = tab.RibbonItem.Owner as RibbonContextualTabGroup;
					if (rg != null)
						color = rg.XTabGroup.TabColor;
				}
			}
			if (color != RibbonTabColor.Default)
			{
				tac = ThemeImages.GetInstance(vs).GetTabArea(color);
			}
			// Drawn across the full client width below the form's glass caption; one pixel taller
			// for styles failing RibbonUtil.Is2007Style.
			Rectangle rect = GetBounds(_tabArea.Parent);
			rect.X = 0;
			rect.Y = _ribbonForm.GlassCaptionHeight;
			rect.Width = this.ClientRectangle.Width;
			if (!RibbonUtil.Is2007Style(vs))
				rect.Height += 1;
			Element.RenderImage(g, tac, rect,
				style.BackImageScaling, style.BackImageAlignment,
				false, Rtl, true);
		}

		/// <summary>
		/// Zeroes the caption's left panel width; with the header row hidden only the contextual
		/// header width is zeroed, otherwise the header area is marked for layout and each
		/// contextual group and its tab area get width -1.
		/// </summary>
		internal void ResetTabGroupLayout()
		{
			// reset contextual area width cache
			this.XRibbon.WindowCaption.LeftPanel.Width = 0;
			if (HideTabHeaderRow)
			{
				_contextualHeaderArea.Width = 0;
				return;
			}
			_contextualHeaderArea.SetFlags(Element.ElementFlags.DoLayout, true);
			foreach (RibbonContextualTabGroup tabGroup in _tabGroups)
			{
				XRibbonContextualTabGroup cg = tabGroup.XTabGroup;
				cg.Width = -1;
				cg.TabArea.Width = -1;
				for (int j = 0; j < tabGroup.Tabs.Count; j++)
				{
					tabGroup.Tabs[j].XRibbonTab.UpdateSizing(Util.Scale(20));
				}
			}
		}

		/// <summary>
		/// One candidate reduction for a group: Sizing is the sizing it was measured at, Delta the
		/// width saved against Full. Lower Sizing values sort first; within a sizing, non-collapsed
		/// entries with larger savings come first, and collapsed entries run from the highest group
		/// index down.
		/// </summary>
		private class GroupWidthInfo : IComparable<GroupWidthInfo>
		{
			internal GroupWidthInfo(int index, GroupSizing sizing, int delta)
			{
				_index = index;
				_sizing = sizing;
				_delta = delta;
			}

			#region IComparable<GroupWidthInfo> Members

			/// <summary>
			/// Two Medium entries with deltas 30 and 10 sort as 30 first; two Collapsed entries for
			/// groups 1 and 4 sort as group 4 first.
			/// </summary>
			int IComparable<GroupWidthInfo>.CompareTo(GroupWidthInfo other)
			{
				if (_sizing < other._sizing)
					return -1;
				if (_sizing > other._sizing)
					return 1;
				if (_sizing != GroupSizing.Collapsed)
				{
					if (_delta > other._delta)
						return -1;
					if (_delta < other._delta)
						return 1;
				}
				else
				{
					if (_index > other._index)
						return -1;
					if (_index < other._index)
						return 1;
				}
				return 0;
			}

			#endregion

			internal int Index
			{
				get
				{
					return _index;
				}
			}

			internal GroupSizing Sizing
			{
				get
				{
					return _sizing;
				}
			}

			internal int Delta
			{
				get
				{
					return _delta;
				}
			}

			internal int _index;
			internal GroupSizing _sizing;
			internal int _delta;
		}

		/// <summary>
		/// Fits the selected tab into clientWidth, then trims tab header padding. With no selected
		/// tab, or one without groups, the ribbon just lays out at full width; otherwise groups
		/// start at Full and, if too wide, are measured at smaller sizings, recording each real
		/// saving, and enough reductions to fit are applied.
		/// </summary>
		private void StretchRibbon(int clientWidth)
		{
			XRibbon xribbon = this.XRibbon;

			XRibbonTab xt = xribbon.SelectedTab;
			if (xt != null)
			{
				// An open tab popup is closed, and a tab being switched while minimized is
				// deselected; either way no tab is laid out as selected here.
				if (xt.TabPopup != null && xt.TabPopup.IsDroppedDown)
				{
					CloseAllPopups();
					xt = null;
				}
				else if (_flags[FLAG_InSelTabChanging])
				{
					xribbon.DeselectHiddenTab(xt);
					xt = null;
				}
			}

			ElementList tabs = xribbon.Tabs;
			bool rtl = this.Rtl;

			xribbon.HideShevron();
			xribbon.UpdateQatCellWidths();
			// Tab headers start from full padding with text shown; the trimming at the end may
			// reduce both.
			_tabPadding = Util.Scale(12);
			_flags[FLAG_HideTabText] = false;

			for (int i = 0; i < tabs.Count; i++)
			{
				((XRibbonTab)tabs[i]).UpdateSizing(_tabPadding, _flags[FLAG_HideTabText]);
			}

			// One Graphics object serves every measurement pass.
			using (Graphics g = CreateGraphics())
			{
				// only fill in in this special case
				if (xt == null || xt.Groups.Count == 0)
				{
					xribbon.Width = clientWidth;
					xribbon.Height = -1;
					if (xt != null)
						xt.RefreshGroups();
					xribbon.Layout(g);
				}
				else
				{
					int availableWidth = clientWidth;
					// For a minimized ribbon the popup starts at the parent's inner left (right
					// for right-to-left), is shortened by any part off the working area, capped at
					// TabPopupWidth and never below 100 units. Width 1200 starting at X 900 with
					// the working area ending at 1920 gives 1200 + 1920 - 900 - 1200 = 1020.
					if (xribbon.IsHidden)
					{
						Control parent = _parentControl;
						Point pt = new Point(rtl ? parent.ClientRectangle.Width - parent.Padding.Right : parent.Padding.Left, 0);
						// A form with RightToLeftLayout mirrors client coordinates, so X is
						// flipped before converting to screen.
						if (parent is Form && ((Form)parent).RightToLeftLayout)
						{
							pt.X = parent.ClientRectangle.Width - pt.X;
						}
						pt = parent.PointToScreen(pt);
						Rectangle r = Screen.FromControl(this).WorkingArea;

						if (!rtl)
						{
							if (pt.X < r.Left)
							{
								availableWidth += pt.X - r.Left;
								pt.X = r.Left;
								if (availableWidth < Util.Scale(100))
									availableWidth = Util.Scale(100);
							}

							if (_tabPopupWidth > 0)
							{
								int x = Util.Scale(_tabPopupWidth);
								if (x < availableWidth)
									availableWidth = x;
							}

							if (pt.X + availableWidth > r.Right)
							{
								availableWidth += r.Right - pt.X - availableWidth;
								if (availableWidth < Util.Scale(100))
									availableWidth = Util.Scale(100);
							}
						}
						else
						{
							if (pt.X > r.Right)
							{
								availableWidth += r.Right - pt.X;
								pt.X = r.Right;
								if (availableWidth < Util.Scale(100))
									availableWidth = Util.Scale(100);
							}

							if (_tabPopupWidth > 0)
							{
								int x = Util.Scale(_tabPopupWidth);
								if (x < availableWidth)
									availableWidth = x;
							}

							if (pt.X - availableWidth < r.Left)
							{
								availableWidth += pt.X - availableWidth - r.Left;
								if (availableWidth < Util.Scale(100))
									availableWidth = Util.Scale(100);
							}
						}
					}

					availableWidth -= 2; // borders of the tab popup window

					List<XRibbonGroup> groups = xt.Groups;
					int groupCount = groups.Count;
					// Every group is reset to Full so measuring begins from the widest
					// arrangement.
					for (int i = 0; i < groupCount; i++)
					{
						groups[i].Sizing = GroupSizing.Full;
					}
					xt.RefreshGroups();

					// layout tab
					int sum = LayoutTab(g, xt);
					// sum is the groups' total width at Full sizing.
					if (sum > availableWidth)
					{
						List<GroupWidthInfo> ranged = new List<GroupWidthInfo>();

						bool reduced = false;
						int[] maxs = new int[groupCount];
						// Starts true for every group and is cleared for any group whose content
						// area holds a visible element; only those groups take part in steps 1 to
						// 4. maxs keeps each group's Full width.
						BitArray fCanBeCollapsed = new BitArray(groupCount, true);
						bool hasGalleries = false;

						for (int i = 0; i < groupCount; i++)
						{
							// GetElementAt(i) is the group's laid-out element; its width at Full
							// is the baseline for every saving.
							maxs[i] = xt.GetElementAt(i).Width;
							ElementList els = groups[i].ContentArea.Children;
							for (int j = 0; j < els.Count; j++)
							{
								Element e = els[j];
								if (e.Visible)
									fCanBeCollapsed[i] = false;
								// Collapsed-galleries sizing is tried only when some group holds a
								// gallery that can appear expanded.
								if (e is XRibbonGallery && ((XRibbonGallery)e).CanAppearExpanded)
									hasGalleries = true;
							}
						}

						// With RestrictedGroupSizing only Full and Collapsed are used: every group
						// is measured collapsed and its saving recorded.
						if (_flags[FLAG_RestrictedGroupSizing])
						{
							reduced = true;
							for (int i = 0; i < groupCount; i++)
							{
								groups[i].Sizing = GroupSizing.Collapsed;
							}
							xt.RefreshGroups();
							LayoutTab(g, xt);
							for (int i = 0; i < groupCount; i++)
							{
								AddWidthInfo(xt, i, ranged, maxs);
							}
						}
						else
						{
							// 1. shrink varying groups
							for (int i = 0; i < groupCount; i++)
							{
								if (!fCanBeCollapsed[i])
								{
									groups[i].Sizing = GroupSizing.TrimGroupCaption;
								}
							}
							// Each step measures all candidate groups at the new sizing, records
							// those that save more than before, and the next step runs only while
							// the total still exceeds the available width.
							sum = LayoutTab(g, xt);
							for (int i = 0; i < groupCount; i++)
							{
								if (!fCanBeCollapsed[i])
								{
									AddWidthInfo(xt, i, ranged, maxs);
								}
							}

							if (sum > availableWidth)
							{
								// 2. shrink varying groups to medium size
								for (int i = 0; i < groupCount; i++)
								{
									if (!fCanBeCollapsed[i])
									{
										groups[i].Sizing = GroupSizing.Medium;
									}
								}
								sum = LayoutTab(g, xt);
								for (int i = 0; i < groupCount; i++)
								{
									if (!fCanBeCollapsed[i])
									{
										AddWidthInfo(xt, i, ranged, maxs);
									}
								}

								if (sum > availableWidth)
								{
									// 3. shrink varying groups to small size
									for (int i = 0; i < groupCount; i++)
									{
										if (!fCanBeCollapsed[i])
										{
											groups[i].Sizing = GroupSizing.Small;
										}
									}
									sum = LayoutTab(g, xt);
									for (int i = 0; i < groupCount; i++)
									{
										if (!fCanBeCollapsed[i])
										{
											AddWidthInfo(xt, i, ranged, maxs);
										}
									}

									if (sum > availableWidth)
									{
										// 4. if there are galleries, try collapsing them
										if (hasGalleries)
										{
											for (int i = 0; i < groupCount; i++)
											{
												if (!fCanBeCollapsed[i])
												{
													groups[i].Sizing = GroupSizing.CollapsedGalleries;
												}
											}
											sum = LayoutTab(g, xt);
											for (int i = 0; i < groupCount; i++)
											{
												if (!fCanBeCollapsed[i])
												{
													AddWidthInfo(xt, i, ranged, maxs);
												}
											}
										}

										if (sum > availableWidth)
										{
											// 5. collapse all groups
											reduced = true;
											for (int i = 0; i < groupCount; i++)
											{
												groups[i].Sizing = GroupSizing.Collapsed;
											}
											xt.RefreshGroups();
											LayoutTab(g, xt);
											for (int i = 0; i < groupCount; i++)
											{
												AddWidthInfo(xt, i, ranged, maxs);
											}
										}
									}
								}
							}
						}

						// Reductions are taken in sorted order until the total fits; a group's
						// earlier delta is added back before its new one is subtracted. With sum
						// 1000 and width 900, A at 50 gives 950, then A at 120 gives 950 + 50 -
						// 120 = 880 and stops; untouched groups stay Full.
						ranged.Sort();
						GroupSizing[] sizings = new GroupSizing[groupCount];
						int[] deltas = new int[groupCount];
						for (int i = 0; i < groupCount; i++)
						{
							// defaults
							sizings[i] = GroupSizing.Full;
							deltas[i] = 0;
						}
						for (int i = 0; i < ranged.Count; i++)
						{
							GroupWidthInfo gi = ranged[i];
							int ind = gi.Index;
							sum += deltas[ind] - gi.Delta; // never reduce width twice
							deltas[ind] = gi.Delta;
							sizings[ind] = gi.Sizing;
							if (sum <= availableWidth)
								break;
						}
						// Final sizings are applied to every group, including those left at Full.
						for (int i = 0; i < groupCount; i++)
						{
							groups[i].Sizing = sizings[i];
						}
						// Groups are refreshed again only when a collapse pass ran.
						if (reduced)
							xt.RefreshGroups();
					}

					// A popup tab is laid out again without width or height constraints once
					// sizings are final.
					if (xt.TabPopup != null)
					{
						xribbon.Width = -1;
						xribbon.Height = -1;
						xribbon.Layout(g);
					}
				}
			}

			// Measures header overflow: visCount adds two padding sides per visible regular tab,
			// while visible contextual tabs add width but no sides.
			int tabsWidth = 0;
			int visCount = 0;
			for (int i = 0; i < tabs.Count; i++)
			{
				XRibbonTab xtab = (XRibbonTab)tabs[i];
				if (xtab.Visible)
				{
					visCount += 2; // left and right padding
					tabsWidth += xtab.Width;
				}
			}
			foreach (RibbonContextualTabGroup tabGroup in _tabGroups)
			{
				if (tabGroup.Visible)
				{
					for (int j = 0; j < tabGroup.Tabs.Count; j++)
					{
						XRibbonTab xtab = tabGroup.Tabs[j].XRibbonTab;
						if (xtab.Visible)
						{
							tabsWidth += xtab.Width;
						}
					}
				}
			}
			// TabAreaWidth is the room for tab headers, so a positive result is overflow.
			tabsWidth -= xribbon.TabAreaWidth;
			if (tabsWidth > 0)
			{
				xribbon.HideShevron();
				// Overflow that fits in the padding removable down to 4 units per side is shared
				// among the sides, rounded up by one. With Util.Scale(n) equal to n, 3 tabs give 6
				// sides; overflow 20 ≤ 8 × 6, padding 12 − 20/6 = 9, and 20 > (12 − 9) × 6 = 18
				// lowers it to 8. Larger overflow uses 4 and hides text.
				if (tabsWidth <= (Util.Scale(12) - Util.Scale(4)) * visCount)
				{
					// distribute trimming among visible tabs
					_tabPadding -= tabsWidth / visCount;
					if (tabsWidth > (Util.Scale(12) - _tabPadding) * visCount)
						_tabPadding -= 1;
				}
				else
				{
					// minimum padding, hide text
					_tabPadding = Util.Scale(4);
					_flags[FLAG_HideTabText] = true;
				}
				for (int i = 0; i < tabs.Count; i++)
					((XRibbonTab)tabs[i]).UpdateSizing(_tabPadding, _flags[FLAG_HideTabText]);
			}
		}

		/// <summary>
		/// Without a popup the whole ribbon is laid out unconstrained and the content width
		/// returned; with a popup the pane is laid out at a fixed height (ContentAreaHeight for
		/// Custom, else 102 units), marked dirty, laid out again and its width returned.
		/// InLayoutTab is raised throughout.
		/// </summary>
		int LayoutTab(Graphics g, XRibbonTab xTab)
		{
			_flags[FLAG_InLayoutTab] = true;
			int result;
			XRibbon xRibbon = this.XRibbon;
			if (xTab.TabPopup == null)
			{
				xRibbon.Width = -1;
				xRibbon.Height = -1;
				xRibbon.Layout(g);
				result = xTab.Content.Width;
			}
			else
			{
				XRibbonDropDownPane pane = xTab.TabPopup.DropDownPane;
				pane.Width = -1;
				if (CustomStyle)
				{
					pane.Height = RibbonStyle.ConstSet[StyleConst.ContentAreaHeight];
				}
				else
				{
					pane.Height = Util.Scale(102);
				}
				pane.Layout(g);
				pane.SetDirty();
				pane.Layout(g);
				result = pane.Width;
			}
			_flags[FLAG_InLayoutTab] = false;
			return result;
		}

		/// <summary>
		/// Records a reduction only when the group is visible, narrower than its Full width, and
		/// saves more than any entry already recorded for it. Full 200: caption trimming at 180
		/// adds delta 20, Medium at 180 adds nothing, Small at 150 adds delta 50.
		/// </summary>
		void AddWidthInfo(XRibbonTab xTab, int index, List<GroupWidthInfo> ranged, int[] maxs)
		{
			XRibbonGroup xg = xTab.Groups[index];
			if (!xg.Visible)
				return;

			bool fQualify = true;
			int difference = maxs[index] - xTab.GetElementAt(index).Width;
			if (difference > 0)
			{
				fQualify = false;
				for (int j = 0; j < ranged.Count; j++)
				{
					GroupWidthInfo gi = ranged[j];
					if (gi.Index == index && gi.Delta >= difference)
					{
						fQualify = true;
						break;
					}
				}
			}
			if (!fQualify)
				ranged.Add(new GroupWidthInfo(index, xg.Sizing, difference));
		}

		internal void UpdateLastSelectedTabIndex()
		{
			// Negative indices mean no selection and are ignored, so the last real selection is
			// kept.
			int ind = this.XRibbon.SelectedTabIndex;
			if (ind >= 0)
			{
				_lastSelectedTabIndex = ind;
			}
		}

		internal void SelectLastSelectedTab()
		{
			// Decodes the index over regular tabs followed by each contextual group's tabs: with 3
			// regular tabs and groups of 2 tabs each, index 5 is the first tab of the second
			// group. A hidden, unclickable or out-of-range target falls back to the first visible
			// tab.
			int ind = _lastSelectedTabIndex;
			if (ind >= 0)
			{
				if (ind < _tabs.Count)
				{
					RibbonTab tab = _tabs[ind];
					if (tab.Visible && tab.Clickable)
					{
						SelectedTab = tab;
						return;
					}
				}
				else
				{
					ind -= _tabs.Count;
					for (int i = 0; i < _tabGroups.Count; i++)
					{
						RibbonContextualTabGroup cg = _tabGroups[i];
						RibbonTabCollection cgt = cg.Tabs;
						if (ind < cgt.Count)
						{
							if (cg.Visible)
							{
								RibbonTab tab = cgt[ind];
								if (tab.Visible && tab.Clickable)
								{
									SelectedTab = tab;
									return;
								}
							}
							break;
						}
						else
						{
							ind -= cgt.Count;
						}
					}
				}
			}
			SelectFirstVisibleTab(null);
		}

		internal void SelectFirstVisibleTab(RibbonTab excludedTab)
		{
			// Does nothing during initialization; picks the first visible, clickable tab other
			// than excludedTab, regular tabs before tabs of visible contextual groups, and with
			// none available clears the selection and refreshes the old tab's content.
			if (Initializing)
				return;

			XRibbon xribbon = this.XRibbon;
			XRibbonTab xt = xribbon.SelectedTab;

			for (int i = 0; i < _tabs.Count; i++)
			{
				RibbonTab tab = _tabs[i];
				if (tab != excludedTab && tab.Visible && tab.Clickable)
				{
					xribbon.SelectTab(tab.XRibbonTab, xt);
					return;
				}
			}
			for (int j = 0; j < _tabGroups.Count; j++)
			{
				RibbonContextualTabGroup g = _tabGroups[j];
				if (g.Visible)
				{
					for (int k = 0; k < g.Tabs.Count; k++)
					{
						RibbonTab tab = g.Tabs[k];
						if (tab != excludedTab && tab.Visible && tab.Clickable)
						{
							xribbon.SelectTab(tab.XRibbonTab, xt);
							return;
						}
					}
				}
			}
			if (xt != null)
			{
				xribbon.SelectTab(null, xt);
				xt.UpdateTabContent();
			}
		}

		/// <summary>
		/// Builds the ordered list of selectable tabs and moves from the checked tab; returns false
		/// when minimized, when nothing is checked or selectable, or at either end without
		/// rewindAfterEnd.
		/// </summary>
		internal bool SelectNextTab(bool forward, bool rewindAfterEnd)
		{
			CloseAllPopups();
			if (this.Minimized)
				return false;

			ArrayList tabList = new ArrayList(_tabs.Count + _tabGroups.Count);
			int checkedIndex = -1;
			bool regularTabChecked = false;
			for (int i = 0; i < _tabs.Count; i++)
			{
				RibbonTab tab = _tabs[i];
				bool chk = false;
				if (tab.XRibbonTab.Checked)
				{
					// checkedIndex is the list position the checked tab has, or would have were it
					// selectable, which is the position of the next selectable tab.
					checkedIndex = tabList.Count;
					chk = true;
				}
				if (tab.Visible && tab.Clickable)
				{
					if (chk)
						regularTabChecked = true;
					tabList.Add(tab);
				}
			}
			for (int i = 0; i < _tabGroups.Count; i++)
			{
				RibbonContextualTabGroup group = _tabGroups[i];
				for (int j = 0; j < group.Tabs.Count; j++)
				{
					RibbonTab tab = group.Tabs[j];
					bool chk = false;
					if (tab.XRibbonTab.Checked)
					{
						checkedIndex = tabList.Count;
						chk = true;
					}
					if (group.Visible && tab.Visible && tab.Clickable)
					{
						if (chk)
							regularTabChecked = true;
						tabList.Add(tab);
					}
				}
			}

			if ((checkedIndex < 0) || (tabList.Count == 0))
				return false;
			// When the checked tab is not in the list, forward movement is offset so it lands on
			// the following tab: A selectable, B checked but hidden, C selectable gives [A, C];
			// checkedIndex 1 becomes 0, then 1, selecting C.
			if (!regularTabChecked)
			{
				if (forward)
				{
					checkedIndex--;
				}
				else
				{
					if (checkedIndex < tabList.Count)
						checkedIndex++;
				}
			}
			if (forward)
			{
				checkedIndex++;
				if (checkedIndex == tabList.Count)
				{
					if (!rewindAfterEnd)
						return false;
					checkedIndex = 0;
				}
			}
			else
			{
				checkedIndex--;
				if (checkedIndex < 0)
				{
					if (!rewindAfterEnd)
						return false;
					checkedIndex = tabList.Count - 1;
				}
			}
			SelectedTab = (RibbonTab)tabList[checkedIndex];
			return true;
		}

		/// <summary>
		/// Lists key-tip owners for the root level; a full-size, open application menu replaces
		/// everything with its left pane. With the header row hidden the selected tab's own
		/// elements follow the QAT and toolbars unless minimized; otherwise the tab headers,
		/// contextual tab headers and config toolbar follow.
		/// </summary>
		void IKeyTipGenerator.EnumerateElements(List<IKeyTipOwner> list)
		{
			XRibbon r = this.XRibbon;

			if (HideTabHeaderRow)
			{
				if (_appMenu.Visible)
				{
					if (_appMenu.XRibbonAppMenu.IsFullSize && _appMenu.XRibbonAppMenu.IsDroppedDown)
					{
						RibbonUtil.EnumKeyTipElements(list, this.XRibbon.AppMenu.XRibbonAppMenuPane.LeftPane.Children);
						return;
					}
					else
					{
						list.Add(r.AppMenu);
					}
				}
				if (_qat.Visible)
				{
					RibbonUtil.EnumKeyTipElements(list, r.Qat.Children);
					if (r.QatShevronVisible)
					{
						list.Add(r.QatShevron);
					}
				}
				if (_topToolBar.Visible)
				{
					RibbonUtil.EnumKeyTipElements(list, r.TopToolBar.Children);
				}
				if (_bottomToolBar.Visible)
				{
					RibbonUtil.EnumKeyTipElements(list, r.BottomToolBar.Children);
				}

				if (!this.Minimized)
				{
					XRibbonTab xt = this.XRibbon.SelectedTab;
					if (xt != null)
					{
						((IKeyTipGenerator)xt).EnumerateElements(list);
					}
				}
				return;
			}

			if (_appMenu.Visible)
			{
				if (_appMenu.XRibbonAppMenu.IsFullSize && _appMenu.XRibbonAppMenu.IsDroppedDown)
				{
					RibbonUtil.EnumKeyTipElements(list, this.XRibbon.AppMenu.XRibbonAppMenuPane.LeftPane.Children);
					return;
				}
				else
				{
					list.Add(r.AppMenu);
				}
			}

			if (_qat.Visible)
			{
				RibbonUtil.EnumKeyTipElements(list, r.Qat.Children);
				if (r.QatShevronVisible)
				{
					list.Add(r.QatShevron);
				}
			}
			if (_topToolBar.Visible)
			{
				RibbonUtil.EnumKeyTipElements(list, r.TopToolBar.Children);
			}
			if (_bottomToolBar.Visible)
			{
				RibbonUtil.EnumKeyTipElements(list, r.BottomToolBar.Children);
			}

			for (int i = 0; i < _tabs.Count; i++)
			{
				XRibbonTab xt = _tabs[i].XRibbonTab;
				if (xt.Visible)
				{
					list.Add(xt);
				}
			}

			for (int i = 0; i < _tabGroups.Count; i++)
			{
				RibbonContextualTabGroup rg = _tabGroups[i];
				if (rg.Visible)
				{
					RibbonTabCollection rt = rg.Tabs;
					for (int j = 0; j < rt.Count; j++)
					{
						XRibbonTab xt = rt[j].XRibbonTab;
						if (xt.Visible)
						{
							list.Add(xt);
						}
					}
				}
			}

			if (_configToolBar.Visible)
			{
				RibbonUtil.EnumKeyTipElements(list, r.ConfigToolBar.Children);
			}
		}

		/// <summary>
		/// The ribbon has no popup to close when its level is left.
		/// </summary>
		void IKeyTipGenerator.ClosePopup()
		{

		}

		internal TipSourceKey TipSourceKey
		{
			get
			{
				return _tipSourceKey;
			}
			set
			{
				_tipSourceKey = value;
			}
		}

		internal bool HandleAltKeyDown()
		{
			// Returns at once while this Alt press is already recorded, so key repeats do nothing;
			// a pressed mouse button cancels tips for the press. In NoSysKeyUp mode the press
			// toggles tips itself and true is returned; otherwise it only arms the delay timer.
			if (_flags[FLAG_AltDown])
				return false;

			_flags[FLAG_NoTipsOnAltUp] = Control.MouseButtons != MouseButtons.None;

			if (_flags[FLAG_NoSysKeyUp])
			{
				if (KeyTipsVisible)
				{
					// this branch is activated on ALT / BACK sequence
					if (!_flags[FLAG_AltDown])
					{
						DispatchHideKeyTips(true, true);
					}
				}
				else
				{
					_flags[FLAG_AltDown] = true;
					_tipSourceKey = TipSourceKey.None;
					ShowRootKeyTips();
				}
				return true;
			}

			// The timer starts only for a positive delay with no mouse button down; with a delay
			// of 0 the tips wait for HandleAltKeyUp.
			if (!KeyTipsVisible && RibbonUtil.CanProcessMnemonic(this))
			{
				CloseAllPopups();
				_flags[FLAG_AltDown] = true;

				if (_altKeyPressDelay > 0 && !_flags[FLAG_NoTipsOnAltUp])
				{
					if (_ktTimer == null)
					{
						_ktTimer = new Timer();
						_ktTimer.Interval = _altKeyPressDelay;
						_ktTimer.Tick += new EventHandler(ktTimer_Tick);
					}
					_ktTimer.Enabled = true;
				}
			}
			return false;
		}

		/// <summary>
		/// Clears the recorded Alt press and stops any pending timer.
		/// </summary>
		internal void ResetAltKeyDown()
		{
			_flags[FLAG_AltDown] = false;
			StopKeyTipTimer();
		}

		internal void StopKeyTipTimer()
		{
			if (_ktTimer != null)
				_ktTimer.Enabled = false;
		}

		private void ktTimer_Tick(object sender, EventArgs e)
		{
			// The tick disables the timer and shows tips only if Alt is still down; a mouse button
			// pressed meanwhile cancels tips for this press instead.
			_ktTimer.Enabled = false;
			if (_flags[FLAG_AltDown] && !_flags[FLAG_NoTipsOnAltUp])
			{
				_tipSourceKey = TipSourceKey.Alt;
				if (Control.MouseButtons != MouseButtons.None)
				{
					NoTipsOnAltUp();
				}
				else
				{
					ShowRootKeyTips();
				}
			}
		}

		internal void HandleAltKeyUp()
		{
			// On release, a press HandleAltKeyDown did not record, for example because tips were
			// already showing, hides them; zero delay, or a still-pending timer because Alt was
			// released early, shows them now. Both flags are reset regardless.
			if (!_flags[FLAG_NoSysKeyUp])
			{
				_tipSourceKey = TipSourceKey.None;
				if (!_flags[FLAG_AltDown])
				{
					DispatchHideKeyTips(true, true);
				}
				else if (_altKeyPressDelay == 0)
				{
					ShowRootKeyTips();
				}
				else if (_ktTimer != null && _ktTimer.Enabled)
				{
					_ktTimer.Enabled = false;
					ShowRootKeyTips();
				}
			}
			_flags[FLAG_NoTipsOnAltUp] = false;
			_flags[FLAG_AltDown] = false;
		}

		internal void HandleF10KeyDown()
		{
			// In NoSysKeyUp mode F10 shows tips if none show and hides tips started by another
			// key; otherwise the first F10 since HandleF10KeyUp toggles and repeats are ignored.
			_flags[FLAG_NoTipsOnAltUp] = false;
			if (_flags[FLAG_NoSysKeyUp])
			{
				// this branch is activated on BACK / F10 sequence
				if (!KeyTipsVisible)
				{
					_tipSourceKey = TipSourceKey.F10;
					ShowRootKeyTips();
				}
				else if (_tipSourceKey != TipSourceKey.F10)
				{
					DispatchHideKeyTips(true, true);
				}
			}
			else
			{
				if (_tipSourceKey != TipSourceKey.F10)
				{
					_tipSourceKey = TipSourceKey.F10;
					if (!KeyTipsVisible)
						ShowRootKeyTips();
					else
						DispatchHideKeyTips(true, true);
				}
			}
		}

		internal void HandleF10KeyUp()
		{
			_tipSourceKey = TipSourceKey.None;
		}

		/// <summary>
		/// Forgets the sink without disposing it; the next ShowKeyTipEventSink creates a new one.
		/// </summary>
		internal void DetachKte()
		{
			_kte = null;
		}

		private void ShowRootKeyTips()
		{
			// Root tips appear only with no level shown, no cancelled press,
			// RibbonUtil.CanProcessMnemonic allowing it and no mouse button down; popups are
			// closed first.
			if (_ktStack.Count == 0 && !_flags[FLAG_NoTipsOnAltUp] && RibbonUtil.CanProcessMnemonic(this) && Control.MouseButtons == MouseButtons.None)
			{
				CloseAllPopups();
				_ktWinCount = 0;
				ShowKeyTips(this);
			}
		}

		private List<Control> GetActiveChain()
		{
			// Follows ActiveControl from the form's active control down through nested containers;
			// null when nothing is active.
			Control c = null;
			Form f = this.FindForm();
			if (f != null)
			{
				c = f.ActiveControl;
			}
			if (c == null)
			{
				return null;
			}
			List<Control> list = new List<Control>();
			list.Add(c);
			while (c is IContainerControl)
			{
				c = ((IContainerControl)c).ActiveControl;
				if (c != null)
					list.Add(c);
			}
			return list;
		}

		internal bool ShowKeyTips(IKeyTipGenerator ktg)
		{
			// Starts a level only when none is prepared; the generator is pushed and tips shown
			// only if some owner produced a tip, so the result tells whether the level opened.
			if (_ktWinCount == 0)
			{
				_typedKeys = string.Empty;
				_ktList.Clear();
				ktg.EnumerateElements(_ktList);
				PrepareKeyTipsFromList();
				if (_ktWinCount > 0)
				{
					_ktStack.Add(ktg);
					ShowKeyTipEventSink();
					ShowAllKeyTips();
					return true;
				}
			}
			return false;
		}

		private void ShowKeyTipEventSink()
		{
			_activeControlChain = GetActiveChain();
			// The sink is added to the host control of the first tip's owner and focused so
			// keystrokes reach it; the active chain is saved before focus moves.
			Control Control = ((Element)(_ktWindows[0].Owner)).HostControl;
			if (_kte == null)
				_kte = new KeyTipEventSink(this);
			else
				_kte.Parent = null;
			Control.Controls.Add(_kte);
			_kte.Show();
			_kte.Active = true;
			_kte.Focus();

			// For a ribbon on an MDI child ribbon form, moving or resizing the MDI parent ends
			// key-tip mode.
			if (Control is C1Ribbon)
			{
				C1RibbonForm c1RibbonForm = Control.FindForm() as C1RibbonForm;
				if (c1RibbonForm != null && c1RibbonForm.IsMdiChild)
				{
					_mdiParent = c1RibbonForm.MdiParent;
					if (_mdiParent != null)
					{
						_mdiParent.Move += new EventHandler(MdiParent_MoveSize);
						_mdiParent.Resize += new EventHandler(MdiParent_MoveSize);
					}
				}
			}
		}

		internal bool HidingKeyTip
		{
			get
			{
				return _flags[FLAG_HidingKeyTip];
			}
		}

		internal void HideKeyTips(bool moveFocus)
		{
			// The saved chain is restored only if the form is visible, undisposed and the
			// application active, and only while each control is still inside its parent;
			// otherwise focus goes to the sink's parent when moveFocus is set. The stack is left
			// for the caller.
			if (_ktStack.Count > 0)
			{
				if (_mdiParent != null)
				{
					_mdiParent.Move -= new EventHandler(MdiParent_MoveSize);
					_mdiParent.Resize -= new EventHandler(MdiParent_MoveSize);
					_mdiParent = null;
				}

				Control oldCtrl = null;
				if (_kte != null && _kte.Visible)
				{
					bool restored = false;
					_flags[FLAG_HidingKeyTip] = true;
					if (_activeControlChain != null)
					{
						Form f = this.FindForm();
						if (f != null && f.Visible && !f.IsDisposed && Util.IsAppActive(f.Handle))
						{
							restored = true;
							IContainerControl parent = f;
							for (int i = 0; i < _activeControlChain.Count; i++)
							{
								Control child = _activeControlChain[i];
								if (!(parent is Control) || !((Control)parent).Contains(child))
								{
									restored = false;
									break;
								}
								parent.ActiveControl = child;
								parent = child as IContainerControl;
							}
						}
						_activeControlChain = null;
					}
					if (!restored)
					{
						oldCtrl = _kte.Parent;
					}
					_kte.Active = false;
					_kte.Hide();
					_flags[FLAG_HidingKeyTip] = false;
				}
				if (moveFocus)
				{
					if (oldCtrl != null)
					{
						oldCtrl.Focus();
					}
					if (BasePopupForm.TopForm != null)
					{
						BasePopupForm.TopForm.Activate();
					}
					else if (_ribbonForm != null)
					{
						Form f = (Form)_ribbonForm;
						if (f.MdiParent != null)
						{
							f.MdiParent.Activate();
						}
						f.Activate();
					}
				}
				// Windows are hidden last to first; the pool is kept for reuse.
				for (int i = _ktWinCount - 1; i >= 0; i--)
					_ktWindows[i].Hide();
				_ktWinCount = 0;
			}
		}

		private void MdiParent_MoveSize(object sender, EventArgs e)
		{
			StopKeyTipMode();
		}

		private IKeyTipGenerator PopKeyTipGenerator()
		{
			IKeyTipGenerator result = null;
			int i = _ktStack.Count - 1;
			if (i >= 0)
			{
				result = _ktStack[i];
				_ktStack.RemoveAt(i);
			}
			return result;
		}

		private void ShowAllKeyTips()
		{
			for (int i = 0; i < _ktWinCount; i++)
			{
				_ktWindows[i].ShowNoActivate();
			}
		}

		private void PrepareKeyTipsFromList()
		{
			// Reuses pooled windows in order and creates new ones as needed; a window counts only
			// when PrepareTip succeeds, so a failed one is reused for the next owner, and owners
			// with empty tips get none.
			for (int i = 0; i < _ktList.Count; i++)
			{
				IKeyTipOwner owner = _ktList[i];
				string tip = owner.GetKeyTip();
				if (tip.Length != 0)
				{
					KeyTipWindow ktw = null;
					if (_ktWinCount < _ktWindows.Count)
						ktw = _ktWindows[_ktWinCount];
					else
					{
						ktw = new KeyTipWindow(this);
						_ktWindows.Add(ktw);
					}
					if (ktw.PrepareTip(owner, tip, ((Element)owner).IsEnabled))
					{
						_ktWinCount++;
					}
				}
			}
		}

		/// <summary>
		/// Leaves key-tip mode without moving focus and drops every level.
		/// </summary>
		internal void StopKeyTipMode()
		{
			if (KeyTipsVisible)
			{
				HideKeyTips(false);
				_ktStack.Clear();
			}
		}

		/// <summary>
		/// Leaves key-tip mode, optionally moving focus; with activateMain it also closes all
		/// popups.
		/// </summary>
		internal void DispatchHideKeyTips(bool moveFocus, bool activateMain)
		{
			if (KeyTipsVisible)
			{
				HideKeyTips(moveFocus);
				_ktStack.Clear();
				if (activateMain && BasePopupForm.TopForm != null)
					BasePopupForm.TopForm.CloseAllPopups();
			}
		}

		internal void DispatchFromKeyTip(char keyChar)
		{
			// Escape closes the current level's popup and reopens the parent level, closing
			// further popups while a parent shows no tips. Letters and digits extend the typed
			// prefix: a full match runs the owner's action and opens the returned level, a partial
			// match filters. Backspace drops one character.
			int key = (int)keyChar;
			switch (key)
			{
				case 27: // ESCAPE
					HideKeyTips(true);
					IKeyTipGenerator ktg = PopKeyTipGenerator();
					if (ktg != null)
					{
						do
						{
							ktg.ClosePopup();
							ktg = PopKeyTipGenerator();
							if (ktg == null)
								break;
						} while (!ShowKeyTips(ktg));
					}
					break;
				default:
					if (char.IsLetterOrDigit(keyChar))
					{
						string test = _typedKeys + new string(keyChar, 1);
						KeyTipWindow next = null;
						KeyTipMatch match = FindKeyTip(test, ref next);
						if (match == KeyTipMatch.Full)
						{
							HideKeyTips(true);
							IKeyTipGenerator child = next.Owner.PerformAction();
							if (child == null || !ShowKeyTips(child))
							{
								// No child level, or one with no tips, ends key-tip mode.
								_ktStack.Clear();
								_flags[FLAG_AltDown] = false;
							}
						}
						else if (match == KeyTipMatch.Partial)
						{
							_typedKeys = test;
							FilterKeyTips();
						}
					}
					else if (key == (int)Keys.Back && _typedKeys.Length > 0)
					{
						// Typed FP plus Backspace leaves F and refilters; another Backspace
						// empties the prefix and shows every prepared tip.
						_typedKeys = _typedKeys.Substring(0, _typedKeys.Length - 1);
						if (_typedKeys.Length == 0)
							ShowAllKeyTips();
						else
							FilterKeyTips();
					}
					break;
			}
		}

		/// <summary>
		/// Compares case-insensitively in the current culture over enabled tips; one exact match is
		/// Full, a second exact match or prefixes only give Partial. With tips F and FP, typing F
		/// is Full for F; with two tips Y1, typing Y1 is Partial.
		/// </summary>
		private KeyTipMatch FindKeyTip(string typedKeys, ref KeyTipWindow fullMatch)
		{
			KeyTipMatch result = KeyTipMatch.None;
			CompareInfo ci = CultureInfo.CurrentCulture.CompareInfo;
			for (int i = 0; i < _ktWinCount; i++)
			{
				KeyTipWindow ktw = _ktWindows[i];
				if (!ktw.KeyTipEnabled)
					continue;

				if (ci.IsPrefix(ktw.KeyTip, typedKeys, CompareOptions.IgnoreCase))
				{
					if (ci.Compare(ktw.KeyTip, typedKeys, CompareOptions.IgnoreCase) == 0)
					{
						if (result != KeyTipMatch.Full)
						{
							result = KeyTipMatch.Full;
							fullMatch = ktw;
						}
						else
						{
							result = KeyTipMatch.Partial;
							break;
						}
					}
					else if (result == KeyTipMatch.None)
					{
						result = KeyTipMatch.Partial;
					}
				}
			}
			return result;
		}

		private void FilterKeyTips()
		{
			CompareInfo ci = CultureInfo.CurrentCulture.CompareInfo;
			// Shows only tips that still start with the typed keys, ignoring case.
			for (int i = 0; i < _ktWinCount; i++)
			{
				KeyTipWindow ktw = _ktWindows[i];
				if (!ci.IsPrefix(ktw.KeyTip, _typedKeys, CompareOptions.IgnoreCase))
				{
					ktw.Hide();
				}
				else
				{
					ktw.ShowNoActivate();
				}
			}
		}

		[UIPermission(SecurityAction.LinkDemand, Window = UIPermissionWindow.AllWindows)]
		protected override bool ProcessMnemonic(char charCode)
		{
			// Handles Alt plus a letter or digit. While tips show the key is claimed so it is not
			// processed twice; with Alt recorded, root tips are prepared unseen and matched: no
			// match releases them, a full match runs the action directly, a partial match shows
			// the sink and filtered tips.
			if (this.SupportsKeyTips && (ModifierKeys & Keys.Alt) != 0 && RibbonUtil.CanProcessMnemonic(this))
			{
				if (char.IsLetterOrDigit(charCode))
				{
					if (_ktStack.Count > 0)
					{
						_tipSourceKey = TipSourceKey.Alt;
						_flags[FLAG_AltDown] = true;
						return true; // the stroke has already been dispatched
					}

					if (!_flags[FLAG_AltDown])
						return false;

					// Resets the count so the root level is prepared from scratch.
					_ktWinCount = 0;
					_tipSourceKey = TipSourceKey.Alt;
					_ktList.Clear();
					((IKeyTipGenerator)this).EnumerateElements(_ktList);
					PrepareKeyTipsFromList();
					if (_ktWinCount > 0)
					{
						string test = new string(charCode, 1);
						KeyTipWindow next = null;
						KeyTipMatch match = FindKeyTip(test, ref next);
						if (match == KeyTipMatch.None)
						{
							_ktWinCount = 0;
							return false;
						}

						// The ribbon is pushed as root before acting, so Escape from a child level
						// can return to it.
						_ktStack.Add(this);
						if (match == KeyTipMatch.Full)
						{
							HideKeyTips(true);
							IKeyTipGenerator child = next.Owner.PerformAction();
							if (child == null || !ShowKeyTips(child))
							{
								_ktStack.Clear();
								_flags[FLAG_AltDown] = false;
							}
						}
						else if (match == KeyTipMatch.Partial)
						{
							ShowKeyTipEventSink();
							_typedKeys = test;
							FilterKeyTips();
						}
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// True if F10 is bound to an item with an enabled, placed element or a visible, enabled
		/// context-menu item.
		/// </summary>
		internal bool ContainsF10AsShortcut()
		{
			for (int i = 0; i < _shortcutKeys.Count; i++)
			{
				if (_shortcutKeys[i] == Keys.F10)
				{
					foreach (XRibbonElement xe in _shortcutItems[i].SyncElements)
					{
						RibbonItem ri = xe.RibbonItem as RibbonItem;
						// && binds tighter than ||: an element qualifies when it has a parent and
						// is enabled, or when its item is a visible, enabled context-menu item.
						if (xe.Parent != null && xe.IsEnabled || _contextMenuItems.Contains(ri) && ri.Visible && ri.Enabled)
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		internal bool ProcessCmdKeyInternal(ref Message msg, Keys keyData)
		{
			// The first binding for keyData wins; buttons and split buttons are clicked after
			// key-tip mode ends, and any other qualifying element still consumes the key. With the
			// header row shown, Ctrl+Tab and Ctrl+Shift+Tab cycle tabs with wrap-around.
			for (int i = 0; i < _shortcutKeys.Count; i++)
			{
				if (_shortcutKeys[i] == keyData)
				{
					SharedItem r = _shortcutItems[i];
					XRibbonElement el = null;
					foreach (XRibbonElement xe in r.SyncElements)
					{
						RibbonItem ri = xe.RibbonItem as RibbonItem;
						if (xe.Parent != null && xe.IsEnabled || _contextMenuItems.Contains(ri) && ri.Visible && ri.Enabled)
						{
							el = xe;
							break;
						}
					}
					if (el != null)
					{
						XRibbonButton xb = el as XRibbonButton;
						if (xb != null)
						{
							StopKeyTipMode();
							xb.DoClick();
						}
						else
						{
							XRibbonSplitButton xsb = el as XRibbonSplitButton;
							if (xsb != null)
							{
								StopKeyTipMode();
								xsb.DoClick();
							}
						}
						return true;
					}
				}
			}

			if (!HideTabHeaderRow)
			{
				if (keyData == (Keys.Tab | Keys.Control))
				{
					StopKeyTipMode();
					if (SelectNextTab(true, true))
						return true;

				}
				else if (keyData == (Keys.Tab | Keys.Control | Keys.Shift))
				{
					StopKeyTipMode();
					if (SelectNextTab(false, true))
						return true;
				}
			}
			return false;
		}

		internal void ClearShortcuts()
		{
			_shortcutItems.Clear();
			_shortcutKeys.Clear();
		}

		internal void AddShortcut(SharedItem item, Keys key)
		{
			// Keys.None removes the binding; an already bound item gets its key replaced, so each
			// item has at most one key.
			if (key == Keys.None)
			{
				RemoveShortcut(item);
				return;
			}
			bool add = true;
			for (int i = 0; i < _shortcutItems.Count; i++)
			{
				if (_shortcutItems[i] == item)
				{
					_shortcutKeys[i] = key;
					add = false;
					break;
				}
			}
			if (add)
			{
				_shortcutItems.Add(item);
				_shortcutKeys.Add(key);
			}
		}

		internal void RemoveShortcut(SharedItem item)
		{
			// Finds the item by reference, moves the last entry into its slot and removes the
			// last, keeping both lists parallel but not ordered; only the first occurrence is
			// removed.
			for (int i = _shortcutItems.Count - 1, j = 0; j <= i; j++)
			{
				if (!ReferenceEquals(_shortcutItems[j], item))
					continue;
				if (j < i)
				{
					_shortcutItems[j] = _shortcutItems[i];
					_shortcutKeys[j] = _shortcutKeys[i];
				}
				_shortcutItems.RemoveAt(i);
				_shortcutKeys.RemoveAt(i);
				return;
			}
		}

		#endregion
	}
}
