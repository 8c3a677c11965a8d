/*
 * Supplies design-time metadata for two calendar controls in the XAML designer.
 * ProvideAttributeTable attaches attributes to the controls by their full type names. Those
 * attributes set property categories, hide one property, add a default-size initializer, and
 * register two suggested-action providers per control. Each provider builds its panel in
 * Initialize. It fills groups of PropertyAction entries, each keyed by an ActionToken, and the
 * common panels add a link that opens the full property list. The provider classes share no state.
 * Each one numbers its own tokens from the same two framework base values.
 */
using System.Windows.Input;
using Microsoft.VisualStudio.DesignTools.Extensibility.Actions;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility.Model;
using BELVIVAN.Core.DesignTools;
using BELVIVAN.Core.DesignTools.Simulation;
using System.Windows;

namespace BELVIVAN.Calendar.DesignTools
{
	/// <summary>
	/// The designer reads this table to learn which extra attributes apply to which control types
	/// and members.
	/// </summary>
	public class ProvideAttributeTable : ProvideAttributeTableBase
	{
		/// <summary>
		/// Each registration names the target type by its full name as a string and each property
		/// by its name. These strings must match the runtime control exactly, or the attribute will
		/// not attach to it.
		/// </summary>
		protected override void AttributeTableHook()
		{
			// The single calendar alone gets the default-size initializer, the hidden property and
			// the category assignments. The multi-month calendar receives only its two providers
			// and the documentation attribute.
			Builder.AddCustomAttributes("BELVIVAN.Calendar.C1Calendar", new FeatureAttribute(typeof(CalendarInitializer)));
			// BrowsableAttribute.No keeps DayOfWeekFormat out of the property grid. Its value can
			// still be set in XAML.
			Builder.AddCustomAttributes("BELVIVAN.Calendar.C1Calendar", "DayOfWeekFormat", System.ComponentModel.BrowsableAttribute.No);

			// CategoryAttribute places each property under the Layout, Data or Behavior heading in
			// the Properties window. Properties with no registration here keep whatever category
			// the control itself declares.
			Builder.AddCustomAttributes("BELVIVAN.Calendar.C1Calendar", "ViewMode", System.ComponentModel.CategoryAttribute.Layout);
			Builder.AddCustomAttributes("BELVIVAN.Calendar.C1Calendar", "DisplayDate", System.ComponentModel.CategoryAttribute.Data);
			Builder.AddCustomAttributes("BELVIVAN.Calendar.C1Calendar", "FirstDayOfWeek", System.ComponentModel.CategoryAttribute.Data);
			Builder.AddCustomAttributes("BELVIVAN.Calendar.C1Calendar", "HeaderMonthFormat", System.ComponentModel.CategoryAttribute.Data);
			Builder.AddCustomAttributes("BELVIVAN.Calendar.C1Calendar", "MinDate", System.ComponentModel.CategoryAttribute.Data);
			Builder.AddCustomAttributes("BELVIVAN.Calendar.C1Calendar", "MaxDate", System.ComponentModel.CategoryAttribute.Data);
			Builder.AddCustomAttributes("BELVIVAN.Calendar.C1Calendar", "Orientation", System.ComponentModel.CategoryAttribute.Layout);
			Builder.AddCustomAttributes("BELVIVAN.Calendar.C1Calendar", "ShowAdjacentDay", System.ComponentModel.CategoryAttribute.Behavior);
			Builder.AddCustomAttributes("BELVIVAN.Calendar.C1Calendar", "SelectedDate", System.ComponentModel.CategoryAttribute.Data);
			Builder.AddCustomAttributes("BELVIVAN.Calendar.C1Calendar", "SelectedDates", System.ComponentModel.CategoryAttribute.Data);
			Builder.AddCustomAttributes("BELVIVAN.Calendar.C1Calendar", "ShowNavigationButtons", System.ComponentModel.CategoryAttribute.Behavior);
			Builder.AddCustomAttributes("BELVIVAN.Calendar.C1Calendar", "ShowHeader", System.ComponentModel.CategoryAttribute.Behavior);
			Builder.AddCustomAttributes("BELVIVAN.Calendar.C1Calendar", "CornerRadius", System.ComponentModel.CategoryAttribute.Layout);
			Builder.AddCustomAttributes("BELVIVAN.Calendar.C1Calendar", "CalendarType", System.ComponentModel.CategoryAttribute.Data);

			// These two features make the designer create one binding provider and one common
			// provider for the calendar.
			Builder.AddCustomAttributes("BELVIVAN.Calendar.C1Calendar", new FeatureAttribute(typeof(CalendarBindingSuggestedActionProvider)));
			Builder.AddCustomAttributes("BELVIVAN.Calendar.C1Calendar", new FeatureAttribute(typeof(CalendarCommonSuggestedActionProvider)));
			Builder.AddCustomAttributes("BELVIVAN.Calendar.C1Calendar", new Microsoft.VisualStudio.DesignTools.Extensibility.DocumentationAttribute("https://docs.example/wpf/online-calendar5/overview.html"));

			// The multi-month calendar uses its own provider classes. Their common panel leaves
			// out ViewMode, so its property tokens are numbered one lower from FirstDayOfWeek on.
			Builder.AddCustomAttributes("BELVIVAN.Calendar.C1MultiMonthCalendar", new FeatureAttribute(typeof(MultiMonthCalendarBindingSuggestedActionProvider)));
			Builder.AddCustomAttributes("BELVIVAN.Calendar.C1MultiMonthCalendar", new FeatureAttribute(typeof(MultiMonthCalendarCommonSuggestedActionProvider)));
			Builder.AddCustomAttributes("BELVIVAN.Calendar.C1MultiMonthCalendar", new Microsoft.VisualStudio.DesignTools.Extensibility.DocumentationAttribute("https://docs.example/wpf/online-calendar5/overview.html"));
		}
	}

