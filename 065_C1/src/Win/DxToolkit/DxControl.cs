/*
 * Hosts a tree of DxElement objects in a WinForms control and draws it with Direct2D into a DXGI
 * swap chain bound to the window handle. When Direct2D is not supported, the control falls back to
 * ordinary WinForms painting. A background present thread runs each frame's work (VSync) on the UI
 * thread through Invoke, then presents and waits for the vertical blank, while volatile flags
 * (_nextDirty, _canRender, _needResizeBuffers, _deviceLost, _finishThread) carry requests between
 * the two threads. Device-independent factories are created with the handle, the thread starts on
 * the first paint, and device resources are created lazily inside VSync and torn down by
 * StopRenderThread. Mouse, keyboard and touch input is hit-tested against the root element and
 * forwarded as pointer or key events to the captured, hot or focused element.
 */
using System;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.Direct3D11;
using C1.Util.DX.DirectWrite;
using C1.Util.DX.DXGI;
using C1.Util.DX.WIC;
using C1.Win.DxToolkit;
using C1.Win.Touch;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Reflection;

namespace C1.Win.DxToolkit
{
	/// <summary>
	/// Implements IDxHostControl so elements can reach the factories, the device context, the
	/// shared resource caches and the hot/capture/pressed/focused state, and ITouchDestination so
	/// the touch processor can give manipulations to the control itself.
	/// </summary>
	[ToolboxItem(false)]
	public class DxControl : Control, IDxHostControl, ITouchDestination
	{
		/// <summary>
		/// Set in the constructor only when the probe Direct2D factory reports support; every
		/// rendering path and most lifecycle hooks are gated on it, and when false OnPaint defers
		/// to base painting.
		/// </summary>
		internal bool SupportsD2D = false;
		// d2d resources
		C1.Util.DX.Direct2D.Factory1 _d2dFactory = null;
		ImagingFactory2 _wicFactory = null;
		C1.Util.DX.DirectWrite.Factory1 _dwFactory = null;
		RenderingParams _renderingParams = null;
		/// <summary>
		/// Target properties for the swap chain back buffer: CannotDraw and Target, plus
		/// GdiCompatible before Windows 8 to match the swap chain flags.
		/// </summary>
		BitmapProperties1 _bmpPropsOutput;
		// these resources should be valid in the presentation thread only
		C1.Util.DX.Direct3D11.Device _d3dDevice = null;
		/// <summary>
		/// Driver type that CreateDevice succeeded with; the extra device reuses it, and only
		/// Hardware gets an output for vblank waits.
		/// </summary>
		DriverType _d3dDriverType;
		C1.Util.DX.DXGI.Device1 _dxgiDevice = null;
		C1.Util.DX.Direct2D.Device _d2dDevice = null;
		SwapChain1 _swapChain = null;
		C1.Util.DX.Direct2D.DeviceContext _d2dContext = null;
		/// <summary>
		/// Stays null under the Warp driver, in which case PresentLoop skips WaitForVBlank.
		/// </summary>
		Output _output = null;

		/// <summary>
		/// Two caches: independent resources are discarded with the factories, device resources
		/// with the swap chain and context.
		/// </summary>
		DxResources _independentResources;
		DxResources _deviceResources;
		/// <summary>
		/// Slot id passed by ref to DxResources.Get for the shared black brush; it starts at 0.
		/// </summary>
		int _solidBrushID = 0;
		/// <summary>
		/// Both flags are consumed by UpdateLayout; the root is resized only while
		/// _needResizeRootElement is set.
		/// </summary>
		bool _needResizeRootElement = true;
		bool _needLayout = true;
		/// <summary>
		/// True between CreateDeviceResources and DiscardDeviceResources; VSync recreates the
		/// device resources whenever it is false.
		/// </summary>
		bool _contextCreated = false;
		/// <summary>
		/// Extra background task; _extraWorking prevents a second start and is cleared at the end
		/// of ExtraLoop, and _finishExtraThread asks the loop to stop.
		/// </summary>
		Task _extraTask = null;
		volatile bool _finishExtraThread = false;
		volatile bool _extraWorking = false;
		/// <summary>
		/// Separate device set owned by the extra task; it is created and disposed inside ExtraLoop
		/// and never touched by the present thread.
		/// </summary>
		C1.Util.DX.Direct3D11.Device _d3dExtraDevice;
		C1.Util.DX.DXGI.Device1 _dxgiExtraDevice;
		C1.Util.DX.Direct2D.Device _d2dExtraDevice;
		C1.Util.DX.Direct2D.DeviceContext _d2dExtraContext;
		C1.Util.DX.Direct2D.Factory1 _d2dExtraFactory;
		/// <summary>
		/// Holds the present Thread typed as object so it can be read with Volatile.Read;
		/// PresentLoop exits as soon as this no longer refers to its own thread.
		/// </summary>
		object _presentThreadObj;
		volatile bool _finishThread = false;
		/// <summary>
		/// Set true by OnPaint and false by StopRenderThread; while false the present thread only
		/// sleeps.
		/// </summary>
		volatile bool _canRender = false;
		/// <summary>
		/// Set by OnSizeChanged; VSync consumes it on the UI thread and resizes the buffers, and
		/// PresentLoop skips Present1 while it is pending.
		/// </summary>
		volatile bool _needResizeBuffers = false;
		/// <summary>
		/// Raised when Invoke throws, Present1 fails or EndDraw fails; the next VSync discards and
		/// recreates all device resources.
		/// </summary>
		volatile bool _deviceLost = false;
		/// <summary>
		/// Request for another frame; InvalidateRT sets it, and VSync keeps it true while
		/// animations remain.
		/// </summary>
		volatile bool _nextDirty = false;
		/// <summary>
		/// While frozen, frames are still computed but Present1 is skipped.
		/// </summary>
		volatile bool _frozen = false;
		/// <summary>
		/// Reset by PresentLoop before each Invoke and set by VSync when something was drawn; only
		/// then is the frame presented.
		/// </summary>
		bool _contentUpdated = false;
		DxStyleSet _styleSet;
		/// <summary>
		/// Written from both the UI thread and the present thread, so writes go through
		/// Interlocked.Exchange and reads through Interlocked.Read.
		/// </summary>
		long _lastTick = 0L;
		/// <summary>
		/// Touched only on the UI thread: by elements and by VSync, which runs there through
		/// Invoke.
		/// </summary>
		List<DxAnimation> _animations;
		ToolTip _tt;
		string _lastToolTip = string.Empty;
		/// <summary>
		/// Optional external tooltip host and its SetToolTip(Control, string) method found by
		/// reflection; when set, the own ToolTip is not used.
		/// </summary>
		Control _toolTipHost;
		MethodInfo _ttmi;
		/// <summary>
		/// Remembered so the VisibleChanged handler can be removed when the parent changes.
		/// </summary>
		Control _parent;

		DxRootElement _rootElement;
		/// <summary>
		/// Size the swap chain buffers were last built or resized to; ResizeContent compares it
		/// with the current size.
		/// </summary>
		int _vpWidth;
		int _vpHeight;
		/// <summary>
		/// Last pointer position; a mouse move to the same position is dropped.
		/// </summary>
		int _lastX;
		int _lastY;
		/// <summary>
		/// Set after touch taps and manipulation end so the following synthesized Click/DoubleClick
		/// is not raised; cleared by a real mouse down.
		/// </summary>
		bool _ignoreClick;
		/// <summary>
		/// Pan mode state: the viewer being panned, its cursor, whether the next mouse up ends
		/// panning, and whether the next move should take mouse capture, which _panCapture records.
		/// </summary>
		DxScrollViewer _panScrollViewer;
		DxPanCursor _panCursor;
		bool _stopPanningOnMouseUp;
		bool _activateCapture;
		bool _panCapture;

		TouchProcessor _tp;
		DxScrollViewer _manipulatedSV;
		/// <summary>
		/// Snapshot of the manipulated viewer's offsets, zoom and last seen scale, taken at
		/// manipulation start and used to compute absolute offsets from cumulative transforms.
		/// </summary>
		float _lastOffsetX;
		float _lastOffsetY;
		float _lastZoomFactor;
		float _lastScale;
		/// <summary>
		/// DoubleBuffered value of the manipulated viewer, saved when zooming starts and restored
		/// when the manipulation ends.
		/// </summary>
		bool _svDoubleBuffered;
		bool _inActiveZoomMode;
		/// <summary>
		/// True only while a touch-driven HitTest runs, so elements can read it through
		/// HitTestFromTouch.
		/// </summary>
		bool _hitTestFromTouch;
		DxElement _hotElement;
		DxElement _captureElement;
		DxElement _pressedElement;
		DxElement _focusedElement;
		MouseButtons _lastButton;
		/// <summary>
		/// Whether the element entered the Pressed state at mouse down; OnMouseClick uses it to
		/// decide whether to raise Clicked.
		/// </summary>
		bool _pressedInMouseDown;

		// d2d interop
		[DllImport("dwmapi.dll", ExactSpelling = true, PreserveSig = false), SuppressUnmanagedCodeSecurity]
		private static extern bool DwmIsCompositionEnabled();

		/// <summary>
		/// Premultiplied BGRA format for bitmaps loaded through WIC, matching the Format32bppPBGRA
		/// conversion in LoadBitmap.
		/// </summary>
		static C1.Util.DX.Direct2D.PixelFormat _premultipliedPixelFormat = new C1.Util.DX.Direct2D.PixelFormat(C1.Util.DX.DXGI.Format.B8G8R8A8_UNorm, C1.Util.DX.Direct2D.AlphaMode.Premultiplied);

