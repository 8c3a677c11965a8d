using System.Runtime.CompilerServices;
using C1.Util.DX.WIC;

namespace C1.Win.Bitmap
{
  /// <summary>
  /// An abstract class that defines an object which can be used as a transform for 
  /// a C1Bitmap image.
  /// </summary>
  public abstract class BaseTransform
  {
    /// <summary>
    /// Each transform wraps the given source in a new WIC source and returns it, so transforms can
    /// be chained by passing one result into the next Init.
    /// </summary>
    internal abstract BitmapSource Init(ImagingFactory imagingFactory , BitmapSource source);
  }

  /// <summary>
  /// Defines specific codec for Bitmap.
  /// </summary>
  public enum ContainerFormat
  {
    /// <summary>
    /// Default not set value.
    /// </summary>
    Unknown = 0,

    /// <summary>
    /// BMP (bitmap) codec.
    /// </summary>
    Bmp,

    /// <summary>
    /// GIF (Graphics Interchange Format) codec.
    /// </summary>
    Gif,

    /// <summary>
    /// ICO (icon) codec.
    /// </summary>
    Ico,

    /// <summary>
    /// JPEG codec.
    /// </summary>
    Jpeg,

    /// <summary>
    /// JPEG-XR (extended range bitmap) codec.
    /// </summary>
    /// <remarks>Support for JPEG-XR codec was in WIC for Vista (Jan. 2007)</remarks>
    JpegXR,

    /// <summary>
    /// PNG (Portable Network Graphics) codec.
    /// </summary>
    Png,

    /// <summary>
    /// TIFF codec.
    /// </summary>
    Tiff,
  }

  /// <summary>
  /// Specifies the interpolation algorithm used when scaling an image.
  /// </summary>
  /// <seealso cref="Scaler.InterpolationMode"/>
  public enum InterpolationMode
  {
    /// <summary>
    /// Take the nearest pixel (no interpolation) - fastest but lowest quality.
    /// </summary>
    NearestNeighbor,

    /// <summary>
    /// Linear interpolation (calculate a weighted average of the four nearest
    /// destination source pixels).
    /// </summary>
    Linear,

    /// <summary>
    /// Cubic interpolation.
    /// </summary>
    Cubic,

    /// <summary>
    /// Fant resampling (averaging).
    /// </summary>
    Fant,

    /// <summary>
    /// A high quality cubic interpolation that uses a larger pixel kernel,
    /// useful for quality downscaling.
    /// </summary>
    HighQualityCubic,
  }
}
