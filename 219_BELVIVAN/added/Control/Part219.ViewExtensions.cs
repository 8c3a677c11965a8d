// The call forms the panes and dialogs use for two of Util's helpers (the duration unit of a timescale unit, the
// nearest visual parent of a type) and for the core's property-path reader without a converter.
using System;
using System.Windows;
using C1.GanttView;

namespace BELVIVAN.GanttView
{
    internal static class Part219ViewExtensions
    {
        internal static DurationUnits TsToDurationUnits(this TimescaleUnits units)
        {
            return Util.TsToDurationUnits(units);
        }

        internal static object GetParentOfType(this FrameworkElement element, Type type)
        {
            return Util.GetParentOfType(element, type);
        }

        internal static T GetPropertyValue<T>(this object item, string path)
        {
            return BELVIVAN.Core.ObjectEx.GetPropertyValue<T>(item, path, null);
        }
    }
}