		/// <summary>
		/// Initializes a new instance of the <see cref="DxControl"/> class.
		/// </summary>
		public DxControl()
		{
			// The swap chain covers the whole client area, so the control is opaque, paints only
			// in WM_PAINT, and WinForms double buffering and resize redraw are off.
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.ContainerControl, false);
			SetStyle(ControlStyles.Opaque, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, false);
			SetStyle(ControlStyles.ResizeRedraw, false);
			SetStyle(ControlStyles.Selectable, true);
			SetStyle(ControlStyles.UserPaint, true);
			Padding = Padding.Empty;

			_animations = new List<DxAnimation>();
			// Inertia is advanced by ProcessTimerTick inside VSync instead of a timer, and
			// PresentLoop keeps producing frames while InertiaIsRunning.
			_tp = new TouchProcessor(this, TouchHitTest);
			_tp.UseTimerForInertia = false;
			_tp.Touch += TouchProcessor_Touch;
			_tp.QueryStatus += TouchProcessor_QueryStatus;
			_tp.Tap += TouchProcessor_Tap;
			_tp.MissedTap += TouchProcessor_MissedTap;
			_tp.SecondaryTap += TouchProcessor_SecondaryTap;
			_tp.DoubleTap += TouchProcessor_DoubleTap;

			// A throwaway factory used only to find out whether Direct2D is available.
			_d2dFactory = C1.Util.DX.Direct2D.Factory1.Create(C1.Util.DX.Direct2D.FactoryType.SingleThreaded);

			if (!_d2dFactory.IsSupported)
			{
				// Without Direct2D the control repaints through normal WinForms painting, so
				// resizing must trigger a redraw.
				SetStyle(ControlStyles.ResizeRedraw, true);
			}
			else
			{
				SupportsD2D = true;
				float dpiX, dpiY;
				// Desktop DPI is pushed into the touch processor and DxConst before the probe
				// factory is released; all later pixel scaling uses DxConst.
				_d2dFactory.GetDesktopDpi(out dpiX, out dpiY);
				_tp.SetDpi(dpiX, dpiY);
				DxConst.SetDpi(dpiX, dpiY);
				_d2dFactory.Dispose();
				_d2dFactory = null;
			}

			// The caches, root element and style set all keep a reference to this host.
			_independentResources = new DxResources(this);
			_deviceResources = new DxResources(this);
			_rootElement = new DxRootElement(this);
			_styleSet = new DxStyleSet(this);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">
		/// Pass true if Dispose was called, false if it was called by the finalizer.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			// The render thread is stopped before the factories are discarded, because device
			// resources are built from them.
			if (disposing)
			{
				if (SupportsD2D)
				{
					StopRenderThread();
					DiscardDeviceIndependentResources();
				}
				_rootElement.Dispose();
				if (_tt != null)
				{
					_tt.Dispose();
					_tt = null;
				}
			}

			base.Dispose(disposing);
		}

		#region RenderThread
		/// <summary>
		/// Clears _canRender and sets _finishThread so the loop exits, then joins for 20 ms. If the
		/// thread is still alive it may be waiting inside Invoke for this UI thread, so pending
		/// invokes are completed before a second join of up to 500 ms. Afterwards the root is
		/// hidden and device resources are released on this thread.
		/// </summary>
		internal void StopRenderThread()
		{
			_canRender = false;
			_finishThread = true;

			if (_presentThreadObj != null)
			{
				Thread currentThread = (Thread)_presentThreadObj;
				if (!currentThread.Join(20))
				{
					CompleteInvokes();
					currentThread.Join(500);
				}

				_presentThreadObj = null;
			}
			_rootElement.Visible = false;
			DiscardDeviceResources();
		}

		/// <summary>
		/// Reads Control's private threadCallbackList by reflection and, for each queued entry,
		/// calls its non-public Complete method so a present thread waiting in Invoke can return.
		/// The method is looked up on the first entry and reused for the rest. When the field is
		/// missing, nothing is done.
		/// </summary>
		private void CompleteInvokes()
		{
			Queue callbackList = null;
			FieldInfo fi = typeof(Control).GetField("threadCallbackList", BindingFlags.Instance | BindingFlags.NonPublic);
			if (fi != null)
			{
				callbackList = fi.GetValue(this) as Queue;
			}

			if (callbackList != null)
			{
				MethodInfo mi = null;
				while (callbackList.Count > 0)
				{
					var item = callbackList.Dequeue();
					if (mi == null)
					{
						mi = item.GetType().GetMethod("Complete", BindingFlags.Instance | BindingFlags.NonPublic);
					}
					if (mi != null)
					{
						mi.Invoke(item, null);
					}
				}
			}
		}

		#endregion

		#region IDxHost implementation

		C1.Util.DX.Direct2D.Factory1 IDxHostControl.D2DFactory => _d2dFactory;

		DxResources IDxHostControl.IndependentResources => _independentResources;

		ImagingFactory2 IDxHostControl.WICFactory => _wicFactory;

		C1.Util.DX.DirectWrite.Factory1 IDxHostControl.DWFactory => _dwFactory;

		RenderingParams IDxHostControl.RenderingParams => _renderingParams;

		C1.Util.DX.Direct2D.Device IDxHostControl.D2DDevice => _d2dDevice;

		/// <summary>
		/// The setter lets elements swap the context that later draws and LoadBitmap calls use.
		/// </summary>
		C1.Util.DX.Direct2D.DeviceContext IDxHostControl.DeviceContext { get => _d2dContext; set => _d2dContext = value; }

		DxResources IDxHostControl.DeviceResources => _deviceResources;

		C1.Util.DX.Direct2D.Device IDxHostControl.D2DExtraDevice => _d2dExtraDevice;

		C1.Util.DX.Direct2D.DeviceContext IDxHostControl.D2DExtraContext => _d2dExtraContext;

		C1.Util.DX.Direct2D.Factory1 IDxHostControl.D2DExtraFactory => _d2dExtraFactory;

		/// <summary>
		/// Read with Interlocked because the present thread writes this value.
		/// </summary>
		long IDxHostControl.LastTick => Interlocked.Read(ref _lastTick);

		/// <summary>
		/// Searches from the end, so the most recently added match is removed and returned; returns
		/// null when no animation matches both the element and the id.
		/// </summary>
		DxAnimation IDxHostControl.PullOutAnimation(DxElement element, int animationID)
		{
			for (int i = _animations.Count - 1; i >= 0; i--)
			{
				var anim = _animations[i];
				if (anim.Element == element && anim.AnimationID == animationID)
				{
					_animations.RemoveAt(i);
					return anim;
				}
			}
			return null;
		}

		void IDxHostControl.AddAnimation(DxAnimation animation)
		{
			_animations.Add(animation);
		}

		/// <summary>
		/// Lazily created black brush kept in the device resource cache; it is discarded with the
		/// device and recreated on the next access.
		/// </summary>
		SolidColorBrush IDxHostControl.SolidBrush => ((DxResources)_deviceResources).Get(ref _solidBrushID, (host) =>
		{
			return host.DeviceContext.CreateSolidColorBrush(ColorF.Black);
		}) as SolidColorBrush;

		bool IDxHostControl.HitTestFromTouch => _hitTestFromTouch;

		DxElement IDxHostControl.HotElement
		{
			get { return _hotElement; }
			// Assigning the hot element refreshes the tooltip through NotifyHotElementChanged.
			set
			{
				_hotElement = value;
				NotifyHotElementChanged();
			}
		}

		DxElement IDxHostControl.CaptureElement
		{
			get { return _captureElement; }
			set
			{
				_captureElement = value;
				NotifyCaptureElementChanged();
			}
		}

		DxElement IDxHostControl.PressedElement
		{
			get { return _pressedElement; }
			set
			{
				_pressedElement = value;
				NotifyPressedElementChanged();
			}
		}
		DxElement IDxHostControl.FocusedElement
		{
			get { return _focusedElement; }
			set
			{
				_focusedElement = value;
				NotifyFocusedElementChanged();
			}
		}
		DxStyleSet IDxHostControl.StyleSet => _styleSet;

		/// <summary>
		/// Invalidate only requests a frame, SetDirty marks the root dirty, and other actions are
		/// ignored.
		/// </summary>
		void IDxHostControl.OnStyleSetChanged(DxStyleChangeAction action)
		{
			switch (action)
			{
				case DxStyleChangeAction.Invalidate:
					InvalidateRT();
					break;
				case DxStyleChangeAction.SetDirty:
					_rootElement.SetDirty();
					break;
				default:
					break;
			}
		}

		bool IDxHostControl.RightToLeft => _rootElement.RightToLeft;

		bool IDxHostControl.Enabled => base.Enabled;

		bool IDxHostControl.Visible => base.Visible;

		void IDxHostControl.UpdateLayout(bool rootResized)
		{
			_needLayout = true;
			// ORed in so that a later call with false does not cancel a pending root resize.
			_needResizeRootElement |= rootResized;
			InvalidateRT();
		}

		bool IDxHostControl.DeviceLost
		{
			get { return _deviceLost; }
			// Only true is accepted; the flag is cleared by DiscardDeviceResources, not through
			// this setter.
			set
			{
				if (value)
				{
					_deviceLost = true;
					this.InvalidateRT();
				}
			}
		}

		void IDxHostControl.Invalidate()
		{
			InvalidateRT();
		}

