/*
 * Defines the "Binding" suggested-action panel for a chart control; after the base setup,
 * Initialize adds a single group holding property editors for Binding, BindingName and
 * ItemsSource, each keyed by a token offset from the base provider's token values.
 */
namespace BELVIVAN.Chart.DesignTools
{
    using System.Windows;
    using System.Windows.Controls;

    using Microsoft.VisualStudio.DesignTools.Extensibility;
    using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
    using Microsoft.VisualStudio.DesignTools.Extensibility.Model;

    //-------------------------------------------------------------------
    public class TreeMapBindingSuggestedActionProvider : SuggestedActionProvider
    {
        // NOTE: See Token usage below.
        static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;
        /// <summary>
        /// The group token is Token_Group_Specific + 1; TokenGroupSpecific must be initialized
        /// first, as static fields are set in textual order and an unset int would read 0.
        /// </summary>
        internal static ActionToken Token_Group_Layout = new ActionToken(TokenGroupSpecific + 1);
        static int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;
        /// <summary>
        /// Offsets 1, 2 and 3 above Token_Property_Content give the three properties separate
        /// tokens.
        /// </summary>
        internal static ActionToken Token_Property_ItemsSource = new ActionToken(TokenPropertyContent + 1);
        internal static ActionToken Token_Property_Binding = new ActionToken(TokenPropertyContent + 2);
        internal static ActionToken Token_Property_BindingName = new ActionToken(TokenPropertyContent + 3);

        //-------------------------------------------------------------------
        public override string Header
        {
            get
            {
                return "Binding";
            }
        }

        //-------------------------------------------------------------------
        public override void Initialize()
        {
            base.Initialize();

            base.AddGroup(new ActionGroup(
                Token_Group_Layout,
                new ActionBase[]
                {
                    new PropertyAction(Token_Property_Binding, "Binding"),
                    new PropertyAction(Token_Property_BindingName, "BindingName"),
                    new PropertyAction(Token_Property_ItemsSource, "ItemsSource"),
                }));

        }
    }
}
