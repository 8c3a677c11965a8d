/*
 * Adds a "Binding" section to the designer's suggested-actions panel that exposes one property,
 * DataSource, of the selected element, built once in Initialize as a single group keyed by this
 * class's own tokens.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;

namespace BELVIVAN.Pivot.DesignTools
{
    /// <summary>
    /// Provides customized properties panel for FlexPivot.
    /// </summary>
    public class FlexPivotBindingSuggestedActionProvider : SuggestedActionProvider
    {
        /// <summary>
        /// Both tokens are offsets above the framework's base tokens, placing them past the
        /// built-in IDs; the sibling providers reuse the same offsets.
        /// </summary>
        internal static readonly ActionToken Token_Group_General = new ActionToken(SuggestedActionProviderTokens.Token_Group_Specific.Value + 1);

        internal static readonly ActionToken Token_Property_DataSource = new ActionToken(SuggestedActionProviderTokens.Token_Property_Content.Value + 1);

        /// <summary>
        /// Gets the header.
        /// </summary>
        /// <value>The header.</value>
        public override string Header
        {
            get
            {
                return "Binding";
            }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            base.AddGroup(new ActionGroup(Token_Group_General, new ActionBase[]{
                new PropertyAction(Token_Property_DataSource, "DataSource")
            }));
        }
    }
}
