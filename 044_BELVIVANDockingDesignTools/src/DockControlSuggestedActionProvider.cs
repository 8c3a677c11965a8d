/*
 * Supplies the dock control's smart tag with two command actions and defines the commands they
 * run. Initialize adds a behaviour group holding the add-tab command and an appearance group
 * holding the fill command, and builds each action with the provider's ModelItem. Each command
 * acts only when its parameter is a ModelItem, and it edits that item through the designer model.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using System;
using System.Windows.Input;

namespace BELVIVAN.Docking.DesignTools
{
	public class DockControlSuggestedActionProvider: SuggestedActionProvider
	{
		/// <summary>
		/// Group tokens are offsets from the library's group-specific token: +1 for appearance and
		/// +2 for behaviour.
		/// </summary>
		static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;
		internal static ActionToken Token_Group_Appearence = new ActionToken(TokenGroupSpecific + 1);
		internal static ActionToken Token_Group_Behaviour = new ActionToken(TokenGroupSpecific + 2);

		public override string Header
		{
			get
			{
				return "General";
			}
		}
		public override void Initialize()
		{
			ShowNameProperty = true;
			base.Initialize();
			AddGroup(new ActionGroup(Token_Group_Behaviour,
				new CommandAction("Add Docking Tab"
				, new AddDockingTabCommand()
				, ModelItem)));
			AddGroup(new ActionGroup(Token_Group_Appearence,
				new CommandAction("Fill Parent Container"
				, new FillParentContainerCommand()
				, ModelItem)));
		}
	}

	/// <summary>
	/// Builds a group that holds a tab control, which holds one tab item, then appends the group to
	/// the target's Items. CanExecute always returns true and CanExecuteChanged is never raised.
	/// </summary>
	class AddDockingTabCommand : ICommand
	{
		#region ICommand Members

		public event EventHandler CanExecuteChanged;

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			ModelItem item = parameter as ModelItem;
			if(item != null)
			{
				var newGroup = ModelFactory.CreateItem(item.Context, new TypeIdentifier("BELVIVAN.Docking.C1DockGroup"));
				var newTabContainer = ModelFactory.CreateItem(newGroup.Context, new TypeIdentifier("BELVIVAN.Docking.C1DockTabControl"));
				var newTabItem = ModelFactory.CreateItem(newTabContainer.Context, new TypeIdentifier("BELVIVAN.Docking.C1DockTabItem"));
				newTabContainer.Properties["Dock"].SetValue("Top");
				// The header is the new tab control's Items count plus one, read before the tab
				// item is added, so an empty collection gives "1".
				newTabItem.Properties["Header"].SetValue(string.Format("{0}", newTabContainer.Properties["Items"].Collection.Count + 1));
				// The tab item is added to the tab control's Items collection.
				newTabContainer.Properties["Items"].Collection.Add(newTabItem);
				newGroup.Properties["Items"].Collection.Add(newTabContainer);
				// The group is attached last, after it already holds the tab control and its tab
				// item.
				item.Properties["Items"].Collection.Add(newGroup);
			}
		}
		#endregion
	}

	class FillParentContainerCommand : ICommand
	{
		#region ICommand Members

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
				// Clearing these removes any local values, so each property falls back to its
				// default.
				item.Properties["HorizontalAlignment"].ClearValue();
				item.Properties["VerticalAlignment"].ClearValue();
				item.Properties["Width"].ClearValue();
				item.Properties["Height"].ClearValue();
				item.Properties["Margin"].ClearValue();
			}
		}
		#endregion
	}
}
