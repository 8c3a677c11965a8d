using C1.BarCode;
using Xunit;
using ZXing;
using ZXing.Common;

// The encoders behind the barcode engines use no WPF type, so they run here; a served reader
// (ZXing.Net) reads back what they build.
public class BarCodeEncoderTests
{
    private static BitMatrix ToBitMatrix(bool[,] modules)
    {
        var bits = new BitMatrix(modules.GetLength(1), modules.GetLength(0));
        for (int y = 0; y < modules.GetLength(0); y++)
            for (int x = 0; x < modules.GetLength(1); x++)
                if (modules[y, x])
                    bits[x, y] = true;
        return bits;
    }

    private static ZXing.Common.DecoderResult DecodeQr(InnerQRCodeCore qr)
    {
        return new ZXing.QrCode.Internal.Decoder().decode(ToBitMatrix(qr.DrawBar()), null);
    }

    [Fact]
    public void QrCodeOfTextReadsBack()
    {
        var qr = new InnerQRCodeCore { Value = "HELLO 123" };
        qr.CodeConv();

        Assert.Equal(21, qr.DrawBar().GetLength(0));
        var result = DecodeQr(qr);
        Assert.Equal("HELLO 123", result.Text);
        Assert.Equal(0, result.ErrorsCorrected);
    }

    [Fact]
    public void LongQrCodeInterleavesItsBlocks()
    {
        // Version 22 at level H: 25 blocks of two lengths.
        string text = new string('x', 400);
        var qr = new InnerQRCodeCore { Value = text, ErrorLevel = QRCodeErrorLevel.High };
        qr.CodeConv();

        var result = DecodeQr(qr);
        Assert.Equal(text, result.Text);
        Assert.Equal(0, result.ErrorsCorrected);
    }

    [Fact]
    public void ConnectedQrCodeHoldsItsShareOfTheText()
    {
        string text = new string('7', 60);
        var qr = new InnerQRCodeCore { Value = text, Version = 1, Connection = true, ConnectionNo = 1 };
        qr.CodeConv();

        // Version 1-L holds 35 digits after the structured append header, so 60 take two symbols.
        Assert.Equal(2, qr.SymbolCount);
        var result = DecodeQr(qr);
        Assert.Equal(text.Substring(35), result.Text);
        Assert.Equal(1, result.StructuredAppendSequenceNumber >> 4);
    }

    [Fact]
    public void QrCodeTooLongForItsVersionIsRefused()
    {
        var qr = new InnerQRCodeCore { Value = "HELLO WORLD, HELLO WORLD", Version = 1, ErrorLevel = QRCodeErrorLevel.High };

        var ex = Assert.Throws<BarCodeException>(() => qr.CodeConv());
        Assert.Equal(BarCodeException.EnumErrorCode.TooBigValue, ex.ErrorCode);
    }

    [Fact]
    public void Rss14OfGtinReadsBackWithItsCheckDigit()
    {
        var rss = new InnerRSS14Core { Value = "0123456789012" };
        rss.CodeConv();
        bool[,] row = rss.DrawBar();
        Assert.Equal(96, row.GetLength(1));

        // A 3-pixel module, 33 modules high, with a quiet zone.
        int width = (96 + 20) * 3, height = 40 * 3;
        var pixels = new byte[width * height];
        for (int i = 0; i < pixels.Length; i++)
            pixels[i] = 255;
        for (int y = 10; y < height - 10; y++)
            for (int x = 0; x < 96 * 3; x++)
                if (row[0, x / 3])
                    pixels[y * width + 30 + x] = 0;
        var reader = new BarcodeReaderGeneric();
        reader.Options.PossibleFormats = new[] { BarcodeFormat.RSS_14 };
        var result = reader.Decode(new RGBLuminanceSource(pixels, width, height, RGBLuminanceSource.BitmapFormat.Gray8));

        Assert.Equal("01234567890128", result.Text);
        Assert.Equal("(01)01234567890128", rss.Label);
    }

    [Fact]
    public void Rss14RefusesAWrongCheckDigit()
    {
        var rss = new InnerRSS14Core { Value = "01234567890120" };

        var ex = Assert.Throws<BarCodeException>(() => rss.CodeConv());
        Assert.Equal(BarCodeException.EnumErrorCode.BadValue, ex.ErrorCode);
    }

