/*
 * A WordArt text-box shape that adds only a fixed ShapeType.TextFadeDown and AnchorType.Default to
 * TextBoxShape. All constructors funnel into the container form, which passes the container to the
 * base class and then sets StartPoint and EndPoint from the integers. Without arguments, the start
 * is (0, 0) and the end is (-1, -1).
 */
using System.Windows;

namespace BELVIVAN.Word.Canvas
{
  /// <summary>
  /// TextFadeDown shape, WordArt shape.
  /// </summary>
  class TextFadeDownShape : TextBoxShape
  {
    /// <summary>
    ///Initializes a new instance of the TextFadeDownShape class.
    /// </summary>
    public TextFadeDownShape() : this(null, 0, 0, -1, -1)
    {
    }

    /// <summary>
    /// Initializes a new instance of the TextFadeDownShape class with
    /// <paramref name="pt1"/>,<paramref name="pt2"/>.
    /// </summary>
    public TextFadeDownShape(Point pt1, Point pt2): this(null, (int)pt1.X, (int)pt1.Y, (int)pt2.X , (int)pt2.Y)
    {
    }

    /// <summary>
    /// Initializes a new instance of the TextFadeDownShape class with
    /// <paramref name="x1"/>,<paramref name="y1"/>,<paramref name="x2"/>,<paramref name="y2"/>
    /// </summary>
    public TextFadeDownShape(int x1, int y1, int x2, int y2): this(null, x1, y1, x2, y2)
    {
    }

    /// <summary>
    /// Initializes a new instance of the TextFadeDownShape class with
    /// <paramref name="container"/>,<paramref name="x1"/>,<paramref name="y1"/>,<paramref name="x2"/>,<paramref name="y2"/>
    /// </summary>
    public TextFadeDownShape(IShapeContainer container, int x1, int y1, int x2, int y2) : base(container)
    {
      // Coordinates arrive as ints; the Point overload truncates toward zero, so (40.5, 20.99)
      // becomes (40, 20) here.
      StartPoint = new Point(x1, y1);
      EndPoint = new Point(x2, y2);
    }
    #region protected
    internal override ShapeType ShapeType
    {
      get
      {
        // The returned kind is the only thing that tells this subclass apart from the other
        // WordArt text-box shapes.
        return ShapeType.TextFadeDown;
      }
    }

    internal override AnchorType AnchorType
    {
      get
      {
        // The default anchor, shared unchanged with the other WordArt shapes of this family.
        return AnchorType.Default;
      }
    }
    #endregion
  }
}
