/*
 * Compares SolidBrush instances by Color alone, so distinct brushes with equal colors count as
 * equal and hash alike; two nulls are equal, one null is not.
 */
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.FlexGrid
{
    internal class SolidBrushComparer : IEqualityComparer<SolidBrush>
    {
        public bool Equals(SolidBrush solidBrush1, SolidBrush solidBrush2)
        {
            if (solidBrush1 == null && solidBrush2 == null)
                return true;

            if (solidBrush1 == null || solidBrush2 == null)
                return false;

            return solidBrush1.Color == solidBrush2.Color;
        }

        public int GetHashCode(SolidBrush obj)
        {
            return obj.Color.GetHashCode();
        }
    }
}
