/*
 * Supplies the "Binding" page of suggested actions for C1Menu, which holds a single ItemsSource
 * property editor. ProvideAttributeTable attaches this page to C1Menu through a FeatureAttribute.
 */
using BELVIVAN.Menu;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;

namespace BELVIVAN.Menu.DesignTools
{
  public class MenuBindingSuggestedActionProvider : SuggestedActionProvider
  {
    public override string Header
    {
      get
      {
        return "Binding";
      }
    }

    public override void Initialize()
    {
      base.Initialize();
      this.AddGroup(new ActionGroup(MenuBindingSuggestedActionProvider.Token_Group_Layout, new ActionBase[1]
      {
        new PropertyAction(MenuBindingSuggestedActionProvider.Token_Property_ItemsSource, "ItemsSource")
      }));
    }

    /// <summary>
    /// Static initializers run in textual order, so each base value must stay above the token built
    /// from it; moved below, it would still read 0. Each token is its framework base plus one.
    /// </summary>
    private static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;
    internal static ActionToken Token_Group_Layout = new ActionToken(TokenGroupSpecific + 1);
    private static int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;
    internal static ActionToken Token_Property_ItemsSource = new ActionToken(TokenPropertyContent + 1);
  }
}