		bool IDxHostControl.GetElementBounds(DxElement element, bool cropped, out RectF bounds)
		{
			return this.GetElementBounds(element, cropped, out bounds);
		}
		/// <summary>
		/// Needs both the WIC factory and a live device context, so it works only while device
		/// resources exist; the stream and decoder are disposed after the bitmap is made.
		/// </summary>
		C1.Util.DX.Direct2D.Bitmap IDxHostControl.LoadBitmap(string resourceName, Guid formatGuid)
		{
			var directStream = DxResources.GetStream(resourceName);
			var decoder = BitmapDecoder.Create(_wicFactory, directStream, formatGuid, DecodeOptions.CacheOnLoad);
			var source = ((IDxHostControl)this).LoadBitmap(decoder);
			decoder.Dispose();
			directStream.Dispose();
			return source;
		}

		C1.Util.DX.Direct2D.Bitmap IDxHostControl.LoadBitmap(BitmapDecoder decoder)
		{
			// Only the first frame is used; it is converted to 32bpp premultiplied BGRA, and the
			// source DPI carries over into the Direct2D bitmap.
			BitmapFrameDecode sourceBitmapFrame = decoder.GetFrame(0);
			FormatConverter fc = FormatConverter.Create(_wicFactory);
			fc.Initialize(sourceBitmapFrame, C1.Util.DX.WIC.PixelFormat.Format32bppPBGRA, BitmapDitherType.None, null, 0.0, BitmapPaletteType.Custom);
			double dpiX, dpiY;
			fc.GetResolution(out dpiX, out dpiY);
			C1.Util.DX.Direct2D.Bitmap bmp = _d2dContext.CreateBitmapFromWicBitmap(fc,
				new BitmapProperties(_premultipliedPixelFormat, (float)dpiX, (float)dpiY));
			fc.Dispose();
			sourceBitmapFrame.Dispose();
			return bmp;
		}

		DxScrollViewer IDxHostControl.ManipulatedScrollViewer => _manipulatedSV;

		bool IDxHostControl.InActiveZoomMode => _inActiveZoomMode;

		bool IDxHostControl.SVDoubleBuffered { get => _svDoubleBuffered; set => _svDoubleBuffered = value; }

		/// <summary>
		/// Entering or leaving pan mode releases element capture and hot state. Passing null also
		/// cancels a pending capture request and releases the mouse capture taken for panning.
		/// </summary>
		void IDxHostControl.SetPanViewer(DxScrollViewer sv, DxPanCursor panCursor)
		{
			_panScrollViewer = sv;
			_panCursor = panCursor;
			_stopPanningOnMouseUp = false;
			if (_captureElement != null)
			{
				_captureElement.Capture = false;
			}
			if (_hotElement != null)
			{
				_hotElement.Hot = false;
			}
			if (sv == null)
			{
				_activateCapture = false;
				if (_panCapture)
				{
					_panCapture = false;
					Capture = false;
				}
			}
			InvalidateRT();
		}

		/// <summary>
		/// Gets or sets a value indicating whether the presentation is frozen.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool PresentationFrozen
		{
			get { return _frozen; }
			// Unfreezing requests a frame, since presents were skipped while frozen.
			set
			{
				_frozen = value;
				if (!value)
				{
					this.InvalidateRT();
				}
			}
		}
		internal DxRootElement RootElement => _rootElement;
		internal DxElement HotElement => _hotElement;
		internal DxElement CaptureElement => _captureElement;
		internal DxElement PressedElement => _pressedElement;
		internal DxElement FocusedElement => _focusedElement;
		internal DxPanCursor PanCursor => _panCursor;

		#endregion

		/// <summary>
		/// The setters of these hidden overrides do nothing, so the base values are kept.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool AutoSize { get => base.AutoSize; set { } }

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Color ForeColor { get => base.ForeColor; set { } }

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override System.Drawing.Image BackgroundImage { get => base.BackgroundImage; set { } }

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override ImageLayout BackgroundImageLayout { get => base.BackgroundImageLayout; set { } }

		[Localizable(false)]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Padding Padding { get => base.Padding; set { } }

		/// <summary>
		/// add and remove are empty, so handlers attached through these hidden events are never
		/// stored or raised.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new event EventHandler BackgroundImageChanged { add { } remove { } }

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new event EventHandler BackgroundImageLayoutChanged { add { } remove { } }

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new event EventHandler ForeColorChanged { add { } remove { } }

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new event ControlEventHandler ControlAdded { add { } remove { } }

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new event ControlEventHandler ControlRemoved { add { } remove { } }

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new event EventHandler PaddingChanged { add { } remove { } }

		/// <summary>
		/// Returns whether an external host is active. The same non-null host returns true at once;
		/// null reverts to the own ToolTip; a host without a public SetToolTip(Control, string) is
		/// rejected with false and the previous host is kept. On success the own ToolTip is
		/// disposed and the cached text is reset, so the next hot change pushes text to the new
		/// host.
		/// </summary>
		public bool SetToolTipHost(Control toolTipHost)
		{
			if (_toolTipHost == toolTipHost)
				return toolTipHost != null;

			if (toolTipHost == null)
			{
				_lastToolTip = string.Empty;
				_toolTipHost = null;
				_ttmi = null;
				return false;
			}

			var mi = toolTipHost.GetType().GetMethod("SetToolTip", new Type[] { typeof(Control), typeof(string) });
			if (mi == null)
				return false;

			_lastToolTip = string.Empty;
			_toolTipHost = toolTipHost;
			_ttmi = mi;

			if (_tt != null)
			{
				_tt.Dispose();
				_tt = null;
			}

			return true;
		}

		/// <summary>
		/// Converts element bounds, stored relative to the parent, into control coordinates by
		/// adding each ancestor's Left/Top. For example, an element at (5,5) inside a parent at
		/// (10,20) under a root at (0,0) yields (15,25). With cropped, each step also intersects
		/// with the ancestor's bounds and fails once nothing remains. On failure bounds is Empty,
		/// which callers that ignore the result use as a zero offset.
		/// </summary>
		internal bool GetElementBounds(DxElement element, bool cropped, out RectF bounds)
		{
			bounds = RectF.Empty;
			if (element.EmptyBounds)
				return false;

			RectF result = element.Bounds;
			for (var parent = element.Parent; parent != null; parent = parent.Parent)
			{
				var pb = parent.Bounds;
				result.Offset(pb.Left, pb.Top);
				if (cropped)
				{
					result.IntersectFast(ref pb);
					if (!result.HasSpace)
						return false;
				}
			}
			bounds = result;
			return true;
		}

		#region By User Mouse Processing
		/// <summary>
		/// Layout can move elements under a stationary cursor, so the hot element is recomputed
		/// when no button is held and the cursor is shown.
		/// </summary>
		internal virtual void NotifyLayoutCompleted(int iteration)
		{
			if (Control.MouseButtons == MouseButtons.None && IsCursorVisible())
				UpdateHotElement(_lastTick);
		}

		internal virtual void NotifyHotElementChanged()
		{
			UpdateHotToolTip();
		}

		internal virtual void NotifyCaptureElementChanged()
		{

		}

		internal virtual void NotifyPressedElementChanged()
		{

		}

		internal virtual void NotifyFocusedElementChanged()
		{

		}
		#endregion

		#region Pipline Create and Destroy
		/// <summary>
		/// A null _wicFactory marks the whole group as not created. Rendering params copy the
		/// system defaults except the rendering mode, which is forced to CleartypeNatural. The
		/// output bitmap ignores alpha, like the swap chain.
		/// </summary>
		protected virtual void CreateDeviceIndependentResources()
		{
			if (_wicFactory == null)
			{
				_d2dFactory = C1.Util.DX.Direct2D.Factory1.Create(C1.Util.DX.Direct2D.FactoryType.SingleThreaded);
				_wicFactory = ImagingFactory2.Create();
				_dwFactory = C1.Util.DX.DirectWrite.Factory1.Create(C1.Util.DX.DirectWrite.FactoryType.Shared);
				RenderingParams oldParams = RenderingParams.Create(_dwFactory);
				_renderingParams = RenderingParams.Create(_dwFactory,
					oldParams.GetGamma(),
					oldParams.GetEnhancedContrast(),
					oldParams.GetClearTypeLevel(),
					oldParams.GetPixelGeometry(),
					C1.Util.DX.DirectWrite.RenderingMode.CleartypeNatural);
				oldParams.Dispose();
				C1.Util.DX.Direct2D.PixelFormat pixelFormat = new C1.Util.DX.Direct2D.PixelFormat(C1.Util.DX.DXGI.Format.B8G8R8A8_UNorm, C1.Util.DX.Direct2D.AlphaMode.Ignore);
				BitmapOptions props = BitmapOptions.CannotDraw | BitmapOptions.Target;
				if (!TouchProcessor.IsWindows8)
					props |= BitmapOptions.GdiCompatible;

				_bmpPropsOutput = new BitmapProperties1(pixelFormat, DxConst.DpiX, DxConst.DpiX, props);
			}
		}

		/// <summary>
		/// Caches, element and style resources are released before the factories that created them.
		/// </summary>
		protected virtual void DiscardDeviceIndependentResources()
		{
			if (_wicFactory != null)
			{
				_independentResources.DiscardAll();
				_rootElement.DiscardDeviceIndependentResources();
				_styleSet.DiscardDeviceIndependentResources();
				DXUtil.Dispose(ref _d2dFactory);
				DXUtil.Dispose(ref _dwFactory);
				DXUtil.Dispose(ref _renderingParams);
				_wicFactory.Dispose();
				_wicFactory = null;
			}
		}

