/*
 * Per-step movement deltas plus the tick interval they span.
 */
namespace C1.Win.TouchToolKit
{
  internal class VelocitySample
  {
    internal long Timestamp;
    internal int DeltaX;
    internal int DeltaY;
    internal double RotationDelta;
    internal double ExpansionDelta;
  }
}
