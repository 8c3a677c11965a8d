using System.Drawing;

namespace C1.Win.Map
{
    /// <summary>
    /// Defines custom shape which you can use with <see cref="MarkerItem"/> or <see cref="MapLegendItem"/>.
    /// You need to create derived class which overriding <see cref="Draw"/> method to provide drawing logic.
    /// </summary>
    public abstract class CustomShape : NotifyObject
    {
    /// <summary>
    /// Draws a representation of this shape using the specified <see cref="Graphics"/>, within the specified bounds, with the specified style.
    /// </summary>
    /// <param name="g">The <see cref="Graphics"/> object used to draw.</param>
    /// <param name="bounds">The bounds of this shape which should not be larger than its area.</param>
    /// <param name="style">The style used to draw this shape.</param>
    public abstract void Draw(Graphics g, RectangleF bounds, Style style);

    /// <summary>
    /// Gets the bounds for this shape to draw. It's based on the specified bounds.
    /// </summary>
    /// <param name="g">A <see cref="Graphics"/> object used to draw.</param>
    /// <param name="bounds">An object specifying the bounds used to calculate the drawing bounds.</param>
    /// <param name="style">An object specifying the style used to draw this shape.</param>
    /// <returns>An object specifying the drawing bounds.</returns>
    public virtual RectangleF GetDrawingBounds(Graphics g, RectangleF bounds, Style style)
    {
      // By default the shape draws in exactly the given box; derived shapes can shift or resize
      // it.
      return bounds;
    }

    /// <summary>
    /// Determines whether this shape is visible at the specified point.
    /// </summary>
    /// <param name="g">A <see cref="Graphics"/> object used to draw.</param>
    /// <param name="bounds">An object specifying the bounds used to calculate the drawing bounds. It comes from <see cref="GetDrawingBounds"/>.</param>
    /// <param name="point">The point to test.</param>
    /// <param name="style">An object specifying the style used to draw this shape.</param>
    /// <returns>True if this shape is visible at the specified point; otherwise, false.</returns>
    public virtual bool IsVisible(Graphics g, RectangleF bounds, PointF point, Style style)
    {
      // The default hit test is rectangular, so transparent corners still count as a hit; override
      // it for a precise test.
      return bounds.Contains(point);
    }
  }
}
