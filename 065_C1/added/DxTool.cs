using System;

namespace C1.Win.DxToolkit
{
    /// <summary>
    /// Small layout helpers of the toolkit (in no part, written from the panels and the scroll viewer): a pair of
    /// ints packed in a long (grid cells and spans), clamping in place, pixel rounding, and the right-to-left swap
    /// of near/far alignments and left/right docks.
    /// </summary>
    internal static class DxTool
    {
        /// <summary>
        /// v1 in the high 32 bits, v2 in the low 32 bits.
        /// </summary>
        public static long MakePair(int v1, int v2)
        {
            return ((long)v1 << 32) | (uint)v2;
        }

        public static int PairToV1(long pair)
        {
            return (int)(pair >> 32);
        }

        public static int PairToV2(long pair)
        {
            return (int)(pair & 0xFFFFFFFFL);
        }

        /// <summary>
        /// Raises value to at least min.
        /// </summary>
        public static void Max(ref float value, float min)
        {
            if (value < min)
                value = min;
        }

        /// <summary>
        /// Lowers value to at most max.
        /// </summary>
        public static void Min(ref float value, float max)
        {
            if (value > max)
                value = max;
        }

        /// <summary>
        /// A minimum size in device pixels is at least one pixel: an element is empty when it is
        /// smaller than its minimum size, and always when it is under a pixel.
        /// </summary>
        public static float FixTo1(float value)
        {
            return value < 1f ? 1f : value;
        }

        public static int Round(float value)
        {
            return (int)Math.Round(value, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Near and Far change places in right-to-left layout.
        /// </summary>
        public static DxAlignment AdjustRtl(DxAlignment alignment, bool rightToLeft)
        {
            if (rightToLeft)
            {
                if (alignment == DxAlignment.Near)
                    return DxAlignment.Far;
                if (alignment == DxAlignment.Far)
                    return DxAlignment.Near;
            }
            return alignment;
        }

        /// <summary>
        /// Left and Right docks change places in right-to-left layout.
        /// </summary>
        public static DxDockStyle AdjustRtl(DxDockStyle dock, bool rightToLeft)
        {
            if (rightToLeft)
            {
                if (dock == DxDockStyle.Left)
                    return DxDockStyle.Right;
                if (dock == DxDockStyle.Right)
                    return DxDockStyle.Left;
            }
            return dock;
        }
    }
}
