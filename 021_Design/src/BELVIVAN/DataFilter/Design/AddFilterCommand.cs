/*
 * Appends a new range filter to a designer model item's Filters collection when the command runs
 * with that item as its parameter. Any parameter that is not a ModelItem is ignored.
 */
using BELVIVAN.DataFilter.Design;
using System;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using System.Windows.Input;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;

namespace BELVIVAN.DataFilter.Design
{
    [ComVisible(false)]
    internal class AddFilterCommand : ICommand
    {
        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            ModelItem item = parameter as ModelItem;

            if (item != null)
            {
                ModelItem newItem = ModelFactory.CreateItem(item.Context, new TypeIdentifier("BELVIVAN.DataFilter.RangeFilter"));
                // The number comes from the count before the add, so with two filters present the
                // new one is titled Filter Header 3.
                newItem.Properties["HeaderText"].SetValue($"Filter Header {item.Properties["Filters"].Collection.Count + 1}");
                item.Properties["Filters"].Collection.Add(newItem);
            }
        }


    }
}
