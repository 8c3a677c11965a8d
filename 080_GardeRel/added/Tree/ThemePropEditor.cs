// The theme tree's editor of property rows, written from its subclasses (*PropEditor) and ThemeFlexGrid: a
// property's value is edited in the value cell (ThemeItemEditor paints it through the overrides).
using C1.Win.C1Themes;

namespace GardeRel.Controls.ThemeTree
{
    public class ThemePropEditor : ThemeItemEditor
    {
        /// <summary>
        /// The edited property in the index-th root.
        /// </summary>
        public ThemePropBase this[int index]
        {
            get { return ThemeItems[index] as ThemePropBase; }
        }

        /// <summary>
        /// A property's value is edited unless the row stands for several roots' items.
        /// </summary>
        public override bool ValueEditable
        {
            get { return !Disabled; }
        }
    }
}
