// The call forms the panes and dialogs use for two of Util's helpers (the duration unit of a timescale unit, the
// nearest visual parent of a type), for the core's property-path reader without a converter, and for the core's
// typed GetChildren, which the timescale dialog calls without importing the core's namespace.
using System;
using System.Collections.Generic;
using System.Windows;
using C1.GanttView;

namespace BELVIVAN.GanttView
{
    internal static class GanttViewExtensions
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

        internal static IEnumerable<T> GetChildren<T>(this FrameworkElement element) where T : FrameworkElement
        {
            return BELVIVAN.Core.ViewEx.GetChildren<T>(element);
        }
    }
}
