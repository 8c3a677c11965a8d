/*
 * Temporarily replaces a graphics object's transform so a shape drawn within bounds appears
 * flipped and rotated about the bounds centre, and Dispose puts the saved transform back. The
 * constructor stores g.Transform, then builds a matrix that moves the centre to the origin,
 * rotates, flips and moves it back. When the shape is rotated, the matrix also scales the shape
 * down to fit bounds and shifts it. The resulting matrix is applied on top of the saved one. The
 * usual use is a using block around the drawing calls.
 */
using System;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Media;
using System.Linq;

namespace BELVIVAN.Document {
  #region RotateAndFlip
  internal class RotateAndFlip : IDisposable {
    #region Ctor
    public RotateAndFlip(BELVIVAN.Document.Util.C1Graphics g, Rect bounds, Point[] points, bool flipVert, bool flipHorz, float angle) {
      // With fewer than two points, or no flip and no rotation, _g stays null, so Dispose leaves
      // the transform alone.
      if(points.Length <= 1) {
        return;
      }

      if(!flipVert && !flipHorz && angle % 360f == 0) {
        return;
      }

      _g = g;
      // Saved so Dispose can restore it; each new transform is multiplied onto it last.
      _matrix = g.Transform;

      // Translate {-center.X, -center.Y}
      var tCenter = new Point(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);
      var translateBack = new Matrix(1, 0, 0, 1, -tCenter.X, -tCenter.Y);
      // Translate {center.X, center.Y}
      var translate = new Matrix(1, 0, 0, 1, tCenter.X, tCenter.Y);
      // A scale of -1 on an axis mirrors about the origin, and the translations around it place
      // that origin at the bounds centre.
      var flipMatrix = new Matrix(flipHorz ? -1 : 1, 0, 0, flipVert ? -1 : 1, 0, 0);

      // Rotate
      if(angle % 360f == 0.0f) {
        g.Transform = translateBack.Multiply(flipMatrix).Multiply(translate).Multiply(_matrix);
        return;
      }

      Matrix rotateMatrix = BELVIVAN.Document.Util.C1Graphics.GetRotatedMatrix(angle, 0, 0);

      double minY = double.MaxValue;
      double minX = double.MaxValue;
      double maxX = double.MinValue;
      double maxY = double.MinValue;

      // Same rotation and flip without the scale, used only to measure where the points land.
      var m = translateBack.Multiply(rotateMatrix).Multiply(flipMatrix).Multiply(translate);

      // Bounding box of the shape with its rotation and flip
      foreach(var p in points) {
        var p1 = m.Transform(p);
        minY = Math.Min(minY, p1.Y);
        minX = Math.Min(minX, p1.X);
        maxX = Math.Max(maxX, p1.X);
        maxY = Math.Max(maxY, p1.Y);
      }

      double pWidth = maxX - minX; // prot width
      double pHeight = maxY - minY; // prot height

      // correct rotate and flip
      var newBounds = bounds;
      var scale = 1.0;
      // Example: bounds 100 wide and a rotated extent 141 wide give a scale of about 0.71, so the
      // shape fits the original width.
      if(pWidth > bounds.Width) {
        scale = bounds.Width / pWidth;
        newBounds.Width = pWidth;
        newBounds.X = minX;
      } else if(minX < bounds.Left || maxX > bounds.Right) {
        newBounds.X = minX;
        newBounds.Y = minY;
      }

      if(pHeight > bounds.Height) {
        scale = Math.Min(scale, bounds.Height / pHeight);
        newBounds.Height = pHeight;
        newBounds.Y = minY;
      } else if(minY < bounds.Top || maxY > bounds.Bottom) {
        newBounds.X = minX;
        newBounds.Y = minY;
      }

      var tCenter2 = new Point(newBounds.X + newBounds.Width / 2, newBounds.Y + newBounds.Height / 2);

      var scaleMatrix = new Matrix(scale, 0, 0, scale, 0, 0);
      // The centre offset is multiplied by scale to match the shrunken shape.
      var deltaX = (tCenter2.X - tCenter.X) * scale;
      var deltaY = (tCenter2.Y - tCenter.Y) * scale;
      var translateBack2 = new Matrix(1, 0, 0, 1, -deltaX, -deltaY);

      g.Transform = translateBack.Multiply(rotateMatrix).Multiply(flipMatrix).Multiply(scaleMatrix).Multiply(translate).Multiply(translateBack2).Multiply(_matrix);
    }

    #endregion

    #region IDisposable pattern
    public void Dispose() {
      // restore transform
      if(_g != null) {
        _g.Transform = _matrix;
      }
    }
    #endregion

    #region private members
    private BELVIVAN.Document.Util.C1Graphics _g;
    private Matrix _matrix;
    #endregion
  }
  #endregion
}
