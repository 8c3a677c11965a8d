/*
 * Styles a group label as a menu header: ApplyStyleSet gives the panel and its text the header
 * styles and sizes the text from the menu header font height.
 */
using System.Windows.Forms;
using C1.Framework;
using Override = C1.Framework.RuntimeCompatibility;

namespace C1.Win.Ribbon
{
    internal class XRibbonGroupLabel : XRibbonLabel
    {
        internal XRibbonGroupLabel(IRibbonItem ribbonItem) : base(ribbonItem)
        {
        }

        [Override]
        internal override void ApplyStyleSet(XStyleSet xss)
        {
            RibbonStyle rStyle = xss.RibbonStyle;

            this.Style = xss[XMenuStyles.HeaderPanel];
            TextElement.Style = xss[XMenuStyles.HeaderText];
            TextElement.Height = TextElement.Style.InflateHeight(xss.MenuHeaderFontHeight);
        }
    }
}
