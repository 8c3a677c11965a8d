/*
 * Supplies the designer's "Binding" suggested-action panel for a chart control: Initialize runs
 * the base setup and then registers one group of three property editors for Binding, BindingName
 * and ItemsSource, each tagged with an ActionToken derived from the base provider's token values.
 */
namespace BELVIVAN.Chart.DesignTools
{
    using System.Windows;
    using System.Windows.Controls;

    using Microsoft.VisualStudio.DesignTools.Extensibility;
    using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
    using Microsoft.VisualStudio.DesignTools.Extensibility.Model;

    //-------------------------------------------------------------------
    public class SunburstBindingSuggestedActionProvider : SuggestedActionProvider
    {
        // NOTE: See Token usage below.
        static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;
        /// <summary>
        /// Static initializers run in textual order, so TokenGroupSpecific above must stay declared
        /// first; moved below, it would still be 0 here and this token would become 1 instead of
        /// Token_Group_Specific + 1.
        /// </summary>
        internal static ActionToken Token_Group_Layout = new ActionToken(TokenGroupSpecific + 1);
        static int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;
        /// <summary>
        /// Property tokens take consecutive offsets 1 to 3 above Token_Property_Content, keeping
        /// them distinct from each other; TokenPropertyContent on the line above must likewise
        /// precede them.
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
