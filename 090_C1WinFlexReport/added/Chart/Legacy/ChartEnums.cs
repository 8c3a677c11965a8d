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

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// The axes of the chart field's 2D and 3D areas (ChartAxis.AxisID): the 2D area's X, Y and Y2, the 3D area's X, Y
    /// and Z. The report's own (the 2D control's AxisIdEnum has no Z); no control is given it.
    /// </summary>
    public enum ChartAxisId
    {
        X,
        Y,
        Y2,
        Z
    }

    /// <summary>
    /// The report's chart enums given to the 3D chart control (Chart3DRenderer, read by the build step): a value
    /// becomes the control's value of the same name; a value the control has not (the 2D label compass Auto) leaves
    /// the control's own setting.
    /// </summary>
    internal static class ChartEnumConversion
    {
        public static T ByName<T>(System.Enum value, T current) where T : struct
        {
            T result;
            return System.Enum.TryParse(value.ToString(), out result) && System.Enum.IsDefined(typeof(T), result) ? result : current;
        }
    }
}
