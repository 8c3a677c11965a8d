using C1.Util.DX.WIC;

namespace C1.Win.Bitmap
{
  /// <summary>
  /// Resize a bitmap.
  /// </summary>
  public class Scaler : BaseTransform
  {
    private int _width;
    private int _height;
    private InterpolationMode _mode;

    /// <summary>
    /// Initializes a new instance of <see cref="Scaler"/>.
    /// </summary>
    public Scaler()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Scaler"/>.
    /// </summary>
    /// <param name="destinationWidth">Destination width in pixels.</param>
    /// <param name="destinationHeight">Destination height in pixels.</param>
    /// <param name="interpolationMode">Interpolation algorithm used to generate pixels
    /// for the destination bitmap.</param>
    public Scaler(int destinationWidth, int destinationHeight, InterpolationMode interpolationMode)
    {
      _width = destinationWidth;
      _height = destinationHeight;
      _mode = interpolationMode;
    }

    /// <summary>
    /// Gets or sets the destination width in pixels.
    /// </summary>
    public int DestinationWidth
    {
      get { return _width; }
      set { _width = value; }
    }

    /// <summary>
    /// Gets or sets the destination height in pixels.
    /// </summary>
    public int DestinationHeight
    {
      get { return _height; }
      set { _height = value; }
    }

    /// <summary>
    /// Gets or sets the interpolation algorithm used to generate pixels for the 
    /// destination bitmap.
    /// </summary>
    public InterpolationMode InterpolationMode
    {
      get { return _mode; }
      set { _mode = value; }
    }

    /// <exclude/>
    internal override BitmapSource Init(ImagingFactory imagingFactory, BitmapSource source)
    {
      // A new scaler is built on every call from the current width, height and mode.
      var result = imagingFactory.CreateBitmapScaler();
      // Width and height are passed without checks. With the parameterless constructor both stay 0
      // until they are set.
      result.Initialize(source, _width, _height, _mode);
      return result;
    }
  }
}
