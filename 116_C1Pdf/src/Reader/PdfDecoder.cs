/*
 * Applies one PDF stream filter to a byte array and returns the decoded bytes. Decode dispatches
 * on the filter name to inflate, LZW, ASCII85, CCITT fax, JPEG, JBIG2 or run-length decoding. For
 * Flate and LZW it then runs Predictor.Decode when decode parameters are present. JPEG data
 * becomes interleaved raw samples only for the color-space cases it checks; in other cases, and
 * for unlisted filter names, the input comes back unchanged. The remaining public helpers are
 * self-contained decoders for single encodings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using C1.Zip;
using FluxJpeg.Core;
using FluxJpeg.Core.Decoder;
using org.jpedal.jbig2;

namespace C1.Pdf.Reader
{
    static class PdfDecoder
    {
        /// <summary>
        /// Handles exactly one filter per call, so a filter chain needs one call per filter, in
        /// order. The pdf argument supplies the dictionary values and resources that the CCITT and
        /// DCT branches read. contentDic, when given, replaces pdf.Content as the CCITT parameter
        /// source.
        /// </summary>
        internal static byte[] Decode(PdfObject pdf, string filter, Dictionary<string, object> decodeParms, byte[] data, Dictionary<string, object> contentDic = null)
        {
            if (filter == "/FlateDecode")
            {
                // Flate data in PDF is zlib-wrapped, and the two-byte zlib header is skipped so
                // the reader sees the deflate body. Data shorter than two bytes makes the
                // MemoryStream constructor throw.
                using (var inner = new MemoryStream(data, 2, data.Length - 2))
                using (var source = new C1ZStreamReader(inner, false, false))
                using (var dest = new MemoryStream())
                {
                    Util.CopyTo(source, dest);
                    data = dest.ToArray();
                }

                // Predictors are undone only after decompression because they act on the inflated
                // rows.
                if (decodeParms != null)
                    data = Predictor.Decode(data, decodeParms);
            }

            if (filter == "/LZWDecode")
            {
                using (var dest = new MemoryStream())
                {
                    var decoder = new LZWDecoder();
                    decoder.Decode(data, dest);
                    data = dest.ToArray();
                }
                if (decodeParms != null)
                    data = Predictor.Decode(data, decodeParms);

            }
            else if (filter == "/A85" || filter == "/ASCII85Decode")
            {
                using (MemoryStream ms = new MemoryStream(data))
                    data = ASCII85Decode(ms);
            }
            else if (filter == "/CCITTFaxDecode" || filter == "/CCF")
            {
                if (contentDic != null)
                    data = CCITTFaxDecode(contentDic, data);
                else
                    data = CCITTFaxDecode(pdf.Content as Dictionary<string, object>, data);
            }
            else if (filter == "/DCTDecode")
            {
                // The image's /ColorSpace may be a name defined in the resources. In that case it
                // is replaced by the resource entry, so that a Separation array can be recognized
                // below.
                Object csName = pdf.GetValue("/ColorSpace") ?? pdf.GetValue("/CS");
                Dictionary<string, object> res = pdf.GetResource("/ColorSpace");
                if (csName is string && res != null)
                    res.TryGetValue(csName as string, out csName);
                
                List<object> cs = PdfObject.AsList(csName);

                // With a soft mask and DeviceRGB, the JPEG is decoded to raw RGB bytes, so later
                // code receives pixels rather than a compressed stream. The callback records the
                // color transform the decoder reports, and GetDCTDecodeData uses it to choose the
                // pixel layout.
                if (pdf.GetValue("/SMask") != null && pdf.GetString("/ColorSpace") == "/DeviceRGB")
                {
                    JpegDecoder decoder = new JpegDecoder(new MemoryStream(data));
                    ColorSpace adobeColorSpace = ColorSpace.Undefined;
                    var jpeg = decoder.Decode((byte colorSpace) => { adobeColorSpace = (ColorSpace)colorSpace; });
                    data = GetDCTDecodeData(adobeColorSpace, jpeg);
                }

                // The && binds tighter than ||, so this branch runs for a Separation array of at
                // least four elements or for DeviceCMYK. A DeviceCMYK JPEG with no reported
                // transform and a relative-colorimetric intent is switched to Unknown. Unknown
                // copies the components unchanged rather than converting four planes as YCbCrK.
                if (cs != null && cs.Count >= 4 && cs[0].ToString() == "/Separation" || pdf.GetString("/ColorSpace") == "/DeviceCMYK")
                {
                    JpegDecoder decoder = new JpegDecoder(new MemoryStream(data));
                    ColorSpace adobeColorSpace = ColorSpace.Undefined;
                    var jpeg = decoder.Decode((byte colorSpace) => { adobeColorSpace = (ColorSpace)colorSpace; });
                    var intent = pdf.GetString("/Intent");

                    if (pdf.GetString("/ColorSpace") == "/DeviceCMYK" && adobeColorSpace == ColorSpace.Undefined && intent == "/RelativeColorimetric")
                        adobeColorSpace = ColorSpace.Unknown;

                    data = GetDCTDecodeData(adobeColorSpace, jpeg);
                }
            }
            else if (filter == "/JBIG2Decode")
            {
                data = JBIG2Decode(decodeParms, data);
            }
            else if (filter == "/RunLengthDecode" || filter == "/RL")
            {
                data = RunLengthDecode(data);
            }

            return data;
        }

        /// <summary>
        /// Globals shared by several JBIG2 images arrive either as a stream object or as bytes
        /// already extracted. Any decoding failure returns the still-encoded input instead of
        /// throwing.
        /// </summary>
        internal static byte[] JBIG2Decode(Dictionary<string, object> decodeParms, byte[] data)
        {
            try
            {
                var decoder = new JBIG2Decoder();
                if (decodeParms != null)
                {
                    object obj = null;
                    decodeParms.TryGetValue("/JBIG2Globals", out obj);
                    if (obj != null)
                    {
                        if (obj is PdfObject)
                            decoder.GlobalData = (obj as PdfObject).GetStreamData();
                        else if (obj is byte[])
                            decoder.GlobalData = obj as byte[];
                    }
                }
                return decoder.decodeJBIG2(data);
            }
            catch (Exception)
            {
                return data;
            }
        }

        /// <summary>
        /// The decoded image stores one [x, y] plane per component. YCbCr yields RGB, YCbCrK yields
        /// CMYK, and Unknown copies the planes as they are. With no transform reported, the plane
        /// count decides: 1 copies gray, 3 converts to RGB, 4 converts to CMYK. Any other count or
        /// transform throws PdfParserException.
        /// </summary>
        internal static byte[] GetDCTDecodeData(ColorSpace adobeColorSpace, DecodedJpeg jpeg)
        {
            var width = jpeg.Image.Width;
            var height = jpeg.Image.Height;
            var raster = jpeg.Image.Raster;

            switch (adobeColorSpace)
            {
                case ColorSpace.YCbCr:
                    return GetRGBData(raster, width, height);
                case ColorSpace.YCbCrK:
                    return GetCMYKData(raster, width, height);
                case ColorSpace.Unknown:
                    return GetDefaultData(raster, width, height);
                case ColorSpace.Undefined:
                    switch (jpeg.Image.Raster.Length)
                    {
                        case 1:
                            return GetDefaultData(raster, width, height);
                        case 3:
                            return GetRGBData(raster, width, height);
                        case 4:
                            return GetCMYKData(raster, width, height);
                        default:
                            throw new PdfParserException("Color space is not supported.");
                    }
                default:
                    throw new PdfParserException("Color space is not supported.");
            }
        }

        /// <summary>
        /// Interleaves all planes row by row with no conversion, writing width*height*planes bytes.
        /// For three planes the order is pixel 0 planes 0, 1, 2, then pixel 1, and so on.
        /// </summary>
        private static byte[] GetDefaultData(byte[][,] raster, int width, int height)
        {
            var data = new byte[width * height * raster.Length];
            int idx = 0;
            for (int r = 0; r < height; r++)
            {
                for (int c = 0; c < width; c++)
                {
                    for (int i = 0; i < raster.Length; i++)
                    {
                        data[idx++] = raster[i][c, r];
                    }
                }
            }

            return data;
        }

        /// <summary>
        /// Converts the first three planes from YCbCr to RGB, inverts them into C, M and Y, and
        /// passes the fourth plane through as K. Example: a pixel that converts to RGB (255, 0, 0)
        /// is written as 0, 255, 255 followed by its K byte.
        /// </summary>
        private static byte[] GetCMYKData(byte[][,] raster, int width, int height)
        {
            var data = new byte[width * height * 4];
            int idx = 0;

            for (int r = 0; r < height; r++)
            {
                for (int c = 0; c < width; c++)
                {
                    Byte y = raster[0][c, r];
                    Byte cb = raster[1][c, r];
                    Byte cr = raster[2][c, r];
                    Byte key = raster[3][c, r];

                    YCbCr.toRGB(ref y, ref cb, ref cr);

                    byte cyan = (byte)(255 - y);
                    byte magenta = (byte)(255 - cb);
                    byte yellow = (byte)(255 - cr);

                    data[idx++] = (byte)cyan;
                    data[idx++] = (byte)magenta;
                    data[idx++] = (byte)yellow;
                    data[idx++] = key;
                }
            }

            return data;
        }

        /// <summary>
        /// Walks the pixels the same way for three planes, writing the converted R, G and B in
        /// place of Y, Cb and Cr.
        /// </summary>
        private static byte[] GetRGBData(byte[][,] raster, int width, int height)
        {
            var data = new byte[width * height * 3];
            int idx = 0;

            for (int r = 0; r < height; r++)
            {
                for (int c = 0; c < width; c++)
                {
                    var y = raster[0][c, r];
                    var cb = raster[1][c, r];
                    var cr = raster[2][c, r];
                    YCbCr.toRGB(ref y, ref cb, ref cr);
                    data[idx++] = y;
                    data[idx++] = cb;
                    data[idx++] = cr;
                }
            }

            return data;
        }

        /// <summary>
        /// Reads ASCII85 text until the end of the stream or the '~' of the closing marker,
        /// skipping NUL and whitespace bytes. A character ch stands for the digit ch - '!' (0..84),
        /// and five digits form one big-endian 32-bit value. A 'z' at a group boundary stands for
        /// four zero bytes. Characters outside '!'..'u' throw ArgumentException.
        /// </summary>
        public static byte[] ASCII85Decode(Stream inp)
        {
            using (MemoryStream outp = new MemoryStream())
            {
                int state = 0;
                int[] chn = new int[5];

                while (true)
                {
                    int ch = inp.ReadByte();
                    if (ch == -1 || ch == '~')
                        break;
                    if (ch == 0)
                        continue;
                    if (System.Char.IsWhiteSpace((char)ch))
                        continue;
                    if (ch == 'z' && state == 0)
                    {
                        outp.WriteByte(0);
                        outp.WriteByte(0);
                        outp.WriteByte(0);
                        outp.WriteByte(0);
                        continue;
                    }
                    if (ch < '!' || ch > 'u')
                        throw new ArgumentException("Illegal character in ASCII85decode");
                    // The five-digit sum can exceed the int range. In the default unchecked
                    // context the arithmetic wraps, and the low 32 bits it keeps are exactly what
                    // the four shifts extract. Example: "!!!!!" gives 0 and writes four zero
                    // bytes.
                    chn[state] = ch - '!';
                    ++state;
                    if (state == 5)
                    {
                        state = 0;
                        int r = 0;
                        for (int k = 0; k < 5; ++k)
                            r = r * 85 + chn[k];
                        outp.WriteByte((byte)(r >> 24));
                        outp.WriteByte((byte)(r >> 16));
                        outp.WriteByte((byte)(r >> 8));
                        outp.WriteByte((byte)r);
                    }
                }

                // A final partial group of n digits (2 to 4) yields n - 1 bytes. They are taken
                // from the top of a value whose missing digits are filled by fixed padding terms.
                // A single leftover digit produces nothing.
                int d = 0;
                if (state == 2)
                {
                    d = chn[0] * 85 * 85 * 85 * 85 + chn[1] * 85 * 85 * 85 + 85 * 85 * 85 + 85 * 85 + 85;
                    outp.WriteByte((byte)(d >> 24));
                }
                else if (state == 3)
                {
                    d = chn[0] * 85 * 85 * 85 * 85 + chn[1] * 85 * 85 * 85 + chn[2] * 85 * 85 + 85 * 85 + 85;
                    outp.WriteByte((byte)(d >> 24));
                    outp.WriteByte((byte)(d >> 16));
                }
                else if (state == 4)
                {
                    d = chn[0] * 85 * 85 * 85 * 85 + chn[1] * 85 * 85 * 85 + chn[2] * 85 * 85 + (chn[3] + 1) * 85;
                    outp.WriteByte((byte)(d >> 24));
                    outp.WriteByte((byte)(d >> 16));
                    outp.WriteByte((byte)(d >> 8));
                }

                return outp.ToArray();
            }
        }

        /// <summary>
        /// Each pair of hex digits becomes one byte, high nibble first. Whitespace is skipped,
        /// '&gt;' ends the data, and any other non-hex character throws. An odd final digit gets a
        /// zero low nibble, so "A&gt;" decodes to 0xA0.
        /// </summary>
        public static byte[] ASCIIHexDecode(byte[] data)
        {
            MemoryStream outp = new MemoryStream();
            bool first = true;
            int firstdigit = 0;
            for (int k = 0; k < data.Length; ++k)
            {
                int ch = data[k] & 0xff;
                if (ch == '>')
                    break;
                if (isWhitespace(ch))
                    continue;
                int d = getHex(ch);
                if (d == -1)
                    throw new Exception("Illegal character in ASCIIHexDecode.");
                if (first)
                    firstdigit = d;
                else
                    outp.WriteByte((byte)((firstdigit << 4) + d));
                first = !first;
            }
            if (!first)
                outp.WriteByte((byte)(firstdigit << 4));
            return outp.ToArray();
        }

        /// <summary>
        /// Accepts the six PDF whitespace bytes: LF, CR, TAB, space, NUL and form feed.
        /// </summary>
        public static bool isWhitespace(int ch)
        {
            return (ch == '\n' || ch == '\r' || ch == '\t' || ch == ' ' || ch == '\0' || ch == '\f');
        }

        /// <summary>
        /// Returns 0..15 for a hex digit of either case and -1 for anything else, which
        /// ASCIIHexDecode treats as illegal.
        /// </summary>
        public static int getHex(int v)
        {
            if (v >= '0' && v <= '9')
                return v - '0';
            if (v >= 'A' && v <= 'F')
                return v - 'A' + 10;
            if (v >= 'a' && v <= 'f')
                return v - 'a' + 10;
            return -1;
        }

        /// <summary>
        /// Each length byte n controls what follows: 0..127 copies the next n + 1 bytes, 129..255
        /// repeats the next byte 257 - n times, and 128 ends decoding. Example: 0xFE 0x41 writes
        /// 0x41 three times. A run cut short by the end of input stops with what was already
        /// written.
        /// </summary>
        public static byte[] RunLengthDecode(byte[] data)
        {
            MemoryStream outp = new MemoryStream();
            int dupCount = -1;
            for (int i = 0; i < data.Length; i++)
            {
                byte dup = data[i];
                dupCount = dup;
                if (dupCount == 128)
                    break;
                else if (dupCount <= 127)
                {
                    int c = dupCount + 1;
                    for (int j = 0; j < c; j++)
                    {
                        if (++i >= data.Length)
                            break;
                        outp.WriteByte(data[i]);
                    }
                }
                else
                {
                    if (++i >= data.Length)
                        break;
                    byte b = data[i];
                    int c = 257 - (dupCount & 0xFF);
                    for (int j = 0; j < c; j++)
                    {
                        outp.WriteByte(b);
                    }
                }
            }

            return outp.ToArray();
        }

        /// <summary>
        /// Reads the size and coding options from the image dictionary and decodes into a buffer of
        /// 1 bit per pixel, with each row padded to whole bytes. The result is inverted unless
        /// /BlackIs1 is true. Width falls back to 1728 and height to 0 when absent. The abbreviated
        /// inline-image keys /W, /H and /DP are accepted as alternatives.
        /// </summary>
        public static byte[] CCITTFaxDecode(Dictionary<string, object> dict, byte[] data)
        {
            var width = 1728;
            var height = 0;
            var k = 0;
            var blackIs1 = false;
            var encodedByteAlign = false;
            object obj = null;

            if (dict.TryGetValue("/Width", out obj))
            {
                // A value wrapped in a PdfObject is read through its content. int.Parse throws on
                // a non-integer value.
                if (obj is PdfObject)
                    obj = (obj as PdfObject).Content.ToString();
                width = int.Parse(obj.ToString());
            }
            else if (dict.TryGetValue("/W", out obj))
            {
                if (obj is PdfObject)
                    obj = (obj as PdfObject).Content.ToString();
                width = int.Parse(obj.ToString());
            }
            obj = null;

            if (dict.TryGetValue("/Height", out obj))
            {
                if (obj is PdfObject)
                    obj = (obj as PdfObject).Content.ToString();
                height = int.Parse(obj.ToString());
            }
            else if (dict.TryGetValue("/H", out obj))
            {
                if (obj is PdfObject)
                    obj = (obj as PdfObject).Content.ToString();
                height = int.Parse(obj.ToString());
            }
            obj = null;

            var columns = -1;
            var rows = -1;

            Dictionary<string, object> decodeParms = null;
            if (dict.TryGetValue("/DecodeParms", out obj))
                decodeParms = PdfObject.Dereference(obj) as Dictionary<string, object>;
            else if (dict.TryGetValue("/DP", out obj))
                decodeParms = PdfObject.Dereference(obj) as Dictionary<string, object>;

            // When the parameters are an array (one dictionary per filter), the first entry is
            // used. If neither key exists, obj is null here and decodeParms stays null.
            if (decodeParms == null && obj is List<object>)
                decodeParms = ((List<object>)obj)[0] as Dictionary<string, object>;

            if (decodeParms != null)
            {
                // On a parse failure TryParse writes 0 or false. A malformed /K therefore selects
                // one-dimensional coding, and a malformed /Columns becomes 0 and fails the size
                // check below.
                if (decodeParms.TryGetValue("/K", out obj))
                    int.TryParse(obj.ToString(), out k);
                if (decodeParms.TryGetValue("/BlackIs1", out obj))
                    bool.TryParse(obj.ToString(), out blackIs1);
                if (decodeParms.TryGetValue("/EncodedByteAlign", out obj))
                    bool.TryParse(obj.ToString(), out encodedByteAlign);
                if (decodeParms.TryGetValue("/Columns", out obj))
                {
                    if (obj is PdfObject)
                        int.TryParse((obj as PdfObject).Content.ToString(), out columns);
                    else
                        int.TryParse(obj.ToString(), out columns);
                }
                if (decodeParms.TryGetValue("/Rows", out obj))
                {
                    if (obj is PdfObject)
                        int.TryParse((obj as PdfObject).Content.ToString(), out rows);
                    else
                        int.TryParse(obj.ToString(), out rows);
                }
            }

            // Columns and Rows from the parameters take precedence over the dictionary's width and
            // height.
            if (columns == -1)
                columns = width;
            if (rows == -1)
                rows = height;

            if (columns <= 0 || rows < 0)
                throw new PdfParserException("Invalid CCITTFax image size.");
            // Each row rounds up to whole bytes: 1728 columns and 100 rows give 100 * 216 = 21600
            // bytes. Zero rows passes the check and yields an empty result.
            long byteCount = (long)rows * ((columns + 7L) >> 3);
            if (byteCount > 0x7FFFFFC7) // the largest byte array length
                throw new PdfParserException("Invalid CCITTFax image size.");

            var bytes = (int)byteCount;
            var outData = new byte[bytes];

            CCITTFaxDecoder dc = new CCITTFaxDecoder(1, columns, rows);
            dc.setAlign(encodedByteAlign);

            // The sign of /K picks the coding: 0 is one-dimensional Group 3, positive is mixed
            // two-dimensional Group 3, and negative is Group 4.
            try
            {
                if (k == 0)
                {
                    dc.decodeT41D(outData, data, 0, rows);
                }
                else if (k > 0)
                {
                    dc.decodeT42D(outData, data, 0, rows);
                }
                else if (k < 0)
                {
                    dc.decodeT6(outData, data, 0, rows);
                }
            }
            catch (Exception)
            {
                // If the chosen coding fails, decoding is retried as Group 4 into a fresh zeroed
                // buffer. A second failure is swallowed, and whatever was written by then is
                // returned.
                outData = new byte[bytes];
                try
                {
                    dc.decodeT6(outData, data, 0, rows);
                }
                catch (Exception)
                {
                }
            }

            // Unless /BlackIs1 is true, every bit is flipped, which swaps the meaning of 0 and 1
            // in the returned bitmap.
            if (!blackIs1)
            {
                for (int i = 0; i < outData.Length; i++)
                {
                    outData[i] = (byte)~outData[i];
                }
            }

            return outData;
        }
    }
}
