using C1.Util.DX;
using C1.Util.DX.WIC;

namespace C1.Win.Bitmap
{
  /// <summary>
  /// Flip or rotate a bitmap.
  /// </summary>
  public class FlipRotator : BaseTransform
  {
    private TransformOptions _options;

    /// <summary>
    /// Initializes a new instance of <see cref="FlipRotator"/>.
    /// </summary>
    public FlipRotator()
    {
    }

    /// <summary>
    /// Initializes a new instance of <see cref="FlipRotator"/>.
    /// </summary>
    /// <param name="transformOptions">Enumeration values that describe
    /// the flip or rotation to be performed.</param>
    public FlipRotator(TransformOptions transformOptions)
    {
      _options = transformOptions;
    }

    /// <summary>
    /// Gets or sets the flip or rotation to be performed.
    /// </summary>
    public TransformOptions TransformOptions
    {
      get { return _options; }
      set { _options = value; }
    }

    /// <exclude/>
    internal override BitmapSource Init(ImagingFactory imagingFactory, BitmapSource source)
    {
      // The rotator is built fresh and reads TransformOptions only at this point, so sources
      // returned earlier keep the option they were built with.
      var rotator = imagingFactory.CreateBitmapFlipRotator();
      rotator.Initialize(source, _options);
      return rotator;
    }
  }
}
