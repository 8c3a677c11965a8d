// Stand-in for the maker's C1.Util.DX WIC wrapper (not available): factory, bitmap sources,
// transforms, palettes and locks, each doing its work with System.Drawing (GDI+).
// Sources hold their pixels as a System.Drawing.Bitmap in the GDI+ format matching their format.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using C1.Util.DX.Storage;
using SD = System.Drawing;
using SDI = System.Drawing.Imaging;

namespace C1.Util.DX.WIC
{
    public enum BitmapCreateCacheOption { NoCache, CacheOnDemand, CacheOnLoad }
    public enum DecodeOptions { CacheOnDemand, CacheOnLoad }
    [Flags]
    public enum BitmapLockFlags { Read = 1, Write = 2 }

    public partial class ImagingFactory : ComObject
    {
        public static ImagingFactory Create() { return new ImagingFactory(); }

        public Bitmap CreateBitmap(int width, int height, Guid pixelFormat, BitmapCreateCacheOption option)
        {
            return new Bitmap(new SD.Bitmap(width, height, PixelFormat.ToGdi(pixelFormat)));
        }

        public Bitmap CreateBitmapFromSource(BitmapSource source, BitmapCreateCacheOption option)
        {
            return new Bitmap(BitmapSource.Copy(source.Image));
        }

        public Bitmap CreateBitmapFromSourceRect(BitmapSource source, int x, int y, int width, int height)
        {
            return new Bitmap(BitmapSource.Crop(source.Image, new SD.Rectangle(x, y, width, height)));
        }

        public BitmapDecoder CreateDecoder(Guid containerFormat) { return new BitmapDecoder(containerFormat); }
        public FormatConverter CreateFormatConverter() { return new FormatConverter(); }
        public BitmapScaler CreateBitmapScaler() { return new BitmapScaler(); }
        public BitmapFlipRotator CreateBitmapFlipRotator() { return new BitmapFlipRotator(); }
        public BitmapClipper CreateBitmapClipper() { return new BitmapClipper(); }
        public Palette CreatePalette() { return new Palette(); }
    }

    public abstract partial class BitmapSource : ComObject
    {
        internal SD.Bitmap Image;

        public void GetSize(ref int width, ref int height)
        {
            width = Image.Width;
            height = Image.Height;
        }

        public void GetResolution(ref double dpiX, ref double dpiY)
        {
            dpiX = Image.HorizontalResolution;
            dpiY = Image.VerticalResolution;
        }

        public Guid GetPixelFormat() { return PixelFormat.FromGdi(Image.PixelFormat); }

        /// <summary>False when the source has no palette (non-indexed format).</summary>
        public bool CopyPalette(Palette palette)
        {
            if ((Image.PixelFormat & SDI.PixelFormat.Indexed) == 0) return false;
            palette.SetColors(0, Image.Palette.Entries, (Image.Palette.Flags & 1) != 0);
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (Image != null) { Image.Dispose(); Image = null; }
        }

        internal static SD.Bitmap Copy(SD.Bitmap src)
        {
            return Crop(src, new SD.Rectangle(0, 0, src.Width, src.Height));
        }

        internal static SD.Bitmap Crop(SD.Bitmap src, SD.Rectangle r)
        {
            return Render(src, r, src.PixelFormat);
        }

        /// <summary>Copies rectangle r of src into a new bitmap of format pf.</summary>
        internal static SD.Bitmap Render(SD.Bitmap src, SD.Rectangle r, SDI.PixelFormat pf)
        {
            SD.Bitmap bm;
            if ((pf & SDI.PixelFormat.Indexed) != 0)
            {
                bm = src.Clone(r, pf);
                if (bm.PixelFormat != pf)
                {
                    bm.Dispose();
                    throw new NotSupportedException("Conversion to " + pf + " is not supported by System.Drawing.");
                }
            }
            else
            {
                bm = new SD.Bitmap(r.Width, r.Height, pf);
                using (var g = SD.Graphics.FromImage(bm))
                {
                    g.CompositingMode = SD.Drawing2D.CompositingMode.SourceCopy;
                    g.DrawImage(src, new SD.Rectangle(0, 0, r.Width, r.Height), r.X, r.Y, r.Width, r.Height, SD.GraphicsUnit.Pixel);
                }
            }
            // A decoded image may carry no resolution; it then keeps the new bitmap's 96 DPI.
            if (src.HorizontalResolution > 0 && src.VerticalResolution > 0)
                bm.SetResolution(src.HorizontalResolution, src.VerticalResolution);
            return bm;
        }
    }

    public partial class Bitmap : BitmapSource
    {
        internal Bitmap(SD.Bitmap image) { Image = image; }

