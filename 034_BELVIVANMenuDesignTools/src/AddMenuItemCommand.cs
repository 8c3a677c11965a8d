/*
 * Adds a new C1MenuItem with the Header "Item" to the content collection of the ModelItem passed
 * as the command parameter. CanExecute always returns true.
 */
using BELVIVAN.Menu;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using System;
using System.Windows.Input;

namespace BELVIVAN.Menu.DesignTools
{
  internal class AddMenuItemCommand : ICommand
  {
    public event EventHandler CanExecuteChanged;

    public bool CanExecute(object parameter)
    {
      return true;
    }

    public void Execute(object parameter)
    {
      // If the parameter is null or is not a ModelItem, the command returns without changing
      // anything.
      ModelItem modelItem1 = parameter as ModelItem;
      if (modelItem1 == null)
        return;
      ModelItem modelItem2 = ModelFactory.CreateItem(modelItem1.Context, new TypeIdentifier("BELVIVAN.Menu.C1MenuItem"));
      modelItem2.Properties["Header"].SetValue("Item");
      modelItem1.Content.Collection.Add(modelItem2);
    }
  }
}
