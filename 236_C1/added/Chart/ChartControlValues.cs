// The chart controls' enum values as the legacy chart field's (ChartFieldDesigner reads a chart edited in the 2D/3D
// chart's own dialogs back into the field, and gives the wizard's fit to the chart): the value of the same name in the
// other enum; a name the other enum has not keeps the current setting.
namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
    internal static class ChartControlValues
    {
        public static T ByName<T>(System.Enum value, T current) where T : struct
        {
            T result;
            return System.Enum.TryParse(value.ToString(), out result) && System.Enum.IsDefined(typeof(T), result) ? result : current;
        }
    }
}