    [Fact]
    public void Gs1128SeparatesVariableFieldsWithFnc1()
    {
        // (10) is a variable-length field, so FNC1 (U+2000, byte 0xF0) ends it before (21).
        byte[] symbol = System.Text.Encoding.ASCII.GetBytes("10ABC_21123");
        symbol[5] = 0xF0;
        var code = new InnerCode128Core { Fnc1Start = true };
        code.CodeConv(symbol);
        bool[,] row = code.DrawBar();

        int width = (row.GetLength(1) + 24) * 2, height = 40;
        var pixels = new byte[width * height];
        for (int i = 0; i < pixels.Length; i++)
            pixels[i] = 255;
        for (int y = 5; y < height - 5; y++)
            for (int x = 0; x < row.GetLength(1) * 2; x++)
                if (row[0, x / 2])
                    pixels[y * width + 24 + x] = 0;
        var reader = new BarcodeReaderGeneric();
        reader.Options.PossibleFormats = new[] { BarcodeFormat.CODE_128 };
        reader.Options.AssumeGS1 = true;
        var result = reader.Decode(new RGBLuminanceSource(pixels, width, height, RGBLuminanceSource.BitmapFormat.Gray8));

        Assert.Equal("]C110ABC\u001d21123", result.Text);
    }
    private static Result ReadPdf417(InnerPDF417Core pdf)
    {
        // Modules 2 pixels wide, rows InnerPDF417Core.RowHeight modules high, a 10-module quiet zone.
        bool[,] rows = pdf.DrawBar();
        int module = 2, margin = 20, rowHeight = InnerPDF417Core.RowHeight * module;
        int width = rows.GetLength(1) * module + 2 * margin, height = rows.GetLength(0) * rowHeight + 2 * margin;
        var pixels = new byte[width * height];
        for (int i = 0; i < pixels.Length; i++)
            pixels[i] = 255;
        for (int y = 0; y < rows.GetLength(0) * rowHeight; y++)
            for (int x = 0; x < rows.GetLength(1) * module; x++)
                if (rows[y / rowHeight, x / module])
                    pixels[(y + margin) * width + margin + x] = 0;
        var reader = new BarcodeReaderGeneric();
        reader.Options.PossibleFormats = new[] { BarcodeFormat.PDF_417 };
        return reader.Decode(new RGBLuminanceSource(pixels, width, height, RGBLuminanceSource.BitmapFormat.Gray8));
    }

    [Fact]
    public void Pdf417OfTextReadsBack()
    {
        var pdf = new InnerPDF417Core { Value = "HELLO 123", ErrorLevel = 3 };
        pdf.CodeConv();

        var result = ReadPdf417(pdf);
        Assert.Equal("HELLO 123", result.Text);
        Assert.Equal("3", result.ResultMetadata[ResultMetadataType.ERROR_CORRECTION_LEVEL].ToString());
        // Start pattern, left row indicator, the data columns, right row indicator, stop pattern.
        Assert.Equal(17 * pdf.SymbolColumn + 69, pdf.DrawBar().GetLength(1));
    }

    [Fact]
    public void CompactPdf417TallerThanWideStaysUpright()
    {
        // One data column of a compact symbol is 52 modules across, fewer than its 60 rows.
        var pdf = new InnerPDF417Core { Value = "PDF417", Type = PDF417Type.Simple, Col = 1, Row = 60 };
        pdf.CodeConv();

        Assert.Equal(60, pdf.SymbolRow);
        Assert.Equal(52, pdf.GetElementCount());
        Assert.Equal("PDF417", ReadPdf417(pdf).Text);
    }

