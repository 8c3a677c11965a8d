// Written from its callers (the WPF calendar's presenter looks up the panel and the multi-month calendar it is
// in); no part holds it. Walks an element's parents: visual ones, or the logical one where there is no visual one.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace BELVIVAN.Core
{
    public static partial class VTreeHelper
    {
        /// <summary>
        /// The nearest parent of the given type (or a type derived from it); null when there is none before
        /// <paramref name="stopAt"/> or the root.
        /// </summary>
        public static DependencyObject GetParentOfType(DependencyObject element, Type type, DependencyObject stopAt = null)
        {
            return GetFirstParent(element, new[] { type }, stopAt);
        }

        /// <summary>
        /// The nearest parent of any of the given types; null when there is none before <paramref name="stopAt"/>
        /// or the root.
        /// </summary>
        public static DependencyObject GetFirstParent(DependencyObject element, IEnumerable<Type> types, DependencyObject stopAt = null)
        {
            for (var parent = GetParent(element); parent != null && parent != stopAt; parent = GetParent(parent))
            {
                if (types.Any(t => t.IsInstanceOfType(parent)))
                {
                    return parent;
                }
            }
            return null;
        }

        private static DependencyObject GetParent(DependencyObject element)
        {
            return (element is Visual ? VisualTreeHelper.GetParent(element) : null) ?? LogicalTreeHelper.GetParent(element);
        }
    }
}
