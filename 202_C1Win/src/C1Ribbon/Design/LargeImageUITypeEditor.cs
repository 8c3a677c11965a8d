/*
 * Drop-down editor for a ribbon item's LargeImage. The base class paints the current LargeImage as
 * the value swatch and opens a LargeImagePicker seeded with it. A component that is not a
 * RibbonItem gets no swatch image and a picker that starts from null.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using SmartAssembly.Attributes;
using C1.Win.C1Ribbon.Classes;

namespace C1.Win.C1Ribbon.Design
{
    [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
    internal class LargeImageUITypeEditor : BaseImageUITypeEditor
    {
        #region Abstract methods implementation
        internal override Image GetImage(Component item)
        {
            if (item is RibbonItem)
            {
                return ((RibbonItem)item).LargeImage;
            }
            return null;
        }

        internal override BaseImagePicker GetImagePicker(Component item)
        {
            Image image = null;
            if (item is RibbonItem)
            {
                image = ((RibbonItem)item).LargeImage;
            }
            return new LargeImagePicker(image);
        }
        #endregion
    }
}
