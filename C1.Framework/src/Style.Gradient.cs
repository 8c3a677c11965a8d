// Gradient settings of a style that the default themes' style template (C1.Win.Themes.StyleTemplate.ApplyBackground,
// built by C1.Win.Themes.Shared for the layout's and the accordion's default themes) copies from a
// BackgroundBrushProvider, and the provider's brush.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Framework
{
    public partial class Style
    {
        /// <summary>The blend of the background gradient.</summary>
        public Blend GradientBlend { get; set; }

        /// <summary>The center point of a radial background gradient.</summary>
        public Point GradientCenter { get; set; }

        /// <summary>Whether the background gradient is gamma corrected.</summary>
        public bool GammaCorrection { get; set; }

        /// <summary>The theme layer's gradient mode of the background (see BackgroundBrushProvider.GradientMode).</summary>
        public Enum GradientMode { get; set; }

        /// <summary>The interpolation colors of a multi-color background gradient.</summary>
        public ColorBlend GradientInterpolationColors { get; set; }
    }

    public partial class BackgroundBrushProvider
    {
        /// <summary>A brush that paints the background instead of the colors (Style.BackBrush).</summary>
        public Brush Brush { get; set; }
    }
}
