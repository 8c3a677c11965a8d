/*
 * Supplies design-time metadata for the viewer controls and a suggested-action panel for SelbeVex.
 * AttributeTableHook attaches FlexViewerSuggestedActionProvider to SelbeVex as a feature. That
 * provider's Initialize builds a General group holding the ZoomMode property and an Appearence
 * group holding a command action created with the provider's ModelItem.
 * FillParentContainerCommand.Execute takes a ModelItem and clears its layout properties. New
 * action tokens are made by adding small offsets to the base provider's token values.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using Microsoft.VisualStudio.DesignTools.Extensibility.PropertyEditing;
using System.Windows.Markup;

namespace BELVIVAN.FlexViewer.Design
{
  public class ProvideAttributeTable:
    ProvideAttributeTableBase
  {
	  protected override void AttributeTableHook()
    {
			Main("SelbeVex");
			Main("SelbeVexPane");
      NoBrowsable("MainToolbar");
      NoBrowsable("NotificationBar");
      NoBrowsable("SearchToolbar");
			// Both attributes name the target type by a full-name string, so renaming the control
			// or its namespace means updating these strings.
			Builder.AddCustomAttributes("BELVIVAN.FlexViewer.SelbeVex", new FeatureAttribute(typeof(FlexViewerSuggestedActionProvider)));
			Builder.AddCustomAttributes("BELVIVAN.FlexViewer.SelbeVex", new DocumentationAttribute("https://docs.example/wpf/online-flexreport/FlexViewerforWPF.html"));
    }
  }

	public class FlexViewerSuggestedActionProvider : SuggestedActionProvider
	{
    /// <summary>
    /// Static initializers run in textual order, so this field must stay above the tokens that read
    /// it; if it were moved below, they would be built from 0. With a base value N, General gets
    /// N+1 and Appearence gets N+2.
    /// </summary>
    private static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;
    internal static ActionToken Token_Group_General = new ActionToken(TokenGroupSpecific + 1);
    internal static ActionToken Token_Group_Appearence = new ActionToken(TokenGroupSpecific + 2);

    private static int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;
    internal static ActionToken Token_Property_ZoomMode = new ActionToken(TokenPropertyContent + 1);
    public override string Header => "General";
    public override void Initialize()
    {
      this.ShowNameProperty = true;
      base.Initialize();
      AddGroup(new ActionGroup(Token_Group_General,
        new PropertyAction(Token_Property_ZoomMode, "ZoomMode")));
      AddGroup(new ActionGroup(Token_Group_Appearence,
        new CommandAction("Fill Parent Container", new FillParentContainerCommand(), ModelItem)
        ));
    }
	}

  /// <summary>
  /// Command that clears containers' properties to fill parent container 
  /// </summary>
  internal class FillParentContainerCommand : ICommand
  {
    /// <summary>
    /// Defines if command can be executed in current context
    /// </summary>
    /// <param name="parameter">Object on which the action gets called</param>
    /// <returns>true</returns>
    public bool CanExecute(object parameter)
    {
      return true;
    }

    public event EventHandler CanExecuteChanged;

    /// <summary>
    /// Clears the layout properties so that the item fills its parent container
    /// </summary>
    /// <param name="parameter">Object on which the action gets called</param>
    public void Execute(object parameter)
    {
      // A parameter that is not a ModelItem becomes null here, and the command then does nothing.
      ModelItem modelItem = parameter as ModelItem;
      if (modelItem != null)
      {
        // Clearing removes the local values rather than setting new ones, so the element falls
        // back to WPF defaults: Stretch alignment, Auto size and zero margin.
        modelItem.Properties["HorizontalAlignment"].ClearValue();
        modelItem.Properties["VerticalAlignment"].ClearValue();
        modelItem.Properties["Width"].ClearValue();
        modelItem.Properties["Height"].ClearValue();
        modelItem.Properties["Margin"].ClearValue();
      }
    }
  }
}
