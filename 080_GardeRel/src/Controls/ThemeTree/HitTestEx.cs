/*
 * Base for grid hit-test results that can update a tooltip. By default it clears the tooltip's
 * images and text for the grid. IsEquals compares two results with null checks first and then
 * calls v1.Equals.
 */
using System;
using C1.Win.C1SuperTooltip;

namespace GardeRel.Controls.ThemeTree
{
    public abstract class HitTestEx
    {
        public virtual void UpdateTooltip(ThemeFlexGrid grid, C1SuperTooltip tooltip)
        {
            tooltip.Images.Clear();
            tooltip.SetToolTip(grid, string.Empty);
        }

        public static bool IsEquals(HitTestEx v1, HitTestEx v2)
        {
            if (v1 == null && v2 == null)
            {
                return true;
            }
            if (v1 == null || v2 == null)
            {
                return false;
            }
            return v1.Equals(v2);
        }
    }
}
