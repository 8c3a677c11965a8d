using System;
using System.Drawing;
using C1.BarCode;
using C1.Win.Document;
using C1.Win.Document.Util;
using Xunit;
using Rect = C1.Win.Interop.Rect;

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
    public void Page_DataMatrixFragment_DrawsItsModules()
    {
        // A Data Matrix barcode on a page, drawn through GDI+ (the symbology had no encoder, so nothing was drawn):
        // "HELLO" (five data codewords) takes the 12 x 12 symbol, whose solid finder edges and corner clock module
        // span it, at two pixels a module.
        var doc = new C1Document();
        var section = new RenderSection();
        doc.Body.Sections.Add(section);
        var barcode = new RenderBarCode { BarCodeType = BarCodeEnum.DataMatrix, Text = "HELLO" };
        barcode.Style.ForeColor = Color.Black;
        barcode.Options.SizeOptions.ModuleSize = 2;
        section.ChildObjects.Add(barcode);
        var page = new C1Page(doc) { FullWidth = 200, FullHeight = 200 };
        var sectionFragment = new RenderSectionFragment(section) { Bounds = new Rect(0, 0, 200, 200) };
        page.Fragments.Add(sectionFragment);
        sectionFragment.ChildFragments.Add(new RenderBarCodeFragment(barcode) { Bounds = new Rect(50, 50, 100, 100) });

        using (var bitmap = new Bitmap(200, 200))
        {
            bitmap.SetResolution(96, 96);
            int dark = 0, left = int.MaxValue, top = int.MaxValue, right = -1, bottom = -1;
            using (var g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                using (var graphics = new C1GdiGraphics(g))
                    page.Draw(graphics, new C1.Win.Interop.Point(0, 0), null, null, DrawAttrs.Default);
            }
            for (int y = 0; y < bitmap.Height; y++)
                for (int x = 0; x < bitmap.Width; x++)
                    if (bitmap.GetPixel(x, y).R < 128)
                    {
                        dark++;
                        left = Math.Min(left, x);
                        top = Math.Min(top, y);
                        right = Math.Max(right, x);
                        bottom = Math.Max(bottom, y);
                    }
            Assert.True(dark > 0);
            Assert.Equal(Rectangle.FromLTRB(50, 50, 74, 74), Rectangle.FromLTRB(left, top, right + 1, bottom + 1));
        }
    }

    [Fact]
    public void Renderer_Gs1_128_IsCode128LedByFnc1()
    {
        // GS1_128 is this edition's own name (the engine is shared with the WPF edition, which lacks it): start,
        // FNC1, three symbols and the check character of 11 modules, and the 13-module stop.
        var gs1 = Renderer().GetSize("ABC", CodeType.GS1_128);
        Assert.Equal(2 * (6 * 11 + 13), gs1.Width, 6);
    }

    [Fact]
    public void Renderer_Gs1_128WithComposite_AsksForTheCompositeComponent()
    {
        // GS1_128 takes a composite component as GS1-128 does (the options' column lookup is the WPF edition's source,
        // compiled with this edition's names): the CC-A component is asked of the engine, which has no encoder for it.
        var options = new BarcodeOptions { CaptionPosition = BarCodeCaptionPosition.None };
        options.GS1Composite.Type = GS1CompositeType.Basic;
        options.GS1Composite.Value = "(10)ABC";
        var renderer = new BarcodeExRenderer(new Context(), options, null, UnitTypeEnum.Inch, false, false);
        var ex = Assert.Throws<NotSupportedException>(() => renderer.GetSize("(01)12345678901231", CodeType.GS1_128));
        Assert.Contains("CC-A", ex.Message);
    }

    [Fact]
    public void Renderer_SymbologyWithoutEncoder_IsNamed()
    {
        var ex = Assert.Throws<NotSupportedException>(() => Renderer().GetSize("ABC", CodeType.Code39));
        Assert.Contains("Code39", ex.Message);
    }

    [Fact]
    public void Page_FragmentWithInvalidData_DrawsTheErrorInRed()
    {
        // Code 128 can't encode U+2192: the fragment's box is filled white and the error text drawn over it in red.
        var doc = new C1Document();
        var section = new RenderSection();
        doc.Body.Sections.Add(section);
        var barcode = new RenderBarCode { BarCodeType = BarCodeEnum.Code_128auto, Text = "A\u2192B" };
        section.ChildObjects.Add(barcode);
        var page = new C1Page(doc) { FullWidth = 300, FullHeight = 200 };
        var sectionFragment = new RenderSectionFragment(section) { Bounds = new Rect(0, 0, 300, 200) };
        page.Fragments.Add(sectionFragment);
        sectionFragment.ChildFragments.Add(new RenderBarCodeFragment(barcode) { Bounds = new Rect(20, 20, 260, 160) });

        using (var bitmap = new Bitmap(300, 200))
        {
            bitmap.SetResolution(96, 96);
            using (var g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.Blue);
                using (var graphics = new C1GdiGraphics(g))
                    page.Draw(graphics, new C1.Win.Interop.Point(0, 0), null, null, DrawAttrs.Default);
            }
            int red = 0;
            for (int y = 20; y < 180; y++)
                for (int x = 20; x < 280; x++)
                {
                    var c = bitmap.GetPixel(x, y);
                    if (c.R > 160 && c.G < 100 && c.B < 100)
                        red++;
                }
            Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(22, 22).ToArgb());
            Assert.True(red > 20, "red pixels: " + red);
        }
    }
}
