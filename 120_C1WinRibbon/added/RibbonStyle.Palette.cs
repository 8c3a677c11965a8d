// The colour a style gives the item images of a palette, which the newer model's views set as the fore
// colour of monochrome icons: the same recolour tints RibbonStyle.Monochrome paints bitmaps with.
using System.Drawing;

namespace C1.Win.Ribbon
{
    public partial class RibbonStyle
    {
        /// <summary>The recolour tint of the palette; fully transparent when the style sets none.</summary>
        internal Color GetPaletteColor(StyleImagePalette palette)
        {
            switch (palette)
            {
                case StyleImagePalette.FormItem:
                    return _colorSet[StyleColor.FormItemImageRecolor];
                case StyleImagePalette.RibbonItem:
                    return _colorSet[StyleColor.RibbonItemImageRecolor];
                case StyleImagePalette.GalleryItem:
                    return _colorSet[StyleColor.GalleryItemImageRecolor];
                case StyleImagePalette.DropDown:
                    return _colorSet[StyleColor.DropDownImageRecolor];
                default:
                    return _colorSet[StyleColor.StatusBarImageRecolor];
            }
        }
    }
}
