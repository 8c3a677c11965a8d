/*
 * Drop-down editor for LargePressedImage, which is read from a RibbonToggleButton or a
 * RibbonSplitButton. The value swatch shows that image, and the picker is the same
 * LargeImagePicker used for LargeImage, seeded with it. Any other component yields null for both.
 */
using SmartAssembly.Attributes;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.C1Ribbon.Classes;

namespace C1.Win.C1Ribbon.Design
{
    [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
    internal class LargePressedImageUITypeEditor : BaseImageUITypeEditor
    {
        #region Abstract methods implementation
        internal override Image GetImage(Component item)
        {
            if (item is RibbonToggleButton)
            {
                return ((RibbonToggleButton)item).LargePressedImage;
            }
            if (item is RibbonSplitButton)
            {
                return ((RibbonSplitButton)item).LargePressedImage;
            }
            return null;
        }
        internal override BaseImagePicker GetImagePicker(Component item)
        {
            Image image = null;
            if (item is RibbonToggleButton)
            {
                image = ((RibbonToggleButton)item).LargePressedImage;
            }
            // The two type checks are independent rather than if/else, so an item matching the
            // second check takes its image from that check.
            if (item is RibbonSplitButton)
            {
                image = ((RibbonSplitButton)item).LargePressedImage;
            }
            return new LargeImagePicker(image);
        }
        #endregion
    }
}
