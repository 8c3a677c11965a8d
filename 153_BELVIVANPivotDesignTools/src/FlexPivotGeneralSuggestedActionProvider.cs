/*
 * Builds the "Common" section of the suggested-actions panel. The section holds eight totals and
 * layout properties, a command that resets layout so the element can fill its parent, and a link
 * to the full property list. Initialize enables the name field, lets the base class set up, and
 * then adds one group. In that group, the command receives the provider's ModelItem as its
 * parameter, and the link simulates a key press. The nested command holds no state and acts only
 * on the item passed to it.
 */
using System;
using System.Windows.Input;
using BELVIVAN.Core.DesignTools.Simulation;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;

namespace BELVIVAN.Pivot.DesignTools
{
    /// <summary>
    /// Provides customized properties panel for FlexPivot.
    /// </summary>
    public class FlexPivotGeneralSuggestedActionProvider : SuggestedActionProvider
    {
        internal static readonly ActionToken Token_Group_General = new ActionToken(SuggestedActionProviderTokens.Token_Group_Specific.Value + 1);

        internal static readonly ActionToken Token_Property_CollapsibleSubtotals = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 1);

        internal static readonly ActionToken Token_Property_ShowTotalsColumns = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 2);

        internal static readonly ActionToken Token_Property_ShowTotalsRows = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 3);

        internal static readonly ActionToken Token_Property_ShowRawData = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 4);
        
        internal static readonly ActionToken Token_Property_Margin = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 5);

        internal static readonly ActionToken Token_Property_Padding = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 6);

        internal static readonly ActionToken Token_Property_HorizontalAlignment = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 7);

        internal static readonly ActionToken Token_Property_VerticalAlignment = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 8);
        /// <summary>
        /// Clears the local values of alignment, width, height and margin on the passed item so
        /// that each falls back to the default its element type defines.
        /// </summary>
        internal class FillParentContainerCommand : ICommand
        {
            public event EventHandler CanExecuteChanged;

            /// <summary>
            /// Availability never changes, so nothing ever needs to raise CanExecuteChanged.
            /// </summary>
            public bool CanExecute(object parameter)
            {
                return true;
            }

            public void Execute(object parameter)
            {
                // A null or non-ModelItem parameter makes the command do nothing instead of
                // throwing.
                var panel = parameter as Microsoft.VisualStudio.DesignTools.Extensibility.Model.ModelItem;
                if (panel is not null)
                {
                    // ClearValue removes the value set on the item rather than writing a new one,
                    // so the element reverts to whatever default its type defines.
                    panel.Properties["HorizontalAlignment"].ClearValue();
                    panel.Properties["VerticalAlignment"].ClearValue();
                    panel.Properties["Width"].ClearValue();
                    panel.Properties["Height"].ClearValue();
                    panel.Properties["Margin"].ClearValue();
                }
            }
        }

        /// <summary>
        /// Gets the header.
        /// </summary>
        /// <value>The header.</value>
        public override string Header
        {
            get
            {
                return "Common";
            }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize()
        {
            base.ShowNameProperty = true;
            base.Initialize();

            // The link does not open anything itself; it simulates an F4 press through the
            // Simulation keyboard helper and leaves the response to whatever handles that key.
            var DesignTimeToLayoutLink = new LinkAction("View All Properties", () =>
            {
                Core.DesignTools.Simulation.Keyboard.Press(Key.F4);
            });

            // Passing ModelItem as the command parameter makes the reset act on the element this
            // provider was created for.
            base.AddGroup(new ActionGroup(Token_Group_General, new ActionBase[]{
                new PropertyAction(Token_Property_CollapsibleSubtotals, "CollapsibleSubtotals"),
                new PropertyAction(Token_Property_ShowTotalsColumns, "ShowTotalsColumns"),
                new PropertyAction(Token_Property_ShowTotalsRows, "ShowTotalsRows"),
                new PropertyAction(Token_Property_ShowRawData, "ShowRawData"),
                new PropertyAction(Token_Property_Margin, "Margin"),
                new PropertyAction(Token_Property_Padding, "Padding"),
                new PropertyAction(Token_Property_HorizontalAlignment, "HorizontalAlignment"),
                new PropertyAction(Token_Property_VerticalAlignment, "VerticalAlignment"),
                new CommandAction("Fill Parent Container", new FillParentContainerCommand(), ModelItem),
                DesignTimeToLayoutLink
            }));
        }
    }
}