        public void SetResolution(double dpiX, double dpiY) { Image.SetResolution((float)dpiX, (float)dpiY); }

        /// <summary>rect points to an X, Y, Width, Height rectangle, or is zero for the whole bitmap.</summary>
        public BitmapLock Lock(IntPtr rect, BitmapLockFlags flags)
        {
            var r = rect == IntPtr.Zero ? new SD.Rectangle(0, 0, Image.Width, Image.Height) : ReadRect(rect);
            var mode = (flags & BitmapLockFlags.Write) == 0 ? SDI.ImageLockMode.ReadOnly : SDI.ImageLockMode.ReadWrite;
            return new BitmapLock(Image, Image.LockBits(r, mode, Image.PixelFormat));
        }

        public void SetPalette(Palette palette)
        {
            var pal = Image.Palette;
            var e = pal.Entries;
            for (int i = 0; i < e.Length && i < palette.Colors.Count; i++)
                e[i] = SD.Color.FromArgb(unchecked((int)palette.Colors[i]));
            Image.Palette = pal;
        }

        internal static SD.Rectangle ReadRect(IntPtr p)
        {
            return new SD.Rectangle(Marshal.ReadInt32(p), Marshal.ReadInt32(p, 4), Marshal.ReadInt32(p, 8), Marshal.ReadInt32(p, 12));
        }
    }

    public partial class BitmapLock : ComObject
    {
        readonly SD.Bitmap _image;
        SDI.BitmapData _data;

        internal BitmapLock(SD.Bitmap image, SDI.BitmapData data) { _image = image; _data = data; }

        public int GetStride() { return _data.Stride; }
        public IntPtr GetDataPointer() { return _data.Scan0; }

        protected override void Dispose(bool disposing)
        {
            if (_data != null) { _image.UnlockBits(_data); _data = null; }
        }
    }

    public partial class FormatConverter : BitmapSource
    {
        /// <summary>GDI+ converts between the formats it holds.</summary>
        public bool CanConvert(Guid from, Guid to) { return PixelFormat.IsGdi(from) && PixelFormat.IsGdi(to); }

        public void Initialize(BitmapSource source, Guid dstFormat, Enum dither, Palette palette, double alphaThresholdPercent, Enum paletteTranslate)
        {
            var src = source.Image;
            var pf = PixelFormat.ToGdi(dstFormat);
            Image = Render(src, new SD.Rectangle(0, 0, src.Width, src.Height), pf);
            if (palette != null && (pf & SDI.PixelFormat.Indexed) != 0)
                new Bitmap(Image).SetPalette(palette);
        }
    }

    public class BitmapScaler : BitmapSource
    {
        /// <summary>mode: nearest neighbor, linear, cubic, fant, high quality cubic (0..4).</summary>
        public void Initialize(BitmapSource source, int width, int height, Enum mode)
        {
            var src = source.Image;
            bool indexed = (src.PixelFormat & SDI.PixelFormat.Indexed) != 0;
            var bm = new SD.Bitmap(width, height, indexed ? SDI.PixelFormat.Format32bppArgb : src.PixelFormat);
            bm.SetResolution(src.HorizontalResolution, src.VerticalResolution);
            using (var g = SD.Graphics.FromImage(bm))
            {
                switch (Convert.ToInt32(mode))
                {
                    case 0: g.InterpolationMode = SD.Drawing2D.InterpolationMode.NearestNeighbor; break;
                    case 1: g.InterpolationMode = SD.Drawing2D.InterpolationMode.Bilinear; break;
                    case 2: g.InterpolationMode = SD.Drawing2D.InterpolationMode.Bicubic; break;
                    default: g.InterpolationMode = SD.Drawing2D.InterpolationMode.HighQualityBicubic; break;
                }
                g.PixelOffsetMode = SD.Drawing2D.PixelOffsetMode.Half;
                g.CompositingMode = SD.Drawing2D.CompositingMode.SourceCopy;
                g.DrawImage(src, new SD.Rectangle(0, 0, width, height), 0, 0, src.Width, src.Height, SD.GraphicsUnit.Pixel);
            }
            Image = bm;
        }
    }

    public class BitmapFlipRotator : BitmapSource
    {
        /// <summary>options: rotation 0..3 (quarter turns clockwise), 8 flip horizontal, 16 flip vertical.</summary>
        public void Initialize(BitmapSource source, Enum options)
        {
            int v = Convert.ToInt32(options);
            Image = Copy(source.Image);
            Image.RotateFlip((SD.RotateFlipType)(v & 3));
            if ((v & 8) != 0) Image.RotateFlip(SD.RotateFlipType.RotateNoneFlipX);
            if ((v & 16) != 0) Image.RotateFlip(SD.RotateFlipType.RotateNoneFlipY);
        }
    }