	/// <summary>
	/// Runs when a calendar is newly dropped onto the design surface. It gives the new control a
	/// fixed starting size.
	/// </summary>
	class CalendarInitializer : Microsoft.VisualStudio.DesignTools.Extensibility.Model.DefaultInitializer
	{
		public override void InitializeDefaults(Microsoft.VisualStudio.DesignTools.Extensibility.Model.ModelItem item)
		{
			// The base initializer goes first, so these two explicit sizes override any defaults
			// it applies.
			base.InitializeDefaults(item);

			// The d suffix makes the literals doubles, the type of the WPF Width and Height
			// properties. The result is a control of 350 by 350 units.
			item.Properties["Width"].SetValue(350d);
			item.Properties["Height"].SetValue(350d);
		}
	}

	#region CalendarCommonSuggestedActionProvider

	/// <summary>
	/// Builds the Common panel for the single calendar. Initialize fills it with layout, behavior,
	/// data and link groups.
	/// </summary>
	public class CalendarCommonSuggestedActionProvider : SuggestedActionProvider
	{
		/// <summary>
		/// Static field initializers run in text order, so each base value must be declared above
		/// the tokens built from it. Otherwise those tokens would be computed from zero.
		/// </summary>
		private static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;
		/// <summary>
		/// Group tokens are the framework's specific-group base plus 1 to 4. This gives each group
		/// in this provider its own identity.
		/// </summary>
		internal static ActionToken Token_Group_Layout = new ActionToken(TokenGroupSpecific + 1);
		internal static ActionToken Token_Group_Behaviour = new ActionToken(TokenGroupSpecific + 2);
		internal static ActionToken Token_Group_Data = new ActionToken(TokenGroupSpecific + 3);
		internal static ActionToken Token_Group_Link = new ActionToken(TokenGroupSpecific + 4);

		/// <summary>
		/// Property tokens count up from the framework's content-property base, from +1 for
		/// ViewMode to +10 for VerticalAlignment. This keeps every property action in this panel
		/// distinct.
		/// </summary>
		private static int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;
		internal static ActionToken Token_Property_ViewMode = new ActionToken(TokenPropertyContent + 1);
		internal static ActionToken Token_Property_FirstDayOfWeek = new ActionToken(TokenPropertyContent + 2);
		internal static ActionToken Token_Property_HeaderMonthFormat = new ActionToken(TokenPropertyContent + 3);
		internal static ActionToken Token_Property_ShowHeader = new ActionToken(TokenPropertyContent + 4);
		internal static ActionToken Token_Property_ShowNavigationButtons = new ActionToken(TokenPropertyContent + 5);
		internal static ActionToken Token_Property_CalendarType = new ActionToken(TokenPropertyContent + 6);
		internal static ActionToken Token_Property_Margin = new ActionToken(TokenPropertyContent + 7);
		internal static ActionToken Token_Property_Padding = new ActionToken(TokenPropertyContent + 8);
		internal static ActionToken Token_Property_HorizontalAlignment = new ActionToken(TokenPropertyContent + 9);
		internal static ActionToken Token_Property_VerticalAlignment = new ActionToken(TokenPropertyContent + 10);
		internal static ActionToken Token_Last = new ActionToken(4351);

