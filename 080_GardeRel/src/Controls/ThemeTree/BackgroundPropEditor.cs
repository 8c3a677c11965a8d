/*
 * Shows a theme background value in the theme tree as a 20-wide icon drawn from the background, a
 * caption, a tooltip hit-test object and a BackgroundEditor control. Each override reads
 * ThemeValueInfo.Value as a ThemeBackground.
 */
using C1.Win.C1Themes;
using GardeRel.Classes;
using Rectangle = System.Drawing.Rectangle;
using Color = System.Drawing.Color;
using C1.Win.C1Themes.Utils;
using GardeRel.Utils;


namespace GardeRel.Controls.ThemeTree
{
    internal class BackgroundPropEditor : ThemePropEditor
    {
        #region IPropEditor

        protected override int GetValueIconWidth(ThemeValueInfo tvi)
        {
            return 20;
        }

        protected override string GetValueText(ThemeValueInfo tvi)
        {
            // The direct cast throws if Value holds another type, while a null reference passes
            // the cast and reaches the caption helper unchanged.
            return Utils.Utils.GetThemeBackgroundCaption((ThemeBackground)tvi.Value);
        }

        protected override void DrawValueIcon(System.Drawing.Graphics g, ThemeValueInfo tvi, System.Drawing.Rectangle bounds, DrawAttrs da)
        {
            Utils.Utils.DrawBackgroundMark(g, (ThemeBackground)tvi.Value, bounds);
        }

        protected override HitTestEx GetValueHitTest(ThemeValueInfo tvi)
        {
            return new HteBackgroundValue() { Editor = this, TVI = tvi };
        }

        #region HtePropValue class

        /// <summary>
        /// Uses `as` instead of a cast, so an absent, null or non-background value falls back to
        /// the base tooltip rather than throwing.
        /// </summary>
        private class HteBackgroundValue : HtePropValue
        {
            public override void UpdateTooltip(ThemeFlexGrid grid, C1.Win.C1SuperTooltip.C1SuperTooltip tooltip)
            {
                if (TVI.HasValue)
                {
                    ThemeBackground tb = TVI.Value as ThemeBackground;
                    if (tb != null)
                    {
                        Utils.Utils.SetBackgroundTooltip(tooltip, grid, tb);
                        return;
                    }
                }
                base.UpdateTooltip(grid, tooltip);
            }
        }

        #endregion HtePropValue class

        public override System.Windows.Forms.Control CreateValueEditor()
        {
            return new Editors.BackgroundEditor();
        }

        #endregion IPropEditor
    }
}
