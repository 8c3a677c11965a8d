/*
 * Shows a Color theme value as a swatch icon, a display text and a color tooltip, and edits it
 * with a ColorEditor. The caption for an empty color comes from the property definition, not from
 * the value.
 */
using System.Drawing;
using GardeRel.Classes;
using GardeRel.Utils;

namespace GardeRel.Controls.ThemeTree
{
    internal class ColorPropEditor : ThemePropEditor
    {
        #region IPropEditor

        protected override int GetValueIconWidth(ThemeValueInfo tvi)
        {
            return 20;
        }

        protected override void DrawValueIcon(Graphics g, ThemeValueInfo tvi, Rectangle bounds, DrawAttrs da)
        {
            Utils.Utils.DrawColorMark(g, (Color)tvi.Value, true, bounds);
        }

        protected override string GetValueText(ThemeValueInfo tvi)
        {
            // Needs the first entry of ThemeItems to be a ColorProp. Its EmptyColorCaption is
            // passed along with the color as the text to use for an empty color.
            return Utils.Utils.GetColorDisplayText((Color)tvi.Value, ((C1.Win.C1Themes.ColorProp)ThemeItems[0]).EmptyColorCaption);
        }

        protected override HitTestEx GetValueHitTest(ThemeValueInfo tvi)
        {
            return new HteColorValue() { Editor = this, TVI = tvi };
        }
        #region HtePropValue class

        private class HteColorValue : HtePropValue
        {
            public override void UpdateTooltip(ThemeFlexGrid grid, C1.Win.C1SuperTooltip.C1SuperTooltip tooltip)
            {
                if (TVI.HasValue)
                {
                    // Color is a struct, so the value is unboxed directly instead of read with
                    // `as`, and HasValue is the only check before it.
                    Color c = (Color)TVI.Value;
                    Utils.Utils.SetColorTooltip(tooltip, grid, c);
                    return;
                }
                base.UpdateTooltip(grid, tooltip);
            }
        }

        #endregion HtePropValue class

        public override System.Windows.Forms.Control CreateValueEditor()
        {
            return new Editors.ColorEditor();
        }
        #endregion IPropEditor

    }
}
