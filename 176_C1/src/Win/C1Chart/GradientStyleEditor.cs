/*
 * Makes the base gradient style editor available in this namespace as the design-time editor that
 * PlotArea.GradientStyle names.
 */
using C1.Util;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using C1.Win.C1Chart;

namespace C1.Win.C1Chart
{
    internal class GradientStyleEditor : C1.Win.C1ChartBase.GradientStyleEditor
    {
        public GradientStyleEditor() : base() { }
    }
}
