/*
 * Content style for remove buttons. It applies the inherited content settings first, then turns
 * off word wrap, centers the back image and sets Clip scaling on it, returning true.
 */
using C1.Win.Input.MultiSelect.Localization;
using C1.Framework;
using SmartAssembly.Attributes;

namespace C1.Win.Input.Theme.MultiSelect
{
    public class BaseRemoveButtonStyle : BaseContentStyle
    {
        public override bool ApplyToStyle(C1.Framework.Style dst)
        {
            base.ApplyToStyle(dst);

            dst.WordWrap = false;
            dst.BackImageAlignment = ImageAlignment.Center;
            dst.BackImageScaling = ImageScaling.Clip;

            return true;
        }
    }
}
