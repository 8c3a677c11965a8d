/*
 * Gathers style attribute name strings as constants; each value equals its constant's name except
 * for the corner radius entries.
 */
namespace C1.Win.Map
{
    internal static class StyleAttributes
    {
        public const string BackColor = "BackColor";
        public const string BackColor2 = "BackColor2";
        public const string GradientStyle = "GradientStyle";
        public const string ForeColor = "ForeColor";
        public const string Alignment = "Alignment";
        public const string Font = "Font";
        public const string LineStyle = "LineStyle";
        public const string LineColor = "LineColor";
        public const string LineWidth = "LineWidth";
        /// <summary>
        /// The four corner radius constants hold only the corner name, such as TopLeft, with no
        /// CornerRadius prefix.
        /// </summary>
        public const string CornerRadiusTopLeft = "TopLeft";
        public const string CornerRadiusTopRight = "TopRight";
        public const string CornerRadiusBottomRight = "BottomRight";
        public const string CornerRadiusBottomLeft = "BottomLeft";
    }
}
