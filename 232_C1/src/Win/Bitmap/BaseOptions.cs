using System;
using System.Linq;

namespace C1.Win.Bitmap
{
  /// <summary>
  /// Base class for codec-specific parameters.
  /// </summary>
  public class BaseOptions
  {
    /// <summary>
    /// Source rectangle of the image for encoding (null if no value is set).
    /// </summary>
    public ImageRect? SourceRect { get;set; }
  }

  /// <summary>
  /// Bitmap codec parameters.
  /// </summary>
  public class BmpOptions : BaseOptions
  {
    /// <summary>
    /// Enable V5 header support for 32bppBGRA format (null if no value is set).
    /// </summary>
    /// <remarks>
    /// Setting this option to false allows images to be opened in legacy
    /// applications that may not recognize the v5 header.
    /// </remarks>
    public bool? EnableV5Header32bppBGRA { get;set;}
  }

  /// <summary>
  /// GIF codec parameters.
  /// </summary>
  public class GifOptions : BaseOptions
  {
  }

  /// <summary>
  /// JPEG codec parameters.
  /// </summary>
  public class JpegOptions : BaseOptions
  {
    /// <summary>
    /// Image Quality percentage allows images to be optimized for download size
    /// and image quality (null if no value is set).
    /// </summary>
    public float? ImageQuality { get; set; }

    /// <summary>
    /// Transform options (null if no value is set).
    /// </summary>
    public TransformOptions? TransformOptions { get; set; }

    /// <summary>
    /// Set to 'true' to suppress the APP0 marker when encoding (null if no value is set).
    /// </summary>
    public bool? SuppressApp0 { get; set; }
  }

  /// <summary>
  /// JPEG XR codec parameters.
  /// </summary>
  public class JpegXROptions : BaseOptions
  {

    /// <summary>
    /// Set of Alpha Band data, discarded from the beginning of progressive mode data. (null if no value is set).
    /// </summary>
    public byte? AlphaDataDiscard { get; set; }

    /// <summary>
    /// Overall quality of Alpha Bands in the progressive mode (null if no value is set).
    /// </summary>
    public byte? AlphaQuality { get; set; }

    /// <summary>
    /// Transform options (null if no value is set).
    /// </summary>
    public TransformOptions? TransformOptions { get; set; }

    /// <summary>
    /// Transcode using only compressed domain without changing lossless/lossy mode (null if no value is set).
    /// </summary>
    public bool? CompressedDomainTranscode { get; set; }

    /// <summary>
    /// Encode the image using spatial or frequency order (null if no value is set).
    /// </summary>
    public bool? FrequencyOrder { get; set; }

    /// <summary>
    /// This defines the number of columns inside an image (null if no value is set).
    /// </summary>
    [CLSCompliant(false)]
    public ushort? HorizontalTileSlices { get; set; }

    /// <summary>
    /// Trims off tiled overlap (null if no value is set).
    /// </summary>
    public bool? IgnoreOverlap { get; set; }

    /// <summary>
    /// Set of Image Data band data, discarded from the beginning of progressive mode data (null if no value is set).
    /// </summary>
    public byte? ImageDataDiscard { get; set; }

    /// <summary>
    /// Image Quality (null if no value is set).
    /// </summary>
    public float? ImageQuality { get; set; }

    /// <summary>
    /// Defines if alpha plane is interleaved with other image elements (null if no value is set).
    /// </summary>
    public bool? InterleavedAlpha { get; set; }

    /// <summary>
    /// Image encoded is lossless or lossy (null if no value is set).
    /// </summary>
    public bool? Lossless { get; set; }

    /// <summary>
    /// The amount of Overlap along both horizontal and vertical axis (null if no value is set).
    /// </summary>
    public byte? Overlap { get; set; }

    /// <summary>
    /// Whether to encode the image as progressive or just a sequential image (null if no value is set).
    /// </summary>
    public bool? ProgressiveMode { get; set; }

    /// <summary>
    /// Overall image quality in spatial mode (null if no value is set).
    /// </summary>
    public byte? Quality { get; set; }

    /// <summary>
    /// Whether to store the codestream only or use a header, when encoding (null if no value is set).
    /// </summary>
    public bool? StreamOnly { get; set; }

    /// <summary>
    /// Chroma subsampling format used for encoding an image (null if no value is set).
    /// </summary>
    public byte? Subsampling { get; set; }

    /// <summary>
    /// Trade some speed against memory usage, use for low memory device (null if no value is set).
    /// </summary>
    public bool? UseCodecOptions { get; set; }

    /// <summary>
    /// This defines the number of rows inside an image (null if no value is set).
    /// </summary>
    [CLSCompliant(false)]
    public ushort? VerticalTileSlices { get; set; }
  }

  /// <summary>
  /// PNG codec parameters.
  /// </summary>
  public class PngOptions : BaseOptions
  {
    /// <summary>
    /// PNG interlacing flag (null if no value is set).
    /// </summary>
    public bool? Interlace { get; set; }

    /// <summary>
    /// PNG filter type (null if no value is set).
    /// </summary>
    public PngFilter? Filter { get; set; }
  }

  /// <summary>
  /// TIFF codec parameters.
  /// </summary>
  public class TiffOptions : BaseOptions
  {
    /// <summary>
    /// The quality level of the Joint Photographic Experts Group (JPEG) compression (null if no value is set).
    /// </summary>
    public float? CompressionQuality { get; set; }

    /// <summary>
    /// TIFF value that sets the tiff compression method (null if no value is set).
    /// </summary>
    public TiffCompression? TIFFCompressionMethod { get; set; }
  }
}