		/// <summary>
		/// Tries the hardware driver first and moves to Warp only when the result is the
		/// unsupported code; any other result ends the loop and CheckError throws on failure. The
		/// Direct2D device is created from _d2dFactory, so CreateDeviceIndependentResources must
		/// have run.
		/// </summary>
		internal void CreateDevice()
		{
			FeatureLevel level;
			C1.Util.DX.Direct3D11.DeviceContext ctx = null;
			_d3dDevice = new C1.Util.DX.Direct3D11.Device(IntPtr.Zero);
			HResult hr = HResult.Ok;
			var types = new[] { DriverType.Hardware, DriverType.Warp };
			foreach (var t in types)
			{
				_d3dDriverType = t;
				hr = D3D11.CreateDevice(null, t, IntPtr.Zero, DeviceCreationFlags.BgraSupport | DeviceCreationFlags.SingleThreaded, null, 0, 7, _d3dDevice, out level, out ctx);
				if (hr.Code != -2005270524) // DXGI_ERROR_UNSUPPORTED
				{
					break;
				}
			}
			hr.CheckError();
			_dxgiDevice = _d3dDevice.QueryInterface<C1.Util.DX.DXGI.Device1>();
			ctx.Dispose();
			_d2dDevice = _d2dFactory.CreateDevice(_dxgiDevice);
		}

		protected virtual void CreateDeviceResources()
		{
			// The swap chain is built at the current size, so a pending resize request is already
			// satisfied.
			_needResizeBuffers = false;
			_vpWidth = this.Width;
			_vpHeight = this.Height;
			if (_d2dDevice == null)
			{
				CreateDevice();
			}
			var adapter = _dxgiDevice.GetAdapter();
			var factory = adapter.GetParent<C1.Util.DX.DXGI.Factory2>();
			// Output 0 of the adapter is kept only for hardware devices and is used by PresentLoop
			// to wait for the vertical blank.
			if (_d3dDriverType == DriverType.Hardware)
			{
				_output = adapter.GetOutput(0);
			}
			else
			{
				_output = null;
			}
			adapter.Dispose();


			// At most one frame is queued, which keeps input and presented frames close together.
			_dxgiDevice.SetMaximumFrameLatency(1);

			// Single-buffered sequential swap chain without alpha; GdiCompatible before Windows 8
			// matches _bmpPropsOutput.
			var swapChainDesc = new SwapChainDescription1()
			{
				Width = _vpWidth,
				Height = _vpHeight,
				Format = C1.Util.DX.DXGI.Format.B8G8R8A8_UNorm,
				SampleDesc = new SampleDescription(1, 0),
				BufferUsage = Usage.RenderTargetOutput,
				SwapEffect = SwapEffect.Sequential,
				BufferCount = 1,
				AlphaMode = C1.Util.DX.DXGI.AlphaMode.Ignore,
				Flags = TouchProcessor.IsWindows8 ? SwapChainFlags.None : SwapChainFlags.GdiCompatible,
			};
			_swapChain = factory.CreateSwapChain1ForHwnd(_d3dDevice, Handle, ref swapChainDesc, null, null);
			factory.Dispose();

			var ctx = _d2dDevice.CreateDeviceContext(DeviceContextOptions.None);
			ctx.SetTextRenderingParams(_renderingParams);
			_d2dContext = ctx;

			// Buffer 0 is wrapped as a Bitmap1 and set as the context target; the local surface
			// and bitmap wrappers are disposed once the target is set.
			var surface = new C1.Util.DX.DXGI.Surface2(_swapChain.GetBuffer(0, DXUtil.GetGuidFromType(typeof(Surface2))));
			var target = ctx.CreateBitmap1FromDxgiSurface(surface, _bmpPropsOutput);
			surface.Dispose();

			ctx.SetTarget(target);
			target.Dispose();

			_contextCreated = true;
		}

		protected virtual void DiscardDeviceResources()
		{
			// Cleared first, so a loss that triggered this call is considered handled.
			_deviceLost = false;

			// Waits for the extra task to finish before anything else is released.
			this.StopExtraThread();

			if (_contextCreated)
			{
				_tp.CompleteAll();
				_deviceResources.DiscardAll();
				// Element device resources are released only while the root is visible.
				if (_rootElement.Visible)
				{
					_rootElement.DiscardDeviceResources();
				}
				_styleSet.DiscardDeviceResources();
				DXUtil.Dispose(ref _d2dContext);
				DXUtil.Dispose(ref _swapChain);
				DXUtil.Dispose(ref _output);
				_contextCreated = false;
			}

			// Devices are released whenever a Direct2D device exists, even if creating the context
			// failed.
			if (_d2dDevice != null)
			{
				DXUtil.Dispose(ref _d3dDevice);
				DXUtil.Dispose(ref _dxgiDevice);
				DXUtil.Dispose(ref _d2dDevice);
			}
		}
		#endregion

		/// <summary>
		/// Returns true only when the size changed. The target is detached before ResizeBuffers,
		/// which cannot resize while the back buffer is still referenced, and a new target bitmap
		/// is wrapped around the resized buffer. A buffer count of 0 keeps the existing count.
		/// </summary>
		private bool ResizeContent()
		{
			int oldWidth = Width;
			int oldHeight = Height;
			// Если окно поменяло размеры,
			// то просто меняем размер буфера, пересоздаем битмап и обратно цепляем к контексту.
			if (_vpWidth == oldWidth && _vpHeight == oldHeight)
				return false;

			_vpWidth = oldWidth;
			_vpHeight = oldHeight;
			_d2dContext.SetTarget(null);

			SwapChainFlags flags = TouchProcessor.IsWindows8 ? SwapChainFlags.None : SwapChainFlags.GdiCompatible;
			_swapChain.ResizeBuffers(0, oldWidth, oldHeight, C1.Util.DX.DXGI.Format.B8G8R8A8_UNorm, flags);

			var surface = new C1.Util.DX.DXGI.Surface2(_swapChain.GetBuffer(0, DXUtil.GetGuidFromType(typeof(Surface2))));
			var target = _d2dContext.CreateBitmap1FromDxgiSurface(surface, _bmpPropsOutput);
			surface.Dispose();

			_d2dContext.SetTarget(target);
			target.Dispose();

			return true;
		}

		/// <summary>
		/// Does nothing while the task is running; otherwise it starts ExtraLoop on the thread
		/// pool.
		/// </summary>
		internal void EnsureExtraThreadRunning()
		{
			if (_extraWorking)
				return;

			_finishExtraThread = false;
			_extraWorking = true;
			_extraTask = Task.Factory.StartNew(() => { this.ExtraLoop(); });
		}

		/// <summary>
		/// Blocks the caller until ExtraLoop has returned.
		/// </summary>
		internal void StopExtraThread()
		{
			if (_extraTask != null)
			{
				_finishExtraThread = true;
				_extraTask.Wait();
				_extraTask = null;
			}
		}

		/// <summary>
		/// Calls OnDoWork repeatedly until it returns false or a stop is requested; with the
		/// default OnDoWork the body runs once. The finally block raises completion and disposes
		/// the extra devices even when OnDoWork throws.
		/// </summary>
		private void ExtraLoop()
		{
			if (!_finishExtraThread)
			{
				CreateExtraResources();
				try
				{
					while (!_finishExtraThread && OnDoWork())
					{ }
				}
				finally
				{
					OnRunWorkerCompleted();
					DiscardExtraResources();
				}
			}
			_extraWorking = false;
		}

		/// <summary>
		/// Runs on the extra task with D2DExtraContext available; return true to be called again.
		/// </summary>
		protected virtual bool OnDoWork()
		{
			return false;
		}

		protected virtual void OnRunWorkerCompleted() { }

		/// <summary>
		/// Creates an independent device chain with the same driver type and its own factory, so
		/// work on the extra task never shares objects with the UI-thread context.
		/// </summary>
		private void CreateExtraResources()
		{
			FeatureLevel level;
			C1.Util.DX.Direct3D11.DeviceContext ctx = null;
			_d3dExtraDevice = new C1.Util.DX.Direct3D11.Device(IntPtr.Zero);
			D3D11.CreateDevice(null, _d3dDriverType, IntPtr.Zero, DeviceCreationFlags.BgraSupport | DeviceCreationFlags.SingleThreaded, null, 0, 7, _d3dExtraDevice, out level, out ctx).CheckError();
			_dxgiExtraDevice = _d3dExtraDevice.QueryInterface<C1.Util.DX.DXGI.Device1>();
			ctx.Dispose();
			_d2dExtraFactory = C1.Util.DX.Direct2D.Factory1.Create(C1.Util.DX.Direct2D.FactoryType.SingleThreaded);
			_d2dExtraDevice = _d2dExtraFactory.CreateDevice(_dxgiExtraDevice);
			_d2dExtraContext = _d2dExtraDevice.CreateDeviceContext(DeviceContextOptions.None);
		}

		private void DiscardExtraResources()
		{
			DXUtil.Dispose(ref _d2dExtraContext);
			DXUtil.Dispose(ref _d2dExtraDevice);
			DXUtil.Dispose(ref _d3dExtraDevice);
			DXUtil.Dispose(ref _dxgiExtraDevice);
			DXUtil.Dispose(ref _d2dExtraFactory);
		}

