/*
 * Builds the "Common" suggested-actions page for C1Menu. It shows the name property, then three
 * groups: five layout property editors, two commands, and a link that presses F4.
 * AddMenuItemCommand and PlaceInContextMenuCommand each receive this.ModelItem as their fixed
 * parameter, so they act on the menu that owns this page. The static tokens identify each group
 * and each property entry.
 */
using BELVIVAN.Menu;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using System;
using System.Windows.Input;
using BELVIVAN.Core.DesignTools;

namespace BELVIVAN.Menu.DesignTools
{
  public class MenuCommonSuggestedActionProvider : SuggestedActionProvider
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
      // This is set before base.Initialize() runs, so any base code that reads it during
      // initialization already sees true.
      this.ShowNameProperty = true;
      base.Initialize();
      this.AddGroup(new ActionGroup(MenuCommonSuggestedActionProvider.Token_Group_Sources, new ActionBase[5]
      {
        new PropertyAction(MenuCommonSuggestedActionProvider.Token_Property_Orientation, "Orientation"),
        new PropertyAction(MenuCommonSuggestedActionProvider.Token_Property_Margin, "Margin"),
        new PropertyAction(MenuCommonSuggestedActionProvider.Token_Property_Padding, "Padding"),
        new PropertyAction(MenuCommonSuggestedActionProvider.Token_Property_HorizontalAlignment, "HorizontalAlignment"),
        new PropertyAction(MenuCommonSuggestedActionProvider.Token_Property_VerticalAlignment, "VerticalAlignment")
      }));
      // this.ModelItem is read once here and stored in each CommandAction as its parameter. The
      // command later receives that item when it runs.
      this.AddGroup(new ActionGroup(MenuCommonSuggestedActionProvider.Token_Group_Chart, new ActionBase[2]
      {
        new CommandAction("Add Menu Item", (ICommand) new AddMenuItemCommand(), (object) this.ModelItem),
        new CommandAction("Place in Context Menu", (ICommand) new PlaceInContextMenuCommand(), (object) this.ModelItem)
      }));
      // The link does nothing itself; it sends an F4 key press through the shared keyboard
      // simulation helper.
      this.AddGroup(new ActionGroup(MenuCommonSuggestedActionProvider.Token_Group_Link, new ActionBase[1]
      {
        new LinkAction("View All Properties", (Action) (() => Core.DesignTools.Simulation.Keyboard.Press(Key.F4)))
      }));
    }

    /// <summary>
    /// Keep these int fields above the tokens that use them, because static initializers run in
    /// order. For example, if Token_Group_Specific is N, the three groups get N+1, N+2 and N+3. The
    /// property tokens likewise run from the content base plus 1 to plus 5.
    /// </summary>
    private static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;
    internal static ActionToken Token_Group_Sources = new ActionToken(TokenGroupSpecific + 1);
    internal static ActionToken Token_Group_Chart = new ActionToken(TokenGroupSpecific + 2);
    internal static ActionToken Token_Group_Link = new ActionToken(TokenGroupSpecific + 3);
    private static int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;
    internal static ActionToken Token_Property_Orientation = new ActionToken(TokenPropertyContent + 1);
    internal static ActionToken Token_Property_Margin = new ActionToken(TokenPropertyContent + 2);
    internal static ActionToken Token_Property_Padding = new ActionToken(TokenPropertyContent + 3);
    internal static ActionToken Token_Property_HorizontalAlignment = new ActionToken(TokenPropertyContent + 4);
    internal static ActionToken Token_Property_VerticalAlignment = new ActionToken(TokenPropertyContent + 5);
  }
}
