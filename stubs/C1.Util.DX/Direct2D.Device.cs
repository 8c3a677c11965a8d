// Stand-in additions for the FlexViewer's host control DxControl (065): the Direct2D device made over a DXGI device,
// its brush factory, text rendering parameters with their settings, a decoder of a given image format, and the
// resolution read through out parameters. Drawing is GDI+, as in the rest of this stand-in.
using System;
using System.IO;

namespace C1.Util.DX.Direct2D
{
    public partial class Factory1
    {
        /// <summary>A Direct2D device drawing for the DXGI device (here: a GDI+ device).</summary>
        public Device CreateDevice(DXGI.Device1 dxgiDevice)
        {
            return Device.Create(this);
        }
    }

    public partial class Device
    {
        public DeviceContext CreateDeviceContext(DeviceContextOptions options)
        {
            return DeviceContext.Create(this, options);
        }
    }

    public partial class DeviceContext
    {
        public SolidColorBrush CreateSolidColorBrush(ColorF color)
        {
            return SolidColorBrush.Create(this, color);
        }
    }
}

namespace C1.Util.DX.DirectWrite
{
    public enum PixelGeometry { Flat, Rgb, Bgr }

    public enum RenderingMode { Default, Aliased, GdiClassic, GdiNatural, Natural, NaturalSymmetric, Outline, CleartypeGdiClassic = GdiClassic, CleartypeGdiNatural = GdiNatural, CleartypeNatural = Natural, CleartypeNaturalSymmetric = NaturalSymmetric }

    public partial class RenderingParams
    {
        float _gamma = 1.8f;
        float _enhancedContrast = 0.5f;
        float _clearTypeLevel = 1f;
        PixelGeometry _pixelGeometry = PixelGeometry.Rgb;
        RenderingMode _renderingMode = RenderingMode.Default;

        /// <summary>The system's default text rendering parameters (DirectWrite's defaults for a flat panel).</summary>
        public static RenderingParams Create(Factory factory)
        {
            return new RenderingParams();
        }

        public static RenderingParams Create(Factory factory, float gamma, float enhancedContrast, float clearTypeLevel, PixelGeometry pixelGeometry, RenderingMode renderingMode)
        {
            return new RenderingParams
            {
                _gamma = gamma,
                _enhancedContrast = enhancedContrast,
                _clearTypeLevel = clearTypeLevel,
                _pixelGeometry = pixelGeometry,
                _renderingMode = renderingMode,
            };
        }

        public float GetGamma() { return _gamma; }

        public float GetEnhancedContrast() { return _enhancedContrast; }

        public float GetClearTypeLevel() { return _clearTypeLevel; }

        public PixelGeometry GetPixelGeometry() { return _pixelGeometry; }

        public RenderingMode GetRenderingMode() { return _renderingMode; }
    }
}

namespace C1.Util.DX.WIC
{
    public partial class BitmapDecoder
    {
        /// <summary>Decoder of an image of the given container format in a .NET stream; the stream stays the caller's.</summary>
        public static BitmapDecoder Create(ImagingFactory factory, Stream stream, Guid containerFormat, DecodeOptions options)
        {
            var d = new BitmapDecoder(containerFormat);
            d.Initialize(Storage.WicStream.Create(factory, stream), options);
            return d;
        }
    }

    public static class BitmapSourceResolutionExtensions
    {
        /// <summary>The resolution in dots per inch, as out parameters.</summary>
        public static void GetResolution(this BitmapSource source, out double dpiX, out double dpiY)
        {
            dpiX = 0;
            dpiY = 0;
            source.GetResolution(ref dpiX, ref dpiY);
        }
    }
}