		private void PresentLoop()
		{
			// Each thread compares itself with _presentThreadObj, so an old loop stops when the
			// field is cleared or points to a newer thread.
			int threadID = Thread.CurrentThread.ManagedThreadId;
			while (!_finishThread)
			{
				// Volatile.Read, which Thread.VolatileRead equals: Mono's JIT aborts on Thread.VolatileRead(ref object).
				Thread current = (Thread)Volatile.Read(ref _presentThreadObj);
				if (current == null || current.ManagedThreadId != threadID)
				{
					break;
				}
				// Idle when no frame is requested and no inertia runs, or when rendering is
				// disabled: only the tick is updated, then the thread sleeps for 10 ms.
				if ((!_nextDirty && !_tp.InertiaIsRunning) || !_canRender)
				{
					Interlocked.Exchange(ref _lastTick, TouchProcessor.GetTimestamp());
					Thread.Sleep(10);
				}
				else
				{
					_contentUpdated = false;
					try
					{
						// Frame work runs synchronously on the UI thread; any exception there is
						// treated as device loss.
						Invoke(new Action(() => VSync()));
					}
					catch (Exception)
					{
						_deviceLost = true;
					}
					if (_finishThread)
					{
						break;
					}
					// Presents only when VSync drew something, the device is intact, no resize is
					// pending, rendering is allowed and the output is not frozen; a failed
					// Present1 marks the device lost.
					if (_contentUpdated && !_deviceLost && !_needResizeBuffers && _canRender && !_frozen && !_swapChain.Present1(0, PresentFlags.None, null))
					{
						_deviceLost = true;
					}
					// Waiting for the vertical blank paces the loop to the display; after a loss
					// _nextDirty forces another VSync that recreates the device.
					if (!_deviceLost)
					{
						if (_output != null)
						{
							_output.WaitForVBlank();
						}
					}
					else
					{
						_nextDirty = true;
					}
				}
			}
		}

		/// <summary>
		/// Order per frame: touch inertia, animations, device recreation, layout, buffer resize,
		/// draw. Animations are walked backwards so RemoveAt does not skip entries. A finished
		/// scroll animation refreshes the hot element because content moved under the cursor.
		/// </summary>
		private void VSync()
		{
			if (_canRender)
			{
				long curTick = TouchProcessor.GetTimestamp();
				_tp.ProcessTimerTick(curTick);
				_lastTick = curTick;
				for (int i = _animations.Count - 1; i >= 0; i--)
				{
					var a = _animations[i];
					if (a.ProcessTimerTick(curTick))
					{
						_animations.RemoveAt(i);
						if (a is DxScrollViewer.ScrollAnimation)
						{
							if (Control.MouseButtons == MouseButtons.None && DxControl.IsCursorVisible())
								UpdateHotElement(curTick);
						}
					}
				}
				if (_deviceLost || !_contextCreated)
				{
					PrepareForRender();
				}
				if (_needLayout)
				{
					UpdateLayout();
				}
				// The pending request becomes this frame's content; the next frame is requested
				// again only while animations remain.
				_contentUpdated |= _nextDirty;
				_nextDirty = (_animations.Count > 0);
				if (_needResizeBuffers)
				{
					_needResizeBuffers = false;
					// A resize always forces a redraw because the new buffer holds no content.
					if (ResizeContent())
						_contentUpdated = true;
				}
				if (_contentUpdated && !DrawScene())
				{
					_deviceLost = true;
				}
			}
		}

		/// <summary>
		/// A lost device is fully discarded first; new resources always get a full redraw.
		/// </summary>
		private void PrepareForRender()
		{
			if (_deviceLost)
			{
				DiscardDeviceResources();
			}
			if (!_contextCreated)
			{
				CreateDeviceResources();
				_contentUpdated = true;
			}
		}

		/// <summary>
		/// Removes each animation before completing it and rereads the count every pass, so
		/// animations that completion adds or removes are also handled.
		/// </summary>
		private void CompleteAllAnimations()
		{
			var list = _animations;
			int i = list.Count - 1;
			while (i >= 0)
			{
				var anim = list[i];
				list.RemoveAt(i);
				anim.CompleteAnimation();
				i = list.Count - 1;
			}
		}

		/// <summary>
		/// Only sets the flag; the present thread notices it within about one 10 ms sleep.
		/// </summary>
		private void InvalidateRT()
		{
			_nextDirty = true;
		}

		/// <summary>
		/// Repeats while layout or NotifyLayoutCompleted asks for another layout, and throws on the
		/// tenth pass to stop a loop. A hidden root stops layout at once.
		/// </summary>
		private void UpdateLayout()
		{
			int iteration = 0;
			var root = _rootElement;
			while (_needLayout)
			{
				if (iteration == 10)
					throw new ApplicationException("Layout loop exceeded 10 iterations.");

				_needLayout = false;
				if (!root.Visible)
					return;

				if (_needResizeRootElement)
				{
					_needResizeRootElement = false;
					float width = Width;
					float height = Height;
					// Below the root's minimum size scaled by DpiK, the root gets empty bounds and
					// is neither drawn nor hit-tested. An unchanged pixel size only re-lays out;
					// otherwise the width and height passed by ref may be adjusted by Layout and
					// become the new bounds.
					if (width < DxTool.FixTo1(root.MinWidth * DxConst.DpiK) || height < DxTool.FixTo1(root.MinHeight * DxConst.DpiK))
					{
						root.SetBoundsEmpty();
					}
					else if (root.PixelWidth == width && root.PixelHeight == height)
					{
						root.Layout(DxConst.DpiK);
					}
					else
					{
						root.Layout(ref width, ref height, DxConst.DpiK);
						root.Bounds = new RectF(width, height);
					}
				}
				else if (!root.EmptyBounds)
				{
					root.Layout(DxConst.DpiK);
				}
				if (root.LayoutCompleted())
				{
					NotifyLayoutCompleted(iteration);
				}
				iteration++;
			}
		}

		/// <summary>
		/// Clears to BackColor, renders the root from the origin, and returns the EndDraw result;
		/// VSync treats false as device loss.
		/// </summary>
		private bool DrawScene()
		{
			var ctx = _d2dContext;
			ctx.BeginDraw();
			ctx.Clear(new ColorF(BackColor));
			var root = _rootElement;
			if (!root.EmptyBounds)
				root.Render(0f, 0f, root.Bounds);
			return ctx.EndDraw(true);
		}

		/// <summary>
		/// Hit-test callback for the touch processor. Outside the root it returns null. Inside, it
		/// returns the nearest capturable ancestor that is itself an ITouchDestination, or the
		/// control, so that OnStartManipulation handles scrolling.
		/// </summary>
		ITouchDestination TouchHitTest(int x, int y)
		{
			if (!_rootElement.EmptyBounds)
			{
				if (_rootElement.Bounds.Contains(x, y))
				{
					_hitTestFromTouch = true;
					DxElement ce = _rootElement.HitTest(x, y);
					_hitTestFromTouch = false;
					while (ce != null)
					{
						var ctd = ce as ITouchDestination;
						if (ctd != null && ce.CanCapture)
							return ctd;

						ce = ce.Parent;
					}
					return this;
				}
			}
			return null;
		}

		void TouchProcessor_Touch(object sender, TouchEventArgs e)
		{
			OnTouch(e);
		}
		void TouchProcessor_QueryStatus(object sender, QueryStatusEventArgs e)
		{
			OnQueryStatus(e);
		}
		void TouchProcessor_Tap(object sender, TouchEventArgs e)
		{
			OnTap(e);
		}
		void TouchProcessor_SecondaryTap(object sender, TouchEventArgs e)
		{
			OnSecondaryTap(e);
		}
		void TouchProcessor_MissedTap(object sender, TouchEventArgs e)
		{
			OnMissedTap(e);
		}
		void TouchProcessor_DoubleTap(object sender, TouchEventArgs e)
		{
			OnDoubleTap(e);
		}
		void ITouchDestination.StartManipulation(TouchManipulation mp)
		{
			OnStartManipulation(mp);
		}
		void ITouchDestination.ProcessManipulation(TouchManipulation mp)
		{
			OnProcessManipulation(mp);
		}

		/// <summary>
		/// Touch down ends panning and is ignored while an element holds capture. On Windows 8 the
		/// control takes focus and drops hover. The nearest capturable ancestor of the hit element
		/// takes capture and receives Pressed in its own coordinates.
		/// </summary>
		internal virtual void OnTouch(TouchEventArgs e)
		{
			if (_panScrollViewer != null)
			{
				_panScrollViewer.StopPanning();
				return;
			}

			if (_captureElement != null)
				return;

			long curTick = TouchProcessor.GetTimestamp();
			Interlocked.Exchange(ref _lastTick, curTick);
			if (TouchProcessor.IsWindows8)
			{
				Focus();
				if (_hotElement != null)
				{
					_hotElement.Hot = false;
				}
			}
			_hitTestFromTouch = true;
			DxElement ce = _rootElement.HitTest(e.X, e.Y);
			_hitTestFromTouch = false;
			while (ce != null && !ce.CanCapture)
			{
				ce = ce.Parent;
			}
			if (ce != null)
			{
				ce.Capture = true;
				RectF b;
				this.GetElementBounds(ce, false, out b);
				var args = new DxPointerEventArgs(DxPointerDeviceType.Touch, e.X, e.Y, curTick, true, false);
				args.EventType = DxPointerEventType.Pressed;
				args.X = e.X - b.Left;
				args.Y = e.Y - b.Top;
				ce.OnPointerEvent(args);
			}
		}

		/// <summary>
		/// Answers the touch processor's status query: before Windows 8 a non-pen query focuses the
		/// control and clears hover. The captured element is asked first; otherwise the hit
		/// element's capturable ancestor is asked with captured false and zero clicks. Its
		/// AllowPressAndHold answer is copied back.
		/// </summary>
		internal virtual void OnQueryStatus(QueryStatusEventArgs e)
		{
			long curTick = TouchProcessor.GetTimestamp();
			Interlocked.Exchange(ref _lastTick, curTick);
			if (!e.FromPen && !TouchProcessor.IsWindows8)
			{
				Focus();
				if (_hotElement != null)
				{
					_hotElement.Hot = false;
				}
			}

			DxElement ce = _captureElement;
			bool captured = true;

			if (ce == null)
			{
				_hitTestFromTouch = !e.FromPen;
				ce = _rootElement.HitTest(e.X, e.Y);
				_hitTestFromTouch = false;
				while (ce != null && !ce.CanCapture)
				{
					ce = ce.Parent;
				}
				captured = false;
			}
			if (ce != null)
			{
				RectF b;
				this.GetElementBounds(ce, false, out b);
				var args = new DxPointerEventArgs(e.FromPen ? DxPointerDeviceType.Pen : DxPointerDeviceType.Touch, e.X, e.Y, curTick, captured, false);
				args.EventType = DxPointerEventType.QueryStatus;
				args.X = e.X - b.Left;
				args.Y = e.Y - b.Top;
				if (!captured)
					args.Clicks = 0;
				ce.OnPointerEvent(args);
				e.AllowPressAndHold = args.AllowPressAndHold;
			}
		}

