// The theme notice the previews give the super tooltip, its label and the tile control (ThemeChanged(theme)), which
// the older editions of those libraries took and the built ones (C1.Framework's super tooltip, 104's tile control)
// lack (written from the callers; C# extension members): the built controls take a theme through the theme
// controller, as the designer gives it to every other control.
using C1.Win.C1Themes;

namespace GardeRel.Controls.PreviewControls
{
    public static class OlderPreviewMembers
    {
        extension(C1.Win.SuperTooltip.C1SuperTooltip toolTip)
        {
            public void ThemeChanged(C1Theme theme)
            {
                if (theme != null)
                    C1ThemeController.ApplyThemeToObject(toolTip, theme);
            }
        }

        extension(C1.Win.SuperTooltip.C1SuperLabel label)
        {
            public void ThemeChanged(C1Theme theme)
            {
                if (theme != null)
                    C1ThemeController.ApplyThemeToObject(label, theme);
            }
        }

        extension(C1.Win.Tile.C1TileControl tileControl)
        {
            public void ThemeChanged(C1Theme theme)
            {
                if (theme != null)
                    C1ThemeController.ApplyThemeToObject(tileControl, theme);
            }
        }
    }
}
