using System.Collections;
using C1.Framework;
using System.Windows.Forms;
using C1.Win.FlexGrid.Util.Styles;

namespace C1.Win.FlexGrid
{
    // shared glyphs
    partial class GridGlyphs
    {
        // dictionary for shared glyphs
        private static Hashtable _sharedGlyphs = new Hashtable();
    }
}
