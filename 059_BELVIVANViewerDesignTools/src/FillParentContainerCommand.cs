/*
 * Resets a design-surface element so that it stretches to fill its parent. It does this by
 * clearing the layout properties that would otherwise fix its size, position or spacing.
 */
using System.Windows.Input;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;

namespace BELVIVAN.Viewer.DesignTools
{
    internal class FillParentContainerCommand : ICommand
    {
        public event System.EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            var modelItem = parameter as ModelItem;

            // A parameter that is null or not a ModelItem is ignored, so the command does nothing.
            // Clearing a property removes its local value, rather than setting one.
            if (modelItem != null)
            {
                modelItem.Properties["HorizontalAlignment"].ClearValue();
                modelItem.Properties["VerticalAlignment"].ClearValue();
                modelItem.Properties["Width"].ClearValue();
                modelItem.Properties["Height"].ClearValue();
                modelItem.Properties["Margin"].ClearValue();
            }
        }
    }
}
