// Written for the build from the calls of the metafile converter (src/PdfMetafileConverter.cs), which draws a
// metafile's StretchDIBits records with it: a device-independent bitmap read from a record (its BITMAPINFOHEADER,
// colour table and rows), decoded when it is uncompressed at 1, 4, 8 or 24 bits a pixel (otherwise the converter has
// GDI draw it: SetBitmap copies 32-bit rows), a 1-bit mask applied as the transparency of the picture it masks, a
// stencil mask written as an image mask, and mirroring (the record's negative width or height) applied to the pixels.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace C1.Pdf
{
    internal partial class PdfImageDIB
    {
        /// <summary>The fields of a bitmap's BITMAPINFOHEADER that the converter reads.</summary>
        internal class BitmapInfo
        {
            internal int biWidth;
            /// <summary>The height; positive for rows stored bottom-up, negative for top-down.</summary>
            internal int biHeight;
            internal int biBitCount;
            internal int biCompression;
            internal int biClrUsed;
        }

        internal BitmapInfo _bmi;
        /// <summary>Whether the picture is drawn mirrored top to bottom, or left to right.</summary>
        internal bool _vertRotate;
        internal bool _horzRotate;
        /// <summary>The mask that makes parts of the picture transparent.</summary>
        internal PdfImageDIB _mask;

        Color[] _palette;
        byte[] _bits;
        int _stride;

        /// <summary>
        /// Reads the bitmap of a metafile record: <paramref name="data"/> is the record after its 8-byte type and
        /// size, and the offsets count from the record's start.
        /// </summary>
        internal PdfImageDIB(BinaryReader br, byte[] data, int offBmi, int cbBmi, int offBits, int cbBits)
            : base((Image)null)
        {
            int bmi = offBmi - 8;
            _bmi = new BitmapInfo
            {
                biWidth = BitConverter.ToInt32(data, bmi + 4),
                biHeight = BitConverter.ToInt32(data, bmi + 8),
                biBitCount = BitConverter.ToInt16(data, bmi + 14),
                biCompression = BitConverter.ToInt32(data, bmi + 16),
                biClrUsed = BitConverter.ToInt32(data, bmi + 32),
            };
            int headerSize = BitConverter.ToInt32(data, bmi);
            int colors = _bmi.biBitCount <= 8 ? (_bmi.biClrUsed > 0 ? _bmi.biClrUsed : 1 << _bmi.biBitCount) : 0;
            _palette = new Color[colors];
            for (int i = 0; i < colors && bmi + headerSize + i * 4 + 3 < data.Length; i++)
            {
                int at = bmi + headerSize + i * 4;
                _palette[i] = Color.FromArgb(data[at + 2], data[at + 1], data[at]);
            }
            _stride = ((Math.Abs(_bmi.biWidth) * _bmi.biBitCount + 31) / 32) * 4;
            int length = Math.Min(cbBits, data.Length - (offBits - 8));
            _bits = new byte[Math.Max(0, length)];
            Array.Copy(data, offBits - 8, _bits, 0, _bits.Length);
            if (IsValid)
                _image = Decode();
        }

        /// <summary>Whether the bitmap is decoded here: uncompressed, at 1, 4, 8 or 24 bits a pixel, with all its rows.</summary>
        internal bool IsValid
        {
            get
            {
                int bits = _bmi.biBitCount;
                return _bmi.biCompression == 0 && (bits == 1 || bits == 4 || bits == 8 || bits == 24)
                    && _bmi.biWidth > 0 && _bmi.biHeight != 0 && _bits.Length >= _stride * Math.Abs(_bmi.biHeight);
            }
        }

        /// <summary>Whether the bitmap has one bit a pixel.</summary>
        internal bool IsMonochrome
        {
            get { return _bmi.biBitCount == 1; }
        }

        /// <summary>The bitmap's size in pixels.</summary>
        internal Size Size
        {
            get { return new Size(Math.Abs(_bmi.biWidth), Math.Abs(_bmi.biHeight)); }
        }

        int RowOffset(int y)
        {
            // Rows are stored bottom-up unless the height is negative.
            return (_bmi.biHeight > 0 ? Math.Abs(_bmi.biHeight) - 1 - y : y) * _stride;
        }

        int ColorIndex(int x, int y)
        {
            int row = RowOffset(y);
            switch (_bmi.biBitCount)
            {
                case 1: return (_bits[row + x / 8] >> (7 - x % 8)) & 1;
                case 4: return (_bits[row + x / 2] >> (x % 2 == 0 ? 4 : 0)) & 0xF;
                default: return _bits[row + x];
            }
        }

        Color GetPixel(int x, int y)
        {
            if (_bmi.biBitCount == 24 || _bmi.biBitCount == 32)
            {
                int at = RowOffset(y) + x * (_bmi.biBitCount / 8);
                return Color.FromArgb(_bits[at + 2], _bits[at + 1], _bits[at]);
            }
            int index = ColorIndex(x, y);
            return index < _palette.Length ? _palette[index] : Color.Black;
        }

        Bitmap Decode()
        {
            Size size = Size;
            var bmp = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb);
            for (int y = 0; y < size.Height; y++)
                for (int x = 0; x < size.Width; x++)
                    bmp.SetPixel(x, y, GetPixel(x, y));
            return bmp;
        }

        /// <summary>Copies the bitmap's pixels (32-bit rows included) into a bitmap of its size, opaque.</summary>
        internal void SetBitmap(Bitmap bmp)
        {
            Size size = Size;
            if (_bits.Length < _stride * size.Height)
                return;
            for (int y = 0; y < Math.Min(size.Height, bmp.Height); y++)
                for (int x = 0; x < Math.Min(size.Width, bmp.Width); x++)
                    bmp.SetPixel(x, y, GetPixel(x, y));
        }

        /// <summary>
        /// Makes the pixels of the picture transparent where a 1-bit mask of its size is white (the AND mask of a
        /// transparent blit, <paramref name="whiteIsTransparent"/>) or else where it is black.
        /// </summary>
        internal void SetMask(PdfImageDIB mask, bool whiteIsTransparent)
        {
            _mask = mask;
            var bmp = _image as Bitmap;
            if (bmp == null || mask == null || mask.Size != Size)
                return;
            for (int y = 0; y < bmp.Height; y++)
            {
                for (int x = 0; x < bmp.Width; x++)
                {
                    bool white = mask.GetPixel(x, y).GetBrightness() > 0.5f;
                    if (white == whiteIsTransparent)
                        bmp.SetPixel(x, y, Color.FromArgb(0, bmp.GetPixel(x, y)));
                }
            }
        }

        /// <summary>A copy of the bitmap (its pixels, mask and mirroring).</summary>
        internal PdfImageDIB Clone()
        {
            var copy = (PdfImageDIB)MemberwiseClone();
            if (_image != null)
                copy._image = (Image)_image.Clone();
            copy._objID = 0;
            return copy;
        }

        /// <summary>Mirrors the pixels as the flags say, once, and clears the flags.</summary>
        internal void ApplyMirroring()
        {
            if (_image != null && (_horzRotate || _vertRotate))
                _image.RotateFlip(_horzRotate && _vertRotate ? RotateFlipType.RotateNoneFlipXY : _horzRotate ? RotateFlipType.RotateNoneFlipX : RotateFlipType.RotateNoneFlipY);
            _horzRotate = _vertRotate = false;
        }

        /// <summary>
        /// A 1-bit stencil mask is written as an image mask (its black pixels paint); any other bitmap as a picture.
        /// </summary>
        internal override void Write(C1PdfDocumentBase doc)
        {
            if (!IsMask || !IsMonochrome || _bits == null)
            {
                base.Write(doc);
                return;
            }
            Size size = Size;
            int rowBytes = (size.Width + 7) / 8;
            var packed = new byte[rowBytes * size.Height];
            for (int y = 0; y < size.Height; y++)
                for (int x = 0; x < size.Width; x++)
                    if (GetPixel(x, y).GetBrightness() > 0.5f)
                        packed[y * rowBytes + x / 8] |= (byte)(0x80 >> (x % 8));
            byte[] stored = C1PdfDocumentBase.CompressData(packed, doc.Compression);
            _objID = doc.BeginObj("ImageMask");
            doc.BeginDict();
            doc.AddDictEntry("Type", "/XObject");
            doc.AddDictEntry("Subtype", "/Image");
            if (doc.IsCompressed)
                doc.AddDictEntry("Filter", "/FlateDecode");
            doc.AddDictEntry("Length", doc.Security.GetStreamLength(stored));
            doc.AddDictEntry("Width", size.Width);
            doc.AddDictEntry("Height", size.Height);
            doc.AddDictEntry("ImageMask", true);
            doc.AddDictEntry("BitsPerComponent", 1);
            doc.EndDict();
            doc.WriteStream(_objID, stored);
            doc.EndObj();
        }
    }

    public partial class C1PdfDocument
    {
        /// <summary>
        /// Adds an image to the document's images (an equal one is stored once); returns its index there.
        /// </summary>
        internal int AddImage(PdfImage image)
        {
            int index = _images.IndexOf(image);
            if (index < 0)
            {
                _images.Add(image);
                index = _images.Count - 1;
            }
            return index;
        }

        /// <summary>
        /// Draws an image stretched to a rectangle (mirrored where its width or height is negative), clipped to
        /// <paramref name="clip"/> unless that is empty.
        /// </summary>
        public void DrawImage(Image image, RectangleF rc, RectangleF clip)
        {
            DrawImage(new PdfImage((Image)image.Clone()), rc, clip);
        }

        internal void DrawImage(PdfImage image, RectangleF rc, RectangleF clip)
        {
            var dib = image as PdfImageDIB;
            if (dib != null)
            {
                // The bitmap carries its own mirroring, so it is drawn upright in the normalized rectangle.
                if (dib._horzRotate || dib._vertRotate)
                {
                    dib.ApplyMirroring();
                    rc = RectangleF.FromLTRB(Math.Min(rc.Left, rc.Right), Math.Min(rc.Top, rc.Bottom), Math.Max(rc.Left, rc.Right), Math.Max(rc.Top, rc.Bottom));
                }
                if (dib._image == null)
                    return;
            }
            int index = AddImage(image);
            BeginDraw();
            if (!clip.IsEmpty)
            {
                RectangleF c = ConvertCoordinates(clip);
                Write("{0} {1} {2} {3} re\r\nW\r\nn\r\n", FmtDouble(c.X), FmtDouble(c.Y), FmtDouble(c.Width), FmtDouble(c.Height));
            }
            Write("{0} 0 0 {1} {2} {3} cm\r\n/I{4} Do\r\n", FmtDouble(rc.Width), FmtDouble(rc.Height), FmtDouble(rc.X), FmtDouble(PageSize.Height - rc.Bottom), index);
            EndDraw();
        }
    }
}
