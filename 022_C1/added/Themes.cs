// The designer names the shared theme classes by this edition's namespace (C1.Win.C1Themes.Shared); the shared theme
// project builds them as C1.Win.Themes.Shared, imported here for all the designer's files. The theme-control
// interface the designer implements is that project's interface under this edition's name.
global using C1.Win.Themes.Shared;
// the theme image alignment the ruler's corner reads (C1.Framework's, with this edition's CenterCenter name)
global using ImageAlignment = C1.Framework.ImageAlignment;
// this edition's name of the linear theme brush (the ruler turns it by its angle)
global using ThemeLinearBrush = C1.Win.Themes.Shared.ThemeLinearBrushBase;

namespace C1.Win.C1Themes.Shared
{
    /// <summary>The designer's call of the brush helper with the scrolled work area's float coordinates.</summary>
    internal static class ThemeBrushHelperExtensions
    {
        internal static System.Drawing.Brush GetBrush(this ThemeBrushHelper helper, float x, float y, float width, float height)
        {
            return helper.GetBrush((int)x, (int)y, (int)width, (int)height);
        }
    }

    /// <summary>Draws the ruler corner's theme image through C1.Framework's element drawing.</summary>
    internal static class DrawHelper
    {
        internal static void RenderImage(System.Drawing.Graphics g, System.Drawing.Image img, System.Drawing.Rectangle rc, ImageScaling scaling, ImageAlignment align)
        {
            if (img == null)
                return;
            C1.Framework.ImageScaling s;
            switch (scaling)
            {
                case ImageScaling.Clip: s = C1.Framework.ImageScaling.Centered; break;
                case ImageScaling.Scale: s = C1.Framework.ImageScaling.UniformContained; break;
                case ImageScaling.Tile: s = C1.Framework.ImageScaling.Tiled; break;
                default: s = C1.Framework.ImageScaling.Stretched; break;
            }
            C1.Framework.Element.RenderImage(g, rc, img, s, align);
        }
    }

    internal interface IC1ThemeControl : C1.Win.Themes.Shared.IC1ThemeControl
    {
    }
}
