// Whether the row editor's tree node is open (its child rows shown), which the main form sets to show the properties
// of the item a preview click selects (written from that caller): the row's node in the tree's grid.
namespace GardeRel.Controls.ThemeTree
{
    public partial class ThemeItemEditor
    {
        /// <summary>Whether the item's row is expanded; false while the editor has no row.</summary>
        public bool Expanded
        {
            get { return Row != null && Row.Node.Expanded; }
            set
            {
                if (Row != null)
                    Row.Node.Expanded = value;
            }
        }
    }
}
