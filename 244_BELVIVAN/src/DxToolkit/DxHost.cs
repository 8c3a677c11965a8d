/*
 * Hosts a tree of DxElement objects inside a child Win32 window and draws it with Direct2D into a
 * DXGI swap chain bound to that window. BuildWindowCore creates the window and the factories that
 * do not depend on a device. The first WM_PAINT with a non-empty size starts a dedicated present
 * thread. That thread polls dirty flags and runs each frame synchronously on the UI dispatcher
 * (VSync), where touch inertia, animations, device recreation, layout, buffer resizing and drawing
 * happen. It then presents and waits for vertical blank off the UI thread. Window messages pass to
 * the TouchProcessor first, then to handlers that hit-test the root element and send
 * element-relative pointer, key and focus events. Volatile flags shared by both threads coordinate
 * the work, and derived classes can run an optional extra task with its own Direct2D device.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Input;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Threading.Tasks;

using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.DXGI;
using Direct2D = C1.Util.DX.Direct2D;
using Direct3D11 = C1.Util.DX.Direct3D11;
using DWrite = C1.Util.DX.DirectWrite;
using WIC = C1.Util.DX.WIC;
using Factory1 = C1.Util.DX.Direct2D.Factory1;
using FactoryType = C1.Util.DX.Direct2D.FactoryType;
using Device = C1.Util.DX.Direct2D.Device;
using DeviceContext = C1.Util.DX.Direct2D.DeviceContext;
using PixelFormat = C1.Util.DX.Direct2D.PixelFormat;
using AlphaMode = C1.Util.DX.Direct2D.AlphaMode;
using SolidColorBrush = C1.Util.DX.Direct2D.SolidColorBrush;
using RenderingParams = C1.Util.DX.DirectWrite.RenderingParams;
using Device1 = C1.Util.DX.DXGI.Device1;
using Factory2 = C1.Util.DX.DXGI.Factory2;

namespace BELVIVAN.DxToolkit
{
    /// <summary>
    /// Base class for all DX-based elements that host an element tree in a Win32 window.
    /// </summary>
    [ToolboxItem(false)]
    public abstract partial class DxHost : HwndHost, IDxHostControl, ITouchDestination
    {
        /// <summary>
        /// Set to true only in the constructor, after the probe factory reports Direct2D support.
        /// Dispose clears it, so its cleanup block runs at most once. BuildWindowCore throws while
        /// it is false, and HandleEraseBackground checks it before invalidating.
        /// </summary>
        internal bool SupportsD2D;

        #region Object Model

        /// <summary>
        /// Set at the end of every Dispose call, including the finalizer path, so late Viewbox size
        /// events can be ignored.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Snapshot of IsDesignMode taken in BuildWindowCore. While it is true, no device, touch
        /// processing or present thread is created, and WndProc passes every message straight to
        /// the base class.
        /// </summary>
        private bool _designMode;          // design mode flag
        /// <summary>
        /// Child window handle from CreateHostWindow. It is the swap chain target, the target of
        /// SetCapture and the reference for converting cursor positions to client coordinates.
        /// DestroyWindowCore resets it to zero.
        /// </summary>
        private IntPtr _hWnd;              // Handle of the rendering window

        // common resources
        private C1.Util.DX.ColorF _backColor = C1.Util.DX.ColorF.White; // background color
        /// <summary>
        /// Holds the element that was focused when WM_KILLFOCUS arrived, so HandleSetFocus can
        /// restore it. Because the reference is weak, an element removed in the meantime is not
        /// kept alive. Cleared when the host becomes hidden.
        /// </summary>
        private WeakReference _lastFocusedElement;
        /// <summary>
        /// Cursor handles indexed by DxCursor. The Arrow entry becomes the window class cursor, and
        /// the set is disposed in Dispose.
        /// </summary>
        private DxCursors _cursors;

        // device independent resources
        private Factory1 _d2dFactory;
        /// <summary>
        /// Cache of resources that survive device loss. It is emptied in
        /// DiscardDeviceIndependentResources, before the factories are released.
        /// </summary>
        private DxResources _independentResources;
        private WIC.ImagingFactory2 _wicFactory;    // WIC Factory
        private DWrite.Factory1 _dwFactory;         // DirectWrite Factory
        private RenderingParams _renderingParams;   // DirectWrite Rendering Params
        /// <summary>
        /// Uses AlphaMode.Ignore and is marked Target and CannotDraw, with GdiCompatible added
        /// before Windows 8, which matches the swap chain flags. It is reused both when the swap
        /// chain is created and after every ResizeBuffers.
        /// </summary>
        private BitmapProperties1 _bmpPropsOutput;  // properties for a swap chain bitmap (Direct2D)

        // device resources
        private Direct3D11.Device _d3dDevice;          // Direct3D-Device
        /// <summary>
        /// Set by CreateDevice to Hardware, or to Warp if hardware reports unsupported. The extra
        /// task's device reuses it, and CreateDeviceResources fetches a display output only for
        /// Hardware.
        /// </summary>
        private Direct3D11.DriverType _d3dDriverType;  // Direct3D-Driver Type
        private Device1 _dxgiDevice;        // DXGI-Device
        private Device _d2dDevice;          // Direct2D-Device
        private SwapChain1 _swapChain;      // DXGI-SwapChain
        private DeviceContext _d2dContext;  // Direct2D-RenderTarget
        /// <summary>
        /// Stays null under the Warp driver, in which case PresentLoop skips WaitForVBlank.
        /// </summary>
        private Output _output;             // occupies the entire screen, for VSync only
        /// <summary>
        /// Device-bound cache, emptied by DiscardAll whenever the device resources are discarded.
        /// </summary>
        private DxResources _deviceResources;
        /// <summary>
        /// Slot id passed by reference to _deviceResources.Get. The shared black brush is therefore
        /// created on first use and recreated after the cache has been discarded.
        /// </summary>
        private int _solidBrushID;
        /// <summary>
        /// Volatile because PresentLoop reads it on its own thread. While a resize is pending,
        /// Present1 is skipped for that frame.
        /// </summary>
        private volatile bool _needResizeBuffers = false;
        /// <summary>
        /// Starts as true so that the first layout pass assigns the root bounds from RenderSize.
        /// UpdateRootLayout clears it.
        /// </summary>
        private bool _needResizeRootElement = true;
        /// <summary>
        /// Starts as true so that the first frame performs layout. HandleSizeChanged and
        /// UpdateRootLayout of the interface set it again.
        /// </summary>
        private bool _needLayout = true;
        /// <summary>
        /// True from the end of CreateDeviceResources until DiscardDeviceResources.
        /// HandleSizeChanged only reacts while it is true, and VSync recreates the resources while
        /// it is false.
        /// </summary>
        private bool _contextCreated;

        // rendering from extra thread
        private Task _extraTask;
        /// <summary>
        /// Polled by ExtraLoop between OnDoWork calls. StopExtraThread sets it and then blocks
        /// until the task ends.
        /// </summary>
        private volatile bool _finishExtraThread = false;
        /// <summary>
        /// Set before the task starts and cleared at the end of ExtraLoop, so repeated
        /// EnsureExtraThreadRunning calls do not start a second task while one is still running.
        /// </summary>
        private volatile bool _extraWorking = false;
        /// <summary>
        /// The extra task gets its own D3D, DXGI and D2D objects and its own factory. It never uses
        /// the single-threaded UI-thread context.
        /// </summary>
        private Direct3D11.Device _d3dExtraDevice;
        private Device1 _dxgiExtraDevice;
        private Device _d2dExtraDevice;
        private DeviceContext _d2dExtraContext;
        private Factory1 _d2dExtraFactory;

        // rendering thread
        private object _presentThreadObj = null;
        /// <summary>
        /// IncPresentationID increments this value. PresentLoop captures it before
        /// Dispatcher.Invoke, and the queued VSync is skipped if the value has changed by the time
        /// it runs.
        /// </summary>
        private long _presentationID;
        /// <summary>
        /// Volatile stop request for PresentLoop. StopRenderThread sets it, and BuildWindowCore and
        /// becoming visible clear it, so that a later paint can start a new loop.
        /// </summary>
        private volatile bool _finishThread = false;
        /// <summary>
        /// Set by HandlePaint once the window has a non-empty pixel size, and cleared by
        /// StopRenderThread. While false, PresentLoop idles and VSync does nothing.
        /// </summary>
        private volatile bool _canRender = false;
        /// <summary>
        /// Set from either thread when a draw, present or dispatcher call fails. The next VSync
        /// discards and recreates the device resources, and only DiscardDeviceResources clears it.
        /// </summary>
        private volatile bool _deviceLost = false;
        /// <summary>
        /// Request for another frame, written by InvalidateRT from any thread. VSync folds it into
        /// _contentUpdated and then sets it again only while animations remain.
        /// </summary>
        private volatile bool _nextDirty = false;
        /// <summary>
        /// Written during VSync on the UI thread and read afterwards by the present thread to
        /// decide whether Present1 is needed for this iteration.
        /// </summary>
        private bool _contentUpdated = false;
        /// <summary>
        /// Text copied into the ToolTipText property when WM_MOUSEHOVER opens the tooltip.
        /// </summary>
        private string _lastToolTip = string.Empty;

        // Texts and Styles
        private DxStyleSet _styleSet;
        /// <summary>
        /// Timestamp of the latest tick or input event. Input handlers and the idle loop write it
        /// with Interlocked.Exchange, and LastTick reads it with Interlocked.Read.
        /// </summary>
        private long _lastTick;
        /// <summary>
        /// Running animations. VSync steps them from last to first so that finished ones can be
        /// removed by index without skipping an entry.
        /// </summary>
        private List<DxAnimation> _animations;

        // ToolTip support
        private DispatcherTimer _tooltipTimer;
        /// <summary>
        /// HandleMouseHover opens the tooltip only while this is true. The hover message consumes
        /// it, and mouse leave, hiding and window destruction reset it.
        /// </summary>
        private bool _subscribedToHover = false;
        /// <summary>
        /// Marks that a tooltip was opened with its timer running, so HideToolTip only stops and
        /// closes it once.
        /// </summary>
        private bool _ttTimerStarted = false;

        // pointer element
        private DxRootElement _rootElement;
        /// <summary>
        /// Pixel width of the swap chain buffers. HandlePaint and ResizeContent compare it with the
        /// rounded RenderSize to detect resizes.
        /// </summary>
        private int _vpWidth;
        /// <summary>
        /// Pixel height of the swap chain buffers, kept alongside _vpWidth.
        /// </summary>
        private int _vpHeight;
        /// <summary>
        /// Nearest Viewbox ancestor. The host cancels its scale with an inverse LayoutTransform so
        /// that rendering happens at screen pixel size.
        /// </summary>
        private Viewbox _vb;
        /// <summary>
        /// Last Viewbox scale that was multiplied into Width and Height, so the next change or
        /// detachment can divide it out again. Both values start at 1 (no scale).
        /// </summary>
        private double _prevScaleX = 1;
        private double _prevScaleY = 1;

        /// <summary>
        /// Last client mouse position and the button flags of the last press. The position lets
        /// repeated WM_MOUSEMOVE messages at the same point be dropped. The flags are replayed on
        /// the synthetic Released event sent when a second button goes down.
        /// </summary>
        private int _lastX, _lastY, _lastMKFlags;
        /// <summary>
        /// Whether the captured element reported Pressed right after mouse down. HandleMouseUp
        /// raises Clicked only if it was false then, or if the element is still pressed at release.
        /// </summary>
        private bool _pressedInMouseDown = false;
        /// <summary>
        /// Set by a double-click press and consumed by the next mouse up, which then raises
        /// DoubleClicked with Clicks = 2.
        /// </summary>
        private bool _doubleClicked = false;
        /// <summary>
        /// False until the first move over an element after entering the window. HandleMouseMove
        /// uses it to request leave tracking once per entry.
        /// </summary>
        private bool _mouseInWindow = false;
        private bool _useWaitCursor = false;

        // pan support
        private DxScrollViewer _panScrollViewer;
        /// <summary>
        /// Cursor reported by the pan viewer. DetectCurrentCursor gives it priority over the hot
        /// element's cursor.
        /// </summary>
        private DxPanCursor _panCursor;
        /// <summary>
        /// Becomes true when a pan move reports a cursor from PanEast onward in the enum, or when a
        /// button is pressed during panning. The next mouse up then stops panning instead of arming
        /// capture.
        /// </summary>
        private bool _stopPanningOnMouseUp = false;
        /// <summary>
        /// Set by a mouse up that keeps panning alive. The next mouse move then takes Win32 capture
        /// and sets _panCapture.
        /// </summary>
        private bool _activateCapture = false;
        /// <summary>
        /// True while the window holds Win32 capture for panning. Losing capture
        /// (WM_CAPTURECHANGED) stops the pan, and SetPanViewer(null) releases it.
        /// </summary>
        private bool _panCapture = false;

        // touch support
        private TouchProcessor _tp;
        /// <summary>
        /// Scroll viewer targeted by the current touch manipulation. OnStartManipulation selects
        /// it, and the End step clears it.
        /// </summary>
        private DxScrollViewer _manipulatedSV;
        /// <summary>
        /// Offsets, zoom and scale captured when the manipulation starts. Translations are applied
        /// relative to them. Once zoom begins, the two offset fields are reused to hold the zoom
        /// origin.
        /// </summary>
        private float _lastOffsetX;
        private float _lastOffsetY;
        private float _lastZoomFactor;
        private float _lastScale;
        /// <summary>
        /// DoubleBuffered value of the manipulated viewer, saved when zoom starts and restored when
        /// the manipulation ends.
        /// </summary>
        private bool _svDoubleBuffered;
        /// <summary>
        /// True from the first zoom step until the manipulation ends. While it is true, translation
        /// is not applied.
        /// </summary>
        private bool _inActiveZoomMode;
        /// <summary>
        /// True only during hit tests made for touch input. HitTestFromTouch exposes it so that
        /// elements can tell touch hit tests from mouse ones.
        /// </summary>
        private bool _hitTestFromTouch;

        // important elements
        private DxElement _hotElement;
        /// <summary>
        /// The capture element receives pointer events regardless of where the pointer is. Setting
        /// it through the interface raises NotifyCaptureElementChanged.
        /// </summary>
        private DxElement _captureElement;
        private DxElement _pressedElement;
        private DxElement _focusedElement;

        // static resources
        private static PixelFormat _premultipliedPixelFormat;
        /// <summary>
        /// Used to subscribe each instance to FlowDirection changes. The subscription is removed in
        /// Dispose so the static descriptor does not keep the host alive.
        /// </summary>
        private static DependencyPropertyDescriptor _flowDirectionPropertyDescriptor;

        #endregion

        #region Initialization and Termination

        /// <summary>
        /// Registers the dependency properties and builds the shared statics once per type. The
        /// BackgroundColor default of white matches the initial _backColor, so no change callback
        /// is needed for the default.
        /// </summary>
        static DxHost()
        {
            BackgroundColorProperty = DependencyProperty.Register("BackgroundColor", typeof(Color), typeof(DxHost),
              new PropertyMetadata(Colors.White, OnBackgroundColorChanged));
            ToolTipTextProperty = DependencyProperty.Register("ToolTipText", typeof(string), typeof(DxHost),
              new PropertyMetadata(string.Empty));
            // Premultiplied BGRA format used for bitmaps created from WIC frames in LoadBitmap,
            // which are converted to the matching 32bpp PBGRA layout.
            _premultipliedPixelFormat = new PixelFormat(Format.B8G8R8A8_UNorm, AlphaMode.Premultiplied);
            _flowDirectionPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(FrameworkElement.FlowDirectionProperty,
              typeof(DxHost));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DxHost"/> class.
        /// </summary>
        public DxHost()
        {
            // Temporary factory used only to test Direct2D support and read the desktop DPI. It is
            // disposed immediately, and the working factory is created later in
            // CreateDeviceIndependentResources.
            Factory1 d2dFactory = Factory1.Create(FactoryType.SingleThreaded);
            // Returning here leaves SupportsD2D false and every resource field null.
            // BuildWindowCore then throws NotSupportedException, and Dispose skips its cleanup
            // block.
            if (!d2dFactory.IsSupported)
                return;
            float dpiX, dpiY;
            d2dFactory.GetDesktopDpi(out dpiX, out dpiY);
            d2dFactory.Dispose();
            // DPI values go into the static DxConst, from which every pixel computation here takes
            // DpiK.
            DxConst.SetDpi(dpiX, dpiY);
            SupportsD2D = true;

            _animations = new List<DxAnimation>();

            // prepare TouchProcessor
            _tp = new TouchProcessor(new HitTestDelegate(TouchHitTest));
            // Inertia is advanced by ProcessTimerTick inside VSync rather than by a timer.
            // PresentLoop keeps producing frames while InertiaIsRunning.
            _tp.UseTimerForInertia = false;
            _tp.Touch += TouchProcessor_Touch;
            _tp.QueryStatus += TouchProcessor_QueryStatus;
            _tp.Tap += TouchProcessor_Tap;
            _tp.MissedTap += TouchProcessor_MissedTap;
            _tp.SecondaryTap += TouchProcessor_SecondaryTap;
            _tp.DoubleTap += TouchProcessor_DoubleTap;

            // Style set, both resource caches, cursors and the root element all receive this host,
            // so they can call back through IDxHostControl.
            _styleSet = new DxStyleSet(this);
            _independentResources = new DxResources(this);
            _deviceResources = new DxResources(this);
            _cursors = new DxCursors();
            _rootElement = new DxRootElement(this);

            IsVisibleChanged += OnIsVisibleChanged;
            IsEnabledChanged += OnIsEnabledChanged;
            // Per-instance value-changed subscription on a shared descriptor. It must be matched
            // by RemoveValueChanged in Dispose.
            _flowDirectionPropertyDescriptor.AddValueChanged(this, OnFlowDirectionChanged);
            SizeChanged += OnSizeChanged;
        }

        /// <summary>
        /// Releases resources before the object is returned to garbage collection.
        /// </summary>
        /// <param name="disposing">True if called from Dispose, False if called from Finalizer</param>
        protected override void Dispose(bool disposing)
        {
            // The base class destroys the window first, which runs DestroyWindowCore and already
            // stops the render thread when not in design mode.
            base.Dispose(disposing);

            // The managed cleanup runs only on explicit disposal and only once, because
            // SupportsD2D is cleared before anything else.
            if (disposing && SupportsD2D)
            {
                SupportsD2D = false;
                HideToolTip();

                if (_panScrollViewer != null)
                    _panScrollViewer.StopPanning();

                SizeChanged -= OnSizeChanged;
                _flowDirectionPropertyDescriptor.RemoveValueChanged(this, OnFlowDirectionChanged);
                IsVisibleChanged -= OnIsVisibleChanged;
                IsEnabledChanged -= OnIsEnabledChanged;

                // Stopping the render thread discards device resources, which depend on the
                // factories. It therefore has to come before DiscardDeviceIndependentResources.
                StopRenderThread();

                DiscardDeviceIndependentResources();

                _tp.HandleHostDisposed();

                _cursors.Dispose();
                _cursors = null;

                // The root is set to null after disposal. HandleMouseUp checks for null because a
                // message can still arrive between closing and disposal.
                _rootElement.Dispose();
                _rootElement = null;
            }

            _isDisposed = true;
        }

        #endregion

        #region IDxHostControl Members

        /// <summary>
        /// The following explicit interface members expose host state to elements, animations and
        /// styles without widening the public surface.
        /// </summary>
        Factory1 IDxHostControl.D2DFactory
        {
            get { return _d2dFactory; }
        }

        DxResources IDxHostControl.IndependentResources
        {
            get { return _independentResources; }
        }

        WIC.ImagingFactory2 IDxHostControl.WICFactory
        {
            get
            {
                return _wicFactory;
            }
        }

        DWrite.Factory1 IDxHostControl.DWFactory
        {
            get
            {
                return _dwFactory;
            }
        }

        RenderingParams IDxHostControl.RenderingParams
        {
            get
            {
                return _renderingParams;
            }
        }

        Device IDxHostControl.D2DDevice
        {
            get { return _d2dDevice; }
        }

        /// <summary>
        /// Settable, so whatever context is assigned is the one DrawScene, SolidBrush creation and
        /// LoadBitmap use next.
        /// </summary>
        DeviceContext IDxHostControl.DeviceContext
        {
            get { return _d2dContext; }
            set { _d2dContext = value; }
        }

        /// <summary>
        /// Extra-task Direct2D objects. They are null unless the extra task is running, because
        /// ExtraLoop creates and disposes them on the worker.
        /// </summary>
        Device IDxHostControl.D2DExtraDevice
        {
            get { return _d2dExtraDevice; }
        }

        DeviceContext IDxHostControl.D2DExtraContext
        {
            get { return _d2dExtraContext; }
        }

        Factory1 IDxHostControl.D2DExtraFactory
        {
            get { return _d2dExtraFactory; }
        }

        DxResources IDxHostControl.DeviceResources
        {
            get { return _deviceResources; }
        }

        long IDxHostControl.LastTick
        {
            // Read with Interlocked because a 64-bit field written from the present thread is not
            // guaranteed to be read atomically otherwise.
            get { return Interlocked.Read(ref _lastTick); }
        }

        /// <summary>
        /// Searches newest to oldest and removes the first animation that matches both the element
        /// and the id, handing ownership back to the caller. If several match, only the most
        /// recently added one is taken, and null means none was found.
        /// </summary>
        DxAnimation IDxHostControl.PullOutAnimation(DxElement element, int animationID)
        {
            for (int i = _animations.Count - 1; i >= 0; i--)
            {
                DxAnimation animation = _animations[i];
                if (animation.Element == element && animation.AnimationID == animationID)
                {
                    _animations.RemoveAt(i);
                    return animation;
                }
            }

            return null;
        }

        void IDxHostControl.AddAnimation(DxAnimation animation)
        {
            // No duplicate check and no invalidation. The animation is stepped from the next VSync
            // that actually runs, and its presence then keeps _nextDirty set.
            _animations.Add(animation);
        }

        SolidColorBrush IDxHostControl.SolidBrush
        {
            get
            {
                // Created lazily through the device cache on the first request after each device
                // (re)creation, so callers must only ask while a device context exists.
                return (SolidColorBrush)_deviceResources.Get(ref _solidBrushID, host =>
                {
                    return host.DeviceContext.CreateSolidColorBrush(ColorF.Black);
                });
            }
        }

        bool IDxHostControl.HitTestFromTouch
        {
            get { return _hitTestFromTouch; }
        }

        DxElement IDxHostControl.HotElement
        {
            get { return _hotElement; }
            // Each setter stores the element and raises the matching Notify hook. For the hot
            // element, that refreshes the tooltip.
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

        void IDxHostControl.EnsureHasFocus()
        {
            EnsureHasFocus();
        }

        DxStyleSet IDxHostControl.StyleSet
        {
            get { return _styleSet; }
        }

        /// <summary>
        /// Invalidate only schedules a redraw. SetDirty marks the root dirty, and the root decides
        /// what that triggers.
        /// </summary>
        void IDxHostControl.OnStyleSetChanged(DxStyleChangeAction action)
        {
            if (action == DxStyleChangeAction.Invalidate)
                InvalidateRT();
            else if (action == DxStyleChangeAction.SetDirty)
                _rootElement.SetDirty();
        }

        bool IDxHostControl.RightToLeft
        {
            get { return _rootElement.RightToLeft; }
        }

        bool IDxHostControl.Enabled
        {
            get
            {
                return IsEnabled;
            }
        }

        bool IDxHostControl.Visible
        {
            get
            {
                return IsVisible;
            }
        }

        bool IDxHostControl.DirtyLayout
        {
            get { return _needLayout; }
        }

        /// <summary>
        /// Uses OR so that a pending root resize is not lost when a later request passes false
        /// before the next frame runs.
        /// </summary>
        void IDxHostControl.UpdateRootLayout(bool rootResized)
        {
            _needLayout = true;
            _needResizeRootElement |= rootResized;
            InvalidateRT();
        }

        bool IDxHostControl.DeviceLost
        {
            get { return _deviceLost; }
            // Only true is honoured and also schedules a frame. The flag is cleared solely by
            // DiscardDeviceResources during recreation.
            set { if (value) { _deviceLost = true; InvalidateRT(); } }
        }

        void IDxHostControl.Invalidate()
        {
            InvalidateRT();
        }

        bool IDxHostControl.GetElementBounds(DxElement element, bool cropped, out RectF bounds)
        {
            return GetElementBounds(element, cropped, out bounds);
        }

        /// <summary>
        /// Decodes an embedded resource stream, then disposes the decoder and the stream once the
        /// Direct2D bitmap exists, so the returned bitmap must not depend on them.
        /// </summary>
        Direct2D.Bitmap IDxHostControl.LoadBitmap(string resourceName, Guid formatGuid)
        {
            var stream = DxResources.GetStream(resourceName);
            var decoder = WIC.BitmapDecoder.Create(_wicFactory, stream, formatGuid, WIC.DecodeOptions.CacheOnLoad);
            var result = ((IDxHostControl)this).LoadBitmap(decoder);
            decoder.Dispose();
            stream.Dispose();
            return result;
        }

        /// <summary>
        /// Uses only frame 0 and converts it to 32bpp premultiplied BGRA, which matches
        /// _premultipliedPixelFormat. The image's own DPI is kept, so a 144 DPI image yields a
        /// bitmap with 144 DPI metadata. It needs a live _d2dContext.
        /// </summary>
        Direct2D.Bitmap IDxHostControl.LoadBitmap(WIC.BitmapDecoder decoder)
        {
            var wicFrame = decoder.GetFrame(0);
            var converter = WIC.FormatConverter.Create(_wicFactory);
            converter.Initialize(wicFrame, Util.DX.WIC.PixelFormat.Format32bppPBGRA);

            double dpiX, dpiY;
            converter.GetResolution(out dpiX, out dpiY);
            var d2dBitmap = _d2dContext.CreateBitmapFromWicBitmap(converter, new BitmapProperties(_premultipliedPixelFormat, (float)dpiX, (float)dpiY));

            converter.Dispose();
            wicFrame.Dispose();
            return d2dBitmap;
        }

        DxScrollViewer IDxHostControl.ManipulatedScrollViewer
        {
            get { return _manipulatedSV; }
        }

        bool IDxHostControl.InActiveZoomMode
        {
            get { return _inActiveZoomMode; }
        }

        bool IDxHostControl.SVDoubleBuffered
        {
            get
            {
                return _svDoubleBuffered;
            }
            set
            {
                _svDoubleBuffered = value;
            }
        }

        /// <summary>
        /// Starts or ends pan mode. Any element capture and hot state are dropped first. Ending
        /// (null) cancels a pending capture activation and releases Win32 capture if the pan had
        /// taken it.
        /// </summary>
        void IDxHostControl.SetPanViewer(DxScrollViewer sv, DxPanCursor panCursor)
        {
            _panScrollViewer = sv;
            _panCursor = panCursor;
            _stopPanningOnMouseUp = false;
            if (_captureElement != null)
                _captureElement.Capture = false;
            if (_hotElement != null)
                _hotElement.Hot = false;
            if (sv == null)
            {
                _activateCapture = false;
                if (_panCapture)
                {
                    _panCapture = false;
                    DxWin32.ReleaseCapture();
                }
            }
            InvalidateRT();
        }

        #endregion

        #region Public properties

        internal bool IsDisposed
        {
            get { return _isDisposed; }
        }

        /// <summary>
        /// Queries the designer flag live. _designMode is the copy frozen at window creation.
        /// </summary>
        internal bool IsDesignMode
        {
            get { return DesignerProperties.GetIsInDesignMode(this); }
        }

        internal DxRootElement RootElement
        {
            get { return _rootElement; }
        }

        internal DxElement HotElement
        {
            get { return _hotElement; }
        }

        internal DxElement CaptureElement
        {
            get { return _captureElement; }
        }

        internal DxElement PressedElement
        {
            get { return _pressedElement; }
        }

        internal DxElement FocusedElement
        {
            get { return _focusedElement; }
        }

        /// <summary>
        /// The cursor is refreshed only when the value actually changes.
        /// </summary>
        internal bool UseWaitCursor
        {
            get { return _useWaitCursor; }
            set
            {
                if (_useWaitCursor != value)
                {
                    _useWaitCursor = value;
                    UpdateCursor();
                }
            }
        }

        /// <summary>
        /// Identifies the <see cref="BackgroundColor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BackgroundColorProperty;

        /// <summary>
        /// Identifies the <see cref="ToolTipText"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ToolTipTextProperty;

        /// <summary>
        /// Gets or sets the background color of the DX-based control.
        /// </summary>
        public Color BackgroundColor
        {
            get { return (Color)GetValue(BackgroundColorProperty); }
            set { SetValue(BackgroundColorProperty, value); }
        }

        private static void OnBackgroundColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DxHost)d).OnBackgroundColorChanged(e);
        }

        private void OnBackgroundColorChanged(DependencyPropertyChangedEventArgs e)
        {
            // Converts the WPF color to the Direct2D ColorF that DrawScene clears with, then
            // schedules a frame.
            _backColor = new ColorF((Color)e.NewValue);
            InvalidateRT();
        }

        /// <summary>
        /// Gets the current tooltip text. Developers should use it to select their scenario-specific approach
        /// to showing tooltips, and pass it to ToolTipText property of the <see cref="ToolTip"/> used with DX-based control.
        /// </summary>
        public string ToolTipText
        {
            // No public setter is defined. HandleMouseHover writes the value through SetValue just
            // before opening the tooltip.
            get { return (string)GetValue(ToolTipTextProperty); }
        }

        #endregion

        #region Services and callbacks for derived classes

        /// <summary>
        /// Converts parent-relative Bounds to root coordinates by adding each ancestor's offset.
        /// For example, an element at (5,5) inside a parent at (10,20) under a root at (0,0) gives
        /// (15,25). With cropped set, each step is clipped to the ancestor. If that parent is
        /// 30x30, a 50x50 element becomes 25x25 at (15,25), and it returns false when nothing
        /// remains.
        /// </summary>
        internal bool GetElementBounds(DxElement element, bool cropped, out RectF bounds)
        {
            bounds = RectF.Empty;
            if (element.EmptyBounds)
                return false;

            var rel = element.Bounds;
            for (DxElement parent = element.Parent; parent != null; parent = parent.Parent)
            {
                var p = parent.Bounds;
                rel.Offset(p.Left, p.Top);
                if (cropped)
                {
                    rel.IntersectFast(ref p);
                    if (!rel.HasSpace)
                        return false;
                }
            }

            bounds = rel;
            return true;
        }

        /// <summary>
        /// After layout, if no mouse button is held and the cursor is visible, the hot element is
        /// recomputed, so an element that moved under a still cursor becomes hot.
        /// </summary>
        internal virtual void NotifyLayoutCompleted(int iteration)
        {
            MouseDevice md = System.Windows.Input.Mouse.PrimaryDevice;
            if (md.LeftButton == MouseButtonState.Released &&
                md.RightButton == MouseButtonState.Released &&
                md.MiddleButton == MouseButtonState.Released &&
                DxWin32.IsCursorVisible())
                UpdateHotElement(_lastTick);
        }
        internal virtual void NotifyHotElementChanged()
        {
            UpdateHotToolTip();
        }
        /// <summary>
        /// Empty hooks for derived classes. Each runs right after the matching interface setter
        /// stores the new element.
        /// </summary>
        internal virtual void NotifyCaptureElementChanged()
        {

        }
        internal virtual void NotifyPressedElementChanged()
        {

        }

        internal virtual void NotifyFocusedElementChanged()
        {

        }

        internal virtual void NotifyMouseLeave()
        {

        }

        #endregion

        #region Host Window handling

        /// <summary>
        /// Registers the window class and creates a visible child window of the WPF parent.
        /// WS_CLIPCHILDREN is set. The size uses the current buffer size, which is zero before any
        /// device exists, and HwndHost positions the window afterwards.
        /// </summary>
        private IntPtr CreateHostWindow(IntPtr hwndParent)
        {
            DxWin32.WNDCLASSEX wce = new DxWin32.WNDCLASSEX();
            wce.cbSize = Marshal.SizeOf(wce);

            // In design mode, a system-color background brush lets the designer show a filled area
            // without any DirectX rendering.
            if (_designMode)
            {
                wce.hbrBackground = new IntPtr(6);  // system color COLOR_WINDOW + 1
            }
            else
            {
                // CS_DBLCLKS lets the window receive the double-click messages that WndProc routes
                // to HandleMouseDown with true.
                wce.style = 0x00000008u;  // CS_DBLCLKS
            }
            wce.hInstance = DxWin32.GetModuleHandle(null);
            wce.lpfnWndProc = DxWin32.DefaultWindowProc;
            wce.lpszClassName = WindowClassName;
            wce.hCursor = _cursors[DxCursor.Arrow];
            DxWin32.RegisterClassEx(ref wce);

            return DxWin32.CreateWindowEx(
                0, // ExStyle
                WindowClassName,
                "",
                0x2000000   // WS_CLIPCHILDREN
                | DxWin32.WS_VISIBLE
                | DxWin32.WS_CHILD,
                0, 0, _vpWidth, _vpHeight,
                hwndParent,
                IntPtr.Zero,
                IntPtr.Zero,
                IntPtr.Zero);
        }

        /// <summary>
        /// Gets the name of the underlying window class.
        /// </summary>
        protected abstract string WindowClassName
        {
            get;
        }

        /// <summary>
        /// Creates child window to render content via DirectX.
        /// </summary>
        /// <param name="hwndParent"></param>
        /// <returns></returns>
        protected override HandleRef BuildWindowCore(HandleRef hwndParent)
        {
            // Without Direct2D support no window can be built, so hosting fails loudly rather than
            // leaving an empty area.
            if (!SupportsD2D)
                throw new NotSupportedException("To view this element you need at least Windows 7 SP1 with Platform Update (KB2670838).");

            _designMode = IsDesignMode;
            _hWnd = CreateHostWindow(hwndParent.Handle);
            if (!_designMode)
            {
                // Outside design mode, the touch processor is attached to the new window.
                // Factories are created once (they survive window recreation), and the stop flag
                // is reset so the next WM_PAINT can start a present loop.
                _tp.OnHWndCreated(_hWnd);
                CreateDeviceIndependentResources();
                _finishThread = false;
                if (IsVisible)
                    _rootElement.Visible = true;
            }
            return new HandleRef(this, _hWnd);
        }

        /// <summary>
        /// Stops rendering thread and destroys the host window.
        /// </summary>
        /// <param name="hwnd"></param>
        protected override void DestroyWindowCore(HandleRef hwnd)
        {
            // The touch processor is detached and rendering is stopped before the window is
            // destroyed, because the swap chain is bound to this handle.
            if (!_designMode)
            {
                _tp.OnHWndDestroyed();
                StopRenderThread();
                _subscribedToHover = false;
                _mouseInWindow = false;
            }
            DxWin32.DestroyWindow(hwnd.Handle);
            _hWnd = IntPtr.Zero;
        }

        /// <summary>
        /// Override to support references to Viewbox elements (WPF only).
        /// </summary>
        /// <param name="oldParent"></param>
        protected override void OnVisualParentChanged(DependencyObject oldParent)
        {
            base.OnVisualParentChanged(oldParent);
            CheckViewboxHost();
        }

        /// <summary>
        /// Finds the nearest Viewbox among logical parents. If it differs from the tracked one, the
        /// old compensation is undone: the transform is reset and the old scale is divided out, so
        /// RenderSize 800 at scale 2 restores Width 400. A newly found Viewbox is subscribed, and
        /// an unset Width or Height becomes 400x400.
        /// </summary>
        private void CheckViewboxHost()
        {
            Viewbox vb = null;
            for (FrameworkElement p = Parent as FrameworkElement; p != null; p = p.Parent as FrameworkElement)
            {
                vb = p as Viewbox;
                if (vb != null)
                    break;
            }

            if (_vb != null)
            {
                if (_vb == vb)
                    return;
                Size currRenderSize = RenderSize;
                LayoutTransform = Transform.Identity;
                if (currRenderSize.Width > 0 && currRenderSize.Height > 0)
                {
                    double prevScaleX = _prevScaleX;
                    double prevScaleY = _prevScaleY;
                    _prevScaleX = 1;
                    _prevScaleY = 1;
                    Width = currRenderSize.Width / prevScaleX;
                    Height = currRenderSize.Height / prevScaleY;
                }
                _vb.SizeChanged -= ViewboxSizeChanged;
                _vb = null;
            }

            if (vb != null)
            {
                _vb = vb;
                vb.SizeChanged += ViewboxSizeChanged;

                if (double.IsNaN(Width) || double.IsNaN(Height))
                {
                    Width = 400;
                    Height = 400;
                }
            }
        }

        /// <summary>
        /// Reads the ScaleTransform that the Viewbox puts on its child visual and applies its
        /// inverse as LayoutTransform. The size is then scaled by the ratio of new to old scale.
        /// From 400 at scale 1 to scale 2, Width becomes 800 under a 0.5 transform. The Viewbox
        /// doubles it back to 800 screen pixels, so the back buffer matches the screen.
        /// </summary>
        private void ViewboxSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (_isDisposed)
                return;

            var vb = (Viewbox)sender;
            var st = ((ContainerVisual)VisualTreeHelper.GetChild(vb, 0)).Transform as ScaleTransform;
            if (st != null)
            {
                LayoutTransform = (Transform)st.Inverse;
                Size currRenderSize = RenderSize;
                if (currRenderSize.Width > 0 && currRenderSize.Height > 0)
                {
                    double prevScaleX = _prevScaleX;
                    double prevScaleY = _prevScaleY;
                    _prevScaleX = st.ScaleX;
                    _prevScaleY = st.ScaleY;
                    Width = currRenderSize.Width * st.ScaleX / prevScaleX;
                    Height = currRenderSize.Height * st.ScaleY / prevScaleY;
                }
            }
        }

        /// <summary>
        /// Includes handling of window messages to paint the the content produced by direct 2D and to express user's intentions
        /// using mouse or touch input.
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="msg"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <param name="handled"></param>
        /// <returns></returns>
        protected override IntPtr WndProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // In design mode every message goes to the default handling, since no touch processor
            // or device is set up.
            if (_designMode)
            {
                return base.WndProc(hWnd, msg, wParam, lParam, ref handled);
            }

            DxWin32.Message m = DxWin32.Message.Create(hWnd, msg, wParam, lParam);
            // The touch processor sees every message first. If it marks a message handled, none of
            // the mouse, focus or paint handlers below run for it.
            _tp.HandleWndMessage(ref m);

            if (!m.Handled)
            {
                switch (msg)
                {
                    case DxWin32.WM_SETFOCUS:
                        HandleSetFocus(ref m);
                        break;
                    case DxWin32.WM_KILLFOCUS:
                        HandleKillFocus(ref m);
                        break;
                    case DxWin32.WM_SETCURSOR:
                        HandleSetCursor(ref m);
                        break;
                    case DxWin32.WM_PAINT:
                        HandlePaint(ref m);
                        break;
                    case DxWin32.WM_MOUSEMOVE:
                        HandleMouseMove(ref m);
                        break;
                    case DxWin32.WM_MOUSEHOVER:
                        HandleMouseHover(ref m);
                        break;
                    case DxWin32.WM_MOUSELEAVE:
                        HandleMouseLeave(ref m);
                        break;
                    case DxWin32.WM_CAPTURECHANGED:
                        HandleCaptureChanged(ref m);
                        break;
                    case DxWin32.WM_MOUSEWHEEL:
                        HandleMouseWheel(ref m);
                        break;
                    case DxWin32.WM_LBUTTONDOWN:
                    case DxWin32.WM_RBUTTONDOWN:
                    case DxWin32.WM_MBUTTONDOWN:
                        HandleMouseDown(ref m, false);
                        break;
                    case DxWin32.WM_LBUTTONDBLCLK:
                    case DxWin32.WM_RBUTTONDBLCLK:
                    case DxWin32.WM_MBUTTONDBLCLK:
                        HandleMouseDown(ref m, true);
                        break;
                    case DxWin32.WM_LBUTTONUP:
                    case DxWin32.WM_RBUTTONUP:
                    case DxWin32.WM_MBUTTONUP:
                        HandleMouseUp(ref m);
                        break;
                    case DxWin32.WM_ERASEBKGND:
                        HandleEraseBackground(ref m);
                        break;
                }
            }

            // Handled messages return the handler's result. All others fall through to the base
            // window procedure.
            if (m.Handled)
            {
                handled = true;
                return m.Result;
            }

            // The original message was not handled - call default window procedure
            return base.WndProc(hWnd, msg, wParam, lParam, ref handled);
        }

        /// <summary>
        /// Returning 1 tells Windows the background is already erased, which avoids a GDI fill that
        /// would flash over the swap chain content. When desktop composition is off, a redraw is
        /// also requested.
        /// </summary>
        private void HandleEraseBackground(ref DxWin32.Message m)
        {
            if (SupportsD2D && !DxWin32.DwmIsCompositionEnabled())
                InvalidateRT();
            m.Result = new IntPtr(1);  // somewhat improves appearance when resizing when Aero composition is disabled
        }
        #endregion

        #region D3D/D2D management methods

        /// <summary>
        /// Creates the device independent resources.
        /// </summary>
        protected virtual void CreateDeviceIndependentResources()
        {
            // _wicFactory serves as the marker that the whole set exists, so repeated window
            // builds reuse the factories.
            if (_wicFactory == null)
            {
                _d2dFactory = Factory1.Create(FactoryType.SingleThreaded);
                _wicFactory = WIC.ImagingFactory2.Create();
                _dwFactory = DWrite.Factory1.Create(DWrite.FactoryType.Shared);
                // Copies the system's gamma, contrast, ClearType level and pixel geometry, but
                // forces Natural rendering mode for text.
                var tmpRenderingParams = RenderingParams.Create(_dwFactory);
                _renderingParams = RenderingParams.Create(_dwFactory, tmpRenderingParams.GetGamma(), tmpRenderingParams.GetEnhancedContrast(),
                    tmpRenderingParams.GetClearTypeLevel(), tmpRenderingParams.GetPixelGeometry(), DWrite.RenderingMode.Natural);
                tmpRenderingParams.Dispose();

                var pfOutput = new PixelFormat(Format.B8G8R8A8_UNorm, AlphaMode.Ignore);
                var optionsOutput = BitmapOptions.Target | BitmapOptions.CannotDraw;
                // GdiCompatible is added only before Windows 8, kept in step with the swap chain
                // flags in CreateDeviceResources and ResizeContent.
                if (!TouchProcessor.IsWindows8)
                    optionsOutput = optionsOutput | BitmapOptions.GdiCompatible;
                _bmpPropsOutput = new BitmapProperties1(pfOutput, DxConst.DpiX, DxConst.DpiX, optionsOutput);
            }
        }

        /// <summary>
        /// Releases the device independent resources. Must release device resources too.
        /// </summary>
        protected virtual void DiscardDeviceIndependentResources()
        {
            if (_wicFactory != null)
            {
                // Caches, elements and styles release their factory-dependent objects before the
                // factories themselves are disposed.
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
        /// Manages a device's interface to graphics subsystem and DXGI adapter.
        /// </summary>
        internal void CreateDevice()
        {
            // Tries the Hardware driver, then Warp. Only DXGI_ERROR_UNSUPPORTED moves to the next
            // attempt; success or any other code stops at once. CheckError then throws if the
            // final attempt failed. BgraSupport is needed for Direct2D interop, and SingleThreaded
            // fits the UI-thread-only use.
            Direct3D11.FeatureLevel tmpFeatureLevel;
            Direct3D11.DeviceContext tmpContext = null;
            _d3dDevice = new Direct3D11.Device(IntPtr.Zero);

            HResult hr = HResult.Ok;
            for (int i = 0; i < 2; i++)
            {
                _d3dDriverType = i == 0 ? Direct3D11.DriverType.Hardware : Direct3D11.DriverType.Warp;
                hr = Direct3D11.D3D11.CreateDevice(null, _d3dDriverType, IntPtr.Zero, Direct3D11.DeviceCreationFlags.BgraSupport | Direct3D11.DeviceCreationFlags.SingleThreaded, null, 0,
                    Direct3D11.D3D11.SdkVersion, _d3dDevice, out tmpFeatureLevel, out tmpContext);
                if (hr.Code != unchecked((int)0x887A0004))  // DXGI_ERROR_UNSUPPORTED
                    break;
            }
            hr.CheckError();

            // The DXGI view of the device is used both to create the Direct2D device and, through
            // its adapter, to find the factory and output for the swap chain. The immediate
            // context returned by creation is not used, so it is disposed.
            _dxgiDevice = _d3dDevice.QueryInterface<Device1>();
            tmpContext.Dispose();
            _d2dDevice = _d2dFactory.CreateDevice(_dxgiDevice);
        }

        /// <summary>
        /// Creates the device resources.
        /// </summary>
        protected virtual void CreateDeviceResources()
        {
            // Buffers are about to be created at the current size, so a pending resize is
            // obsolete.
            _needResizeBuffers = false;

            var rs = RenderSize;
            // Converts layout units to pixels with rounding. For example, 100.4 at DpiK 1.5 gives
            // 150.6 + 0.5 = 151.1, which truncates to 151.
            _vpWidth = (int)(rs.Width * DxConst.DpiK + 0.5);
            _vpHeight = (int)(rs.Height * DxConst.DpiK + 0.5);

            // When a device exists it is reused, and DiscardDeviceResources disposes it as well,
            // so after a loss this path calls CreateDevice again.
            if (_d2dDevice == null)
                CreateDevice();

            var dxgiAdapter = _dxgiDevice.GetAdapter();
            var dxgiFactory = dxgiAdapter.GetParent<Factory2>();
            // A display output is only fetched for hardware, and only the adapter's first output.
            // It is used solely for WaitForVBlank pacing.
            _output = _d3dDriverType == Direct3D11.DriverType.Hardware ? dxgiAdapter.GetOutput(0) : null;
            dxgiAdapter.Dispose();
            // Limits the queue to one frame, so presented content tracks input with minimal delay.
            _dxgiDevice.SetMaximumFrameLatency(1);

            SwapChainDescription1 descSwapChain = new SwapChainDescription1();
            descSwapChain.Width = _vpWidth;
            descSwapChain.Height = _vpHeight;
            descSwapChain.Format = Format.B8G8R8A8_UNorm;
            descSwapChain.SampleDesc.Count = 1;
            descSwapChain.SampleDesc.Quality = 0;
            descSwapChain.BufferUsage = Usage.RenderTargetOutput;
            // One buffer with the sequential swap effect and no alpha. GdiCompatible is used
            // before Windows 8, matching _bmpPropsOutput.
            descSwapChain.SwapEffect = SwapEffect.Sequential;
            descSwapChain.BufferCount = 1;
            descSwapChain.AlphaMode = Util.DX.DXGI.AlphaMode.Ignore;
            if (!TouchProcessor.IsWindows8)
                descSwapChain.Flags = SwapChainFlags.GdiCompatible;
            else
                descSwapChain.Flags = 0;

            _swapChain = dxgiFactory.CreateSwapChain1ForHwnd(_d3dDevice, _hWnd, ref descSwapChain, null, null);
            dxgiFactory.Dispose();

            _d2dContext = _d2dDevice.CreateDeviceContext(DeviceContextOptions.None);
            _d2dContext.SetTextRenderingParams(_renderingParams);

            // Wraps back buffer 0 as a Direct2D target bitmap. The local references are disposed
            // after SetTarget, leaving the context as holder of the target.
            var dxgiBackBuffer = _swapChain.GetBuffer<Util.DX.DXGI.Surface2>(0);
            var d2dTarget = _d2dContext.CreateBitmap1FromDxgiSurface(dxgiBackBuffer, _bmpPropsOutput);
            dxgiBackBuffer.Dispose();

            _d2dContext.SetTarget(d2dTarget);
            d2dTarget.Dispose();

            _contextCreated = true;
        }

        /// <summary>
        /// Releases the device resources, but not the device.
        /// </summary>
        protected virtual void DiscardDeviceResources()
        {
            // The loss flag is cleared first, so recreation happens once. The extra task is waited
            // for before any device object is released.
            _deviceLost = false;
            StopExtraThread();

            if (_contextCreated)
            {
                // Pending touch operations are completed and both caches and elements release
                // device-bound objects before the context and swap chain are disposed.
                _tp.CompleteAll();
                _deviceResources.DiscardAll();
                if (_rootElement.Visible)
                    _rootElement.DiscardDeviceResources();
                _styleSet.DiscardDeviceResources();

                DXUtil.Dispose(ref _d2dContext);
                DXUtil.Dispose(ref _swapChain);
                DXUtil.Dispose(ref _output);
                _contextCreated = false;
            }

            // The D3D, DXGI and D2D devices are released too whenever a device exists.
            if (_d2dDevice != null)
            {
                DXUtil.Dispose(ref _d3dDevice);
                DXUtil.Dispose(ref _dxgiDevice);
                DXUtil.Dispose(ref _d2dDevice);
            }
        }
        #endregion

        #region Event Handlers

        private void OnFlowDirectionChanged(object sender, EventArgs e)
        {
            _rootElement.RightToLeft = FlowDirection == FlowDirection.RightToLeft;
        }

        private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            _rootElement.Enabled = IsEnabled;
        }

        /// <summary>
        /// Hiding stops rendering (which releases device resources), closes the tooltip and forgets
        /// focus and hover state. Showing re-enables the loop flag and the root, and the next
        /// WM_PAINT starts a new present thread.
        /// </summary>
        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!IsVisible)
            {
                StopRenderThread();
                HideToolTip();
                _lastFocusedElement = null;
                _subscribedToHover = false;
                _mouseInWindow = false;
            }
            else
            {
                _finishThread = false;
                _rootElement.Visible = true;
            }
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            HandleSizeChanged();
        }

        /// <summary>
        /// Acts only once device resources exist. Before that, CreateDeviceResources sizes the
        /// buffers from RenderSize anyway. Layout is requested only for a visible root.
        /// </summary>
        private void HandleSizeChanged()
        {
            if (_contextCreated)
            {
                _needResizeBuffers = true;
                _needResizeRootElement = true;
                if (_rootElement.Visible)
                    _needLayout = true;
                InvalidateRT();
            }
        }
        #endregion

        #region Extra rendering thread management

        /// <summary>
        /// _extraWorking is set before StartNew, so a second call made before the task begins does
        /// not start another task.
        /// </summary>
        internal void EnsureExtraThreadRunning()
        {
            if (!_extraWorking)
            {
                _finishExtraThread = false;
                _extraWorking = true;
                _extraTask = Task.Factory.StartNew(() => ExtraLoop());
            }
        }

        /// <summary>
        /// Blocks the caller until ExtraLoop returns. An exception thrown inside the task surfaces
        /// here from Wait as an AggregateException.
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
        /// Resources are created on the worker, then OnDoWork runs until it returns false or a stop
        /// is requested. The finally block calls the completion hook and disposes the extra device
        /// even when OnDoWork throws.
        /// </summary>
        private void ExtraLoop()
        {
            if (!_finishExtraThread)
            {
                CreateExtraResources();
                try
                {
                    while (!_finishExtraThread && OnDoWork())
                        ;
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
        /// Override to perform any work on a parallel thread.
        /// </summary>
        /// <returns>True if work continues or False if it's thread must be stopped.</returns>
        protected virtual bool OnDoWork()
        {
            // The base implementation has no work, so ExtraLoop ends after a single call.
            return false;
        }

        /// <summary>
        /// Override to restore invariants after the last OnDoWork call have finished.
        /// </summary>
        protected virtual void OnRunWorkerCompleted()
        {
        }

        /// <summary>
        /// Mirrors CreateDevice with the chosen driver type, but gives the worker a private factory
        /// and context, so no Direct2D object is shared with the UI thread.
        /// </summary>
        private void CreateExtraResources()
        {
            Direct3D11.FeatureLevel tmpFeatureLevel;
            Direct3D11.DeviceContext tmpContext = null;
            _d3dExtraDevice = new Direct3D11.Device(IntPtr.Zero);
            Direct3D11.D3D11.CreateDevice(null, _d3dDriverType, IntPtr.Zero, Direct3D11.DeviceCreationFlags.BgraSupport | Direct3D11.DeviceCreationFlags.SingleThreaded, null, 0,
                Direct3D11.D3D11.SdkVersion, _d3dExtraDevice, out tmpFeatureLevel, out tmpContext).CheckError();

            _dxgiExtraDevice = _d3dExtraDevice.QueryInterface<Device1>();
            tmpContext.Dispose();
            _d2dExtraFactory = Factory1.Create(FactoryType.SingleThreaded);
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
        #endregion

        #region Present thread methods

        /// <summary>
        /// Only sets a volatile flag, so any thread may call it. The present loop notices within
        /// its 10 ms polling interval.
        /// </summary>
        private void InvalidateRT()
        {
            _nextDirty = true;
        }

        /// <summary>
        /// Nothing is drawn inside WM_PAINT itself. The first paint with at least one pixel in each
        /// direction starts the present thread. Later paints either treat a change of both width
        /// and height as a resize or simply request a frame.
        /// </summary>
        private void HandlePaint(ref DxWin32.Message m)
        {
            var rs = RenderSize;
            int w = (int)(rs.Width * DxConst.DpiK + 0.5);
            int h = (int)(rs.Height * DxConst.DpiK + 0.5);
            if (w < 1 || h < 1)
                return;
            _canRender = true;
            if (_presentThreadObj == null)
            {
                Thread thread = new Thread(PresentLoop);
                _presentThreadObj = thread;
                thread.Start();
            }
            else
            {
                if (_vpWidth != w && _vpHeight != h)
                {
                    HandleSizeChanged();
                    return;
                }
                InvalidateRT();
            }
        }

        internal void IncPresentationID()
        {
            Interlocked.Increment(ref _presentationID);
        }

        /// <summary>
        /// The loop exits if it is no longer the registered present thread. After a Join timeout in
        /// StopRenderThread, a newly started thread therefore takes over and the old one quits.
        /// </summary>
        private void PresentLoop()
        {
            int tid = Thread.CurrentThread.ManagedThreadId;
            while (!_finishThread)
            {
                // presentation thread may be concurrently replaced, while this thread runs
                var thread = (Thread)Thread.VolatileRead(ref _presentThreadObj);
                if (thread == null || thread.ManagedThreadId != tid)
                    break;
                // Idles when nothing is dirty and no inertia runs, or whenever rendering is
                // disabled. It keeps _lastTick current and sleeps 10 ms per pass.
                if (!_nextDirty && !_tp.InertiaIsRunning || !_canRender)
                {
                    Interlocked.Exchange(ref _lastTick, TouchProcessor.GetTimestamp());
                    Thread.Sleep(10);
                    continue;
                }

                _contentUpdated = false;
                try
                {
                    // Dispatcher.Invoke at Send priority runs VSync synchronously on the UI
                    // thread. The frame is thus built where the elements live, while this thread
                    // waits for it.
                    var presentationID = _presentationID;
                    // ResizeBuffers cause problem for Dispatcher.Invoke, ignore this case
                    Dispatcher.Invoke(DispatcherPriority.Send, (Action)(() =>
                    {
                        if (_presentationID == presentationID)
                            VSync();
                    }));
                }
                catch
                {
                    // Any failure of the dispatched frame, including one from VSync itself, is
                    // treated as device loss. The next frame then recreates everything.
                    _deviceLost = true;
                }

                if (_finishThread)
                    break;

                // Presents only if this frame drew something, no loss occurred, no resize is
                // pending and rendering is still allowed. A failed Present1 marks the device lost.
                if (_contentUpdated && !_deviceLost && !_needResizeBuffers && _canRender && !_swapChain.Present1())
                {
                    _deviceLost = true;
                }

                // Waiting for vertical blank paces the loop to the display refresh. After a loss,
                // a frame is forced instead, so VSync runs again and rebuilds the device.
                if (!_deviceLost)
                {
                    if (_output != null)
                        _output.WaitForVBlank();
                }
                else
                    _nextDirty = true;
            }
        }

        /// <summary>
        /// Acts only while rendering is enabled. It waits up to 200 ms for the present thread and
        /// drops the reference either way. It then hides the root and releases device resources on
        /// the calling thread.
        /// </summary>
        private void StopRenderThread()
        {
            if (_canRender)
            {
                _canRender = false;
                _finishThread = true;
                if (_presentThreadObj != null)
                {
                    ((Thread)_presentThreadObj).Join(200);
                    _presentThreadObj = null;
                }

                _rootElement.Visible = false;
                DiscardDeviceResources();
            }
        }

        /// <summary>
        /// Per-frame work, in order: touch inertia, animation steps, device recreation, layout,
        /// dirty bookkeeping, buffer resize and drawing. Device resources are rebuilt before layout
        /// runs.
        /// </summary>
        private void VSync()
        {
            if (_canRender)
            {
                long tick = TouchProcessor.GetTimestamp();
                _tp.ProcessTimerTick(tick);
                _lastTick = tick;
                // Animations are stepped newest to oldest and removed when ProcessTimerTick
                // reports completion. When a scroll animation ends with no button held, the hot
                // element is recomputed under the still cursor.
                for (int i = _animations.Count - 1; i >= 0; i--)
                {
                    var animation = _animations[i];
                    if (animation.ProcessTimerTick(tick))
                    {
                        _animations.RemoveAt(i);
                        if (animation is DxScrollViewer.ScrollAnimation && DxWin32.IsCursorVisible())
                        {
                            MouseDevice md = System.Windows.Input.Mouse.PrimaryDevice;
                            if (md.LeftButton == MouseButtonState.Released &&
                                md.RightButton == MouseButtonState.Released &&
                                md.MiddleButton == MouseButtonState.Released)
                                UpdateHotElement(tick);
                        }
                    }
                }

                if (_deviceLost || !_contextCreated)
                    PrepareForRender();

                if (_needLayout)
                    UpdateRootLayout();

                // Invalidations made up to this point, including during layout, are folded into
                // this frame. _nextDirty then stays true only while animations remain. With two
                // animations running, the next loop pass renders again, and once both finish,
                // frames stop until something invalidates.
                _contentUpdated |= _nextDirty;
                _nextDirty = _animations.Count > 0;

                // The resize flag is cleared before resizing. A successful resize forces a redraw
                // because the new buffers hold no content.
                if (_needResizeBuffers)
                {
                    _needResizeBuffers = false;
                    if (ResizeContent())
                        _contentUpdated = true;
                }

                if (_contentUpdated)
                {
                    // A failed EndDraw is treated as device loss, and PresentLoop then skips
                    // Present1 for this frame.
                    if (!DrawScene())
                        _deviceLost = true;
                }
            }
        }

        /// <summary>
        /// Discards everything after a loss, then recreates the device resources if none exist. A
        /// full draw is forced because fresh buffers start blank.
        /// </summary>
        private void PrepareForRender()
        {
            if (_deviceLost)
                DiscardDeviceResources();

            if (!_contextCreated)
            {
                CreateDeviceResources();
                _contentUpdated = true;
            }
        }

        /// <summary>
        /// Repeats layout while a pass requests another one, and throws on the eleventh pass
        /// (iteration 10). The root is sized only when a resize is pending. At DpiK 1, a RenderSize
        /// of 200x100 with MinWidth 300 yields empty bounds. An unchanged pixel size re-lays out in
        /// place. Otherwise Layout may adjust w and h, and the adjusted values become the root
        /// bounds.
        /// </summary>
        private void UpdateRootLayout()
        {
            int iteration = 0;
            DxRootElement root = _rootElement;
            while (_needLayout)
            {
                if (iteration == 10)
                    throw new DxLayoutException("Layout loop for DxControl exceeded 10 iterations.");

                _needLayout = false;
                if (!root.Visible)
                    return;
                if (_needResizeRootElement)
                {
                    _needResizeRootElement = false;
                    var rs = RenderSize;
                    float w = (int)(rs.Width * DxConst.DpiK + 0.5);
                    float h = (int)(rs.Height * DxConst.DpiK + 0.5);
                    if (w < DxTool.FixTo1(root.MinWidth * DxConst.DpiK) || h < DxTool.FixTo1(root.MinHeight * DxConst.DpiK))
                        root.SetBoundsEmpty();
                    else if (root.PixelWidth == w && root.PixelHeight == h)
                        root.Layout(DxConst.DpiK);
                    else
                    {
                        root.Layout(ref w, ref h, DxConst.DpiK);
                        root.Bounds = new RectF(w, h);
                    }
                }
                else if (!root.EmptyBounds)
                    root.Layout(DxConst.DpiK);
                // NotifyLayoutCompleted receives the zero-based pass index, and it can request
                // more layout through the hot element update.
                if (root.LayoutCompleted())
                    NotifyLayoutCompleted(iteration);
                iteration++;
            }
        }

        /// <summary>
        /// Returns false when the rounded pixel size equals the buffer size. Otherwise the target
        /// is detached first, because DXGI ResizeBuffers requires every back buffer reference to be
        /// released. A buffer count of 0 keeps the existing count, and a new target bitmap is then
        /// bound.
        /// </summary>
        private bool ResizeContent()
        {
            var rs = RenderSize;
            int w = (int)(rs.Width * DxConst.DpiK + 0.5);
            int h = (int)(rs.Height * DxConst.DpiK + 0.5);
            if (_vpWidth == w && _vpHeight == h)
                return false;

            _vpWidth = w;
            _vpHeight = h;

            _d2dContext.SetTarget(null);
            var flags = !TouchProcessor.IsWindows8 ? SwapChainFlags.GdiCompatible : 0;
            _swapChain.ResizeBuffers(0, w, h, Format.B8G8R8A8_UNorm, flags);

            var dxgiBackBuffer = _swapChain.GetBuffer<Util.DX.DXGI.Surface2>(0);
            var d2dTarget = _d2dContext.CreateBitmap1FromDxgiSurface(dxgiBackBuffer, _bmpPropsOutput);
            dxgiBackBuffer.Dispose();

            _d2dContext.SetTarget(d2dTarget);
            d2dTarget.Dispose();

            return true;
        }

        /// <summary>
        /// Clears to the background color and renders the root at the origin within its bounds. A
        /// root with empty bounds leaves only the cleared background. EndDraw's result is returned
        /// so the caller can detect device loss.
        /// </summary>
        private bool DrawScene()
        {
            var rt = _d2dContext;
            rt.BeginDraw();
            rt.Clear(_backColor);

            var root = _rootElement;
            if (!root.EmptyBounds)
                root.Render(0, 0, root.Bounds);

            return rt.EndDraw(true);
        }
        #endregion

        #region Touch and Mouse Servicies

        /// <summary>
        /// The touch processor's hit test, working in pixel coordinates. It returns the nearest
        /// capturable ancestor that implements ITouchDestination. Any other point inside the root
        /// resolves to the host itself, and a point outside the root returns null.
        /// </summary>
        private ITouchDestination TouchHitTest(int x, int y)
        {
            if (!_rootElement.EmptyBounds && _rootElement.Bounds.Contains(x, y))
            {
                _hitTestFromTouch = true;
                var element = _rootElement.HitTest(x, y);
                _hitTestFromTouch = false;
                while (element != null)
                {
                    var dest = element as ITouchDestination;
                    if (dest != null && element.CanCapture)
                        return dest;
                    element = element.Parent;
                }
                return this;
            }
            return null;
        }

        /// <summary>
        /// Each touch processor event is forwarded to an internal virtual, so derived hosts can
        /// override the touch behaviour.
        /// </summary>
        private void TouchProcessor_Touch(object sender, TouchEventArgs e)
        {
            OnTouch(e);
        }

        private void TouchProcessor_QueryStatus(object sender, QueryStatusEventArgs e)
        {
            OnQueryStatus(e);
        }

        private void TouchProcessor_Tap(object sender, TouchEventArgs e)
        {
            OnTap(e);
        }

        private void TouchProcessor_SecondaryTap(object sender, TouchEventArgs e)
        {
            OnSecondaryTap(e);
        }

        private void TouchProcessor_MissedTap(object sender, TouchEventArgs e)
        {
            OnMissedTap(e);
        }

        private void TouchProcessor_DoubleTap(object sender, TouchEventArgs e)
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
        /// A touch down stops any mouse pan and is otherwise ignored while panning or while an
        /// element holds capture. On Windows 8 and later it takes keyboard focus and clears hover.
        /// The nearest capturable element is captured and receives Pressed in its own coordinates.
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
            long tick = TouchProcessor.GetTimestamp();
            Interlocked.Exchange(ref _lastTick, tick);
            if (TouchProcessor.IsWindows8)
            {
                EnsureHasFocus();
                if (_hotElement != null)
                    _hotElement.Hot = false;
            }
            _hitTestFromTouch = true;
            DxElement current = _rootElement.HitTest(e.X, e.Y);
            _hitTestFromTouch = false;
            while (current != null && !current.CanCapture)
                current = current.Parent;

            if (current != null)
            {
                current.Capture = true;
                RectF rel;
                GetElementBounds(current, false, out rel);
                DxPointerEventArgs de = new DxPointerEventArgs(DxPointerDeviceType.Touch, e.X, e.Y, tick, true, false);
                de.EventType = DxPointerEventType.Pressed;
                de.X = e.X - rel.Left;
                de.Y = e.Y - rel.Top;
                current.OnPointerEvent(de);
            }
        }

        /// <summary>
        /// Routes a press-and-hold query to the capture element, or to the nearest capturable
        /// element under the point. The element's AllowPressAndHold answer is copied back. Before
        /// Windows 8, a finger (not a pen) also takes focus and clears hover.
        /// </summary>
        internal virtual void OnQueryStatus(QueryStatusEventArgs e)
        {
            long tick = TouchProcessor.GetTimestamp();
            Interlocked.Exchange(ref _lastTick, tick);

            if (!e.FromPen && !TouchProcessor.IsWindows8)
            {
                EnsureHasFocus();
                if (_hotElement != null)
                    _hotElement.Hot = false;
            }
            var current = _captureElement;
            bool hasCapture = true;
            if (current == null)
            {
                _hitTestFromTouch = !e.FromPen;
                current = _rootElement.HitTest(e.X, e.Y);
                _hitTestFromTouch = false;
                while (current != null && !current.CanCapture)
                    current = current.Parent;
                hasCapture = false;
            }
            if (current != null)
            {
                RectF rel;
                GetElementBounds(current, false, out rel);
                DxPointerEventArgs de = new DxPointerEventArgs(e.FromPen ? DxPointerDeviceType.Pen : DxPointerDeviceType.Touch, e.X, e.Y, tick, hasCapture, false);
                de.EventType = DxPointerEventType.QueryStatus;
                de.X = e.X - rel.Left;
                de.Y = e.Y - rel.Top;
                current.OnPointerEvent(de);
                e.AllowPressAndHold = de.AllowPressAndHold;
            }
        }

        /// <summary>
        /// A tap on the captured element becomes Released, capture release and then Clicked.
        /// Coordinates are computed once before capture ends, and Handled is reset so the Clicked
        /// event is judged on its own.
        /// </summary>
        internal virtual void OnTap(TouchEventArgs e)
        {
            var current = _captureElement;
            if (current != null)
            {
                RectF rel;
                long tick = TouchProcessor.GetTimestamp();
                Interlocked.Exchange(ref _lastTick, tick);

                GetElementBounds(current, false, out rel);
                float x = e.X - rel.Left;
                float y = e.Y - rel.Top;

                DxPointerEventArgs de = new DxPointerEventArgs(DxPointerDeviceType.Touch, e.X, e.Y, tick, true, false);
                de.EventType = DxPointerEventType.Released;
                de.X = x; de.Y = y;
                current.OnPointerEvent(de);
                current.Capture = false;

                de.EventType = DxPointerEventType.Clicked;
                de.X = x; de.Y = y;
                de.Handled = false;
                current.OnPointerEvent(de);
            }
        }

        /// <summary>
        /// Like OnTap, but the click is sent with a fresh argument object whose last two
        /// constructor flags are swapped compared with the Released event.
        /// </summary>
        internal virtual void OnSecondaryTap(TouchEventArgs e)
        {
            var current = _captureElement;
            if (current != null)
            {
                RectF rel;
                long tick = TouchProcessor.GetTimestamp();
                Interlocked.Exchange(ref _lastTick, tick);

                GetElementBounds(current, false, out rel);
                float x = e.X - rel.Left;
                float y = e.Y - rel.Top;

                DxPointerEventArgs de = new DxPointerEventArgs(DxPointerDeviceType.Touch, e.X, e.Y, tick, true, false);
                de.EventType = DxPointerEventType.Released;
                de.X = x; de.Y = y;
                current.OnPointerEvent(de);
                current.Capture = false;

                de = new DxPointerEventArgs(DxPointerDeviceType.Touch, e.X, e.Y, tick, false, true);
                de.EventType = DxPointerEventType.Clicked;
                de.X = x; de.Y = y;
                current.OnPointerEvent(de);
            }
        }

        /// <summary>
        /// A touch that ends without a tap only releases the captured element, and no click event
        /// follows.
        /// </summary>
        internal virtual void OnMissedTap(TouchEventArgs e)
        {
            var current = _captureElement;
            if (current != null)
            {
                RectF rel;
                long tick = TouchProcessor.GetTimestamp();
                Interlocked.Exchange(ref _lastTick, tick);

                GetElementBounds(current, false, out rel);
                DxPointerEventArgs de = new DxPointerEventArgs(DxPointerDeviceType.Touch, e.X, e.Y, tick, true, false);
                de.EventType = DxPointerEventType.Released;
                de.X = e.X - rel.Left;
                de.Y = e.Y - rel.Top;
                current.OnPointerEvent(de);
                current.Capture = false;
            }
        }

        /// <summary>
        /// Same sequence as OnTap, ending with DoubleClicked instead of Clicked.
        /// </summary>
        internal virtual void OnDoubleTap(TouchEventArgs e)
        {
            var current = _captureElement;
            if (current != null)
            {
                RectF rel;
                long tick = TouchProcessor.GetTimestamp();
                Interlocked.Exchange(ref _lastTick, tick);

                GetElementBounds(current, false, out rel);
                float x = e.X - rel.Left;
                float y = e.Y - rel.Top;

                DxPointerEventArgs de = new DxPointerEventArgs(DxPointerDeviceType.Touch, e.X, e.Y, tick, true, false);
                de.EventType = DxPointerEventType.Released;
                de.X = x; de.Y = y;
                current.OnPointerEvent(de);
                current.Capture = false;

                de.EventType = DxPointerEventType.DoubleClicked;
                de.X = x; de.Y = y;
                de.Handled = false;
                current.OnPointerEvent(de);
            }
        }

        /// <summary>
        /// Converts the origin to pixels and walks up from the hit element to the first
        /// DxScrollViewer that allows vertical, horizontal or zoom manipulation. The touch
        /// configuration is set for that viewer, and its starting offsets and zoom are recorded. If
        /// no viewer qualifies, no viewer is selected and later steps do nothing.
        /// </summary>
        internal virtual void OnStartManipulation(TouchManipulation mp)
        {
            var x = mp.OriginX * DxConst.DpiK;
            var y = mp.OriginY * DxConst.DpiK;
            _hitTestFromTouch = true;
            var el = _rootElement.HitTest(x, y);
            _hitTestFromTouch = false;
            while (el != null)
            {
                DxScrollViewer sv = el as DxScrollViewer;
                if (sv != null)
                {
                    Manipulations m = Manipulations.None;
                    if (sv.VerticalScrollEnabled)
                        m |= Manipulations.TranslateY;
                    if (sv.HorizontalScrollEnabled)
                        m |= Manipulations.TranslateX;
                    if (sv.ZoomingEnabled)
                        m |= Manipulations.Scale;
                    if (m != Manipulations.None)
                    {
                        TouchConfiguration c = mp.Configuration;
                        c.AllowPanningFeedback = sv.AllowPanningFeedback;
                        c.SupportedManipulations = m;
                        c.TranslationDeceleration = 0.005f; // half of default
                        c.UseRails = false;

                        _lastOffsetX = sv.PixelHorizontalOffset;
                        _lastOffsetY = sv.PixelVerticalOffset;
                        _lastZoomFactor = sv.ZoomFactor;
                        _lastScale = 1;
                        _inActiveZoomMode = false;
                        _manipulatedSV = sv;
                        break;
                    }
                }
                el = el.Parent;
            }
        }

        /// <summary>
        /// At the end, double buffering is restored if zoom ran, and the target is cleared. While
        /// the manipulation runs, a changed cumulative scale zooms around the first zoom origin, so
        /// a start factor of 1.5 with scale 2 gives 3. Once zoom starts, panning stays off until
        /// the manipulation ends.
        /// </summary>
        internal virtual void OnProcessManipulation(TouchManipulation mp)
        {
            if (mp.End)
            {
                if (_inActiveZoomMode)
                {
                    // Restore double-buffering
                    _inActiveZoomMode = false;
                    _manipulatedSV.DoubleBuffered = _svDoubleBuffered;
                }
                _manipulatedSV = null;
            }
            else if (_manipulatedSV != null)
            {
                var sv = _manipulatedSV;

                if (sv.ZoomingEnabled && _lastScale != mp.Transform.Scale)
                {
                    _lastScale = mp.Transform.Scale;
                    RectF relBounds;
                    if (GetElementBounds(sv, false, out relBounds))
                    {
                        if (!_inActiveZoomMode)
                        {
                            _svDoubleBuffered = sv.DoubleBuffered;
                            sv.DoubleBuffered = false; // Should not make difference, but in fact it saves some computing power

                            _lastOffsetX = mp.OriginX * DxConst.DpiK;
                            _lastOffsetY = mp.OriginY * DxConst.DpiK;
                            _inActiveZoomMode = true;
                        }
                        sv.SetZoomFactor(_lastZoomFactor * _lastScale, _lastOffsetX, _lastOffsetY, ref relBounds);
                    }
                }

                // Pan can go both during inertia and after. Since pan is disabled during zoom, overpanning only depends on whether sv is at limit position. 
                if (!_inActiveZoomMode)
                {
                    // New offset equals the start offset minus the translation in pixels. For
                    // example, from 100 with a 30 px drag the target is 70. If the viewer clamps
                    // to 80, an overpan of 10 is reported back for boundary feedback.
                    if (sv.VerticalScrollEnabled)
                    {
                        float oldPos = _lastOffsetY - mp.Transform.TranslationY * DxConst.DpiK;
                        sv.SetPixelVerticalOffset(oldPos);
                        mp.OverpanOffsetY = DxTool.Round(sv.PixelVerticalOffset - oldPos);
                    }
                    if (sv.HorizontalScrollEnabled)
                    {
                        float tmp = mp.Transform.TranslationX * DxConst.DpiK;
                        // In right-to-left layout the horizontal translation is added instead, and
                        // the overpan sign is flipped to match.
                        if (!_rootElement.RightToLeft)
                        {
                            float oldPos = _lastOffsetX - tmp;
                            sv.SetPixelHorizontalOffset(oldPos);
                            mp.OverpanOffsetX = DxTool.Round(sv.PixelHorizontalOffset - oldPos);
                        }
                        else
                        {
                            float oldPos = _lastOffsetX + tmp;
                            sv.SetPixelHorizontalOffset(oldPos);
                            mp.OverpanOffsetX = DxTool.Round(oldPos - sv.PixelHorizontalOffset);
                        }
                    }
                }
            }
        }
        #endregion

        #region miscellaneous stuff

        /// <summary>
        /// Cursor priority is the wait cursor, then any pan cursor, then the hot element's cursor,
        /// then the arrow. Pan cursor values not listed in the switch fall through to the element
        /// cursor.
        /// </summary>
        private DxCursor DetectCurrentCursor()
        {
            if (_useWaitCursor)
                return DxCursor.Wait;
            switch (_panCursor)
            {
                case DxPanCursor.NoMove2D: return DxCursor.NoMove2D;
                case DxPanCursor.NoMoveHorizotal: return DxCursor.NoMoveHorizotal;
                case DxPanCursor.NoMoveVertical: return DxCursor.NoMoveVertical;
                case DxPanCursor.PanEast: return DxCursor.PanEast;
                case DxPanCursor.PanNE: return DxCursor.PanNE;
                case DxPanCursor.PanNorth: return DxCursor.PanNorth;
                case DxPanCursor.PanNW: return DxCursor.PanNW;
                case DxPanCursor.PanSE: return DxCursor.PanSE;
                case DxPanCursor.PanSouth: return DxCursor.PanSouth;
                case DxPanCursor.PanSW: return DxCursor.PanSW;
                case DxPanCursor.PanWest: return DxCursor.PanWest;
            }
            var element = HotElement;
            return element == null ? DxCursor.Arrow : element.Cursor;
        }

        private void ToolTipTimer_Tick(object sender, EventArgs e)
        {
            HideToolTip();
        }

        /// <summary>
        /// Acts only if a tooltip was opened by the hover handler: it stops the timer and closes
        /// the WPF ToolTip when one is assigned.
        /// </summary>
        internal void HideToolTip()
        {
            if (_ttTimerStarted)
            {
                _ttTimerStarted = false;
                _tooltipTimer.Stop();
                var tt = ToolTip as ToolTip;
                if (tt != null)
                    tt.IsOpen = false;
            }
        }

        /// <summary>
        /// Opens the tooltip only when the ToolTip property holds a ToolTip and a hover was
        /// requested. The pending text is published through ToolTipText first and the close timer
        /// started. The hover request is consumed either way, so each request yields at most one
        /// tooltip.
        /// </summary>
        private void HandleMouseHover(ref DxWin32.Message m)
        {
            var tt = ToolTip as ToolTip;
            if (tt != null && _subscribedToHover)
            {
                tt.PlacementTarget = this;
                SetValue(ToolTipTextProperty, _lastToolTip);
                _ttTimerStarted = true;
                _tooltipTimer.Start();
                tt.IsOpen = true;
            }
            _subscribedToHover = false;
            m.Result = IntPtr.Zero;
        }

        /// <summary>
        /// Leaving the window clears hover, closes the tooltip, resets the tracking state and then
        /// calls the derived hook.
        /// </summary>
        private void HandleMouseLeave(ref DxWin32.Message m)
        {
            if (_hotElement != null)
                _hotElement.Hot = false;
            HideToolTip();
            _subscribedToHover = false;
            _mouseInWindow = false;
            NotifyMouseLeave();
            m.Result = IntPtr.Zero;
        }

        /// <summary>
        /// While panning, moves only update the pan animation and cursor, and the first move after
        /// a pan mouse up takes capture. Otherwise moves are dropped during inertia, when the touch
        /// processor attributes them to touch, or when the position has not changed. The capture
        /// element receives moves even outside its bounds.
        /// </summary>
        private void HandleMouseMove(ref DxWin32.Message m)
        {
            long tick = TouchProcessor.GetTimestamp();
            Interlocked.Exchange(ref _lastTick, tick);

            var de = new DxPointerEventArgs(tick, ref m);
            int clientX = de.ClientX;
            int clientY = de.ClientY;
            m.Result = IntPtr.Zero;
            if (_panScrollViewer != null)
            {
                _panCursor = _panScrollViewer.UpdatePanAnimation(clientX, clientY);
                if (_panCursor >= DxPanCursor.PanEast)
                    _stopPanningOnMouseUp = true;
                if (_activateCapture)
                {
                    _panCapture = true;
                    _activateCapture = false;
                    DxWin32.SetCapture(m.HWnd);
                }
                return;
            }
            if (_tp.InertiaIsRunning || _tp.GuessFromTouch(null, null, tick) || _lastX == clientX && _lastY == clientY)
                return;

            _lastX = clientX;
            _lastY = clientY;

            DxElement current = _captureElement;
            if (current == null)
            {
                _hitTestFromTouch = false;
                current = _rootElement.HitTest(clientX, clientY);
            }

            if (current != null)
            {
                bool cap = _mouseInWindow;
                _mouseInWindow = true;
                if (_captureElement == null)
                    current.Hot = true;

                RectF rel;
                GetElementBounds(current, false, out rel);

                de.EventType = DxPointerEventType.Moved;
                de.X = clientX - rel.Left;
                de.Y = clientY - rel.Top;
                current.OnPointerEvent(de);
                UpdateHotToolTip();

                // On the first move over an element after entering the window, leave tracking is
                // requested so that WM_MOUSELEAVE clears hover later.
                if (!cap && !_subscribedToHover)
                {
                    DxWin32.TRACKMOUSEEVENT tme = DxWin32.TRACKMOUSEEVENT.CreateInitializedLeave(m.HWnd);
                    DxWin32.TrackMouseEvent(ref tme);
                }
            }
            else if (_hotElement != null)
                _hotElement.Hot = false;
        }

        /// <summary>
        /// Synthesizes a Moved event at the current cursor position. It is used after layout, when
        /// a scroll animation ends and after mouse up. It does nothing while an element holds
        /// capture or a pan is active.
        /// </summary>
        private void UpdateHotElement(long tick)
        {
            if (_captureElement != null || _panScrollViewer != null)
                return;

            var c = DxWin32.GetCursorPosition();
            DxWin32.PointToClient(_hWnd, ref c);

            _lastX = c.X;
            _lastY = c.Y;
            _hitTestFromTouch = false;
            var current = _rootElement.HitTest(c.X, c.Y);
            if (current != null)
            {
                current.Hot = true;

                RectF rel;
                GetElementBounds(current, false, out rel);
                DxPointerEventArgs de = new DxPointerEventArgs(DxPointerDeviceType.Mouse, c.X, c.Y, tick, false, false);
                de.EventType = DxPointerEventType.Moved;
                de.X = c.X - rel.Left;
                de.Y = c.Y - rel.Top;
                current.OnPointerEvent(de);
                UpdateHotToolTip();
                UpdateCursor();
            }
            else if (_hotElement != null)
                _hotElement.Hot = false;
        }

        /// <summary>
        /// Losing Win32 capture during a captured pan ends the pan.
        /// </summary>
        private void HandleCaptureChanged(ref DxWin32.Message m)
        {
            if (_panCapture && _panScrollViewer != null)
            {
                _panCapture = false;
                _panScrollViewer.StopPanning();
            }
            m.Result = IntPtr.Zero;
        }

        /// <summary>
        /// The wheel goes to the pan viewer while panning, otherwise to the hot element without a
        /// new hit test. The zero result is set only when the element handles it.
        /// </summary>
        private void HandleMouseWheel(ref DxWin32.Message m)
        {
            long tick = TouchProcessor.GetTimestamp();
            Interlocked.Exchange(ref _lastTick, tick);

            DxElement element = _panScrollViewer;
            if (element == null)
                element = _hotElement;
            if (element != null)
            {
                RectF rel;
                GetElementBounds(element, false, out rel);
                DxPointerEventArgs de = new DxPointerEventArgs(tick, ref m);
                de.EventType = DxPointerEventType.WheelChanged;
                de.X = de.ClientX - rel.Left;
                de.Y = de.ClientY - rel.Top;
                element.OnPointerEvent(de);
                if (de.Handled)
                    m.Result = IntPtr.Zero;
            }
        }

        /// <summary>
        /// A press during panning only arms stopping at mouse up. Presses the touch processor
        /// attributes to touch are ignored. Without capture, the hit element becomes hot and the
        /// nearest capturable ancestor takes capture. If none qualifies, no Pressed event is sent.
        /// </summary>
        private void HandleMouseDown(ref DxWin32.Message m, bool doubleClicked)
        {
            long tick = TouchProcessor.GetTimestamp();
            Interlocked.Exchange(ref _lastTick, tick);

            var de = new DxPointerEventArgs(tick, ref m);
            _doubleClicked = false;
            int clientX = de.ClientX;
            int clientY = de.ClientY;
            int mkFlags = de.MKFlags;
            m.Result = IntPtr.Zero;

            if (_panScrollViewer != null)
            {
                _stopPanningOnMouseUp = true;
                return;
            }

            if (_tp.GuessFromTouch(clientX, clientY, tick))
                return;

            _lastX = clientX;
            _lastY = clientY;

            DxElement current = _captureElement;
            if (current == null)
            {
                _hitTestFromTouch = false;
                current = _rootElement.HitTest(clientX, clientY);
                if (current != null)
                {
                    current.Hot = true;
                    while (current != null)
                    {
                        if (current.CanCapture)
                        {
                            current.Capture = true;
                            // Windows capture results in a weird effect with touch-enhanced scrolling and zooming,
                            // so we don't use it for middle-button scrolling.
                            if (!de.MiddleButton)
                                DxWin32.SetCapture(m.HWnd);
                            break;
                        }
                        current = current.Parent;
                    }
                }
                else if (_hotElement != null)
                    _hotElement.Hot = false;
            }
            else
            {
                // A second button pressed while an element already holds capture first sends it
                // Released, with the previous press's flags, before the new Pressed.
                RectF rel;
                GetElementBounds(current, false, out rel);
                de.MKFlags = _lastMKFlags;
                de.EventType = DxPointerEventType.Released;
                de.X = clientX - rel.Left;
                de.Y = clientY - rel.Top;
                current.OnPointerEvent(de);
            }

            if (current != null)
            {
                RectF rel;
                GetElementBounds(current, false, out rel);
                de.MKFlags = mkFlags; // changes between Down and Up
                _lastMKFlags = mkFlags;
                de.EventType = DxPointerEventType.Pressed;
                de.X = clientX - rel.Left;
                de.Y = clientY - rel.Top;
                de.Handled = false;
                // Double-click messages mark the press with Clicks = 2 and remember it, so the
                // matching mouse up raises DoubleClicked.
                if (doubleClicked)
                {
                    _doubleClicked = true;
                    de.Clicks = 2;
                }
                current.OnPointerEvent(de);
                _pressedInMouseDown = current.Pressed;
                UpdateCursor();
            }
        }

        private void HandleMouseUp(ref DxWin32.Message m)
        {
            long tick = TouchProcessor.GetTimestamp();
            Interlocked.Exchange(ref _lastTick, tick);

            var de = new DxPointerEventArgs(tick, ref m);
            bool doubleClicked = _doubleClicked;
            _doubleClicked = false;
            int clientX = de.ClientX;
            int clientY = de.ClientY;
            m.Result = IntPtr.Zero;

            if (_rootElement == null) // Point hit in between Close and dispose call is possible
                return;

            // In pan mode, mouse up either ends the pan or arms capture activation for the next
            // move.
            if (_panScrollViewer != null)
            {
                if (_stopPanningOnMouseUp)
                    _panScrollViewer.StopPanning();
                else
                {
                    _activateCapture = true;
                    _panCapture = false;
                }
                return;
            }

            if (_tp.GuessFromTouch(clientX, clientY, tick))
                return;

            _lastX = clientX;
            _lastY = clientY;

            var current = _captureElement;
            if (current != null)
            {
                RectF rel;
                GetElementBounds(current, false, out rel);
                float x = clientX - rel.Left;
                float y = clientY - rel.Top;

                // Raises a click unless the element was pressed at mouse down and no longer is. An
                // element that never reports Pressed therefore always gets a click, while one that
                // cleared Pressed after the pointer left gets none.
                bool clicked = !_pressedInMouseDown || current.Pressed;
                de.EventType = DxPointerEventType.Released;
                de.X = x;
                de.Y = y;
                if (doubleClicked)
                    de.Clicks = 2;
                current.OnPointerEvent(de);
                current.Capture = false;
                if (!de.MiddleButton)   // see above
                    DxWin32.ReleaseCapture();

                if (clicked)
                {
                    if (!doubleClicked)
                        de.EventType = DxPointerEventType.Clicked;
                    else
                    {
                        de.EventType = DxPointerEventType.DoubleClicked;
                        de.Clicks = 2;
                    }
                    de.X = x;
                    de.Y = y;
                    de.Handled = false;
                    current.OnPointerEvent(de);
                }
                // After capture ends, hover is recomputed, because the element under the cursor
                // may differ from the one that held capture.
                UpdateHotElement(tick);
            }
        }
        #endregion

        #region Focus handling

        /// <summary>
        /// When overridden, moves the focus to the first element, or to the last one
        /// if <paramref name="last"/> is true. The base implementation focuses nothing.
        /// </summary>
        /// <param name="last">Last / first element to focus in the direction of traversal.</param>
        /// <returns><c>True</c> if some element gonna be focused, otherwise <c>False</c>.</returns>
        public virtual bool FocusFirstElement(bool last)
        {
            return false;
        }

        /// <summary>
        /// When overridden, moves the focus to the next (or previous) element relative to the
        /// currently focused one. The base implementation focuses nothing.
        /// </summary>
        /// <param name="previous"></param>
        public virtual bool FocusNextElement(bool previous)
        {
            return false;
        }

        /// <summary>
        /// On Win32 focus, a previously focused element is refocused if it is still attached to a
        /// parent and belongs to this host. Otherwise the first element is focused, and only when
        /// nothing is focused yet.
        /// </summary>
        private void HandleSetFocus(ref DxWin32.Message m)
        {
            // Save to handle it after a focus lost
            var weak = _lastFocusedElement;
            _lastFocusedElement = null;

            if (FocusedElement == null)
            {
                bool setFocus = false;
                if (weak != null)
                {
                    DxElement prev = weak.Target as DxElement;
                    if (prev != null && prev.Parent != null && prev.HostControl == this)
                    {
                        prev.Focus();
                        setFocus = true;
                    }
                }
                if (!setFocus)
                    FocusFirstElement(false);
            }

            m.Result = IntPtr.Zero;
        }

        /// <summary>
        /// Focus leaving the window records the focused element weakly and unfocuses it, so the
        /// next WM_SETFOCUS can restore it.
        /// </summary>
        private void HandleKillFocus(ref DxWin32.Message m)
        {
            if (FocusedElement != null)
            {
                _lastFocusedElement = new WeakReference(FocusedElement);
                FocusedElement.Focused = false;
            }
            m.Result = IntPtr.Zero;
        }
        #endregion

        #region IKeyboardInputSink implementation

        /// <summary>
        /// Invoked when this element is either tabbed into by the user or receives programmatic focus via <see cref="M:System.Windows.Input.Keyboard.Focus(System.Windows.IInputElement)" /> and has at least one tab stop.
        /// </summary>
        /// <param name="request">A request to traverse focus from one control to the next.</param>
        /// <returns>
        /// true measure control successfully focused.
        /// </returns>
        protected override bool TabIntoCore(TraversalRequest request)
        {
            // Tabbing in backwards (Shift+Tab) starts at the last element, and tabbing forwards
            // starts at the first.
            return FocusFirstElement(request.FocusNavigationDirection == FocusNavigationDirection.Previous);
        }

        /// <summary>
        /// Determines whether this element tabs on TAB.
        /// </summary>
        /// <param name="msg">It is WM_KEYDOWN and VK_TAB.</param>
        /// <param name="modifiers">The state of the modifiers.</param>
        /// <returns>
        ///   <c>true</c> if is process handles class TAB. If <c>false</c>, navigates between controls.
        /// </returns>
        protected override bool TranslateAcceleratorCore(ref System.Windows.Interop.MSG msg, ModifierKeys modifiers)
        {
            // Tab moves focus within the element tree. When no further element exists, focus is
            // handed to the keyboard input site in the same direction. The method returns false in
            // every case.
            if (msg.message == 0x0100 /* WM_KEYDOWN */ && msg.wParam == (IntPtr)0x09 /* VK_TAB */)
            {
                if ((modifiers & ModifierKeys.Shift) != 0)
                {
                    if (!FocusNextElement(true))
                    {
                        TraversalRequest tRequest = new TraversalRequest(FocusNavigationDirection.Previous);
                        ((IKeyboardInputSink)this).KeyboardInputSite.OnNoMoreTabStops(tRequest);
                    }
                }
                else if (!FocusNextElement(false))
                {
                    TraversalRequest tRequest = new TraversalRequest(FocusNavigationDirection.Next);
                    ((IKeyboardInputSink)this).KeyboardInputSite.OnNoMoreTabStops(tRequest);
                }
            }

            // otheral TAB will be processed by WM_KEYDOWN.
            return false;
        }
        #endregion

        #region WndProc Message Handlers

        /// <summary>
        /// Process a character based on the current keyboard input language.
        /// </summary>
        /// <param name="msg">The MSG structure to be translated and dispatched.</param>
        /// <param name="modifiers">One or more of the ModifierKeys values indicating the state of the modifier keys (SHIFT, CTRL, or ALT).</param>
        /// <returns>
        /// true if the message was translated and dispatched; otherwise, false.
        /// </returns>
        protected override bool TranslateCharCore(ref System.Windows.Interop.MSG msg, ModifierKeys modifiers)
        {
            // WM_CHAR goes to the focused element. Only a handled character stops base processing.
            if (msg.message == 0x0102 /* WM_CHAR */)
            {
                DxElement element = FocusedElement;
                if (element != null)
                {
                    DxKeyCharEventArgs e = new DxKeyCharEventArgs((char)msg.wParam.ToInt64());
                    element.OnKeyChar(e);
                    if (e.Handled)
                        return true;
                }
            }
            return base.TranslateCharCore(ref msg, modifiers);
        }

        /// <summary>
        /// Is called when the OnKeyDown event reaches this element in its route.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Any key press stops a pan. Keys reach the focused element only if no one handled
            // them earlier and focus is within this host.
            if (_panScrollViewer != null)
                _panScrollViewer.StopPanning();
            if (!e.Handled && HasFocusWithinCore())
            {
                DxElement element = FocusedElement;
                if (element != null)
                {
                    DxKeyEventArgs dxe = new DxKeyEventArgs(e, Keyboard.Modifiers);
                    element.OnKeyDown(dxe);
                    if (dxe.Handled)
                    {
                        e.Handled = true;
                        return;
                    }
                }
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Is called when the OnKeyUp event reaches this element in its route.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Key releases follow the same route as key presses, except that panning is not
            // affected.
            if (!e.Handled && HasFocusWithinCore())
            {
                DxElement element = FocusedElement;
                if (element != null)
                {
                    DxKeyEventArgs dxe = new DxKeyEventArgs(e, Keyboard.Modifiers);
                    element.OnKeyUp(dxe);
                    if (dxe.Handled)
                    {
                        e.Handled = true;
                        return;
                    }
                }
            }
            base.OnKeyUp(e);
        }
        #endregion
    }
}
