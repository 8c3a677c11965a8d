/*
 * A WPF Image whose source is a D3DImage, used to show a texture drawn by Direct3D11. It creates a
 * windowed Direct3D9Ex device and opens the shared Direct3D11 texture as a Direct3D9 texture
 * through its shared handle. It then sets that texture's top surface as the D3DImage back buffer.
 * Present marks the whole image dirty so WPF recomposes it. If reflection finds the SetBackBuffer
 * overload with a bool, it is called with true. Otherwise the two-argument overload is used, and
 * front-buffer availability changes are passed on through this class's own event.
 */
using C1.Chart;
using C1.Util.DX.Direct3D11;
using C1.Util.DX.Direct3D9;
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using DWordFormat = C1.Util.DX.DXGI.Format;
using WordFormat = C1.Util.DX.Direct3D9.Format;

namespace BELVIVAN.Chart
{
    internal class SwapChainPanel : Image
    {
        /// <summary>
        /// Stops Init from creating the device more than once. Dispose sets it back to zero.
        /// </summary>
        private int _activeClients = 0;
        private DeviceEx _d3d9Device;
        private Texture _renderTarget;
        private D3DImage _d3dImageSource;
        private IntPtr _currentPointer;
        private static MethodInfo miSetBackBuffer;

#pragma warning disable IDE1006 // Naming Styles
        /// <summary>
        /// The desktop window serves as the device window, so the windowed Direct3D9 device needs
        /// no window of its own.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetDesktopWindow")]
        private static extern IntPtr GetDesktopWindow();
#pragma warning restore IDE1006 // Naming Styles

        /// <summary>
        /// Any failure is swallowed and leaves miSetBackBuffer null, which selects the two-argument
        /// path everywhere else.
        /// </summary>
        static SwapChainPanel()
        {
            try
            {
                miSetBackBuffer = typeof(D3DImage).GetMethod("SetBackBuffer", new[] { typeof(D3DResourceType), typeof(IntPtr), typeof(bool) });
            }
            catch
            {
            }
        }

        public SwapChainPanel()
        {
            // Pins the image to the top-left of a parent Canvas, so it lines up with the drawing
            // area.
            Canvas.SetLeft(this, 0);
            Canvas.SetTop(this, 0);
            this.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            this.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            _d3dImageSource = new D3DImage();
            if (miSetBackBuffer == null)
            {
                _d3dImageSource.IsFrontBufferAvailableChanged += HanleIsFrontBufferAvailableChanged;
            }
            Source = _d3dImageSource;
            Init();
        }

        public event DependencyPropertyChangedEventHandler IsFrontBufferAvailableChanged;

        private void HanleIsFrontBufferAvailableChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            IsFrontBufferAvailableChanged?.Invoke(sender, e);
        }
        private IntPtr GetSharedHandle(Texture2D texture)
        {
            var dxgiResource = texture.QueryInterface<C1.Util.DX.DXGI.Resource>();
            var handle = dxgiResource.GetSharedHandle();
            C1.Util.DX.DXUtil.Dispose(ref dxgiResource);
            return handle;
        }

        /// <summary>
        /// Maps a DXGI format to the Direct3D9 format with the same memory layout. DXGI names list
        /// the lowest byte first and Direct3D9 names the highest, so B8G8R8A8_UNorm becomes
        /// A8R8G8B8. Unlisted formats give Unknown.
        /// </summary>
        private WordFormat TranslateFormat(Texture2D texture)
        {
            switch (texture.Description.Format)
            {
                case DWordFormat.R10G10B10A2_UNorm:
                    return WordFormat.A2B10G10R10;

                case DWordFormat.R16G16B16A16_Float:
                    return WordFormat.A16B16G16R16F;

                case DWordFormat.B8G8R8A8_UNorm:
                    return WordFormat.A8R8G8B8;

                default:
                    return WordFormat.Unknown;
            }
        }

        /// <summary>
        /// D3DImage requires Lock and Unlock around a back-buffer change.
        /// </summary>
        private void SetBackBuffer(IntPtr pointer)
        {
            _d3dImageSource.Lock();
            SetBackBuffer(_d3dImageSource, D3DResourceType.IDirect3DSurface9, pointer);
            _d3dImageSource.Unlock();
        }

