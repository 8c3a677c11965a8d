// The visual styles of the older input (GaldaZo) and command (CalviNix) libraries the theme tree's drop-down
// forms name (ThemeTreeDropDownForm, ListDropDownForm, ...); the built 144 and 111 hold no such enum. Written from
// the callers: the drop-down form maps the one to the other by member name, so both hold the same names.
namespace GardeRel.Controls.ThemeTree
{
    /// <summary>The drop-down control's visual style (read for C1.Win.GaldaZo.VisualStyle).</summary>
    public enum DropDownVisualStyle
    {
        Custom,
        System,
        Office2007Blue,
        Office2007Black,
        Office2007Silver,
        Office2010Blue,
        Office2010Black,
        Office2010Silver
    }

    /// <summary>The command controls' visual style (read for C1.Win.CalviNix.VisualStyle).</summary>
    public enum CommandVisualStyle
    {
        Custom,
        System,
        Office2007Blue,
        Office2007Black,
        Office2007Silver,
        Office2010Blue,
        Office2010Black,
        Office2010Silver
    }
}
