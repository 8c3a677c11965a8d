// Stand-in for the DXGI swap chain description DxControl makes its window swap chain with, and the DXGI enums it
// names. They are kept in this assembly (internal) rather than in stubs/C1.Util.DX: a public DXGI AlphaMode there
// would make AlphaMode ambiguous in the other users of the stand-in, which import both the Direct2D and the DXGI
// namespaces and mean Direct2D's.
using System;

namespace C1.Util.DX.DXGI
{
    internal enum AlphaMode { Unspecified, Premultiplied, Straight, Ignore }

    [Flags]
    internal enum Usage { None = 0, ShaderInput = 0x10, RenderTargetOutput = 0x20, BackBuffer = 0x40, Shared = 0x80, ReadOnly = 0x100 }

    internal enum SwapEffect { Discard = 0, Sequential = 1, FlipSequential = 3, FlipDiscard = 4 }

    internal struct SwapChainDescription1
    {
        public int Width;
        public int Height;
        public Format Format;
        public bool Stereo;
        public Direct3D11.SampleDescription SampleDesc;
        public Usage BufferUsage;
        public int BufferCount;
        public int Scaling;
        public SwapEffect SwapEffect;
        public AlphaMode AlphaMode;
        public SwapChainFlags Flags;
    }

    internal static class Factory2SwapChainExtensions
    {
        /// <summary>A swap chain presenting to the window hwnd, sized and formatted by the description.</summary>
        public static SwapChain1 CreateSwapChain1ForHwnd(this Factory2 factory, ComObject device, IntPtr hwnd, ref SwapChainDescription1 description, object fullscreenDescription, Output restrictToOutput)
        {
            return factory.CreateSwapChainForHwnd(hwnd, description.Width, description.Height, description.Format);
        }
    }
}
