/*
 * Extension methods that report whether two gauge fillings, or two gauge borders, match by
 * comparing each listed property with ==.
 */
namespace C1.Win.Gauge.BulletGraph
{
    /// <summary>
    /// Provides utility methods shared by <see cref="BulletGraphModel" /> and <see cref="BulletGraph" />
    /// </summary>
    internal static class BulletGraphUtil
    {
        /// <summary>
        /// Compares two C1GaugeFilling's.
        /// </summary>
        internal static bool AreEqual(this C1GaugeFilling filling1, C1GaugeFilling filling2)
        {
            // Color uses System.Drawing.Color equality, so a named color and the same ARGB built
            // from numbers count as different. TextureImage is compared by reference. A null
            // argument throws.
            return
                   filling1.BrushType == filling2.BrushType
                && filling1.Color == filling2.Color
                && filling1.Color2 == filling2.Color2
                && filling1.CommonFillingName == filling2.CommonFillingName
                && filling1.HatchStyle == filling2.HatchStyle
                && filling1.Opacity == filling2.Opacity
                && filling1.Opacity2 == filling2.Opacity2
                && filling1.SwapColors == filling2.SwapColors
                && filling1.TextureImage == filling2.TextureImage
                && filling1.WrapMode == filling2.WrapMode
                ;
        }

        internal static bool AreEqual(this C1GaugeBorder border1, C1GaugeBorder border2)
        {
            // Borders are compared the same way on four properties.
            return
                   border1.Color == border2.Color
                && border1.CommonBorderName == border2.CommonBorderName
                && border1.LineStyle == border2.LineStyle
                && border1.Thickness == border2.Thickness
                ;
        }
    }
}
