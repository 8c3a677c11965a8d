using System.Reflection;

namespace C1.Win.C1Ribbon.Design
{
	/// <summary>
	/// Specifies preset images.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum LargePresetImage
	{
		/// <summary>
		/// Represents no image.
		/// </summary>
		None = 0,
		/// <summary>
		/// AcceptChanges
		/// </summary>
		AcceptChanges,
		/// <summary>
		/// AccessBackEnd
		/// </summary>
		AccessBackEnd,
		/// <summary>
		/// ActualSize
		/// </summary>
		ActualSize,
		/// <summary>
		/// AddressBook
		/// </summary>
		AddressBook,
		/// <summary>
		/// Align
		/// </summary>
		Align,
		/// <summary>
		/// Arrange
		/// </summary>
		Arrange,
		/// <summary>
		/// ArrowRight
		/// </summary>
		ArrowRight,
		/// <summary>
		/// Attachment
		/// </summary>
		Attachment,
		/// <summary>
		/// AutoFit
		/// </summary>
		AutoFit,
		/// <summary>
		/// AutoSum
		/// </summary>
		AutoSum,
		/// <summary>
		/// Background
		/// </summary>
		Background,
		/// <summary>
		/// Backup
		/// </summary>
		Backup,
		/// <summary>
		/// Barcode
		/// </summary>
		Barcode,
		/// <summary>
		/// Bitmap
		/// </summary>
		Bitmap,
		/// <summary>
		/// BlankPage
		/// </summary>
		BlankPage,
		/// <summary>
		/// Blog
		/// </summary>
		Blog,
		/// <summary>
		/// Book
		/// </summary>
		Book,
		/// <summary>
		/// Bookmark
		/// </summary>
		Bookmark,
		/// <summary>
		/// BringToFront
		/// </summary>
		BringToFront,
		/// <summary>
		/// BrowseStop
		/// </summary>
		BrowseStop,
		/// <summary>
		/// Brush
		/// </summary>
		Brush,
		/// <summary>
		/// Cab1
		/// </summary>
		Cab1,
		/// <summary>
		/// Cab2
		/// </summary>
		Cab2,
		/// <summary>
		/// Calculation
		/// </summary>
		Calculation,
		/// <summary>
		/// Cancel1
		/// </summary>
		Cancel1,
		/// <summary>
		/// Cancel2
		/// </summary>
		Cancel2,
		/// <summary>
		/// CD
		/// </summary>
		CD,
		/// <summary>
		/// CDMusic
		/// </summary>
		CDMusic,
		/// <summary>
		/// CellStyles
		/// </summary>
		CellStyles,
		/// <summary>
		/// Certificate
		/// </summary>
		Certificate,
		/// <summary>
		/// Chart
		/// </summary>
		Chart,
		/// <summary>
		/// ChartArea
		/// </summary>
		ChartArea,
		/// <summary>
		/// ChartBar
		/// </summary>
		ChartBar,
		/// <summary>
		/// ChartLine
		/// </summary>
		ChartLine,
		/// <summary>
		/// ChartPie
		/// </summary>
		ChartPie,
		/// <summary>
		/// CheckNames
		/// </summary>
		CheckNames,
		/// <summary>
		/// ClipArt
		/// </summary>
		ClipArt,
		/// <summary>
		/// Clock
		/// </summary>
		Clock,
		/// <summary>
		/// Close1
		/// </summary>
		Close1,
		/// <summary>
		/// Close2
		/// </summary>
		Close2,
		/// <summary>
		/// CloseAllItems
		/// </summary>
		CloseAllItems,
		/// <summary>
		/// ColorGallery1
		/// </summary>
		ColorGallery1,
		/// <summary>
		/// ColorGallery2
		/// </summary>
		ColorGallery2,
		/// <summary>
		/// Colors
		/// </summary>
		Colors,
		/// <summary>
		/// Columns
		/// </summary>
		Columns,
		/// <summary>
		/// CombineRevisions
		/// </summary>
		CombineRevisions,
		/// <summary>
		/// Compare
		/// </summary>
		Compare,
		/// <summary>
		/// CompareVersions
		/// </summary>
		CompareVersions,
		/// <summary>
		/// CompleteOK1
		/// </summary>
		CompleteOK1,
		/// <summary>
		/// CompleteOK2
		/// </summary>
		CompleteOK2,
		/// <summary>
		/// Component
		/// </summary>
		Component,
		/// <summary>
		/// Computer
		/// </summary>
		Computer,
		/// <summary>
		/// ConditionalFormatting
		/// </summary>
		ConditionalFormatting,
		/// <summary>
		/// Consolidate
		/// </summary>
		Consolidate,
		/// <summary>
		/// ConvertToText
		/// </summary>
		ConvertToText,
		/// <summary>
		/// Copy
		/// </summary>
		Copy,
		/// <summary>
		/// CoverPage
		/// </summary>
		CoverPage,
		/// <summary>
		/// CreateWorkspace
		/// </summary>
		CreateWorkspace,
		/// <summary>
		/// Crop
		/// </summary>
		Crop,
		/// <summary>
		/// CrossReference
		/// </summary>
		CrossReference,
		/// <summary>
		/// CustomViews
		/// </summary>
		CustomViews,
		/// <summary>
		/// Cut
		/// </summary>
		Cut,
		/// <summary>
		/// Database
		/// </summary>
		Database,
		/// <summary>
		/// DatasheetView
		/// </summary>
		DatasheetView,
		/// <summary>
		/// Datatable
		/// </summary>
		Datatable,
		/// <summary>
		/// DataValidation
		/// </summary>
		DataValidation,
		/// <summary>
		/// DateAndTime
		/// </summary>
		DateAndTime,
		/// <summary>
		/// Delete
		/// </summary>
		Delete,
		/// <summary>
		/// DeleteCells
		/// </summary>
		DeleteCells,
		/// <summary>
		/// DeleteComment
		/// </summary>
		DeleteComment,
		/// <summary>
		/// DeleteTable
		/// </summary>
		DeleteTable,
		/// <summary>
		/// DesignMode
		/// </summary>
		DesignMode,
		/// <summary>
		/// Device
		/// </summary>
		Device,
		/// <summary>
		/// DigitalSignature
		/// </summary>
		DigitalSignature,
		/// <summary>
		/// DocumentFragment
		/// </summary>
		DocumentFragment,
		/// <summary>
		/// DocumentPanel
		/// </summary>
		DocumentPanel,
		/// <summary>
		/// Draft
		/// </summary>
		Draft,
		/// <summary>
		/// DrawTable
		/// </summary>
		DrawTable,
		/// <summary>
		/// Edit
		/// </summary>
		Edit,
		/// <summary>
		/// EditComment
		/// </summary>
		EditComment,
		/// <summary>
		/// Envelope1
		/// </summary>
		Envelope1,
		/// <summary>
		/// Envelope2
		/// </summary>
		Envelope2,
		/// <summary>
		/// Envelope3
		/// </summary>
		Envelope3,
		/// <summary>
		/// Equation
		/// </summary>
		Equation,
		/// <summary>
		/// Error
		/// </summary>
		Error,
		/// <summary>
		/// Event
		/// </summary>
		Event,
		/// <summary>
		/// ExistingConnections
		/// </summary>
		ExistingConnections,
		/// <summary>
		/// Export
		/// </summary>
		Export,
		/// <summary>
		/// Favorites
		/// </summary>
		Favorites,
		/// <summary>
		/// Filter
		/// </summary>
		Filter,
		/// <summary>
		/// Find
		/// </summary>
		Find,
		/// <summary>
		/// Finish
		/// </summary>
		Finish,
		/// <summary>
		/// FitToContents
		/// </summary>
		FitToContents,
		/// <summary>
		/// FolderClosed
		/// </summary>
		FolderClosed,
		/// <summary>
		/// FolderOpen
		/// </summary>
		FolderOpen,
		/// <summary>
		/// FollowUp
		/// </summary>
		FollowUp,
		/// <summary>
		/// Footer
		/// </summary>
		Footer,
		/// <summary>
		/// Form1
		/// </summary>
		Form1,
		/// <summary>
		/// Form2
		/// </summary>
		Form2,
		/// <summary>
		/// FormatAsTable
		/// </summary>
		FormatAsTable,
		/// <summary>
		/// FormatCells
		/// </summary>
		FormatCells,
		/// <summary>
		/// FormDesign
		/// </summary>
		FormDesign,
		/// <summary>
		/// Formula
		/// </summary>
		Formula,
		/// <summary>
		/// FreezePanes
		/// </summary>
		FreezePanes,
		/// <summary>
		/// FromDatabase
		/// </summary>
		FromDatabase,
		/// <summary>
		/// FromText
		/// </summary>
		FromText,
		/// <summary>
		/// FromWeb
		/// </summary>
		FromWeb,
		/// <summary>
		/// FullScreen
		/// </summary>
		FullScreen,
		/// <summary>
		/// FullScreenReading
		/// </summary>
		FullScreenReading,
		/// <summary>
		/// GanttLoadXml
		/// </summary>
		GanttLoadXml,
		/// <summary>
		/// GanttSaveXml
		/// </summary>
		GanttSaveXml,
		/// <summary>
		/// GanttGridColumns
		/// </summary>
		GanttGridColumns,
		/// <summary>
		/// GanttAddBlankRow
		/// </summary>
		GanttAddBlankRow,
		/// <summary>
		/// GanttAddTask
		/// </summary>
		GanttAddTask,
		/// <summary>
		/// GanttDeleteTask
		/// </summary>
		GanttDeleteTask,
		/// <summary>
		/// GanttTaskInfo
		/// </summary>
		GanttTaskInfo,
		/// <summary>
		/// GanttMoveUp
		/// </summary>
		GanttMoveUp,
		/// <summary>
		/// GanttMoveDown
		/// </summary>
		GanttMoveDown,
		/// <summary>
		/// GanttScrollToTask
		/// </summary>
		GanttScrollToTask,
		/// <summary>
		/// GanttResources
		/// </summary>
		GanttResources,
		/// <summary>
		/// GanttProjectInfo
		/// </summary>
		GanttProjectInfo,
		/// <summary>
		/// GanttWorkingTime
		/// </summary>
		GanttWorkingTime,
		/// <summary>
		/// GanttTimescale
		/// </summary>
		GanttTimescale,
		/// <summary>
		/// GanttBarStyles
		/// </summary>
		GanttBarStyles,
		/// <summary>
		/// Gears
		/// </summary>
		Gears,
		/// <summary>
		/// GraphBar
		/// </summary>
		GraphBar,
		/// <summary>
		/// GroupData
		/// </summary>
		GroupData,
		/// <summary>
		/// GroupObjects
		/// </summary>
		GroupObjects,
		/// <summary>
		/// Hand
		/// </summary>
		Hand,
		/// <summary>
		/// HardDrive
		/// </summary>
		HardDrive,
		/// <summary>
		/// Header
		/// </summary>
		Header,
		/// <summary>
		/// HeaderAndFooter
		/// </summary>
		HeaderAndFooter,
		/// <summary>
		/// Help1
		/// </summary>
		Help1,
		/// <summary>
		/// Help2
		/// </summary>
		Help2,
		/// <summary>
		/// History
		/// </summary>
		History,
		/// <summary>
		/// Home
		/// </summary>
		Home,
		/// <summary>
		/// HorizontalDirection
		/// </summary>
		HorizontalDirection,
		/// <summary>
		/// Hyperlink
		/// </summary>
		Hyperlink,
		/// <summary>
		/// Image
		/// </summary>
		Image,
		/// <summary>
		/// Import
		/// </summary>
		Import,
		/// <summary>
		/// Info1
		/// </summary>
		Info1,
		/// <summary>
		/// Info2
		/// </summary>
		Info2,
		/// <summary>
		/// InsertAbove
		/// </summary>
		InsertAbove,
		/// <summary>
		/// InsertBelow
		/// </summary>
		InsertBelow,
		/// <summary>
		/// InsertCaption
		/// </summary>
		InsertCaption,
		/// <summary>
		/// InsertCells
		/// </summary>
		InsertCells,
		/// <summary>
		/// InsertCitation
		/// </summary>
		InsertCitation,
		/// <summary>
		/// InsertFootnote
		/// </summary>
		InsertFootnote,
		/// <summary>
		/// InsertLeft
		/// </summary>
		InsertLeft,
		/// <summary>
		/// InsertObject
		/// </summary>
		InsertObject,
		/// <summary>
		/// InsertRight
		/// </summary>
		InsertRight,
		/// <summary>
		/// InspectDocument
		/// </summary>
		InspectDocument,
		/// <summary>
		/// Install
		/// </summary>
		Install,
		/// <summary>
		/// InternetFax
		/// </summary>
		InternetFax,
		/// <summary>
		/// KeyProtected
		/// </summary>
		KeyProtected,
		/// <summary>
		/// Keys
		/// </summary>
		Keys,
		/// <summary>
		/// Landscape
		/// </summary>
		Landscape,
		/// <summary>
		/// LayoutView
		/// </summary>
		LayoutView,
		/// <summary>
		/// LeftColumn
		/// </summary>
		LeftColumn,
		/// <summary>
		/// Macros
		/// </summary>
		Macros,
		/// <summary>
		/// Margins
		/// </summary>
		Margins,
		/// <summary>
		/// MarkAsFinal
		/// </summary>
		MarkAsFinal,
		/// <summary>
		/// MarkCitation
		/// </summary>
		MarkCitation,
		/// <summary>
		/// MarkEntry
		/// </summary>
		MarkEntry,
		/// <summary>
		/// Maybe
		/// </summary>
		Maybe,
		/// <summary>
		/// MergeCells
		/// </summary>
		MergeCells,
		/// <summary>
		/// Monitor
		/// </summary>
		Monitor,
		/// <summary>
		/// Movie
		/// </summary>
		Movie,
		/// <summary>
		/// MultipleItems
		/// </summary>
		MultipleItems,
		/// <summary>
		/// NameManager
		/// </summary>
		NameManager,
		/// <summary>
		/// NavigateBack
		/// </summary>
		NavigateBack,
		/// <summary>
		/// NavigateForward
		/// </summary>
		NavigateForward,
		/// <summary>
		/// Network
		/// </summary>
		Network,
		/// <summary>
		/// New
		/// </summary>
		New,
		/// <summary>
		/// NewComment
		/// </summary>
		NewComment,
		/// <summary>
		/// NewFolder
		/// </summary>
		NewFolder,
		/// <summary>
		/// NewRecord
		/// </summary>
		NewRecord,
		/// <summary>
		/// NewWindow
		/// </summary>
		NewWindow,
		/// <summary>
		/// NextComment
		/// </summary>
		NextComment,
		/// <summary>
		/// NormalView
		/// </summary>
		NormalView,
		/// <summary>
		/// Notepad1
		/// </summary>
		Notepad1,
		/// <summary>
		/// Notepad2
		/// </summary>
		Notepad2,
		/// <summary>
		/// Objects
		/// </summary>
		Objects,
		/// <summary>
		/// OneColumn
		/// </summary>
		OneColumn,
		/// <summary>
		/// Open
		/// </summary>
		Open,
		/// <summary>
		/// Options
		/// </summary>
		Options,
		/// <summary>
		/// Orientation
		/// </summary>
		Orientation,
		/// <summary>
		/// OtherCharts
		/// </summary>
		OtherCharts,
		/// <summary>
		/// OtherOptions
		/// </summary>
		OtherOptions,
		/// <summary>
		/// Outline
		/// </summary>
		Outline,
		/// <summary>
		/// OutlineGroup
		/// </summary>
		OutlineGroup,
		/// <summary>
		/// OutlineSubtotals
		/// </summary>
		OutlineSubtotals,
		/// <summary>
		/// OutlineUngroup
		/// </summary>
		OutlineUngroup,
		/// <summary>
		/// PageBorders
		/// </summary>
		PageBorders,
		/// <summary>
		/// PageBreakPreview
		/// </summary>
		PageBreakPreview,
		/// <summary>
		/// PageBreaks
		/// </summary>
		PageBreaks,
		/// <summary>
		/// PageColor
		/// </summary>
		PageColor,
		/// <summary>
		/// PageLayoutView
		/// </summary>
		PageLayoutView,
		/// <summary>
		/// PageNumber
		/// </summary>
		PageNumber,
		/// <summary>
		/// Paste
		/// </summary>
		Paste,
		/// <summary>
		/// Pause1
		/// </summary>
		Pause1,
		/// <summary>
		/// Pause2
		/// </summary>
		Pause2,
		/// <summary>
		/// Phone
		/// </summary>
		Phone,
		/// <summary>
		/// Photo
		/// </summary>
		Photo,
		/// <summary>
		/// PhotoAlbum
		/// </summary>
		PhotoAlbum,
		/// <summary>
		/// Picture
		/// </summary>
		Picture,
		/// <summary>
		/// PivotTable
		/// </summary>
		PivotTable,
		/// <summary>
		/// Portrait
		/// </summary>
		Portrait,
		/// <summary>
		/// Position
		/// </summary>
		Position,
		/// <summary>
		/// PreviousComment
		/// </summary>
		PreviousComment,
		/// <summary>
		/// Print
		/// </summary>
		Print,
		/// <summary>
		/// PrintArea
		/// </summary>
		PrintArea,
		/// <summary>
		/// PrintLayout
		/// </summary>
		PrintLayout,
		/// <summary>
		/// PrintPreview
		/// </summary>
		PrintPreview,
		/// <summary>
		/// PrintTitles
		/// </summary>
		PrintTitles,
		/// <summary>
		/// Protect1
		/// </summary>
		Protect1,
		/// <summary>
		/// Protect2
		/// </summary>
		Protect2,
		/// <summary>
		/// ProtectSheet
		/// </summary>
		ProtectSheet,
		/// <summary>
		/// ProtectWorkbook
		/// </summary>
		ProtectWorkbook,
		/// <summary>
		/// Publish
		/// </summary>
		Publish,
		/// <summary>
		/// QueryDesign
		/// </summary>
		QueryDesign,
		/// <summary>
		/// QueryWizard
		/// </summary>
		QueryWizard,
		/// <summary>
		/// Question
		/// </summary>
		Question,
		/// <summary>
		/// QuickParts
		/// </summary>
		QuickParts,
		/// <summary>
		/// QuickPrint
		/// </summary>
		QuickPrint,
		/// <summary>
		/// RecentDocuments
		/// </summary>
		RecentDocuments,
		/// <summary>
		/// Redo
		/// </summary>
		Redo,
		/// <summary>
		/// Refresh
		/// </summary>
		Refresh,
		/// <summary>
		/// RefreshAll
		/// </summary>
		RefreshAll,
		/// <summary>
		/// RejectChanges
		/// </summary>
		RejectChanges,
		/// <summary>
		/// Relationships
		/// </summary>
		Relationships,
		/// <summary>
		/// RemoveDuplicates
		/// </summary>
		RemoveDuplicates,
		/// <summary>
		/// Repair
		/// </summary>
		Repair,
		/// <summary>
		/// RepeatHeadingRows
		/// </summary>
		RepeatHeadingRows,
		/// <summary>
		/// Report
		/// </summary>
		Report,
		/// <summary>
		/// ReportDesign
		/// </summary>
		ReportDesign,
		/// <summary>
		/// Research
		/// </summary>
		Research,
		/// <summary>
		/// Resources
		/// </summary>
		Resources,
		/// <summary>
		/// RestrictPermission
		/// </summary>
		RestrictPermission,
		/// <summary>
		/// Retry
		/// </summary>
		Retry,
		/// <summary>
		/// Revert
		/// </summary>
		Revert,
		/// <summary>
		/// RightColumn
		/// </summary>
		RightColumn,
		/// <summary>
		/// Rotate
		/// </summary>
		Rotate,
		/// <summary>
		/// Save
		/// </summary>
		Save,
		/// <summary>
		/// SaveAs
		/// </summary>
		SaveAs,
		/// <summary>
		/// Dummy
		/// </summary>
		Dummy,
		/// <summary>
		/// SaveWorkspace
		/// </summary>
		SaveWorkspace,
		/// <summary>
		/// SchCategorize
		/// </summary>
		SchCategorize,
		/// <summary>
		/// SchColor
		/// </summary>
		SchColor,
		/// <summary>
		/// SchContacts
		/// </summary>
		SchContacts,
		/// <summary>
		/// SchDay
		/// </summary>
		SchDay,
		/// <summary>
		/// SchDeleteAppointment
		/// </summary>
		SchDeleteAppointment,
		/// <summary>
		/// SchHighImportance
		/// </summary>
		SchHighImportance,
		/// <summary>
		/// SchLowImportance
		/// </summary>
		SchLowImportance,
		/// <summary>
		/// SchMonth
		/// </summary>
		SchMonth,
		/// <summary>
		/// SchNewAppointment
		/// </summary>
		SchNewAppointment,
		/// <summary>
		/// SchNewItems
		/// </summary>
		SchNewItems,
		/// <summary>
		/// SchNextSevenDays
		/// </summary>
		SchNextSevenDays,
		/// <summary>
		/// SchPrivate
		/// </summary>
		SchPrivate,
		/// <summary>
		/// SchRecurrence
		/// </summary>
		SchRecurrence,
		/// <summary>
		/// SchRemindersWindow
		/// </summary>
		SchRemindersWindow,
		/// <summary>
		/// SchSaveCalendar
		/// </summary>
		SchSaveCalendar,
		/// <summary>
		/// SchTimeScale
		/// </summary>
		SchTimeScale,
		/// <summary>
		/// SchToday
		/// </summary>
		SchToday,
		/// <summary>
		/// SchView
		/// </summary>
		SchView,
		/// <summary>
		/// SchWeek
		/// </summary>
		SchWeek,
		/// <summary>
		/// SchWorkWeek
		/// </summary>
		SchWorkWeek,
		/// <summary>
		/// Script1
		/// </summary>
		Script1,
		/// <summary>
		/// Script2
		/// </summary>
		Script2,
		/// <summary>
		/// Script3
		/// </summary>
		Script3,
		/// <summary>
		/// Search1
		/// </summary>
		Search1,
		/// <summary>
		/// Search2
		/// </summary>
		Search2,
		/// <summary>
		/// SearchWeb
		/// </summary>
		SearchWeb,
		/// <summary>
		/// Security
		/// </summary>
		Security,
		/// <summary>
		/// Select
		/// </summary>
		Select,
		/// <summary>
		/// Send
		/// </summary>
		Send,
		/// <summary>
		/// SendMail
		/// </summary>
		SendMail,
		/// <summary>
		/// SendToBack
		/// </summary>
		SendToBack,
		/// <summary>
		/// Server
		/// </summary>
		Server,
		/// <summary>
		/// SetLanguage
		/// </summary>
		SetLanguage,
		/// <summary>
		/// Settings
		/// </summary>
		Settings,
		/// <summary>
		/// Setup
		/// </summary>
		Setup,
		/// <summary>
		/// ShadowEffects
		/// </summary>
		ShadowEffects,
		/// <summary>
		/// Shapes
		/// </summary>
		Shapes,
		/// <summary>
		/// ShareWorkbook
		/// </summary>
		ShareWorkbook,
		/// <summary>
		/// ShowGridlines1
		/// </summary>
		ShowGridlines1,
		/// <summary>
		/// ShowGridlines2
		/// </summary>
		ShowGridlines2,
		/// <summary>
		/// SignatureLine
		/// </summary>
		SignatureLine,
		/// <summary>
		/// Size
		/// </summary>
		Size,
		/// <summary>
		/// SmartArt
		/// </summary>
		SmartArt,
		/// <summary>
		/// Snippet
		/// </summary>
		Snippet,
		/// <summary>
		/// Sort
		/// </summary>
		Sort,
		/// <summary>
		/// SortAndFilter
		/// </summary>
		SortAndFilter,
		/// <summary>
		/// SortAscending
		/// </summary>
		SortAscending,
		/// <summary>
		/// SortDescending
		/// </summary>
		SortDescending,
		/// <summary>
		/// Sound
		/// </summary>
		Sound,
		/// <summary>
		/// Spelling
		/// </summary>
		Spelling,
		/// <summary>
		/// Split
		/// </summary>
		Split,
		/// <summary>
		/// SplitCells
		/// </summary>
		SplitCells,
		/// <summary>
		/// SQLServer
		/// </summary>
		SQLServer,
		/// <summary>
		/// Start1
		/// </summary>
		Start1,
		/// <summary>
		/// Start2
		/// </summary>
		Start2,
		/// <summary>
		/// Stop
		/// </summary>
		Stop,
		/// <summary>
		/// StoredProcedure
		/// </summary>
		StoredProcedure,
		/// <summary>
		/// Structure
		/// </summary>
		Structure,
		/// <summary>
		/// Styles
		/// </summary>
		Styles,
		/// <summary>
		/// StyleSheet
		/// </summary>
		StyleSheet,
		/// <summary>
		/// Subtotal
		/// </summary>
		Subtotal,
		/// <summary>
		/// SwitchWindows
		/// </summary>
		SwitchWindows,
		/// <summary>
		/// Symbol
		/// </summary>
		Symbol,
		/// <summary>
		/// Table
		/// </summary>
		Table,
		/// <summary>
		/// TableDesign
		/// </summary>
		TableDesign,
		/// <summary>
		/// TableOfContents
		/// </summary>
		TableOfContents,
		/// <summary>
		/// TableProperties
		/// </summary>
		TableProperties,
		/// <summary>
		/// TDEffects
		/// </summary>
		TDEffects,
		/// <summary>
		/// TextBox
		/// </summary>
		TextBox,
		/// <summary>
		/// TextFile
		/// </summary>
		TextFile,
		/// <summary>
		/// TextWrapping
		/// </summary>
		TextWrapping,
		/// <summary>
		/// Themes
		/// </summary>
		Themes,
		/// <summary>
		/// Thesaurus
		/// </summary>
		Thesaurus,
		/// <summary>
		/// ThreeColumns
		/// </summary>
		ThreeColumns,
		/// <summary>
		/// Toolbox
		/// </summary>
		Toolbox,
		/// <summary>
		/// Tools
		/// </summary>
		Tools,
		/// <summary>
		/// TopBottomRules
		/// </summary>
		TopBottomRules,
		/// <summary>
		/// TrackChanges
		/// </summary>
		TrackChanges,
		/// <summary>
		/// TrackingBalloons
		/// </summary>
		TrackingBalloons,
		/// <summary>
		/// Translate
		/// </summary>
		Translate,
		/// <summary>
		/// TwoColumns
		/// </summary>
		TwoColumns,
		/// <summary>
		/// Undo
		/// </summary>
		Undo,
		/// <summary>
		/// UngroupData
		/// </summary>
		UngroupData,
		/// <summary>
		/// UngroupObjects
		/// </summary>
		UngroupObjects,
		/// <summary>
		/// UpOneLevel
		/// </summary>
		UpOneLevel,
		/// <summary>
		/// User
		/// </summary>
		User,
		/// <summary>
		/// Users
		/// </summary>
		Users,
		/// <summary>
		/// VerticalDirection
		/// </summary>
		VerticalDirection,
		/// <summary>
		/// Video
		/// </summary>
		Video,
		/// <summary>
		/// ViewRuler
		/// </summary>
		ViewRuler,
		/// <summary>
		/// Views
		/// </summary>
		Views,
		/// <summary>
		/// VisualBasic
		/// </summary>
		VisualBasic,
		/// <summary>
		/// Warning1
		/// </summary>
		Warning1,
		/// <summary>
		/// Warning2
		/// </summary>
		Warning2,
		/// <summary>
		/// WatchWindow
		/// </summary>
		WatchWindow,
		/// <summary>
		/// Watermark
		/// </summary>
		Watermark,
		/// <summary>
		/// WebForm1
		/// </summary>
		WebForm1,
		/// <summary>
		/// WebForm2
		/// </summary>
		WebForm2,
		/// <summary>
		/// WebGlobe
		/// </summary>
		WebGlobe,
		/// <summary>
		/// WebLayout
		/// </summary>
		WebLayout,
		/// <summary>
		/// WebPage1
		/// </summary>
		WebPage1,
		/// <summary>
		/// WebPage2
		/// </summary>
		WebPage2,
		/// <summary>
		/// WhatIfAnalysis
		/// </summary>
		WhatIfAnalysis,
		/// <summary>
		/// Wireless
		/// </summary>
		Wireless,
		/// <summary>
		/// WordArt
		/// </summary>
		WordArt,
		/// <summary>
		/// Workgroup
		/// </summary>
		Workgroup,
		/// <summary>
		/// XMLFile
		/// </summary>
		XMLFile,
		/// <summary>
		/// XMLSchema
		/// </summary>
		XMLSchema,
		/// <summary>
		/// XSLTFile
		/// </summary>
		XSLTFile,
		/// <summary>
		/// XYScatter
		/// </summary>
		XYScatter,
		/// <summary>
		/// Zoom
		/// </summary>
		Zoom,
		/// <summary>
		/// ZoomToSelection
		/// </summary>
		ZoomToSelection,
	}
}
