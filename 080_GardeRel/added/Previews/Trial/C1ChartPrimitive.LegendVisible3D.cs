// The rest of 074's chart primitive: the pie's legend switch, which the settings, ribbon and ribbon-365 primitives
// set and read as the flat chart's (LegendVisible2D); written from those callers. The pie's legend is shown at its
// place (right) or not at all.
using System.ComponentModel;

namespace GardeRel.Controls.PreviewPrimitives
{
    public partial class C1ChartPrimitive
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool LegendVisible3D
        {
            get { return this.ccChart3D.Legend.Position != C1.Chart.Position.None; }
            set { this.ccChart3D.Legend.Position = value ? C1.Chart.Position.Right : C1.Chart.Position.None; }
        }
    }
}
