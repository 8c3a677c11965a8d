/*
 * Shows a ThemeBlend value in the theme tree as a 20-wide blend mark beside a caption, and creates
 * a BlendEditor to change it. Both the icon and the caption cast the value to ThemeBlend.
 */
using GardeRel.Classes;
using GardeRel.Utils;
using C1.Win.C1Themes.Utils;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using Color = System.Drawing.Color;

namespace GardeRel.Controls.ThemeTree
{
    internal class BlendPropEditor : ThemePropEditor
    {
        protected override int GetValueIconWidth(ThemeValueInfo tvi)
        {
            return 20;
        }

        protected override void DrawValueIcon(System.Drawing.Graphics g, ThemeValueInfo tvi, Rectangle bounds, DrawAttrs da)
        {
            // The mark is drawn with white and black as its two colors whatever the theme's own
            // colors are.
            Utils.Utils.DrawThemeBlendMark(g, (C1.Win.C1Themes.ThemeBlend)tvi.Value, Color.White, Color.Black, bounds);
        }

        protected override string GetValueText(ThemeValueInfo tvi)
        {
            return Utils.Utils.GetThemeBlendCaption((C1.Win.C1Themes.ThemeBlend)tvi.Value);
        }

        public override System.Windows.Forms.Control CreateValueEditor()
        {
            return new Editors.BlendEditor();
        }
    }
}
