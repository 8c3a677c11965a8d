/*
 * Holds a reference to its owning C1Ribbon and adds no layout or drawing of its own.
 */
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.C1Ribbon {
    internal class XRibbonContextualHeaderArea : RowPanel {
        C1Ribbon _ribbon;
        internal XRibbonContextualHeaderArea(C1Ribbon ribbon) {
            _ribbon = ribbon;
        }
    }
}
