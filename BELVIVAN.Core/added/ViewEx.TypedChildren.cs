// The typed form of ViewEx.GetChildren the Gantt view's dialogs call (part 219): the element itself and its visual
// descendants, those of the type.
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace BELVIVAN.Core
{
    internal static partial class ViewEx
    {
        internal static IEnumerable<T> GetChildren<T>(this FrameworkElement view) where T : FrameworkElement
        {
            return view.GetChildren().OfType<T>();
        }
    }
}
