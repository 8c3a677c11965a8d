/*
 * An immutable record of an XPS image part together with its type, pixel size and resolution. It
 * lets a committed image be reused and given its size in page units.
 */
using System.Windows.Xps.Packaging;
using System.Drawing;

namespace C1.FenleVel.Export.Xps
{
  internal class XpsImageInfo
  {
    private XpsImage _xpsImage;
    private XpsImageType _xpsImageType;
    private SizeF _size;
    private float _dpiX;
    private float _dpiY;

    public XpsImageInfo(XpsImage xpsImage, XpsImageType xpsImageType, SizeF size, float dpiX, float dpiY)
    {
      _xpsImage = xpsImage;
      _xpsImageType = xpsImageType;
      _size = size;
      _dpiX = dpiX;
      _dpiY = dpiY;
    }

    public XpsImage XpsImage
    {
      get { return _xpsImage; }
    }

    public XpsImageType XpsImageType
    {
      get { return _xpsImageType; }
    }

    public SizeF Size
    {
      get { return _size; }
    }

    public float DpiX
    {
      get { return _dpiX; }
    }

    public float DpiY
    {
      get { return _dpiY; }
    }

    /// <summary>
    /// Converts the pixel size to 1/96-inch units. For example, 300×150 pixels at 300 dpi gives
    /// 96×48. A dpi of zero gives infinite float sizes.
    /// </summary>
    public RectangleF GetXpsViewbox()
    {
      // return the image size in XPS coodinate system (1/96 inch)
      return new RectangleF(0.0f, 0.0f, Size.Width * 96 / DpiX, Size.Height * 96 / DpiY);
    }
  }
}
