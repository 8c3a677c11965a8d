/*
 * Wraps a Windows device-independent bitmap stored in a byte array, whose header and pixel bits
 * sit at given offsets. The constructor reads the header and palette through a BinaryReader over
 * the same bytes, then keeps the array for later pixel access. IsValid checks that header against
 * the data length, and both SetBitmap and GetImage depend on it before touching pixels. SetBitmap
 * decodes pixels by hand into an existing Bitmap, while GetImage hands the bits to GDI through
 * CreateDIBitmap. Equals and GetHashCode identify a DIB by its offsets, sizes and the bytes they
 * cover.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

//----------------------------------------------------------------------------
namespace C1.ElbeLio {
    internal class RtfDib {
        #region --INTERNAL INTERFACE

        internal RtfDib(BinaryReader br,
            byte[] data,
            int offBmiSrc, int cbBmiSrc,
            int offBitsSrc, int cbBitsSrc) {
            // Both offsets are moved back by two 32-bit ints, and the shifted values are used for
            // the reader seek, all later indexing into data, and equality, so reader and array
            // must share that origin.
            _offBmiSrc = offBmiSrc - sizeof(int) * 2;
            _cbBmiSrc = cbBmiSrc;
            _offBitsSrc = offBitsSrc - sizeof(int) * 2;
            _cbBitsSrc = cbBitsSrc;
            br.BaseStream.Position = _offBmiSrc;
            _bmi = new BitmapInfo(br);
            _data = data;
        }

        internal bool IsValid {
            get {
                // Any failure here makes SetBitmap do nothing and GetImage return a 1x1 bitmap.
                if (_bmi == null || _data == null)
                    return false;
                if (_bmi.biCompression != (int)RtfCompression.BI_RGB || _bmi.biPlanes != 1)
                    return false;
                switch (_bmi.biBitCount) {
                    case 1:
                    case 4:
                    case 8:
                    case 16:
                    case 24:
                    case 32:
                        break;
                    default:
                        return false;
                }
                // int.MinValue is rejected because Math.Abs of it would overflow here and in Size.
                if (_bmi.biWidth <= 0 || _bmi.biHeight == 0 || _bmi.biHeight == int.MinValue)
                    return false;
                if (_offBitsSrc < 0 || _offBitsSrc > _data.Length)
                    return false;
                // Rows are padded to whole 32-bit words, e.g. 24 bits by 10 pixels: (240 + 31) /
                // 32 = 8 words, or 32 bytes; with biHeight -5 the image needs 160 bytes.
                long cbLine = (((long)_bmi.biBitCount * _bmi.biWidth + 31) / 32) * 4;
                long cbImage = cbLine * Math.Abs((long)_bmi.biHeight);
                if (cbImage > _data.Length - _offBitsSrc)
                    return false;
                return true;
            }
        }

        internal bool IsMonochrome {
            get { return _bmi.biBitCount == 1; }
        }

        internal Size Size {
            get { return new Size(_bmi.biWidth, Math.Abs(_bmi.biHeight)); }
        }

        internal int BytesPerRow {
            // biSizeImage was replaced in the BitmapInfo constructor by stride times row count, so
            // this yields the padded stride, e.g. 160 / 5 = 32.
            get { return _bmi.biSizeImage / Size.Height; }
        }

        public override int GetHashCode() {
            // Equal DIBs have equal offsets and sizes, so hashing only those fields agrees with
            // Equals.
            return _offBmiSrc ^ (_cbBmiSrc << 8) ^ (_offBitsSrc << 16) ^ _cbBitsSrc;
        }

        public override bool Equals(object value) {
            var dib = value as RtfDib;
            if (dib == null)
                return false;
            if (
                _cbBmiSrc != dib._cbBmiSrc ||
                _offBmiSrc != dib._offBmiSrc ||
                _cbBitsSrc != dib._cbBitsSrc ||
                _offBitsSrc != dib._offBitsSrc) {
                return false;
            }
            // Both DIBs index their own arrays at the same offsets, so the byte ranges of the
            // header and the bits are compared directly.
            int so = _offBmiSrc;
            int n = _offBmiSrc + _cbBmiSrc;
            for (int i = so; i < n; i++) {
                if (_data[i] != dib._data[i])
                    return false;
            }
            so = _offBitsSrc;
            n = _offBitsSrc + _cbBitsSrc;
            for (int i = so; i < n; i++) {
                if (_data[i] != dib._data[i])
                    return false;
            }
            return true;
        }

        #endregion
        #region --PRIVATE/INTERNAL

#pragma warning disable 169
		[DllImport("GDI32.DLL")]
		private static extern IntPtr DeleteObject(IntPtr hObject);
#pragma warning restore 169

        /// <summary>
        /// Sequential, packed layout so the object can be marshalled to CreateDIBitmap as a header
        /// followed by a 256-entry palette.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal class BitmapInfo {
            internal int biSize;
            internal int biWidth;
            internal int biHeight;
            internal short biPlanes;
            internal short biBitCount;
            internal int biCompression;
            internal int biSizeImage;
            internal int biXPelsPerMeter;
            internal int biYPelsPerMeter;
            internal int biClrUsed;
            internal int biClrImportant;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            internal int[] bmiColors;
            internal BitmapInfo(BinaryReader br) {
                biSize = br.ReadInt32();
                biWidth = br.ReadInt32();
                biHeight = br.ReadInt32();
                biPlanes = br.ReadInt16();
                biBitCount = br.ReadInt16();
                biCompression = br.ReadInt32();
                biSizeImage = br.ReadInt32();
                biXPelsPerMeter = br.ReadInt32();
                biYPelsPerMeter = br.ReadInt32();
                biClrUsed = br.ReadInt32();
                biClrImportant = br.ReadInt32();
                // Computed in int here, unlike IsValid, and stored over biSizeImage so BytesPerRow
                // can rely on it.
                int cbLine = ((biBitCount * biWidth + 31) / 32) * 4;

                int cbImage = cbLine * Math.Abs(biHeight);
                biSizeImage = cbImage;
                int color = 0;
                // Only formats under 16 bits carry a palette: biClrUsed capped at 256 if set,
                // otherwise 2, 16 or 256 entries; unread slots stay zero.
                if (biBitCount < 16) {
                    if (biClrUsed > 0) {
                        color = Math.Min(biClrUsed, 256);
                    } else {
                        switch (biBitCount) {
                            case 1: color = 2; break;
                            case 4: color = 16; break;
                            case 8: color = 256; break;
                        }
                    }
                }
                bmiColors = new int[256];
                for (int i = 0; i < color; i++) {
                    // Each entry is read as a little-endian int, so blue lands in the low byte and
                    // red in bits 16 to 23.
                    bmiColors[i] = br.ReadInt32();
                }
            }
        }
        internal BitmapInfo _bmi;
        int _offBmiSrc;
        int _cbBmiSrc;
        int _offBitsSrc;
        int _cbBitsSrc;
        byte[] _data;
        
        [DllImport("GDI32.DLL")]
        private static extern IntPtr CreateDIBitmap(IntPtr hdc, BitmapInfo bmpInfoHdr, int fdwInit, byte[] data, BitmapInfo bmpInfo, int fuUsage);

        internal void SetBitmap(Bitmap bmp) {
            if (!IsValid)
                return;
            // The copy is clipped to the smaller of target and source in each dimension.
            int height = Math.Min(bmp.Height, Size.Height);
            int bpr = BytesPerRow;
            // Zero for 1 and 4 bits per pixel, where the indexed branch computes its own bit
            // offset instead.
            int cbl = _bmi.biBitCount / 8;
            int width = Math.Min(bmp.Width, _bmi.biWidth);
            for (int y = 0; y < height; y++) {
                for (int x = 0; x < width; x++) {
                    // Target row y reads stored row height - 1 - y, so the last stored row becomes
                    // the top row.
                    int yy = height - y - 1;
                    int xx = x;
                    int i = yy * bpr + xx * cbl;
                    byte a = _bmi.biBitCount == 32 ? _data[_offBitsSrc + i + 3] : (byte)255;
                    byte r, g, b;
                    if (_bmi.biBitCount >= 24) {
                        r = _data[_offBitsSrc + i + 2];
                        g = _data[_offBitsSrc + i + 1];
                        b = _data[_offBitsSrc + i];
                    } else if (_bmi.biBitCount == 16) {
                        int v = _data[_offBitsSrc + i] | (_data[_offBitsSrc + i + 1] << 8);
                        // Each 5-bit channel is stretched to 0..255, e.g. 31 gives 255 and 16
                        // gives 131.
                        r = (byte)(((v >> 10) & 31) * 255 / 31);
                        g = (byte)(((v >> 5) & 31) * 255 / 31);
                        b = (byte)((v & 31) * 255 / 31);
                    } else {
                        int bit = xx * _bmi.biBitCount;
                        int v = _data[_offBitsSrc + yy * bpr + bit / 8];
                        // For 4 bits at x = 3: bit 12, byte 1, shift 8 - 4 - 4 = 0, mask 15, so
                        // the low nibble selects the palette entry.
                        int idx = (v >> (8 - _bmi.biBitCount - bit % 8)) & ((1 << _bmi.biBitCount) - 1);
                        int c = _bmi.bmiColors[idx];
                        r = (byte)(c >> 16);
                        g = (byte)(c >> 8);
                        b = (byte)c;
                    }
                    bmp.SetPixel(x, y, Color.FromArgb(a, r, g, b));
                }
            }
        }

        internal Image GetImage() {
            if (!IsValid)
                return new Bitmap(1, 1);
            // Everything from the pixel bits to the end of the array is copied, since
            // CreateDIBitmap takes its own array.
            byte[] tmp = new byte[_data.Length - _offBitsSrc];
            for (int i = 0; i < tmp.Length; i++) {
                tmp[i] = _data[i + _offBitsSrc];
            }

            // The 1x1 bitmap only supplies a device context, and it is returned unchanged if GDI
            // creation fails.
            Bitmap bmp = new Bitmap(1, 1);
            using (Graphics g = Graphics.FromImage(bmp)) {
                IntPtr hdc = g.GetHdc();
                // The header serves as both the creation header and the init info; 0 means palette
                // entries are RGB values.
                IntPtr hbmp = CreateDIBitmap(hdc, _bmi, 4, tmp, _bmi, 0); // CBM_INIT = 4
                if (hbmp != IntPtr.Zero) {
                    // FromHbitmap copies the GDI bitmap, so the handle is deleted right after to
                    // release it.
                    bmp = Bitmap.FromHbitmap(hbmp);
                    DeleteObject(hbmp);
                }
                g.ReleaseHdc(hdc);
            }
            return bmp;
        }
        #endregion
    }
}
