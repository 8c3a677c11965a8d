/*
 * Picks translation rails from a move offset, using the angle of the offset from the X axis.
 */
using System;

namespace C1.Win.TouchToolKit
{
    internal static class ManipulationHelper
    {
        internal static void GetTranslateLocked(int offsetX, int offsetY, out bool translateXLocked, out bool translateYLocked)
        {
            translateXLocked = false;
            translateYLocked = false;

            // The angle is atan(y/x) in degrees; with the non-negative offsets the processor
            // passes, 10 by 2 gives about 11° and sets translateXLocked, while 1 by 10 gives about
            // 84° and sets translateYLocked. Math.Atan stays below 90°, so the Y band acts as
            // "above 75°".
            if (offsetX != 0 && Math.Atan((double)offsetY / (double)offsetX) / Math.PI * 180 < 20)
            {
                translateXLocked = true;
            }

            if (offsetX == 0)
            {
                translateYLocked = true;
            }
            else
            {
                var value = Math.Atan((double)offsetY / (double)offsetX) / Math.PI * 180;
                if (value > 75 && value < 105)
                {
                    translateYLocked = true;
                }
            }
        }
    }
}
