/*
 * Supplies the suggested-actions panel that the attribute table attaches to the time editor
 * control. The static tokens count upward from two base values taken from
 * SuggestedActionProviderTokens. After the base setup, Initialize adds a group of five property
 * actions, then a group with one link that sends an F4 key press.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using BELVIVAN.Core.DesignTools;
using System.Windows.Input;
using System.Windows;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Keyboard = BELVIVAN.Core.DesignTools.Simulation.Keyboard;

namespace BELVIVAN.DateTimeEditors.DesignTools
{
    /// <summary>
    /// Class to create SuggestedAction.
    /// </summary>
    public class TimeEditorSuggestedActionProvider : SuggestedActionProvider
    {
        /// <summary>
        /// Static field initializers run in textual order, so these base values must stay above the
        /// tokens computed from them. If they were moved below, they would still be 0 when read,
        /// and the tokens would start at 1.
        /// </summary>
        private static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;
        /// <summary>
        /// Group tokens come just after Token_Group_Specific and property tokens just after
        /// Token_Property_Content. Each series uses distinct offsets, so no two tokens in a series
        /// share a value.
        /// </summary>
        internal static ActionToken Token_Group_General = new ActionToken(TokenGroupSpecific + 1);
        internal static ActionToken Token_Group_Link = new ActionToken(TokenGroupSpecific + 2);

        private static int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;
        internal static ActionToken Token_Property_Format = new ActionToken(TokenPropertyContent + 1);
        internal static ActionToken Token_Property_Margin = new ActionToken(TokenPropertyContent + 2);
        internal static ActionToken Token_Property_Padding = new ActionToken(TokenPropertyContent + 3);
        internal static ActionToken Token_Property_HorizontalAlignment = new ActionToken(TokenPropertyContent + 4);
        internal static ActionToken Token_Property_VerticalAlignment = new ActionToken(TokenPropertyContent + 5);

        /// <summary>
        /// Gets the header text of the field.
        /// </summary>
        public override string Header
        {
            get { return "Common"; }
        }

        /// <summary>
        /// Initializes the list of SuggestedAction objects.
        /// </summary>
        public override void Initialize()
        {
            // The flag is set before base.Initialize(), so it is already in place whatever the
            // base initialization does with it.
            ShowNameProperty = true;
            // The General group is added before the Link group. Each PropertyAction string must
            // match a property name on the control and has its own token from the fields above.
            base.Initialize();

            //General menu
            AddGroup(new ActionGroup(Token_Group_General,
                new ActionBase[] {                       
                    new PropertyAction(Token_Property_Format,"Format"),
                    new PropertyAction(Token_Property_Margin, "Margin"),
                    new PropertyAction(Token_Property_Padding, "Padding"),
                    new PropertyAction(Token_Property_HorizontalAlignment, "HorizontalAlignment"),
                    new PropertyAction(Token_Property_VerticalAlignment, "VerticalAlignment")
                }));

            //Link
            AddGroup(new ActionGroup(Token_Group_Link,
                new ActionBase[] {
                    //View all properties
                    new LinkAction("View All Properties", () =>
                    {
                        // Keyboard here is the simulation class aliased at the top of the file,
                        // not System.Windows.Input.Keyboard. F4 is the Visual Studio shortcut for
                        // the Properties window.
                        Keyboard.Press(Key.F4);
                    })
                }));                        
        }
    }
}
