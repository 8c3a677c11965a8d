/*
 * Shows a ThemeImage value as a thumbnail icon, a caption and an image tooltip, and edits it with
 * an ImageEditor. A null image is allowed in each place: no icon is drawn, the caption is None and
 * the base tooltip is used.
 */
using C1.Win.C1Themes;
using GardeRel.Classes;
using System.Drawing;
using GardeRel.Utils;

namespace GardeRel.Controls.ThemeTree
{
    internal class ImagePropEditor : ThemePropEditor
    {
        #region IPropEditor

        protected override int GetValueIconWidth(ThemeValueInfo tvi)
        {
            return 20;
        }

        protected override void DrawValueIcon(Graphics g, ThemeValueInfo tvi, Rectangle bounds, DrawAttrs da)
        {
            ThemeImage ti = (ThemeImage)tvi.Value;
            if (ti != null && ti.Image != null)
            {
                // Subtracting one from width and height keeps the 1-pixel outline inside bounds.
                // For bounds at (0,0) sized 20x16, the frame covers pixels 0..19 by 0..15.
                g.DrawRectangle(Pens.Black, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
                // Shrinking one pixel on each side puts the image inside the frame, here at (1,1)
                // sized 18x14. bounds is a struct copy, so the caller's rectangle does not change.
                bounds.Inflate(-1, -1);
                g.DrawImage(ti.Image, bounds);
            }
        }

        protected override string GetValueText(ThemeValueInfo tvi)
        {
            ThemeImage ti = (ThemeImage)tvi.Value;
            if (ti == null)
                return Strings.None;
            // An image with no recorded source still gets a non-empty caption.
            if (string.IsNullOrEmpty(ti.Source))
                return "Image";
            return ti.Source;
        }

        protected override HitTestEx GetValueHitTest(ThemeValueInfo tvi)
        {
            return new HteImageValue() { Editor = this, TVI = tvi };
        }

        #region HtePropValue class

        private class HteImageValue : HtePropValue
        {
            public override void UpdateTooltip(ThemeFlexGrid grid, C1.Win.C1SuperTooltip.C1SuperTooltip tooltip)
            {
                if (TVI.HasValue)
                {
                    ThemeImage ti = TVI.Value as ThemeImage;
                    if (ti != null)
                    {
                        Utils.Utils.SetTooltip(tooltip, grid, null, ti.Image);
                        return;
                    }
                }
                base.UpdateTooltip(grid, tooltip);
            }
        }

        #endregion HtePropValue class

        public override System.Windows.Forms.Control CreateValueEditor()
        {
            return new Editors.ImageEditor();
        }

        #endregion IPropEditor

    }
}
