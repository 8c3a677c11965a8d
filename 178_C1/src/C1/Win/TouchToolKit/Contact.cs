/*
 * Tracks one pointer by an id that is fixed at construction. It keeps the point where the pointer
 * went down, the point used in the last applied step, and an optional pending point waiting for
 * the next step.
 */
namespace C1.Win.TouchToolKit
{
  using System.Drawing;

  internal class Contact
  {
    private uint id;

    private Point startPoint;

    private Point lastPoint;

    /// <summary>
    /// Null when no move has been recorded since the last applied step.
    /// </summary>
    private Point? pendingPoint;

    public Contact(uint id)
    {
      this.SetId(id);
    }

    public uint Id()
    {
      return this.id;
    }
    private void SetId(uint value)
    {
      this.id = value;
    }
    public Point StartPoint()
    {
      return this.startPoint;
    }
    public void SetStartPoint(Point value)
    {
      this.startPoint = value;
    }
    public Point LastPoint()
    {
      return this.lastPoint;
    }
    public void SetLastPoint(Point value)
    {
      this.lastPoint = value;
    }
    public Point? PendingPoint()
    {
      return this.pendingPoint;
    }
    public void SetPendingPoint(Point? value)
    {
      this.pendingPoint = value;
    }
  }
}
