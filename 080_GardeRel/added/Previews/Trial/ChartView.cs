// The chart primitive's views (074's C1ChartPrimitive on 018's FlexChart and FlexPie), which no part holds (this
// part's Chart.cs holds the views of the older chart primitive, on a chart no part holds): written from the callers
// (the primitive's SetView2D/SetView3D, the main menu and settings primitives, the ribbon galleries' tags).
namespace GardeRel.Controls.PreviewPrimitives
{
    /// <summary>The flat chart's kinds: area, bar, and the scatter view drawn as lines.</summary>
    public enum ChartView2D
    {
        Area,
        Bar,
        Scatter
    }

    /// <summary>The pie chart's kinds: a full pie, or a doughnut with the labels in its ring.</summary>
    public enum ChartView3D
    {
        Pie,
        Doughnut
    }
}
