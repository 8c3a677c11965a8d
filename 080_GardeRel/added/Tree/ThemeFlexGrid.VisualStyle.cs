// The visual style of the theme tree's grid, which ThemeFlexGrid and ThemeTreeControl set as the older grid
// edition's VisualStyle; 028's grid takes its look from its theme and has no such member. Written from the callers.
using System.ComponentModel;

namespace GardeRel.Controls.ThemeTree
{
    public partial class ThemeFlexGrid
    {
        private GridVisualStyle _visualStyle = GridVisualStyle.Office2010Blue;

        [DefaultValue(GridVisualStyle.Office2010Blue)]
        public GridVisualStyle VisualStyle
        {
            get { return _visualStyle; }
            set { _visualStyle = value; }
        }
    }
}
