// The icon set the ribbon-365 primitive's designer code gives its ribbon items (item.IconSet.Add(icon)), which the
// built ribbon's items (120) lack (written from the caller; a C# extension member): the built items show a small and a
// large image, so a bitmap icon of 32 pixels or more is the item's large image and a smaller one its small image;
// a group's icon is its image.
using System.Drawing;
using C1.Framework;
using C1.Win.Ribbon;

namespace GardeRel.Controls.PreviewPrimitives
{
    /// <summary>The icons of one ribbon item.</summary>
    public sealed class RibbonItemIconSet
    {
        private readonly RibbonItem _item;
        private readonly RibbonGroup _group;

        internal RibbonItemIconSet(RibbonItem item)
        {
            _item = item;
        }

        internal RibbonItemIconSet(RibbonGroup group)
        {
            _group = group;
        }

        /// <summary>Gives the item the icon's image, as its large or small image by the icon's size.</summary>
        public void Add(C1Icon icon)
        {
            C1BitmapIcon bitmapIcon = icon as C1BitmapIcon;
            Image image = bitmapIcon == null ? null : bitmapIcon.Source;
            if (image == null)
                return;
            if (_group != null)
                _group.Image = image;
            else if (icon.Size.Height >= 32)
                _item.LargeImage = image;
            else
                _item.SmallImage = image;
        }
    }

    public static class RibbonItemIconSetMembers
    {
        extension(RibbonItem item)
        {
            public RibbonItemIconSet IconSet
            {
                get { return new RibbonItemIconSet(item); }
            }
        }

        extension(RibbonGroup group)
        {
            /// <summary>A group shows one image (on its collapsed button): the icon's, whatever its size.</summary>
            public RibbonItemIconSet IconSet
            {
                get { return new RibbonItemIconSet(group); }
            }
        }
    }
}
