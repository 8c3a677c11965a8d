// The colour grid reads its rows and columns by the names _rows/_cols; the grid panel (C1.Framework) keeps them private
// behind Rows and Columns.
using C1.Framework;

namespace C1.Win.C1Ribbon
{
    internal partial class RibbonColorPickerElement
    {
        private GridRowCollection _rows => Rows;

        private GridColumnCollection _cols => Columns;
    }
}
