// Stand-in for the maker's C1.Util.DX wrapper library (not available): base classes and helpers
// that C1.Win.Bitmap calls, done in managed code.
using System;
using System.Runtime.InteropServices;

namespace C1.Util.DX
{
    /// <summary>Base of every wrapped object; Dispose releases what it holds.</summary>
    public abstract partial class ComObject : IDisposable
    {
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) { }
    }

    public static partial class DXUtil
    {
        public static void Dispose<T>(ref T obj) where T : class, IDisposable
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        public static void CopyMemory(IntPtr dest, IntPtr src, int count)
        {
            var buf = new byte[count];
            Marshal.Copy(src, buf, 0, count);
            Marshal.Copy(buf, 0, dest, count);
        }
    }

    /// <summary>Result of a call; Success is false when the call found nothing.</summary>
    public struct Result
    {
        public Result(bool success) { Success = success; }
        public bool Success { get; }
    }

    /// <summary>Color with float components 0..1.</summary>
    public partial struct ColorF
    {
        public float R, G, B, A;

        public ColorF(uint argb)
        {
            A = ((argb >> 24) & 0xff) / 255f;
            R = ((argb >> 16) & 0xff) / 255f;
            G = ((argb >> 8) & 0xff) / 255f;
            B = (argb & 0xff) / 255f;
        }

        public int ToArgb()
        {
            return (C(A) << 24) | (C(R) << 16) | (C(G) << 8) | C(B);
        }

        static int C(float v) { return (int)Math.Round(Math.Max(0f, Math.Min(1f, v)) * 255f); }
    }
}

namespace C1.Util.DX.DXGI
{
    public enum Format
    {
        FormatUnknown = 0, FormatR8G8B8A8Unorm = 28, FormatA8Unorm = 65, FormatB8G8R8A8Unorm = 87, FormatB8G8R8X8Unorm = 88,
        B8G8R8A8Unorm = FormatB8G8R8A8Unorm, B8G8R8A8_UNorm = FormatB8G8R8A8Unorm, R10G10B10A2_UNorm = 24, R16G16B16A16_Float = 10,
        A8UNorm = FormatA8Unorm, R8G8B8A8UNorm = FormatR8G8B8A8Unorm, B8G8R8A8UNorm = FormatB8G8R8A8Unorm, B8G8R8X8UNorm = FormatB8G8R8X8Unorm,
    }
}
