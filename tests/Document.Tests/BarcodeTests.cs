using System;
using C1.BarCode;
using C1.Win.Document;
using C1.Win.Document.Util;
using Xunit;

// The barcode fragment's renderer sizes symbols through the barcode engine and 156's encoders.
public class BarcodeTests
{
    // 100 dpi and a module of 0.02 inch: two pixels a module; captions off, so no text is measured.
    class Context : IC1TextMeasurementContext
    {
        public C1TextLayout CreateTextLayout() { throw new NotSupportedException(); }
        public C1TextLayout TextLayout { get { return null; } }
        public double DpiX { get { return 100; } }
        public double DpiY { get { return 100; } }
    }

    static BarcodeExRenderer Renderer()
    {
        var options = new BarcodeOptions { CaptionPosition = BarCodeCaptionPosition.None };
        options.SizeOptions.ModuleSize = 0.02;
        options.SizeOptions.BarHeight = 0.5;
        options.QRCode.Version = 1;
        return new BarcodeExRenderer(new Context(), options, null, UnitTypeEnum.Inch, false, false);
    }

    [Fact]
    public void Renderer_SizesSymbolsByTheirModules()
    {
        var renderer = Renderer();
        // QR Code version 1: 21 x 21 modules.
        var qr = renderer.GetSize("HELLO", CodeType.QRCode);
        Assert.Equal(42, qr.Width, 6);
        Assert.Equal(42, qr.Height, 6);
        // Code 128 "ABC": start, three symbols and the check character of 11 modules, and the 13-module stop.
        var code128 = renderer.GetSize("ABC", CodeType.Code_128auto);
        Assert.Equal(2 * (5 * 11 + 13), code128.Width, 6);
        Assert.Equal(50, code128.Height, 6);
    }

    [Fact]
    public void Renderer_SymbologyWithoutEncoder_IsNamed()
    {
        var ex = Assert.Throws<NotSupportedException>(() => Renderer().GetSize("ABC", CodeType.Code39));
        Assert.Contains("Code39", ex.Message);
    }
}
