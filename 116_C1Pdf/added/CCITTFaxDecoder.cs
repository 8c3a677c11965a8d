// Stand-in for the outside CCITT fax decoder class that PdfDecoder calls (not served as a package):
// the image is wrapped in a one-strip TIFF and decoded by the BitMiracle.LibTiff.NET package. Output: 1 bits are black.
using System;
using System.IO;
using BitMiracle.LibTiff.Classic;

namespace C1.Pdf.Reader
{
    internal class CCITTFaxDecoder
    {
        int _columns;
        int _rows;
        bool _align;

        public CCITTFaxDecoder(int fillOrder, int columns, int rows)
        {
            _columns = columns;
            _rows = rows;
        }

        public void setAlign(bool align)
        {
            _align = align;
        }

        public void decodeT41D(byte[] buffer, byte[] data, int startX, int height)
        {
            Decode(buffer, data, height, 3, _align ? 4 : 0);
        }

        public void decodeT42D(byte[] buffer, byte[] data, int startX, int height)
        {
            Decode(buffer, data, height, 3, _align ? 5 : 1);
        }

        public void decodeT6(byte[] buffer, byte[] data, int startX, int height)
        {
            Decode(buffer, data, height, 4, 0);
        }

        void Decode(byte[] buffer, byte[] data, int height, int compression, int t4Options)
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write(new byte[] { 0x49, 0x49, 42, 0 });
            w.Write(8);
            int[][] tags =
            {
                new[] { 256, 4, _columns }, new[] { 257, 4, height }, new[] { 258, 3, 1 }, new[] { 259, 3, compression },
                new[] { 262, 3, 0 }, new[] { 273, 4, 0 }, new[] { 278, 4, height }, new[] { 279, 4, data.Length },
                new[] { compression == 3 ? 292 : 293, 4, t4Options },
            };
            tags[5][2] = 8 + 2 + tags.Length * 12 + 4;
            w.Write((short)tags.Length);
            foreach (var t in tags)
            {
                w.Write((short)t[0]);
                w.Write((short)t[1]);
                w.Write(1);
                if (t[1] == 3)
                {
                    w.Write((short)t[2]);
                    w.Write((short)0);
                }
                else
                    w.Write(t[2]);
            }
            w.Write(0);
            w.Write(data);
            ms.Position = 0;
            using (var tiff = Tiff.ClientOpen("ccitt", "r", ms, new TiffStream()))
            {
                if (tiff == null)
                    throw new InvalidDataException("CCITT data can't be read.");
                int rowBytes = (_columns + 7) >> 3;
                var row = new byte[tiff.ScanlineSize()];
                for (int y = 0; y < height && (y + 1) * rowBytes <= buffer.Length; y++)
                {
                    if (!tiff.ReadScanline(row, y))
                        throw new InvalidDataException("CCITT data can't be decoded.");
                    Array.Copy(row, 0, buffer, y * rowBytes, Math.Min(rowBytes, row.Length));
                }
            }
        }
    }
}
