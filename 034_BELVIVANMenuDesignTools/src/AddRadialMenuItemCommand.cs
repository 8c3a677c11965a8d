/*
 * Appends a new C1RadialMenuItem with the Header "Item" to the content collection of the ModelItem
 * given as the parameter. RadialMenuCommonSuggestedActionProvider passes in its own ModelItem.
 */
using BELVIVAN.Menu;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using System;
using System.Windows.Input;

namespace BELVIVAN.Menu.DesignTools
{
  /// <summary>
  /// Add Menu Item Command
  /// </summary>
  internal class AddRadialMenuItemCommand : ICommand
  {
    public event EventHandler CanExecuteChanged;

    public bool CanExecute(object parameter)
    {
      return true;
    }

    public void Execute(object parameter)
    {
      // A null parameter, or any parameter that is not a ModelItem, returns with no change.
      ModelItem modelItem1 = parameter as ModelItem;
      if (modelItem1 == null)
        return;
      ModelItem modelItem2 = ModelFactory.CreateItem(modelItem1.Context, new TypeIdentifier("BELVIVAN.Menu.C1RadialMenuItem"));
      modelItem2.Properties["Header"].SetValue("Item");
      modelItem1.Content.Collection.Add(modelItem2);
    }
  }
}