    [Fact]
    public void Pdf417TooLongForItsColumnsAndRowsIsRefused()
    {
        var pdf = new InnerPDF417Core { Value = new string('x', 100), Col = 1, Row = 3 };

        var ex = Assert.Throws<BarCodeException>(() => pdf.CodeConv());
        Assert.Equal(BarCodeException.EnumErrorCode.TooBigValue, ex.ErrorCode);
    }
    private static Result ReadRssExpanded(InnerRSSExpandedCore rss)
    {
        // Modules 3 pixels wide, rows of pairs 34 modules high, separators 1, a quiet zone.
        bool[,] modules = rss.DrawBar();
        int[] heights = rss.RowHeights;
        int scale = 3, margin = 30, total = 0;
        foreach (int h in heights)
            total += h;
        int width = modules.GetLength(1) * scale + 2 * margin, height = total * scale + 2 * margin;
        var pixels = new byte[width * height];
        for (int i = 0; i < pixels.Length; i++)
            pixels[i] = 255;
        int top = margin;
        for (int row = 0; row < heights.Length; row++)
        {
            for (int y = 0; y < heights[row] * scale; y++)
                for (int x = 0; x < modules.GetLength(1) * scale; x++)
                    if (modules[row, x / scale])
                        pixels[(top + y) * width + margin + x] = 0;
            top += heights[row] * scale;
        }
        var reader = new BarcodeReaderGeneric();
        reader.Options.PossibleFormats = new[] { BarcodeFormat.RSS_EXPANDED };
        reader.Options.TryHarder = true;
        return reader.Decode(new RGBLuminanceSource(pixels, width, height, RGBLuminanceSource.BitmapFormat.Gray8));
    }

    [Fact]
    public void RssExpandedOfElementStringReadsBack()
    {
        // (01) and (10) in numeric, alphanumeric and ISO/IEC 646 modes; FNC1 ends (10).
        var rss = new InnerRSSExpandedCore { Value = "0190012345678908\u200010ABC-12/x\u200021xyz!" };
        rss.CodeConv();

        Assert.Equal(1, rss.DrawBar().GetLength(0));
        Assert.Equal("(01)90012345678908(10)ABC-12/x(21)xyz!", ReadRssExpanded(rss).Text);
    }

    [Fact]
    public void RssExpandedStackedReadsBackAcrossItsRows()
    {
        // 17 symbol characters, 9 pairs: 3 a row on 3 rows, with 3 separator rows between each two.
        var rss = new InnerRSSExpandedCore { Value = "011234567890123110ABCDEFGHIJKLMNOPQRST", RowCount = 3 };
        rss.CodeConv();

        Assert.Equal(17, rss.SymbolCharacters);
        Assert.Equal(new[] { 34, 1, 1, 1, 34, 1, 1, 1, 34 }, rss.RowHeights);
        Assert.Equal("(01)12345678901231(10)ABCDEFGHIJKLMNOPQRST", ReadRssExpanded(rss).Text);
    }

    [Fact]
    public void RssExpandedTooLongIsRefused()
    {
        var rss = new InnerRSSExpandedCore { Value = "10" + new string('a', 40) };

        var ex = Assert.Throws<BarCodeException>(() => rss.CodeConv());
        Assert.Equal(BarCodeException.EnumErrorCode.TooBigValue, ex.ErrorCode);
    }

    private static string ReadDataMatrix(InnerDataMatrixCore dm)
    {
        bool[,] modules = dm.DrawBar();
        var bits = new BitMatrix(modules.GetLength(1), modules.GetLength(0));
        for (int y = 0; y < modules.GetLength(0); y++)
            for (int x = 0; x < modules.GetLength(1); x++)
                if (modules[y, x])
                    bits[x, y] = true;
        return new ZXing.Datamatrix.Internal.Decoder().decode(bits).Text;
    }

    [Fact]
    public void DataMatrixOfTextReadsBack()
    {
        var dm = new InnerDataMatrixCore { Value = "HELLO 123" };
        dm.CodeConv();

        Assert.Equal(14, dm.DrawBar().GetLength(0));
        Assert.Equal("HELLO 123", ReadDataMatrix(dm));
    }

    [Fact]
    public void DataMatrixTakesItsFixedRectangularSize()
    {
        var dm = new InnerDataMatrixCore { Value = "12345678", SymbolSize = DataMatrixEcc200SymbolSize.Rectangular8x32, EncodingMode = DataMatrixEcc200EncodingMode.C40 };
        dm.CodeConv();

        Assert.Equal(8, dm.DrawBar().GetLength(0));
        Assert.Equal(32, dm.DrawBar().GetLength(1));
        Assert.Equal("12345678", ReadDataMatrix(dm));
    }

    [Fact]
    public void DataMatrixTooLongForItsSizeIsRefused()
    {
        var dm = new InnerDataMatrixCore { Value = "HELLO WORLD", SymbolSize = DataMatrixEcc200SymbolSize.Square10 };

        var ex = Assert.Throws<BarCodeException>(() => dm.CodeConv());
        Assert.Equal(BarCodeException.EnumErrorCode.TooBigValue, ex.ErrorCode);
    }
}
