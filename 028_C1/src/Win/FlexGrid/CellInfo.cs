/*
 * Holds one cell's settings as plain fields: a style, a check state, an image and an attached user
 * object.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Win.FlexGrid.Util;
using C1.Win.FlexGrid.Util.Styles;

namespace C1.Win.FlexGrid
{
    // required style elements.
    internal class CellInfo
    {
        internal Util.Styles.Style _style;
        internal CheckEnum _check;
        internal Image _image;
        internal object _userData;
    }
}
