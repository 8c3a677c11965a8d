/*
 * Adds a new operation expression to a designer model item's filter expression tree, with the
 * model item passed as the command parameter. The item's Expression collection is expected to hold
 * at most one root combination expression. If there is no root, one is created with an Or
 * combination. The new leaf is added to the root's Expressions, and only then is a newly created
 * root attached to the item.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using System.Linq;
using System;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using System.Windows.Input;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using System.Runtime.InteropServices;

namespace BELVIVAN.DataFilter.Design
{
    [ComVisible(false)]
    internal class AddExpressionCommand : ICommand
    {
        #region ICommand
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
                var expressions = item.Properties["Expression"].Collection;
                if (expressions == null)
                    return;
                var oldItem = expressions.FirstOrDefault();
                // A root of any other type is left as it is, so the command does nothing rather
                // than nest the leaf under a non-combination node.
                if (oldItem != null && oldItem.ItemType.Name != "CombinationExpression")
                    return;

                bool isNewItem = false;
        
                if(oldItem == null) 
                {
                    oldItem = ModelFactory.CreateItem(item.Context, new TypeIdentifier("C1.DataFilter.CombinationExpression"));
                    oldItem.Properties["FilterCombination"].SetValue("Or");
                    isNewItem = true;
                }

                var newItem = ModelFactory.CreateItem(oldItem.Context, new TypeIdentifier("C1.DataFilter.OperationExpression"));
                // The leaf starts as a Contains operation with an empty Value and PropertyName,
                // for the user to fill in.
                newItem.Properties["FilterOperation"].SetValue("Contains");
                newItem.Properties["Value"].SetValue("");
                newItem.Properties["PropertyName"].SetValue("");

                oldItem.Properties["Expressions"].Collection.Add(newItem);

                // isNewItem keeps an existing root from being added to the collection a second
                // time.
                if(isNewItem)
                    item.Properties["Expression"].Collection.Add(oldItem);
            }
        }
        #endregion ICommand
    }
}
