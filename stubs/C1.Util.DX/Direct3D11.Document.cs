// Stand-in for the Direct3D 11 part of the maker's C1.Util.DX wrapper and the DirectWrite font face, as the
// document engine (095) calls them. There is no Direct3D device here: CreateDevice answers
// DXGI_ERROR_UNSUPPORTED, so callers take their GDI+ path.
using System;

namespace C1.Util.DX
{
    /// <summary>An HRESULT: negative codes are failures.</summary>
    public partial struct HResult
    {
        public HResult(int code) { Code = code; }

        public int Code { get; }

        public static readonly HResult Ok = new HResult(0);
    }
}

namespace C1.Util.DX.Direct3D11
{
    public enum DriverType { Unknown, Hardware, Reference, Null, Software, Warp }

    [Flags]
    public enum DeviceCreationFlags { None = 0, SingleThreaded = 0x1, Debug = 0x2, BgraSupport = 0x20 }

    public enum FeatureLevel { Level_9_1 = 0x9100, Level_10_0 = 0xa000, Level_11_0 = 0xb000, Level_11_1 = 0xb100 }

    /// <summary>A Direct3D device wrapper around a native pointer (never created here).</summary>
    public partial class Device : ComObject
    {
        public Device(IntPtr nativePointer) { NativePointer = nativePointer; }

        public IntPtr NativePointer { get; private set; }
    }

    /// <summary>The immediate context of a device.</summary>
    public partial class DeviceContext : ComObject
    {
    }

    public static class D3D11
    {
        public const int SdkVersion = 7;

        /// <summary>DXGI_ERROR_UNSUPPORTED: no Direct3D device is made on this host.</summary>
        public const int ErrorUnsupported = unchecked((int)0x887A0004);

        public static HResult CreateDevice(ComObject adapter, DriverType driverType, IntPtr software, DeviceCreationFlags flags,
            FeatureLevel[] featureLevels, int featureLevelCount, int sdkVersion, Device device, out FeatureLevel featureLevel, out DeviceContext immediateContext)
        {
            featureLevel = 0;
            immediateContext = null;
            return new HResult(ErrorUnsupported);
        }
    }
}

namespace C1.Util.DX.DirectWrite
{
    /// <summary>A font face: here the System.Drawing font it stands for.</summary>
    public partial class FontFace : ComObject
    {
        public FontFace(System.Drawing.Font font) { Font = font; }

        public System.Drawing.Font Font { get; private set; }
    }
}
