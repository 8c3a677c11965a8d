// What the WPF schedule (070: CoverElementsPane, AppointmentsCoverPane, C1SchedulerViewModel) needs of VTreeHelper:
// the visual children of an element that are of a type (a class or an interface).
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace BELVIVAN.Core
{
    public static partial class VTreeHelper
    {
        /// <summary>
        /// Adds to <paramref name="list"/> every visual descendant of <paramref name="element"/> of the given type,
        /// in tree order; the descendants of a found element are not searched. An element that is not a visual
        /// (a host passed by its interface) has no children.
        /// </summary>
        public static void GetChildrenOfType(object element, Type type, ref IList<DependencyObject> list)
        {
            if (list == null)
                list = new List<DependencyObject>();
            var parent = element as Visual;
            if (parent == null)
                return;
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (type.IsInstanceOfType(child))
                    list.Add(child);
                else
                    GetChildrenOfType(child, type, ref list);
            }
        }

        /// <summary>
        /// The first visual descendant of <paramref name="element"/> of the given type, searched breadth first;
        /// null when there is none.
        /// </summary>
        public static DependencyObject GetChildOfType(DependencyObject element, Type type)
        {
            var queue = new Queue<DependencyObject>();
            if (element != null)
                queue.Enqueue(element);
            while (queue.Count > 0)
            {
                DependencyObject current = queue.Dequeue();
                int count = current is Visual ? VisualTreeHelper.GetChildrenCount(current) : 0;
                for (int i = 0; i < count; i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(current, i);
                    if (type.IsInstanceOfType(child))
                        return child;
                    queue.Enqueue(child);
                }
            }
            return null;
        }
    }
}
