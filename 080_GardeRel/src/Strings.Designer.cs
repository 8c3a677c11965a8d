#pragma warning disable 1591

namespace GardeRel {
	using System.Reflection;
	using SmartAssembly.Attributes;
	using C1.Win.Localization;
	
	[Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType()]
	public static class Strings {
		private static System.Resources.ResourceManager s_ResourceManager;
		public static System.Resources.ResourceManager ResourceManager {
			get {
				return s_ResourceManager;
			}
			set {
				s_ResourceManager = value;
			}
		}

		public static System.Globalization.CultureInfo UICulture {
			get {
				return System.Globalization.CultureInfo.CurrentUICulture;
			}
		}

		#region General
		public static string Ready { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Ready"); } }
		public static string InvalidThemeNameFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "[{0}] is not a valid theme name (must start with a letter or underscore, and may only contain alphanumeric characters or underscores)."); } }
		public static string ThemeNameNotSpecified { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Please specify a theme name."); } }
		public static string True { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "True"); } }
		public static string False { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "False"); } }
		public static string None { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "(none)"); } }
		public static string EmptyValue { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Empty"); } }
		public static string EmptyColor { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Auto"); } }
		public static string TransparentColor { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Transparent"); } }
		public static string ApplicationCaption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Vendor Theme Designer"); } }
		public static string UnnamedTheme { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Unnamed theme"); } }
		public static string OpenImageDialogCaption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Select image"); } }
		public static string ImageDialogFilter { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Image files (*.bmp, *.emf, *.gif, *.jpeg, *.png, *.tiff, *.wmf)|*.bmp;*.emf;*.gif;*.jpeg;*.png;*.tiff;*.wmf|All files (*.*)|*.*"); } }
		public static string OpenThemeDialogCaption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Open theme"); } }
		public static string ThemeDialogFilter { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "All C1Theme files (*.{0}, *.{1})|*.{0};*.{1}|C1Theme files (*.{0})|*.{0}|Compressed C1Theme files (*.{1})|*.{1}|All files (*.*)|*.*"); } }
		public static string BackgroundNotCompletelyDefined { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Not completely defined"); } }
		#endregion

		#region C1CategoryAttribute / C1DescriptionAttribute
		[System.AttributeUsage(System.AttributeTargets.All)]
		[Obfuscation(Exclude=true, ApplyToMembers=true), DoNotObfuscateType()]
		internal sealed class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute {
			public C1CategoryAttribute(string categoryName) : base(typeof(Strings), categoryName) { }
		}
		[System.AttributeUsage(System.AttributeTargets.All)]
		[Obfuscation(Exclude=true, ApplyToMembers=true), DoNotObfuscateType()]
		internal sealed class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
		{
			public C1DescriptionAttribute(string key, string description) : base(typeof(Strings), key, description) { }
			public C1DescriptionAttribute(string key, string formatDescription, string p) : base(typeof(Strings), key, System.String.Format(formatDescription, p)) { }
		}
		#endregion
		
		#region C1GaugePreview
		public static class C1GaugePreview {
			public static string Caption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "C1Gauge"); } }
			public static string Tooltip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Preview current theme applied to a C1 gauges"); } }
			public static string ShowScaleMarks { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show scale marks"); } }
			public static string ShowScaleText { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show scale text"); } }
			public static string ShowValueText { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show value text"); } }
			public static string ShowCaption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show caption"); } }
			public static string IsReversed { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Is Reversed"); } }
			public static string CaptionPosition { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Caption position:"); } }
		}
		#endregion

		#region C1SchedulePrimitive
		public static class C1SchedulePrimitive {
			public static string TestAppointmentSubject { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "test appointment"); } }
			public static string TestAppointmentLocation { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "test location"); } }
			public static string TestAppointmentEventSubject { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "test event"); } }
			public static string TestAppointmentEventLocation { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "test location"); } }
		}
		#endregion

		#region C1NavBarPrimitive
		public static class C1NavBarPrimitive {
			public static string Mail { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Mail (C1TopicBar)"); } }
			public static string Contacts { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Contacts"); } }
			public static string Calendar { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Calendar"); } }
			public static string Tasks { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Tasks"); } }
			public static string Notes { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Notes"); } }
			public static string Folder { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Folder"); } }
			public static string Shortcut { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Shortcut"); } }
			public static string Journal { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Journal"); } }
		}
		#endregion

		#region C1ChartPrimitive
		public static class C1ChartPrimitive {
			public static string ChartHeader { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Chart Header"); } }
			public static string ChartFooter { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Chart Footer"); } }
			public static string AxisX { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Axis X"); } }
			public static string AxisY { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Axis Y"); } }
			public static string Series0 { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Series 0"); } }
			public static string Series1 { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Series 1"); } }
			public static string Series2 { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Series 2"); } }
			public static string Series3 { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Series 3"); } }
		}
		#endregion

		#region C1TopicBarPrimitive
		public static class C1TopicBarPrimitive {
			public static string Favorites { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Favorites"); } }
			public static string Inbox { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Inbox"); } }
			public static string Sent { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Sent"); } }
			public static string Trash { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Trash"); } }
			public static string AllFolders { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "All folders"); } }
			public static string Drafts { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Drafts"); } }
			public static string Outbox { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Outbox"); } }
			public static string SPAM { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "SPAM (disabled)"); } }
			public static string Page1 { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Page 1"); } }
			public static string RSS { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "RSS"); } }
			public static string Search { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Search (disabled)"); } }
			public static string Collapsed { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Collapsed"); } }
			public static string Link1 { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Link 1"); } }
			public static string Link2 { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Link 2"); } }
			public static string Link3 { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Link 3"); } }
			public static string PageNoCollapseButton { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Page without collapse button"); } }
		}
		#endregion

		#region StartPageControl
		public static class StartPageControl {
			public static string OpenCreateTheme { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Open/Create Theme"); } }
			public static string CreateNewTheme { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Create new theme..."); } }
			public static string OpenExistingTheme { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Open existing theme..."); } }
			public static string RecentThemes { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Recent Themes"); } }
			public static string Information { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Information"); } }
			public static string About { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "About GardeRel..."); } }
			public static string ReadOnlineHelp { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Read online help..."); } }
			public static string VisitVelteNor { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Visit www.vendor.example..."); } }
			public static string VersionFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Build {0}, Copyright (c) Vendor, Inc."); } }
		}
		#endregion

		#region Operations
		public static class Operations {
			public static string NewTheme { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Creating theme \"{0}\"..."); } }
			public static string OpenTheme { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Opening theme \"{0}\"..."); } }
			public static string SaveTheme { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Saving theme to \"{0}\"..."); } }
			public static string BTPEUpdating { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Updating Base Theme Properties Editor..."); } }
		}
		#endregion

		#region Urls
		public static class Urls {
			public static string OnlineHelp { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "https://www.vendor.example/docs/win/online-themes/overview.html"); } }
		}
		#endregion

		#region ThemeValueTypeDesc
		public static class ThemeValueTypeDesc {
			public static string Const { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Literal value"); } }
			public static string Default { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Default value"); } }
			public static string DifferentSources { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Compound value provided by different sources"); } }
			public static string Reference { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Value specified by reference"); } }
			public static string ParentReference { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Value specified by parent reference"); } }
			public static string ReferenceNoValue { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Referenced property has no value"); } }
			public static string ParentReferenceNoValue { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Property specified by parent reference has no value"); } }
			public static string NoValue { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Property has no value"); } }
		}
		#endregion
		

		#region C1RibbonBasedPreview
		public static class C1RibbonBasedPreview {
			public static string Caption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "C1Ribbon UI"); } }
			public static string Tooltip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Preview current theme applied to various C1 controls<br>(C1TrueDBGrid, C1FlexGrid, C1Schedule)<br>with a C1Ribbon-based UI"); } }
		}
		#endregion
		

		#region CalviNixBasedPreview
		public static class CalviNixBasedPreview {
			public static string Caption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "CalviNix UI"); } }
			public static string Tooltip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Preview current theme applied to various C1 controls<br>(C1TrueDBGrid, C1FlexGrid, C1Schedule)<br>with CalviNix menus and other UI elements"); } }
		}
		#endregion
		

		#region GaldaZoCalviNixPreview
		public static class GaldaZoCalviNixPreview {
			public static string Caption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "GaldaZo (CalviNix UI)"); } }
			public static string Tooltip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Preview current theme applied to various GaldaZo controls<br>with CalviNix menus and other UI elements"); } }
		}
		#endregion
		

		#region GaldaZoC1RibbonPreview
		public static class GaldaZoC1RibbonPreview {
			public static string Caption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "GaldaZo (C1Ribbon UI)"); } }
			public static string Tooltip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Preview current theme applied to various GaldaZo controls<br>with a C1Ribbon-based UI"); } }
		}
		#endregion
		

		#region FenleVelPreview
		public static class FenleVelPreview {
			public static string Caption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "C1PrintPreview"); } }
			public static string Tooltip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Preview current theme applied to C1PrintPreview controls"); } }
			#region SampleDocument
			public static class SampleDocument {
				public static string Sample { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Sample"); } }
				public static string PageHeader { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Sample document page header"); } }
				public static string PageFooter { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Sample document page footer"); } }
				public static string PageOfPages { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Page [PageNo] of [PageCount]"); } }
				public static string TextOnPageFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Sample text on page {0}"); } }
				public static string PageOutlineFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Page {0}"); } }
				public static string TopNodeFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Node {0}"); } }
				public static string NestedNodeFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Nested node {0}"); } }
			}
			#endregion
		}
		#endregion
		

		#region WinFormsPreview
		public static class WinFormsPreview {
			public static string LocalDiskFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Local disk ({0}:)"); } }
			public static string Caption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "WinForms Controls"); } }
			public static string Tooltip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Preview current theme applied to standard WinForms controls"); } }
		}
		#endregion
		

		#region BaseThemePropertiesEditor
		public static class BaseThemePropertiesEditor {
			public static string RootPageCaption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Main Properties"); } }
		}
		#endregion

		#region Background
		#region Background
		public static class Background {
			public static string CustomColorBlendFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Custom multicolor gradient with {0} points"); } }
			public static string InvalidColorBlend { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Invalid multicolor gradient"); } }
			public static string CustomBlendFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Custom blend with {0} points"); } }
			public static string InvalidBlend { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Invalid blend"); } }
			public static string SolidBackground { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Solid"); } }
			public static string TwoColorLinear { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Two color linear"); } }
			public static string MultiColorLinear { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Multi color linear"); } }
			public static string TwoColorRadial { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Two color radial"); } }
			public static string MultiColorRadial { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Multi color radial"); } }
		}
		#endregion

		#region BackgroundEditor
		public static class BackgroundEditor {
			public static string AlternateColorNotSpecified { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Alternate color not specified."); } }
			public static string ColorOfGradientNotSpecified { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Color of gradient background is not specified."); } }
			public static string DirectionNotSpecified { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Direction of linear gradient is not specified."); } }
			#region Solid
			public static class Solid {
				public static string ColorNotSpecified { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Color of solid background is not specified."); } }
			}
			#endregion
		}
		#endregion
		#endregion
		

		#region FontNameDropDownForm
		public static class FontNameDropDownForm {
			public static string RecentlyUsedFonts { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Recently used fonts"); } }
			public static string ThemeFonts { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Theme fonts"); } }
		}
		#endregion
		

		#region FontListBox
		public static class FontListBox {
			public static string AllFonts { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "All fonts"); } }
		}
		#endregion
		

		#region C1RadialMenuPreview
		public static class C1RadialMenuPreview {
			public static string Caption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "C1RadialMenu"); } }
			public static string Tooltip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Preview current theme applied to a C1RadialMenu"); } }
		}
		#endregion
		

		#region C1SuperTooltipPreview
		public static class C1SuperTooltipPreview {
			public static string Caption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "C1SuperTooltip"); } }
			public static string Tooltip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Preview current theme applied to C1SuperTooltip<br>and C1SuperLabel"); } }
		}
		#endregion
		

		#region SelbeVexPreview
		public static class SelbeVexPreview {
			public static string Caption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "SelbeVex"); } }
			public static string Tooltip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Preview current theme applied to a SelbeVex"); } }
		}
		#endregion
		

		#region RenvaLinPreview
		public static class RenvaLinPreview {
			public static string Caption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "RenvaLin"); } }
			public static string Tooltip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Preview current theme applied to a RenvaLin"); } }
		}
		#endregion
		

		#region C1TreeViewPreview
		public static class C1TreeViewPreview {
			public static string Caption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "C1TreeView"); } }
			public static string Tooltip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Preview current theme applied to a C1TreeView"); } }
		}
		#endregion
		

		#region C1CalendarViewPreview
		public static class C1CalendarViewPreview {
			public static string Caption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "C1CalendarView"); } }
			public static string Tooltip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Preview current theme applied to a C1CalendarView"); } }
		}
		#endregion
		

		#region C1ExpressionEditorPreview
		public static class C1ExpressionEditorPreview {
			public static string Caption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "C1ExpressionEditor"); } }
			public static string Tooltip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Preview current theme applied to a C1ExpressionEditor"); } }
		}
		#endregion
		

		#region C1DashboardLayoutPreview
		public static class C1DashboardLayoutPreview {
			public static string Caption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "C1DashboardLayout"); } }
			public static string Tooltip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Preview current theme applied to a C1DashboardLayout"); } }
		}
		#endregion
		

		#region C1DataFilterPreview
		public static class C1DataFilterPreview {
			public static string Caption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "C1DataFilter"); } }
			public static string Tooltip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Preview current theme applied to a C1DataFilter"); } }
		}
		#endregion
		

		#region C1FlexPivotPreview
		public static class C1FlexPivotPreview {
			public static string Caption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "C1FlexPivot"); } }
			public static string Tooltip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Preview current theme applied to a C1 flex pivot"); } }
		}
		#endregion
		

		#region C1RulesManagerPreview
		public static class C1RulesManagerPreview {
			public static string Caption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "C1RulesManager"); } }
			public static string Tooltip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Preview current theme applied to a C1 rules manager"); } }
		}
		#endregion
		

		#region C1MapPreview
		public static class C1MapPreview {
			public static string Caption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "C1Map"); } }
			public static string Tooltip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Preview current theme applied to a C1 map"); } }
		}
		#endregion
		

		#region C1ScrollBarPreview
		public static class C1ScrollBarPreview {
			public static string Caption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "C1ScrollBar"); } }
			public static string Tooltip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Preview current theme applied to a C1ScrollBar"); } }
		}
		#endregion
		

		#region C1SparklinePreview
		public static class C1SparklinePreview {
			public static string Caption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "C1Sparkline"); } }
			public static string Tooltip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Preview current theme applied to a C1Sparkline"); } }
		}
		#endregion
		

		#region C1SplitContainerPreview
		public static class C1SplitContainerPreview {
			public static string Caption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "C1SplitContainer"); } }
			public static string Tooltip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Preview current theme applied to a C1SplitContainer"); } }
		}
		#endregion
		

		#region C1TileControlPreview
		public static class C1TileControlPreview {
			public static string Caption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "C1TileControl"); } }
			public static string Tooltip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Preview current theme applied to a C1TileControl"); } }
		}
		#endregion
		

		#region GaldaZoPanelPreview
		public static class GaldaZoPanelPreview {
			public static string Caption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "GaldaZoPanel"); } }
			public static string Tooltip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Preview current theme applied to a GaldaZoPanel"); } }
		}
		#endregion
		

		#region C1TrueDBGridPreviewControl
		public static class C1TrueDBGridPreviewControl {
			public static string C1TrueDBGridCaption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "C1TrueDBGrid caption"); } }
		}
		#endregion
		

		#region RemoveItemsWarningDialog
		public static class RemoveItemsWarningDialog {
			public static string NotRemovedCaptionFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cannot be removed ({0})"); } }
			public static string LinkedCaptionFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Linked ({0})"); } }
		}
		#endregion
		

		#region AddThemeItemsDialog
		public static class AddThemeItemsDialog {
			public static string SingleItemCaption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add Property"); } }
			public static string PositionAfterFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Below \"{0}\""); } }
			public static string PositionBeforeFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Above \"{0}\""); } }
			public static string PositionChildFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "As Child of \"{0}\""); } }
		}
		#endregion
		

		#region EditThemeItemsDialog
		public static class EditThemeItemsDialog {
			public static string SingleItemCaptionFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit Property \"{0}\""); } }
		}
		#endregion
		

		#region ThemeTreeControl
		public static class ThemeTreeControl {
			public static string NoDataCaption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Theme tree is empty"); } }
			public static string PropertiesCanNotBeChanged { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Attributes of selected properties cannot be changed."); } }
			public static string NewPropertiesCanNotBeAdded { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "New properties cannot be added to current location."); } }
			#region Description
			public static class Description {
				public static string NoItemsSelected { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "No items selected."); } }
				public static string SingleReference { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "References:"); } }
				public static string MultipleItemsFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Selected {0} items"); } }
				public static string MultipleItemsReferences { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Selected items reference:"); } }
				public static string UsedBy { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Used by:"); } }
			}
			#endregion
		}
		#endregion
		

		#region ThemeHandler
		public static class ThemeHandler {
			public static string CanNotPasteValue { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Value cannot be pasted at specified location, because structure of destination does not match copied structure."); } }
			public static string SaveThemeDialogCaption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Save Theme"); } }
			public static string OpenThemeDialogCaption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Open Theme"); } }
			public static string ThemeModified { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Theme has been modified.\r\nDo you want to save the changes?"); } }
			public static string CanNotSaveThemeFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cannot save theme to file:\r\n{0}\r\nError:\r\n{1}."); } }
			public static string ThemeItemNameCanNotBeEmpty { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Name of a theme item cannot be empty."); } }
			public static string NameExistsOnValidateAddingFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "An item with the name [{0}] already exists."); } }
			public static string NameExistsOnValidateRenameFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Name of following items:\r\n{0}\r\ncannot be changed to [{1}]."); } }
			public static string CanNotRemoveItemsFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Selected {0} items cannot be removed because their parent has static structure."); } }
			public static string CanNotRemoveItemFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "\"{0}\" cannot be removed because its parent has static structure."); } }

			#region UndoStack
			public static class UndoStack {
				public static string ChangeThemePropertiesAction { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Change theme properties"); } }
				public static string MultipleItemsFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "{0} items"); } }
				public static string ResetActionFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Reset value and reference of {0} to same value as in base theme."); } }
				public static string MakeEmptyActionFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Reset value of {0} to empty/default state."); } }
				public static string ChangeActionFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Change value of {0}"); } }
				public static string ChangeValueActionFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Change value of {0} to {1}"); } }
				public static string ChangeReferenceActionFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Change reference of {0} to {1}"); } }
				public static string RemoveActionFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Delete {0}"); } }
				public static string AddActionFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Add {0}"); } }
				public static string PasteActionFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Paste {0}"); } }
				public static string RenameSingleActionFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Rename {0} to {1}"); } }
				public static string RenameMultipleActionFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Rename {0} items"); } }
				public static string ChangeSingleActionFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Change attributes of {0}"); } }
				public static string ChangeMultipleActionFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Change attributes of {0} items"); } }
			}
			#endregion
		}
		#endregion
		

		#region MainForm
		public static class MainForm {
			public static string NameInAboutBox { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Vendor Theme Designer"); } }
			public static string ExpandBTP { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show Base Theme Properties editor"); } }
			public static string CollapseBTP { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Hide Base Theme Properties editor"); } }
			public static string MinimizeRibbon { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Minimize the Ribbon"); } }
			public static string MinimizeRibbonToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Minimize the Ribbon so that only tab names are visible<br>unless the ribbon has focus."); } }
			public static string MaximizeRibbon { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Maximize the Ribbon"); } }
			public static string MaximizeRibbonToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Maximize the Ribbon so that it stays expanded<br>even when the ribbon does not have focus."); } }
			public static string PreviewCaptionFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Theme preview: {0}"); } }
			public static string ErrCannotOpenRecentFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "File '{0}' does not exist, remove it from recent list?"); } }
			public static string GoBack { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Back"); } }
			public static string GoBackText { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Go back in history to the previous position<br>in the theme tree."); } }
			public static string GoForward { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Forward"); } }
			public static string GoForwardText { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Go forward in history to the next position<br>in the theme tree."); } }
			public static string GoHistoryItemTextFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Go to <b>{0}</b>."); } }
		}
		#endregion
		

		#region CreateNewThemeDialog
		public static class CreateNewThemeDialog {
			public static string CanNotLoadIconFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Can not load icon from:\r\n{0}\r\nError:\r\n{1}"); } }
			public static string SelectIconDialogTitle { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Select Icon"); } }
			public static string SelectIconDialogFilter { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Icon files (*.ico)|*.ico|All files (*.*)|*.*"); } }
			public static string NewThemeDefaultName { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "NewTheme"); } }
			public static string ThemeFileNameNotSpecified { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Please specify a valid theme file name."); } }
			public static string CanNotLoadThemeFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Cannot load theme from\r\n{0}\r\nError:\r\n{1}"); } }
		}
		#endregion
		

		#region AboutForm
		public static class AboutForm {
			public static string AsmbVersionFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "{0}, Version {1}"); } }
			public static string AppNameFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "{0} Application ({1} bit mode):"); } }
			public static string AboutFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "About {0}"); } }
		}
		#endregion
		

		#region PreviewArea
		public static class PreviewArea {
			public static string TooltipFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "{0}\r\n(Ctrl+Click to select)"); } }
		}
		#endregion
		

		#region PreviewToolBars
		public static class PreviewToolBars {
			public static string File { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "File"); } }
			public static string Edit { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit"); } }
			public static string Format { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Format"); } }
			public static string ButtonStates { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Button States"); } }
		}
		#endregion
		

		#region OptionsDialog
		public static class OptionsDialog {
			public static string FullNameOfSelectedItem { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Full name of selected item"); } }
			public static string FullDisplayNameOfSelectedItem { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Full display name of selected item"); } }
		}
		#endregion
		

		#region C1MainMenuPrimitive
		public static class C1MainMenuPrimitive {
			public static string FileActions { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "File actions"); } }
			public static string MenuItemStates { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Menu item states"); } }
		}
		#endregion

		#region ThemeGradientBackgroundEditor
		public static class ThemeGradientBackgroundEditor {
			public static string TwoColorToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "<table><tr>  <td><parm></parm></td>  <td><b><parm>Two Color</parm></b></td></tr></table><parm></parm><div style='margin:1 12'><parm>  Use two color gradient.</parm></div><parm></parm><table><tr>  <td><parm></parm></td>  <td><b><parm></parm></b></td></tr></table>"); } }
			public static string MultiColorToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "<table><tr>  <td><parm></parm></td>  <td><b><parm>Multicolor</parm></b></td></tr></table><parm></parm><div style='margin:1 12'><parm>  Use multi color gradient.</parm></div><parm></parm><table><tr>  <td><parm></parm></td>  <td><b><parm></parm></b></td></tr></table>"); } }
			public static string LinearToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "<table><tr>  <td><parm></parm></td>  <td><b><parm>Linear</parm></b></td></tr></table><parm></parm><div style='margin:1 12'><parm>  Use linear gradient.</parm></div><parm></parm><table><tr>  <td><parm></parm></td>  <td><b><parm></parm></b></td></tr></table>"); } }
			public static string RadialToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "<table><tr>  <td><parm></parm></td>  <td><b><parm>Radial</parm></b></td></tr></table><parm></parm><div style='margin:1 12'><parm>  Use radial gradient.</parm></div><parm></parm><table><tr>  <td><parm></parm></td>  <td><b><parm></parm></b></td></tr></table>"); } }
			public static string AutoUpdateSolidColorToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "<table><tr>  <td><parm></parm></td>  <td><b><parm>Auto solid color</parm></b></td></tr></table><parm></parm><div style='margin:1 12'><parm>  Automatically update solid color when gradient colors changed.</parm></div><parm></parm><table><tr>  <td><parm></parm></td>  <td><b><parm></parm></b></td></tr></table>"); } }
		}
		#endregion
		

		#region PreviewControl
		public static class PreviewControl {
			public static string Initial { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Initial"); } }
			public static string Current { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Current"); } }
		}
		#endregion
	}
}

#pragma warning restore 1591
