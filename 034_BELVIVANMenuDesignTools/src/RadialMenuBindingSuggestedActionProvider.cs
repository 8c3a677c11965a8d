/*
 * Gives C1RadialMenu a "Binding" suggested-actions page that holds one ItemsSource property
 * editor. ProvideAttributeTable attaches the page through a FeatureAttribute.
 */
using BELVIVAN.Menu;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;

namespace BELVIVAN.Menu.DesignTools
{
  public class RadialMenuBindingSuggestedActionProvider : SuggestedActionProvider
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
      this.AddGroup(new ActionGroup(RadialMenuBindingSuggestedActionProvider.Token_Group_Layout, new ActionBase[1]
      {
        new PropertyAction(RadialMenuBindingSuggestedActionProvider.Token_Property_ItemsSource, "ItemsSource")
      }));
    }

    /// <summary>
    /// Each base value must stay above the token derived from it, because static initializers run
    /// in textual order. Each token is its framework base plus one.
    /// </summary>
    private static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;
    internal static ActionToken Token_Group_Layout = new ActionToken(TokenGroupSpecific + 1);
    private static int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;
    internal static ActionToken Token_Property_ItemsSource = new ActionToken(TokenPropertyContent + 1);
  }
}
