// Written from the callers of the XLS export of the print documents (062's XlsMetaBook): a picture placed on a sheet
// (offsets and size in twips, the parts cut off each side, a link) and the sheet's list of shapes. XLDrawing writes
// the pictures of the sheet's shapes and of its cells (cells holding a shape write no value); links on pictures are
// not written.
using System.Collections.Generic;
using System.Drawing;

namespace C1.C1Excel
{
  internal class XLPictureShape : XLShape
  {
    // The cell the picture is anchored to.
    internal int _row;
    internal int _col;

    /// <summary>
    /// A picture at (left, top) from its cell's corner, of the given size (twips).
    /// </summary>
    public XLPictureShape(Image image, int left, int top, int width, int height)
    {
      Image = image;
      StartPoint = new Point(left, top);
      EndPoint = new Point(left + width, top + height);
      Rectangle = new Rectangle(left, top, width, height);
    }

    public Image Image { get; private set; }
    public Point StartPoint { get; set; }
    public Point EndPoint { get; set; }
    public Rectangle Rectangle { get; set; }
    public string Hyperlink { get; set; }
    // The parts of the image cut off on each side (twips).
    public int LeftClip { get; set; }
    public int TopClip { get; set; }
    public int RightClip { get; set; }
    public int BottomClip { get; set; }
  }

  /// <summary>
  /// The shapes placed on a sheet.
  /// </summary>
  internal class XLShapeCollection : List<XLShape>
  {
  }
}
