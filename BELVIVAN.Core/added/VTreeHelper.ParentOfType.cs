// The form the Gantt view (part 219) calls to find a dialog's owner window: the element itself counts when
// includeSelf is set and it is of the type.
using System;
using System.Windows;

namespace BELVIVAN.Core
{
    public static partial class VTreeHelper
    {
        public static DependencyObject GetParentOfType(DependencyObject element, Type type, bool includeSelf)
        {
            if (includeSelf && element != null && type.IsInstanceOfType(element))
                return element;
            return GetParentOfType(element, type);
        }
    }
}
