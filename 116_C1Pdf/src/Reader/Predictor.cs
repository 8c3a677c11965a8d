/*
 * Reverses the TIFF and PNG predictors that can be applied to Flate or LZW stream data. Decode
 * reads the predictor parameters and dispatches on them. The PNG path splits the data into rows,
 * each led by a filter-type byte, and undoes each row's filter using the restored row above it.
 * Rows must therefore be processed top to bottom.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace C1.Pdf.Reader
{
    static class Predictor
    {
        /// <summary>
        /// Missing parameters default to predictor 1, one color, 8 bits and one column, and
        /// int.Parse throws on non-integer values. Values 10 to 15 are handled alike because each
        /// PNG row carries its own filter type. Unknown predictors return the data unchanged.
        /// </summary>
        internal static byte[] Decode(byte[] data, Dictionary<string, object> decodeParameters)
        {
            object obj;
            var predictor = 1;
            if (decodeParameters.TryGetValue("/Predictor", out obj))
                predictor = int.Parse(obj.ToString());
            var colors = 1;
            if (decodeParameters.TryGetValue("/Colors", out obj))
                colors = int.Parse(obj.ToString());
            var bitsPerComponent = 8;
            if (decodeParameters.TryGetValue("/BitsPerComponent", out obj))
                bitsPerComponent = int.Parse(obj.ToString());
            var columns = 1;
            if (decodeParameters.TryGetValue("/Columns", out obj))
                columns = int.Parse(obj.ToString());

            switch (predictor)
            {
                case 1:
                    return data;
                case 2:
                    return TiffPredictor(data, colors, columns);
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                    return PngPretictor(data, columns, colors, bitsPerComponent);
                default:
                    return data;
            }
        }

        /// <summary>
        /// Works in place and treats every component as one byte, so bits per component is not
        /// consulted. Each row is columns*colors bytes, and every byte after the first pixel adds
        /// the byte one pixel to its left, wrapping modulo 256. Example: colors 3 and columns 4
        /// give 12-byte rows, and row 1 starts adding at index 15. A trailing partial row is left
        /// as is.
        /// </summary>
        private static byte[] TiffPredictor(byte[] data, int colors, int columns)
        {
            var lines = data.Length / (columns * colors);
            for (int i = 0; i < lines; i++)
            {
                var ptr = colors * (i * columns + 1);
                for (int j = colors; j < columns * colors; j++)
                {
                    data[ptr] += data[ptr - colors];
                    ptr++;
                }
            }
            return data;
        }

        /// <summary>
        /// Each input row is one filter byte plus bytesPerRow data bytes; with 5 columns, 1 color
        /// and 8 bits, every 6 input bytes give 5 output bytes. A trailing fragment shorter than a
        /// full row is dropped. Unknown filter types keep the row's bytes unchanged.
        /// </summary>
        private static byte[] PngPretictor(byte[] data, int columns, int colors, int bpc)
        {
            var lst = new List<byte[]>();
            int bytesPerRow = (columns * colors * bpc + 7) / 8;
            byte[] curLine = null, prevLine = null;

            MemoryStream dataStream = new MemoryStream(data);
            while (dataStream.Length - dataStream.Position >= bytesPerRow + 1)
            {
                var filterByte = dataStream.ReadByte() & 0xff;
                curLine = new byte[bytesPerRow];
                for (int i = 0; i < curLine.Length; i++)
                    curLine[i] = (byte)dataStream.ReadByte();

                switch (filterByte)
                {
                    case 0:
                        break;
                    case 1:
                        doSubLine(curLine, bpc, colors);
                        break;
                    case 2:
                        doUpLine(curLine, prevLine);
                        break;
                    case 3:
                        doAverageLine(curLine, prevLine, bpc, colors);
                        break;
                    case 4:
                        doPaethLine(curLine, prevLine, bpc, colors, bytesPerRow);
                        break;
                }

                lst.Add(curLine);
                prevLine = curLine;
            }

            var list = new List<byte>();
            foreach (var item in lst)
                list.AddRange(item);

            return list.ToArray();
        }

        /// <summary>
        /// The left neighbor is one pixel back, and pixels smaller than a byte round up to 1 byte
        /// (1 bit and 1 color give 1). Working left to right means each addition uses a neighbor
        /// that is already restored.
        /// </summary>
        internal static void doSubLine(byte[] curLine, int bitsPerComponent, int colors)
        {
            int bytesPerPixel = (int)Math.Ceiling(bitsPerComponent * colors / 8.0);
            for (var i = 0; i < curLine.Length; i++)
            {
                var left = i - bytesPerPixel;
                if (left >= 0)
                    curLine[i] += curLine[left];
            }
        }

        /// <summary>
        /// The first row has no row above; treating that row as zeros leaves the current row
        /// unchanged.
        /// </summary>
        internal static void doUpLine(byte[] curLine, byte[] prevLine)
        {
            if (prevLine == null)
                return;

            for (var i = 0; i < curLine.Length; i++)
                curLine[i] += prevLine[i];
        }

        internal static void doAverageLine(byte[] curLine, byte[] prevLine, int bitsPerComponent, int colors)
        {
            int bytesPerPixel = (int)Math.Ceiling(bitsPerComponent * colors / 8.0);
            for (var i = 0; i < curLine.Length; i++)
            {
                var left = 0;
                var up = 0;
                int leftPos = i - bytesPerPixel;
                if (leftPos >= 0)
                    left = curLine[leftPos] & 0xff;
                if (prevLine != null)
                    up = prevLine[i] & 0xff;
                // The left value is already restored, and up is 0 on the first row. Example: left
                // 10 and up 21 add floor(15.5) = 15.
                curLine[i] += (byte)Math.Floor(((left + up) / 2.0));
            }
        }

        internal static void doPaethLine(byte[] curLine, byte[] prevLine, int bitsPerComponent, int colors, int rowSize)
        {
            int bytesPerPixel = (int)Math.Ceiling(bitsPerComponent * colors / 8.0);

            // For the first pixel, left and upper-left are both zero, so the Paeth choice reduces
            // to the byte above.
            if (prevLine != null)
                for (var i = 0; i < bytesPerPixel; i++)
                    curLine[i] += prevLine[i];

            for (var i = bytesPerPixel; i < rowSize; i++)
            {
                var left = curLine[i - bytesPerPixel] & 0xff;
                int up;
                int upLeft;

                if (prevLine == null)
                {
                    up = 0;
                    upLeft = 0;
                }
                else
                {
                    up = prevLine[i] & 0xff;
                    upLeft = prevLine[i - bytesPerPixel] & 0xff;
                }

                int paeth;
                {
                    int p = left + up - upLeft;
                    int pa = Math.Abs(p - left);
                    int pb = Math.Abs(p - up);
                    int pc = Math.Abs(p - upLeft);

                    // Ties prefer left, then up. Example: left 10, up 20 and upper-left 15 give p
                    // = 15 and distances 5, 5 and 0, so upper-left 15 is added.
                    if (pa <= pb && pa <= pc)
                        paeth = left;
                    else if (pb <= pc)
                        paeth = up;
                    else
                        paeth = upLeft;
                }

                curLine[i] += (byte)paeth;
            }
        }

        /// <summary>
        /// Applies the same selection as the inline block in doPaethLine, as a standalone function
        /// of three neighbor values.
        /// </summary>
        internal static int paeth(int left, int up, int upLeft)
        {
            var p = left + up - upLeft;
            var pa = Math.Abs(p - left);
            var pb = Math.Abs(p - up);
            var pc = Math.Abs(p - upLeft);

            if (pa <= pb && pa <= pc)
                return left;
            else if (pb <= pc)
                return up;
            else
                return upLeft;
        }
    }
}