		/// <summary>
		/// Sends Released, drops capture, then reuses the same args for Clicked with Handled reset,
		/// so the Released handler cannot suppress the click. _ignoreClick is set even without a
		/// captured element.
		/// </summary>
		internal virtual void OnTap(TouchEventArgs e)
		{
			DxElement ce = _captureElement;
			if (ce != null)
			{
				RectF b;
				long curTick = TouchProcessor.GetTimestamp();
				Interlocked.Exchange(ref _lastTick, curTick);
				this.GetElementBounds(ce, false, out b);
				float x = e.X - b.Left;
				float y = e.Y - b.Top;
				var args = new DxPointerEventArgs(DxPointerDeviceType.Touch, e.X, e.Y, curTick, true, false);
				args.EventType = DxPointerEventType.Released;
				args.X = x;
				args.Y = y;
				ce.OnPointerEvent(args);
				ce.Capture = false;
				args.EventType = DxPointerEventType.Clicked;
				args.X = x;
				args.Y = y;
				args.Handled = false;
				ce.OnPointerEvent(args);
			}
			_ignoreClick = true;
		}

		internal virtual void OnSecondaryTap(TouchEventArgs e)
		{
			DxElement ce = _captureElement;
			if (ce != null)
			{
				RectF b;
				long curTick = TouchProcessor.GetTimestamp();
				Interlocked.Exchange(ref _lastTick, curTick);
				this.GetElementBounds(ce, false, out b);
				float x = e.X - b.Left;
				float y = e.Y - b.Top;
				var args = new DxPointerEventArgs(DxPointerDeviceType.Touch, e.X, e.Y, curTick, true, false);
				args.EventType = DxPointerEventType.Released;
				args.X = x;
				args.Y = y;
				ce.OnPointerEvent(args);
				ce.Capture = false;
				// Clicked is raised with a fresh args object built with the flags (false, true)
				// instead of reusing the Released args.
				args = new DxPointerEventArgs(DxPointerDeviceType.Touch, e.X, e.Y, curTick, false, true);
				args.EventType = DxPointerEventType.Clicked;
				args.X = x;
				args.Y = y;
				ce.OnPointerEvent(args);
			}
			_ignoreClick = true;
		}

		/// <summary>
		/// Ends the gesture without any click: only Released is sent and capture is dropped.
		/// </summary>
		internal virtual void OnMissedTap(TouchEventArgs e)
		{
			DxElement ce = _captureElement;
			if (ce != null)
			{
				RectF b;
				long curTick = TouchProcessor.GetTimestamp();
				Interlocked.Exchange(ref _lastTick, curTick);
				this.GetElementBounds(ce, false, out b);
				var args = new DxPointerEventArgs(DxPointerDeviceType.Touch, e.X, e.Y, curTick, true, false);
				args.EventType = DxPointerEventType.Released;
				args.X = e.X - b.Left;
				args.Y = e.Y - b.Top;
				ce.OnPointerEvent(args);
				ce.Capture = false;
			}
			_ignoreClick = true;
		}

		/// <summary>
		/// Like a tap, but the second event is DoubleClicked with Clicks set to 2.
		/// </summary>
		internal virtual void OnDoubleTap(TouchEventArgs e)
		{
			DxElement ce = _captureElement;
			if (ce != null)
			{
				RectF b;
				long curTick = TouchProcessor.GetTimestamp();
				Interlocked.Exchange(ref _lastTick, curTick);
				this.GetElementBounds(ce, false, out b);
				float x = e.X - b.Left;
				float y = e.Y - b.Top;
				var args = new DxPointerEventArgs(DxPointerDeviceType.Touch, e.X, e.Y, curTick, true, false);
				args.EventType = DxPointerEventType.Released;
				args.X = x;
				args.Y = y;
				ce.OnPointerEvent(args);
				ce.Capture = false;
				args.EventType = DxPointerEventType.DoubleClicked;
				args.X = x;
				args.Y = y;
				args.Clicks = 2;
				args.Handled = false;
				ce.OnPointerEvent(args);
			}
			_ignoreClick = true;
		}

		/// <summary>
		/// The origin is scaled by DpiK into pixels. The walk goes up from the hit element to the
		/// first scroll viewer with at least one enabled manipulation, configures the gesture for
		/// it and snapshots its offsets and zoom. When none is found, _manipulatedSV stays as it
		/// was.
		/// </summary>
		internal virtual void OnStartManipulation(TouchManipulation mp)
		{
			float hitX = mp.OriginX * DxConst.DpiK;
			float hitY = mp.OriginY * DxConst.DpiK;
			DxElement ce;
			_hitTestFromTouch = true;
			ce = _rootElement.HitTest(hitX, hitY);
			_hitTestFromTouch = false;
			while (ce != null)
			{
				var sv = ce as DxScrollViewer;
				if (sv != null)
				{
					Manipulations man = 0;
					if (sv.VerticalScrollEnabled)
					{
						man |= Manipulations.TranslateY;
					}
					if (sv.HorizontalScrollEnabled)
					{
						man |= Manipulations.TranslateX;
					}
					if (sv.ZoomingEnabled)
					{
						man |= Manipulations.Zoom;
					}
					if (man != Manipulations.None)
					{
						var cfg = mp.Configuration;
						cfg.AllowPanningFeedback = sv.AllowPanningFeedback;
						cfg.SupportedManipulations = man;
						cfg.TranslationDeceleration = 0.005f;
						cfg.UseRails = false;
						_lastOffsetX = sv.PixelHorizontalOffset;
						_lastOffsetY = sv.PixelVerticalOffset;
						_lastZoomFactor = sv.ZoomFactor;
						_lastScale = 1f;
						_inActiveZoomMode = false;
						_manipulatedSV = sv;
						break;
					}
				}
				ce = ce.Parent;
			}// while
		}

		internal virtual void OnProcessManipulation(TouchManipulation mp)
		{
			// At the end, the saved DoubleBuffered is restored if zooming was active, the viewer
			// is released, and the synthesized click is suppressed.
			if (mp.End)
			{
				if (_inActiveZoomMode)
				{
					_inActiveZoomMode = false;
					_manipulatedSV.DoubleBuffered = _svDoubleBuffered;
				}
				_manipulatedSV = null;
				_ignoreClick = true;
				return;
			}
			if (_manipulatedSV != null)
			{
				var sv = _manipulatedSV;
				// The transform is cumulative, so zoom is the start zoom times the scale: for
				// example, 1.5 × 2 = 3.0. The first scale change turns off double buffering and
				// anchors the zoom at the gesture origin in pixels.
				if (sv.ZoomingEnabled && _lastScale != mp.Transform.Scale)
				{
					_lastScale = mp.Transform.Scale;
					RectF rc;
					if (this.GetElementBounds(sv, false, out rc))
					{
						if (!_inActiveZoomMode)
						{
							_svDoubleBuffered = sv.DoubleBuffered;
							sv.DoubleBuffered = false;
							_lastOffsetX = mp.OriginX * DxConst.DpiK;
							_lastOffsetY = mp.OriginY * DxConst.DpiK;
							_inActiveZoomMode = true;
						}
						sv.SetZoomFactor(_lastZoomFactor * _lastScale, _lastOffsetX, _lastOffsetY, rc);
					}
				}

				// Panning runs only while not zooming. The requested offset is the start offset
				// minus the translation in pixels, and overpan is what the viewer refused: for
				// example, with start offset 100, translation 150 and DpiK 1 the request is -50,
				// and if the viewer stays at 0 the overpan is 50.
				if (!_inActiveZoomMode)
				{
					if (sv.VerticalScrollEnabled)
					{
						float newOffset = _lastOffsetY - mp.Transform.TranslationY * DxConst.DpiK;
						sv.SetPixelVerticalOffset(newOffset);
						mp.OverpanOffsetY = DxTool.Round(sv.PixelVerticalOffset - newOffset);
					}
					if (sv.HorizontalScrollEnabled)
					{
						float transX = mp.Transform.TranslationX * DxConst.DpiK;
						if (!_rootElement.RightToLeft)
						{
							float newOffset = _lastOffsetX - transX;
							sv.SetPixelHorizontalOffset(newOffset);
							mp.OverpanOffsetX = DxTool.Round(sv.PixelHorizontalOffset - newOffset);
						}
						else
						{
							// In right-to-left layout the horizontal translation is added and the
							// overpan sign is reversed.
							float newOffset = _lastOffsetX + transX;
							sv.SetPixelHorizontalOffset(newOffset);
							mp.OverpanOffsetX = DxTool.Round(newOffset - sv.PixelHorizontalOffset);
						}
					}
				}
			}
		}

		/// <summary>
		/// Runs only when the text changes; it goes to the external host through reflection or to a
		/// lazily created own ToolTip.
		/// </summary>
		void UpdateHotToolTip()
		{
			var txt = _hotElement != null ? _hotElement.ToolTipText : string.Empty;
			if (_lastToolTip != txt)
			{
				_lastToolTip = txt;
				if (_toolTipHost != null)
				{
					_ttmi.Invoke(_toolTipHost, new object[] { this, txt });
				}
				else
				{
					if (_tt == null)
						_tt = new ToolTip();

					_tt.SetToolTip(this, txt);
				}
			}
		}

