using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.DXGI;
using C1.Util.DX.WIC;
using C1.Util.Win;
using C1.Win.FlexReport.FlexDesigner;
using C1.Win.Touch;
using AlphaMode = C1.Util.DX.Direct2D.AlphaMode;
using Device = C1.Util.DX.Direct2D.Device;
using Factory = C1.Util.DX.DirectWrite.Factory;
using Factory1 = C1.Util.DX.Direct2D.Factory1;
using PixelFormat = C1.Util.DX.Direct2D.PixelFormat;
using Rectangle = System.Drawing.Rectangle;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Class <see cref="DxControlBase"/> serves as Direct2D context provider to a <see cref="DxControlBase"/> descendants.
	/// </summary>
	[ToolboxItem(false)]
	public partial class DxControlBase : Control
    {
        #region Constants
        /// <summary>
        /// Left padding is wider than the other sides, so content starts 40 px in from the left
        /// edge and 10 px in from the others.
        /// </summary>
        private static readonly Padding c_defaultPadding = new Padding(40, 10, 10, 10);
        #endregion Constants

        #region Fields
        private int _vpWidth;
        private int _vpHeight;
		private Padding _padding;
        private bool _contentResized;
		private bool _nextRedrawAll;
		private bool _redrawAll;
		private bool _redrawContent;

        // Render thread and synchronization.
        private Thread _renderThread;
		/// <summary>
		/// Auto-reset event that wakes the render thread once for each Set; several Set calls made
		/// before the thread wakes still give a single frame.
		/// </summary>
		private EventWaitHandle _waitHandle;
		/// <summary>
		/// 0 means the loop runs, 1 means stop was requested by Dispose, and 2 means the loop has
		/// exited, as set in the finally block.
		/// </summary>
		private int _exitRenderLoop; // to be accessed via Interlocked
		private bool _canRender;
        /// <summary>
        /// Set when the window handle was recreated or presenting failed, so the next render
        /// discards and recreates the device resources.
        /// </summary>
        private bool _hWndUpdated;

		// Direct2D resources.
		private float _dpi = 96;
		private Factory1 _d2dFactory;
        private ImagingFactory2 _wicFactory;
        private Factory _dwFactory;
        private BitmapProperties1 _bmpPropsOutput;
		
        private Device _d2dDevice;
        private SwapChain1 _swapChain;
        private DeviceContext _d2dContext;
        private RectL _contentRect = RectL.Empty;

        /// <summary>
        /// Should be set to `true` in a derived class after all resources shoude have been recreated, e.g.
        /// in <see cref="CreateDeviceResources"/> implementation, it this method was overriden.
        /// </summary>
        protected bool _deviceResourcesCreated;
		#endregion

		#region Constructor
		/// <summary>
		/// Creates a new instance of the <see cref="DxControlBase"/> class.
		/// </summary>
		public DxControlBase()
		{
			// Set control styles.
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.ContainerControl, false);
			// Opaque and no double buffering, because the swap chain covers the whole client area
			// and GDI must not paint over it.
			SetStyle(ControlStyles.Opaque, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, false);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.Selectable, true);
			SetStyle(ControlStyles.UserPaint, true);

			// Set default sizes and padding.
			Bounds = new Rectangle(0, 0, 200, 200);
			// The base padding stays empty; this class keeps its own padding so that changing it
			// only moves ContentRect and never triggers a layout pass.
			base.Padding = Padding.Empty;
			_padding = c_defaultPadding;

			// Initialize factory.
			_d2dFactory = Factory1.Create(C1.Util.DX.Direct2D.FactoryType.SingleThreaded);
			// Without Direct2D support no resources are created, and OnPaint draws a text notice
			// instead of rendering.
			if (_d2dFactory.IsSupported) {
				CreateDeviceIndependentResources();
			}
        }
		#endregion Constructor

		#region Rendering support
		/// <summary>
		/// Prepare control for shutdown.
		/// </summary>
		protected void ShutDown()
		{
			_canRender = false;
			// Flush pending cross-thread Invoke calls so a render thread blocked in Invoke can
			// return.
			CompleteInvokes();
		}

		/// <summary>
		/// Releases all the resources used by this <see cref="DxControlBase"/>.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && _d2dFactory.IsSupported) {
				// Stop rendering & cleanup.
				if (_waitHandle != null) {
					_canRender = false;
					if (_renderThread != null) {
						// Ask the loop to stop, then Set the event so a thread waiting in WaitOne
						// wakes up and sees the flag.
						Interlocked.Exchange(ref _exitRenderLoop, 1);
						_waitHandle.Set(); // Send a stop signal.
						// Wait up to 20 ms for the render thread to return and if it doesn't, discard it.
						if (_renderThread != null && !_renderThread.Join(20)) {
							// The render thread may be blocked in Invoke waiting for this UI
							// thread; completing the queued callbacks lets it return.
							CompleteInvokes();
							// Wait additional 30 ms for the render thread to return and abandon it if it doesn't.
							_renderThread.Join(30);
						}
						_renderThread = null;
					}
					// Device resources go before the device-independent factories that created
					// them.
					if (_deviceResourcesCreated) {
						DiscardDeviceResources();
					}
					DiscardDeviceIndependentResource();
					_waitHandle.Dispose();
					_waitHandle = null;
				}
			}
			base.Dispose(disposing);
		}

		private void CompleteInvokes()
		{
            Queue queue = null;
            // Reads a private field of Control through reflection; if it is absent, nothing is
            // completed.
            FieldInfo fi = typeof(Control).GetField("threadCallbackList", BindingFlags.Instance | BindingFlags.NonPublic);
            if (fi != null)
            {
                queue = fi.GetValue(this) as Queue;
            }
            if (queue != null)
            {
                MethodInfo miComplete = null;
                while (queue.Count > 0)
                {
                    var o = queue.Dequeue();
                    // Every queued entry has the same type, so the method is looked up once and
                    // reused.
                    if (miComplete == null) miComplete = o.GetType().GetMethod("Complete", BindingFlags.Instance | BindingFlags.NonPublic);
                    if (miComplete != null) miComplete.Invoke(o, null);
                }
            }
        }

        /// <summary>
        /// Gets control background color to paint it before any custom painting on <see cref="DxControlBase"/> surface.
        /// </summary>
        protected virtual ColorF ControlBackColor
        {
            get { return ColorF.PowderBlue; }
        }
		
		/// <summary>
		/// Gets <see cref="Factory1"/> instance.
		/// </summary>
		protected Factory1 D2D1Factory1
		{
			get { return _d2dFactory; }
		}
		
		/// <summary>
		/// Gets <see cref="ImagingFactory2"/> instance.
		/// </summary>
		protected ImagingFactory2 WICImagingFactory2
		{
			get { return _wicFactory; }
		}

		/// <summary>
		/// Gets <see cref="Device"/> instance.
		/// </summary>
		protected Device D2DDevice
		{
			get { return _d2dDevice; }
		}

		/// <summary>
		/// Gets <see cref="Factory"/> instance.
		/// </summary>
		protected Factory DWFactory
		{
			get { return _dwFactory; }
		}

		/// <summary>
		/// Gets <see cref="C1.Util.DX.Direct2D.Factory"/> instance.
		/// </summary>
		protected C1.Util.DX.Direct2D.Factory D2DFactory
		{
			get { return _d2dFactory; }
		}

		/// <summary>
		/// Gets <see cref="BitmapProperties1"/> instance.
		/// </summary>
		protected BitmapProperties1 D2DBitmapProperties1
		{
			get { return _bmpPropsOutput; }
		}
		
		/// <summary>
		/// Gets <see cref="SwapChain1"/> instance.
		/// </summary>
		protected SwapChain1 DXGISwapChain1
		{
			get { return _swapChain; }
		}

		/// <summary>
		/// Gets <see cref="DeviceContext"/> instance.
		/// </summary>
		protected DeviceContext D2DDeviceContext
		{
			get { return _d2dContext; }
		}

		/// <summary>
		/// Gets current DPI value of the design surface.
		/// </summary>
		internal float Dpi
		{
			get { return _dpi; }
		}
		#endregion Rendering support

		#region Public members
		/// <summary>
		/// Gets or sets the distance, in pixels, between the edges of the control and their contents.
		/// <para>The contents of the <see cref="DxControlBase"/> is defined with <see cref="ContentRect"/> and will be redrawn when the values are changed.</para>
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Padding Padding
		{
			get { return _padding; }
			set
			{
				if (_padding != value)
				{
					_padding = value;
					_contentResized = true;
					InvalidateRT(true);
				}
			}
		}
		
		/// <summary>
		/// Gets content rectangle value.
		/// </summary>
		[Browsable(false)]
		public RectL ContentRect
		{
			get { return _contentRect; }
		}
		#endregion Public members

		#region Protected members
		private void CreateDeviceIndependentResources()
		{
            float dpix, dpiy;
			((C1.Util.DX.Direct2D.Factory)_d2dFactory).GetDesktopDpi(out dpix, out dpiy);
            // Average of horizontal and vertical desktop DPI, for example (96 + 120) / 2 = 108.
            _dpi = (dpix + dpiy) * 0.5f;

			// Create WIC factory.
			_wicFactory = ImagingFactory2.Create();

			// Create DirectWrite factory.
			_dwFactory = Factory.Create(C1.Util.DX.DirectWrite.FactoryType.Shared);

            var pixelFormat = new PixelFormat(Format.B8G8R8A8Unorm, AlphaMode.Ignore);
            // The target bitmap can only be drawn to and cannot be used as a drawing source.
            var options = BitmapOptions.Target | BitmapOptions.CannotDraw;
            if (!TouchProcessor.IsWindows8)
            {
                // Before Windows 8 the bitmap must be GDI compatible, which matches the
                // GdiCompatible swap chain flag used in ResizeContent.
                options |= BitmapOptions.GdiCompatible;
            }

            _bmpPropsOutput = new BitmapProperties1(pixelFormat, _dpi, _dpi, options);
		}

		private void DiscardDeviceIndependentResource()
		{
			DXUtil.Dispose(ref _wicFactory);
			DXUtil.Dispose(ref _dwFactory);
			// Disposed last because the device and the other factories depend on it.
			_d2dFactory.Dispose();
		}

		/// <summary>
		/// Discard <see cref="Device"/>, <see cref="DeviceContext"/> and <see cref="Bitmap1"/> resources.
		/// </summary>
		protected virtual void DiscardDeviceResources()
		{
			DXUtil.Dispose(ref _d2dContext);
			DXUtil.Dispose(ref _swapChain);
			DXUtil.Dispose(ref _d2dDevice);
			// Dispose order is context, then swap chain, then device, so each object is released
			// before the one it was created from.
			C1.Util.DX.DXUtil.FreeDisposedShadowPointers();

            _deviceResourcesCreated = false;
        }

        /// <summary>
        /// Method <see cref="ContentRectChanged"/> is invoked when <see cref="ContentRect"/> was changed and allows to control what to do.
        /// </summary>
        protected virtual void ContentRectChanged()
        {
        }

        private bool ResizeContent()
        {
            if (!_deviceResourcesCreated)
            {
                return false;
            }

            int width = Width;
			int height = Height;

			var oldRect = _contentRect;

			UpdateContentRect(width, height);
			// ContentRectChanged is called only for an actual change, but OnContentRectChanged is
			// raised on every update.
			if (_contentRect != oldRect)
			{
				ContentRectChanged();
			}

			// Same size means the swap chain buffers are kept; only the content rectangle may have
			// changed with the padding.
			if (_vpWidth == width && _vpHeight == height)	
			{
				return false;
			}

			_vpWidth = width;
			_vpHeight = height;

            // The context must drop its target bitmap first, because the swap chain cannot resize
            // its buffers while a bitmap still refers to them.
            _d2dContext.SetTarget(null);

            var flags = TouchProcessor.IsWindows8 ? SwapChainFlags.None : SwapChainFlags.GdiCompatible;
            // A buffer count of 0 keeps the current number of buffers.
            _swapChain.ResizeBuffers(0, width, height, Format.B8G8R8A8Unorm, flags);
            var surface = new Surface2(_swapChain.GetBuffer(0, DXUtil.GetGuidFromType(typeof(Surface2))));
			var bitmap1 = _d2dContext.CreateBitmap1FromDxgiSurface(surface, _bmpPropsOutput);
			surface.Dispose();

            _d2dContext.SetTarget(bitmap1);
			// The context holds its own reference to the target, so the local bitmap and surface
			// can be disposed here.
			bitmap1.Dispose();
            return true;
        }

		private  void UpdateContentRect(int w, int h)
		{
			// With padding 40,10,10,10 and a 200x200 control the rectangle is (40,10)-(190,190);
			// the clamps keep Right and Bottom at 0 or above.
			_contentRect = new RectL
			{
				Left = _padding.Left,
				Top = _padding.Top,
				Right = Math.Max(w - _padding.Right, 0),
				Bottom = Math.Max(h - _padding.Bottom, 0)
			};
			// Padding wider than the control gives Right smaller than Left, and the rectangle is
			// then reset to empty.
			if (_contentRect.Width < 0 || _contentRect.Height < 0)
			{
				_contentRect = RectL.Empty;
			}
			OnContentRectChanged(EventArgs.Empty);
		}
		
		/// <summary>
		/// Raises the <see cref="ContentRectChanged">ContentRectChanged</see> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.EventArgs">EventArgs</see> that contains the event data. </param>
		protected virtual void OnContentRectChanged(EventArgs e)
		{
		}

		/// <summary>
		/// Invoked every frame to redraw its content.
		/// </summary>
		/// <param name="rt"><see cref="DeviceContext"/> to use for drawing.</param>
		/// <returns>
		/// <c>false</c> indicates that whole control should be redrawn (e.g. when background is covered by a part of control contents.
		/// </returns>
		protected virtual bool DrawContent(DeviceContext rt)
		{
			return true;
		}

        private bool DrawScene()
        {
			var rt = _d2dContext;
	        rt.BeginDraw();
	        if (_redrawAll)
	        {
		        // Background is cleared only on a full redraw; otherwise content draws over the
		        // previous frame.
		        rt.Clear(ControlBackColor);
	        }

	        _redrawContent = DrawContent(rt);
	        return rt.EndDraw(true);
        }
		#endregion Protected members

        #region Polling thread methods
        private void RenderLoop()
		{
			try
			{
				var renderer = new Func<bool>(Render);
				// _waitHandle can be set to null by Dispose on the UI thread, which also ends the
				// loop.
				while (_exitRenderLoop == 0 && _waitHandle != null)
				{
					_waitHandle.WaitOne();
					if (_canRender)
					{
						bool rendered = true;
						try
						{
							// Rendering runs on the UI thread through Invoke, because the factory
							// is single threaded and all drawing must stay on one thread.
							rendered = (bool)Invoke(renderer);
						}
						catch (Exception)
						{
							// Ignore.
							rendered = false;
						}

                        // A failed render or present forces device recreation with a full redraw,
                        // and the event is set again to retry at once.
                        if (!rendered || !PresentScene())
                        {
                            _hWndUpdated = true;
                            _nextRedrawAll = true;
                            if (_waitHandle != null) // May be discarded in the Invoke above.
                            {
                                _waitHandle.Set();
                            }
                        }
					}
				}
			}
			finally
			{
				Interlocked.Exchange(ref _exitRenderLoop, 2);
			}
		}

		private bool Render()
		{
			if (!_canRender)
			{
				return true;
			}
			// The request flag is taken and cleared in one step, so later InvalidateRT calls build
			// up for the next frame.
			_redrawAll = _nextRedrawAll;
            _nextRedrawAll = false;

			// Preparation runs only when the size changed, the device is missing, or the handle
			// changed.
			if (_contentResized || !_deviceResourcesCreated || _hWndUpdated)
			{
				PrepareForRender();
			}
			return DrawScene();
		}

        /// <summary>
        /// <see cref="PrepareContentForRender"/> is invoked when device related resources should be recreated.
        /// </summary>
        protected virtual void PrepareContentForRender()
        {
        }

        private void PrepareForRender()
        {
            if (_hWndUpdated)
            {
                _hWndUpdated = false;
                if (_deviceResourcesCreated)
                {
                    DiscardDeviceResources();
                }
            }
            if (!_deviceResourcesCreated)
			{
				CreateDeviceResources();
				// New device resources have empty buffers, so the whole surface must be redrawn.
				_redrawAll = true;
            }
            else if (_contentResized)
            {
                _contentResized = false;
                if (ResizeContent())
                {
                    _redrawAll = true;
                }
            }
            PrepareContentForRender();
        }

        private bool PresentScene()
        {
            if (_redrawAll || _redrawContent)
            {
                RectL[] rects = null;
                // On a partial redraw only ContentRect is presented, and the padding area keeps
                // its earlier pixels.
                if (!_redrawAll)
                {
                    // If we pass `null` then the whole surface will be presented.
                    rects = new[] { _contentRect };
                }

                // Presenting is skipped while a resize is pending, because the buffers still have
                // the old size.
                if (_canRender && !_contentResized)
                {
                    if (!_swapChain.Present1(0, PresentFlags.None, rects))
                    {
                        return false;
                    }
                    // Short pause after each present, which limits how often frames are rendered.
                    Thread.Sleep(8);
                }
            }
            return true;
        }
        #endregion Polling thread methods
        
        #region Control members
		/// <summary>
		/// Invalidates the rendering target (RT).
		/// </summary>
		protected internal void InvalidateRT(bool redrawAll)
		{
			// _canRender becomes true only in OnPaint, so calls made before the first paint are
			// ignored.
			if (_canRender && _waitHandle != null) // May be discarded in a derived class.
			{
			    // OR keeps a pending full-redraw request that has not yet been rendered.
			    _nextRedrawAll |= redrawAll;
                _waitHandle.Set();
            }
		}

		/// <summary>
		/// This method is called by the framework when the control is scaled.
		/// If any of the scale factor dimension differs from 1.0, it scales the padding and marks the content as resized.
		/// The base implementation is called first.
		/// </summary>
		/// <param name="factor">Relative values of scaling on X and Y axes. It is calculated according to the proportions of old and new rectangles passed to the control in SetBoundsCore() or as bounds specifier.</param>
		/// <param name="specified">Bounds specifier of the call.</param>
		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);
            var s = (factor.Width + factor.Height) * 0.5f;
            // The tolerance ignores float noise around 1.0; for example, a factor of 1.5 turns
            // padding 40 into 60.
            if (s < 0.9999f || 1.0001f < s)
            {
				_padding = new Padding
				{
					Left = Scale(s, _padding.Left),
					Right = Scale(s, _padding.Right),
					Top = Scale(s, _padding.Top),
					Bottom = Scale(s, _padding.Bottom)
				};
				// Assigned to the field directly rather than through Padding, so no redraw is
				// requested during scaling; the next render applies the change.
				_contentResized = true;
			}
        }

        /// <summary>
		/// Called when the handle for the control is created.
		/// </summary>
		/// <param name="e"><see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnHandleCreated(EventArgs e)
		{
			if (_d2dFactory.IsSupported) {
				if (_renderThread == null) {
					// Before the render thread exists, resources are created on the UI thread;
					// afterwards, a handle change only marks the device for recreation.
					CreateDeviceResources();
					PrepareContentForRender();
					_nextRedrawAll = true;
				} else {
				    _hWndUpdated = true;
				}
			}
			base.OnHandleCreated(e);
		}
		
		/// <summary>
		/// Called when the handle for the control is destroyed.
		/// </summary>
		/// <param name="e"><see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnHandleDestroyed(EventArgs e)
		{
		    if (_d2dFactory.IsSupported) {
				if (_renderThread == null) {
					if (_deviceResourcesCreated) {
						DiscardDeviceResources();
					}
				} else {
					// Rendering stops until the next paint, which re-enables it for the new
					// handle.
					_canRender = false;
					_hWndUpdated = true;
				}
			}
            base.OnHandleDestroyed(e);
		}
		
		/// <summary>
		/// Raises the MouseUp event. 
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data. </param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (IsDisposed) {
				return;
			}
			base.OnMouseUp(e);
		}

		/// <summary>
		/// Raises the Control.SizeChanged event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data. </param>
		protected override void OnSizeChanged(EventArgs e)
		{
			_contentResized = true;
			base.OnSizeChanged(e);
		}

		/// <summary>
		/// Raises the VisibleChanged event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data. </param>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (!Visible)
			{
			    _canRender = false;
			}
		}

		/// <summary>
		/// Raises the Control.Paint event.
		/// </summary>
		/// <param name="e">A PaintEventArgs that contains the event data. </param>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (_d2dFactory.IsSupported)
			{
				_canRender = true;
				if (_renderThread == null)
				{
					// The render thread starts only on the first paint, once the window is
					// showing.
					_waitHandle = new AutoResetEvent(false);
					// A background thread: on Mono, Dispose cannot complete an Invoke the thread is
					// blocked in (Control has no threadCallbackList there), and an abandoned
					// foreground thread would keep the process alive.
					_renderThread = new Thread(RenderLoop) { IsBackground = true };
					_renderThread.Start();
				}
				InvalidateRT(true);
			}
			else
			{
				// Fallback when Direct2D is missing: the colors are swapped, with ForeColor as the
				// background and BackColor as the text color.
				e.Graphics.Clear(ForeColor);
				TextRenderer.DrawText(e.Graphics, Strings.DXSupportInfo, Font, ClientRectangle, BackColor);
				base.OnPaint(e);
			}
		}

        /// <summary>
        /// A Windows message-processing function that processes all messages sent to the control.
        /// </summary>
        /// <param name="m">A Windows Message object.</param>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m)
		{
			const int WM_ERASEBKGND = 20;
			switch (m.Msg)
			{
				case WM_ERASEBKGND: // The slowest operation.
					// Without DWM composition, erasing can damage the surface, so a full redraw is
					// requested; the result 1 always reports the background as erased.
					if (_d2dFactory.IsSupported && !Win32.DwmIsCompositionEnabled())
					{
						InvalidateRT(true);
					}
					m.Result = new IntPtr(1);
					break;
				default:
				    base.WndProc(ref m);
					break;
			}
		}
        #endregion Control members

        #region Utils
        /// <summary>
        /// Method <see cref="Scale"/> scales a given integer value on a given factor.
        /// </summary>
        /// <param name="k">The factor to scale `n` on.</param>
        /// <param name="n">The value to be scaled.</param>
        /// <returns>Rounded `k` times `n`.</returns>
        protected static int Scale(float k, int n)
        {
            // For a negative number, subtract 0.5 to round toward negative infinity,
            // for a positive number add 0.5 to round toward positive infinity.
            return n < 0 ? (int)(k * n - 0.5f) : (int)(k * n + 0.5f);
        }
        #endregion Utils
    }
}
