/*
 * Supplies the user-visible texts of the command controls: menu captions, tooltips, dialog labels,
 * customization status lines and exception messages. Each property getter hands its own accessor
 * method, obtained through MethodInfo.GetCurrentMethod, and an English text to
 * C1.Win.Localization.StringsManager.GetString, and returns whatever that call returns. The
 * properties keep no state of their own and are read independently, in any order. Several texts
 * are composite format strings with numbered placeholders, which callers fill in. Nested class
 * Errors holds a further pair of message texts reached the same way.
 */
namespace C1.Win.Command.Localization {
	using System.Reflection;
	using System.Resources;
	using System.Globalization;

	/// <summary>
	/// A static class, so its texts are reached as Strings.Name, with no instance to create or
	/// share.
	/// </summary>
	public static class Strings {
		#region strings

		/// <summary>
		/// A single static field for the whole process, so whatever manager is assigned is seen by
		/// every caller of the ResourceManager property. It stays null until something sets it.
		/// </summary>
		static ResourceManager s_ResourceManager;
		/// <summary>
		/// Plain get and set over s_ResourceManager, with no checks: assigning null is accepted and
		/// simply replaces the stored manager.
		/// </summary>
		public static ResourceManager ResourceManager {
			get { return s_ResourceManager; }
			set { s_ResourceManager = value; }
		}

		/// <summary>
		/// Reads CultureInfo.CurrentUICulture on every call and caches nothing, so a thread that
		/// changes its UI culture sees the new value on its next read.
		/// </summary>
		public static CultureInfo UICulture {
			get { return CultureInfo.CurrentUICulture; }
		}

