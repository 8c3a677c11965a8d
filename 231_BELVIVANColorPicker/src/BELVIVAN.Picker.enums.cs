/*
 * Declares the picker's two enumerations: a mode that is Basic, Advanced or Both, and the list of
 * named color themes that ColorPalette uses as keys for its built-in palettes.
 */
namespace BELVIVAN.ColorPicker
{
    public enum C1ColorPickerMode
    {
        Basic,
        Advanced,
        Both
    }

    public enum Office2007ColorTheme
    {
        Standard,
        Highlight,
        Office,
        GrayScale,
        Apex,
        Aspect,
        Civic,
        Concourse,
        Equity,
        Flow,
        Foundry,
        Median,
        Metro,
        Module,
        Opulent,
        Oriel,
        Origin,
        Paper,
        Solstice,
        Technic,
        Trek,
        Urban,
        Verve
    }
}
