using System;
using C1.Util.DX;
using C1.Util.DX.WIC;

namespace C1.Win.Bitmap
{
  /// <summary>
  /// Apply a rectangular ?mask? to the bitmap.
  /// </summary>
  public class Clipper : BaseTransform
  {
    private ImageRect _rect;

    /// <summary>
    /// Initializes a new instance of <see cref="Clipper"/>.
    /// </summary>
    public Clipper()
    {
    }

    /// <summary>
    /// Initializes a new instance of <see cref="Clipper"/>.
    /// </summary>
    /// <param name="imageRect">A rectangle to define a clipping area.</param>
    public Clipper(ImageRect imageRect)
    {
      _rect = imageRect;
    }

    /// <summary>
    /// Gets or sets a rectangle that describes a clipping area.
    /// </summary>
    public ImageRect ImageRect
    {
      get { return _rect; }
      set { _rect = value; }
    }

    /// <exclude/>
    unsafe internal override BitmapSource Init(ImagingFactory imagingFactory, BitmapSource source)
    {
      // A new clipper is built on every call, so a change to ImageRect affects only sources
      // created after the change.
      var result = imagingFactory.CreateBitmapClipper();
      // The field is copied to a local first, because taking the address of a field of a managed
      // object would need a fixed block. The local's address stays valid for the whole Initialize
      // call.
      var rect = _rect;
      result.Initialize(source, new IntPtr(&rect));
      return result;
    }
  }
}
