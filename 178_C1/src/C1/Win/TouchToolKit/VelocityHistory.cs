/*
 * Keeps recent manipulation samples and turns them into one velocity per axis. The velocity is a
 * weighted average of delta divided by interval, where newer samples weigh more.
 */
namespace C1.Win.TouchToolKit
{
  using System;

  internal class VelocityHistory : RingBuffer<VelocitySample>
  {
    internal double ComputeVelocity(VelocityAxis axis)
    {
      if (this.Count() == 0)
      {
        return 0;
      }

      double sum = 0;
      // Weights run from 1 for the oldest to Count for the newest. For example, per-tick rates 1,
      // 2 and 3 give (1 + 4 + 9) / 6 ≈ 2.33, then × 10000.
      int weightSum = ((1 + this.Count()) * this.Count()) / 2;

      for (int i = this.Count() - 1; i >= 0; i--)
      {
        double value = 0;
        switch (axis)
        {
          case VelocityAxis.X:
            value = this.ItemAt(i).DeltaX;
            break;
          case VelocityAxis.Y:
            value = this.ItemAt(i).DeltaY;
            break;
          case VelocityAxis.Expansion:
            value = this.ItemAt(i).ExpansionDelta;
            break;
          case VelocityAxis.Rotation:
            value = this.ItemAt(i).RotationDelta;
            break;
        }

        double velocity = this.Divide(value, this.ItemAt(i).Timestamp);
        velocity *= i + 1;
        sum += velocity;
      }
      return ((sum / weightSum) * 10000);
    }

    private double Divide(double value, long ticks)
    {
      return (value / ticks);
    }

    public override void Push(VelocitySample sample)
    {
      base.Push(sample);

      for (int i = 0; i < this.Count(); i++)
      {
        // Whenever an entry's Timestamp is more than 200000 below the new sample's, the oldest
        // entry is dropped and the entry now at that index is checked again.
        if ((sample.Timestamp - this.ItemAt(i).Timestamp) > (200 * 1000))
        {
          this.RemoveOldest();
          i--;
        }
      }
    }
  }
}