		/// <summary>
		/// Skipped during capture or panning. It synthesizes a Moved event at the current cursor
		/// position so hover, tooltip and cursor follow content that moved. _lastX/_lastY are
		/// updated, so a real move to the same point is dropped.
		/// </summary>
		void UpdateHotElement(long tick)
		{
			if (_captureElement != null || _panScrollViewer != null)
				return;

			Point pos = this.PointToClient(Cursor.Position);
			_lastX = pos.X;
			_lastY = pos.Y;
			_hitTestFromTouch = false;
			DxElement ctrl = _rootElement.HitTest(pos.X, pos.Y);
			if (ctrl != null)
			{
				ctrl.Hot = true;
				RectF bounds;
				this.GetElementBounds(ctrl, false, out bounds);
				var args = new DxPointerEventArgs(DxPointerDeviceType.Mouse, pos.X, pos.Y, tick, false, false);
				args.EventType = DxPointerEventType.Moved;
				args.X = pos.X - bounds.Left;
				args.Y = pos.Y - bounds.Top;
				args.Clicks = 0;
				ctrl.OnPointerEvent(args);
				UpdateHotToolTip();
				this.UpdateCursor();
			}
			else if (_hotElement != null)
			{
				_hotElement.Hot = false;
			}
		}

		#region Mouse Processing
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (_panScrollViewer != null)
			{
				// In pan mode a cursor value at or past Horizontal means the pan has direction, so
				// the next mouse up ends panning. After a click that started panning, the first
				// move takes mouse capture.
				_panCursor = _panScrollViewer.UpdatePanAnimation(e.X, e.Y);
				if (_panCursor >= DxPanCursor.Horizontal)
				{
					_stopPanningOnMouseUp = true;
				}
				if (_activateCapture)
				{
					_panCapture = true;
					_activateCapture = false;
					Capture = true;
				}
				return;
			}

			long curTick = TouchProcessor.GetTimestamp();
			Interlocked.Exchange(ref _lastTick, curTick);
			// Mouse messages guessed to come from touch are ignored, as are all moves during
			// inertia.
			if (_tp.InertiaIsRunning || _tp.GuessFromTouch(curTick))
				return;

			if (_lastX == e.X && _lastY == e.Y)
				return;
			_lastX = e.X;
			_lastY = e.Y;

			// A captured element receives moves even outside its bounds and is not marked hot;
			// otherwise the hit element becomes hot.
			DxElement ctrl = _captureElement;
			if (ctrl == null)
			{
				_hitTestFromTouch = false;
				ctrl = _rootElement.HitTest(e.X, e.Y);
			}

			if (ctrl != null)
			{
				if (_captureElement == null)
				{
					ctrl.Hot = true;
				}
				RectF bounds;
				this.GetElementBounds(ctrl, false, out bounds);
				var args = new DxPointerEventArgs(curTick, e);
				args.EventType = DxPointerEventType.Moved;
				args.X = e.X - bounds.Left;
				args.Y = e.Y - bounds.Top;
				args.Clicks = e.Clicks;
				ctrl.OnPointerEvent(args);
				UpdateHotToolTip();
			}
			else if (_hotElement != null)
			{
				_hotElement.Hot = false;
			}
			base.OnMouseMove(e);
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			long curTick = TouchProcessor.GetTimestamp();
			Interlocked.Exchange(ref _lastTick, curTick);
			// Skipped while inertia runs or a button is held.
			if (_tp.InertiaIsRunning || Control.MouseButtons != MouseButtons.None)
				return;

			UpdateHotElement(curTick);

			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			if (_hotElement != null)
			{
				_hotElement.Hot = false;
			}
			base.OnMouseLeave(e);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			long curTick = TouchProcessor.GetTimestamp();
			Interlocked.Exchange(ref _lastTick, curTick);

			// The panned viewer gets the wheel first, otherwise the hot element. When handled,
			// HandledMouseEventArgs is marked and base processing is skipped, so a container does
			// not scroll as well.
			var ctrl = _panScrollViewer as DxElement;
			if (ctrl == null)
				ctrl = _hotElement;

			if (ctrl != null)
			{
				RectF bounds;
				this.GetElementBounds(ctrl, false, out bounds);
				var args = new DxPointerEventArgs(curTick, e);
				args.EventType = DxPointerEventType.WheelChanged;
				args.X = e.X - bounds.Left;
				args.Y = e.Y - bounds.Top;
				args.Clicks = e.Clicks;
				ctrl.OnPointerEvent(args);
				if (args.Handled)
				{
					var hme = e as HandledMouseEventArgs;
					if (hme != null)
					{
						hme.Handled = true;
					}
					return;
				}
			}
			base.OnMouseWheel(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Any press in pan mode ends panning on release.
			if (_panScrollViewer != null)
			{
				_stopPanningOnMouseUp = true;
				return;
			}

			_ignoreClick = false;
			long curTick = TouchProcessor.GetTimestamp();
			Interlocked.Exchange(ref _lastTick, curTick);
			// A press guessed to come from touch is left to the touch handlers.
			if (_tp.GuessFromTouch(e.Location, curTick))
				return;

			this.Focus();
			_lastX = e.X;
			_lastY = e.Y;
			DxElement ctrl = _captureElement;
			if (ctrl == null)
			{
				_hitTestFromTouch = false;
				ctrl = _rootElement.HitTest(e.X, e.Y);
				if (ctrl != null)
				{
					// The hit element becomes hot and its nearest capturable ancestor takes
					// capture; ctrl is null afterwards if none can capture.
					ctrl.Hot = true;
					while (ctrl != null)
					{
						if (ctrl.CanCapture)
						{
							ctrl.Capture = true;
							break;
						}
						ctrl = ctrl.Parent;
					}
				}
				else if (_hotElement != null)
				{
					_hotElement.Hot = false;
				}
			}
			else
			{
				// An element still holding capture missed its release, so it first gets a Released
				// with the previous button before the new Pressed.
				RectF b;
				this.GetElementBounds(ctrl, false, out b);
				var danglingEvent = new DxPointerEventArgs(curTick, e);
				danglingEvent.UpdateButtons(_lastButton);
				danglingEvent.EventType = DxPointerEventType.Released;
				danglingEvent.X = e.X - b.Left;
				danglingEvent.Y = e.Y - b.Top;
				ctrl.OnPointerEvent(danglingEvent);
			}
			if (ctrl != null)
			{
				RectF bounds;
				this.GetElementBounds(ctrl, false, out bounds);
				_lastButton = e.Button;
				var args = new DxPointerEventArgs(curTick, e);
				args.EventType = DxPointerEventType.Pressed;
				args.X = e.X - bounds.Left;
				args.Y = e.Y - bounds.Top;
				args.Clicks = e.Clicks;
				ctrl.OnPointerEvent(args);
				// Records whether the press put the element into the Pressed state, for
				// OnMouseClick.
				_pressedInMouseDown = ctrl.Pressed;
				UpdateCursor();
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			// A handler may have disposed the control during earlier events.
			if (this.IsDisposed)
				return;

			if (_panScrollViewer != null)
			{
				// A release that did not end panning arms capture for the next move, so panning
				// continues without a held button.
				if (_stopPanningOnMouseUp)
				{
					_panScrollViewer.StopPanning();
				}
				else
				{
					_activateCapture = true;
					_panCapture = false;
				}
				return;
			}

			long curTick = TouchProcessor.GetTimestamp();
			Interlocked.Exchange(ref _lastTick, curTick);
			// WinForms raises MouseClick before MouseUp, so after a normal click capture is
			// already gone here; this path delivers Released when no click was raised.
			if (!_tp.GuessFromTouch(e.Location, curTick))
			{
				_lastX = e.X;
				_lastY = e.Y;
				DxElement ctrl = _captureElement;
				if (ctrl != null)
				{
					RectF b;
					this.GetElementBounds(ctrl, false, out b);
					float x = e.X - b.Left;
					float y = e.Y - b.Top;
					var args = new DxPointerEventArgs(curTick, e);
					args.EventType = DxPointerEventType.Released;
					args.X = x;
					args.Y = y;
					args.Clicks = e.Clicks;
					ctrl.OnPointerEvent(args);
					ctrl.Capture = false;
					UpdateHotElement(curTick);
				}
			}
			base.OnMouseUp(e);
		}

		/// <summary>
		/// Sends Released and drops capture. Clicked follows only if the element did not lose its
		/// Pressed state since mouse down: pressed at down but not pressed now means no click.
		/// </summary>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			if (_panScrollViewer != null)
				return;
			long curTick = TouchProcessor.GetTimestamp();
			Interlocked.Exchange(ref _lastTick, curTick);
			if (_tp.GuessFromTouch(e.Location, curTick))
				return;

			_lastX = e.X;
			_lastY = e.Y;
			DxElement ctrl = _captureElement;
			if (ctrl != null)
			{
				RectF b;
				this.GetElementBounds(ctrl, false, out b);
				float x = e.X - b.Left;
				float y = e.Y - b.Top;
				bool modified = _pressedInMouseDown && !ctrl.Pressed;
				var args = new DxPointerEventArgs(curTick, e);
				args.EventType = DxPointerEventType.Released;
				args.X = x;
				args.Y = y;
				ctrl.OnPointerEvent(args);
				ctrl.Capture = false;
				if (!modified)
				{
					args.EventType = DxPointerEventType.Clicked;
					args.X = x;
					args.Y = y;
					args.Handled = false;
					ctrl.OnPointerEvent(args);
				}
				UpdateHotElement(curTick);
			}
			base.OnMouseClick(e);
		}

