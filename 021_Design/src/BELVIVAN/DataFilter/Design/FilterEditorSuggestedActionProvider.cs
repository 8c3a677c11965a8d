/*
 * Supplies the General suggested-action panel for the filter editor control. It shows the name
 * property and one Behaviour group whose single command action runs AddExpressionCommand against
 * the selected model item.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using System.Runtime.InteropServices;

namespace BELVIVAN.DataFilter.Design
{
    [ComVisible(false)]
    public class FilterEditorSuggestedActionProvider : SuggestedActionProvider
    {
        private static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;        
        internal static ActionToken Token_Group_Behaviour = new ActionToken(TokenGroupSpecific + 1);

        public override string Header => "General";

        public override void Initialize()
        {
            ShowNameProperty = true;
            base.Initialize();
                        
            // The provider's ModelItem is passed as the command parameter, which is how the
            // command reaches that item's Expression collection.
            AddGroup(new ActionGroup(Token_Group_Behaviour, new ActionBase[] { new CommandAction("Add CombinationExpression", new AddExpressionCommand(), ModelItem) }));
        }     
    }
}
