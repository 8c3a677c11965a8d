/*
 * Classifies a movement offset by its angle from the x axis. An angle under 20 degrees sets
 * horizontal, an angle strictly between 75 and 105 degrees sets vertical, and a zero dx sets only
 * vertical.
 */
namespace C1.Win.TouchToolKit
{
    using System;

    internal static class AngleClassifier
    {
        internal static void ClassifyAngle(int dx, int dy, out bool horizontal, out bool vertical)
        {
            horizontal = false;
            vertical = false;

            // 需要传递这个方向可用的标志。
            if (dx != 0 && Math.Atan((double) dy/dx)/Math.PI*180 < 20)
            {
                horizontal = true;
            }
            if (dx == 0)
            {
                vertical = true;
                return;
            }

            double angle = Math.Atan((double) dy/dx)/Math.PI*180;
            if (angle > 75 && angle < 105)
            {
                vertical = true;
            }
        }
    }
}
