// The newer model's preset image reader (namespace ResourceHandlerFx40), which IconElementWithStates asks for a
// preset image at a size: it takes the tile of 202's preset image strips (the designer's PresetImageManager),
// the 32-pixel strip for sizes from 32 up and the 16-pixel one below, found by index or else by name, scaled to
// the size. This part has one set of preset images, so a dark theme gets the same ones.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.Ribbon.Design;

namespace ResourceHandlerFx40
{
    internal static class PresetImageManager
    {
        internal static Image GetImage(int size, string key, int index, bool isDarkTheme)
        {
            if (size <= 0)
                return null;
            bool large = size >= C1.Win.Ribbon.RibbonConst.RibbonItem_LargeImageSize;
            if (index <= 0 && !string.IsNullOrEmpty(key))
            {
                Type names = large ? typeof(LargePresetImage) : typeof(SmallPresetImage);
                if (Enum.IsDefined(names, key))
                    index = (int)Enum.Parse(names, key);
            }
            if (index <= 0)
                return null;
            Image tile = large ? C1.Win.Ribbon.Design.PresetImageManager.GetLargeImage(index)
                : C1.Win.Ribbon.Design.PresetImageManager.GetSmallImage(index);
            if (tile == null || (tile.Width == size && tile.Height == size))
                return tile;
            Bitmap bmp = new Bitmap(size, size);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(tile, new Rectangle(0, 0, size, size));
            }
            tile.Dispose();
            return bmp;
        }
    }
}
