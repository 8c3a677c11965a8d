// The image sizes as sizes, as the newer model's icon element reads them (RibbonConst.Ribbon_LargeImageSize).
using System.Drawing;

namespace C1.Win.Ribbon
{
    internal static partial class RibbonConst
    {
        internal static readonly Size Ribbon_SmallImageSize = new Size(RibbonItem_SmallImageSize, RibbonItem_SmallImageSize);
        internal static readonly Size Ribbon_LargeImageSize = new Size(RibbonItem_LargeImageSize, RibbonItem_LargeImageSize);
    }
}
