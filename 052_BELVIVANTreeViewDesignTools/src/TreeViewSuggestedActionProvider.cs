/*
 * Builds the "Common" panel of suggested actions for C1TreeView. Static tokens, offset from the
 * shared base group and property values, label four groups and ten property entries. Initialize
 * turns on the name property and runs the base setup. It then adds a layout group, a behaviour
 * group and an appearance group, followed by a link that sends a simulated key press.
 */
using BELVIVAN.Core.DesignTools.Simulation;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using System;

namespace BELVIVAN.TreeView.DesignTools
{
    /// <summary>
    /// The default action provide for C1TreeView
    /// </summary>
    public class TreeViewSuggestedActionProvider : SuggestedActionProvider
    {
        #region Tokens
        /// <summary>
        /// Group tokens count up from Token_Group_Specific, so Token_Group_Appearance is that value
        /// + 1 and Token_Group_Link is that value + 4.
        /// </summary>
        static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;

        internal static ActionToken Token_Group_Appearance = new ActionToken(TokenGroupSpecific + 1);
        internal static ActionToken Token_Group_Items = new ActionToken(TokenGroupSpecific + 2);
        internal static ActionToken Token_Group_Behaviour = new ActionToken(TokenGroupSpecific + 3);
        internal static ActionToken Token_Group_Link = new ActionToken(TokenGroupSpecific + 4);

        /// <summary>
        /// Property tokens are Token_Property_Content plus offsets from 1 to 11, and each entry in
        /// this provider has its own value.
        /// </summary>
        static int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;
        internal static ActionToken Token_Property_SelectionMode = new ActionToken(TokenPropertyContent + 1);
        internal static ActionToken Token_Property_ExpandMode = new ActionToken(TokenPropertyContent + 2);
        internal static ActionToken Token_Property_ExpandOnClick = new ActionToken(TokenPropertyContent + 3);
        internal static ActionToken Token_Property_CollapseOnClick = new ActionToken(TokenPropertyContent + 5);
        internal static ActionToken Token_Property_ShowLines = new ActionToken(TokenPropertyContent + 6);
        internal static ActionToken Token_Property_ShowCheckboxes = new ActionToken(TokenPropertyContent + 7);
        internal static ActionToken Token_Property_Padding = new ActionToken(TokenPropertyContent + 8);
        internal static ActionToken Token_Property_HorizontalAlignment = new ActionToken(TokenPropertyContent + 9);
        internal static ActionToken Token_Property_VerticalAlignment = new ActionToken(TokenPropertyContent + 10);
        internal static ActionToken Token_Property_Margin = new ActionToken(TokenPropertyContent + 11);
        #endregion

        /// <summary>
        /// Gets the verb panel title.
        /// </summary>
        public override string Header
        {
            get { return "Common"; }
        }

        /// <summary>
        /// Initialize the instance
        /// </summary>
        public override void Initialize()
        {
            // ShowNameProperty is set before base.Initialize(), so the flag is already true while
            // the base setup runs.
            base.ShowNameProperty = true;
            base.Initialize();
            // The group under Token_Group_Items holds the layout properties Margin, Padding and
            // the two alignments, not the tree's items.
            this.AddGroup(new ActionGroup(
                Token_Group_Items,
                new PropertyAction(Token_Property_Margin, "Margin"),
                new PropertyAction(Token_Property_Padding, "Padding"),
                new PropertyAction(Token_Property_HorizontalAlignment, "HorizontalAlignment"),
                new PropertyAction(Token_Property_VerticalAlignment, "VerticalAlignment")
                ));
            // This group collects the selection and expand settings of the tree.
            this.AddGroup(new ActionGroup(
                Token_Group_Behaviour,
                new PropertyAction(Token_Property_SelectionMode, "SelectionMode"),
                new PropertyAction(Token_Property_ExpandMode, "ExpandMode"),
                new PropertyAction(Token_Property_ExpandOnClick, "ExpandOnClick"),
                new PropertyAction(Token_Property_CollapseOnClick, "CollapseOnClick")
                ));

            // This group holds the visual toggles for checkboxes and connecting lines.
            this.AddGroup(new ActionGroup(Token_Group_Appearance,
                new PropertyAction(Token_Property_ShowCheckboxes, "ShowCheckboxes"),
                 new PropertyAction(Token_Property_ShowLines, "ShowLines")));

            // The link edits no property. When "View All Properties" is clicked, its Action calls
            // Keyboard.Press to send a simulated F4 key press.
            this.AddGroup(new ActionGroup(Token_Group_Link, new LinkAction("View All Properties", new Action(() => { Keyboard.Press(System.Windows.Input.Key.F4); }))));
        }
    }
}
