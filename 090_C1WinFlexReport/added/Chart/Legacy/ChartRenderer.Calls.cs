// The calls 090's renderers (Chart3DRenderer, Chart2DRenderer) make of the renderer base in the form of this edition:
// 126's ChartRenderer (compiled by the build step, made partial there) takes the group's index for its messages and
// whether an error is fatal; a group's data is checked under its index among the field's groups (the 3D chart has one
// group), and an error met while filling a chart is not fatal (the chart is drawn without that data).
using System;

namespace C1.Win.FlexReport.Chart
{
    internal abstract partial class ChartRenderer
    {
        protected void CheckChartData(ChartData data)
        {
            int groupIndex = 0;
            Chart2DGroup group2d = data.Parent as Chart2DGroup;
            if (group2d != null && group2d == Field.ChartGroups2D.Group1)
                groupIndex = 1;
            CheckChartData(data, groupIndex);
        }

        protected void DoOnError(Exception ex)
        {
            DoOnError(ex, false);
        }
    }
}
