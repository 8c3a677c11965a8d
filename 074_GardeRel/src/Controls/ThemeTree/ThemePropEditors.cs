/*
 * Each ThemePropEditor subclass here handles one kind of theme property value. GetValueText turns
 * the boxed tvi.Value into the cell caption, and CreateValueEditor returns the control used to
 * edit that value. Editors whose values have a visual preview reserve a fixed 20-pixel icon slot
 * through GetValueIconWidth and paint it in DrawValueIcon. The color, image and background editors
 * also return a hit-test object whose UpdateTooltip shows a tooltip tailored to the value, falling
 * back to the base tooltip otherwise. Most overrides cast tvi.Value straight to the expected type,
 * so the stored value's runtime type must match the editor chosen for it.
 */
using System;
using C1.Win.Themes;
using System.Windows.Forms;
using C1.Win.SuperTooltip;
using GardeRel.Classes;
using GardeRel.Utils;
using System.Drawing;
using GardeRel.Controls.ThemeTree.Editors;
using C1.Win.Input.Base;

namespace GardeRel.Controls.ThemeTree
{
    internal class ColorPropEditor : ThemePropEditor
    {
        /// <summary>
        /// Hit-test result for the value area of a color row; a value that is present is shown as a
        /// color tooltip, and a missing value gets the default tooltip.
        /// </summary>
        private class HteColorValue : HtePropValue
        {
            public override void UpdateTooltip(ThemeFlexGrid grid, C1SuperTooltip tooltip)
            {
                if (TVI.HasValue)
                {
                    // HasValue only rules out a missing value; the unboxing cast still requires
                    // the stored object to be a Color.
                    Color c = (Color)TVI.Value;
                    Utils.Utils.SetColorTooltip(tooltip, grid, c);
                }
                else
                {
                    base.UpdateTooltip(grid, tooltip);
                }
            }
        }

        /// <summary>
        /// The width is fixed and does not depend on the value, so every color row reserves the
        /// same space for its swatch.
        /// </summary>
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
            // The empty-color caption is read from ThemeItems[0], so at least one item must exist
            // and the first must be a ColorProp, or the index or cast fails.
            return Utils.Utils.GetColorDisplayText((Color)tvi.Value, ((ColorProp)ThemeItems[0]).EmptyColorCaption);
        }

        protected override HitTestEx GetValueHitTest(ThemeValueInfo tvi)
        {
            // A fresh hit-test object is built on each call, carrying this editor and the value
            // info so that tooltip code can reach both.
            return new HteColorValue() { Editor = this, TVI = tvi };
        }

