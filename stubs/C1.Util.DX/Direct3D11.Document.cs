// Stand-in for the Direct3D 11 part of the maker's C1.Util.DX wrapper and the DirectWrite font face, as the
// document engine (095) and the toolkit hosts (065, 244) call them. There is no Direct3D hardware here: CreateDevice
// makes a device that stands for the renderer; what is drawn for it is drawn with GDI+ (the Direct2D context of
// this stand-in), and its DXGI side (Dxgi.Adapter.cs) makes the GDI+ swap chain of Dxgi.cs.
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

    /// <summary>A Direct3D device wrapper around a native pointer; its DXGI side is a <see cref="DXGI.Device1"/>.</summary>
    public partial class Device : ComObject
    {
        public Device(IntPtr nativePointer) { NativePointer = nativePointer; }

        public IntPtr NativePointer { get; private set; }

        protected override ComObject QueryInterfaceCore(Type type)
        {
            return type == typeof(DXGI.Device1) ? new DXGI.Device1() : null;
        }
    }

    /// <summary>The immediate context of a device.</summary>
    public partial class DeviceContext : ComObject
    {
    }

    public static class D3D11
    {
        public const int SdkVersion = 7;

        /// <summary>Makes the device (any driver type) at the first feature level asked for, or 11.0.</summary>
        public static HResult CreateDevice(ComObject adapter, DriverType driverType, IntPtr software, DeviceCreationFlags flags,
            FeatureLevel[] featureLevels, int featureLevelCount, int sdkVersion, Device device, out FeatureLevel featureLevel, out DeviceContext immediateContext)
        {
            featureLevel = featureLevels != null && featureLevelCount > 0 ? featureLevels[0] : FeatureLevel.Level_11_0;
            immediateContext = device.ImmediateContext;
            return HResult.Ok;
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
