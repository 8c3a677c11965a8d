using System;
using System.Resources;
using System.Reflection;

namespace C1.Win.Command.Localization
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public static class DesignStrings
	{
		private static ResourceManager _rm;
		private static System.Globalization.CultureInfo _ci;

		public static ResourceManager ResourceManager
		{
			get { return _rm; }
			set { _rm = value; }
		}

		public static System.Globalization.CultureInfo UICulture
		{
			get
			{
				if (_ci == null)
				{
					_ci = System.Globalization.CultureInfo.CurrentUICulture;
				}
				return _ci;
			}
		}
	
		public static string NewCommandFormCaption
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Link to Command");
			}
		}
		public static string CommandPropertiesLabel
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Command properties");
			}
		}
		public static string NewCommandLabel
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Create a new command");
			}
		}
		public static string ExistingCommandLabel
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Link to existing command");
			}
		}
		public static string StandardCommandLabel
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Standard command");
			}
		}
		public static string TextLabel
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Text:");
			}
		}
		public static string NameLabel
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Name:");
			}
		}
		public static string OnlyOneHolderOnForm
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Only one CalviNixHolder can be created on a form.");
			}
		}
		public static string OnlyOneMainMenuOnForm
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Only one C1MainMenu can be created on a form.");
			}
		}
		public static string InvalidChildDockAnchor
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Please note: Dock and Anchor properties of controls contained in a CalviNixDock are ignored at runtime.");
			}
		}
		public static string DsgnWinXpLookWarning
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "You have selected WindowsXP look and feel. Please note that it is supported only when running under Windows XP operating system. On other operating systems the default OfficeXP look and feel will be used.");
			}
		}
		public static string DsgnDockingTabWarning
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Please note: If you want to enable the docking and floating features of C1DockingTab, you should put a CalviNixDock control on your form, and place the C1DockingTab inside it.");
			}
		}
		public static string DsgnMakeCmdHandlerTrans
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Make command handler");
			}
		}
		public static string DsgnNoBarDesigner
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Could not get command bar designer.");
			}
		}
		public static string DsgnNoIDesignerHost
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Could not get IDesignerHost service.");
			}
		}
		public static string DsgnNoIComponentChangeService
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Could not get IComponentChangeService service.");
			}
		}
		public static string DsgnInsertCmdFmt
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Insert {0}");
			}
		}
		public static string DsgnErrorBoxCaption
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Error");
			}
		}
		public static string DsgnCantChangeName
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Could not change component name.");
			}
		}
		public static string DsgnVerbEdit
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Edit...");
			}
		}
		public static string DsgnVerbInsert
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Insert Item...");
			}
		}
		public static string DsgnVerbAppend
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Append Item...");
			}
		}
		public static string DsgnVerbAddChild
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add &Child Item...");
			}
		}
		public static string DsgnVerbLinkProps
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Link Properties");
			}
		}
		public static string DsgnVerbCmdProps
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "C&ommand Properties");
			}
		}
		public static string DsgnVerbMenuProps
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Menu Properties");
			}
		}
		public static string DsgnVerbTbarProps
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&ToolBar Properties");
			}
		}
		public static string DsgnVerbAbout
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "About {0}");
			}
		}
		public static string DsgnVerbAdd
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Add Item...");
			}
		}
		public static string DsgnVerbEditMenu
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit Menu");
			}
		}
		public static string DsgnVerbAddTbar
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add Page with &ToolBar");
			}
		}
		public static string DsgnVerbAddPage
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add &Page");
			}
		}
		public static string DsgnVerbAddLink
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add &Link");
			}
		}
		public static string DsgnVerbRemovePage
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Remove Page");
			}
		}
		public static string DsgnVerbRemoveLink
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Remove Link");
			}
		}
		public static string DsgnVerbAddEmptyPage
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add &Empty Page");
			}
		}
		public static string DsgnAddEmptyPageTrans
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add Empty Page");
			}
		}
		public static string DsgnRemovePageTrans
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Remove Page");
			}
		}
		public static string DsgnAddTbarTrans
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add Toolbar");
			}
		}
		public static string DsgnDropTbarTrans
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Drop C1ToolBar");
			}
		}
		public static string DsgnAddCtrlTrans
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add control");
			}
		}
		public static string DsgnRemoveCtrlTrans
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Remove control");
			}
		}
		public static string DsgnMoveCtrlTrans
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Move control");
			}
		}
		public static string DsgnTopicTrans
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Change topicbar");
			}
		}
		public static string DsgnAllVisualStyleDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The visual style of the component");
			}
		}
		public static string DsgnHolderEditCommandsDisp
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit Commands");
			}
		}
		public static string DsgnHolderEditCommandsDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit the collection of commands");
			}
		}
		public static string DsgnHolderImageListDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The image list for command images");
			}
		}
		public static string DsgnHolderTransparentColorDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The transparent color for images not in image list");
			}
		}
		public static string DsgnHolderVisualStyleDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The visual style applied to all CalviNix components");
			}
		}
		public static string DsgnHolderImageListName
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "ImageList");
			}
		}
		public static string DsgnHolderTransparentColorName
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "ImageTransparentColor");
			}
		}
		public static string DsgnHolderVisualStyleName
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "VisualStyle");
			}
		}
		public static string DsgnTabHolderImageListDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The image list used to provide images shown on the tabs");
			}
		}
		public static string DsgnTabAlignmentDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The area of the control (top, bottom, left or right) where the tabs are aligned");
			}
		}
		public static string DsgnTabTabLayoutDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The layout of text and images on the tabs");
			}
		}
		public static string DsgnTabTabLookDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The look of the tabs (whether to show text, image or both)");
			}
		}
		public static string DsgnTabTabSizeModeDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Tabs sizing mode");
			}
		}
		public static string DsgnTabTabStyleDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The tabs style");
			}
		}
		public static string DsgnTabMultiLineDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The value indicating whether more than one row of tabs can be displayed");
			}
		}
		public static string DsgnTabIndentDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The indentation of the first tab from the side of the control");
			}
		}
		public static string DsgnTabPaddingDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The amount of space around images and text shown on the tabs");
			}
		}
		public static string DsgnTabTabAreaBackColorDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The background color for the tabs area");
			}
		}
		public static string DsgnTabShowCaptionDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The value indicating whether captions are shown on the tabs");
			}
		}
		public static string DsgnTabCanAutoHideDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The value indicating whether tab pages can auto-hide (if both CanAutoHide and ShowCaption are true, a pin icon appears in the caption area)");
			}
		}
		public static string DsgnTabCanCloseTabsDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The value indicating whether individual tab pages can be closed by the end user");
			}
		}
		public static string DsgnTabCanMoveTabsDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The value indicating whether the end user can rearrange tabs by dragging them around at runtime");
			}
		}
		public static string DsgnTabShowTabListDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The value indicating whether to show a button with dropdown list of all tabs (not available in multiline mode)");
			}
		}
		public static string DsgnTabAnimateDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The value indicating whether to use animation when showing or hiding the pages");
			}
		}
		public static string DsgnTabPgTextDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The text shown on the tab");
			}
		}
		public static string DsgnTabPgCaptionTextDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The page caption text (if not specified, defaults to the value of the Text property)");
			}
		}
		public static string DsgnTabPgTabBackColorDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The tab background color");
			}
		}
		public static string DsgnTabPgTabBackColorSelectedDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The tab background color when the tab is selected");
			}
		}
		public static string DsgnTabPgTabForeColorSelectedDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The tab text color when the tab is selected");
			}
		}
		public static string DsgnOutImageListDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The image list used to provide images shown on the pages' title bars");
			}
		}
		public static string DsgnOutLookAndFeelDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The look and feel style of this outbar");
			}
		}
		public static string DsgnOutPageLayoutDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The layout of text and image on the pages' title bars");
			}
		}
		public static string DsgnOutAlignDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The alignment of text and image on the pages' title bars");
			}
		}
		public static string DsgnOutPageTitleHeightDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The height of the pages' title bars");
			}
		}
		public static string DsgnOutShowScrollButtonsDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The value indicating whether buttons for scrolling toolbar links are visible");
			}
		}
		public static string DsgnOutAnimateDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The value indicating whether to use animation when showing or hiding the pages");
			}
		}
		public static string DsgnRbarEditLinksDisp
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit command links");
			}
		}
		public static string DsgnRbarEditLinksDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit the collection of command links");
			}
		}
		public static string DsgnRbarBackColorDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The items' background color");
			}
		}
		public static string DsgnRbarBackHiColorDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The highlighted items' background color");
			}
		}
		public static string DsgnRbarForeColorDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The items' text color");
			}
		}
		public static string DsgnRbarForeHiColorDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The highlighted items' text color");
			}
		}
		public static string DsgnTbarMinButtonSizeDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The minimum toolbar button width or height");
			}
		}
		public static string DsgnTbarButtonLookHorzDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The default button look when the toolbar is horizontal");
			}
		}
		public static string DsgnTbarButtonLookVertDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The default button look when the toolbar is vertical");
			}
		}
		public static string DsgnTbarCustomizeButtonDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The value indicating whether to show the customize button");
			}
		}
		public static string DsgnTbarWrapDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The value indicating whether to wrap the toolbar or show a \"More...\" button if all items do not fit on a single line");
			}
		}
		public static string DsgnMmenuWrapDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The value indicating whether to wrap the menu or show a \"More...\" menu item if all items do not fit on a single line");
			}
		}
		public static string DsgnOutPgTextDesc
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The text shown on the page title bar");
			}
		}
		public static string DsgnShowInvisibleItems
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Indicates whether to show invisible items at design time.");
			}
		}
		public static string DsgnWarnWarning
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Warning");
			}
		}
		public static string DsgnWarnDontShowAgain
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Don't show this message again.");
			}
		}
		public static string ButtonsActionText
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit Buttons...");
			}
		}
		public static string MailButtonText
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Mail");
			}
		}
		public static string CalendarButtonText
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Calendar");
			}
		}
		public static string ContactsButtonText
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Contacts");
			}
		}
		public static string TasksButtonText
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Tasks");
			}
		}
		public static string NotesButtonText
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Notes");
			}
		}
		public static string FolderButtonText
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Folder");
			}
		}
		public static string ShortcutButtonText
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Shortcut");
			}
		}
		public static string JournalButtonText
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Journal");
			}
		}
		public static string PanelActionsHeaderText
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "\"{0}\" Tasks");
			}
		}
		public static string PanelActionsCategoryName
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "PanelActions");
			}
		}
		public static string CreateSectionHeaderActionText
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add section header");
			}
		}
		public static string CreateHorizontalRuleActionText
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add horizontal rule");
			}
		}
		public static string CreateDockedPanelActionText
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add docked panel");
			}
		}
		public static string ButtonActionsHeaderText
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "\"{0}\" Button Properties");
			}
		}
		public static string ButtonActionsCategoryName
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "ButtonActions");
			}
		}
		public static string ButtonImageActionText
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Image");
			}
		}
		public static string ButtonSmallImageActionText
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Small Image");
			}
		}
		public static string ButtonTextActionText
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Text");
			}
		}
		public static string ButtonVisibleActionText
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Visible Button");
			}
		}
		public static string ResourceNotFoundMessage
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Resource not found: \"{0}\".");
			}
		}
		public static string CategorizedMenuItemText
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Categorized");
			}
		}
		public static string AlphabeticMenuItemText
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Alphabetic");
			}
		}
		public static string ResetValueMenuItemText
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Reset Value");
			}
		}
		public static string DescriptionMenuItemText
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Description");
			}
		}
		public static string VisualStyle
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "VisualStyle");
			}
		}
		public static string NewLinkText
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Command Link");
			}
		}
		public static string InsertIndexOutOfRange
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Index to insert at is out of range.");
			}
		}
		public static string CannotCreatePainter
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot create custom painter: {0}");
			}
		}
		public static string CannotCreateColors
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot create custom colors: {0}");
			}
		}
		public static string DsgnCalviNixCaption
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "CalviNix");
			}
		}
		public static string OutlookButtonsCategoryName
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "OutlookButtons");
			}
		}
		public static string CustomButtonText
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "New button");
			}
		}
		public static string EnableSmartDesigner
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Enable Smart Designer");
			}
		}
		public static string AddPage
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add page");
			}
		}
		public static string AddTopicPageTip
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add topic page");
			}
		}
		public static string EditPages
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit pages");
			}
		}
		public static string EditTopicPagesTip
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit the collection of topic pages");
			}
		}
		public static string AddTopicLink
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add topic link");
			}
		}
		public static string EditTopicBarAppearanceLayoutTip
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit topic bar appearance and layout");
			}
		}
		public static string EditTopicBarMiscTip
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit miscellaneous topic bar properties");
			}
		}
		public static string AddTabPageTip
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add tab page");
			}
		}
		public static string EditTabPagesTip
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit the collection of tab pages");
			}
		}
		public static string EditTabAreaTip
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit tabs area properties");
			}
		}
		public static string EditTabAppearanceTip
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit docking tab appearance");
			}
		}
		public static string EditTabBehaviorTip
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit docking tab behavior");
			}
		}
		public static string EditTabPageTip
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit tab page properties");
			}
		}
		public static string AddCmdLinkTip
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add new command link/command");
			}
		}
		public static string AddCmdLinksTip
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit command links");
			}
		}
		public static string EditMainMenuAppearanceTip
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit main menu appearance");
			}
		}
		public static string EditMainMenuMiscTip
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit miscellaneous main menu properties");
			}
		}
		public static string AddNavButtonTip
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add button and corresponding panel");
			}
		}
		public static string AddNavButtonActionText
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add button:");
			}
		}
		public static string AddOutPageToolbarTip
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add page with toolbar");
			}
		}
		public static string AddOutPageBlankTip
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add blank page");
			}
		}
		public static string EditOutBarAppearanceLayoutTip
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit outbar appearance and layout");
			}
		}
		public static string EditOutBarMiscTip
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit miscellaneous outbar properties");
			}
		}
		public static string EditOutPagesTip
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit the collection of outbar pages");
			}
		}
		public static string EditToolBarAppearanceTip
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit toolbar appearance");
			}
		}
		public static string EditToolBarLayoutTip
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit toolbar layout");
			}
		}
		public static string EditToolBarMiscTip
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit miscellaneous toolbar properties");
			}
		}
		public static string ChangeCmdLinkTextTrans
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Change CalviNixLink text");
			}
		}
		public static string EditCmdPropsTip
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit command properties");
			}
		}
		public static string EditMenuAppearanceTip
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit menu appearance");
			}
		}
		public static string EditMenuSideCaptionTip
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit side caption properties");
			}
		}
		public static string InsertCmdLinkTip
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Insert command link");
			}
		}
		public static string DeleteCmdLinkTip
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Delete command link");
			}
		}
		public static string EditCmdLinkPropsTip
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit command link");
			}
		}
		public static string ChangeLinkedCmdTip
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Change linked command");
			}
		}
		public static string EditNavBtnPropsTip
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit button properties");
			}
		}
		public static string EditOutPagePropsTip
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit outbar page properties");
			}
		}
		public static string ClickToEditText
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Click to edit text");
			}
		}
		public static string ClickToSwitchPage
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Click to switch to this page");
			}
		}
		public static string EditTopicLinkAppearanceTip
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit topic link appearance");
			}
		}
		public static string DeleteTopicLinkTip
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Delete topic link");
			}
		}
		public static string EditTopicPageAppearanceTip
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit topic page appearance");
			}
		}
		public static string DeleteTopicPageTip
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Delete topic page");
			}
		}
		public static string EditNavBarAppearanceLayoutTip
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit navigation bar appearance and layout");
			}
		}
		public static string EditNavBarMiscTip
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit miscellaneous navigation bar properties");
			}
		}
		public static string AddNavBarOutlookBtnTip
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Add a predefined outlook style button");
			}
		}
		public static string NavBarButtonPropsCaptionFmt
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "C1NavBarButton {0} - Properties");
			}
		}
		public static string TopicLinkPropsCaptionFmt
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "C1TopicLink {0} - Properties");
			}
		}
		public static string TopicPagePropsCaptionFmt
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "C1TopicPage {0} - Properties");
			}
		}
		public static string StandardCommandItemFile
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&File");
			}
		}
		public static string StandardCommandItemNew
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&New");
			}
		}
		public static string StandardCommandItemOpen
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Open");
			}
		}
		public static string StandardCommandItemClose
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Close");
			}
		}
		public static string StandardCommandItemSave
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Save");
			}
		}
		public static string StandardCommandItemSaveAs
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Save &as...");
			}
		}
		public static string StandardCommandItemSaveAll
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Save all");
			}
		}
		public static string StandardCommandItemPrint
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Print...");
			}
		}
		public static string StandardCommandItemExit
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "E&xit");
			}
		}
		public static string StandardCommandItemEdit
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Edit");
			}
		}
		public static string StandardCommandItemCut
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cu&t");
			}
		}
		public static string StandardCommandItemCopy
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Copy");
			}
		}
		public static string StandardCommandItemPaste
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Paste");
			}
		}
		public static string StandardCommandItemSelectAll
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Select all");
			}
		}
		public static string StandardCommandItemUndo
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Undo");
			}
		}
		public static string StandardCommandItemDelete
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Delete");
			}
		}
		public static string StandardCommandItemSearch
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Search");
			}
		}
		public static string StandardCommandItemFind
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Find");
			}
		}
		public static string StandardCommandItemFindNext
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "FindNext");
			}
		}
		public static string StandardCommandItemReplace
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Replace");
			}
		}
		public static string StandardCommandItemGoTo
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Go to...");
			}
		}
		public static string StandardCommandItemFormat
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Format");
			}
		}
		public static string StandardCommandItemBold
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Bold");
			}
		}
		public static string StandardCommandItemItalic
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Italic");
			}
		}
		public static string StandardCommandItemUnderline
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Underline");
			}
		}
		public static string StandardCommandItemStrikeOut
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "StrikeOut");
			}
		}
		public static string StandardCommandItemAlignLeft
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Align left");
			}
		}
		public static string StandardCommandItemAlignCenter
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Align Center");
			}
		}
		public static string StandardCommandItemAlignRight
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Align Right");
			}
		}
		public static string StandardCommandItemAlignFull
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Align Full");
			}
		}
		public static string StandardCommandItemWindow
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Window");
			}
		}
		public static string StandardCommandItemCloseWindow
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Close window");
			}
		}
		public static string StandardCommandItemCascade
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cascade");
			}
		}
		public static string StandardCommandItemTileHorz
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Tile Horizontal");
			}
		}
		public static string StandardCommandItemTileVert
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Tile Vertical");
			}
		}
		public static string StandardCommandItemMinimizeAll
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Minimize All");
			}
		}
		public static string StandardCommandItemArrange
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Arrange");
			}
		}
		public static string StandardCommandItemHelp
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Help");
			}
		}
		public static string StandardCommandItemContents
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Contents");
			}
		}
		public static string StandardCommandItemTopicSearch
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Topic Search");
			}
		}
		public static string StandardCommandItemRegister
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Register");
			}
		}
		public static string StandardCommandItemHomePage
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Home page");
			}
		}
		public static string StandardCommandItemAbout
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&About");
			}
		}
		public static string StandardCommandItemDataSet
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Dataset");
			}
		}
		public static string StandardCommandItemFirst
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "First");
			}
		}
		public static string StandardCommandItemPrior
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Prior");
			}
		}
		public static string StandardCommandItemNext
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Next");
			}
		}
		public static string StandardCommandItemLast
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Last");
			}
		}
		public static string StandardCommandItemInsert
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Insert");
			}
		}
		public static string StandardCommandItemDelete2
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Delete");
			}
		}
		public static string StandardCommandItemEdit2
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Edit");
			}
		}
		public static string StandardCommandItemPost
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Post");
			}
		}
		public static string StandardCommandItemCancel
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cancel");
			}
		}
		public static string StandardCommandItemRefresh
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Refresh");
			}
		}
		public static string MainFloatieOpenButtonToolTipText
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Open the main menu");
			}
		}
		public static string MainFloatieCloseButtonToolTipText
		{
			get
			{
				return C1.Win.Localization.StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Close the main menu");
			}
		}
	}
}
