/*
 * Builds the designer's suggested-actions panel for a filter control. Initialize fills three
 * groups keyed by static ActionTokens: two hold property editors and one holds a command. That
 * command, AddFilterCommand, receives the control's ModelItem and appends a new FullTextFilter to
 * its Filters collection through the designer model.
 */
using System.Windows.Input;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
namespace BELVIVAN.DataFilter.DesignTools
{
	public class DataFilterSuggestedActionProvider : SuggestedActionProvider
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
			// Set before the base Initialize runs, so the flag is already in place while the base
			// sets itself up.
			ShowNameProperty = true;
			base.Initialize();

			AddGroup(new ActionGroup(Token_Group_Behaviour, new ActionBase[]
			{
				new PropertyAction(Token_Property_ItemsSource, "ItemsSource"),
				new PropertyAction(Token_Property_AutoGenerateFilters, "AutoGenerateFilters")
			}));

			AddGroup(new ActionGroup(Token_Group_Filtering, new ActionBase[]
			{
				new CommandAction("Add Filter", new AddFilterCommand(), ModelItem),
			}));

			AddGroup(new ActionGroup(Token_Group_Appearance, new ActionBase[]
			{
				new PropertyAction(Token_Property_ExpandMode, "ExpandMode"),
				new PropertyAction(Token_Property_ExpandIconAlignment, "ExpandIconAlignment")
			}));
		}

		/// <summary>
		/// Static initializers run in textual order, so this base value must stay above the tokens
		/// that add to it; moved below them, it would still read 0 when they are built.
		/// </summary>
		private static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;

		internal static ActionToken Token_Group_Behaviour = new ActionToken(TokenGroupSpecific + 1);
		internal static ActionToken Token_Group_Filtering = new ActionToken(TokenGroupSpecific + 2);
		internal static ActionToken Token_Group_Appearance = new ActionToken(TokenGroupSpecific + 3);

		private static int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;

		/// <summary>
		/// Property tokens chain from the Content token. If its value is n, then ItemsSource gets
		/// n+1, AutoGenerateFilters n+2, ExpandMode n+3 and ExpandIconAlignment n+4. Each token
		/// relies on the one above it being initialized first.
		/// </summary>
		internal static ActionToken Token_Property_ItemsSource = new ActionToken(TokenPropertyContent + 1);
		internal static ActionToken Token_Property_AutoGenerateFilters = new ActionToken(Token_Property_ItemsSource.Value + 1);
		internal static ActionToken Token_Property_ExpandMode = new ActionToken(Token_Property_AutoGenerateFilters.Value + 1);
		internal static ActionToken Token_Property_ExpandIconAlignment = new ActionToken(Token_Property_ExpandMode.Value + 1);
	}

	internal class AddFilterCommand : ICommand
	{
		public event System.EventHandler CanExecuteChanged;

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			// The provider passes its ModelItem as the parameter; any other parameter leaves the
			// model untouched.
			if (parameter is ModelItem modelItem)
			{
				var newFilter = ModelFactory.CreateItem(modelItem.Context, new TypeIdentifier("BELVIVAN.DataFilter.FullTextFilter"));
				// The count is read before the add, so with two filters already present the new
				// one is titled "Filter Header 3".
				newFilter.Properties["HeaderText"].SetValue($"Filter Header {modelItem.Properties["Filters"].Collection.Count + 1}");
				modelItem.Properties["Filters"].Collection.Add(newFilter);
			}
		}
	}
}
