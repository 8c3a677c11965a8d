using System;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using BELVIVAN.Core.DesignTools.Simulation;
using System.Windows.Input;
namespace BELVIVAN.Maps.DesignTools
{
  /// <summary>
  /// SuggestedActionProvider that is used by C1Maps.
  /// </summary>
  public class MapsSuggestedActionProvider : SuggestedActionProvider
  {
      /// <summary>
      /// Title shown on the quick-actions panel for this provider.
      /// </summary>
      public override string Header
      {
          get
          {
              return "Common";
          }
      }
      
      /// <summary>
      /// Initializes the maps suggested actions provider.
      /// </summary>
      public override void Initialize()
      {
          // Set before base.Initialize so the base provider can pick up the name property when it
          // builds its own actions.
          ShowNameProperty = true;
          base.Initialize();
          // Actions are shown in the listed order; each property token must be unique within this
          // provider.
          this.AddGroup(new ActionGroup(Token_Group_General, new ActionBase[]
          {
              new PropertyAction(Token_Property_ShowTools, "ShowTools"),
              new PropertyAction(Token_Property_Zoom, "Zoom"),
              new PropertyAction(Token_Property_Margin, "Margin"),
              new PropertyAction(Token_Property_Padding, "Padding"),
              new PropertyAction(Token_Property_HorizontalAlignment, "HorizontalAlignment"),
              new PropertyAction(Token_Property_VerticalAlignment , "VerticalAlignment")
          }));
          // Placed in its own group after the property group so the link appears below the
          // properties.
          this.AddGroup(new ActionGroup(Token_Group_Link,new ActionBase[]
          {
              new LinkAction("View All Properties", () => Core.DesignTools.Simulation.Keyboard.Press(Key.F4))
          }));
      }
      #region Token Constants
      /// <summary>
      /// Group tokens are offsets from the base specific-group token, so they sort after the shared
      /// groups and stay clear of their values.
      /// </summary>
      private static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;
      /// <summary>
      /// Action token for group general.
      /// </summary>
      internal static ActionToken Token_Group_General = new ActionToken(TokenGroupSpecific + 1);
      /// <summary>
      /// Action token for group link
      /// </summary>
      internal static ActionToken Token_Group_Link = new ActionToken(TokenGroupSpecific + 4);
      /// <summary>
      /// Property tokens offset from the base Content token, e.g. ShowTools is Content + 1 and
      /// VerticalAlignment is Content + 6; a new property needs an unused offset.
      /// </summary>
      private static int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;
      /// <summary>
      /// Action token for property ShowTools.
      /// </summary>
      internal static ActionToken Token_Property_ShowTools = new ActionToken(TokenPropertyContent + 1);
      /// <summary>
      /// Action token for property Zoom.
      /// </summary>
      internal static ActionToken Token_Property_Zoom = new ActionToken(TokenPropertyContent + 2);
      /// <summary>
      /// Action token for property Margin.
      /// </summary>
      internal static ActionToken Token_Property_Margin = new ActionToken(TokenPropertyContent + 3);
      /// <summary>
      /// Action token for property Padding.
      /// </summary>
      internal static ActionToken Token_Property_Padding = new ActionToken(TokenPropertyContent + 4);
      /// <summary>
      /// Action token for property HorizontalAlignment.
      /// </summary>
      internal static ActionToken Token_Property_HorizontalAlignment = new ActionToken(TokenPropertyContent + 5);
      /// <summary>
      /// Action token for property VerticalAlignment.
      /// </summary>
      internal static ActionToken Token_Property_VerticalAlignment = new ActionToken(TokenPropertyContent + 6);
      #endregion
  }
}
