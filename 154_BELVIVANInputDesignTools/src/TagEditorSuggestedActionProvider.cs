/*
 * Supplies the designer's suggested-actions panel for a tag editor control, under the header
 * "Common". Initialize adds a behaviour group of property editors and a link group whose action
 * presses F4. All action tokens are offsets from two base tokens defined by the framework.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using System;
using System.Windows.Input;

namespace BELVIVAN.Input.DesignTools
{
    public class TagEditorSuggestedActionProvider : SuggestedActionProvider
    {
        /// <summary>
        /// Group tokens count up from the framework's group-specific token: base plus 1 is the
        /// behaviour group and base plus 2 is the link group.
        /// </summary>
        static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;
        internal static ActionToken Token_Group_Behaviour = new ActionToken(TokenGroupSpecific + 1);
        internal static ActionToken Token_Group_Link = new ActionToken(TokenGroupSpecific + 2);

        /// <summary>
        /// Property tokens count up from the content-property token, offsets 1 through 7, one for
        /// each property action below.
        /// </summary>
        static int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;
        internal static ActionToken Token_Property_DisplayMode = new ActionToken(TokenPropertyContent + 1);
        internal static ActionToken Token_Property_Margin = new ActionToken(TokenPropertyContent + 2);
        internal static ActionToken Token_Property_Padding = new ActionToken(TokenPropertyContent + 3);
        internal static ActionToken Token_Property_HorizontalAlignment = new ActionToken(TokenPropertyContent + 4);
        internal static ActionToken Token_Property_VerticalAlignment = new ActionToken(TokenPropertyContent + 5);
        internal static ActionToken Token_Property_IsTagEditable = new ActionToken(TokenPropertyContent + 6);
        internal static ActionToken Token_Property_TagWrapping = new ActionToken(TokenPropertyContent + 7);

        public override String Header
        {
            get
            {
                return "Common";
            }
        }

        public override void Initialize()
        {
            // Set before base.Initialize, so the flag is already in place when the base setup
            // runs.
            ShowNameProperty = true;
            base.Initialize();

            // Each property is identified only by its name string, so renaming a property on the
            // control means renaming it here too.
            AddGroup(new ActionGroup(Token_Group_Behaviour,
                new PropertyAction(Token_Property_DisplayMode, "DisplayMode"),

                new PropertyAction(Token_Property_IsTagEditable, "IsTagEditable"),
                new PropertyAction(Token_Property_TagWrapping, "TagWrapping"),

                new PropertyAction(Token_Property_Margin, "Margin"),
                new PropertyAction(Token_Property_Padding, "Padding"),

                new PropertyAction(Token_Property_HorizontalAlignment, "HorizontalAlignment"),
                new PropertyAction(Token_Property_VerticalAlignment, "VerticalAlignment")
            ));

            AddGroup(new ActionGroup(Token_Group_Link,
                new LinkAction("View All Properties", delegate
                {
                    // Opens the full property list by simulating F4, the key that opens the
                    // Properties window in Visual Studio.
                    BELVIVAN.Core.DesignTools.Simulation.Keyboard.Press(Key.F4);
                })
            ));

        }
    }
}
