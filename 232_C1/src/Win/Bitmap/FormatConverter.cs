using C1.Util.DX;
using C1.Util.DX.WIC;

namespace C1.Win.Bitmap
{
  /// <summary>
  /// Convert a bitmap to a specified pixel format.
  /// </summary>
  public class FormatConverter : BaseTransform
  {
    private PixelFormat _dstFormat;
    private DitherType _dither;
    private C1Bitmap.Palette _palette;
    private double _alphaThreshold;
    private PaletteType _paletteTranslate;

    /// <summary>
    /// Initializes a new instance of <see cref="FormatConverter"/>.
    /// </summary>
    public FormatConverter()
    {
    }

    /// <summary>
    /// Initializes a new instance of <see cref="FormatConverter"/>.
    /// </summary>
    /// <param name="destinationFormat">Destination pixel format.</param>
    public FormatConverter(PixelFormat destinationFormat)
    {
      _dstFormat = destinationFormat;
    }


    /// <summary>
    /// Gets or sets the destination pixel format.
    /// </summary>
    public PixelFormat DestinationFormat
    {
      get { return _dstFormat; }
      set { _dstFormat = value; }
    }

    /// <summary>
    /// Gets or sets the dither type.
    /// </summary>
    public DitherType DitherType
    {
      get { return _dither; }
      set { _dither = value; }
    }

    /// <summary>
    /// Gets or sets the optional destination palette (for conversions to indexed
    /// pixel formats only).
    /// </summary>
    public C1Bitmap.Palette Palette
    {
      get { return _palette; }
      set { _palette = value; }
    }

    /// <summary>
    /// Gets or sets the alpha threshold.
    /// </summary>
    public double AlphaThresholdPercent
    {
      get { return _alphaThreshold; }
      set { _alphaThreshold = value; }
    }

    /// <summary>
    /// Gets or sets the palette translation type.
    /// </summary>
    public PaletteType PaletteTranslate
    {
      get { return _paletteTranslate; }
      set { _paletteTranslate = value; }
    }

    /// <exclude/>
    internal override BitmapSource Init(ImagingFactory imagingFactory, BitmapSource source)
    {
      var converter = imagingFactory.CreateFormatConverter();
      // Stays null when no palette is set, so Initialize gets no destination palette.
      Palette paletteCopy = null;
      if (_palette != null)
      {
        // The WIC palette is filled from the managed Palette on each call. Later edits to Palette
        // are not seen by converters built earlier.
        paletteCopy = imagingFactory.CreatePalette();
        _palette.UpdateWicPalette(paletteCopy);
      }
      // The finally block disposes the temporary WIC palette whether Initialize succeeds or
      // throws.
      try
      {
        // The enum is mapped to a WIC pixel format GUID here. AlphaThresholdPercent is passed
        // through unchanged and is 0 unless it has been set.
        converter.Initialize(source, C1Bitmap.PixelFormatToGuid(_dstFormat), _dither, paletteCopy, _alphaThreshold, _paletteTranslate);
      }
      finally
      {
        if (paletteCopy != null)
          paletteCopy.Dispose();
      }
      return converter;
    }
  }
}
