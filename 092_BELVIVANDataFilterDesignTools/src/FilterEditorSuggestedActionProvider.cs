/*
 * Supplies the filter editor's suggested actions: one group whose single command builds expression
 * items through the designer model. AddExpressionCommand works on the ModelItem it is handed. It
 * reuses the first item of the Expression collection as a CombinationExpression root, or creates
 * one, and then appends a blank OperationExpression beneath it.
 */
using System.Linq;
using System.Windows.Input;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
namespace BELVIVAN.DataFilter.DesignTools
{
	public class FilterEditorSuggestedActionProvider : SuggestedActionProvider
	{
		public override string Header
		{
			get
			{
				return "Common";
			}
		}

		public override void Initialize()
		{
			ShowNameProperty = true;
			base.Initialize();

			AddGroup(new ActionGroup(Token_Group_Behaviour, new ActionBase[]
			{
				new CommandAction("Add CombinationExpression", new AddExpressionCommand(), ModelItem),
			}));
		}

		private static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;
		/// <summary>
		/// This gives Specific+1, the same number DataFilterSuggestedActionProvider uses for its
		/// Behaviour group; each provider holds its own token instance.
		/// </summary>
		internal static ActionToken Token_Group_Behaviour = new ActionToken(TokenGroupSpecific + 1);
	}

	internal class AddExpressionCommand : ICommand
	{
		public event System.EventHandler CanExecuteChanged;

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			if (parameter is ModelItem modelItem)
			{
				// Only the first item of Expression is used as the root; with no collection there is
				// nothing to add to.
				var expressions = modelItem.Properties["Expression"].Collection;
				if (expressions == null)
				{
					return;
				}
				var newCombinationExpression = expressions.FirstOrDefault();
				// A first item with any other type name stops the command, so an existing
				// non-combination root is never wrapped or replaced. Only the short type name is
				// compared.
				if (newCombinationExpression != null && newCombinationExpression.ItemType.Name != "CombinationExpression")
				{
					return;
				}

				bool isRootCombinationExpressionCreated = false;

				// With an empty collection, a new root is made with FilterCombination "Or", and
				// the flag records that it still has to be attached.
				if (newCombinationExpression == null)
				{
					newCombinationExpression = ModelFactory.CreateItem(modelItem.Context, new TypeIdentifier("BELVIVAN.DataFilter.CombinationExpression"));
					newCombinationExpression.Properties["FilterCombination"].SetValue("Or");
					isRootCombinationExpressionCreated = true;
				}

				// The operation starts as a Contains test with empty Value and PropertyName for
				// the user to fill in. It goes under the root whether the root was found or just
				// created.
				var newOperationExpression = ModelFactory.CreateItem(newCombinationExpression.Context, new TypeIdentifier("BELVIVAN.DataFilter.OperationExpression"));
				newOperationExpression.Properties["FilterOperation"].SetValue("Contains");
				newOperationExpression.Properties["Value"].SetValue("");
				newOperationExpression.Properties["PropertyName"].SetValue("");
				newCombinationExpression.Properties["Expressions"].Collection.Add(newOperationExpression);

				// An existing root is already in the collection, so only a freshly made one is
				// added, after its first child is in place.
				if (isRootCombinationExpressionCreated)
				{
					modelItem.Properties["Expression"].Collection.Add(newCombinationExpression);
				}
			}
		}
	}
}
