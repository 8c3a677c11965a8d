/*
 * A Windows Forms form that draws its own window frame (caption, borders, icon and caption
 * buttons) and shares the caption area with an attached ribbon and status bar. Depending on the
 * theme, the frame comes from theme images, from a custom RibbonStyle, or from the DWM glass
 * frame. WndProc intercepts the non-client messages: WM_NCCALCSIZE shrinks the client area by the
 * margins from UpdateMargins, WM_NCHITTEST maps screen points to sizing and caption zones, and
 * WM_NCPAINT paints through DrawNCArea. UpdateWindowState refreshes the cached state, rectangles
 * and button bounds from the window, and most margin and paint work calls it first. Reflection
 * into Form internals keeps the client size consistent with the custom margins.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Security.Permissions;
using C1.Win.C1Ribbon.Localization;
using C1.Win.C1Themes.Shared;
using System.Collections.Specialized;
using C1.Util.Win;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Represents a legacy form with Microsoft Office 2007 style appearance.
	/// </summary>
	[Obsolete("This is a legacy control; use C1RibbonForm from the C1.Win.Ribbon assembly instead.")]
	[ClassInterface(ClassInterfaceType.AutoDispatch)]
	[ComVisible(true)]
	public class C1RibbonForm : Form, IC1RibbonForm, IC1ThemeControl
	{
		/// <summary>
		/// Each FLAG_ constant is one bit of _flags and backs one boolean property below through
		/// GetFlags and SetFlags. The values run from 0x01 to 0x80000000, one distinct power of two
		/// each, so all 32 bits of the uint are taken and a further flag needs another field.
		/// </summary>
		private const uint FLAG_BackColorAssigned = 0x01;
		private const uint FLAG_CaptionActive = 0x02;
		/// <summary>
		/// While this bit is set, UpdateWindowState does not overwrite CaptionActive from the
		/// window status. SetInPopupShowing sets it while a popup is open, and WmNCActivate sets it
		/// around its forced WM_NCPAINT.
		/// </summary>
		private const uint FLAG_CaptionActiveFrozen = 0x04;
		private const uint FLAG_ChildMaximized = 0x08;
		/// <summary>
		/// Set only while UpdateFormRegion assigns a null Region. WmNCPaint, OnDeactivate and the
		/// inactive-caption update in WmNCActivate check it and skip their work for messages raised
		/// by that change.
		/// </summary>
		private const uint FLAG_ClearingRegion = 0x10;
		private const uint FLAG_DirtyChildCaption = 0x20;
		/// <summary>
		/// Set in the initial _flags value and again by InvalidateNCArea when the frame cannot be
		/// refreshed yet. OnVisibleChanged checks it and recomputes margins and frame once the form
		/// is shown.
		/// </summary>
		private const uint FLAG_DirtyMargins = 0x40;
		private const uint FLAG_GlowBorders = 0x80;
		/// <summary>
		/// Set in WmWindowPosChanged while restored bounds are pending. During that span
		/// SetBoundsCore uses _restoredBounds instead of the requested size, and WmSize keeps
		/// BoundsRestored.
		/// </summary>
		private const uint FLAG_InPosChanged = 0x100;
		private const uint FLAG_InUpdateStyle = 0x200;
		private const uint FLAG_InUpdateWinSize = 0x400;
		private const uint FLAG_IsVisible = 0x800;
		private const uint FLAG_KeepClientSize = 0x1000;
		private const uint FLAG_LastGlowRegion = 0x2000;
		private const uint FLAG_LastRegionTopOnly = 0x4000;
		/// <summary>
		/// DrawNCArea draws nothing until UpdateMargins has run at least once, because the margin
		/// fields it paints are meaningless before then.
		/// </summary>
		private const uint FLAG_MarginsInitialized = 0x8000;
		private const uint FLAG_NeedLayout = 0x10000;
		/// <summary>
		/// Asks OnVisibleChanged to recreate the handle the next time the form becomes visible.
		/// SetVisualStyle sets it when a hidden form changes between custom and non-custom styles.
		/// </summary>
		private const uint FLAG_NeedRecreateHandle = 0x20000;
		/// <summary>
		/// DetachRibbonStyle disposes _ribbonStyle only when this bit is set. ThemeChanged sets it
		/// for a style it created, so the shared RibbonStyle.Instance is never disposed here.
		/// </summary>
		private const uint FLAG_OwnsRibbonStyle = 0x40000;
		private const uint FLAG_Rtl = 0x80000;
		/// <summary>
		/// True while a TrackMouseEvent request for non-client leave is active. The HotButton
		/// setter requests it, WmNCMouseLeave consumes it, and WmNCLButtonDown cancels it.
		/// </summary>
		private const uint FLAG_Subscribed = 0x100000;
		private const uint FLAG_UseRestoreBounds = 0x200000;
		private const uint FLAG_WasVisible = 0x400000;
		/// <summary>
		/// WmThemeChanged records whether the classic theme is now active. WmNCActivate treats that
		/// like a basic or classic theme once and then clears the bit.
		/// </summary>
		private const uint FLAG_SwitchedToClassic = 0x800000;
		/// <summary>
		/// Re-entrancy guard for the hide, UpdateOSVisualStyle, show sequence in HasGlassEffect and
		/// WmThemeChanged. MDI children read their parent's bit in OnVisibleChanged and skip the
		/// frame-changed call while it is set.
		/// </summary>
		private const uint FLAG_InDetectChanges = 0x1000000;
		/// <summary>
		/// Set only during the synthetic WM_NCPAINT sent by RedrawIfNecessary. WmNCPaint then does
		/// not invalidate the whole form for a caption button change.
		/// </summary>
		private const uint FLAG_UpdateButtonState = 0x2000000;
		/// <summary>
		/// Set while base handles WM_MDIACTIVATE. WmSysCommand rejects SC_MAXIMIZE during that
		/// time.
		/// </summary>
		private const uint FLAG_InMdiActivate = 0x4000000;
		/// <summary>
		/// Set by CheckFormAnimation until the restore timer ticks. OnVisibleChanged and WmNCPaint
		/// do not show glow windows while it is set.
		/// </summary>
		private const uint FLAG_InFormRestore = 0x8000000;
		/// <summary>
		/// Set by the first OnShown. UpdateFormRegion clears the region of a maximized form only
		/// after that.
		/// </summary>
		private const uint FLAG_FormShown = 0x10000000;
		/// <summary>
		/// Marks handle recreations started by this class (GlowBorders, OnVisibleChanged).
		/// DestroyHandle does not hide and re-show the form for those.
		/// </summary>
		private const uint FLAG_MyRecreateHandle = 0x20000000;
		/// <summary>
		/// DestroyHandle sets this when it hides a form during an outside handle recreation.
		/// CreateHandle shows the form again and clears the bit.
		/// </summary>
		private const uint FLAG_ShowOnCreateHandle = 0x40000000;
		/// <summary>
		/// SetBoundsCore sets it when it applied _restoredBounds. WmWindowPosChanged consumes it on
		/// newer Windows, and WmSize (outside InPosChanged) and SC_RESTORE clear it.
		/// </summary>
		private const uint FLAG_BoundsRestored = 0x80000000;

		/// <summary>
		/// Reflection handles to private fields of Control and Form. Each is null when the running
		/// Forms implementation lacks that field. CanAccessParentFields checks them before
		/// SetBoundsCore, SetClientSizeCore and OnVisibleChanged write through them.
		/// </summary>
		private static readonly FieldInfo _clientWidthField;
		private static readonly FieldInfo _clientHeightField;
		private static readonly FieldInfo _restoredWindowBoundsField;
		private static readonly FieldInfo _restoredWindowBoundsSpecifiedField;
		private static readonly FieldInfo _restoreBoundsField;
		private static readonly MethodInfo _forms_AddMethod;
		/// <summary>
		/// Sections of Form's private formStateEx bit vector. They tell whether the stored restore
		/// width or height is a client size rather than a window size.
		/// </summary>
		private static readonly BitVector32.Section HeightIsClientSize;
		private static readonly BitVector32.Section WidthIsClientSize;
		private static readonly FieldInfo _formStateExField;
		/// <summary>
		/// Process-wide switch read through AllowGlassEffects. Only DisableGlassEffects changes it,
		/// and nothing sets it back to true.
		/// </summary>
		private static bool _allowGlassEffects = true;

		/// <summary>
		/// Resolves all reflection handles once, before any instance exists. A missing member gives
		/// null from GetField or GetMethod instead of an exception, so the form degrades to base
		/// behavior.
		/// </summary>
		static C1RibbonForm()
		{
			_clientWidthField = typeof(Control).GetField("clientWidth", BindingFlags.Instance | BindingFlags.NonPublic);
			_clientHeightField = typeof(Control).GetField("clientHeight", BindingFlags.Instance | BindingFlags.NonPublic);
			_restoredWindowBoundsField = typeof(Form).GetField("restoredWindowBounds", BindingFlags.Instance | BindingFlags.NonPublic);
			_restoredWindowBoundsSpecifiedField = typeof(Form).GetField("restoredWindowBoundsSpecified", BindingFlags.Instance | BindingFlags.NonPublic);
			_restoreBoundsField = typeof(Form).GetField("restoreBounds", BindingFlags.Instance | BindingFlags.NonPublic);
			_formStateExField = typeof(Form).GetField("formStateEx", BindingFlags.Instance | BindingFlags.NonPublic);
			// Used only by UpdateOSVisualStyle to put forms back into Application.OpenForms.
			_forms_AddMethod = typeof(FormCollection).GetMethod("Add", BindingFlags.Instance | BindingFlags.NonPublic);
			// A runtime whose Form lacks these sections (Mono) leaves them default, as CanAccessParentFields tells.
			FieldInfo field = typeof(Form).GetField("FormStateExWindowBoundsHeightIsClientSize", BindingFlags.Static | BindingFlags.NonPublic);
			// The section values are static on Form, so GetValue takes a null instance.
			if (field != null) HeightIsClientSize = (BitVector32.Section)field.GetValue(null);
			field = typeof(Form).GetField("FormStateExWindowBoundsWidthIsClientSize", BindingFlags.Static | BindingFlags.NonPublic);
			if (field != null) WidthIsClientSize = (BitVector32.Section)field.GetValue(null);
		}

		/// <summary>
		/// Determines whether reflection can be used to access internal members from the base class Form.
		/// </summary>
		private static bool CanAccessParentFields
		{
			get
			{
				// Covers the six instance fields only. The BitVector32 sections and
				// _forms_AddMethod are not part of this check.
				return
					_clientWidthField != null
					&& _clientHeightField != null
					&& _restoredWindowBoundsField != null
					&& _restoredWindowBoundsSpecifiedField != null
					&& _restoreBoundsField != null
					&& _formStateExField != null;
			}
		}

		internal static bool AllowGlassEffects
		{
			get { return _allowGlassEffects; }
		}

		/// <summary>
		/// Disables all use of glass frame effects when the DWM is enabled (such as High Contrast mode).
		/// This is a global setting that will affect all forms.
		/// </summary>
		public static void DisableGlassEffects()
		{
			// Existing forms see the change the next time HasGlassEffect, IsMdiChildOnGlass or a
			// recreate check runs. No repaint is started here.
			_allowGlassEffects = false;
		}

		/// <summary>
		/// The caption parts are created in the constructor with this form as owner.
		/// UpdateWindowState recomputes their bounds from the window rectangle.
		/// </summary>
		private FormIcon _formIcon;
		private FormButton _helpButton;
		private FormButton _minimizeButton;
		private FormButton _maximizeButton;
		private FormButton _closeButton;
		private FormTitle _formTitle;
		/// <summary>
		/// Popups queued for cleanup. WmAppActivate calls CleanUp on each undisposed one when the
		/// application is deactivated, then empties the list.
		/// </summary>
		internal List<BasePopupForm> FormsToDispose = new List<BasePopupForm>();
		/// <summary>
		/// Captured in OnHandleCreated and cleared in OnHandleDestroyed. UpdateOSVisualStyle
		/// compares it with the current context so that it only touches forms of the same UI
		/// thread.
		/// </summary>
		private System.Threading.SynchronizationContext _syncContext;
		/// <summary>
		/// Caption of the maximized active MDI child as last shown, or empty when no child is
		/// maximized. WmGetIcon compares against it to detect a changed child title.
		/// </summary>
		private string _mdiChildCaption = string.Empty;

		/// <summary>
		/// Created in the constructor and released in Dispose(true). WmThemeChanged checks it for
		/// null; the other members use it as is.
		/// </summary>
		private GlowManager _glow;
		/// <summary>
		/// _hotButton is the caption button under the cursor, and _pressedButton the one captured
		/// on WM_NCLBUTTONDOWN. WmLButtonUp clicks only when both still match.
		/// </summary>
		private FormButtonStyle _hotButton;
		private FormButtonStyle _pressedButton;

		/// <summary>
		/// Set by OnControlAdded or AttachRibbon. Only the first ribbon and the first status bar
		/// found are kept until they are removed.
		/// </summary>
		private IC1Ribbon _ribbon;
		private IC1StatusBar _statusBar;
		/// <summary>
		/// Tracked in OnMdiChildActivate, which also moves the Resize subscription from the
		/// previous active child to the new one.
		/// </summary>
		private Form _activeMdiChild;
		private MdiClient _mdiClient;
		/// <summary>
		/// An empty MenuStrip that UpdateMenuStrip assigns as MainMenuStrip of an MDI container in
		/// custom or glass mode when no other MainMenuStrip exists.
		/// </summary>
		private MenuStrip _dummyMenuStrip;
		private Font _captionFont;
		private Image _windowIcon;

		/// <summary>
		/// Time in ticks and mouse position of the last system-menu open or close, used by
		/// CheckDoubleClickInSysMenu.
		/// </summary>
		private long _systemMenuLastTick;
		private Point _systemMenuPoint;

		/// <summary>
		/// Thickness of the custom frame in pixels. WmNCCalcSize deflates the window rectangle by
		/// these, SetBoundsCore derives the client size from them, and DrawNCArea paints them.
		/// _sideMargin applies to the left and to the right edge.
		/// </summary>
		private int _topMargin;
		private int _bottomMargin;
		private int _sideMargin;
		/// <summary>
		/// Margin totals for the normal state. Width is both side borders together and height is
		/// top plus bottom. _lastNormal* is recorded when UpdateMargins runs in the normal state,
		/// _currNormal* when it runs with forceNormal, and OnVisibleChanged applies the difference
		/// to the restore bounds.
		/// </summary>
		private int _lastNormalMarginWidth;
		private int _lastNormalMarginHeight;
		private int _currNormalMarginWidth;
		private int _currNormalMarginHeight;

		/// <summary>
		/// Window and client rectangles from GetWindowInfo, in screen coordinates. WmNCHitTest
		/// compares them directly with the screen point in LPARAM.
		/// </summary>
		private Rectangle _windowRect;
		private Rectangle _clientRect;
		/// <summary>
		/// Window size computed by WmWindowPosChanged from Form's stored restore bounds.
		/// SetBoundsCore uses it while InPosChanged is set.
		/// </summary>
		private Rectangle _restoredBounds;

		/// <summary>
		/// -1 means no custom region is set. Any real window size then differs, which forces the
		/// next UpdateFormRegion to build a region.
		/// </summary>
		private int _lastRegionWidth = -1;
		private int _lastRegionHeight = -1;

		/// <summary>
		/// Default style. ShouldSerializeVisualStyle and ResetVisualStyle compare against this same
		/// value.
		/// </summary>
		private VisualStyle _visualStyle = VisualStyle.Office2007Blue;
		private RibbonStyle _ribbonStyle;
		/// <summary>
		/// Cached copy of FormBorderStyle, refreshed by UpdateWindowState. HasBorder and
		/// HasSizableBorder read this cache, not the live property.
		/// </summary>
		private FormBorderStyle _border = FormBorderStyle.Sizable;
		/// <summary>
		/// Derived from the WS_MAXIMIZE and WS_MINIMIZE style bits in UpdateWindowState. During a
		/// transition it can differ from WindowState.
		/// </summary>
		private FormWindowState _state;
		/// <summary>
		/// Created lazily by CheckFormAnimation and released in Dispose.
		/// </summary>
		private Timer _restoreTimer;

		/// <summary>
		/// A new form starts with an active caption and margins marked dirty, so the first show
		/// recomputes the frame.
		/// </summary>
		private uint _flags = FLAG_CaptionActive | FLAG_DirtyMargins;

		/// <summary>
		/// Set through IC1RibbonForm.SetInPopupShowing. While it is true, deactivation does not
		/// switch the ribbon or the frame to the inactive look.
		/// </summary>
		private bool _inPopupShowing;
		/// <summary>
		/// _inSizeMode spans WM_ENTERSIZEMOVE to WM_EXITSIZEMOVE. _windowRestored records that the
		/// window went from maximized to normal inside that span.
		/// </summary>
		private bool _inSizeMode;
		private bool _windowRestored;

		/// <summary>
		/// Nesting depth for SuspendPainting and ResumePainting. Zero means painting is enabled.
		/// </summary>
		private int _updating;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1RibbonForm"/> class.
		/// </summary>
		public C1RibbonForm()
		{
			// Writes to base.BackColor so the style default does not count as a user assignment
			// (BackColorAssigned stays false). The size grip is hidden through base because the
			// public SizeGripStyle setter discards values.
			_formIcon = new FormIcon(this);
			_helpButton = new FormButton(this, FormButtonStyle.Help);
			_minimizeButton = new FormButton(this, FormButtonStyle.Minimize);
			_maximizeButton = new FormButton(this, FormButtonStyle.Maximize);
			_closeButton = new FormButton(this, FormButtonStyle.Close);
			_formTitle = new FormTitle(this);
			_glow = new GlowManager(this);
			base.BackColor = FormUtil.GetFormBackColor(_visualStyle);
			base.SizeGripStyle = SizeGripStyle.Hide;
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Form"/> and its child controls and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// The restore timer is taken out of the field before it is disposed. Glow windows are
			// hidden before base.Dispose destroys the handle. The ribbon style and the glow
			// manager are released only when disposing is true.
			if (_restoreTimer != null)
			{
				Timer restoreTimer = _restoreTimer;
				_restoreTimer = null;
				restoreTimer.Dispose();
			}
			if (_glow != null)
			{
				_glow.Hide();
			}
			base.Dispose(disposing);
			if (disposing)
			{
				DetachRibbonStyle();
				if (_glow != null)
				{
					_glow.Dispose();
					_glow = null;
				}
			}
		}

		/// <summary>
		/// The ribbon's caption buttons call these. Each one posts a WM_SYSCOMMAND through
		/// ClickButton, so the command runs later on the message loop.
		/// </summary>
		void IC1RibbonForm.ClickHelp()
		{
			ClickButton(FormButtonStyle.Help);
		}

		void IC1RibbonForm.ClickMinimize()
		{
			ClickButton(FormButtonStyle.Minimize);
		}

		void IC1RibbonForm.ClickMaximize()
		{
			ClickButton(FormButtonStyle.Maximize);
		}

		void IC1RibbonForm.ClickClose()
		{
			ClickButton(FormButtonStyle.Close);
		}

		void IC1RibbonForm.InvalidateForm()
		{
			// Only a visible form that is not disposing is refreshed. Margins are recomputed with
			// glass reset allowed, then SWP_FRAMECHANGED makes Windows recompute and repaint the
			// frame.
			if (IsVisible && !Disposing)
			{
				UpdateWindowSize(false);
				InvalidateNCArea();
			}
		}

		void IC1RibbonForm.ClickChildMinimize()
		{
			// Acts only for a maximized active MDI child. LPARAM packs the cursor screen position
			// as Y<<16 | X; for example (100, 50) gives 0x00320064.
			if (_activeMdiChild != null && ChildMaximized)
			{
				var mousePosition = Control.MousePosition;
				Win32.PostMessage(_activeMdiChild.Handle, Win32.WM_SYSCOMMAND, new IntPtr(Win32.SC_MINIMIZE), new IntPtr((mousePosition.Y << 16) | mousePosition.X));
			}
		}

		void IC1RibbonForm.ClickChildRestore()
		{
			// The restore is only posted, so the ActiveControl assignment below runs before the
			// child actually restores.
			if (_activeMdiChild != null && ChildMaximized)
            {
                var mousePosition = Control.MousePosition;
                Win32.PostMessage(_activeMdiChild.Handle, Win32.WM_SYSCOMMAND, new IntPtr(Win32.SC_RESTORE), new IntPtr((mousePosition.Y << 16) | mousePosition.X));
                // This should fix the focus issue.
                ActiveControl = _activeMdiChild;
            }
		}

		void IC1RibbonForm.ClickChildClose()
		{
			if (_activeMdiChild != null && ChildMaximized)
			{
				var mousePosition = Control.MousePosition;
				Win32.PostMessage(_activeMdiChild.Handle, Win32.WM_SYSCOMMAND, new IntPtr(Win32.SC_CLOSE), new IntPtr((mousePosition.Y << 16) | mousePosition.X));
			}
		}

		void IC1RibbonForm.SetInPopupShowing(bool value)
		{
			// Freezing the caption keeps its current active or inactive look while a popup holds
			// the focus.
			_inPopupShowing = value;
			CaptionActiveFrozen = value;
		}

		void IC1RibbonForm.RenderWindowButtons(Graphics g, int xOffset, int yOffset)
		{
			// The given offsets are shifted by the frame margins, and each button then draws at
			// its own bounds relative to them.
			xOffset += _sideMargin;
			yOffset += _topMargin;
			_helpButton.Render(g, xOffset, yOffset);
			_minimizeButton.Render(g, xOffset, yOffset);
			_maximizeButton.Render(g, xOffset, yOffset);
			_closeButton.Render(g, xOffset, yOffset);
		}

		int IC1RibbonForm.GlassCaptionHeight
		{
			get { return GetGlassCaptionHeight(); }
		}

		int IC1RibbonForm.GlassButtonAreaWidth
		{
			get
			{
				// In the normal state, Util.Scale(3) pixels are taken off the width reported by
				// Util.GetGlassButtonAreaWidth.
				var width = Util.GetGlassButtonAreaWidth(this);
				if (_state == FormWindowState.Normal)
				{
					width -= Util.Scale(3);
				}
				return width;
			}
		}

		bool IC1RibbonForm.HasGlassEffect
		{
			get { return HasGlassEffect; }
		}

		bool IC1RibbonForm.HasBorder
		{
			get { return HasBorder; }
		}

		bool IC1RibbonForm.HasGlowBorder
		{
			get { return GlowBorders; }
		}

		bool IC1RibbonForm.IsMdiChild
		{
			get { return IsMdiChild; }
		}

		bool IC1RibbonForm.Rtl
		{
			get
			{
				// The Rtl flag is only computed by UpdateWindowState from a live handle. Before
				// that, the layout and RightToLeft properties are combined directly.
				if (IsHandleCreated)
				{
					return Rtl;
				}
				return RightToLeftLayout && RightToLeft == RightToLeft.Yes;
			}
		}

		void IC1RibbonForm.BeforeRibbonHide()
		{
			// With KeepClientSize false, UpdateWindowSize keeps the window size and lets the
			// client area absorb the margin change when the ribbon goes away.
			KeepClientSize = false;
		}

		void IC1RibbonForm.AfterRibbonHide()
		{
			// NeedLayout is consumed by the next WmWindowPosChanged, which calls PerformLayout.
			NeedLayout = true;
		}

		void IC1RibbonForm.AfterRibbonShow()
		{
			NeedLayout = true;
			// Unlike AfterRibbonHide, this also calls Update to paint pending invalid areas at
			// once.
			Update();
		}

		/// <summary>
		/// Gets the <see cref="C1Ribbon"/> associated with this form. To set the Ribbon, place a <see cref="C1Ribbon"/> on the <see cref="C1RibbonForm"/> and set its Dock property.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Advanced)]
		public C1Ribbon Ribbon
		{
			get { return _ribbon as C1Ribbon; }
		}

		/// <summary>
		/// Gets the <see cref="C1StatusBar"/> associated with this form.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Advanced)]
		public C1StatusBar StatusBar
		{
			get { return _statusBar as C1StatusBar; }
		}

		/// <summary>
		/// Gets or sets a value indicating the font of the caption text.
		/// </summary>
		[C1Category("Appearance"), C1Description("C1RibbonForm.CaptionFont", "The Font that is used to display text in the title bar of the C1RibbonForm.")]
		[DefaultValue(null)]
		[Localizable(true)]
		public Font CaptionFont
		{
			get { return _captionFont; }
			set
			{
				// Compared by reference, so assigning a different but equal Font still redraws.
				// MDI children that are C1RibbonForms are redrawn too, because CaptionFontInner
				// makes a child without its own font use the parent's in non-custom styles.
				if (!ReferenceEquals(_captionFont, value))
				{
					_captionFont = value;
					RedrawForm();
					if (_ribbon != null)
					{
						_ribbon.Invalidate();
					}
					if (_mdiClient != null)
					{
						Form[] mdiChildren = MdiChildren;
						for (int i = 0; i < mdiChildren.Length; i++)
						{
							var mdiChild = mdiChildren[i] as C1RibbonForm;
							if (mdiChild != null)
							{
								mdiChild.RedrawForm();
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The Office style to apply to this C1Ribbonform.
		/// </summary>
		[C1Category("Appearance"), C1Description("C1RibbonForm.VisualStyle", "Gets or sets the visual style of the form.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public VisualStyle VisualStyle
		{
			get { return _visualStyle; }
			set
			{
				// Calls SetVisualStyle with updateBackColor true, so a user-assigned background
				// color is replaced by the new style's color. VisualStyleHolder keeps it instead.
				if (_visualStyle != value)
				{
					SetVisualStyle(value, true);
				}
			}
		}
		/// <summary>
		/// Determines whether the VisualStyle property should be serialized.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeVisualStyle()
		{
			return VisualStyle != VisualStyle.Office2007Blue;
		}

		/// <summary>
		/// Resets the VisualStyle to its default value.
		/// </summary>
		protected void ResetVisualStyle()
		{
			VisualStyle = VisualStyle.Office2007Blue;
		}

		/// <summary>
		/// Used internally for serialization of the VisualStyle property.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public VisualStyle VisualStyleHolder
		{
			get { return _visualStyle; }
			// This is the serialized form of VisualStyle. The setter applies the style even when
			// it is unchanged, and it keeps an assigned background color (updateBackColor false).
			set { SetVisualStyle(value, false); }
		}

		/// <summary>
		/// Gets or sets the RibbonStyle object that controls the visual appearance of this C1RibbonControl. 
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RibbonStyle RibbonStyle
		{
			get
			{
				// Without an explicit style, the shared RibbonStyle.Instance is used.
				// OwnsRibbonStyle stays false, so DetachRibbonStyle only unsubscribes from it.
				if (_ribbonStyle == null)
				{
					_ribbonStyle = RibbonStyle.Instance;
					_ribbonStyle.StyleChanged += RibbonStyleChanged;
				}
				return _ribbonStyle;
			}
			set
			{
				if (!ReferenceEquals(_ribbonStyle, value))
				{
					// The old style is unsubscribed, and disposed when owned, before the new one
					// is stored. A null value makes the next get fall back to the shared instance.
					// The change is applied at once through RibbonStyleChanged.
					DetachRibbonStyle();
					_ribbonStyle = value;
					if (value != null)
					{
						_ribbonStyle.StyleChanged += RibbonStyleChanged;
					}
					RibbonStyleChanged(this, EventArgs.Empty);
				}
			}
		}

		private void RibbonStyleChanged(object sender, EventArgs e)
		{
			// Style changes matter only in the Custom visual style. They are reapplied with
			// updateBackColor false, so an assigned background stays.
			if (CustomStyle)
			{
				SetVisualStyle(_visualStyle, false);
			}
		}

		/// <summary>
		/// Occurs when the value of the VisualStyle property changes.
		/// </summary>
		[C1Category("PropertyChanged", "Property Changed")]
		[C1Description("C1RibbonForm.VisualStyleChanged", "Occurs when the value of the VisualStyle property changes.")]
		public event EventHandler VisualStyleChanged;

		/// <summary>
		/// Raises the VisualStyleChanged event.
		/// </summary>
		/// <param name="e">An EventArgs object.</param>
		protected virtual void OnVisualStyleChanged(EventArgs e)
		{
			// The event is raised first. Then every descendant control is notified through
			// reflection, whatever the event handlers did.
			if (VisualStyleChanged != null)
			{
				VisualStyleChanged(this, e);
			}
			NotifyChildrenOfVisualStyleChange(this);
		}

		/// <summary>
		/// Gets or sets the background color for the control.
		/// </summary>
		[C1Category("Appearance"), C1Description("C1RibbonForm.BackgroundColor", "The background color for the C1RibbonForm.")]
		public Color BackgroundColor
		{
			get { return base.BackColor; }
			set
			{
				// Once assigned, the color survives visual style changes until
				// ResetBackgroundColor or SetVisualStyle with updateBackColor true clears
				// BackColorAssigned.
				if (base.BackColor != value)
				{
					base.BackColor = value;
					BackColorAssigned = true;
				}
			}
		}

		/// <summary>
		/// Determines whether the BackgroundColor property should be serialized.
		/// </summary>
		/// <returns></returns>
		protected bool ShouldSerializeBackgroundColor()
		{
			return BackColorAssigned;
		}

		/// <summary>
		/// Resets the BackgroundColor to its default value.
		/// </summary>
		protected void ResetBackgroundColor()
		{
			// The style color is made opaque, in the same way SetVisualStyle does for the Custom
			// style.
			if (CustomStyle)
			{
				base.BackColor = Util.MakeOpaque(RibbonStyle.ColorSet[StyleColor.FormBackground]);
			}
			else
			{
				base.BackColor = FormUtil.GetFormBackColor(_visualStyle);
			}
			BackColorAssigned = false;
		}

		/// <summary>
		/// Gets or sets the background color for the control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Color BackColor
		{
			get { return base.BackColor; }
			set
			{
				// Every assignment counts as a user value, even one equal to the current color,
				// unlike BackgroundColor, which ignores equal values.
				base.BackColor = value;
				BackColorAssigned = true;
			}
		}

		/// <summary>
		/// Gets or sets the border style for this form.
		/// </summary>
		[DefaultValue(FormBorderStyle.Sizable)]
		public FormBorderStyle FormBorderStyle
		{
			get { return base.FormBorderStyle; }
			set
			{
				// OnStyleChanged applies the same Fixed3D to FixedSingle mapping when the style
				// reaches the form another way.
				if (value == FormBorderStyle.Fixed3D)
				{
					// 3D Caption cannot be changed to This style by user (we don't support this border style).
					value = FormBorderStyle.FixedSingle;
				}
				base.FormBorderStyle = value;
			}
		}

		internal bool CustomStyle
		{
			get { return _visualStyle == VisualStyle.Custom; }
		}

		internal bool GlowBorders
		{
			get
			{
				return GetFlags(FLAG_GlowBorders);
			}
			set
			{
				// The client size is read before any change so it can be restored when
				// KeepClientSize is set.
				var oldClientSize = ClientSize;
				// Nothing happens unless the flag really changed and the form has a border. Only a
				// visible form recomputes margins and handle; UpdateGlow runs in both cases.
				if (SetFlags(FLAG_GlowBorders, value) && HasBorder)
				{
					if (IsVisible)
					{
						if (_state == FormWindowState.Normal)
						{
							UpdateMargins(false, false);
							if (KeepClientSize)
							{
								ClientSize = oldClientSize;
							}
						}
						if (IsHandleCreated)
						{
							// The maximized active child, or else the list of minimized children,
							// is recorded before the handle is recreated. ShowWindow reapplies
							// those states afterwards.
							var activeMdiChildMaximized = false;
							var minimizedMdiChildren = new List<Form>();
							if (_activeMdiChild != null && !_activeMdiChild.IsDisposed)
							{
								if (ChildMaximized)
								{
									activeMdiChildMaximized = true;
								}
								else
								{
									foreach (var child in MdiChildren)
									{
										if (child != null && !child.IsDisposed)
										{
											if (Util.IsFormMinimized(child))
											{
												minimizedMdiChildren.Add(child);
											}
										}
									}
								}
							}
							// The handle is recreated only for non-modal forms with glass allowed.
							// MyRecreateHandle keeps DestroyHandle from hiding the form during it.
							if (!Modal && AllowGlassEffects)
							{
								MyRecreateHandle = true;
								RecreateHandle();
								MyRecreateHandle = false;
							}
							if (_activeMdiChild != null && !_activeMdiChild.IsDisposed)
							{
								if (activeMdiChildMaximized)
								{
									Win32.ShowWindow(_activeMdiChild.Handle, Win32.SW_MAXIMIZE);
								}
								else if (minimizedMdiChildren.Count > 0)
								{
									for (var i = 0; i < minimizedMdiChildren.Count; i++)
									{
										var child = minimizedMdiChildren[i];
										if (child != null && !child.IsDisposed)
										{
											Win32.ShowWindow(child.Handle, Win32.SW_MINIMIZE);
										}
									}
								}
							}
						}
					}
					UpdateGlow();
				}
			}
		}

		internal Color GetGlowColor(bool active)
		{
			// The Custom style's colors supply the glow color for the active or inactive caption.
			return RibbonStyle.ColorSet[active ? StyleColor.FormGlowActive : StyleColor.FormGlowInactive];
		}

		private void UpdateGlow()
		{
			// Glow windows are used only for a visible, bordered, top-level form in the normal
			// state at run time, where layered windows are available (not on Mono). In every other case they are hidden.
			if (GlowBorders && GlowManager.Available && !DesignMode && TopLevel && _state == FormWindowState.Normal && IsVisible && HasBorder)
			{
				// A hidden glow is only marked PendingShow here. The actual Show happens later in
				// OnVisibleChanged, WmNCPaint or the restore timer tick, after the form itself is
				// on screen.
				if (!_glow.Visible)
				{
					_glow.PendingShow = true;
				}
				else
				{
					// An already visible glow is recolored for the current caption state and the
					// form repainted.
					_glow.UpdateWindows(CaptionActive);
					Invalidate(true);
				}
			}
			else
			{
				_glow.Hide();
			}
		}

		internal bool HasGlassEffect
		{
			get
			{
				// Reading this property has side effects. When a system theme change is detected
				// on a visible form, a top-level form is hidden, theme data for all forms is
				// refreshed and the form is shown again. InUpdateStyle and InDetectChanges stop
				// re-entry.
				var hasGlassEffect = false;
				if (AllowGlassEffects && !CustomStyle && HasBorder)
				{
					if (!InUpdateStyle && IsVisible && FormUtil.DetectSystemThemeChange(DesignMode))
					{
						if (SetFlags(FLAG_InDetectChanges, true))
						{
							if (!IsMdiChild) Visible = false;
							UpdateOSVisualStyle();
							if (!IsMdiChild) Visible = true;
							SetFlags(FLAG_InDetectChanges, false);
						}
					}
					// The final answer only needs an Aero theme and a top-level form; the checks
					// above decide whether the theme refresh runs.
					hasGlassEffect = FormUtil.IsAeroTheme && TopLevel;
				}
				return hasGlassEffect;
			}
		}

		internal bool HasBorder
		{
			// A maximized MDI child counts as borderless, so margins, frame painting and hit
			// testing all fall through to the base for it.
			get { return _border != FormBorderStyle.None && !(_state == FormWindowState.Maximized && IsMdiChild); }
		}

		internal bool NoRegionGlow
		{
			// UpdateFormRegion treats this like its other clear conditions: the form gets no
			// custom region.
			get { return GlowBorders && FormUtil.IsAeroTheme && HasRibbon && _state != FormWindowState.Minimized && TopLevel; }
		}

		internal bool HasSizableBorder
		{
			get { return _border == FormBorderStyle.Sizable || _border == FormBorderStyle.SizableToolWindow; }
		}

		internal bool IsMdiChildOnGlass
		{
			// Such a form (an MDI child under Aero, not maximized, without glow) gets the fixed
			// 4-pixel borders of the IsMdiChildOnGlass branch in UpdateMargins.
			get { return AllowGlassEffects && !TopLevel && _state != FormWindowState.Maximized && FormUtil.IsAeroTheme && !GlowBorders; }
		}

		internal bool HasRibbon
		{
			get { return _ribbon != null && _ribbon.Visible; }
		}

		internal bool HasDisabledRibbon
		{
			get { return HasRibbon && !_ribbon.Enabled && _state != FormWindowState.Minimized; }
		}

		internal bool HasStatusBar
		{
			get { return _statusBar != null && _statusBar.Visible; }
		}

		internal bool HasSystemMenu
		{
			// An MDI child without a ribbon shows its system menu only while it is the parent's
			// active child.
			get { return HasBorder && ControlBox && (HasRibbon || !IsMdiChild || MdiParent.ActiveMdiChild == this); }
		}

		internal bool HasTitleBar
		{
			// This class paints the title only when no visible ribbon takes the caption, or when
			// the form is minimized.
			get { return HasBorder && (!HasRibbon || State == FormWindowState.Minimized); }
		}

		internal Font CaptionFontInner
		{
			get
			{
				// The font is taken in this order: the explicit CaptionFont, the Custom style
				// title font, the MDI parent's font, and finally the system caption font.
				var captionFont = _captionFont;
				if (captionFont == null)
				{
					if (CustomStyle)
					{
						captionFont = RibbonStyle.FontSet[StyleFont.FormTitle].GetFont(SystemFonts.CaptionFont);
					}
					else
					{
						var mdiParent = MdiParent as C1RibbonForm;
						if (mdiParent != null)
						{
							captionFont = mdiParent.CaptionFontInner;
						}
						else
						{
							captionFont = SystemFonts.CaptionFont;
						}
					}
				}
				return captionFont;
			}
		}

		internal FormWindowState State
		{
			get { return _state; }
		}

		internal Image WindowIcon
		{
			get { return _windowIcon; }
		}

		internal FormButtonStyle HotButton
		{
			get { return _hotButton; }
			set
			{
				_hotButton = value;
				// The first time a button becomes hot while none is pressed, non-client leave
				// tracking is requested so that WM_NCMOUSELEAVE can clear the hot state. Direct
				// writes to _hotButton skip this request.
				if (!Subscribed && _pressedButton == FormButtonStyle.None && IsHandleCreated)
				{
                    var e = Win32.TRACKMOUSEEVENT.CreateInitialized();
                    e.dwFlags = Win32.TME_LEAVE | Win32.TME_NONCLIENT;
					e.hwndTrack = Handle;
					Win32.TrackMouseEvent(ref e);
					Subscribed = true;
				}
			}
		}

		internal FormButtonStyle PressedButton
		{
			get { return _pressedButton; }
		}

		internal FormIcon FormIcon
		{
			get { return _formIcon; }
		}

		internal FormButton HelpFormButton
		{
			get { return _helpButton; }
		}

		internal FormButton MinimizeButton
		{
			get { return _minimizeButton; }
		}

		internal FormButton MaximizeButton
		{
			get { return _maximizeButton; }
		}

		internal FormButton CloseButton
		{
			get { return _closeButton; }
		}

		internal FormTitle FormTitle
		{
			get { return _formTitle; }
		}

		internal bool CloseButtonEnabled
		{
			get
			{
				// With a handle the live class style is read; before the handle exists,
				// CreateParams is read. CS_NOCLOSE in either disables the close button.
				if (IsHandleCreated)
				{
					if ((Win32.GetClassLong(Handle, Win32.GCL_STYLE) & Win32.CS_NOCLOSE) == Win32.CS_NOCLOSE)
					{
						return false;
					}
				}
				else if ((CreateParams.ClassStyle & Win32.CS_NOCLOSE) == Win32.CS_NOCLOSE)
				{
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this C1RibbonForm enables autoscrolling.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool AutoScroll
		{
			get { return base.AutoScroll; }
			// The setters of this property and the AutoScroll, Padding and SizeGrip members below
			// discard the value, so the getters return the base value.
			set { /* ignore it */ }
		}

		/// <summary>
		/// Gets or sets the size of the auto-scroll margin.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Size AutoScrollMargin
		{
			get { return base.AutoScrollMargin; }
            set { /* ignore it */ }
        }

        /// <summary>
        /// Gets or sets the minimum size of the auto-scroll.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Size AutoScrollMinSize
        {
            get { return base.AutoScrollMinSize; }
	        set { /* ignore it */ }
        }

        /// <summary>
        /// Gets or sets the location of the auto-scroll position.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Point AutoScrollOffset
        {
            get { return base.AutoScrollOffset; }
	        set { /* ignore it */ }
        }

        /// <summary>
        /// Sets the location of the auto-scroll position.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Point AutoScrollPosition
        {
            get { return base.AutoScrollPosition; }
	        set { /* ignore it */ }
        }

        /// <summary>
        /// Gets or sets padding for each docked control.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Padding Padding
        {
            get { return base.Padding; }
	        set { /* ignore it */ }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a size grip is displayed.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new SizeGripStyle SizeGripStyle
        {
            get { return base.SizeGripStyle; }
	        set { /* ignore it */ }
        }

        /// <summary>
        /// Suspends graphical reprocessing of form and all child controls.
        /// Use it when performing a complex operation that requires multiple updates (such as rebuilding a large Outlook Bar).
        /// </summary>
        public void SuspendPainting()
		{
			// Calls nest. Only the first call sends WM_SETREDRAW off. If there is no handle yet,
			// nothing is sent but the count still rises.
			if (_updating > 0)
			{
				_updating++;
			}
			else
			{
				_updating = 1;
				if (IsHandleCreated)
				{
					Win32.SendMessage(Handle, Win32.WM_SETREDRAW, IntPtr.Zero, IntPtr.Zero);
				}
			}
		}

		/// <summary>
		/// Reenables graphical reprocessing of the form and all child controls.
		/// Use this call after all updates are complete in the previous call to SuspendPainting.
		/// </summary>
		public void ResumePainting()
		{
			// For example, two suspends followed by one resume leave the count at 1 and painting
			// stays off. The second resume sends WM_SETREDRAW on and invalidates all children. A
			// resume with the count at zero does nothing.
			if (_updating > 1)
			{
				_updating--;
			}
			else if (_updating != 0)
			{
				_updating = 0;
				if (IsHandleCreated)
				{
					Win32.SendMessage(Handle, Win32.WM_SETREDRAW, new IntPtr(1), IntPtr.Zero);
					Invalidate(true);
				}
			}
		}

		internal bool BackColorAssigned
		{
			get { return GetFlags(FLAG_BackColorAssigned); }
			set { SetFlags(FLAG_BackColorAssigned, value); }
		}

		internal bool CaptionActive
		{
			get { return GetFlags(FLAG_CaptionActive); }
			set { SetFlags(FLAG_CaptionActive, value); }
		}

		internal bool CaptionActiveFrozen
		{
			get { return GetFlags(FLAG_CaptionActiveFrozen); }
			set	{ SetFlags(FLAG_CaptionActiveFrozen, value); }
		}

		internal bool ChildMaximized
		{
			get { return GetFlags(FLAG_ChildMaximized); }
			set { SetFlags(FLAG_ChildMaximized, value); }
		}

		internal bool ClearingRegion
		{
			get { return GetFlags(FLAG_ClearingRegion); }
			set { SetFlags(FLAG_ClearingRegion, value); }
		}

		internal bool DirtyChildCaption
		{
			get { return GetFlags(FLAG_DirtyChildCaption); }
			set { SetFlags(FLAG_DirtyChildCaption, value); }
		}

		internal bool DirtyMargins
		{
			get { return GetFlags(FLAG_DirtyMargins); }
			set { SetFlags(FLAG_DirtyMargins, value); }
		}

		internal bool InPosChanged
		{
			get { return GetFlags(FLAG_InPosChanged); }
			set { SetFlags(FLAG_InPosChanged, value); }
		}

		internal bool InUpdateStyle
		{
			get { return GetFlags(FLAG_InUpdateStyle); }
			set { SetFlags(FLAG_InUpdateStyle, value); }
		}

		internal bool InUpdateWinSize
		{
			get { return GetFlags(FLAG_InUpdateWinSize); }
			set { SetFlags(FLAG_InUpdateWinSize, value); }
		}

		internal bool IsVisible
		{
			get { return GetFlags(FLAG_IsVisible); }
			set { SetFlags(FLAG_IsVisible, value); }
		}

		internal bool KeepClientSize
		{
			get { return GetFlags(FLAG_KeepClientSize); }
			set { SetFlags(FLAG_KeepClientSize, value); }
		}

		internal bool LastGlowRegion
		{
			get { return GetFlags(FLAG_LastGlowRegion); }
			set { SetFlags(FLAG_LastGlowRegion, value); }
		}

		internal bool LastRegionTopOnly
		{
			get { return GetFlags(FLAG_LastRegionTopOnly); }
			set { SetFlags(FLAG_LastRegionTopOnly, value); }
		}

		internal bool MarginsInitialized
		{
			get { return GetFlags(FLAG_MarginsInitialized); }
			set { SetFlags(FLAG_MarginsInitialized, value); }
		}

		internal bool NeedLayout
		{
			get { return GetFlags(FLAG_NeedLayout); }
			set { SetFlags(FLAG_NeedLayout, value); }
		}

		internal bool NeedRecreateHandle
		{
			get { return GetFlags(FLAG_NeedRecreateHandle); }
			set { SetFlags(FLAG_NeedRecreateHandle, value); }
		}

		private bool OwnsRibbonStyle
		{
			get { return GetFlags(FLAG_OwnsRibbonStyle); }
			set { SetFlags(FLAG_OwnsRibbonStyle, value); }
		}

		internal bool Rtl
		{
			get { return GetFlags(FLAG_Rtl); }
			set { SetFlags(FLAG_Rtl, value); }
		}

		internal bool Subscribed
		{
			get { return GetFlags(FLAG_Subscribed); }
			set { SetFlags(FLAG_Subscribed, value); }
		}

		internal bool UseRestoreBounds
		{
			get { return GetFlags(FLAG_UseRestoreBounds); }
			set { SetFlags(FLAG_UseRestoreBounds, value); }
		}

		internal bool WasVisible
		{
			get { return GetFlags(FLAG_WasVisible); }
			set { SetFlags(FLAG_WasVisible, value); }
		}

		internal bool MyRecreateHandle
		{
			get { return GetFlags(FLAG_MyRecreateHandle); }
			set { SetFlags(FLAG_MyRecreateHandle, value); }
		}

		internal bool ShowOnCreateHandle
		{
			get { return GetFlags(FLAG_ShowOnCreateHandle); }
			set { SetFlags(FLAG_ShowOnCreateHandle, value); }
		}

		internal bool BoundsRestored
		{
			get { return GetFlags(FLAG_BoundsRestored); }
			set { SetFlags(FLAG_BoundsRestored, value); }
		}

		internal bool GetFlags(uint flags)
		{
			// True only when every bit of the mask is set.
			return ((_flags & flags) == flags);
		}

		internal bool SetFlags(uint flags, bool value)
		{
			// Returns true only when a bit actually changed. Callers use this to detect
			// transitions: the GlowBorders setter, the InDetectChanges guard and the restore
			// timer.
			if (value)
			{
				if ((_flags & flags) != flags)
				{
					_flags |= flags;
					return true;
				}
			}
			else
			{
				if ((_flags & flags) != 0)
				{
					_flags &= ~flags;
					return true;
				}
			}
			return false;
		}

		internal void RaiseDeactivate()
		{
			// OnDeactivate is called directly. The ribbon then gets the inactive caption unless
			// the form is minimized, on glass, or showing a popup.
			OnDeactivate(EventArgs.Empty);
			if (HasRibbon && _state != FormWindowState.Minimized && !HasGlassEffect && !_inPopupShowing)
			{
				_ribbon.UpdateCaptionActive(false);
			}
		}

		/// <summary>
		/// Connect an instance of <see cref="C1Ribbon"/> attached to another form
		/// to this form. 
		/// </summary>
		/// <param name="ribbon"><see cref="C1Ribbon"/> to attach.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AttachRibbon(C1Ribbon ribbon)
		{
			// Does nothing when a ribbon is already attached. The ribbon receives the current
			// caption state and button states, the visual style and any maximized child before the
			// frame is recomputed.
			if (_ribbon == null)
			{
				_ribbon = ribbon;
				UpdateMenuStrip(false);
				var windowIcon = HasSystemMenu ? _windowIcon : null;
				_ribbon.AttachToRibbonForm(this, CaptionActive, State, _border, windowIcon, _formTitle.WindowCaption, _helpButton.Visible, _minimizeButton.Visible, _minimizeButton.Enabled, _maximizeButton.Visible, _maximizeButton.Enabled, _closeButton.Visible, _closeButton.Enabled);
				_ribbon.UpdateVisualStyle(_visualStyle);
				if (_activeMdiChild != null && ChildMaximized)
				{
					_ribbon.OnChildWindowMaximized(_activeMdiChild);
				}
				UpdateWindowState();
				UpdateWindowSize(true);
				InvalidateNCArea();
			}
		}

		/// <summary>
		/// Disconnects <see cref="C1Ribbon"/> associated with this form.
		/// </summary>
		/// <param name="ribbon"><see cref="C1Ribbon"/> to disconnect.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void DetachRibbon(C1Ribbon ribbon)
		{
			// Only the instance that is attached is detached; any other argument is ignored.
			if (_ribbon == ribbon)
			{
				_ribbon.DetachFromRibbonForm();
				_ribbon = null;
				UpdateMenuStrip(false);
				UpdateWindowState();
				UpdateWindowSize(true);
				InvalidateNCArea();
			}
		}

		/// <summary>
		/// Overridden to find existing Ribbon control once control is added.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			var updateWindowState = false;
			if (_ribbon == null)
			{
				// Holder controls are unwrapped to reach the ribbon they contain.
				Control control = e.Control;
				if (control is IC1RibbonHolder)
				{
					control = ((IC1RibbonHolder)control).GetRibbonControl();
				}
				if (control is IC1Ribbon)
				{
					_ribbon = (IC1Ribbon)control;
					UpdateMenuStrip(false);
					var windowIcon = HasSystemMenu ? _windowIcon : null;
					_ribbon.AttachToRibbonForm(this, CaptionActive, State, _border, windowIcon, _formTitle.WindowCaption, _helpButton.Visible, _minimizeButton.Visible, _minimizeButton.Enabled, _maximizeButton.Visible, _maximizeButton.Enabled, _closeButton.Visible, _closeButton.Enabled);
					_ribbon.UpdateVisualStyle(_visualStyle);
					if (_activeMdiChild != null && ChildMaximized)
					{
						_ribbon.OnChildWindowMaximized(_activeMdiChild);
					}
					// Only attaching a ribbon or a status bar leads to the state, size and frame
					// refresh at the end.
					updateWindowState = true;
				}
			}
			if (_statusBar == null)
			{
				Control control = e.Control;
				if (control is IC1StatusBarHolder)
				{
					control = ((IC1StatusBarHolder)control).GetStatusBarControl();
				}
				if (control is IC1StatusBar)
				{
					_statusBar = (IC1StatusBar)control;
					UpdateMenuStrip(false);
					_statusBar.AttachToRibbonForm(this);
					_statusBar.UpdateVisualStyle(_visualStyle);
					updateWindowState = true;
				}
			}
			// The MdiClient is tracked so that MDI children added later receive this form's visual
			// style.
			if (_mdiClient == null && e.Control is MdiClient)
			{
				_mdiClient = (MdiClient)e.Control;
				_mdiClient.ControlAdded += MdiChildAdded;
				UpdateMenuStrip(false);
			}
			if (updateWindowState)
			{
				UpdateWindowState();
				UpdateWindowSize(true);
				InvalidateNCArea();
			}
		}

		/// <summary>
		/// Overridden to remove existing Ribbon control once control is removed.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnControlRemoved(ControlEventArgs e)
		{
			base.OnControlRemoved(e);
			var updateWindowState = false;
			ISite site = null;
			if (_ribbon != null)
			{
				Control control = e.Control;
				if (control is IC1RibbonHolder)
				{
					control = ((IC1RibbonHolder)control).GetRibbonControl();
				}
				if (control == _ribbon)
				{
					// The site of the removed control is kept so that a removal during designer
					// loading can skip the refresh below.
					site = e.Control.Site;
					_ribbon.DetachFromRibbonForm();
					_ribbon = null;
					UpdateMenuStrip(false);
					updateWindowState = true;
				}
			}
			if (_statusBar != null)
			{
				Control control = e.Control;
				if (control is IC1StatusBarHolder)
				{
					control = ((IC1StatusBarHolder)control).GetStatusBarControl();
				}
				if (control == _statusBar)
				{
					site = e.Control.Site;
					_statusBar.DetachFromRibbonForm();
					_statusBar = null;
					UpdateMenuStrip(false);
					updateWindowState = true;
				}
			}
			if (_mdiClient != null && e.Control == _mdiClient)
			{
				UpdateMenuStrip(true);
				_mdiClient.ControlAdded -= MdiChildAdded;
				_mdiClient = null;
			}
			if (updateWindowState)
			{
				// While the designer host is loading, the form is not re-laid out after a ribbon
				// or status bar leaves.
				if (site != null && site.DesignMode)
				{
					var host = (IDesignerHost)site.GetService(typeof(IDesignerHost));
					if (host != null && host.Loading)
					{
						return;
					}
				}
				UpdateWindowState();
				UpdateWindowSize(true);
				InvalidateNCArea();
			}
		}

		private void MdiChildAdded(object sender, ControlEventArgs e)
		{
			// Only C1RibbonForm children with a different style are updated, and their assigned
			// background colors are replaced.
			var form = e.Control as C1RibbonForm;
			if (form != null && form.VisualStyle != _visualStyle)
			{
				form.SetVisualStyle(_visualStyle, true);
			}
		}

		private void UpdateMenuStrip(bool forceRemove)
		{
			// Applies only to MDI containers.
			if (_mdiClient == null)
			{
				return;
			}
			// The dummy strip goes when forced (the MdiClient is being removed) or when neither
			// ribbon nor status bar remains. A MainMenuStrip set by the user is left alone because
			// of the reference check.
			if (forceRemove || (_ribbon == null && _statusBar == null))
			{
				if (_dummyMenuStrip != null)
				{
					if (ReferenceEquals(MainMenuStrip, _dummyMenuStrip))
					{
						MainMenuStrip = null;
					}
					if (!_dummyMenuStrip.IsDisposed)
					{
						_dummyMenuStrip.Dispose();
					}
					_dummyMenuStrip = null;
				}
			}
			else if (!IsDisposed && MainMenuStrip == null && (CustomStyle || HasGlassEffect))
			{
				if (!DesignMode)
				{
					if (_dummyMenuStrip == null || _dummyMenuStrip.IsDisposed)
					{
						_dummyMenuStrip = new MenuStrip();
					}
					MainMenuStrip = _dummyMenuStrip;
				}
			}
		}

		/// <summary>
		/// Overrides <see cref="Control.PreProcessMessage"/>.
		/// </summary>
		/// <param name="m">The message to process.</param>
		/// <returns></returns>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public override bool PreProcessMessage(ref Message m)
		{
			// A minimized form skips key-tip handling and only uses base processing.
			return _state == FormWindowState.Minimized ? base.PreProcessMessage(ref m) : DoProcessKeyPreview(ref m) || base.PreProcessMessage(ref m);
		}

		/// <summary>
		/// Overrides <see cref="Control.ProcessKeyPreview"/>.
		/// </summary>
		/// <param name="m">The message to process.</param>
		/// <returns></returns>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		protected override bool ProcessKeyPreview(ref Message m)
		{
			return _state == FormWindowState.Minimized ? base.ProcessKeyPreview(ref m) : DoProcessKeyPreview(ref m) || base.ProcessKeyPreview(ref m);
		}

		private bool DoProcessKeyPreview(ref Message m)
		{
			// A key pressed while Alt is down, other than Alt itself, stops the ribbon's key-tip
			// timer.
			if (m.Msg == Win32.WM_KEYDOWN || m.Msg == Win32.WM_SYSKEYDOWN)
			{
				if ((int)m.WParam != Win32.VK_MENU && (ModifierKeys & Keys.Alt) != 0 && _ribbon is C1Ribbon)
				{
					((C1Ribbon)_ribbon).StopKeyTipTimer();
				}
			}
			else if (m.Msg == Win32.WM_KEYUP || m.Msg == Win32.WM_SYSKEYUP)
			{
				if (_ribbon == null || _ribbon.SupportsKeyTips)
				{
					// The key code is combined with the current modifiers, so the comparison with
					// Keys.Menu below holds only when no other modifier is reported.
					var key = (Keys)(int)m.WParam | ModifierKeys;
					if (key == Keys.Menu)
					{
						var handled = false;
						if (_ribbon is C1Ribbon)
						{
							// In a terminal session the Alt release is handled only when the
							// ribbon asks to capture it. Only the ribbon's handling makes this
							// method return true.
							if (!SystemInformation.TerminalServerSession || ((C1Ribbon)_ribbon).CaptureAltKeyInTerminalSession)
							{
								((C1Ribbon)_ribbon).HandleAltKeyUp();
								handled = true;
							}
						}
						if (_statusBar is C1StatusBar)
						{
							((C1StatusBar)_statusBar).HandleAltKeyUp();
						}
						return handled;
					}
					if (key == Keys.F10 && _ribbon != null && _ribbon.CaptureF10Key)
					{
						((C1Ribbon)_ribbon).HandleF10KeyUp();
						return true;
					}
					// Releasing another key while Alt is down tells the ribbon not to show tips on
					// the following Alt release.
					if ((key & Keys.Alt) != Keys.None && _ribbon is C1Ribbon)
					{
						((C1Ribbon)_ribbon).NoTipsOnAltUp();
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Overrides <see cref="Control.ProcessCmdKey"/>.
		/// </summary>
		/// <param name="msg">A Windows message.</param>
		/// <param name="keyData">One of the System.Windows.Forms.Keys values that represents the key to process.</param>
		/// <returns></returns>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Base processing comes first; minimized forms go no further.
			var result = base.ProcessCmdKey(ref msg, keyData);
			if (result || _state == FormWindowState.Minimized)
			{
				return result;
			}
			switch (keyData)
			{
				case Keys.Control | Keys.C:
				case Keys.Control | Keys.V:
				case Keys.Control | Keys.X:
				case Keys.Control | Keys.A:
				case Keys.Control | Keys.Z:
					// Clipboard, select-all and undo shortcuts in a TextBox whose Tag is a
					// C1.Framework.Element return false, so no ribbon or status bar shortcut
					// handles them.
					var focusedControl = Win32.GetFocus();
					if (focusedControl != IntPtr.Zero)
					{
						var textBox = Control.FromHandle(focusedControl) as TextBox;
						if (textBox != null && textBox.Tag is C1.Framework.Element)
						{
							return false;
						}
					}
					break;
			}

			var ribbon = _ribbon as C1Ribbon;
			var statusBar = _statusBar as C1StatusBar;
			if (_ribbon == null || _ribbon.SupportsKeyTips)
			{
				// Alt pressed on its own (WM_SYSKEYDOWN) enters key-tip mode. The status bar is
				// notified as well, but the ribbon's answer is returned.
				if (keyData == (Keys.Menu | Keys.Alt) && msg.Msg == Win32.WM_SYSKEYDOWN)
				{
					if (ribbon != null)
					{
						if (ribbon.CaptureAltKeyInTerminalSession || !SystemInformation.TerminalServerSession)
						{
							result = ribbon.HandleAltKeyDown();
						}
					}
					if (statusBar != null)
					{
						statusBar.HandleAltKeyDown();
					}
					return result;
				}
				// F10 starts ribbon key tips only when neither the ribbon nor the status bar uses
				// F10 as a shortcut.
				if (keyData == Keys.F10 && ribbon != null && _ribbon.CaptureF10Key && msg.Msg == Win32.WM_SYSKEYDOWN)
				{
					if ((ribbon == null || !ribbon.ContainsF10AsShortcut())
						&& (statusBar == null || !statusBar.ContainsF10AsShortcut()))
					{
						ribbon.HandleF10KeyDown();
						return true;
					}
				}
			}
			// Ribbon shortcuts are tried before status bar shortcuts. Either one clears the
			// ribbon's Alt-down state when it handles the key.
			if (ribbon != null && ribbon.ProcessCmdKeyInternal(ref msg, keyData))
			{
				ribbon.ResetAltKeyDown();
				return true;
			}
			if (statusBar != null && statusBar.ProcessCmdKeyInternal(ref msg, keyData))
			{
				if (ribbon != null)
				{
					ribbon.ResetAltKeyDown();
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Overridden to update glass area if needed.
		/// </summary>
		/// <param name="e">An EventArgs object.</param>
		protected override void OnActivated(EventArgs e)
		{
			var statusBar = _statusBar as C1StatusBar;
			// A status bar still in Alt mode after Alt was released leaves that mode.
			if (statusBar != null && statusBar.AltMode && (ModifierKeys & Keys.Alt) != Keys.Alt)
			{
				statusBar.HandleAltKeyUp();
			}
			// While a BasePopupForm is topmost and this form is top-level, activation is
			// swallowed: the glow is not updated and the Activated event is not raised.
			if (BasePopupForm.TopForm == null || !TopLevel)
			{
				if (_glow.Visible)
				{
					_glow.UpdateWindows(true);
					_glow.BringToFront();
					// Glow form breaks Z Order of owned forms (can now occur since DWM in Windows 8 does not activate minimized forms any longer when clicked on taskbar)
					Util.BringFormsToFront(OwnedForms);
					Invalidate(true);
				}
				base.OnActivated(e);
			}
		}

		/// <summary>
		/// Overridden to update glass area if needed.
		/// </summary>
		/// <param name="e">An EventArgs object.</param>
		protected override void OnDeactivate(EventArgs e)
		{
			if (_ribbon is C1Ribbon)
			{
				((C1Ribbon)_ribbon).StopKeyTipTimer();
			}
			// While the region is being cleared or a popup is showing, the Deactivate event is not
			// raised and the glow keeps its active color.
			if (!ClearingRegion && !_inPopupShowing)
			{
				if (_glow.Visible)
				{
					_glow.UpdateWindows(false);
					Invalidate(true);
				}
				base.OnDeactivate(e);
			}
		}

		/// <summary>
		/// Overridden to monitor activation of MDI child windows.
		/// </summary>
		/// <param name="e">An EventArgs object.</param>
		protected override void OnMdiChildActivate(EventArgs e)
		{
			base.OnMdiChildActivate(e);
			var oldChild = _activeMdiChild;
			var wasChildMaximized = ChildMaximized;
			_activeMdiChild = ActiveMdiChild;
			// The Resize subscription follows the active child, so MdiChildResize watches only the
			// current one.
			if (!ReferenceEquals(_activeMdiChild, oldChild))
			{
				if (oldChild != null)
				{
					oldChild.Resize -= MdiChildResize;
				}
				if (_activeMdiChild != null)
				{
					_activeMdiChild.Resize += MdiChildResize;
				}
			}
			// ChildMaximized is recomputed from the child window. HandleChildMaximized runs every
			// time the active child is maximized, which also refreshes the caption when switching
			// between maximized children.
			ChildMaximized = false;
			if (_activeMdiChild != null && Util.IsFormMaximized(_activeMdiChild))
			{
				ChildMaximized = true;
				HandleChildMaximized();
				if (_activeMdiChild.WindowState == FormWindowState.Normal)
				{
					// This fixes any odd state where the child can be maximized but have normal window state.
					Win32.ShowWindow(_activeMdiChild.Handle, Win32.SW_MINIMIZE);
					Win32.ShowWindow(_activeMdiChild.Handle, Win32.SW_MAXIMIZE);
				}
			}
			else if (wasChildMaximized)
			{
				HandleChildRestored();
			}
		}

		private void MdiChildResize(object sender, EventArgs e)
		{
			// Unlike OnMdiChildActivate, only real transitions between maximized and not maximized
			// call a handler.
			var wasChildMaximized = ChildMaximized;
			ChildMaximized = false;
			if (_activeMdiChild != null && Util.IsFormMaximized(_activeMdiChild))
			{
				ChildMaximized = true;
				if (!wasChildMaximized)
				{
					HandleChildMaximized();
				}
			}
			else if (wasChildMaximized)
			{
				HandleChildRestored();
			}
		}

		private void HandleChildMaximized()
		{
			if (_ribbon != null)
			{
				_ribbon.OnChildWindowMaximized(_activeMdiChild);
			}
			// The child's caption is shown next to this form's title and remembered for change
			// detection in WmGetIcon.
			_mdiChildCaption = _activeMdiChild.Text;
			_formTitle.ChildCaption = _mdiChildCaption;
			_formTitle.ShowChildCaption = true;
			DirtyChildCaption = false;
			if (_state == FormWindowState.Maximized && IsHandleCreated && _activeMdiChild.RightToLeftLayout != RightToLeftLayout)
			{
				// Fix misaligned system buttons when showing maximized form with different RightToLeftLayout.
				Win32.ShowWindow(Handle, Win32.SW_SHOWNORMAL);
				Win32.ShowWindow(Handle, Win32.SW_SHOWMAXIMIZED);
			}
		}

		private void HandleChildRestored()
		{
			if (_ribbon != null)
			{
				_ribbon.OnChildWindowRestored();
			}
			_formTitle.ShowChildCaption = false;
			_mdiChildCaption = string.Empty;
			DirtyChildCaption = false;
		}

		/// <summary>
		/// Arranges the MDI child forms according to the value of the <see cref="Form.LayoutMdi"/> enumeration.
		/// </summary>
		/// <param name="value"><see cref="Form.LayoutMdi"/> value.</param>
		public void LayoutMdi(MdiLayout value)
		{
			// After base arranges the children, WM_SIZE with zero parameters is sent to the MDI
			// client.
			base.LayoutMdi(value);
			if (_mdiClient != null && _mdiClient.IsHandleCreated)
			{
				Win32.SendMessage(_mdiClient.Handle, Win32.WM_SIZE, IntPtr.Zero, IntPtr.Zero);
			}
		}

		/// <summary>
		/// Overridden to customize handle creation process.
		/// </summary>
		protected override void CreateHandle()
		{
			// RibbonUtil.FormCreatingHandle marks this form during base.CreateHandle.
			// WmMdiActivate then defers any WM_MDIACTIVATE that arrives in that time and sets
			// RibbonUtil.PostMdiActivate. The HandleCLR1019, HandleCETimeout and ClearCE calls
			// with 19 bracket the lock.
			var postMdiActivate = false;
			RibbonUtil.HandleCLR1019(19);
			lock (RibbonUtil.RibbonLock)
			{
				RibbonUtil.HandleCETimeout(19);
				if (!IsDisposed)
				{
					RibbonUtil.FormCreatingHandle = this;
					RibbonUtil.PostMdiActivate = false;
					try
					{
						base.CreateHandle();
					}
					finally
					{
						postMdiActivate = RibbonUtil.PostMdiActivate;
						RibbonUtil.FormCreatingHandle = null;
					}
				}
			}
			RibbonUtil.ClearCE(19);

			if (IsHandleCreated)
			{
				// This completes the hide done in DestroyHandle during an outside handle
				// recreation.
				if (ShowOnCreateHandle)
				{
					ShowOnCreateHandle = false;
					Visible = true;
				}
				if (postMdiActivate)
				{
					var hwnd = Handle;
					// The deferred activation is posted again with the new handle as LPARAM, once
					// creation is complete.
					Win32.PostMessage(hwnd, Win32.WM_MDIACTIVATE, IntPtr.Zero, hwnd);
				}
			}
		}

		/// <summary>
		/// Overridden to customize handle destruction process.
		/// </summary>
		protected override void DestroyHandle()
		{
			// Only outside recreations of a visible, bordered, non-custom, top-level form hide it;
			// ShowOnCreateHandle brings it back in CreateHandle.
			if (RecreatingHandle && Visible && HasBorder && !CustomStyle && !IsMdiChild && !MyRecreateHandle)
			{
				ShowOnCreateHandle = true;
				Visible = false;
			}
			base.DestroyHandle();
		}

		/// <summary>
		/// Handles the HandleCreated event to remember the form's synchronization context.
		/// </summary>
		/// <param name="e">An EventArgs object.</param>
		protected override void OnHandleCreated(EventArgs e)
		{
			_syncContext = System.Threading.SynchronizationContext.Current;
			if (Util.IsWinXPOrBetter)
			{
				// Once we know the form's synchronization context it is safe to disable process windows ghosting.
				// Process windows ghosting activates hung windows (at checkpoints only, fortunately) if the process's message queue is not serviced
				// for 5 seconds. Such periods would otherwise be possible when glass effect is activated and the form is waiting for a message box to
				// respond to WM_NCPAINT. Process windows ghosting would otherwise send WM_GHOSTBREAK and break that wait causing paint issues.
				// Once the ghosting interval expires still causes hangs for a couple of seconds whenever a hung window is activated, but we can live with that.
				Win32.DisableProcessWindowsGhosting();
			}
			base.OnHandleCreated(e);
			// Cached state and bounds are read from the new handle before the region is computed
			// from them.
			UpdateWindowState(Handle);
			UpdateFormRegion(false);
		}

		/// <summary>
		/// Handles the HandleDestroyed event to clear the form's synchronization context.
		/// </summary>
		/// <param name="e">An EventArgs object.</param>
		protected override void OnHandleDestroyed(EventArgs e)
		{
			_syncContext = null;
			base.OnHandleDestroyed(e);
		}

		/// <summary>
		/// Handles the Shown message to remember we have shown the form first time.
		/// </summary>
		/// <param name="e">An EventArgs object.</param>
		protected override void OnShown(EventArgs e)
		{
			SetFlags(FLAG_FormShown, true);
			base.OnShown(e);
		}

		/// <summary>
		/// Handles the Layout message to update the window size when glass is showing.
		/// </summary>
		/// <param name="e">LayoutEventArgs object.</param>
		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);

			// With glass at run time, every layout recomputes margins and may resize the window
			// when KeepClientSize is set.
			if (!DesignMode && HasGlassEffect && !WindowState.Equals(FormWindowState.Minimized))
			{
				UpdateWindowSize(true);
			}
		}

		/// <summary>
		/// Raises the VisibleChanged event.
		/// </summary>
		/// <param name="e">An EventArgs object.</param>
		protected override void OnVisibleChanged(EventArgs e)
		{
			if (IsDisposed)
			{
				return;
			}
			var visible = Visible;
			IsVisible = visible;
			// WasVisible remembers that the form was ever shown. SetVisualStyle uses it to decide
			// whether a hidden form needs its handle recreated.
			WasVisible |= visible;
			// The frame refresh runs only when showing a bordered form whose margins are dirty or
			// which uses glass.
			if (visible && HasBorder && (DirtyMargins || HasGlassEffect || IsMdiChildOnGlass))
			{
				if (!DesignMode)
				{
					// Update margins according to current state and invalidate the whole form.
					if (_state == FormWindowState.Normal)
					{
						UpdateWindowSize(false);
					}
					else if (CanAccessParentFields) // Fix minimized appearance on Windows 8 when restored non-maximized mdichildren.
					{
						// Margins are measured for the normal state into _currNormal* without
						// changing the live margins. For example, if the last normal width was 16
						// and is now 12, the change is -4 and the restore bounds shrink by 4
						// pixels, so restoring gives the same client area.
						UpdateMargins(true, true);
						var newMarginWidth = _currNormalMarginWidth - _lastNormalMarginWidth;
						var newMarginHeight = _currNormalMarginHeight - _lastNormalMarginHeight;
						if (newMarginWidth != 0 || newMarginHeight != 0)
						{
							// Fix the restore bounds so the form is correctly restored to normal state.
							_lastNormalMarginWidth = _currNormalMarginWidth;
							_lastNormalMarginHeight = _currNormalMarginHeight;
							Rectangle restoreBounds = (Rectangle)_restoreBoundsField.GetValue(this);
							restoreBounds.Width += newMarginWidth;
							restoreBounds.Height += newMarginHeight;
							_restoreBoundsField.SetValue(this, restoreBounds);

							if (((BoundsSpecified)_restoredWindowBoundsSpecifiedField.GetValue(this) & BoundsSpecified.Size) != BoundsSpecified.None)
							{
								restoreBounds = (Rectangle)_restoredWindowBoundsField.GetValue(this);
								BitVector32 formStateEx = (BitVector32)_formStateExField.GetValue(this);
								// Only dimensions stored as window sizes (section value 0) include
								// margins and are adjusted; client-size dimensions stay as they
								// are.
								if (formStateEx[WidthIsClientSize] == 0)
								{
									restoreBounds.Width += newMarginWidth;
								}
								if (formStateEx[HeightIsClientSize] == 0)
								{
									restoreBounds.Height += newMarginHeight;
								}
								_restoredWindowBoundsField.SetValue(this, restoreBounds);
							}
						}
					}
				}
				if (!IsMdiChild)
				{
					InvalidateNCArea();
				}
				else
				{
					// Don't issue frame changed message while parent form is being shown non-activated.
					var parentForm = MdiParent as C1RibbonForm;
					if (parentForm == null || !parentForm.GetFlags(FLAG_InDetectChanges))
					{
						InvalidateNCArea();
					}
				}
			}
			base.OnVisibleChanged(e);
			// The hot button is reset directly, without the leave tracking that the HotButton
			// setter would request.
			_hotButton = FormButtonStyle.None;
			if (visible && NeedRecreateHandle)
			{
				NeedRecreateHandle = false;
				if (!Modal && AllowGlassEffects)
				{
					MyRecreateHandle = true;
					RecreateHandle();
					MyRecreateHandle = false;
				}
			}
			// The glow is shown here only when this UpdateGlow call itself set PendingShow and no
			// restore animation is running. A PendingShow left from earlier is handled by
			// WmNCPaint or the restore timer.
			var pendingShow = _glow.PendingShow;
			UpdateGlow();
			if (!pendingShow && _glow.PendingShow && !GetFlags(FLAG_InFormRestore))
			{
				_glow.Show(CaptionActive);
				// Glow form breaks Z Order of owned forms (can now occur since DWM in Windows 8 does not activate minimized forms any longer when clicked on taskbar)
				Util.BringFormsToFront(OwnedForms);
			}
		}

		/// <summary>
		/// Raises the <see cref="Control.Resize"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnResize(EventArgs e)
		{
			// Glow windows are moved and recolored before the Resize event is raised.
			if (_glow.Visible)
			{
				_glow.UpdatePosition();
				_glow.UpdateWindows(CaptionActive);
			}
			base.OnResize(e);
			if (IsHandleCreated)
			{
				UpdateWindowState(Handle);
				if (_state != FormWindowState.Normal)
				{
					// Windows 8 issue: Glow window not hidden when form is maximized.
					_glow.Hide();
				}
				else if (!_glow.Visible)
				{
					UpdateGlow();
				}
				// In right-to-left layout the hot button is recomputed, because the button bounds
				// moved with the resize.
				if (Rtl)
				{
					if (HasTitleBar || HasDisabledRibbon)
					{
						UpdateHotButton();
					}
				}
				UpdateFormRegion(false);
			}
		}

		/// <summary>
		/// Raises the <see cref="Control.RightToLeftLayoutChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnRightToLeftLayoutChanged(EventArgs e)
		{
			base.OnRightToLeftLayoutChanged(e);
			// Both RightToLeft and RightToLeftLayout must be on before ProcessRtlChanged runs, and
			// only when a handle exists.
			if (RightToLeft == RightToLeft.Yes && IsHandleCreated)
			{
				ProcessRtlChanged();
			}
		}

		/// <summary>
		/// Raises the <see cref="Control.RightToLeftChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnRightToLeftChanged(EventArgs e)
		{
			base.OnRightToLeftChanged(e);
			if (RightToLeftLayout && IsHandleCreated)
			{
				ProcessRtlChanged();
			}
		}

		/// <summary>
		/// Raises the <see cref="Control.FontChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnFontChanged(EventArgs e)
		{
			// An MDI child on glass recomputes margins and size with layout suspended before the
			// font change is applied.
			if (IsMdiChildOnGlass)
			{
				SuspendLayout();
				UpdateWindowSize(false);
				ResumeLayout();
			}
			base.OnFontChanged(e);
		}

		/// <summary>
		/// Handles the StyleChanged message to update button state if needed.
		/// </summary>
		/// <param name="e">An EventArgs object.</param>
		protected override void OnStyleChanged(EventArgs e)
		{
			base.OnStyleChanged(e);
			// Assigning FixedSingle through this class's property causes another style change,
			// which then takes the second branch.
			if (FormBorderStyle == FormBorderStyle.Fixed3D)
			{
				// 3D Caption cannot be changed to This style by user (we don't support this border style).
				FormBorderStyle = FormBorderStyle.FixedSingle;
			}
			else if (IsHandleCreated && UpdateWindowState(Handle))
			{
				if (HasTitleBar || HasDisabledRibbon)
				{
					UpdateHotButton();
					RedrawForm();
				}
			}
		}

		/// <summary>
		/// Overridden to apply correct client area while form is resized.
		/// </summary>
		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			// Forms without a border, calls that only move the form, and runtimes without the
			// reflected fields use the base behavior.
			if (!HasBorder || (specified & BoundsSpecified.Size) == BoundsSpecified.None || !CanAccessParentFields)
			{
				base.SetBoundsCore(x, y, width, height, specified);
				return;
			}

			// Always use normal window size as base
			UpdateWindowState();
			UpdateMargins(true, false);
			// If form is being restored from maximized state then we want to set client size to the wanted size.
            if (InPosChanged)
            {
                // Restoring from maximized uses the restore size computed in WmWindowPosChanged
                // instead of the requested size.
                width = _restoredBounds.Width;
                height = _restoredBounds.Height;

                BoundsRestored = true;
            }
			// This will give us the wanted client width and height (if is not forced to some other size by OS)

			// Set client area to the Form
			base.SetBoundsCore(x, y, width, height, specified);

			// Now set the client area to the glass region to keep it inside the form.
			width -= _sideMargin * 2;
			// The client size is forced to window minus margins. For example, 800x600 with side
			// margin 8, top 30 and bottom 8 gives a client area of 784x562.
			height -= _topMargin + _bottomMargin;
			_clientWidthField.SetValue(this, width);
			_clientHeightField.SetValue(this, height);
			OnClientSizeChanged(EventArgs.Empty);
			// An explicit window size means later margin changes should keep the window size, not
			// the client size.
			KeepClientSize = false;
		}

		/// <summary>
		/// Overridden to apply correct client area while form is resized.
		/// </summary>
		protected override void SetClientSizeCore(int x, int y)
		{
			if (!HasBorder || !CanAccessParentFields)
			{
				base.SetClientSizeCore(x, y);
				return;
			}
			UpdateWindowState();
			UpdateMargins(true, false);
			// Calc cwc + sizing border area.
            var width = x + _sideMargin * 2;
            var height = y + _topMargin + _bottomMargin;
            // Set it.
			base.SetBoundsCore(Left, Top, width, height, BoundsSpecified.Size);
			// Keep client area size.
			_clientWidthField.SetValue(this, x);
			_clientHeightField.SetValue(this, y);
			OnClientSizeChanged(EventArgs.Empty);
			// From here on, UpdateWindowSize resizes the window when margins change so that this
			// client size stays.
			KeepClientSize = true;
		}

		/// <summary>
		/// Overridden to prevent update while scaling.
		/// </summary>
		/// <param name="factor">Horizontal and vertical scaling factor.</param>
		/// <param name="specified">Bitwise combination of the BoundsSpecified values.</param>
		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			if (!DesignMode && HasBorder && (HasGlassEffect || CustomStyle))
			{
				UpdateWindowSize(true);
			}
			// KeepClientSize is saved around base scaling, because scaling goes through
			// SetBoundsCore, which clears it.
			var keepClientSize = KeepClientSize;
			base.ScaleControl(factor, specified);
			KeepClientSize = keepClientSize;
		}

		/// <summary>
		/// Gets the preferred size and height of the Form.
		/// </summary>
		/// <param name="proposedSize">Size</param>
		/// <returns>Preferred size.</returns>
		public override Size GetPreferredSize(Size proposedSize)
		{
            AppMenuPopupForm floatingAppMenuPopup;
            if (Controls.Count > 0)
            {
                floatingAppMenuPopup = Controls[0] as AppMenuPopupForm;
                // A child AppMenuPopupForm as the first control gets a fixed preferred size of
                // 300x300.
                if (floatingAppMenuPopup != null && floatingAppMenuPopup.IsChildForm)
                {
                    return new Size(300, 300);
                }
            }
            
			var preferredSize = base.GetPreferredSize(proposedSize);
			if (HasRibbon)
			{
				// Base preferred height is adjusted by the difference between the ribbon and
				// non-ribbon top margins, and by the difference between the status bar and plain
				// bottom margins.
				preferredSize.Height += FormUtil.TopRibbonMargin - FormUtil.TopMargin;
			}
			if (HasStatusBar)
			{
				preferredSize.Height += FormUtil.BottomSBMargin - FormUtil.BorderThickness;
			}
			return preferredSize;
		}

		/// <summary>
		/// Raises the MouseWheel event.
		/// </summary>
		/// <param name="e">An EventArgs object.</param>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);

		    var hme = e as HandledMouseEventArgs;
			// Only when no popup is open and a C1Ribbon is attached, and only for wheel events not
			// already handled.
			if (BasePopupForm.TopForm == null && _ribbon is C1Ribbon)
			{
				if (hme == null || !hme.Handled)
				{
					var ribbon = (C1Ribbon)_ribbon;
					var focusedControl = Util.GetFocusedControl(this);
					// A text box hosted directly in the ribbon consumes the wheel, so the tabs do
					// not change.
					if (focusedControl is TextBox && ribbon == focusedControl.Parent)
					{
						if (hme != null)
						{
							hme.Handled = true;
						}
						return;
					}
					if (ribbon.Visible && !ribbon.HideTabHeaderRow)
					{
						// Check if the mouse cursor is inside the ribbon.
						if (RectangleToScreen(ribbon.Bounds).Contains(Cursor.Position))
						{
							ribbon.StopKeyTipMode();
							// The wheel changes tabs only when the cursor is over the ribbon. The
							// direction argument is whether Delta is negative.
							ribbon.SelectNextTab(e.Delta < 0, false);
							if (hme != null)
							{
								hme.Handled = true;
							}
						}
					}
				}
			}
		}

		private void DetachRibbonStyle()
		{
			// The subscription is always removed. Only an owned style is disposed, and the
			// ownership bit is cleared first.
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

		private void SetVisualStyle(VisualStyle visualStyle, bool updateBackColor)
		{
			// Switching into Custom turns glow borders on. A hidden form with a handle is marked
			// for handle recreation when it is next shown.
			var lastStyleWasCustom = _visualStyle == VisualStyle.Custom;
			_visualStyle = visualStyle;
			Color backColor;
			if (visualStyle == VisualStyle.Custom)
			{
				backColor = Util.MakeOpaque(RibbonStyle.ColorSet[StyleColor.FormBackground]);
				if (!lastStyleWasCustom)
				{
					GlowBorders = true;
					if (!IsVisible && IsHandleCreated)
					{
						NeedRecreateHandle = true;
					}
				}
				else if (_glow.Visible)
				{
					_glow.UpdateWindows(CaptionActive);
				}
			}
			else
			{
				backColor = FormUtil.GetFormBackColor(visualStyle);
				// Switching out of Custom turns glow borders off. A hidden form is marked for
				// recreation only if it was ever shown.
				if (lastStyleWasCustom)
				{
					GlowBorders = false;
					if (!IsVisible)
					{
						NeedRecreateHandle = WasVisible;
					}
				}
			}
			// An unassigned background follows the style. An assigned one is replaced only when
			// updateBackColor is true, and in the designer the change is reported to the component
			// change service so it is recorded.
			if (!BackColorAssigned)
			{
				base.BackColor = backColor;
			}
			else if (updateBackColor)
			{
				IDesignerHost host = null;
				IComponentChangeService changeSvc = null;
				PropertyDescriptor backColorDesc = null;
				if (DesignMode)
				{
					if (Site != null)
					{
						host = (IDesignerHost)Site.GetService(typeof(IDesignerHost));
					}
					if (host != null)
					{
						changeSvc = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
					}
				}
				if (changeSvc != null)
				{
					backColorDesc = TypeDescriptor.GetProperties(this)["BackgroundColor"];
					changeSvc.OnComponentChanging(this, backColorDesc);
				}
				base.BackColor = backColor;
				BackColorAssigned = false;
				if (changeSvc != null)
				{
					changeSvc.OnComponentChanged(this, backColorDesc, null, null);
				}
			}
			// MDI children, the status bar and the ribbon receive the style in that order. On
			// glass, the ribbon's new height may change the margins, which is why the window size
			// is refreshed.
			if (_mdiClient != null)
			{
				foreach (Form mdiChild in MdiChildren)
				{
					var childForm = mdiChild as C1RibbonForm;
					if (childForm != null && childForm.VisualStyle != visualStyle)
					{
						childForm.SetVisualStyle(visualStyle, updateBackColor);
					}
				}
			}
			if (_statusBar != null)
			{
				_statusBar.UpdateVisualStyle(_visualStyle);
			}
			if (_ribbon != null)
			{
				_ribbon.UpdateVisualStyle(_visualStyle);
				if (HasGlassEffect && WindowState != FormWindowState.Minimized)
				{
					UpdateWindowSize(true);
				}
			}
			RedrawForm();
			OnVisualStyleChanged(EventArgs.Empty);
		}

		private void UpdateOSVisualStyle()
		{
			// Re-entrancy guard. HasGlassEffect and WmThemeChanged can both reach this while a
			// theme refresh is running.
			if (InUpdateStyle)
			{
				return;
			}
			InUpdateStyle = true;
			RibbonUtil.HandleCLR1019(20);
			lock (RibbonUtil.RibbonLock)
			{
				RibbonUtil.HandleCETimeout(20);
				var designMode = DesignMode;
				var syncContext = System.Threading.SynchronizationContext.Current;
				// Only a real change of system theme data refreshes other forms.
				if (FormUtil.UpdateSystemThemeInfo(false, designMode))
				{
					// Notify any C1RibbonForms of the theme change to ensure correct non-client area was drawn.
					var formCollection = Application.OpenForms;
					// The snapshot holds only forms with handles. Only C1RibbonForms on this
					// thread's synchronization context get their frame refreshed and their ribbon
					// updated.
					var list = new List<Form>(formCollection.Count);
					int i;
					for (i = 0; i < formCollection.Count; i++)
					{
						Form form = formCollection[i];
						if (form.IsHandleCreated)
						{
							list.Add(form);
						}
					}
					for (i = 0; i < list.Count; i++)
					{
						var ribbonForm = list[i] as C1RibbonForm;
						if (ribbonForm != null)
						{
							if (syncContext.Equals(ribbonForm._syncContext))
							{
								ribbonForm.InvalidateNCArea();
								if (ribbonForm._ribbon != null)
								{
									ribbonForm._ribbon.UpdateWindowsStyle();
								}
							}
						}
					}
					// Work around a weird Application.OpenForms bug that can remove non-captured forms from the list in this update.
					if (!designMode && _forms_AddMethod != null)
					{
						// Forms still in OpenForms are removed from the snapshot. Any left are
						// added back through the private Add method, outside the designer and only
						// when that method was found.
						for (i = 0; i < formCollection.Count; i++)
						{
							list.Remove(formCollection[i]);
						}
						for (i = 0; i < list.Count; i++)
						{
							_forms_AddMethod.Invoke(formCollection, new object[] { list[i] });
						}
					}
				}
			}
			RibbonUtil.ClearCE(20);
			InUpdateStyle = false;
		}

		private int GetGlassCaptionHeight()
		{
			// The result is the glass button height plus a per-DPI offset. Default DPI works in
			// whole pixels; the other modes build a float offset and scale it with Util.Scale.
			var height = 0;
			var heightF = 0.0f;
			var ribbon = (C1Ribbon)_ribbon;
			switch (Util.DpiMode)
			{
				case DpiMode.Default:
					// Without a visible ribbon the offset starts at zero, and only the
					// window-state adjustment below applies.
					if (HasRibbon)
					{
						if (_visualStyle == VisualStyle.Windows7)
						{
							if (!_ribbon.ShowItemsInFormCaption)
							{
								height = -2;
							}
							else
							{
								height = 0;
							}
						}
						else if (RibbonUtil.Is2010Style(_visualStyle))
						{
							if (ribbon.HideTabHeaderRow)
							{
								height = 1;
							}
							else
							{
								height = 26;
							}
							if (!_ribbon.ShowItemsInFormCaption)
							{
								height -= 2;
							}
						}
						else
						{
							if (!_ribbon.ShowItemsInFormCaption)
							{
								height = -1;
							}
							else
							{
								height = 2;
							}
						}
					}
					// At default DPI the adjustment depends on the border. For example, for an
					// Office 2010-style ribbon with the tab row shown and items shown in the
					// caption, a normal sizable form with a BorderThickness of 8 gets 26 + 8 - 8 =
					// 26.
					if (State == FormWindowState.Maximized)
					{
						if (HasSizableBorder || Util.NewBorderMode)
						{
							height += FormUtil.BorderThickness - 4;
						}
						else
						{
							height -= 1;
						}
					}
					else
					{
						if (HasSizableBorder || Util.NewBorderMode)
						{
							height += FormUtil.BorderThickness - 8;
						}
						else
						{
							height -= 4;
						}
					}
					break;
				case DpiMode.Dpi120:
					if (HasRibbon)
					{
						if (_visualStyle == VisualStyle.Windows7)
						{
							if (!_ribbon.ShowItemsInFormCaption)
							{
								heightF = -2.4f;
							}
							else
							{
								heightF = 0;
							}
						}
						else if (RibbonUtil.Is2010Style(_visualStyle))
						{
							if (ribbon.HideTabHeaderRow)
							{
								heightF = 0.8f;
							}
							else
							{
								heightF = 24f;
							}
							if (!_ribbon.ShowItemsInFormCaption)
							{
								heightF -= 2.4f;
							}
						}
						else
						{
							if (!_ribbon.ShowItemsInFormCaption)
							{
								heightF = -1.6f;
							}
							else
							{
								heightF = 1.6f;
							}
						}
					}
					// At 120 DPI only the maximized state adds to the offset. For example, a
					// Windows 7-style ribbon without items in the caption gives -2.4 + 3.2 = 0.8
					// before scaling.
					if (State == FormWindowState.Maximized)
					{
						heightF += 3.2f;
					}
					height = Util.Scale(heightF);
					break;
				case DpiMode.Dpi144:
					if (HasRibbon)
					{
						if (_visualStyle == VisualStyle.Windows7)
						{
							if (!_ribbon.ShowItemsInFormCaption)
							{
								heightF = -0.5f;
							}
							else
							{
								heightF = 1.5f;
							}
						}
						else if (RibbonUtil.Is2010Style(_visualStyle))
						{
							if (ribbon.HideTabHeaderRow)
							{
								heightF = 2f;
							}
							else
							{
								heightF = 26f;
							}
							if (!_ribbon.ShowItemsInFormCaption)
							{
								heightF -= 2f;
							}
						}
						else
						{
							if (!_ribbon.ShowItemsInFormCaption)
							{
								heightF = 0f;
							}
							else
							{
								heightF = 2.67f;
							}
						}
					}
					if (State == FormWindowState.Maximized)
					{
						heightF += 2.67f;
					}
					height = Util.Scale(heightF);
					break;
				case DpiMode.Dpi168:
					if (HasRibbon)
					{
						if (_visualStyle == VisualStyle.Windows7)
						{
							if (!_ribbon.ShowItemsInFormCaption)
							{
								heightF = -1.143f;
							}
							else
							{
								heightF = 1.143f;
							}
						}
						else if (RibbonUtil.Is2010Style(_visualStyle))
						{
							if (ribbon.HideTabHeaderRow)
							{
								heightF = 1.714f;
							}
							else
							{
								heightF = 25.143f;
							}
							if (!_ribbon.ShowItemsInFormCaption)
							{
								heightF -= 2.286f;
							}
						}
						else
						{
							if (!_ribbon.ShowItemsInFormCaption)
							{
								heightF = -0.5714f;
							}
							else
							{
								heightF = 2.857f;
							}
						}
					}
					if (State == FormWindowState.Maximized)
					{
						heightF += 2.286f;
					}
					height = Util.Scale(heightF);
					break;
				case DpiMode.Dpi192:
					if (HasRibbon)
					{
						if (_visualStyle == VisualStyle.Windows7)
						{
							if (!_ribbon.ShowItemsInFormCaption)
							{
								heightF = -1f;
							}
							else
							{
								heightF = 1f;
							}
						}
						else if (RibbonUtil.Is2010Style(_visualStyle))
						{
							if (ribbon.HideTabHeaderRow)
							{
								heightF = 1.5f;
							}
							else
							{
								heightF = 25.5f;
							}
							if (!_ribbon.ShowItemsInFormCaption)
							{
								heightF -= 2f;
							}
						}
						else
						{
							if (!_ribbon.ShowItemsInFormCaption)
							{
								heightF = -0.5f;
							}
							else
							{
								heightF = 2.5f;
							}
						}
					}
					if (State == FormWindowState.Maximized)
					{
						heightF += 2f;
					}
					height = Util.Scale(heightF);
					break;
				case DpiMode.Dpi240:
					if (HasRibbon)
					{
						if (_visualStyle == VisualStyle.Windows7)
						{
							if (!_ribbon.ShowItemsInFormCaption)
							{
								heightF = -0.4f;
							}
							else
							{
								heightF = 1.6f;
							}
						}
						else if (RibbonUtil.Is2010Style(_visualStyle))
						{
							if (ribbon.HideTabHeaderRow)
							{
								heightF = 2f;
							}
							else
							{
								heightF = 26f;
							}
							if (!_ribbon.ShowItemsInFormCaption)
							{
								heightF -= 2f;
							}
						}
						else
						{
							if (!_ribbon.ShowItemsInFormCaption)
							{
								heightF = 0f;
							}
							else
							{
								heightF = 2.8f;
							}
						}
					}
					if (State == FormWindowState.Maximized)
					{
						heightF += 1.6f;
					}
					height = Util.Scale(heightF);
					break;
				case DpiMode.HighDpi:
					if (HasRibbon)
					{
						if (_visualStyle == VisualStyle.Windows7)
						{
							if (!_ribbon.ShowItemsInFormCaption)
							{
								heightF = -0.67f;
							}
							else
							{
								heightF = 1.33f;
							}
						}
						else if (RibbonUtil.Is2010Style(_visualStyle))
						{
							if (ribbon.HideTabHeaderRow)
							{
								heightF = 1.67f;
							}
							else
							{
								heightF = 25.33f;
							}
							if (!_ribbon.ShowItemsInFormCaption)
							{
								heightF -= 2f;
							}
						}
						else
						{
							if (!_ribbon.ShowItemsInFormCaption)
							{
								heightF = -0.33f;
							}
							else
							{
								heightF = 2.67f;
							}
						}
					}
					if (State == FormWindowState.Maximized)
					{
						heightF += 1.33f;
					}
					height = Util.Scale(heightF);
					break;
			}
			// The offset may be negative and is added to the button height unchanged.
			return Util.GetGlassButtonHeight(this) + height;
		}

		private static void NotifyChildrenOfVisualStyleChange(Control ctl)
		{
			// Each direct child is notified, and the notification recurses into every descendant.
			foreach (Control childCtl in ctl.Controls)
			{
				NotifyControlOfVisualStyleChange(childCtl);
			}
		}

		private static void NotifyControlOfVisualStyleChange(Control ctl)
		{
			var ctlType = ctl.GetType();
			// A control with a VisualStyle property whose ShouldSerializeVisualStyle returns false
			// gets OnAmbientChangedVisualStyle invoked. Children are visited whether or not the
			// parent matched.
			if (ctlType.GetProperty("VisualStyle") != null)
			{
				var method = ctlType.GetMethod("ShouldSerializeVisualStyle", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (method != null && method.ReturnType == typeof(bool) && !((bool)method.Invoke(ctl, null)))
				{
					method = ctlType.GetMethod("OnAmbientChangedVisualStyle", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					if (method != null)
					{
						method.Invoke(ctl, null);
					}
				}
			}
			NotifyChildrenOfVisualStyleChange(ctl);
		}

		private void CheckDoubleClickInSysMenu()
		{
			// Called when the system menu opens and closes. Two calls within the double-click time
			// (ticks divided by ticks per millisecond) and within the double-click size around the
			// current cursor post SC_CLOSE. For example, calls 300 ms apart at the same point with
			// a 500 ms limit close the form.
			var nowTicks = DateTime.UtcNow.Ticks;
			var mousePos = Control.MousePosition;
			if ((nowTicks - _systemMenuLastTick) / TimeSpan.TicksPerMillisecond <= SystemInformation.DoubleClickTime)
			{
				var dblClkSize = SystemInformation.DoubleClickSize;
				var rect = new Rectangle(mousePos.X - dblClkSize.Width / 2, mousePos.Y - dblClkSize.Height / 2, dblClkSize.Width, dblClkSize.Height);
				if (rect.Contains(_systemMenuPoint))
				{
					// The tick is reset after a close so that a third quick call does not post
					// another close.
					_systemMenuLastTick = 0;
					Win32.PostMessage(Handle, Win32.WM_SYSCOMMAND, new IntPtr(Win32.SC_CLOSE), IntPtr.Zero);
					return;
				}
			}
			_systemMenuLastTick = nowTicks;
			_systemMenuPoint = mousePos;
		}

		private void ClickButton(FormButtonStyle button)
		{
			var mousePosition = Control.MousePosition;
			// The cursor position is packed as Y<<16 | X, as in the child window commands.
			var param = new IntPtr((mousePosition.Y << 16) | mousePosition.X);
			switch (button)
			{
				case FormButtonStyle.Help:
					Win32.PostMessage(Handle, Win32.WM_SYSCOMMAND, new IntPtr(Win32.SC_CONTEXTHELP), param);
					break;
				case FormButtonStyle.Minimize:
					// Minimize restores a minimized form, and Maximize toggles between maximized
					// and restored.
					Win32.PostMessage(Handle, Win32.WM_SYSCOMMAND, new IntPtr(_state == FormWindowState.Minimized ? Win32.SC_RESTORE : Win32.SC_MINIMIZE), param);
					break;
				case FormButtonStyle.Maximize:
					Win32.PostMessage(Handle, Win32.WM_SYSCOMMAND, new IntPtr(_state == FormWindowState.Maximized ? Win32.SC_RESTORE : Win32.SC_MAXIMIZE), param);
					break;
				case FormButtonStyle.Close:
					Win32.PostMessage(Handle, Win32.WM_SYSCOMMAND, new IntPtr(Win32.SC_CLOSE), param);
					break;
			}
		}

		private void ProcessRtlChanged()
		{
			UpdateWindowState(Handle);
			// The region is rebuilt unconditionally because the glow region is translated when Rtl
			// is set.
			UpdateFormRegion(true);
			if (HasRibbon)
			{
				((IRibbonControl)_ribbon).UpdateState();
			}
			if (HasStatusBar)
			{
				((IRibbonControl)_statusBar).UpdateState();
			}
		}

		private void UpdateWindowState()
		{
			if (IsHandleCreated)
			{
				UpdateWindowState(Handle);
			}
			else
			{
				// Without a handle only the state is taken from WindowState; bounds and flags stay
				// as they were.
				_state = WindowState;
			}
		}

		private bool UpdateWindowState(IntPtr hWnd)
		{
			// Returns true when the bounds of any caption button or of the icon changed. Callers
			// use that to decide whether to redraw.
			var updateButtons = false;
			var info = Win32.WINDOWINFO.CreateInitialized();
			Win32.GetWindowInfo(hWnd, ref info);

			var lastState = State;
			var lastBorder = _border;
			var lastCaptionActive = CaptionActive;
			// Rtl needs both the mirrored window layout style and RightToLeft.Yes.
			Rtl = (info.dwExStyle & Win32.WS_EX_LAYOUTRTL) != 0 && RightToLeft == RightToLeft.Yes;
			var formState = _state;
			_state = FormWindowState.Normal;
			if ((info.dwStyle & Win32.WS_MAXIMIZE) == Win32.WS_MAXIMIZE)
			{
				_state = FormWindowState.Maximized;
			}
			else if ((info.dwStyle & Win32.WS_MINIMIZE) == Win32.WS_MINIMIZE)
			{
				_state = FormWindowState.Minimized;
			}
			// When a drag un-maximizes the window, the Location bit is removed from Form's
			// restoredWindowBoundsSpecified, so the stored restore location no longer counts as
			// specified.
			if (_inSizeMode && formState == FormWindowState.Maximized && _state == FormWindowState.Normal)
			{
				_windowRestored = true;
				var restoredWindowBoundsSpecified = (BoundsSpecified)_restoredWindowBoundsSpecifiedField.GetValue(this);
				restoredWindowBoundsSpecified &= ~BoundsSpecified.Location;
				_restoredWindowBoundsSpecifiedField.SetValue(this, restoredWindowBoundsSpecified);
			}
			_border = FormBorderStyle;
			// While frozen, CaptionActive keeps the value it had when frozen.
			if (!CaptionActiveFrozen)
			{
				CaptionActive = info.dwWindowStatus == Win32.WS_ACTIVECAPTION;
			}
			_windowRect = info.rcWindow.ToRectangle();
			_clientRect = info.rcClient.ToRectangle();
			updateButtons |= _helpButton.UpdateBounds(_windowRect);
			updateButtons |= _minimizeButton.UpdateBounds(_windowRect);
			updateButtons |= _maximizeButton.UpdateBounds(_windowRect);
			updateButtons |= _closeButton.UpdateBounds(_windowRect);
			// The ribbon mirrors the caption buttons' visible and enabled states whenever their
			// bounds changed.
			if (updateButtons && _ribbon != null)
			{
				_ribbon.UpdateButtonState(_helpButton.Visible, _minimizeButton.Visible, _minimizeButton.Enabled, _maximizeButton.Visible, _maximizeButton.Enabled, _closeButton.Visible, _closeButton.Enabled);
			}
			var updateButtonLocation = updateButtons;
			updateButtonLocation |= _formIcon.UpdateBounds(_windowRect);
			_formTitle.UpdateBounds(_windowRect);
			if (_ribbon != null)
			{
				// The ribbon hears about state, border or activation changes, and glow visibility
				// is re-evaluated with them.
				if (_state != lastState || _border != lastBorder || CaptionActive != lastCaptionActive)
				{
					_ribbon.OnFormStateChanged(_state, _border, CaptionActive);
					UpdateGlow();
				}
			}
			return updateButtonLocation;
		}

		private void RedrawForm()
		{
			if (IsHandleCreated && IsVisible)
			{
				// RDW_FRAME makes the invalidation include the non-client area, so WM_NCPAINT
				// follows.
				Win32.RedrawWindow(Handle, IntPtr.Zero, IntPtr.Zero, Win32.RDW_FRAME | Win32.RDW_INVALIDATE);
			}
		}

		private void InvalidateNCArea()
		{
			if (HasBorder)
			{
				// When hidden or without a handle, the refresh is deferred through DirtyMargins to
				// OnVisibleChanged.
				if (!IsHandleCreated || !IsVisible)
				{
					DirtyMargins = true;
					return;
				}
				DirtyMargins = false;
				// SWP_FRAMECHANGED makes Windows send WM_NCCALCSIZE again, so the current margins
				// take effect without moving or sizing the window.
				Win32.SetWindowPos(Handle, IntPtr.Zero, 0, 0, 0, 0, Win32.SWP_FRAMECHANGED | Win32.SWP_NOMOVE | Win32.SWP_NOSIZE | Win32.SWP_NOZORDER);
				if (HasDisabledRibbon && !HasGlassEffect)
				{
					_ribbon.Invalidate();
				}
			}
		}

		private void UpdateFormRegion(bool resetRegion)
		{
			RibbonUtil.HandleCLR1019(21);
			lock (RibbonUtil.RibbonLock)
			{
				RibbonUtil.HandleCETimeout(21);
				// The old region is kept so it can be disposed once it has been replaced.
				var lastRegion = Region;

				// Maximized forms with system thickframe style have topmost 1 pixel wide black line
				// that cannot be cleared by glass frame no matter how we set the glass bounds or window place
				// (excluding thickframe style or ifdwm-composition). So to not to draw the line we have
				// to set form region when the form is maximized.
				var needSetRegion = State == FormWindowState.Maximized && GetFlags(FLAG_FormShown) 
					|| !HasBorder || HasGlassEffect || NoRegionGlow;
				// The region is cleared for a shown maximized form, a borderless form, glass or
				// glow under Aero. resetRegion clears it as well, and the code below then builds a
				// new one.
				if (needSetRegion || resetRegion)
				{
					// ClearingRegion makes the messages raised by the Region change skip their
					// work.
					ClearingRegion = true;
					_lastRegionWidth = -1;
					_lastRegionHeight = -1;
					LastGlowRegion = false;
					Region = null;
					if (lastRegion != null)
					{
						lastRegion.Dispose();
					}
					ClearingRegion = false;
				}
				if (!needSetRegion)
				{
					// Create and set the new window region.
					var fWidth = _windowRect.Width;
					var fHeight = _windowRect.Height;
					if (GlowBorders)
					{
						// With glow borders the region is a plain rectangle of the window size,
						// rebuilt only when the size changed or the last region was not a glow
						// region.
						if (!LastGlowRegion || _lastRegionWidth != fWidth || _lastRegionHeight != fHeight)
						{
							_lastRegionWidth = fWidth;
							_lastRegionHeight = fHeight;
							LastGlowRegion = true;
							var region = new Region(new Rectangle(0, 0, fWidth, fHeight));
							if (Rtl)
							{
								// In right-to-left layout the rectangle is shifted left by 1 pixel
								// for top-level forms and by 9 for child forms.
								region.Translate(TopLevel ? -1 : -9, 0);
							}
							Region = region;
							if (lastRegion != null)
							{
								lastRegion.Dispose();
							}
						}
					}
					else
					{
						// The shaped region is limited to the top only when there is no status bar
						// or the form is minimized. It is rebuilt when the size, that choice, or
						// the glow setting changed.
						var newRegionIsTopOnly = !HasStatusBar || _state == FormWindowState.Minimized;
						if (_lastRegionWidth != fWidth || _lastRegionHeight != fHeight || LastRegionTopOnly != newRegionIsTopOnly || LastGlowRegion)
						{
							_lastRegionWidth = fWidth;
							_lastRegionHeight = fHeight;
							LastRegionTopOnly = newRegionIsTopOnly;
							LastGlowRegion = false;
							Region = FormUtil.CreateFormRegion(fWidth, fHeight, newRegionIsTopOnly, Rtl);
							if (lastRegion != null)
							{
								lastRegion.Dispose();
							}
						}
					}
				}
			}
			RibbonUtil.ClearCE(21);
		}

		/// <summary>
		/// Updates the physical window size and client area by invalidating the window rectangle.
		/// </summary>
		/// <param name="ignoreGlassReset">Determines whether to force glass reset when glass is showing.</param>
		private void UpdateWindowSize(bool ignoreGlassReset)
		{
			// Guarded against re-entry, because SetBoundsCore below can come back here through
			// layout.
			if (!InUpdateWinSize && HasBorder)
			{
				InUpdateWinSize = true;
				if (!KeepClientSize || _state == FormWindowState.Minimized)
				{
					UpdateMargins(ignoreGlassReset, false);
				}
				else
				{
					var oldTopBottomMargin = _topMargin + _bottomMargin;
					var oldSideMargin = _sideMargin * 2;
					UpdateMargins(ignoreGlassReset, false);
					var newTopBottomMargin = _topMargin + _bottomMargin;
					var newSideMargin = _sideMargin * 2;
					// The window grows or shrinks by the change in margins. For example, top plus
					// bottom going from 38 to 46 adds 8 pixels to the height, keeping the client
					// height.
					if (oldTopBottomMargin != newTopBottomMargin || oldSideMargin != newSideMargin)
					{
						var bounds = Bounds;
						bounds.Height += newTopBottomMargin - oldTopBottomMargin;
						bounds.Width += newSideMargin - oldSideMargin;
						SetBoundsCore(bounds.X, bounds.Y, bounds.Width, bounds.Height, BoundsSpecified.Size);
						KeepClientSize = true;
					}
				}
				InUpdateWinSize = false;
			}
		}

		internal int GetCustomBorder()
		{
			// Same border rule as the Custom branch of UpdateMargins: 1 when minimized, 4 for a
			// child form, 0 for a normal top-level form, and a theme-dependent thickness when
			// maximized.
			var borderSize = 0;
			if (_state == FormWindowState.Minimized)
			{
				borderSize = 1;
			}
			else if (!TopLevel)
			{
				borderSize = 4;
			}
			if (_state == FormWindowState.Maximized)
			{
				borderSize = FormUtil.BorderThickness;
				if (FormUtil.IsAeroTheme && !HasSizableBorder && !Util.NewBorderMode)
				{
					borderSize -= 5;
				}
				else if (FormUtil.IsBasicTheme)
				{
					borderSize += 4;
				}
			}
			return borderSize;
		}

		private void UpdateMargins(bool ignoreGlassReset, bool forceNormal)
		{
			// forceNormal computes margins for the normal state only into _currNormal* and returns
			// before the live margins change. Otherwise the live margins are set, and in the
			// normal state they are also recorded in _lastNormal*.
			var topBorder = 0;
			var bottomBorder = 0;
			var sideBorder = 0;
			MarginsInitialized = true;
			var state = forceNormal ? FormWindowState.Normal : _state;
			if (!HasBorder)
			{
				_topMargin = 0;
				_bottomMargin = 0;
				_sideMargin = 0;
			}
			else if (CustomStyle)
			{
				var isMinimized = state == FormWindowState.Minimized;
				// In the Custom style the style's title height is added on top only when this
				// class paints the title.
				if (!HasRibbon || isMinimized)
				{
					topBorder = RibbonStyle.ConstSet[StyleConst.FormTitleHeight];
				}
				var border = 0;
				if (isMinimized)
				{
					border = 1;
				}
				else if (!TopLevel)
				{
					border = 4;
				}
				// Save for later restoring.
				if (forceNormal)
				{
					_currNormalMarginWidth = border;
					_currNormalMarginHeight = border + topBorder;
					return;
				}

				var bottomStatusbarMargin = 0;
				if (state == FormWindowState.Maximized)
				{
					border = FormUtil.BorderThickness;
					if (FormUtil.IsAeroTheme && !HasSizableBorder && !Util.NewBorderMode)
					{
						border -= 5;
					}
					else if (FormUtil.IsBasicTheme)
					{
						border += 4;
					}
					if (HasRibbon)
					{
						bottomStatusbarMargin = 1;
					}
				}
				// If this is a normal window save margin.
				if (state == FormWindowState.Normal)
				{
					_lastNormalMarginWidth = border;
					_lastNormalMarginHeight = border + topBorder;
				}
				// For example, a normal Custom-style MDI child without a ribbon and a title height
				// of 30 gets top 34, bottom 4 and side 4.
				_topMargin = border + topBorder;
				_bottomMargin = border + bottomStatusbarMargin;
				_sideMargin = border;
			}
			else
			{
				if (HasGlassEffect)
				{
					// On glass the sides and bottom use BorderThickness for sizable borders or
					// with the new border mode, and 3 pixels otherwise.
					var glassBorderThickness = HasSizableBorder || Util.NewBorderMode ? FormUtil.BorderThickness : 3;
					bottomBorder = glassBorderThickness;
					sideBorder = glassBorderThickness;
					if (!HasRibbon || state == FormWindowState.Minimized)
					{
						topBorder = FormUtil.TopMargin - FormUtil.BorderThickness + glassBorderThickness;
						if (_border == FormBorderStyle.FixedToolWindow || _border == FormBorderStyle.SizableToolWindow)
						{
							if (!Util.IsWindows8OrBetter)
							{
								topBorder -= 4;	// This is not needed on Windows 8 any longer.
							}
						}
						// Without a ribbon the glass is not extended into the client area, unless
						// the caller asked to skip glass reset.
						if (!ignoreGlassReset)
						{
							Util.ExtendGlassFromTop(this, 0);
						}
					}
					else
					{
						switch (state)
						{
							case FormWindowState.Normal:
								topBorder = 0;
								break;
							case FormWindowState.Maximized:
								topBorder = 0;
								bottomBorder++;
								break;
						}
						if (!forceNormal)
						{
							// With a ribbon, the glass extends down by the glass caption height so
							// the ribbon draws over it; a forceNormal measurement does not touch
							// the glass.
							Util.ExtendGlassFromTop(this, GetGlassCaptionHeight());
						}
					}
				}
				else if (IsMdiChildOnGlass)
				{
					// MDI children on glass use fixed 4-pixel borders. The top adds Util.Scale(26)
					// when this class draws the title.
					topBorder = 4;
					if (!HasRibbon || state == FormWindowState.Minimized)
					{
						topBorder += Util.Scale(26);
					}
					if (state == FormWindowState.Minimized)
					{
						bottomBorder = 0;
					}
					else if (HasStatusBar)
					{
						bottomBorder = 2;
					}
					else
					{
						bottomBorder = 4;
					}
					sideBorder = 4;
				}
				else
				{
					// The theme-image frame uses BorderThickness at the sides. The top is the
					// ribbon margin, raised by the scaled difference to TopMargin when there is no
					// ribbon.
					sideBorder = FormUtil.BorderThickness;
					switch (state)
					{
						case FormWindowState.Normal:
							topBorder = FormUtil.TopRibbonMargin;
							if (!HasRibbon)
							{
								topBorder += Util.Scale(FormUtil.TopMargin - FormUtil.TopRibbonMargin);
							}
							bottomBorder = HasStatusBar ? FormUtil.BottomSBMargin : FormUtil.BorderThickness;
							break;
						case FormWindowState.Maximized:
							topBorder = FormUtil.TopRibbonMargin;
							if (!HasRibbon)
							{
								topBorder += Util.Scale(FormUtil.TopMargin - FormUtil.TopRibbonMargin);
								bottomBorder = FormUtil.BorderThickness;
							}
							else
							{
								bottomBorder = FormUtil.BorderThickness + 1;
							}
							if (FormUtil.IsBasicTheme)
							{
								// The Basic theme widens the maximized frame by Util.Scale(4) on
								// the sides and bottom. The top gets the same amount for top-level
								// forms and 2 pixels less for MDI children.
								var basicOffset = Util.Scale(4);
								sideBorder += basicOffset;
								bottomBorder += basicOffset;
								if (IsMdiChild)
								{
									topBorder -= 2; // Child form shadow is different from main form.
								}
								else
								{
									topBorder += basicOffset; // Main form shadow is a little bigger.
								}
							}
							else
							{
								if (!HasSizableBorder)
								{
									sideBorder--;
									bottomBorder--;
									topBorder--;
								}
								else if (IsMdiChild && !System.Windows.Forms.VisualStyles.VisualStyleInformation.IsEnabledByUser)
								{
									// The sizing border is 1 pixel wider in maximized state than it's in restored one.
									topBorder--;
								}
							}
							break;
						case FormWindowState.Minimized:
							// Ribbon is taller than statusbar.
							topBorder = Util.Scale(FormUtil.TopMargin - FormUtil.TopRibbonMargin) + FormUtil.TopRibbonMargin;
							bottomBorder = FormUtil.BottomSBMargin;
							break;
					}
				}
				// Save for later restoring.
				if (forceNormal)
				{
					// Width totals both side borders. For example, sides of 8, top 30 and bottom 8
					// give 16 and 38.
					_currNormalMarginWidth = sideBorder * 2;
					_currNormalMarginHeight = topBorder + bottomBorder;
					return;
				}

				// If this is a normal window save margin.
				if (state == FormWindowState.Normal)
				{
					_lastNormalMarginWidth = sideBorder * 2;
					_lastNormalMarginHeight = topBorder + bottomBorder;
				}
				_topMargin = topBorder;
				_bottomMargin = bottomBorder;
				_sideMargin = sideBorder;
			}
		}

		private void UpdateHotButton()
		{
			// Uses screen coordinates, like the button bounds.
			var mousePosition = Cursor.Position;
			_hotButton = FormButtonStyle.None;
			if (HasBorder && !HasGlassEffect)
			{
				if (_helpButton.Visible && _helpButton.Bounds.Contains(mousePosition.X, mousePosition.Y))
				{
					// A disabled button under the cursor ends the search and leaves no hot button.
					// Buttons are tested in the order help, minimize, maximize, close.
					if (!_helpButton.Enabled)
						return;

					HotButton = FormButtonStyle.Help;
				}
				else if (_minimizeButton.Visible && _minimizeButton.Bounds.Contains(mousePosition.X, mousePosition.Y))
				{
					if (!_minimizeButton.Enabled)
						return;

					HotButton = FormButtonStyle.Minimize;
				}
				else if (_maximizeButton.Visible && _maximizeButton.Bounds.Contains(mousePosition.X, mousePosition.Y))
				{
					if (!_maximizeButton.Enabled)
						return;

					HotButton = FormButtonStyle.Maximize;
				}
				else
				{
					if (_closeButton.Visible && _closeButton.Bounds.Contains(mousePosition.X, mousePosition.Y) && _closeButton.Enabled)
					{
						HotButton = FormButtonStyle.Close;
					}
				}
			}
		}

		private void RedrawIfNecessary()
		{
			var updateButtonState = false;
			// Each button compares its state with the hot and pressed buttons; every button is
			// updated, not just the first one that changed.
			updateButtonState |= _helpButton.UpdateState();
			updateButtonState |= _minimizeButton.UpdateState();
			updateButtonState |= _maximizeButton.UpdateState();
			updateButtonState |= _closeButton.UpdateState();
			if (updateButtonState && IsHandleCreated)
			{
				SetFlags(FLAG_UpdateButtonState, true);
				// WM_NCPAINT with wParam 1 repaints the whole frame. The UpdateButtonState flag
				// keeps WmNCPaint from invalidating the client area as well.
				Win32.SendMessage(Handle, Win32.WM_NCPAINT, new IntPtr(1), IntPtr.Zero);
				SetFlags(FLAG_UpdateButtonState, false);
			}
		}

        /// <summary>
        /// Draws non-client area masked by glass frame effect.
        /// </summary>
        private void DrawNCArea(IntPtr hDC)
		{
			// Draws the top strip, side strips and bottom strip into the window DC from the cached
			// rectangle and margins, plus the outline in glow mode. The whole routine runs under
			// RibbonUtil.RibbonLock with the numbered bracket calls 22.
			if (!MarginsInitialized)
			{
				return;
			}
			RibbonUtil.HandleCLR1019(22);
			lock (RibbonUtil.RibbonLock)
			{
				RibbonUtil.HandleCETimeout(22);
				var windowWidth = _windowRect.Width;
				var windowHeight = _windowRect.Height;
				var topBorder = _topMargin;
				var bottomBorder = _bottomMargin;
				var sideBorder = _sideMargin;
				var clipForRgn = false;

				// Windows 7 maximized window shows 1 px line requiring additional handling to draw properly.
				if (_state == FormWindowState.Maximized && FormUtil.IsClassicTheme)
				{
                    // The clip keeps drawing 4 pixels inside every window edge and is removed
                    // again at the end.
                    var windowClip = new Win32.RECT(new Rectangle(4, 4, windowWidth - 8, windowHeight - 8));
                    var clipHRgn = Win32.CreateRectRgnIndirect(ref windowClip);
					Win32.SelectClipRgn(hDC, clipHRgn);
					Win32.DeleteObject(clipHRgn);
					clipForRgn = true;
				}

				var captionActive = CaptionActive;
				var customStyle = CustomStyle;
				bool isGlow, isHollow;
				isGlow = isHollow = false;
				ThemeImages images = null;

				// Theme images exist only for non-custom styles. A minimized Custom form is drawn
				// hollow with a 2-pixel taller top, and a normal Custom child form gets the
				// 4-pixel glow outline.
				if (!customStyle)
				{
					images = ThemeImages.GetInstance(_visualStyle);
				}
				else if (_state == FormWindowState.Minimized)
				{
					isGlow = true;
					isHollow = true;
					topBorder += 2; // To match title height.
				}
				else if (!TopLevel && _state == FormWindowState.Normal)
				{
					isGlow = true;
				}

				if (topBorder > 0 && windowWidth > 0)
				{
					// The top strip is composed in a bitmap and copied to the DC with one BitBlt.
					var bmp = new Bitmap(windowWidth, topBorder);
					var g = Graphics.FromImage(bmp);
					if (!customStyle)
					{
						// Fill left and right frame to background color.
						if (sideBorder > 0)
							RibbonUtil.TileStretchImageH(g, images.GetFormImage(captionActive ? FormImage.CaptionLeftActive : FormImage.CaptionLeftInactive), 0, 0, windowWidth, sideBorder);
					}
					if (HasTitleBar)
					{
						if (customStyle)
						{
							var brushProvider = RibbonStyle.BrushSet.GetBrushProvider(StyleBrush.FormTitle);
							var r = new Rectangle(0, 0, windowWidth, topBorder);
							var brush = brushProvider.GetBrush(r);
							g.FillRectangle(brush, r);
							if (brushProvider.DisposeBrushAfterUse)
								brush.Dispose();

							var titleLinePen = new Pen(RibbonStyle.ColorSet[StyleColor.FormTitleLine]);
							g.DrawLine(titleLinePen, sideBorder, topBorder - 1, windowWidth - sideBorder, topBorder - 1);
							titleLinePen.Dispose();
						}
						else
						{
							// The caption image fills below the top border, and the top border
							// image fills the top BorderThickness + 1 rows.
							RibbonUtil.TileStretchImage(g, images.GetFormImage(captionActive ? FormImage.CaptionActive : FormImage.CaptionInactive), 0, sideBorder, windowWidth, topBorder - sideBorder);
							RibbonUtil.TileStretchImage(g, images.GetFormImage(captionActive ? FormImage.TopBorderActive : FormImage.TopBorderInactive), 0, 0, windowWidth, FormUtil.BorderThickness + 1);
							if (IsMdiChild)
							{
								// Erase the caption portion of client border.
								RibbonUtil.TileStretchImage(g, images.GetFormImage(captionActive ? FormImage.CaptionActive : FormImage.CaptionInactive), FormUtil.BorderThickness + 1, FormUtil.BorderThickness + 1, windowWidth - FormUtil.BorderThickness - FormUtil.BorderThickness - 2, sideBorder);
							}
						}
						_formIcon.Render(g);
						_helpButton.Render(g, 0, 0);
						_minimizeButton.Render(g, 0, 0);
						_maximizeButton.Render(g, 0, 0);
						_closeButton.Render(g, 0, 0);
						_formTitle.Render(g);
					}
					g.Dispose();
					if (!isGlow)
					{
						// Without glow the strip is copied at the window origin.
						DrawBitmap(hDC, bmp, 0, 0, windowWidth, topBorder);
					}
					else if (isHollow)
					{
						// The hollow case skips the first row and column, which the 1-pixel
						// outline drawn later covers.
						DrawBitmap(hDC, bmp, 1, 1, windowWidth - 2, topBorder - 1, 1, 1);
					}
					else
					{
						// Expand border rectangle by one pixel so that we have border drawn top left bottom right!!!
						DrawBitmap(hDC, bmp, 4, 4, windowWidth - 8, topBorder - 4, 4, 4);
					}
					bmp.Dispose();
				}

				// Sides and bottom are drawn only when both the cached state and WindowState are
				// not minimized.
				if (_state != FormWindowState.Minimized && WindowState != FormWindowState.Minimized)
				{
					if (!customStyle)
					{
						if (sideBorder > 0 && windowHeight - topBorder > 0)
						{
							var bitmap = new Bitmap(sideBorder, windowHeight - topBorder);
							var bitmapRight = new Bitmap(sideBorder, windowHeight - topBorder);
							var graphics = Graphics.FromImage(bitmap);
							var graphicsRight = Graphics.FromImage(bitmapRight);

							var captionHeight = 0;
							if (HasRibbon)
							{
								// The top corner images cover the ribbon's title bar height, one
								// pixel taller for a maximized MDI child.
								captionHeight = (State == FormWindowState.Maximized && IsMdiChild) ? _ribbon.TitleBarHeight + 1 : _ribbon.TitleBarHeight;
								RibbonUtil.TileStretchImageV(graphics, images.GetFormImage(captionActive ? FormImage.TopLeftCornerActive : FormImage.TopLeftCornerInactive), 0, 0, sideBorder, captionHeight);
								RibbonUtil.TileStretchImageV(graphicsRight, images.GetFormImage(captionActive ? FormImage.TopRightCornerActive : FormImage.TopRightCornerInactive), 0, 0, sideBorder, captionHeight);
							}
							Image statusbarLeftCorner, statusbarRightCorner;
							int statusbarCaptionHeight;
							if (HasStatusBar && State != FormWindowState.Maximized)
							{
								statusbarLeftCorner = images.GetFormImage(captionActive ? FormImage.StatusBarLeftCornerActive : FormImage.StatusBarLeftCornerInactive);
								statusbarRightCorner = images.GetFormImage(captionActive ? FormImage.StatusBarRightCornerActive : FormImage.StatusBarRightCornerInactive);
								// Status bar corners scale only the part above the bottom border.
								// For example, a 20-pixel image with an 8-pixel border and
								// Util.Scale at 150% gives Scale(12) + 8 = 26.
								statusbarCaptionHeight = Util.Scale(statusbarLeftCorner.Height - bottomBorder) + bottomBorder;
							}
							else
							{
								statusbarLeftCorner = images.GetFormImage(captionActive ? FormImage.BottomLeftCornerActive : FormImage.BottomLeftCornerInactive);
								statusbarRightCorner = images.GetFormImage(captionActive ? FormImage.BottomRightCornerActive : FormImage.BottomRightCornerInactive);
								statusbarCaptionHeight = statusbarLeftCorner.Height;
							}
							// The plain side image fills what remains between the top and bottom
							// corner pieces.
							var sideHeightCaption = windowHeight - topBorder - captionHeight - statusbarCaptionHeight;
							RibbonUtil.TileStretchImageV(graphics, images.GetFormImage(captionActive ? FormImage.LeftBorderActive : FormImage.LeftBorderInactive), 0, captionHeight, sideBorder, sideHeightCaption);
							RibbonUtil.TileStretchImageV(graphicsRight, images.GetFormImage(captionActive ? FormImage.RightBorderActive : FormImage.RightBorderInactive), 0, captionHeight, sideBorder, sideHeightCaption);
							RibbonUtil.TileStretchImageV(graphics, statusbarLeftCorner, 0, windowHeight - topBorder - statusbarCaptionHeight, sideBorder, statusbarCaptionHeight);
							RibbonUtil.TileStretchImageV(graphicsRight, statusbarRightCorner, 0, windowHeight - topBorder - statusbarCaptionHeight, sideBorder, statusbarCaptionHeight);

							graphics.Dispose();
							graphicsRight.Dispose();
							// With Rtl set, each strip is mirrored in its own width but still
							// placed at the left and right edges.
							if (Rtl)
							{
								bitmap.RotateFlip(RotateFlipType.RotateNoneFlipX);
								bitmapRight.RotateFlip(RotateFlipType.RotateNoneFlipX);
							}
							DrawBitmap(hDC, bitmap, 0, topBorder, sideBorder, windowHeight - topBorder);
							DrawBitmap(hDC, bitmapRight, windowWidth - sideBorder, topBorder, sideBorder, windowHeight - topBorder);
							bitmap.Dispose();
							bitmapRight.Dispose();

							// The bottom strip then spans only between the side strips, starting
							// at x = sideBorder.
							windowWidth -= sideBorder + sideBorder;
						}

						if (bottomBorder > 0 && windowWidth > 0)
						{
							Image backgroundImage;
							if (HasStatusBar && State != FormWindowState.Maximized)
							{
								backgroundImage = images.GetFormImage(captionActive ? FormImage.StatusBarBottomBorderActive : FormImage.StatusBarBottomBorderInactive);
							}
							else
							{
								backgroundImage = images.GetFormImage(captionActive ? FormImage.BottomBorderActive : FormImage.BottomBorderInactive);
							}
							var bitmap = new Bitmap(windowWidth, bottomBorder);
							var graphics = Graphics.FromImage(bitmap);
							RibbonUtil.TileStretchImageH(graphics, backgroundImage, 0, 0, windowWidth, bottomBorder);
							graphics.Dispose();
							DrawBitmap(hDC, bitmap, sideBorder, windowHeight - bottomBorder, windowWidth, bottomBorder);
							bitmap.Dispose();
						}
					}
					// The caption buttons are drawn directly on the DC, after the side and bottom
					// strips.
					if (HasDisabledRibbon)
					{
						// We always need the caption buttons on this state.
						Graphics g = Graphics.FromHdc(hDC);
						_helpButton.Render(g, 0, 0);
						_minimizeButton.Render(g, 0, 0);
						_maximizeButton.Render(g, 0, 0);
						_closeButton.Render(g, 0, 0);
						g.Dispose();
					}
				}

				if (isGlow)
				{
					// Draw the rest of the border with single pixel pen.
					var graphics = Graphics.FromHdc(hDC);
					// The outer rectangle is one pixel short of the window size, so it lies on the
					// last row and column.
					var pen = new Pen(GetGlowColor(CaptionActive));
					var rect = new Rectangle(0, 0, _windowRect.Width - 1, _windowRect.Height - 1);
					graphics.DrawRectangle(pen, rect);
					if (!isHollow)
					{
						var brushProvider = RibbonStyle.BrushSet.GetBrushProvider(StyleBrush.FormTitle);
						pen.Color = brushProvider.GetBrushColor();
						rect.Inflate(-1, -1);
						graphics.DrawRectangle(pen, rect);
						rect.Inflate(-1, -1);
						graphics.DrawRectangle(pen, rect);
						rect.Inflate(-1, -1);
						graphics.DrawRectangle(pen, rect);
					}
					pen.Dispose();
					graphics.Dispose();
				}
				if (clipForRgn)
				{
					Win32.SelectClipRgn(hDC, IntPtr.Zero);
				}
			}
			RibbonUtil.ClearCE(22);
		}

		private static void DrawBitmap(IntPtr dc, Bitmap bmp, int x, int y, int w, int h)
		{
			var srcDC = Win32.CreateCompatibleDC(dc);
			// The bitmap is converted to an HBITMAP with a light-gray background for transparent
			// pixels. After BitBlt it is selected back out and deleted together with the temporary
			// DC.
			var oldBmp = Win32.SelectObject(srcDC, bmp.GetHbitmap(Color.LightGray));
			Win32.BitBlt(dc, x, y, w, h, srcDC, 0, 0, Win32.SRCCOPY);
			Win32.DeleteObject(Win32.SelectObject(srcDC, oldBmp));
			Win32.DeleteDC(srcDC); 
		}

		private static void DrawBitmap(IntPtr dc, Bitmap bmp, int xDest, int yDest, int w, int h, int xSrc, int ySrc)
		{
			var srcDC = Win32.CreateCompatibleDC(dc);
			// Same as the overload above, but it also copies from a source offset inside the
			// bitmap.
			var oldBmp = Win32.SelectObject(srcDC, bmp.GetHbitmap(Color.LightGray));
			Win32.BitBlt(dc, xDest, yDest, w, h, srcDC, xSrc, ySrc, Win32.SRCCOPY);
			Win32.DeleteObject(Win32.SelectObject(srcDC, oldBmp));
			Win32.DeleteDC(srcDC);
		}

		/// <summary>
		/// Overridden to handle WM_NCACTIVATE and WM_NCPAINT.
		/// </summary>
		/// <param name="m">Windows message.</param>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m)
		{
			// Messages not listed go straight to the base. Several handlers decide on their own
			// whether to call the base.
			var msg = m.Msg;
			switch (msg)
			{
				case Win32.WM_SIZE:
					WmSize(ref m);
					break;
				case Win32.WM_LBUTTONDOWN:
					HideKeyTips();
					base.WndProc(ref m);
					break;
				case Win32.WM_ENTERSIZEMOVE:
					WmEnterSizeMode(ref m);
					break;
				case Win32.WM_EXITSIZEMOVE:
					WmExitSizeMode(ref m);
					break;
				case Win32.WM_MDIACTIVATE:
					WmMdiActivate(ref m);
					break;
				case Win32.WM_NCHITTEST:
					WmNCHitTest(ref m);
					break;
				case Win32.WM_NCCALCSIZE:
					WmNCCalcSize(ref m);
					break;
				case Win32.WM_NCPAINT:
					WmNCPaint(ref m);
					break;
				case Win32.WM_NCUAHDRAWCAPTION:
				case Win32.WM_NCUAHDRAWFRAME:
					WmNCUAHDrawCaption(ref m);
					break;
				case Win32.WM_SETTINGCHANGE:
					WmSettingChange(ref m);
					break;
				case Win32.WM_NCACTIVATE:
					WmNCActivate(ref m);
					break;
				case Win32.WM_ACTIVATEAPP:
					WmAppActivate(ref m);
					break;
				case Win32.WM_SETTEXT:
					WmSetText(ref m);
					break;
				case Win32.WM_GETTEXTLENGTH:
					WmGetTextLength(ref m);
					break;
				case Win32.WM_GETTEXT:
					WmGetText(ref m);
					break;
				case Win32.WM_SETCURSOR:
					WmSetCursor(ref m);
					break;
				case Win32.WM_NCMOUSEMOVE:
					WmNCMouseMove(ref m);
					break;
				case Win32.WM_MOUSEMOVE:
					WmMouseMove(ref m);
					break;
				case Win32.WM_NCLBUTTONDOWN:
					HideKeyTips();
					WmNCLButtonDown(ref m);
					break;
				case Win32.WM_LBUTTONUP:
					WmLButtonUp(ref m);
					break;
				case Win32.WM_NCRBUTTONUP:
					WmNCRButtonUp(ref m);
					break;
				case Win32.WM_NCMOUSELEAVE:
					WmNCMouseLeave(ref m);
					break;
				case Win32.WM_GETICON:
					WmGetIcon(ref m);
					break;
				case Win32.WM_SETICON:
					WmSetIcon(ref m);
					break;
				case Win32.WM_INITMENUPOPUP:
					WmInitMenuPopup(ref m);
					break;
				case Win32.WM_UNINITMENUPOPUP:
					WmUninitMenuPopup(ref m);
					break;
				case Win32.WM_SYSCOMMAND:
					WmSysCommand(ref m);
					break;
				case Win32.WM_THEMECHANGED:
				case Win32.WM_DWMCOMPOSITIONCHANGED:
					WmThemeChanged(ref m);
					break;
				case Win32.WM_WINDOWPOSCHANGED:
					WmWindowPosChanged(ref m);
					break;
				default:
					base.WndProc(ref m);
					break;
			}
		}

		internal void HideKeyTips()
		{
			var ribbon = _ribbon as C1Ribbon;
			if (ribbon != null && ribbon.Visible)
			{
				ribbon.StopKeyTipMode();
			}
		}

		private void WmEnterSizeMode(ref Message m)
		{
			// We should always exit maximized state when window resize happens, but
			// this is not possible because of issues in .NET and VSLM.
			// So, we handle it here.
			_inSizeMode = true;
			// Entering a drag clears the restored marker. UpdateWindowState sets it if the window
			// leaves the maximized state during the drag.
			_windowRestored = false;
			base.WndProc(ref m);
		}

		private void WmExitSizeMode(ref Message m)
		{
			// Bugs: 10795, 10715, 14215.
			_inSizeMode = false;
			base.WndProc(ref m);
			// After a drag that restored the window, on systems where Util.IsWindows1803OrBetter
			// is true, the window is hidden and shown without moving, sizing or changing Z order.
			if (_windowRestored && Util.IsWindows1803OrBetter) 
			{
				Win32.SetWindowPos(Handle, new IntPtr(0), 0, 0, 0, 0, Win32.SWP_NOSIZE | Win32.SWP_NOMOVE | Win32.SWP_NOZORDER | Win32.SWP_HIDEWINDOW);
				Win32.SetWindowPos(Handle, new IntPtr(0), 0, 0, 0, 0, Win32.SWP_NOSIZE | Win32.SWP_NOMOVE | Win32.SWP_NOZORDER | Win32.SWP_SHOWWINDOW);
			}
		}

		private void WmMdiActivate(ref Message m)
		{
			// During this form's own CreateHandle the message is not processed but flagged, and
			// CreateHandle posts it again once the handle exists.
			if (!ReferenceEquals(RibbonUtil.FormCreatingHandle, this))
			{
				var mdiParentForm = MdiParent as C1RibbonForm;
				var oldInMdiActivate = false;
				// The parent ribbon's flag and this form's flag are saved and set around base
				// handling. The finally block restores the saved values, so nested activations
				// stay correct.
				if (mdiParentForm != null && mdiParentForm._ribbon != null)
				{
					oldInMdiActivate = mdiParentForm._ribbon.InMdiActivate;
					mdiParentForm._ribbon.InMdiActivate = true;
				}
				var oldInActivate = GetFlags(FLAG_InMdiActivate);
				SetFlags(FLAG_InMdiActivate, true);
				try
				{
					base.WndProc(ref m);
				}
				finally
				{
					SetFlags(FLAG_InMdiActivate, oldInActivate);
					if (mdiParentForm != null && mdiParentForm._ribbon != null)
					{
						mdiParentForm._ribbon.InMdiActivate = oldInMdiActivate;
					}
				}
			}
			else
			{
				RibbonUtil.PostMdiActivate = true;
				m.Result = IntPtr.Zero;
			}
		}

		private void WmSysCommand(ref Message m)
		{
            // The low four bits of wParam are masked off before the command is compared.
            var sysCommand = m.WParam.ToInt32() & 0xFFF0;
			if (sysCommand == Win32.SC_MAXIMIZE)
			{
				// Maximize is refused during MDI activation or when the maximize button is
				// disabled. Minimize and restore are refused when their button is disabled.
				if (GetFlags(FLAG_InMdiActivate) || !_maximizeButton.Enabled)
				{
					m.Result = IntPtr.Zero;
					return;
				}
			}
			if (sysCommand == Win32.SC_MINIMIZE)
			{
				if (!_minimizeButton.Enabled)
				{
					m.Result = IntPtr.Zero;
					return;
				}
			}
			if (sysCommand == Win32.SC_RESTORE)
			{
				if (_state == FormWindowState.Maximized && !_maximizeButton.Enabled ||
					_state == FormWindowState.Minimized && !_minimizeButton.Enabled)
				{
					m.Result = IntPtr.Zero;
					return;
				}
			}
			// For a top-level glow form, a restore starts the animation wait before the glow is
			// shown. On older systems this applies only when the form is not maximized.
			if (sysCommand == Win32.SC_RESTORE && TopLevel && GlowBorders)
			{
				if (_state != FormWindowState.Maximized || Util.IsWindows8OrBetter)
				{
					CheckFormAnimation();
				}
			}
			var wasMinimized = _state == FormWindowState.Minimized;
			base.WndProc(ref m);
			if (sysCommand == Win32.SC_RESTORE)
			{
				// A restored MDI child refreshes its window styles and frame. A top-level form
				// coming back from minimized forgets BoundsRestored.
				if (!TopLevel)
				{
					BoundsRestored = false;
					UpdateStyles();
					InvalidateNCArea();
				}
				else if (wasMinimized)
				{
					BoundsRestored = false;
				}
			}
		}

		private void CheckFormAnimation()
		{
			// The wait is used only when the system's minimize and restore animation is enabled.
			var animationInfo = default(Win32.ANIMATIONINFO);
			animationInfo.cbSize = Marshal.SizeOf(typeof(Win32.ANIMATIONINFO));
			if (Win32.SystemParametersInfo(Win32.SPI_GETANIMATION, animationInfo.cbSize, ref animationInfo, 0))
			{
				if (animationInfo.iMinAnimate != 0)
				{
					if (_restoreTimer == null)
					{
						_restoreTimer = new Timer();
						// The interval is 220 ms where Util.IsWindows8OrBetter is true and 300 ms
						// otherwise. The timer is created once and re-enabled for each restore.
						_restoreTimer.Interval = Util.IsWindows8OrBetter ? 220 : 300;
						// Windows 7, Windows Classic: 300, Windows 8: 220.
						_restoreTimer.Tick += _restoreTimer_Tick;
					}
					SetFlags(FLAG_InFormRestore, true);
					_restoreTimer.Enabled = true;
				}
			}
		}

		private void _restoreTimer_Tick(object sender, EventArgs e)
        {
            // One-shot: the timer stops on its first tick. The glow is shown only if the restore
            // flag was really set and a show is still pending.
            _restoreTimer.Enabled = false;
			if (SetFlags(FLAG_InFormRestore, false) && _glow.PendingShow)
			{
				_glow.Show(CaptionActive);
				// Glow form breaks Z Order of owned forms (can now occur since DWM in Windows 8 does not activate minimized forms any longer when clicked on taskbar)
				Util.BringFormsToFront(OwnedForms);
			}
		}

		/// <summary>
		/// Checks whether the non-client metrics were changed.
		/// </summary>
		/// <param name="m">Windows message.</param>
		private void WmSettingChange(ref Message m)
		{
			// A change of non-client metrics is handled like a theme change. Other settings go to
			// the base.
			if (m.WParam.ToInt32() == Win32.SPI_SETNONCLIENTMETRICS)
			{
				WmThemeChanged(ref m);
			}
			else
			{
				base.WndProc(ref m);
			}
		}


		/// <summary>
		/// Handles theme changes to update border drawing and glass effect according to the theme.
		/// </summary>
		private void WmThemeChanged(ref Message m)
		{
			// Custom-style and borderless forms let the base handle the change and then recolor
			// visible glow windows.
			if (CustomStyle || !HasBorder)
			{
				base.WndProc(ref m);
				if (_glow != null && _glow.Visible)
				{
					_glow.UpdateWindows(CaptionActive);
				}
			}
			else if (IsVisible)
			{
				// A visible form is hidden, theme data is refreshed and the message handled, then
				// the form is shown again. A hidden bordered form does not pass the message to the
				// base at all.
				if (SetFlags(FLAG_InDetectChanges, true))
				{
					if (!IsMdiChild) Visible = false;
					UpdateOSVisualStyle();  
					base.WndProc(ref m);
					if (!IsMdiChild) Visible = true;
					SetFlags(FLAG_InDetectChanges, false);
				}
				SetFlags(FLAG_SwitchedToClassic, FormUtil.IsClassicTheme);
			}
		}

		/// <summary>
		/// Updates window size if needed.
		/// </summary>
		/// <param name="m">Windows message.</param>
		private void WmWindowPosChanged(ref Message m)
		{
			if (InPosChanged || Disposing)
			{
				base.WndProc(ref m);
				return;
			}

            //Sequence to restore position on Windows 10 version 1803 or higher
			if (BoundsRestored)
            {
                // The flag is used once. On newer systems a top-level form whose window top
                // differs from Top is hidden and shown again in place after base processing.
                BoundsRestored = false;
                //Not applicable for MDI containers
                if (Util.IsWindows1803OrBetter && !IsMdiChild)
                {
                    Win32.RECT winRect = new Win32.RECT();
                    Win32.GetWindowRect(Handle, ref winRect);
                    if (winRect.top != Top)
                    {
                        base.WndProc(ref m);
                        Win32.SetWindowPos(Handle, new IntPtr(0), 0, 0, 0, 0, Win32.SWP_NOSIZE | Win32.SWP_NOMOVE | Win32.SWP_NOZORDER | Win32.SWP_HIDEWINDOW);
                        Win32.SetWindowPos(Handle, new IntPtr(0), 0, 0, 0, 0, Win32.SWP_NOSIZE | Win32.SWP_NOMOVE | Win32.SWP_NOZORDER | Win32.SWP_SHOWWINDOW);
                        return;
                    }
                }
            }

			var restoredBounds = Rectangle.Empty;
			// Mono's window system sends WM_WINDOWPOSCHANGED with no WINDOWPOS (lParam 0); its Form has none of the fields read below.
			if (HasBorder && m.LParam != IntPtr.Zero && (((Win32.WINDOWPOS)m.GetLParam(typeof(Win32.WINDOWPOS))).flags & Win32.SWP_NOSIZE) != Win32.SWP_NOSIZE)
			{
				if (_restoredWindowBoundsSpecifiedField != null)
				{
					if ((((BoundsSpecified)_restoredWindowBoundsSpecifiedField.GetValue(this)) & BoundsSpecified.Size) != BoundsSpecified.None)
					{
						UpdateWindowState();
						UpdateMargins(true, false);
						restoredBounds = (Rectangle)_restoredWindowBoundsField.GetValue(this);
						var formStateEx = (BitVector32)_formStateExField.GetValue(this);
						// A restore width stored as a client size gets the side margins added. For
						// example, 784x562 with side 8, top 30 and bottom 8 becomes 800x600.
						if (formStateEx[WidthIsClientSize] == 1)
						{
							restoredBounds.Width += _sideMargin * 2;
						}
						if (formStateEx[HeightIsClientSize] == 1)
						{
							// In the normal state the ribbon first gets the restored client size
							// so it can decide its hidden mode. Margins are then recomputed, since
							// that decision changes the top margin.
							if (_ribbon != null && _state == FormWindowState.Normal)
							{
								_ribbon.UpdateHiddenMode(restoredBounds.Width - _sideMargin * 2, restoredBounds.Height);
								UpdateMargins(true, false);
							}
							restoredBounds.Height += _topMargin + _bottomMargin;
						}
						_restoredBounds = restoredBounds;
						InPosChanged = true;
					}
					else if (UseRestoreBounds)
					{
						restoredBounds = (Rectangle)_restoreBoundsField.GetValue(this);
						_restoredBounds = restoredBounds;
						InPosChanged = true;
					}
					UseRestoreBounds = false;
				}
			}
			base.WndProc(ref m);
			// After base processing, a normal window whose size differs from the computed restore
			// size is resized to it. KeepClientSize is preserved across that call.
			if (restoredBounds.Width != 0 || restoredBounds.Height != 0)
			{
				if (_state == FormWindowState.Normal)
				{
					var bounds = Bounds;
					if (bounds.Width != restoredBounds.Width || bounds.Height != restoredBounds.Height)
					{
						var keepClientSize = KeepClientSize;
						SetBounds(bounds.X, bounds.Y, restoredBounds.Width, restoredBounds.Height, BoundsSpecified.Size);
						KeepClientSize = keepClientSize;
					}
				}
			}
			InPosChanged = false;

			// Pending layout requests from ribbon show and hide calls run here.
			if (NeedLayout)
			{
				NeedLayout = false;
				PerformLayout();
			}
			if (_glow.Visible)
			{
				_glow.UpdatePosition();
			}
		}

		/// <summary>
		/// Handles toggling between active and inactive appearance.
		/// </summary>
		/// <param name="m">Windows message.</param>
		private void WmNCActivate(ref Message m)
		{
			if (Disposing)
			{
				base.WndProc(ref m);
				return;
			}
			var isMdiChild = IsMdiChild;
			// An MDI child being deactivated (wParam 0) stops its ribbon's key-tip timer.
			if (isMdiChild)
			{
				if (_ribbon is C1Ribbon)
				{
					if (m.WParam.ToInt32() == 0)
					{
						((C1Ribbon)_ribbon).StopKeyTipTimer();
					}
				}
			}
			if (!HasBorder || HasGlassEffect)
			{
				// Base handling runs with WS_VISIBLE cleared, so the default activation drawing
				// does not paint over the frame; the style is restored right after.
				var style = Win32.GetWindowLong(m.HWnd, Win32.GWL_STYLE);
				Win32.SetWindowLong(m.HWnd, Win32.GWL_STYLE, style & ~Win32.WS_VISIBLE); // WS_VISIBLE on Classic theme causes redrawing in wrong place at this stage.
				base.WndProc(ref m);
				Win32.SetWindowLong(m.HWnd, Win32.GWL_STYLE, style);
			}
			else
			{
				// The caption is masked as well for Custom style, basic or classic themes while a
				// form is active, the designer, MDI children and minimized forms. Other cases use
				// plain base handling.
				var basicOrClassicTheme = FormUtil.IsBasicTheme || FormUtil.IsXPTheme || GetFlags(FLAG_SwitchedToClassic);
				if (CustomStyle || (basicOrClassicTheme && Form.ActiveForm != null) || DesignMode || isMdiChild || _state == FormWindowState.Minimized)
				{
					// All form drawing has to be masked here.
					var style = Win32.GetWindowLong(m.HWnd, Win32.GWL_STYLE);
					Win32.SetWindowLong(m.HWnd, Win32.GWL_STYLE, style & ~Win32.WS_VISIBLE);
					base.WndProc(ref m);
					Win32.SetWindowLong(m.HWnd, Win32.GWL_STYLE, style);
				}
				else
				{
					base.WndProc(ref m);
				}
				UpdateWindowState();
				// Outside Aero, or for MDI children, the frame is repainted at once with
				// CaptionActive frozen at its new value.
				if ((!FormUtil.IsAeroTheme || isMdiChild) && IsHandleCreated)
				{
					// Hack to work around (NC not painted as inactive when mdi parent is destroyed).
					var frozen = CaptionActiveFrozen;
					CaptionActiveFrozen = true;
					Win32.SendMessage(Handle, Win32.WM_NCPAINT, IntPtr.Zero, IntPtr.Zero);
					CaptionActiveFrozen = frozen;
				}
				if (basicOrClassicTheme)
				{
					// On basic or classic themes the client area and visible children are
					// invalidated too, and so is the MDI client's frame for a top-level form.
					Invalidate();
					if (!isMdiChild && _state != FormWindowState.Minimized)
					{
						// Removes the scrollbars etc when the form becames unfocused (only way we could find).
						if (!DesignMode && _mdiClient != null && _mdiClient.IsHandleCreated)
						{
							Win32.RedrawWindow(_mdiClient.Handle, IntPtr.Zero, IntPtr.Zero,
							Win32.RDW_FRAME | Win32.RDW_INVALIDATE);
						}
						foreach (Control child in Controls)
						{
							if (child.Visible)
							{
								child.Invalidate();
							}
						}
					}
				}
				if (HasRibbon && _state != FormWindowState.Minimized)
				{
					// Activation passes the current caption state to the ribbon. Deactivation
					// shows it inactive unless a region change or a popup caused it.
					if (m.WParam != IntPtr.Zero)
					{
						_ribbon.UpdateCaptionActive(CaptionActive);
					}
					else if (!ClearingRegion && !_inPopupShowing)
					{
						_ribbon.UpdateCaptionActive(false);
					}
				}
			}
			SetFlags(FLAG_SwitchedToClassic, false);
			// An MDI container forwards the same WM_NCACTIVATE to its active child.
			if (IsMdiContainer)
			{
				var mdiChild = ActiveMdiChild;
				if (mdiChild != null && mdiChild.IsHandleCreated)
				{
					// Ribbon tip dismissal regression. WM_NCACTIVATE is not sent to MDI children otherwise when clicking on the MDI parent.
					Win32.SendMessage(mdiChild.Handle, m.Msg, m.WParam, m.LParam);
				}
			}
		}

		private void WmAppActivate(ref Message m)
		{
			// wParam zero means the application is losing activation. A minimized ribbon then
			// closes its open tab, and queued popups are cleaned up.
			if (m.WParam == IntPtr.Zero)
			{
				var ribbon = _ribbon as C1Ribbon;
				if (ribbon != null && ribbon.Minimized)
				{
					ribbon.SelectedTab = null;
				}
				foreach (BasePopupForm popup in FormsToDispose)
				{
					if (!popup.IsDisposed)
					{
						popup.CleanUp();
					}
				}
				FormsToDispose.Clear();
			}
			base.WndProc(ref m);
		}

		private void WmSetText(ref Message m)
		{
			// Without glass the base sets the text with WS_VISIBLE cleared, so the default caption
			// is not drawn; this class redraws the frame itself at the end.
			var glassEffect = HasGlassEffect;
			if (glassEffect)
			{
				base.WndProc(ref m);
			}
			else
			{
				var style = Win32.GetWindowLong(m.HWnd, Win32.GWL_STYLE);
				Win32.SetWindowLong(m.HWnd, Win32.GWL_STYLE, style & ~Win32.WS_VISIBLE);
				base.WndProc(ref m);
				Win32.SetWindowLong(m.HWnd, Win32.GWL_STYLE, style);
			}

			if (IsMdiChild)
			{
				var parentForm = MdiParent as C1RibbonForm;
				if (parentForm != null)
				{
					// The parent is told its caption copy is stale, which WmGetIcon handles later.
					parentForm.DirtyChildCaption = true;
				}
			}
			// The cached caption is read from LPARAM, and WM_GETTEXT and WM_GETTEXTLENGTH are
			// answered from this cache.
			_formTitle.WindowCaption = Marshal.PtrToStringAuto(m.LParam);
			if (_ribbon != null)
			{
				_ribbon.SetWindowCaption(_formTitle.WindowCaption);
			}
			if (!glassEffect)
			{
				RedrawForm();
			}
		}

		private void WmGetTextLength(ref Message m)
		{
			// The length comes from the cached caption, not from the window.
			m.Result = new IntPtr(_formTitle.WindowCaption.Length);
		}

		private void WmGetText(ref Message m)
		{
			var s = _formTitle.WindowCaption;
			var l = s.Length;
			// The caption is cut to fit the buffer size in wParam, terminator included.
			var max = m.WParam.ToInt64();
			if (max <= 0)
			{
				m.Result = IntPtr.Zero;
				return;
			}
			if (l > max - 1)
			{
				l = (int)(max - 1);
			}
			if (Marshal.SystemDefaultCharSize == 2)
			{
				// It's unicode
				for (var i = 0; i < l; i++)
				{
					Marshal.WriteInt16(m.LParam, i * 2, s[i]);
				}
				Marshal.WriteInt16(m.LParam, l * 2, '\0');
			}
			else
			{
				// For ANSI the whole caption is converted first, then the first l bytes are copied
				// and the temporary buffer is freed.
				var pAnsi = Marshal.StringToHGlobalAnsi(s);
				for (var i = 0; i < l; i++)
				{
					var b = Marshal.ReadByte(pAnsi, i);
					Marshal.WriteByte(m.LParam, i, b);
				}
				Marshal.WriteByte(m.LParam, l, 0);
				Marshal.FreeHGlobal(pAnsi);
			}
			m.Result = new IntPtr(l);
		}

		private void WmSetCursor(ref Message m)
		{
			// The masking applies only to bordered, non-glass forms outside terminal sessions
			// while some form of the application is active.
			if (!HasBorder || HasGlassEffect || SystemInformation.TerminalServerSession || Form.ActiveForm == null)
			{
				base.WndProc(ref m);
				return;
			}
			var style = Win32.GetWindowLong(m.HWnd, Win32.GWL_STYLE);
			Win32.SetWindowLong(m.HWnd, Win32.GWL_STYLE, style & ~Win32.WS_VISIBLE);
			base.WndProc(ref m);
			Win32.SetWindowLong(m.HWnd, Win32.GWL_STYLE, style);
		}

		private void WmSize(ref Message m)
		{
			// We have to forget the BoundsRestored value here.
			if (!InPosChanged)
			{
				BoundsRestored = false;
			}
			if (!HasBorder || HasGlassEffect)
			{
				base.WndProc(ref m);
				return;
			}
			var style = Win32.GetWindowLong(m.HWnd, Win32.GWL_STYLE);
			Win32.SetWindowLong(m.HWnd, Win32.GWL_STYLE, style & ~Win32.WS_VISIBLE);
			base.WndProc(ref m);
			Win32.SetWindowLong(m.HWnd, Win32.GWL_STYLE, style);
			// Top-level forms redraw the frame after the size change. Basic and XP themes also
			// repaint the client area.
			if (TopLevel)
			{
				RedrawForm();
				if (FormUtil.IsBasicTheme || FormUtil.IsXPTheme) // Quick fix: ("Win7 Basic" has rounded corners so we need to repaint the whole window...)
				{
					Invalidate();
				}
			}
		}

		private void WmNCHitTest(ref Message m)
		{
			if (!HasBorder)
			{
				base.WndProc(ref m);
				return;
			}
			// Hit testing uses screen coordinates from LPARAM against the freshly updated window
			// rectangle.
			UpdateWindowState(m.HWnd);
			var borderWidth = FormUtil.BorderThickness;
			var clRect = _clientRect;
			var mousePositionX = Win32.GET_X_LPARAM(m.LParam);
			var mousePositionY = Win32.GET_Y_LPARAM(m.LParam);
			Rectangle sizingBorder;
			int x, y, vertSizingSensitivity, zone;

			if (CustomStyle)
			{
				// In the Custom style the frame width follows GetCustomBorder, except that a
				// maximized form keeps BorderThickness (more on the Basic theme). A normal
				// top-level Custom form gets 0, so this test yields no sizing zones for it.
				if (_state == FormWindowState.Minimized)
				{
					borderWidth = 1;
				}
				else if (!TopLevel && _state == FormWindowState.Normal)
				{
					borderWidth = 4;
				}
				else if (_state == FormWindowState.Maximized)
				{
					if (FormUtil.IsBasicTheme)
					{
						borderWidth += 4;
					}
				}
				else
				{
					borderWidth = 0;
				}
				clRect = _windowRect;
				clRect.Inflate(-borderWidth, -borderWidth);
				// When this class draws the title, the Custom title height is removed from the top
				// of the client rectangle, so that band hits as caption.
				if (!HasRibbon || _state == FormWindowState.Minimized)
				{
					var captionHeight = RibbonStyle.ConstSet[StyleConst.FormTitleHeight];
					clRect.Height -= captionHeight;
					clRect.Y += captionHeight;
				}
			}
			else if (HasGlassEffect)
			{
                // On glass, DWM answers for its own caption buttons first.
                var hitTestResult = Win32.DwmDefWindowProc(Handle, m.Msg, m.WParam, m.LParam);
                if (hitTestResult == Win32.HTCLOSE || hitTestResult == Win32.HTMINBUTTON || hitTestResult == Win32.HTMAXBUTTON)
                {
					m.Result = new IntPtr(hitTestResult);
					return;
				}
				// Handle non-ribbon forms here, since our calculations here are cheaper.
				if (!HasRibbon)
				{
					var setDefaultHitResult = true;
					if (HasStatusBar)
					{
						// Apart from the status bar grip, a glass form without a ribbon leaves hit
						// testing to the base.
						if (_statusBar.SizingGripBounds.Contains(mousePositionX, mousePositionY))
						{
							// The status bar's size grip returns HTBOTTOMRIGHT, or HTBOTTOMLEFT in
							// right-to-left layout. This holds in both the glass path and the
							// non-glass path below.
							m.Result = new IntPtr(Rtl ? Win32.HTBOTTOMLEFT : Win32.HTBOTTOMRIGHT);
							setDefaultHitResult = false;
						}
					}
					if (setDefaultHitResult)
					{
						base.WndProc(ref m);
					}
					return;
				}
				if (!HasSizableBorder && !Util.NewBorderMode)
				{
					borderWidth = 3;
				}
			}

			// Check sizing border.
			x = _windowRect.X;
			y = _windowRect.Y;

			// Allow resize only in certain range for width and height near the corners.
			vertSizingSensitivity = Util.Scale(20);

			// Points outside this inner rectangle but inside the window are on the sizing frame.
			sizingBorder = new Rectangle(x + borderWidth, y + borderWidth, _windowRect.Width - borderWidth - borderWidth, _windowRect.Height - borderWidth - borderWidth);

			// Assume the point is in the client area.
			zone = Win32.HTCLIENT;
			_hotButton = FormButtonStyle.None;

            if (!_windowRect.Contains(mousePositionX, mousePositionY))
            {
                zone = Win32.HTNOWHERE;
            }
			else if (_state == FormWindowState.Normal && !sizingBorder.Contains(mousePositionX, mousePositionY))
			{
				// Reset the value
				zone = Win32.HTNOWHERE;
				// but if we are resizable..
				if (HasSizableBorder)
				{
					// The nearest edge wins, and corner zones extend 20 scaled pixels along each
					// edge. For example, with the window at (100, 100), borderWidth 8 and a
					// sensitivity of 20, the point (103, 110) is HTTOPLEFT and (103, 400) is
					// HTLEFT.
					var maxX = _windowRect.Right - 1;
					var maxY = _windowRect.Bottom - 1;

					// Rules:
					// Set it to the edge or corner we're closest to.
					if (mousePositionX - x < borderWidth)
					{
						// Left
						if (mousePositionY - y < vertSizingSensitivity)
							// Top Left
							zone = Win32.HTTOPLEFT;
						else if (maxY - mousePositionY < vertSizingSensitivity)
							// Bottom Left
							zone = Win32.HTBOTTOMLEFT;
						else
							zone = Win32.HTLEFT;
					}
					else if (mousePositionY - y < borderWidth)
					{
						// Top
						if (mousePositionX - x < vertSizingSensitivity)
							// Top Left
							zone = Win32.HTTOPLEFT;
						else if (maxX - mousePositionX < vertSizingSensitivity)
							// Top Right
							zone = Win32.HTTOPRIGHT;
						else
							zone = Win32.HTTOP;
					}
					else if (maxX - mousePositionX < borderWidth)
					{
						// Right
						if (mousePositionY - y < vertSizingSensitivity)
							// Top Right
							zone = Win32.HTTOPRIGHT;
						else if (maxY - mousePositionY < vertSizingSensitivity)
							// Bottom Right
							zone = Win32.HTBOTTOMRIGHT;
						else
							zone = Win32.HTRIGHT;
					}
					// Other standard Borders
					else if (mousePositionX - x < vertSizingSensitivity)
						// Bottom Left
						zone = Win32.HTBOTTOMLEFT;
					else if (maxX - mousePositionX < vertSizingSensitivity)
						// Bottom Right
						zone = Win32.HTBOTTOMRIGHT;
					else
						zone = Win32.HTBOTTOM;
				}
			}
			else if (!clRect.Contains(mousePositionX, mousePositionY))
			{
				// On a maximized form, the frame below the title's bottom edge is not treated as
				// caption.
				if (_state == FormWindowState.Maximized && mousePositionY >= _formTitle.Bottom)
				{
					zone = Win32.HTNOWHERE;
				}
				else
				{
					zone = Win32.HTCAPTION;
				}
				// Check the system menu icon and the window buttons.
				if (_formIcon.Visible && _formIcon.Bounds.Contains(mousePositionX, mousePositionY))
				{
					// The icon and the buttons override the caption zone; enabled buttons also
					// become hot.
					zone = Win32.HTSYSMENU;
				}
				else if (_helpButton.Visible && _helpButton.Bounds.Contains(mousePositionX, mousePositionY))
				{
					if (_helpButton.Enabled)
					{
						HotButton = FormButtonStyle.Help;
					}
					zone = Win32.HTHELP;
				}
				else if (_minimizeButton.Visible && _minimizeButton.Bounds.Contains(mousePositionX, mousePositionY))
				{
					if (_minimizeButton.Enabled)
					{
						HotButton = FormButtonStyle.Minimize;
					}
					zone = Win32.HTMINBUTTON;
				}
				else if (_maximizeButton.Visible && _maximizeButton.Bounds.Contains(mousePositionX, mousePositionY))
				{
					if (_maximizeButton.Enabled)
					{
						HotButton = FormButtonStyle.Maximize;
					}
					zone = Win32.HTMAXBUTTON;
				}
				else if (_closeButton.Visible && _closeButton.Bounds.Contains(mousePositionX, mousePositionY))
				{
					if (_closeButton.Enabled)
					{
						HotButton = FormButtonStyle.Close;
					}
					zone = Win32.HTCLOSE;
				}
			}
			else
			{
				// Check for ribbon buttons and tabs.
				if (HasRibbon)
				{
					// Check window buttons if ribbon disabled only.
					if (!_ribbon.Enabled && !HasGlassEffect)
					{
						if (_helpButton.Visible && _helpButton.Bounds.Contains(mousePositionX, mousePositionY))
						{
							if (_helpButton.Enabled)
							{
								HotButton = FormButtonStyle.Help;
							}
							zone = Win32.HTHELP;
						}
						else if (_minimizeButton.Visible && _minimizeButton.Bounds.Contains(mousePositionX, mousePositionY))
						{
							if (_minimizeButton.Enabled)
							{
								HotButton = FormButtonStyle.Minimize;
							}
							zone = Win32.HTMINBUTTON;
						}
						else if (_maximizeButton.Visible && _maximizeButton.Bounds.Contains(mousePositionX, mousePositionY))
						{
							if (_maximizeButton.Enabled)
							{
								HotButton = FormButtonStyle.Maximize;
							}
							zone = Win32.HTMAXBUTTON;
						}
						else if (_closeButton.Visible && _closeButton.Bounds.Contains(mousePositionX, mousePositionY))
						{
							if (_closeButton.Enabled)
							{
								HotButton = FormButtonStyle.Close;
							}
							zone = Win32.HTCLOSE;
						}
					}
					// Check the ribbon.	
					if (_ribbon.CaptionBounds.Contains(mousePositionX, mousePositionY) || _ribbon.InTabFreeArea(mousePositionX, mousePositionY))
					{
						zone = Win32.HTCAPTION;
					}
				}
				// Check the statusbar.
				if (HasStatusBar)
				{
					// The status bar grip sizes from the bottom corner, left or right depending on
					// Rtl.
					if (_statusBar.SizingGripBounds.Contains(mousePositionX, mousePositionY))
					{
						zone = Rtl ? Win32.HTBOTTOMLEFT : Win32.HTBOTTOMRIGHT;
					}
				}
			}
			m.Result = new IntPtr(zone);
		}

		private void WmNCCalcSize(ref Message m)
		{
			var state = _state;
			// The state from before this message is kept so a change of state can be detected.
			UpdateWindowState(m.HWnd);
			if (HasBorder)
			{
				if (state == FormWindowState.Maximized || state == FormWindowState.Minimized)
				{
					// A glass MDI child leaving maximized or minimized is flagged so that
					// WmWindowPosChanged applies Form's restoreBounds.
					if (_state == FormWindowState.Normal && IsMdiChildOnGlass)
					{
						UseRestoreBounds = true;
					}
				}
				// Margins are recomputed here only when the old or new state is not normal;
				// normal-state margins come from the sizing paths.
				if (state != FormWindowState.Normal || _state != FormWindowState.Normal)
				{
					UpdateMargins(false, false);
				}
			}
			// Glass forms without a ribbon, except when minimized, keep the standard non-client
			// area.
			if (!HasBorder || (HasGlassEffect && !HasRibbon && _state != FormWindowState.Minimized))
			{
				base.WndProc(ref m);
				return;
			}
			if (m.WParam == IntPtr.Zero)
			{
                var rect = (Win32.RECT)m.GetLParam(typeof(Win32.RECT));
                // The proposed rectangle becomes the client rectangle by removing the margins. For
                // MDI children the base runs on the original data, but the deflated rectangle
                // written afterwards replaces its result. A minimized top-level form gets an empty
                // client area.
                rect.Deflate(_sideMargin, _topMargin, _sideMargin, _bottomMargin);
                if (MdiParent != null)
                {
                    base.WndProc(ref m);
                }
                else if (_state == FormWindowState.Minimized)
                {
                    rect = new Win32.RECT();
                }
                Marshal.StructureToPtr(rect, m.LParam, true);
            }
			else
			{
                var calcParams = (Win32.NCCALCSIZE_PARAMS)m.GetLParam(typeof(Win32.NCCALCSIZE_PARAMS));
                calcParams.windowNewRect.Deflate(_sideMargin, _topMargin, _sideMargin, _bottomMargin);
                if (MdiParent != null)
                {
                    base.WndProc(ref m);
                }
                else if (_state == FormWindowState.Minimized)
                {
                    calcParams.windowNewRect = new Win32.RECT();
                }
                Marshal.StructureToPtr(calcParams, m.LParam, true);
            }

			// Button bounds may have moved with the new frame, so the hot button is recomputed.
			if (HasTitleBar || HasDisabledRibbon)
			{
				UpdateHotButton();
			}
            
            m.Result = IntPtr.Zero;
        }

		private void WmNCPaint(ref Message m)
		{
			if (Disposing)
			{
				m.Result = IntPtr.Zero;
				return;
			}
			if (!HasBorder || HasGlassEffect)
			{
				UpdateWindowState(m.HWnd);
				base.WndProc(ref m);
				return;
			}
			// Top-level glow forms show a pending glow here, unless a restore animation is
			// running.
			if (GlowBorders && TopLevel)
			{
				if (_glow.PendingShow && !GetFlags(FLAG_InFormRestore))
				{
					_glow.Show(CaptionActive);
					// Glow form breaks Z Order of owned forms (can now occur since DWM in Windows 8 does not activate minimized forms any longer when clicked on taskbar)
					Util.BringFormsToFront(OwnedForms);
				}
				var hasRibbon = HasRibbon && _state != FormWindowState.Minimized;
				if (FormUtil.IsAeroTheme)
				{
					// Under Aero with a ribbon, the base paints the frame; in terminal sessions
					// WS_VISIBLE is masked during that. Without a ribbon, the client is
					// invalidated except for button-only repaints.
					if (hasRibbon)
					{
						// Correct invalid non-client area by masking.
						if (SystemInformation.TerminalServerSession)
						{
							var style = Win32.GetWindowLong(m.HWnd, Win32.GWL_STYLE);
							Win32.SetWindowLong(m.HWnd, Win32.GWL_STYLE, style & ~Win32.WS_VISIBLE);
							base.WndProc(ref m);
							Win32.SetWindowLong(m.HWnd, Win32.GWL_STYLE, style);
						}
						else
						{
							base.WndProc(ref m);
						}
					}
					else if (!GetFlags(FLAG_UpdateButtonState))
					{
						Invalidate(true);
					}
				}
				// With a ribbon, a glow form stops here, because the ribbon draws the caption.
				if (hasRibbon)
				{
					m.Result = IntPtr.Zero;
					return;
				}
			}
			// Frames are not painted while the region is being cleared or a popup is showing.
			if (!ClearingRegion && !_inPopupShowing)
			{
				UpdateWindowState(m.HWnd);
				_helpButton.UpdateState();
				_minimizeButton.UpdateState();
				_maximizeButton.UpdateState();
				_closeButton.UpdateState();
				var hDC = Win32.GetWindowDC(m.HWnd);
				if (hDC != IntPtr.Zero)
				{
					DrawNCArea(hDC);
					Win32.ReleaseDC(m.HWnd, hDC);
				}
			}
			m.Result = IntPtr.Zero;
		}

		private void WmNCUAHDrawCaption(ref Message m)
		{
			// These messages are not passed to the base. The child caption is only marked stale so
			// WmGetIcon refreshes it.
			DirtyChildCaption = true;
			m.Result = IntPtr.Zero;
		}

		private void WmNCMouseLeave(ref Message m)
		{
			if (!HasBorder || HasGlassEffect)
			{
				base.WndProc(ref m);
				return;
			}
			// Leave tracking is consumed, and a hot button is cleared and redrawn if its state
			// changed.
			if (Subscribed)
			{
				Subscribed = false;
				if (_hotButton != FormButtonStyle.None)
				{
					_hotButton = FormButtonStyle.None;
					RedrawIfNecessary();
				}
			}
			m.Result = IntPtr.Zero;
		}

		private void WmNCLButtonDown(ref Message m)
		{
			// Without a hot button the press goes to the base, so caption drags and sizing work as
			// usual.
			if (_hotButton == FormButtonStyle.None)
			{
				base.WndProc(ref m);
				return;
			}
			_pressedButton = _hotButton;
			// With the mouse captured for the press, non-client leave tracking is canceled.
			if (Subscribed)
			{
				// Since we press the button with the mouse captured, we don't need track the leaving.
				Subscribed = false;
                var e = Win32.TRACKMOUSEEVENT.CreateInitialized();
                e.dwFlags = Win32.TME_LEAVE | Win32.TME_CANCEL | Win32.TME_NONCLIENT;
				e.hwndTrack = Handle;
				Win32.TrackMouseEvent(ref e);
			}
			RedrawForm();
			Win32.SetCapture(m.HWnd);
			m.Result = IntPtr.Zero;
		}

		private void UpdateWindowButtons(ref Message m)
		{
			// Hover states are tracked only while this class draws the caption buttons without
			// glass.
			if (HasTitleBar || HasDisabledRibbon)
			{
				if (!HasGlassEffect)
				{
					UpdateHotButton();
					RedrawIfNecessary();
				}
			}
		}

		private void WmMouseMove(ref Message m)
		{
			UpdateWindowButtons(ref m);
			// While a button is pressed, mouse moves are not passed to the base.
			if (_pressedButton == FormButtonStyle.None)
			{
				base.WndProc(ref m);
				return;
			}
			m.Result = IntPtr.Zero;
		}

		private void WmNCMouseMove(ref Message m)
		{
			UpdateWindowButtons(ref m);
			base.WndProc(ref m);
		}

		private void WmLButtonUp(ref Message m)
		{
			if (_pressedButton == FormButtonStyle.None)
			{
				base.WndProc(ref m);
				return;
			}
			Win32.ReleaseCapture();
			// The click fires only if the release happens over the same button that was pressed;
			// capture is released either way.
			if (_pressedButton == _hotButton)
			{
				ClickButton(_pressedButton);
			}
			_pressedButton = FormButtonStyle.None;
			m.Result = IntPtr.Zero;
		}

		private void WmNCRButtonUp(ref Message m)
		{
			// When the ribbon draws the caption, a right click on the caption opens the system
			// menu at the cursor with TPM_RETURNCMD and sends the chosen command.
			if (m.WParam.ToInt32() == Win32.HTCAPTION && !HasTitleBar)
			{
                var pt = new Point(Win32.GET_X_LPARAM(m.LParam), Win32.GET_Y_LPARAM(m.LParam));
                int result = Win32.TrackPopupMenu(Win32.GetSystemMenu(m.HWnd, false), (uint)(Win32.TPM_RETURNCMD | Win32.TPM_LEFTBUTTON), pt.X, pt.Y, 0, m.HWnd, IntPtr.Zero);
				if (result != 0)
				{
					Win32.SendMessage(m.HWnd, Win32.WM_SYSCOMMAND, new IntPtr(result), IntPtr.Zero);
				}
				m.Result = IntPtr.Zero;
			}
			else
			{
				base.WndProc(ref m);
			}
		}

		private void WmGetIcon(ref Message m)
		{
			base.WndProc(ref m);
			// The base handles the message first, then the maximized child's caption is refreshed.
			// A new value is pushed when the caption is marked stale, or under the classic theme
			// when the child's text differs.
			if (_activeMdiChild != null && ChildMaximized)
			{
				var text = _activeMdiChild.Text;
				if (DirtyChildCaption)
				{
					DirtyChildCaption = false;
				}
				else if (!FormUtil.IsClassicTheme || text == _mdiChildCaption)
				{
					return;
				}
				_mdiChildCaption = text;
				if (_ribbon != null)
				{
					_ribbon.SetChildFormCaption(text);
				}
				_formTitle.ChildCaption = text;
				if (!HasGlassEffect)
				{
					RedrawForm();
				}
			}
		}

		private void WmSetIcon(ref Message m)
		{
			// Only the small icon is cached, as a bitmap resized to the system small-icon size for
			// the ribbon. The base still processes every WM_SETICON.
			if (m.WParam.ToInt32() == Win32.ICON_SMALL)
			{
				var hIcon = m.LParam;
				_formIcon.Icon = hIcon;
				if (hIcon == IntPtr.Zero)
				{
					_windowIcon = null;
				}
				else
				{
					var iIcon = Icon.FromHandle(hIcon);
					_windowIcon = iIcon.ToBitmap();
					iIcon.Dispose();
					if (_windowIcon.Width != SystemInformation.SmallIconSize.Width
						|| _windowIcon.Height != SystemInformation.SmallIconSize.Height)
					{
						// Always use small icon size for glass button icons!!!
						_windowIcon = new Bitmap(_windowIcon, SystemInformation.SmallIconSize);
					}
				}
				if (_ribbon != null)
				{
					// The ribbon gets the icon only when the system menu applies.
					_ribbon.SetWindowIcon(HasSystemMenu ? _windowIcon : null);
				}
			}
			base.WndProc(ref m);
		}

		private void WmInitMenuPopup(ref Message m)
		{
			// Move is greyed when maximized and enabled when normal; a minimized form leaves it
			// unchanged.
			if (_state == FormWindowState.Maximized)
			{
				// Moving is not available for a maximized window.
				Win32.EnableMenuItem(m.WParam, (uint)Win32.SC_MOVE, (uint)Win32.MF_BYCOMMAND | (uint)Win32.MF_GRAYED);
			}
			else if (_state == FormWindowState.Normal)
			{
				// Moving is available for a normal window.
				Win32.EnableMenuItem(m.WParam, (uint)Win32.SC_MOVE, (uint)Win32.MF_BYCOMMAND | (uint)Win32.MF_ENABLED);
			}
			base.WndProc(ref m);
			// A high word of 1 in LPARAM marks the window menu. Opening and closing it feed the
			// double-click check for the Windows 7-style ribbon.
			if (HasRibbon && _state != FormWindowState.Minimized && _ribbon.Win7Look && Win32.HIWORDU(m.LParam) == 1)
			{
				CheckDoubleClickInSysMenu();
			}
		}

		private void WmUninitMenuPopup(ref Message m)
		{
			base.WndProc(ref m);
			if (HasRibbon && _state != FormWindowState.Minimized && _ribbon.Win7Look)
			{
				CheckDoubleClickInSysMenu();
			}
		}

		/// <summary>
		/// ThemeChanged is called when the user changes the theme.
		/// </summary>
		/// <param name="newTheme">New theme</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ThemeChanged(object newTheme)
		{
			// The theme's VisualStyle entry defaults to Custom. A non-custom style is applied and
			// nothing else happens. Custom, or a null theme, builds or refreshes an owned
			// RibbonStyle.
			C1ThemeProxy theme = null;
			if (newTheme != null)
			{
				theme = new C1ThemeProxy(newTheme);
				// VS2010
				var vs = theme.GetEnum("C1Ribbon\\VisualStyle", VisualStyle.Custom);
				if (vs != VisualStyle)
				{
					VisualStyle = vs;
				}
				if (vs != VisualStyle.Custom)
				{
					return;
				}
			}
			var ribbonStyle = _ribbonStyle;
			var ownsStyle = false;
			// A fresh style is created unless this form already owns one, so the shared instance
			// is never modified.
			if (ribbonStyle == null || !OwnsRibbonStyle)
			{
				ribbonStyle = new RibbonStyle();
				ownsStyle = true;
			}
			if (theme == null)
			{
				ribbonStyle.Refresh(RibbonStyle.DefaultThemeColor, RibbonStyle.DefaultThemeLightness, false);
			}
			else
			{
				CommonTheme.UpdateRibbonStyle(ribbonStyle, theme);
			}
			// A new style is assigned, passed to the ribbon and status bar, and marked owned only
			// after assignment, since the setter's detach clears ownership of the previous one.
			if (ownsStyle)
			{
				RibbonStyle = ribbonStyle;
				if (_ribbon != null)
				{
					_ribbon.SetRibbonStyle(ribbonStyle);
				}
				if (_statusBar != null)
				{
					_statusBar.SetRibbonStyle(ribbonStyle);
				}
				OwnsRibbonStyle = true;
			}
		}
    }
}
