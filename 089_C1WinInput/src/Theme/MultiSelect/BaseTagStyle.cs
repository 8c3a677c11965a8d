/*
 * Applies the inherited content settings, then forces no word wrap and vertical centering;
 * TagStyle uses it for its Hot, Pressed and Disabled states.
 */
using C1.Framework;
using C1.Win.Input.MultiSelect.Localization;
using SmartAssembly.Attributes;

namespace C1.Win.Input.Theme.MultiSelect
{
    public class BaseTagStyle : BaseContentStyle
    {
        public override bool ApplyToStyle(C1.Framework.Style dst)
        {
            base.ApplyToStyle(dst);

            dst.WordWrap= false;
            dst.VerticalAlignment = Alignment.Center;

            return true;
        }
    }
}
