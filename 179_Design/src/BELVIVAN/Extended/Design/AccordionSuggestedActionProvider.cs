/*
 * Defines designer actions for an accordion control under the header "General". Initialize adds
 * two action groups. One holds an "Add Item" command bound to the provider's model item. The other
 * holds property editors for four layout properties. The nested command creates a new accordion
 * item through the designer model factory, numbers its header and appends it to the model item's
 * Items collection.
 */
using BELVIVAN.Extended;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace BELVIVAN.Extended.Design
{
	public class AccordionSuggestedActionProvider : SuggestedActionProvider
	{
		/// <summary>
		/// Group tokens are offsets from the base class's group-specific value, so Layout is that
		/// value plus 1 and Behaviour is that value plus 2.
		/// </summary>
		private static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;

		internal static ActionToken Token_Group_Layout = new ActionToken(TokenGroupSpecific + 1);

		internal static ActionToken Token_Group_Behaviour = new ActionToken(TokenGroupSpecific + 2);

		/// <summary>
		/// Property tokens likewise count up from the base content-property value, from plus 1 to
		/// plus 5.
		/// </summary>
		private static int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;

		internal static ActionToken Token_Property_AllowCollapseAll = new ActionToken(TokenPropertyContent + 1);

		internal static ActionToken Token_Property_ExpandDirection = new ActionToken(TokenPropertyContent + 2);

		internal static ActionToken Token_Property_ExpandedItem = new ActionToken(TokenPropertyContent + 3);

		internal static ActionToken Token_Property_ExpandedBackground = new ActionToken(TokenPropertyContent + 4);

		internal static ActionToken Token_Property_Fill = new ActionToken(TokenPropertyContent + 5);

		public override string Header
		{
			get
			{
				return "General";
			}
		}

		public override void Initialize()
		{
			base.ShowNameProperty = true;
			base.Initialize();
			base.AddGroup(new ActionGroup(Token_Group_Behaviour, new ActionBase[1]
			{
				new CommandAction("Add Item", new AddItemCommand(), base.ModelItem)
			}));
			base.AddGroup(new ActionGroup(Token_Group_Layout, new ActionBase[4]
			{
				new PropertyAction(Token_Property_ExpandDirection, "ExpandDirection"),
				new PropertyAction(Token_Property_ExpandedBackground, "ExpandedBackground"),
				new PropertyAction(Token_Property_AllowCollapseAll, "AllowCollapseAll"),
				new PropertyAction(Token_Property_Fill, "Fill")
			}));
		}

		internal class AddItemCommand : ICommand
		{
			public event EventHandler CanExecuteChanged;

			public bool CanExecute(object parameter)
			{
				return true;
			}

			public void Execute(object parameter)
			{
				// A parameter that is not a ModelItem, including null, makes the command do
				// nothing.
				ModelItem mi = parameter as ModelItem;
				if (mi != null)
				{
					ModelItem modelItem = ModelFactory.CreateItem(mi.Context, new TypeIdentifier("BELVIVAN.Extended.C1AccordionItem"));
					// The header number is the current item count plus one, so with two existing
					// items the new one is titled "Item 3".
					modelItem.Properties["Header"].SetValue(string.Format("Item {0}", mi.Properties["Items"].Collection.Count + 1));
					mi.Properties["Items"].Collection.Add(modelItem);
				}
			}
		}
	}
}
