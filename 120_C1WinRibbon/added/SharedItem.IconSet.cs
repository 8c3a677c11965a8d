// The newer model's icon set of an item (SharedItem.IconSet), which the medium element's views
// (XRibbonMediumElement) show by visual state. 202's items hold a small and a large image, each either
// a plain image or an entry of the ribbon's small/large image list by key or index; this builds the
// set from those, the small one at 16 and the large one at 32 logical pixels.
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.Ribbon
{
    internal partial class SharedItem
    {
        /// <summary>
        /// The item's icons: one for the small and one for the large image where the item has them
        /// (an image-list entry, key before index, where the list holds it, else the plain image).
        /// Empty when the item has no image.
        /// </summary>
        internal IconSet IconSet
        {
            get
            {
                IconSet iconSet = new IconSet();
                IRibbonControl ribbonControl = this.GetRibbonControl();
                AddIcon(iconSet, ribbonControl?.SmallImageList, SmallImageKey, SmallImageIndex, SmallImage, 16);
                AddIcon(iconSet, ribbonControl?.LargeImageList, LargeImageKey, LargeImageIndex, LargeImage, 32);
                return iconSet;
            }
        }

        private static void AddIcon(IconSet iconSet, ImageList imageList, string imageKey, int imageIndex, Image image, int size)
        {
            C1BitmapIcon icon = null;
            if (imageList != null)
            {
                if (!string.IsNullOrEmpty(imageKey) ? imageList.Images.ContainsKey(imageKey)
                    : imageIndex >= 0 && imageIndex < imageList.Images.Count)
                    icon = new C1BitmapIcon(imageKey, new Size(size, size), Color.Transparent, imageList, imageIndex);
            }
            if (icon == null && image != null)
                icon = new C1BitmapIcon { Source = image, Size = new Size(size, size) };
            if (icon != null)
                iconSet.Add(icon);
        }
    }
}
