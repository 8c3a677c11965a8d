using System;

// Public types of C1.Win.Bitmap that no part holds, written from their callers in this folder.
namespace C1.Win.Bitmap
{
  /// <summary>
  /// Pixel formats; numbered 0..84 without gaps, as the lookup tables in C1Bitmap require.
  /// </summary>
  public enum PixelFormat
  {
    Unknown,
    FormatBlackWhite,
    Format1bppIndexed,
    Format2bppGray,
    Format2bppIndexed,
    Format4bppGray,
    Format4bppIndexed,
    Format8bppAlpha,
    Format8bppCb,
    Format8bppCr,
    Format8bppGray,
    Format8bppIndexed,
    Format8bppY,
    Format16bppBGR555,
    Format16bppBGR565,
    Format16bppBGRA5551,
    Format16bppCbCr,
    Format16bppGray,
    Format16bppGrayFixedPoint,
    Format16bppGrayHalf,
    Format24bpp3Channels,
    Format24bppBGR,
    Format24bppRGB,
    Format32bpp3ChannelsAlpha,
    Format32bpp4Channels,
    Format32bppBGR,
    Format32bppBGR101010,
    Format32bppBGRA,
    Format32bppCMYK,
    Format32bppGrayFixedPoint,
    Format32bppGrayFloat,
    Format32bppPBGRA,
    Format32bppPRGBA,
    Format32bppRGB,
    Format32bppRGBA,
    Format32bppRGBA1010102,
    Format32bppRGBA1010102XR,
    Format32bppRGBE,
    Format40bpp4ChannelsAlpha,
    Format40bpp5Channels,
    Format40bppCMYKAlpha,
    Format48bpp3Channels,
    Format48bpp5ChannelsAlpha,
    Format48bpp6Channels,
    Format48bppBGR,
    Format48bppBGRFixedPoint,
    Format48bppRGB,
    Format48bppRGBFixedPoint,
    Format48bppRGBHalf,
    Format56bpp6ChannelsAlpha,
    Format56bpp7Channels,
    Format64bpp3ChannelsAlpha,
    Format64bpp4Channels,
    Format64bpp7ChannelsAlpha,
    Format64bpp8Channels,
    Format64bppBGRA,
    Format64bppBGRAFixedPoint,
    Format64bppCMYK,
    Format64bppPBGRA,
    Format64bppPRGBA,
    Format64bppPRGBAHalf,
    Format64bppRGB,
    Format64bppRGBA,
    Format64bppRGBAFixedPoint,
    Format64bppRGBAHalf,
    Format64bppRGBFixedPoint,
    Format64bppRGBHalf,
    Format72bpp8ChannelsAlpha,
    Format80bpp4ChannelsAlpha,
    Format80bpp5Channels,
    Format80bppCMYKAlpha,
    Format96bpp5ChannelsAlpha,
    Format96bpp6Channels,
    Format96bppRGBFixedPoint,
    Format96bppRGBFloat,
    Format112bpp6ChannelsAlpha,
    Format112bpp7Channels,
    Format128bpp7ChannelsAlpha,
    Format128bpp8Channels,
    Format128bppPRGBAFloat,
    Format128bppRGBAFixedPoint,
    Format128bppRGBAFloat,
    Format128bppRGBFixedPoint,
    Format128bppRGBFloat,
    Format144bpp8ChannelsAlpha,
  }

  /// <summary>
  /// Rectangle of an image in pixels (laid out like the native WIC rectangle: X, Y, Width, Height).
  /// </summary>
  public struct ImageRect
  {
    public int X;
    public int Y;
    public int Width;
    public int Height;

    public ImageRect(int width, int height) : this(0, 0, width, height) { }

    public ImageRect(int x, int y, int width, int height)
    {
      X = x; Y = y; Width = width; Height = height;
    }

    public int Right { get { return X + Width; } }
    public int Bottom { get { return Y + Height; } }
    public bool HasSpace { get { return Width > 0 && Height > 0; } }
  }

  /// <summary>Flip/rotation options (values of the native transform options).</summary>
  [Flags]
  public enum TransformOptions
  {
    Rotate0 = 0, Rotate90 = 1, Rotate180 = 2, Rotate270 = 3, FlipHorizontal = 8, FlipVertical = 16,
  }

  /// <summary>PNG filter types.</summary>
  public enum PngFilter
  {
    Unspecified, None, Sub, Up, Average, Paeth, Adaptive,
  }

  /// <summary>TIFF compression methods.</summary>
  public enum TiffCompression
  {
    DontCare, None, CCITT3, CCITT4, LZW, RLE, ZIP, LZWHDifferencing,
  }

  /// <summary>Dither types used by pixel format conversion.</summary>
  public enum DitherType
  {
    None, Ordered4x4, Ordered8x8, Ordered16x16, Spiral4x4, Spiral8x8, DualSpiral4x4, DualSpiral8x8, ErrorDiffusion,
  }

  /// <summary>Palette types.</summary>
  public enum PaletteType
  {
    Custom, MedianCut, FixedBW, FixedHalftone8, FixedHalftone27, FixedHalftone64, FixedHalftone125,
    FixedHalftone216, FixedHalftone252, FixedHalftone256, FixedGray4, FixedGray16, FixedGray256,
  }
}
