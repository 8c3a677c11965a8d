/*
 * Shows a gradient center, stored as a System.Drawing.Point, as a 20-wide marker icon plus a text
 * form of the point. Creates a GradientCenterEditor to edit it.
 */
using GardeRel.Classes;
using GardeRel.Utils;
using C1.Win.C1Themes.Utils;
using Rectangle = System.Drawing.Rectangle;

namespace GardeRel.Controls.ThemeTree
{
    internal class GradientCenterPropEditor : ThemePropEditor
    {
        protected override int GetValueIconWidth(ThemeValueInfo tvi)
        {
            return 20;
        }

        protected override void DrawValueIcon(System.Drawing.Graphics g, ThemeValueInfo tvi, Rectangle bounds, DrawAttrs da)
        {
            // The Point is unboxed, both here and in GetValueText, so Value must hold a Point.
            Utils.Utils.DrawGradientCenterMark(g, (System.Drawing.Point)tvi.Value, bounds);
        }

        protected override string GetValueText(ThemeValueInfo tvi)
        {
            return C1.Win.C1Themes.Utils.Utils.PointToString((System.Drawing.Point)tvi.Value);
        }

        public override System.Windows.Forms.Control CreateValueEditor()
        {
            return new Editors.GradientCenterEditor();
        }
    }
}
