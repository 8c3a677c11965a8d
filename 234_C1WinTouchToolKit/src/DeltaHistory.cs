/*
 * Keeps the latest per-move deltas of a manipulation and turns them into weighted average
 * velocities. DeltaHistory inherits a ten-slot ring from HistoryCollection and also drops old
 * entries by time on each Enqueue. ManipulationProcessor adds one DeltaSnap per processed move and
 * hands the history to ManipulationVelocities.
 */
using System;


namespace C1.Win.TouchToolKit
{
    internal class DeltaSnap
    {
        /// <summary>
        /// Holds the elapsed time covered by this delta as ManipulationProcessor fills it in, not
        /// an absolute time; GetSingleVelocity divides by it.
        /// </summary>
        internal long timeStamp;
        internal int translateX;
        internal int translateY;
        internal double rotation;
        internal double expansion;
    }

    internal class DeltaHistory : HistoryCollection<DeltaSnap>
    {
        /// <summary>
        /// Each value/time term gets weight i+1, so the newest counts most; the sum is divided by
        /// 1+2+…+Count and scaled by 10000. Example: X 4 over 20000, then 6 over 30000, gives
        /// (0.0002·1 + 0.0002·2)/3·10000 = 2.
        /// </summary>
        internal double GetVelocity(DeltaMode mode)
        {
            if (this.Count == 0)
                return 0;

            var sum = 0.0;
            var divider = (1 + this.Count) * this.Count / 2;
            for (var i = Count - 1; i >= 0; i--)
            {
                double value = 0;
                if (mode == DeltaMode.TranslateX)
                {
                    value = this[i].translateX;
                }
                else if (mode == DeltaMode.TranslateY)
                {
                    value = this[i].translateY;
                }
                else if (mode == DeltaMode.Expansion)
                {
                    value = this[i].expansion;
                }
                else if (mode == DeltaMode.Rotation)
                {
                    value = this[i].rotation;
                }

                var v = this.GetSingleVelocity(value, this[i].timeStamp);
                v *= (i + 1);

                sum += v;
            }

            return sum / divider * 10000;
        }

        private double GetSingleVelocity(double value, long time)
        {
            return value / time;
        }

        /// <summary>
        /// For each entry more than 200000 below the new snap's timeStamp, the oldest entry is
        /// dequeued. i-- rechecks the same position because Dequeue shifts every index down by one.
        /// </summary>
        public override void Enqueue(DeltaSnap snap)
        {
            base.Enqueue(snap);
            for (int i = 0; i < this.Count; i++)
            {
                if (snap.timeStamp - this[i].timeStamp > 200000)
                {
                    this.Dequeue();
                    i--;
                }
            }
        }
    }
}
