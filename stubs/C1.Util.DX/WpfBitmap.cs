// Stand-in for the maker's C1.Util.DX wrapper (not available): the members that the WPF C1Bitmap
// (185, BELVIVAN.Bitmap) calls beyond those of C1.Win.Bitmap, done with System.Drawing (GDI+) like
// the rest of this stand-in: the wrapper's Bool, palette type and rectangle size, the decoder by
// container and vendor, the lock's buffer size, and the Direct2D bitmap's map, copy and properties.
using System;
using C1.Util.DX.DXGI;
using SD = System.Drawing;
using SDI = System.Drawing.Imaging;

namespace C1.Util.DX
{
    /// <summary>A 32-bit boolean as the native calls take it.</summary>
    public partial struct Bool
    {
        readonly int _value;

        Bool(bool value) { _value = value ? 1 : 0; }

        public static explicit operator Bool(bool value) { return new Bool(value); }
        public static implicit operator bool(Bool value) { return value._value != 0; }
    }

    public partial struct RectL
    {
        public int Width { get { return Right - Left; } set { Right = Left + value; } }
        public int Height { get { return Bottom - Top; } set { Bottom = Top + value; } }
        /// <summary>False for an empty or inverted rectangle.</summary>
        public bool HasSpace { get { return Right > Left && Bottom > Top; } }
    }
}

namespace C1.Util.DX.WIC
{
    /// <summary>Palette types, in the order of the native palette type values.</summary>
    public enum PaletteType
    {
        Custom, MedianCut, FixedBW, FixedHalftone8, FixedHalftone27, FixedHalftone64, FixedHalftone125,
        FixedHalftone216, FixedHalftone252, FixedHalftone256, FixedGray4, FixedGray16, FixedGray256,
    }

    public partial class ImagingFactory
    {
        /// <summary>The stand-in has one codec per container, so there is no vendor to prefer.</summary>
        public BitmapDecoder CreateDecoder(Guid containerFormat, Guid? guidVendor) { return CreateDecoder(containerFormat); }
    }

    public abstract partial class BitmapSource
    {
        /// <summary>
        /// As CopyPalette(palette); when the source has no palette, returns false if returnFailure
        /// is set and throws otherwise.
        /// </summary>
        public bool CopyPalette(Palette palette, bool returnFailure)
        {
            if (CopyPalette(palette)) return true;
            if (returnFailure) return false;
            throw new InvalidOperationException("The image has no palette.");
        }
    }

    public partial class BitmapLock
    {
        /// <summary>The locked pixels and the size in bytes of the locked buffer (stride times rows).</summary>
        public IntPtr GetDataPointer(out int bufferSize)
        {
            bufferSize = Math.Abs(_data.Stride) * _data.Height;
            return _data.Scan0;
        }
    }
}

namespace C1.Util.DX.Direct2D
{
    [Flags]
    public enum MapOptions { None = 0, Read = 1, Write = 2, Discard = 4 }

    /// <summary>The mapped pixels of a bitmap: Pitch bytes per row from Bits.</summary>
    public struct MappedRectangle
    {
        public int Pitch;
        public IntPtr Bits;
    }

    public partial class Bitmap1
    {
        SDI.BitmapData _mapped;

        /// <summary>A bitmap of the given size and properties; the pixel format must be one GDI+ holds.</summary>
        public static Bitmap1 Create(DeviceContext context, Size2L size, BitmapProperties1 props)
        {
            var image = new SD.Bitmap(size.Width, size.Height, ToGdi(props.PixelFormat));
            image.SetResolution(props.DpiX, props.DpiY);
            return new Bitmap1(image, props);
        }

        public BitmapOptions GetOptions() { return Properties.BitmapOptions; }
        public PixelFormat GetPixelFormat() { return Properties.PixelFormat; }
        public Size2L GetPixelSize() { return new Size2L(Image.Width, Image.Height); }

        public void GetDpi(out float dpiX, out float dpiY)
        {
            dpiX = Properties.DpiX;
            dpiY = Properties.DpiY;
        }

        /// <summary>Copies srcRect of source, pixel for pixel, to the top left corner of this bitmap.</summary>
        public void CopyFromBitmap(Bitmap1 source, RectL srcRect)
        {
            if (source.Image.PixelFormat != Image.PixelFormat)
                throw new ArgumentException("The source bitmap has another pixel format.", "source");
            var src = source.Image.LockBits(new SD.Rectangle(srcRect.Left, srcRect.Top, srcRect.Width, srcRect.Height), SDI.ImageLockMode.ReadOnly, source.Image.PixelFormat);
            try
            {
                var dst = Image.LockBits(new SD.Rectangle(0, 0, srcRect.Width, srcRect.Height), SDI.ImageLockMode.WriteOnly, Image.PixelFormat);
                try
                {
                    int rowBytes = (srcRect.Width * SD.Image.GetPixelFormatSize(Image.PixelFormat) + 7) / 8;
                    for (int y = 0; y < srcRect.Height; y++)
                        DXUtil.CopyMemory(dst.Scan0 + y * dst.Stride, src.Scan0 + y * src.Stride, rowBytes);
                }
                finally
                {
                    Image.UnlockBits(dst);
                }
            }
            finally
            {
                source.Image.UnlockBits(src);
            }
        }

        /// <summary>Maps the pixels for the CPU until Unmap; only bitmaps made with CpuRead can be mapped.</summary>
        public void Map(MapOptions options, ref MappedRectangle rect)
        {
            if ((Properties.BitmapOptions & BitmapOptions.CpuRead) == 0)
                throw new InvalidOperationException("Only a bitmap with the CpuRead option can be mapped.");
            if (_mapped != null)
                throw new InvalidOperationException("The bitmap is already mapped.");
            var mode = (options & MapOptions.Write) != 0 ? SDI.ImageLockMode.ReadWrite : SDI.ImageLockMode.ReadOnly;
            _mapped = Image.LockBits(new SD.Rectangle(0, 0, Image.Width, Image.Height), mode, Image.PixelFormat);
            rect.Pitch = _mapped.Stride;
            rect.Bits = _mapped.Scan0;
        }

        public void Unmap()
        {
            if (_mapped == null) return;
            Image.UnlockBits(_mapped);
            _mapped = null;
        }

        static SDI.PixelFormat ToGdi(PixelFormat format)
        {
            switch (format.Format)
            {
                case Format.FormatB8G8R8A8Unorm:
                    if (format.AlphaMode == AlphaMode.Premultiplied) return SDI.PixelFormat.Format32bppPArgb;
                    if (format.AlphaMode == AlphaMode.Ignore) return SDI.PixelFormat.Format32bppRgb;
                    return SDI.PixelFormat.Format32bppArgb;
                case Format.FormatB8G8R8X8Unorm:
                    return SDI.PixelFormat.Format32bppRgb;
                default:
                    throw new NotSupportedException("DXGI format " + format.Format + " is not held by System.Drawing.");
            }
        }
    }
}