		/// <summary>
		/// Shown as the title of this panel in the suggested-actions UI.
		/// </summary>
		public override string Header
		{
			get
			{
				return "Common"; 
			}
		}

		/// <summary>
		/// ShowNameProperty is set before base.Initialize, so the value is already in place when
		/// the base setup runs. The binding providers leave it unset.
		/// </summary>
		public override void Initialize()
		{
			ShowNameProperty = true;
			base.Initialize();

			// The order of the PropertyAction entries here is the order they are added to the
			// group. The string names must match properties on the control.
			AddGroup(new ActionGroup(Token_Group_Layout,
				new PropertyAction(Token_Property_ViewMode, "ViewMode"),
				new PropertyAction(Token_Property_FirstDayOfWeek, "FirstDayOfWeek"),
				new PropertyAction(Token_Property_HeaderMonthFormat, "HeaderMonthFormat"),
				new PropertyAction(Token_Property_Margin, "Margin"),
				new PropertyAction(Token_Property_Padding, "Padding"),
				new PropertyAction(Token_Property_HorizontalAlignment, "HorizontalAlignment"),
				new PropertyAction(Token_Property_VerticalAlignment, "VerticalAlignment")
			));

			AddGroup(new ActionGroup(Token_Group_Behaviour,
				new PropertyAction(Token_Property_ShowHeader, "ShowHeader"),
				new PropertyAction(Token_Property_ShowNavigationButtons, "ShowNavigationButtons")
			));

			AddGroup(new ActionGroup(Token_Group_Data,
				new PropertyAction(Token_Property_CalendarType, "CalendarType")
			));

			// The link presses F4 through the simulation keyboard helper. In Visual Studio that
			// key opens the Properties window with every property of the selection.
			AddGroup(new ActionGroup(Token_Group_Link,
				new LinkAction("View All Properties", () => Core.DesignTools.Simulation.Keyboard.Press(Key.F4))
			));
		}
	}

	#endregion

	#region CalendarBindingSuggestedActionProvider

	/// <summary>
	/// Builds the Binding panel for the single calendar. The panel has a single group holding the
	/// selection properties.
	/// </summary>
	public class CalendarBindingSuggestedActionProvider : SuggestedActionProvider
	{
		/// <summary>
		/// This uses the same bases and offsets as the common provider, so equal token values
		/// appear in both classes. Each token is distinct only within its own provider.
		/// </summary>
		private static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;
		internal static ActionToken Token_Group_Layout = new ActionToken(TokenGroupSpecific + 1);

		private static int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;
		internal static ActionToken Token_Property_SelectedDate = new ActionToken(TokenPropertyContent + 1);
		internal static ActionToken Token_Property_SelectedDates = new ActionToken(TokenPropertyContent + 2);
		internal static ActionToken Token_Last = new ActionToken(4351);

		public override string Header
		{
			get { return "Binding"; }
		}

		public override void Initialize()
		{
			base.Initialize();

			// SelectedDate and SelectedDates are both placed under the group keyed by
			// Token_Group_Layout. That is this provider's only group token.
			AddGroup(new ActionGroup(Token_Group_Layout,
				new PropertyAction(Token_Property_SelectedDate, "SelectedDate"),
				new PropertyAction(Token_Property_SelectedDates, "SelectedDates")
			));
		}
	}

	#endregion

	#region MultiMonthCalendarCommonSuggestedActionProvider

	/// <summary>
	/// This is the multi-month counterpart of the calendar's Common panel. It has the same four
	/// groups, but ViewMode is left out of the first one.
	/// </summary>
	public class MultiMonthCalendarCommonSuggestedActionProvider : SuggestedActionProvider
	{
		private static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;
		internal static ActionToken Token_Group_Layout = new ActionToken(TokenGroupSpecific + 1);
		internal static ActionToken Token_Group_Behaviour = new ActionToken(TokenGroupSpecific + 2);
		internal static ActionToken Token_Group_Data = new ActionToken(TokenGroupSpecific + 3);
		internal static ActionToken Token_Group_Link = new ActionToken(TokenGroupSpecific + 4);