		/// <summary>
		/// Release carries Clicks 2 and is followed by DoubleClicked with Handled reset.
		/// </summary>
		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			long curTick = TouchProcessor.GetTimestamp();
			Interlocked.Exchange(ref _lastTick, curTick);
			if (_tp.GuessFromTouch(e.Location, curTick))
				return;

			_lastX = e.X;
			_lastY = e.Y;
			DxElement ctrl = _captureElement;
			if (ctrl != null)
			{
				RectF b;
				this.GetElementBounds(ctrl, false, out b);
				float x = e.X - b.Left;
				float y = e.Y - b.Top;
				var args = new DxPointerEventArgs(curTick, e);
				args.EventType = DxPointerEventType.Released;
				args.X = x;
				args.Y = y;
				args.Clicks = 2;
				ctrl.OnPointerEvent(args);
				ctrl.Capture = false;
				args.EventType = DxPointerEventType.DoubleClicked;
				args.X = x;
				args.Y = y;
				args.Handled = false;
				ctrl.OnPointerEvent(args);
				UpdateHotElement(curTick);
			}
			base.OnMouseDoubleClick(e);
		}

		/// <summary>
		/// Control-level Click and DoubleClick are suppressed after touch gestures.
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			if (!_ignoreClick)
				base.OnClick(e);
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			if (!_ignoreClick)
				base.OnDoubleClick(e);
		}
		#endregion

		#region KeyBoard Processing
		/// <summary>
		/// The focused element can claim keys such as arrows, so they reach OnKeyDown instead of
		/// being used for navigation.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			DxElement fe = this.FocusedElement;
			if (fe != null)
			{
				var a = new DxKeyEventArgs(keyData);
				fe.OnIsInputKey(a);
				if (a.Handled)
				{
					return true;
				}
			}
			return base.IsInputKey(keyData);
		}

		/// <summary>
		/// Any key ends panning. A key handled by the focused element is marked handled, and its
		/// SuppressKeyChar decides whether KeyPress follows.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (_panScrollViewer != null)
			{
				_panScrollViewer.StopPanning();
			}
			if (!e.Handled)
			{
				DxElement fe = this.FocusedElement;
				if (fe != null)
				{
					var a = new DxKeyEventArgs(e.KeyData);
					fe.OnKeyDown(a);
					if (a.Handled)
					{
						e.SuppressKeyPress = a.SuppressKeyChar;
						e.Handled = true;
						return;
					}
				}
			}
			base.OnKeyDown(e);
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			if (!e.Handled)
			{
				DxElement fe = this.FocusedElement;
				if (fe != null)
				{
					var a = new DxKeyEventArgs(e.KeyData);
					fe.OnKeyUp(a);
					if (a.Handled)
					{
						e.Handled = true;
						return;
					}
				}
			}
			base.OnKeyUp(e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if (!e.Handled)
			{
				DxElement fe = this.FocusedElement;
				if (fe != null)
				{
					var a = new DxKeyCharEventArgs(e.KeyChar);
					fe.OnKeyChar(a);
					if (a.Handled)
					{
						e.Handled = true;
						return;
					}
				}
			}
			base.OnKeyPress(e);
		}
		#endregion

		#region Hooks
		/// <summary>
		/// Creates the factories and allows the present loop; the thread itself starts on the first
		/// OnPaint. The root is shown only if the control is visible.
		/// </summary>
		protected override void OnHandleCreated(EventArgs e)
		{
			if (SupportsD2D)
			{
				this.CreateDeviceIndependentResources();
				_finishThread = false;

				if (this.Visible)
					_rootElement.Visible = true;
			}
			base.OnHandleCreated(e);
		}

		/// <summary>
		/// The swap chain belongs to this handle, so panning and the render thread stop and
		/// everything is released before the handle goes away.
		/// </summary>
		protected override void OnHandleDestroyed(EventArgs e)
		{
			if (SupportsD2D)
			{
				if (_panScrollViewer != null)
				{
					_panScrollViewer.StopPanning();
				}
				StopRenderThread();
				DiscardDeviceIndependentResources();
			}
			base.OnHandleDestroyed(e);
		}

		protected override void OnLostFocus(EventArgs e)
		{
			if (_panScrollViewer != null)
				_panScrollViewer.StopPanning();
			base.OnLostFocus(e);
		}

		/// <summary>
		/// Buffers are resized later, on the UI thread inside VSync; layout is requested only while
		/// the root is visible.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			_needResizeBuffers = true;
			_needResizeRootElement = true;
			if (_rootElement.Visible)
			{
				_needLayout = true;
			}
			this.InvalidateRT();
			base.OnSizeChanged(e);
		}

		protected override void OnRightToLeftChanged(EventArgs e)
		{
			_rootElement.RightToLeft = RightToLeft == RightToLeft.Yes;
			base.OnRightToLeftChanged(e);
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			_rootElement.Enabled = this.Enabled;
		}

		/// <summary>
		/// Hiding stops the thread and frees device resources; showing re-allows the loop, and the
		/// next paint starts a new thread.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (!this.Visible)
			{
				StopRenderThread();
				return;
			}
			_finishThread = false;
			_rootElement.Visible = true;
		}

		protected override void OnParentChanged(EventArgs e)
		{
			if (_parent != null)
			{
				_parent.VisibleChanged -= Parent_VisibleChanged;
				_parent = null;
			}
			base.OnParentChanged(e);
			_parent = Parent;
			if (_parent != null)
				_parent.VisibleChanged += Parent_VisibleChanged;
		}

		/// <summary>
		/// A hidden parent also stops rendering, unless this control is being disposed.
		/// </summary>
		private void Parent_VisibleChanged(object sender, EventArgs e)
		{
			if (!this.Disposing && !this.Visible)
				this.StopRenderThread();
		}

		/// <summary>
		/// Never draws with GDI when Direct2D is used: it enables rendering and requests a frame.
		/// When no present thread exists, it fills the area with BackColor and starts one.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (!SupportsD2D)
			{
				base.OnPaint(e);
				return;
			}
			_canRender = true;
			InvalidateRT();
			if (_presentThreadObj == null)
			{
				e.Graphics.Clear(BackColor);
				// A background thread: on Mono, StopRenderThread cannot complete an Invoke the thread
				// is blocked in (Control has no threadCallbackList there), and an abandoned
				// foreground thread would keep the process alive.
				var t = new Thread(PresentLoop) { IsBackground = true };
				_presentThreadObj = t;
				t.Start();
			}
		}

		protected override void WndProc(ref Message m)
		{
			// The touch processor sees every message first and may consume it.
			if (_tp.HandleMessage(ref m))
				return;

			switch (m.Msg)
			{
				case 0x14: // WM_ERASEBKGND
					// Background erasing is always reported as done; without desktop composition a
					// frame is requested as well.
					if (SupportsD2D && !DxControl.DwmIsCompositionEnabled())
						InvalidateRT();
					m.Result = (IntPtr)1;
					return;

				case 0x215:// WM_CAPTURECHANGED
					// Losing mouse capture while capture was taken for panning ends the pan.
					if (_panCapture && _panScrollViewer != null)
					{
						_panCapture = false;
						_panScrollViewer.StopPanning();
					}
					break;
			}

			base.WndProc(ref m);
		}
		#endregion

		#region Native
		/// <summary>
		/// Two ints in x, y order, laid out for marshalling inside CURSORINFO.
		/// </summary>
		internal struct POINT
		{
			public POINT(int x, int y)
			{
				this.x = x;
				this.y = y;
			}

			public POINT(Point pt)
			{
				this.x = pt.X;
				this.y = pt.Y;
			}

			public void CopyFrom(Point source)
			{
				this.x = source.X;
				this.y = source.Y;
			}
			public void CopyFrom(POINT source)
			{
				this.x = source.x;
				this.y = source.y;
			}
			public void AssignTo(ref Point destination)
			{
				destination.X = x;
				destination.Y = y;
			}

			public int x;

			public int y;
		}

		/// <summary>
		/// Marshalled to GetCursorInfo; cbSize must hold the struct size before the call.
		/// </summary>
		internal struct CURSORINFO
		{
			public int cbSize;
			public int flags;
			public IntPtr hCursor;

			[MarshalAs(UnmanagedType.Struct)]
			public POINT ptScreenPos;
		}

		[DllImport("user32.dll", ExactSpelling = true)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern bool GetCursorInfo(ref CURSORINFO ci);
		#endregion

		#region Cursor from outside
		/// <summary>
		/// CURSORINFO flags equal to 1 means the cursor is showing. If the query fails, the cursor
		/// is assumed visible; so it is where user32 has no GetCursorInfo (Mono's window system).
		/// </summary>
		internal static bool IsCursorVisible()
		{
			var ci = new CURSORINFO();
			ci.cbSize = Marshal.SizeOf(ci);
			try
			{
				return !GetCursorInfo(ref ci) || ci.flags == 1;
			}
			catch (EntryPointNotFoundException)
			{
				return true;
			}
		}

		internal void UpdateCursor()
		{
			// Does nothing before the handle exists, since a message needs a window handle.
			if (IsHandleCreated)
			{
				var h = Handle;
				// Asks the window to re-evaluate its cursor right away, instead of waiting for the
				// next mouse move: the message goes to the window procedure as SendMessage on this
				// thread sends it (user32's SendMessageW is not there on Mono).
				var m = Message.Create(h, 0x20 /* WM_SETCURSOR */, h, (IntPtr)1);
				WndProc(ref m);
			}
		}
		#endregion
	}
}