    public class BitmapClipper : BitmapSource
    {
        public void Initialize(BitmapSource source, IntPtr rect)
        {
            Image = Crop(source.Image, Bitmap.ReadRect(rect));
        }
    }

    /// <summary>Colors are kept as 32-bit ARGB values.</summary>
    public class Palette : ComObject
    {
        internal List<uint> Colors = new List<uint>();
        int _type;
        bool _hasAlpha;

        /// <summary>Predefined palettes: 2 black/white, 3..9 halftone color cubes, 10..12 gray ramps of 4, 16, 256.</summary>
        public void Initialize(Enum paletteType, bool addTransparentColor)
        {
            _type = Convert.ToInt32(paletteType);
            Colors.Clear();
            switch (_type)
            {
                case 2: Ramp(2); break;
                case 10: Ramp(4); break;
                case 11: Ramp(16); break;
                case 12: Ramp(256); break;
                case 3: Cube(2, 2, 2); break;
                case 4: Cube(3, 3, 3); break;
                case 5: Cube(4, 4, 4); break;
                case 6: Cube(5, 5, 5); break;
                case 7: Cube(6, 6, 6); break;
                case 8: Cube(6, 7, 6); break;
                case 9: Cube(8, 8, 4); break;
                default: throw new ArgumentException("Not a predefined palette type.", "paletteType");
            }
            AddTransparent(addTransparentColor);
        }

        /// <summary>Median-cut style palette (here: the most frequent colors) of a bitmap.</summary>
        public void Initialize(BitmapSource source, int colorCount, bool addTransparentColor)
        {
            _type = 1;
            var counts = new Dictionary<int, int>();
            using (var bm = source.Image.Clone(new SD.Rectangle(0, 0, source.Image.Width, source.Image.Height), SDI.PixelFormat.Format32bppArgb))
                for (int y = 0; y < bm.Height; y++)
                    for (int x = 0; x < bm.Width; x++)
                    {
                        int c = bm.GetPixel(x, y).ToArgb();
                        int n;
                        counts.TryGetValue(c, out n);
                        counts[c] = n + 1;
                    }
            var list = new List<KeyValuePair<int, int>>(counts);
            list.Sort((a, b) => b.Value.CompareTo(a.Value));
            Colors.Clear();
            int max = addTransparentColor ? colorCount - 1 : colorCount;
            for (int i = 0; i < list.Count && i < max; i++) Colors.Add(unchecked((uint)list[i].Key));
            AddTransparent(addTransparentColor);
        }

        /// <summary>Custom palette from count ARGB values at colors.</summary>
        public void Initialize(IntPtr colors, int count)
        {
            _type = 0;
            Colors.Clear();
            for (int i = 0; i < count; i++) Colors.Add(unchecked((uint)Marshal.ReadInt32(colors, i * 4)));
            _hasAlpha = Colors.Exists(c => (c >> 24) != 0xff);
        }

        public PaletteType GetTypeInfo() { return (PaletteType)_type; }
        public bool HasAlpha() { return _hasAlpha; }
        public int GetColorCount() { return Colors.Count; }

        public int GetColors(int count, IntPtr colors)
        {
            int n = Math.Min(count, Colors.Count);
            for (int i = 0; i < n; i++) Marshal.WriteInt32(colors, i * 4, unchecked((int)Colors[i]));
            return n;
        }

        internal void SetColors(int type, SD.Color[] entries, bool hasAlpha)
        {
            _type = type;
            _hasAlpha = hasAlpha;
            Colors.Clear();
            foreach (var c in entries) Colors.Add(unchecked((uint)c.ToArgb()));
        }

        void Ramp(int n)
        {
            for (int i = 0; i < n; i++)
            {
                uint v = (uint)(i * 255 / (n - 1));
                Colors.Add(0xff000000u | (v << 16) | (v << 8) | v);
            }
        }

        void Cube(int nr, int ng, int nb)
        {
            for (int b = 0; b < nb; b++)
                for (int g = 0; g < ng; g++)
                    for (int r = 0; r < nr; r++)
                        Colors.Add(0xff000000u | ((uint)(r * 255 / (nr - 1)) << 16) | ((uint)(g * 255 / (ng - 1)) << 8) | (uint)(b * 255 / (nb - 1)));
        }

        void AddTransparent(bool add)
        {
            _hasAlpha = add;
            if (add) Colors.Add(0);
        }
    }
}
