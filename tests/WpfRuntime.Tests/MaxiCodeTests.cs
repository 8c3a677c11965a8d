using C1.BarCode;
using Xunit;
using ZXing.Common;

// MaxiCode symbols built by the encoder behind the MaxiCode engine, read back with ZXing.Net's
// MaxiCode reader and decoder from their 33 x 30 module grid (odd rows half a module to the right).
public class MaxiCodeTests
{
    private static DecoderResult Decode(InnerMaxiCodeCore maxi)
    {
        bool[,] modules = maxi.DrawBar();
        var bits = new BitMatrix(modules.GetLength(1), modules.GetLength(0));
        for (int y = 0; y < modules.GetLength(0); y++)
            for (int x = 0; x < modules.GetLength(1); x++)
                if (modules[y, x])
                    bits[x, y] = true;
        return new ZXing.Maxicode.Internal.Decoder().decode(bits);
    }

    private static InnerMaxiCodeCore Encode(string text, MaxiCodeMode mode)
    {
        var maxi = new InnerMaxiCodeCore { Mode = mode };
        maxi.CodeConv(System.Text.Encoding.GetEncoding(28591).GetBytes(text));
        return maxi;
    }

    [Fact]
    public void MaxiCodeOfTextReadsBack()
    {
        var maxi = new InnerMaxiCodeCore { Value = "HELLO 123" };
        maxi.CodeConv();
        bool[,] modules = maxi.DrawBar();
        Assert.Equal(33, modules.GetLength(0));
        Assert.Equal(30, modules.GetLength(1));

        // Drawn as an image, each module a 8 x 7 pixel block, the odd rows half a module to the
        // right, and read with ZXing.Net's MaxiCode reader.
        int w = 8, h = 7, margin = 10, width = 30 * w + 2 * margin, height = 33 * h + 2 * margin;
        var pixels = new byte[width * height];
        for (int i = 0; i < pixels.Length; i++)
            pixels[i] = 255;
        for (int y = 0; y < 33; y++)
            for (int x = 0; x < 30; x++)
                if (modules[y, x])
                    for (int py = 0; py < h; py++)
                        for (int px = 0; px < w; px++)
                            pixels[(margin + y * h + py) * width + margin + x * w + y % 2 * w / 2 + px] = 0;
        var reader = new ZXing.BarcodeReaderGeneric();
        reader.Options.PossibleFormats = new[] { ZXing.BarcodeFormat.MAXICODE };
        reader.Options.PureBarcode = true;
        var result = reader.Decode(new ZXing.RGBLuminanceSource(pixels, width, height, ZXing.RGBLuminanceSource.BitmapFormat.Gray8));

        Assert.Equal("HELLO 123", result.Text);
        Assert.Equal(0, Decode(maxi).ErrorsCorrected);
    }

    [Fact]
    public void TextOfEveryCodeSetReadsBack()
    {
        // Lower case latches to set B, a lone digit there shifts to A, nine digits go by numeric
        // shift, accented letters and control characters shift to sets C, D and E.
        string text = "Hello, World 7! 123456789012 \u00C0 \u00E9 \u0001 \u00A0";
        var result = Decode(Encode(text, MaxiCodeMode.Mode4));

        Assert.Equal(text, result.Text);
        Assert.Equal(0, result.ErrorsCorrected);
    }

    [Fact]
    public void CarrierMessageGoesIntoThePrimaryMessage()
    {
        // Mode 2: numeric postal code, country 840, class of service 001, after the MH10.8.3 header.
        string text = "[)>\u001E01\u001D96123456789\u001D840\u001D001\u001D1Z00004951\u001DUPSN";
        var result = Decode(Encode(text, MaxiCodeMode.Mode2));
        Assert.Equal(text, result.Text);

        // Mode 3: a six-character alphanumeric postal code.
        text = "AB12 C\u001D826\u001D001\u001DLONDON";
        Assert.Equal(text, Decode(Encode(text, MaxiCodeMode.Mode3)).Text);
    }

    [Fact]
    public void MaxiCodeTooLongForMode5IsRefused()
    {
        // Mode 5 holds 77 data codewords, mode 4 holds 93.
        string text = new string('A', 80);
        Assert.Equal(text, Decode(Encode(text, MaxiCodeMode.Mode4)).Text);

        var ex = Assert.Throws<BarCodeException>(() => Encode(text, MaxiCodeMode.Mode5));
        Assert.Equal(BarCodeException.EnumErrorCode.TooBigValue, ex.ErrorCode);
    }
}
