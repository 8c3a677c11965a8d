/*
 * Supplies the designer's suggested-actions panel for the FlexViewer control, shown under the
 * header "Common". Initialize lets the base class set up first and then adds two groups. The first
 * group holds property editors for zoom mode, margin, padding and both alignments. The second
 * holds a command that clears the element's layout values and a link that presses F4 on the
 * simulated keyboard. Each group and property is named by a token, declared below as an offset
 * from the base tokens.
 */
using System.Windows.Input;
using BELVIVAN.Core.DesignTools;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using Keyboard = BELVIVAN.Core.DesignTools.Simulation.Keyboard;

namespace BELVIVAN.Viewer.DesignTools
{
    public class FlexViewerSuggestedActionProvider : SuggestedActionProvider
    {
        public override string Header
        {
            get { return "Common"; }
        }

        public override void Initialize()
        {
            ShowNameProperty = true;

            base.Initialize();

            AddGroup(
                new ActionGroup(
                    Token_Group_General,
                    new PropertyAction(Token_Property_ZoomMode, "ZoomMode"),
                    new PropertyAction(Token_Property_Margin, "Margin"),
                    new PropertyAction(Token_Property_Padding, "Padding"),
                    new PropertyAction(Token_Property_HorizontalAlignment, "HorizontalAlignment"),
                    new PropertyAction(Token_Property_VerticalAlignment, "VerticalAlignment")));

            AddGroup(
                new ActionGroup(
                    Token_Group_Appearence,
                    new CommandAction(
                        "Fill Parent Container",
                        new FillParentContainerCommand(),
                        ModelItem),
                    new LinkAction(
                        "View All Properties",
                        () => Keyboard.Press(Key.F4))
                    )
                );
        }

        #region Declaration Tokens

        /// <summary>
        /// The new tokens start one past the base values. For example, General is the
        /// specific-group token plus 1, and Appearence is that token plus 2. Static initializers
        /// run in textual order, so these base values must stay above the tokens that use them.
        /// </summary>
        private static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;

        internal static ActionToken Token_Group_General = new ActionToken(TokenGroupSpecific + 1);
        internal static ActionToken Token_Group_Appearence = new ActionToken(TokenGroupSpecific + 2);

        private static int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;

        internal static ActionToken Token_Property_ZoomMode = new ActionToken(TokenPropertyContent + 1);
        internal static ActionToken Token_Property_Margin = new ActionToken(TokenPropertyContent + 2);
        internal static ActionToken Token_Property_Padding = new ActionToken(TokenPropertyContent + 3);
        internal static ActionToken Token_Property_HorizontalAlignment = new ActionToken(TokenPropertyContent + 4);
        internal static ActionToken Token_Property_VerticalAlignment = new ActionToken(TokenPropertyContent + 5);

        #endregion
    }
}
