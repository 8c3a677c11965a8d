/*
 * Default image-list sizes in pixels: 13 by 13 for check images and 9 by 9 for button images.
 */
using System.Drawing;

namespace C1.Win.TreeView.Util
{
    internal static class Consts
    {
        #region ** fields

        internal static Size
            CheckImageListDefaultSize = new Size(13, 13),
            ButtonImageListDefaultSize = new Size(9, 9);

        #endregion
    }
}
