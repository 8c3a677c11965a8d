/*
 * Replaces the selected model item with a new C1ContextMenu. The wrapper holds a fresh C1Menu that
 * copies every property set on the original and takes over its content children.
 */
using BELVIVAN.Menu;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace BELVIVAN.Menu.DesignTools
{
  internal class PlaceInContextMenuCommand : ICommand
  {
    public event EventHandler CanExecuteChanged;

    public bool CanExecute(object parameter)
    {
      return true;
    }

    public void Execute(object parameter)
    {
      ModelItem modelItem1 = parameter as ModelItem;
      if (modelItem1 == null)
        return;
      ModelItem modelItem2 = ModelFactory.CreateItem(modelItem1.Context, new TypeIdentifier("BELVIVAN.Menu.C1Menu"));
      foreach (ModelProperty modelProperty in modelItem1.Properties)
      {
        // Only properties whose IsSet is true are copied, so properties left at their defaults
        // stay unset on the new menu.
        if (modelProperty.IsSet)
          modelItem2.Properties[modelProperty.Name].SetValue(modelProperty.Value);
      }
      // Walking from last to first and inserting each child at index 0 keeps the original order.
      // For A, B, C, the new menu holds C, then B, C, then A, B, C.
      for (int index = modelItem1.Content.Collection.Count - 1; index >= 0; --index)
        modelItem2.Content.Collection.Insert(0, modelItem1.Content.Collection[index]);
      ModelItem modelItem3 = ModelFactory.CreateItem(modelItem1.Context, new TypeIdentifier("BELVIVAN.Menu.C1ContextMenu"));
      modelItem3.Content.Collection.Add(modelItem2);
      // The item must have a parent. The wrapper is appended, so it lands at the end of the
      // parent's collection rather than in the original slot.
      ModelItem parent = modelItem1.Parent;
      parent.Content.Collection.Remove(modelItem1);
      parent.Content.Collection.Add(modelItem3);
    }
  }
}