		/// <summary>
		/// Pattern shared by every property below: the getter passes its own accessor (get_UisMore
		/// here) and the English text. Because the accessor is what is passed, renaming a property
		/// changes the argument the lookup receives, even when the English text stays the same.
		/// </summary>
		public static string UisMore {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "More..."); }
		}
		/// <summary>
		/// Each name ending in Hlp pairs with the property just above it, and its English text
		/// describes that property's text rather than being shown as a caption.
		/// </summary>
		public static string UisMoreHlp {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Text of the \"More...\" command."); }
		}

		public static string UisCustomizeToolbarOptions {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Toolbar Options"); }
		}
		public static string UisCustomizeToolbarOptionsHlp {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Text of the \"Toolbar Options\" command."); }
		}

		/// <summary>
		/// In WinForms menu and button captions, an ampersand marks the next letter as the access
		/// key, so "&amp;Add" underlines A. A translated text keeps its own ampersand before
		/// whatever letter suits that language.
		/// </summary>
		public static string UisCustomizeAddRemoveItems {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Add or Remove Buttons"); }
		}
		public static string UisCustomizeAddRemoveItemsHlp {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Text of the \"Add or Remove Buttons\" command."); }
		}

		public static string UisCustomizeReset {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Reset"); }
		}
		public static string UisCustomizeResetHlp {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Text of the \"Reset\" command."); }
		}

		public static string UisCustomizeCustomize {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Customize..."); }
		}
		public static string UisCustomizeCustomizeHlp {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Text of the \"Customize...\" command."); }
		}

		/// <summary>
		/// The ampersand before W marks the access key, as in the captions above. The help text
		/// that follows quotes the same caption, ampersand included.
		/// </summary>
		public static string UisMoreMdiChildren {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "More &Windows..."); }
		}
		public static string UisMoreMdiChildrenHlp {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Text of the \"More &Windows...\" menu item created by CalviNixMdiList."); }
		}

		/// <summary>
		/// This property and the ones up to DockingTabScrollPrevTooltip are short tooltip texts.
		/// Each has a Hlp partner naming the C1DockingTab button it belongs to.
		/// </summary>
		public static string DockingTabCloseTooltip {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Close"); }
		}
		public static string DockingTabCloseTooltipHlp {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Tooltip for the close C1DockingTab button."); }
		}

		public static string DockingTabListTooltip {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Tab List"); }
		}
		public static string DockingTabListTooltipHlp {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Tooltip for the tabpage list C1DockingTab button."); }
		}

		public static string DockingTabPinTooltip {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Auto Hide"); }
		}
		public static string DockingTabPinTooltipHlp {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Tooltip for the auto hide C1DockingTab button."); }
		}

		public static string DockingTabScrollNextTooltip {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Scroll Right"); }
		}
		public static string DockingTabScrollNextTooltipHlp {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Tooltip for the scroll right C1DockingTab button."); }
		}

		public static string DockingTabScrollPrevTooltip {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Scroll Left"); }
		}
		public static string DockingTabScrollPrevTooltipHlp {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Tooltip for the scroll left C1DockingTab button."); }
		}

		/// <summary>
		/// ShowButtonsMenuText and HideButtonsMenuText are two separate texts, looked up
		/// independently through their own accessors, so one can be changed without touching the
		/// other.
		/// </summary>
		public static string ShowButtonsMenuText {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Show additional buttons"); }
		}
		public static string HideButtonsMenuText {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Hide additional buttons"); }
		}
		public static string OptionsMenuText {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Navigation panel options..."); }
		}


		/// <summary>
		/// The texts from here through OptionsFormText are labels for an options dialog.
		/// OptionsFormText carries the dialog's caption.
		/// </summary>
		public static string OptionsFormLabelText {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Rearrange Buttons"); }
		}

		public static string OptionsFormMoveUpButtonText {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Move Up"); }
		}

		public static string OptionsFormMoveDownButtonText {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Move Down"); }
		}

		public static string OptionsFormResetButtonText {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Reset"); }
		}

		/// <summary>
		/// OptionsFormOkButonText and DialogOK both hold "OK" in English. Because they are separate
		/// properties with separate accessors, each can be given different text independently.
		/// </summary>
		public static string OptionsFormOkButonText {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "OK"); }
		}

		public static string OptionsFormCancelText {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cancel"); }
		}

		public static string OptionsFormText {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Navigation Panel Options"); }
		}
		
		public static string AddRemoveMenuText {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add/Remove buttons"); }
		}

		public static string CustomizeButtonsToolTipText {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Customize Buttons"); }
		}

		public static string CollapsedBarText {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Folders"); }
		}

		/// <summary>
		/// Composite format string: {0} must be filled with the toolbar name before display, for
		/// example by string.Format. The double quotes around it are literal characters in the
		/// message.
		/// </summary>
		public static string CustConfirmToolbarDeleteFmt {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Do you really want to delete toolbar \"{0}\"?"); }
		}

		public static string CustRenameToolbarDlg {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Rename toolbar"); }
		}

		/// <summary>
		/// Another composite format string whose {0} is the name supplied by the caller. Printed
		/// unformatted, the placeholder would show as literal braces.
		/// </summary>
		public static string CustDuplicateToolbarName {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "{0} toolbar name already exists"); }
		}

		/// <summary>
		/// The status texts Saving, Restoring, Resetting and Done form a set. Each is looked up on
		/// its own when read.
		/// </summary>
		public static string CustStatusSaving {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Saving..."); }
		}

		public static string CustStatusRestoring {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Restoring..."); }
		}

		public static string CustStatusResetting {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Resetting..."); }
		}

		public static string CustStatusDone {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Done."); }
		}

		/// <summary>
		/// This text and DsgnCustomizerStatusHelp both take one argument in {0}, placed inside
		/// literal quotes.
		/// </summary>
		public static string DsgnCustomizerPromptHelp {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The \"{0}\" customizer prompt string."); }
		}

		public static string DsgnCustomizerStatusHelp {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The \"{0}\" customizer status string."); }
		}

		/// <summary>
		/// This property and the ones that follow, up to MdiListInSubmenusOnly, are mostly
		/// full-sentence messages for rejected operations, stated as rules.
		/// </summary>
		public static string BothToolbarAndDockingTab {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "A CalviNixDock cannot contain both toolbars and C1DockingTab controls."); }
		}

		public static string DockingTabInvalidTabPageType {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Only objects of the type C1DockingTabPage can be added to the Controls collection of C1DockingTab."); }
		}

		public static string OnlyModifierKeysAllowed {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Only modifier keys (Control, Shift or Alt) are allowed."); }
		}

		public static string DockingTabDock {
			// C1DockingTab, CalviNixDock and DockStyle.None are type and member names and read
			// the same in any language; CalviNix.Empty and CalviNixHolder in the texts below are
			// the same kind of names.
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "C1DockingTab placed on CalviNixDock must have Dock property equal to DockStyle.None"); }
		}

		public static string DockingTabTabPageOnTabPage {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "A C1DockingTabPage cannot be added to a C1DockingTabPage."); }
		}

		public static string TabPageNotOnDockingTab {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "A C1DockingTabPage can be parented only to a C1DockingTab control."); }
		}

		/// <summary>
		/// This text and TextForVertMenuPadding return fixed letter strings rather than sentences.
		/// Whatever the lookup returns for them reaches every caller unchanged.
		/// </summary>
		public static string TextForHorzMenuPadding {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "M"); }
		}

		public static string TextForVertMenuPadding {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Mjkl"); }
		}

		/// <summary>
		/// Takes one argument. Unlike DsgnPageTextFmt, which reads "Page {0}", there is no space
		/// before the placeholder, so 3 yields "Page3" here and "Page 3" there.
		/// </summary>
		public static string DsgnPageNameFmt {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Page{0}"); }
		}

		/// <summary>
		/// Takes two arguments: {0} before the parentheses and {1} inside them. With "Save" and
		/// "Ctrl+S" it reads "Save (Ctrl+S)".
		/// </summary>
		public static string CommandAndShortcutTooltipFmt {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "{0} ({1})"); }
		}

		public static string EmptyCommandText {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Empty command"); }
		}

		public static string NewCommandText {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "New Command"); }
		}

		/// <summary>
		/// Carries the word readonly spelled as one word, and the text appears exactly as written.
		/// </summary>
		public static string EmptyIsReadOnly {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "CalviNix.Empty is readonly. You cannot change properties for the empty command."); }
		}

		public static string NoneInParen {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "(none)"); }
		}

		public static string OnlyCommandsInHolder {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Only objects of type CalviNix can be contained in CalviNixHolder."); }
		}

		public static string CannotSetCalviNixExtender {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "CalviNix extender property can be set only on controls with a Click or a default event."); }
		}

		public static string StyleCannotBeCustom {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "CalviNixHolder's VisualStyle property cannot be Custom."); }
		}

		public static string LinkRecursion {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Recursion in menu tree."); }
		}

		public static string OnlyLinksInLinks {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Only objects of type CalviNixLink can be contained in C1VisibleLinks."); }
		}

		public static string MdiListInSubmenusOnly {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "CalviNixMdiList can only be put in a CalviNixMenu."); }
		}

		/// <summary>
		/// The angle brackets are part of the text itself and are not markup.
		/// </summary>
		public static string MdiListText {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "<MDI Windows List>"); }
		}

		public static string SelectMdiForm {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Select MDI child window form"); }
		}

		public static string NewMenuText {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "New Menu"); }
		}

		public static string MdiWindowListTitle {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Select Window"); }
		}

		/// <summary>
		/// DialogOK and DialogCancel are generic dialog button texts, separate from the
		/// options-form button properties that hold the same English words.
		/// </summary>
		public static string DialogOK {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "OK"); }
		}

		public static string DialogCancel {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cancel"); }
		}

		/// <summary>
		/// The parentheses are literal characters of the returned text, as in C1BorderDisplayName.
		/// </summary>
		public static string C1SideCaptionDisplayName {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "(C1SideCaption)"); }
		}

		public static string OnlyPanelsAllowedMessage {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "C1NavBarPanel is the only control that can be placed on a C1NavBar."); }
		}

		public static string ButtonNotFoundMessage {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Specified button not found in the Buttons collection."); }
		}

		public static string ThemeApplied {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "theme applied"); }
		}

		/// <summary>
		/// The English text ends in a space, and that space is part of the returned string, so
		/// anything appended directly follows it; "Panel " plus "1" gives "Panel 1".
		/// </summary>
		public static string PanelDefaultName {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Panel "); }
		}

		/// <summary>
		/// This message and the next three deal with C1OutPage and C1OutBar containment and
		/// parenting.
		/// </summary>
		public static string OnlyOutPagesInOutPages {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Only objects of type C1OutPage can be contained in C1OutPages."); }
		}

		public static string ObjectNotInCollection {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The specified object was not found in the collection."); }
		}

		public static string OutBarOutPageOnOutPage {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "A C1OutPage cannot be added to a C1OutPage."); }
		}

		public static string OutPageNotOnOutBar {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "A C1OutPage can be parented only to a C1OutBar control."); }
		}

		public static string C1BorderDisplayName {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "(C1BorderStyle)"); }
		}

		public static string OnlyDockedBarsCustomizable {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Only toolbars placed in a CalviNixDock can be customizable at runtime."); }
		}

		/// <summary>
		/// The CustOptionsFlags texts, None through All, each describe one customization option in
		/// a full sentence.
		/// </summary>
		public static string CustOptionsFlagsNone {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "No customizations are allowed."); }
		}

		public static string CustOptionsFlagsDelete {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The toolbar can be deleted."); }
		}

		public static string CustOptionsFlagsAddItem {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Items can be added to the toolbar."); }
		}

		public static string CustOptionsFlagsRemoveItem {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Items can be removed from the toolbar."); }
		}

		public static string CustOptionsFlagsCustomize {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Customize button on a toolbar can be enabled or disabled."); }
		}

		public static string CustOptionsFlagsAll {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "All customizations are allowed."); }
		}

		public static string CustOptionsHideCustomizeOption {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Hides Customize menu item from Add and Remove Buttons menu."); }
		}

		/// <summary>
		/// The limit is not fixed in the text. It comes from the caller through {0}, so the message
		/// follows whatever number is passed in.
		/// </summary>
		public static string ToolbarButtonWidthLessThen16 {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Toolbar button width cannot be less than {0}."); }
		}

		public static string DsgnDragLinkTrans {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Move CalviNixLink"); }
		}

		/// <summary>
		/// The apostrophe in "can’t" is a typographic character rather than the ASCII quote, so the
		/// file's encoding must keep it intact.
		/// </summary>
		public static string TopicBarNotParent {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "C1TopicBar can’t be a parent of any child control."); }
		}

		/// <summary>
		/// Takes one argument in {0}. An index of 2 gives "Link 2".
		/// </summary>
		public static string TopicLinkTextFmt {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Link {0}"); }
		}

		public static string DsgnPageTextFmt {
			get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Page {0}"); }
		}

		#endregion strings

		#region errors

		/// <summary>
		/// The getters here belong to the nested class Strings.Errors, so the accessor passed to
		/// GetString is declared on that type rather than on Strings.
		/// </summary>
		public static class Errors {
			public static string CannotSetPosWhenMenuNotShown {
				get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot set menu position when it is not shown."); }
			}

			/// <summary>
			/// Like CannotSetPosWhenMenuNotShown, this is a fixed sentence with no placeholders.
			/// </summary>
			public static string NotRadialMenuItemBase {
				get { return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Not a RadialMenuItemBase."); }
			}
		}

		#endregion errors
	}
}
