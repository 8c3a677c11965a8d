// The ribbon primitive's handler of its pie-legend check box, which its designer code (this part's
// C1RibbonPrimitive.Designer.cs) wires and the rest of the class (074's C1RibbonPrimitive.PropertiesAndHandlers.cs) lacks; written as its
// flat-chart legend handler.
using System;

namespace GardeRel.Controls.PreviewPrimitives
{
    public partial class C1RibbonPrimitive
    {
        private void rcbCHLegendVisible3D_CheckedChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
                return;
            this._c1Chart.LegendVisible3D = this.rcbCHLegendVisible3D.Checked;
            OnPropertiesChanged();
        }
    }
}
