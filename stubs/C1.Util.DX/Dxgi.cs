// Stand-in for the DXGI part of the maker's C1.Util.DX wrapper: a swap chain of a window whose back buffer
// is a System.Drawing bitmap, presented by drawing it on the window through GDI+.
using System;
using System.Runtime.InteropServices;
using SD = System.Drawing;
using SDD = System.Drawing.Drawing2D;
using SDI = System.Drawing.Imaging;

namespace C1.Util.DX.DXGI
{
    [Flags]
    public enum SwapChainFlags { None = 0, GdiCompatible = 0x800 }

    [Flags]
    public enum PresentFlags { None = 0 }

    public class Factory2 : ComObject
    {
        public static Factory2 Create()
        {
            return new Factory2();
        }

        /// <summary>A swap chain presenting to the window hwnd, with a back buffer of width x height pixels.</summary>
        public SwapChain1 CreateSwapChainForHwnd(IntPtr hwnd, int width, int height, Format format)
        {
            return new SwapChain1(hwnd, width, height, format);
        }
    }

    [Guid("ABA496DD-B617-4CB8-A866-BC44D7EB1FA2")]
    public class Surface2 : ComObject
    {
        /// <summary>Takes over the buffer reference that GetBuffer handed out.</summary>
        public Surface2(IntPtr nativePointer)
        {
            var handle = GCHandle.FromIntPtr(nativePointer);
            Image = (SD.Bitmap)handle.Target;
            handle.Free();
        }

        internal SD.Bitmap Image { get; private set; }

        protected override void Dispose(bool disposing)
        {
            // The pixels belong to the swap chain.
            Image = null;
        }
    }

    public partial class SwapChain1 : ComObject
    {
        readonly IntPtr _hwnd;
        SD.Bitmap _backBuffer;

        internal SwapChain1(IntPtr hwnd, int width, int height, Format format)
        {
            _hwnd = hwnd;
            _backBuffer = CreateBuffer(width, height);
        }

        static SD.Bitmap CreateBuffer(int width, int height)
        {
            return new SD.Bitmap(Math.Max(1, width), Math.Max(1, height), SDI.PixelFormat.Format32bppPArgb);
        }

        /// <summary>Gives the buffers a new size; their content is undefined until drawn.</summary>
        public void ResizeBuffers(int bufferCount, int width, int height, Format newFormat, SwapChainFlags flags)
        {
            var old = _backBuffer;
            _backBuffer = CreateBuffer(width, height);
            if (old != null)
                old.Dispose();
        }

        /// <summary>A reference to the back buffer, for a surface (Surface2) to take over.</summary>
        public IntPtr GetBuffer(int buffer, Guid riid)
        {
            if (_backBuffer == null)
                throw new ObjectDisposedException(nameof(SwapChain1));
            return GCHandle.ToIntPtr(GCHandle.Alloc(_backBuffer));
        }

        /// <summary>
        /// Shows the back buffer in the window (opaque: its alpha is ignored); false when the window can't
        /// be drawn on any more.
        /// </summary>
        public bool Present1(int syncInterval, PresentFlags presentFlags, RectL[] dirtyRects)
        {
            if (_backBuffer == null || _hwnd == IntPtr.Zero)
                return false;
            try
            {
                using (var g = SD.Graphics.FromHwnd(_hwnd))
                {
                    g.CompositingMode = SDD.CompositingMode.SourceCopy;
                    g.DrawImageUnscaled(_backBuffer, 0, 0);
                }
                return true;
            }
            catch (Exception ex) when (ex is ArgumentException || ex is InvalidOperationException || ex is ExternalException || ex is OutOfMemoryException)
            {
                return false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (_backBuffer != null)
                _backBuffer.Dispose();
            _backBuffer = null;
        }
    }
}