        /// <summary>
        /// Runs under a lock on the D3DImage. It returns early once a device exists, and releases
        /// the Direct3DEx object after the device is created.
        /// </summary>
        private void Init()
        {
            lock (_d3dImageSource)
            {
                if (_activeClients > 0)
                {
                    return;
                }
                _activeClients++;
                var d3D = Direct3DEx.Create();
                var pp = new PresentParameters
                {
                    Windowed = true,
                    SwapEffect = SwapEffect.Discard,
                    DeviceWindowHandle = GetDesktopWindow(),
                    PresentationInterval = PresentInterval.Default
                };
                C1.Util.DX.DXUtil.Dispose(ref _d3d9Device);
                _d3d9Device = DeviceEx.Create(d3D, 0, DeviceType.Hal, IntPtr.Zero, CreateFlags.HardwareVertexProcessing | CreateFlags.Fpu | CreateFlags.Multithreaded, ref pp);
                C1.Util.DX.DXUtil.Dispose(ref d3D);
            }
        }

        /// <summary>
        /// Setting _d3dImageSource to null makes IsFrontBufferAvailable return false from then on.
        /// </summary>
        public void Dispose()
        {
            lock (_d3dImageSource)
            {
                _activeClients = 0;
                C1.Util.DX.DXUtil.Dispose(ref _d3d9Device);
                C1.Util.DX.DXUtil.Dispose(ref _renderTarget);
                if (_d3dImageSource != null && miSetBackBuffer == null)
                {
                    _d3dImageSource.IsFrontBufferAvailableChanged -= HanleIsFrontBufferAvailableChanged;
                }
                _d3dImageSource = null; // no need to dispose: https://github.com/dotnet/wpf/blob/f39ecf86eb16900feffa8a37c23df0755b2603e5/src/Microsoft.DotNet.Wpf/src/PresentationCore/System/Windows/Interop/D3DImage.cs#L44
            }
        }

        /// <summary>
        /// A null texture is ignored. An earlier texture is released and the back buffer cleared
        /// before the new one is opened. Passing the shared handle to Texture.Create opens the same
        /// GPU memory, with the size taken from the Direct3D11 description.
        /// </summary>
        public void SetRenderTarget(Texture2D renderTarget)
        {
            if (renderTarget == null)
            {
                return;
            }

            if (_renderTarget != null)
            {
                C1.Util.DX.DXUtil.Dispose(ref _renderTarget);
                SetBackBuffer(IntPtr.Zero);
            }

            WordFormat format = TranslateFormat(renderTarget);
            IntPtr handle = GetSharedHandle(renderTarget);
            _renderTarget = Texture.Create(_d3d9Device, renderTarget.Description.Width, renderTarget.Description.Height, 1, Usage.RenderTarget, format, Pool.Default, ref handle);
            using (var surface = _renderTarget.GetSurfaceLevel(0))
            {
                _currentPointer = surface.NativePointer;
                SetBackBuffer(_currentPointer);
            }
        }

        public void Present()
        {
            if (_renderTarget != null)
            {
                // Measures again when Width or Height no longer match DesiredSize, for example
                // after a resize.
                if (this.DesiredSize.Width != this.Width || this.DesiredSize.Height != this.Height)
                {
                    base.Measure(new Size(this.Width, this.Height));
                }
                _d3dImageSource.Lock();
                // Marks the full image, in D3DImage pixel size, as changed.
                _d3dImageSource.AddDirtyRect(new Int32Rect(0, 0, (int)_d3dImageSource.Width, (int)_d3dImageSource.Height));
                _d3dImageSource.Unlock();
            }
        }

        /// <summary>
        /// True only on the two-argument path, where availability changes are tracked.
        /// </summary>
        public bool IsFrontBufferAvailable
        {
            get => _d3dImageSource != null && miSetBackBuffer == null && _d3dImageSource.IsFrontBufferAvailable;
        }

        /// <summary>
        /// The reflection path passes true as the bool argument. Without the overload, the
        /// two-argument SetBackBuffer is used.
        /// </summary>
        private static void SetBackBuffer(D3DImage img, D3DResourceType resType, IntPtr backBuffer)
        {
            if (miSetBackBuffer != null)
            {
                miSetBackBuffer.Invoke(img, new object[] { resType, backBuffer, true });
            }
            else
            {
                img.SetBackBuffer(resType, backBuffer);
            }
        }
    }
}
