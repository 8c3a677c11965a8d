/*
 * Wraps the selected model item in a C1ContextMenu. It builds a new C1RadialMenu that copies the
 * original's set properties and takes its content children, then swaps the original for the
 * wrapper inside the parent's content.
 */
using BELVIVAN.Menu;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace BELVIVAN.Menu.DesignTools
{
  /// <summary>
  /// Wrap Radial Menu in Context Menu
  /// </summary>
  internal class PutInContextMenuCommand : ICommand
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
      ModelItem modelItem2 = ModelFactory.CreateItem(modelItem1.Context, new TypeIdentifier("BELVIVAN.Menu.C1RadialMenu"));
      foreach (ModelProperty modelProperty in modelItem1.Properties)
      {
        // Only properties with IsSet true are copied, so any property left at its default stays
        // unset on the new radial menu.
        if (modelProperty.IsSet)
          modelItem2.Properties[modelProperty.Name].SetValue(modelProperty.Value);
      }
      // The backward walk, inserting each child at index 0, keeps the child order. For A, B, the
      // new menu first holds B, then A, B.
      for (int index = modelItem1.Content.Collection.Count - 1; index >= 0; --index)
        modelItem2.Content.Collection.Insert(0, modelItem1.Content.Collection[index]);
      ModelItem modelItem3 = ModelFactory.CreateItem(modelItem1.Context, new TypeIdentifier("BELVIVAN.Menu.C1ContextMenu"));
      modelItem3.Content.Collection.Add(modelItem2);
      // This requires a parent. The original is removed, and the wrapper is appended at the end of
      // the parent's collection rather than placed at the original index.
      ModelItem parent = modelItem1.Parent;
      parent.Content.Collection.Remove(modelItem1);
      parent.Content.Collection.Add(modelItem3);
    }
  }
}
