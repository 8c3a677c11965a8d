/*
 * Shows a ThemeColorBlend value in the theme tree as a 20-wide color blend mark followed by a
 * caption, and creates a ColorBlendEditor to edit it.
 */
using GardeRel.Classes;
using GardeRel.Utils;
using C1.Win.C1Themes.Utils;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using Color = System.Drawing.Color;

namespace GardeRel.Controls.ThemeTree
{
    internal class ColorBlendPropEditor : ThemePropEditor
    {
        protected override int GetValueIconWidth(ThemeValueInfo tvi)
        {
            return 20;
        }

        protected override void DrawValueIcon(System.Drawing.Graphics g, ThemeValueInfo tvi, Rectangle bounds, DrawAttrs da)
        {
            // Unlike the plain blend mark, the colors come from the ThemeColorBlend itself, so no
            // fixed colors are passed.
            Utils.Utils.DrawThemeColorBlendMark(g, (C1.Win.C1Themes.ThemeColorBlend)tvi.Value, bounds);
        }

        protected override string GetValueText(ThemeValueInfo tvi)
        {
            return Utils.Utils.GetThemeColorBlendCaption((C1.Win.C1Themes.ThemeColorBlend)tvi.Value);
        }

        public override System.Windows.Forms.Control CreateValueEditor()
        {
            return new Editors.ColorBlendEditor();
        }
    }
}
