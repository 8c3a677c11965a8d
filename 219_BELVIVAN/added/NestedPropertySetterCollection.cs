// Written from the callers in this part: the Gantt view creates its collection of nested property setters for
// itself (RenvaLin.DependencyProperties.cs) and calls nothing else on it yet.
using System.Windows;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// The nested property setters of a control (a property path below the control and the value it gets).
    /// </summary>
    internal class NestedPropertySetterCollection
    {
        private readonly FrameworkElement _owner;

        public NestedPropertySetterCollection(FrameworkElement owner)
        {
            _owner = owner;
        }
    }
}
