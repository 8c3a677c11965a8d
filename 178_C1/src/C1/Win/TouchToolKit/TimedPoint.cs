/*
 * Pairs a point with a timestamp in two public mutable fields set by the constructor.
 */
namespace C1.Win.TouchToolKit
{
  using System.Drawing;

  internal class TimedPoint
  {
    public long Timestamp;

    public Point Position;

    public TimedPoint(Point position, long timestamp)
    {
      this.Timestamp = timestamp;
      this.Position = position;
    }
  }
}
