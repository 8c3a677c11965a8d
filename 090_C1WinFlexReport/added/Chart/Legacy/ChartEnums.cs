namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// The 2D chart types (ChartWizardProps names it in full in this namespace): the chart control's
    /// (C1.Win.C1Chart.Chart2DTypeEnum, same values in the same order) and Scatter, the wizard's XY plot without lines.
    /// </summary>
    public enum Chart2DType
    {
        XYPlot,
        Line,
        Bar,
        Area,
        Pie,
        Polar,
        Radar,
        Bubble,
        HiLo,
        HiLoOpenClose,
        Candle,
        Gantt,
        Step,
        Histogram,
        Scatter
    }

    /// <summary>Marks a property (or its ShouldSerialize method) whose designer code the chart field writes itself (a marker for the code serializer).</summary>
    [System.AttributeUsage(System.AttributeTargets.Property | System.AttributeTargets.Method | System.AttributeTargets.Class)]
    internal sealed class OverrideCodeDOMAttribute : System.Attribute
    {
    }
}