        public override Control CreateValueEditor()
        {
            return new GardeRel.Controls.ThemeTree.Editors.ColorEditor();
        }
    }

    internal class ImagePropEditor : ThemePropEditor
    {
        private class HteImageValue : HtePropValue
        {
            public override void UpdateTooltip(ThemeFlexGrid grid, C1SuperTooltip tooltip)
            {
                if (TVI.HasValue)
                {
                    // The as-cast lets any value that is not a ThemeImage fall through to the base
                    // tooltip instead of throwing.
                    ThemeImage timg = TVI.Value as ThemeImage;
                    if (timg != null)
                    {
                        Utils.Utils.SetTooltip(tooltip, grid, null, timg.Image);
                        // Returning here keeps base.UpdateTooltip from replacing the image tooltip
                        // that was just set.
                        return;
                    }
                }

                base.UpdateTooltip(grid, tooltip);
            }
        }

        protected override int GetValueIconWidth(ThemeValueInfo tvi)
        {
            return 20;
        }

        protected override void DrawValueIcon(Graphics g, ThemeValueInfo tvi, Rectangle bounds, DrawAttrs da)
        {
            ThemeImage timg = (ThemeImage)tvi.Value;
            // A null image, or an image without a bitmap, leaves the icon slot blank.
            if (timg != null && timg.Image != null)
            {
                // DrawRectangle covers width+1 by height+1 pixels, so subtracting 1 keeps the
                // outline inside bounds: a 20x16 slot at (0,0) gets a border spanning x 0..19 and
                // y 0..15.
                g.DrawRectangle(Pens.Black, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
                // Shrinking by one pixel on every side places the picture inside the border; the
                // 20x16 slot becomes 18x14 at (1,1).
                bounds.Inflate(-1, -1);
                // DrawImage with a rectangle stretches the picture to fill it, so the aspect ratio
                // is not kept.
                g.DrawImage(timg.Image, bounds);
            }
        }
        protected override string GetValueText(ThemeValueInfo tvi)
        {
            // An explicit cast of null yields null, which is handled next; a value of any other
            // type throws here.
            ThemeImage timg = (ThemeImage)tvi.Value;
            if (timg == null) return Strings.None;
            // A ThemeImage with no Source gets the generic caption "Image"; otherwise the source
            // string is shown verbatim.
            if (string.IsNullOrEmpty(timg.Source)) return "Image";
            return timg.Source;
        }

        protected override HitTestEx GetValueHitTest(ThemeValueInfo tvi)
        {
            return new HteImageValue() { Editor = this, TVI = tvi };
        }

        public override Control CreateValueEditor()
        {
            return new ImageEditor();
        }
    }

    internal class EnumPropEditor : ThemePropEditor
    {
        protected override string GetValueText(ThemeValueInfo tvi)
        {
            // Enum.ToString gives the member name, a comma-separated list for flag combinations,
            // or the number for an undefined value.
            return tvi.Value.ToString();
        }

        public override Control CreateValueEditor()
        {
            return new EnumEditor();
        }
    }

    /// <summary>
    /// Inherits the enum caption; only the editing control differs.
    /// </summary>
    internal class GradientModePropEditor : EnumPropEditor
    {
        public override Control CreateValueEditor()
        {
            return new GradientModeEditor();
        }
    }

    internal class BoolPropEditor : ThemePropEditor
    {
        protected override string GetValueText(ThemeValueInfo tvi)
        {
            // Unboxes the value and maps it to the shared True/False display strings.
            return ((bool)tvi.Value) ? Strings.True : Strings.False;
        }

        public override Control CreateValueEditor()
        {
            return new BoolEditor();
        }
    }

    internal class StringPropEditor : ThemePropEditor
    {
        protected override string GetValueText(ThemeValueInfo tvi)
        {
            // A null value casts to null and is returned as the caption unchanged.
            return (string)tvi.Value;
        }

        public override Control CreateValueEditor()
        {
            return new StringEditor();
        }
    }

    internal class FontNamePropEditor : ThemePropEditor
    {
        protected override string GetValueText(ThemeValueInfo tvi)
        {
            return (string)tvi.Value;
        }

        public override Control CreateValueEditor()
        {
            FontNameEditor fne = new FontNameEditor();
            return fne;
        }
    }

    internal class DoublePropEditor : ThemePropEditor
    {
        protected override string GetValueText(ThemeValueInfo tvi)
        {
            // Decimal places come from this[0], which must be a DoubleProp; FontSizePropEditor
            // makes the same call and differs only in passing true as the third argument.
            return C1.Win.Themes.Utils.Utils.DoubleToString((double)tvi.Value, ((DoubleProp)this[0]).DecimalPlaces, false, false);
        }

        public override Control CreateValueEditor()
        {
            NumericEditor nmeDouble = new NumericEditor();
            // Switches the numeric editor to double values, matching the double that GetValueText
            // unboxes.
            nmeDouble.NumericType = NumericType.Double;
            nmeDouble.ButtonsSettings.DropDownButton.Visible = true;
            return nmeDouble;
        }
    }

    internal class FontSizePropEditor : ThemePropEditor
    {
        protected override string GetValueText(ThemeValueInfo tvi)
        {
            // Same conversion as DoublePropEditor except that the third argument is true.
            return C1.Win.Themes.Utils.Utils.DoubleToString((double)tvi.Value, ((DoubleProp)this[0]).DecimalPlaces, true, false);
        }

        public override Control CreateValueEditor()
        {
            return new FontSizeEditor();
        }
    }

    internal class FontPropEditor : ThemePropEditor
    {
        protected override string GetValueText(ThemeValueInfo tvi)
        {
            // The caption is the ThemeFont's own string form.
            return ((ThemeFont)tvi.Value).ToString();
        }

        public override Control CreateValueEditor()
        {
            return new FontEditor();
        }
    }

    internal class ThicknessPropEditor : ThemePropEditor
    {
        protected override string GetValueText(ThemeValueInfo tvi)
        {
            // Thickness values are stored as Padding, so the cast requires a Padding in tvi.Value.
            return C1.Win.Themes.Utils.Utils.PaddingToString((Padding)tvi.Value);
        }

        public override Control CreateValueEditor()
        {
            return new ThicknessEditor();
        }
    }

    internal class BackgroundPropEditor : ThemePropEditor
    {
        /// <summary>
        /// Mirrors the image hit-test: a ThemeBackground gets its own tooltip, and anything else
        /// gets the default.
        /// </summary>
        private class HteBackgroundValue : HtePropValue
        {
            public override void UpdateTooltip(ThemeFlexGrid grid, C1SuperTooltip tooltip)
            {
                if (TVI.HasValue)
                {
                    ThemeBackground tbg = TVI.Value as ThemeBackground;
                    if (tbg != null)
                    {
                        Utils.Utils.SetBackgroundTooltip(tooltip, grid, tbg);
                        return;
                    }
                }

                base.UpdateTooltip(grid, tooltip);
            }
        }

        protected override int GetValueIconWidth(ThemeValueInfo tvi)
        {
            return 20;
        }
        protected override string GetValueText(ThemeValueInfo tvi)
        {
            // The caption and the icon drawn below both take the same ThemeBackground, so both
            // reflect one value.
            return Utils.Utils.GetThemeBackgroundCaption((ThemeBackground)tvi.Value);
        }
        protected override void DrawValueIcon(Graphics g, ThemeValueInfo tvi, Rectangle bounds, DrawAttrs da)
        {
            Utils.Utils.DrawBackgroundMark(g, (ThemeBackground)tvi.Value, bounds);
        }

        protected override HitTestEx GetValueHitTest(ThemeValueInfo tvi)
        {
            return new HteBackgroundValue() { Editor = this, TVI = tvi };
        }

        public override Control CreateValueEditor()
        {
            return new BackgroundEditor();
        }
    }

    internal class GradientCenterPropEditor : ThemePropEditor
    {
        protected override int GetValueIconWidth(ThemeValueInfo tvi)
        {
            return 20;
        }

        protected override void DrawValueIcon(Graphics g, ThemeValueInfo tvi, Rectangle bounds, DrawAttrs da)
        {
            // The gradient center is stored as a Point and is drawn as a mark inside the icon
            // bounds.
            Utils.Utils.DrawGradientCenterMark(g, (Point)tvi.Value, bounds);
        }

        protected override string GetValueText(ThemeValueInfo tvi)
        {
            // The text form of the same Point is drawn beside the mark.
            return C1.Win.Themes.Utils.Utils.PointToString((Point)tvi.Value);
        }

        public override Control CreateValueEditor()
        {
            return new GradientCenterEditor();
        }
    }

    internal class BlendPropEditor : ThemePropEditor
    {
        protected override int GetValueIconWidth(ThemeValueInfo tvi)
        {
            return 20;
        }

        protected override void DrawValueIcon(Graphics g, ThemeValueInfo tvi, Rectangle bounds, DrawAttrs da)
        {
            // The blend is previewed between fixed white and black colors, so the icon shows the
            // blend's shape rather than any theme colors.
            Utils.Utils.DrawThemeBlendMark(g, (ThemeBlend)tvi.Value, Color.White, Color.Black, bounds);
        }

        protected override string GetValueText(ThemeValueInfo tvi)
        {
            return Utils.Utils.GetThemeBlendCaption((ThemeBlend)tvi.Value);
        }

        public override Control CreateValueEditor()
        {
            return new BlendEditor();
        }
    }

    internal class ColorBlendPropEditor : ThemePropEditor
    {
        protected override int GetValueIconWidth(ThemeValueInfo tvi)
        {
            return 20;
        }

        protected override void DrawValueIcon(Graphics g, ThemeValueInfo tvi, Rectangle bounds, DrawAttrs da)
        {
            // The ThemeColorBlend alone is passed to draw the mark, unlike the plain blend, which
            // gets fixed colors.
            Utils.Utils.DrawThemeColorBlendMark(g, (ThemeColorBlend)tvi.Value, bounds);
        }

        protected override string GetValueText(ThemeValueInfo tvi)
        {
            return Utils.Utils.GetThemeColorBlendCaption((ThemeColorBlend)tvi.Value);
        }

        public override Control CreateValueEditor()
        {
            return new ColorBlendEditor();
        }
    }

}
