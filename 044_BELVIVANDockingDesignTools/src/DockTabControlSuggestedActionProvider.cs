/*
 * Supplies the dock tab control's smart tag with property editors rather than commands. Group
 * tokens are offsets from the library's group-specific token, and property tokens are offsets from
 * its content-property token. Initialize shows the name property and runs the base setup. It then
 * adds three groups in order: data with Items, appearance with five layout and tab-strip settings,
 * and behaviour with the five CanUser switches. Each PropertyAction names its property by a
 * string.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;

namespace BELVIVAN.Docking.DesignTools
{
	/// <summary>
	/// Represents the DockTabControl smart tag provider.
	/// </summary>
	public class  DockTabControlSuggestedActionProvider : SuggestedActionProvider
	{
		#region Action Tokens

		static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;

		static int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;

		/// <summary>
		/// Here data is +1, appearance +2 and behaviour +3, so these names map to different values
		/// than the same names in the dock control provider.
		/// </summary>
		internal static ActionToken Token_Group_Data = new ActionToken(TokenGroupSpecific + 1);
		internal static ActionToken Token_Group_Appearence = new ActionToken(TokenGroupSpecific + 2);
		internal static ActionToken Token_Group_Behaviour = new ActionToken(TokenGroupSpecific + 3);

		/// <summary>
		/// Property tokens run from +1 to +11 in the order their properties are added below, so a
		/// new property would take +12.
		/// </summary>
		internal static ActionToken Token_Property_Items = new ActionToken(TokenPropertyContent + 1);
		internal static ActionToken Token_Property_Dock = new ActionToken(TokenPropertyContent + 2);
		internal static ActionToken Token_Property_DockMode = new ActionToken(TokenPropertyContent + 3);
		internal static ActionToken Token_Property_TabItemShape = new ActionToken(TokenPropertyContent + 4);
		internal static ActionToken Token_Property_TabItemClose = new ActionToken(TokenPropertyContent + 5);
		internal static ActionToken Token_Property_TabStripMenuVisibility = new ActionToken(TokenPropertyContent + 6);
		internal static ActionToken Token_Property_CanUserDock = new ActionToken(TokenPropertyContent + 7);
		internal static ActionToken Token_Property_CanUserFloat = new ActionToken(TokenPropertyContent + 8);
		internal static ActionToken Token_Property_CanUserHide = new ActionToken(TokenPropertyContent + 9);
		internal static ActionToken Token_Property_CanUserReorder = new ActionToken(TokenPropertyContent + 10);
		internal static ActionToken Token_Property_CanUserSlide = new ActionToken(TokenPropertyContent + 11);

		#endregion Action Tokens

		/// <summary>
		/// Gets the name of smart tag header.
		/// </summary>
		public override string Header
		{
			// Heading text for this smart tag; the dock control's smart tag uses "General".
			get { return "Common"; }
		}

		/// <summary>
		/// Initializes.
		/// </summary>
		public override void Initialize()
		{
			ShowNameProperty = true;
			base.Initialize();

			// Items is also placed in the Data category by the attribute table.
			AddGroup(new ActionGroup(Token_Group_Data
				 , new PropertyAction(Token_Property_Items, "Items")
				 ));

			AddGroup(new ActionGroup(Token_Group_Appearence
				, new PropertyAction(Token_Property_Dock, "Dock")
				, new PropertyAction(Token_Property_DockMode, "DockMode")
				, new PropertyAction(Token_Property_TabItemShape, "TabItemShape")
				, new PropertyAction(Token_Property_TabItemClose, "TabItemClose")
				, new PropertyAction(Token_Property_TabStripMenuVisibility, "TabStripMenuVisibility")
				));

			AddGroup(new ActionGroup(Token_Group_Behaviour
				, new PropertyAction(Token_Property_CanUserDock, "CanUserDock")
				, new PropertyAction(Token_Property_CanUserFloat, "CanUserFloat")
				, new PropertyAction(Token_Property_CanUserHide, "CanUserHide")
				, new PropertyAction(Token_Property_CanUserReorder, "CanUserReorder")
				, new PropertyAction(Token_Property_CanUserSlide, "CanUserSlide")
				));
		}
	}
}
