/*
 * Builds the "Common" suggested-actions page for C1RadialMenu. It shows the name property, then
 * three groups: AccentBrush and layout property editors, two commands, and a link that presses F4.
 * AddRadialMenuItemCommand and PutInContextMenuCommand both receive this.ModelItem as their
 * parameter, so they add to or wrap the radial menu that owns this page. Static tokens identify
 * each group and each property entry.
 */
using BELVIVAN.Menu;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using System;
using System.Windows.Input;
using BELVIVAN.Core.DesignTools;

namespace BELVIVAN.Menu.DesignTools
{
  public class RadialMenuCommonSuggestedActionProvider : SuggestedActionProvider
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
      // This is set before base.Initialize(), so any use of it during base initialization already
      // sees true.
      this.ShowNameProperty = true;
      base.Initialize();
      this.AddGroup(new ActionGroup(RadialMenuCommonSuggestedActionProvider.Token_Group_Sources, new ActionBase[5]
      {
        new PropertyAction(RadialMenuCommonSuggestedActionProvider.Token_Property_AccentBrush, "AccentBrush"),
        new PropertyAction(RadialMenuCommonSuggestedActionProvider.Token_Property_Margin, "Margin"),
        new PropertyAction(RadialMenuCommonSuggestedActionProvider.Token_Property_Padding, "Padding"),
        new PropertyAction(RadialMenuCommonSuggestedActionProvider.Token_Property_HorizontalAlignment, "HorizontalAlignment"),
        new PropertyAction(RadialMenuCommonSuggestedActionProvider.Token_Property_VerticalAlignment, "VerticalAlignment")
      }));
      // The current ModelItem is fixed as each command's parameter when the page is built, and
      // each command receives it when it runs.
      this.AddGroup(new ActionGroup(RadialMenuCommonSuggestedActionProvider.Token_Group_Chart, new ActionBase[2]
      {
        new CommandAction("Add Menu Item", (ICommand) new AddRadialMenuItemCommand(), (object) this.ModelItem),
        new CommandAction("Place in Context Menu", (ICommand) new PutInContextMenuCommand(), (object) this.ModelItem)
      }));
      // The link only sends an F4 key press through the shared keyboard simulation helper.
      this.AddGroup(new ActionGroup(RadialMenuCommonSuggestedActionProvider.Token_Group_Link, new ActionBase[1]
      {
        new LinkAction("View All Properties", (Action) (() => Core.DesignTools.Simulation.Keyboard.Press(Key.F4)))
      }));
    }

    /// <summary>
    /// Keep these int fields above the tokens built from them. Static initializers run in order,
    /// and a token created earlier would add its offset to 0. With Token_Group_Specific at N, the
    /// groups get N+1 to N+3.
    /// </summary>
    private static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;
    internal static ActionToken Token_Group_Sources = new ActionToken(TokenGroupSpecific + 1);
    internal static ActionToken Token_Group_Chart = new ActionToken(TokenGroupSpecific + 2);
    internal static ActionToken Token_Group_Link = new ActionToken(TokenGroupSpecific + 3);
    private static int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;
    /// <summary>
    /// AccentBrush takes offset 1, the slot that Orientation holds on the C1Menu page. The other
    /// four property tokens keep the same offsets on both pages.
    /// </summary>
    internal static ActionToken Token_Property_AccentBrush = new ActionToken(TokenPropertyContent + 1);
    internal static ActionToken Token_Property_Margin = new ActionToken(TokenPropertyContent + 2);
    internal static ActionToken Token_Property_Padding = new ActionToken(TokenPropertyContent + 3);
    internal static ActionToken Token_Property_HorizontalAlignment = new ActionToken(TokenPropertyContent + 4);
    internal static ActionToken Token_Property_VerticalAlignment = new ActionToken(TokenPropertyContent + 5);
  }
}