		private static int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;
		/// <summary>
		/// With ViewMode gone, the numbering starts at FirstDayOfWeek as +1 and ends with
		/// VerticalAlignment at +9. Adding a property means extending this sequence without reusing
		/// a value.
		/// </summary>
		internal static ActionToken Token_Property_FirstDayOfWeek = new ActionToken(TokenPropertyContent + 1);
		internal static ActionToken Token_Property_HeaderMonthFormat = new ActionToken(TokenPropertyContent + 2);
		internal static ActionToken Token_Property_ShowHeader = new ActionToken(TokenPropertyContent + 3);
		internal static ActionToken Token_Property_ShowNavigationButtons = new ActionToken(TokenPropertyContent + 4);
		internal static ActionToken Token_Property_CalendarType = new ActionToken(TokenPropertyContent + 5);
		internal static ActionToken Token_Property_Margin = new ActionToken(TokenPropertyContent + 6);
		internal static ActionToken Token_Property_Padding = new ActionToken(TokenPropertyContent + 7);
		internal static ActionToken Token_Property_HorizontalAlignment = new ActionToken(TokenPropertyContent + 8);
		internal static ActionToken Token_Property_VerticalAlignment = new ActionToken(TokenPropertyContent + 9);
		internal static ActionToken Token_Last = new ActionToken(4351);

		public override string Header
		{
			get
			{
				return "Common";
			}
		}

		public override void Initialize()
		{
			// The ordering matches the single-calendar provider. The name property flag is set
			// before the base setup runs.
			ShowNameProperty = true;
			base.Initialize();

			AddGroup(new ActionGroup(Token_Group_Layout,
				new PropertyAction(Token_Property_FirstDayOfWeek, "FirstDayOfWeek"),
				new PropertyAction(Token_Property_HeaderMonthFormat, "HeaderMonthFormat"),
				new PropertyAction(Token_Property_Margin, "Margin"),
				new PropertyAction(Token_Property_Padding, "Padding"),
				new PropertyAction(Token_Property_HorizontalAlignment, "HorizontalAlignment"),
				new PropertyAction(Token_Property_VerticalAlignment, "VerticalAlignment")
			));

			AddGroup(new ActionGroup(Token_Group_Behaviour,
				new PropertyAction(Token_Property_ShowHeader, "ShowHeader"),
				new PropertyAction(Token_Property_ShowNavigationButtons, "ShowNavigationButtons")
			));

			AddGroup(new ActionGroup(Token_Group_Data,
				new PropertyAction(Token_Property_CalendarType, "CalendarType")
			));

			// This is the same F4 link as in the single-calendar panel. It lets the user reach
			// properties not listed in these groups.
			AddGroup(new ActionGroup(Token_Group_Link,
				new LinkAction("View All Properties", () => Core.DesignTools.Simulation.Keyboard.Press(Key.F4))
			));
		}
	}

	#endregion

	#region MultiMonthCalendarBindingSuggestedActionProvider

	/// <summary>
	/// This is the multi-month Binding panel. It mirrors the single-calendar binding provider token
	/// for token, so both controls offer the same two selection properties.
	/// </summary>
	public class MultiMonthCalendarBindingSuggestedActionProvider : SuggestedActionProvider
	{
		private static int TokenGroupSpecific = SuggestedActionProviderTokens.Token_Group_Specific.Value;
		internal static ActionToken Token_Group_Layout = new ActionToken(TokenGroupSpecific + 1);

		private static int TokenPropertyContent = SuggestedActionProviderTokens.Token_Property_Content.Value;
		internal static ActionToken Token_Property_SelectedDate = new ActionToken(TokenPropertyContent + 1);
		internal static ActionToken Token_Property_SelectedDates = new ActionToken(TokenPropertyContent + 2);
		internal static ActionToken Token_Last = new ActionToken(4351);

		public override string Header
		{
			get { return "Binding"; }
		}

		public override void Initialize()
		{
			base.Initialize();

			// Both selection properties go into one group. Its token is the specific-group base
			// plus 1.
			AddGroup(new ActionGroup(Token_Group_Layout,
				new PropertyAction(Token_Property_SelectedDate, "SelectedDate"),
				new PropertyAction(Token_Property_SelectedDates, "SelectedDates")
			));
		}
	}

	#endregion
}
