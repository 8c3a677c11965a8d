// The grid's run-time and design-time texts (English defaults, looked up through StringsManager as the
// other parts' Localization.Strings classes do); no part of the tree holds them.
using System.Globalization;
using System.Reflection;
using System.Resources;
using C1.Win.Localization;

namespace C1.Win.TrueDBGrid.Localization
{
	/// <summary>The grid's run-time texts.</summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal static class Strings
	{
		private static ResourceManager s_ResourceManager = null;

		/// <summary>Manager of the translated texts; null (English defaults) until the program sets one.</summary>
		public static ResourceManager ResourceManager
		{
			get { return s_ResourceManager; }
			set { s_ResourceManager = value; }
		}

		/// <summary>The culture the texts are looked up in (the current UI culture).</summary>
		public static CultureInfo UICulture { get { return CultureInfo.CurrentUICulture; } }

		[EndUserLocalizeOptions]
		public static string All
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "(All)"); }
		}

		[EndUserLocalizeOptions]
		public static string BinaryReaderNotInitialized
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The binary reader is not initialized."); }
		}

		[EndUserLocalizeOptions]
		public static string BinaryWriterNotInitialized
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The binary writer is not initialized."); }
		}

		[EndUserLocalizeOptions]
		public static string BorderMultiNeedsArrayWithAtLeastThreeValues
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "A multi-level border needs an array of at least three values."); }
		}

		[EndUserLocalizeOptions]
		public static string BorderMultiNeedsAtLeastTwoLevels
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "A multi-level border needs at least two levels."); }
		}

		[EndUserLocalizeOptions]
		public static string CanNotChangeTypeOfBoundColumn
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The data type of a bound column cannot be changed."); }
		}

		[EndUserLocalizeOptions]
		public static string ColumnNotVisible
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The column is not visible."); }
		}

		[EndUserLocalizeOptions]
		public static string CouldNotInitializeReportDlls
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Could not initialize the printing components."); }
		}

		[EndUserLocalizeOptions]
		public static string DragColumnHeaderHere
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Drag a column header here to group by that column"); }
		}

		[EndUserLocalizeOptions]
		public static string FilePathNotInitialized
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The file path is not set."); }
		}

		[EndUserLocalizeOptions]
		public static string HeightOrWidthMustGreaterZero
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Height and width must be greater than zero."); }
		}

		[EndUserLocalizeOptions]
		public static string IncompatibleAttributeValue
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The value is not valid for the style attribute {0}."); }
		}

		[EndUserLocalizeOptions]
		public static string InvalidArgument
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The argument is out of range."); }
		}

		[EndUserLocalizeOptions]
		public static string InvalidContext
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The style belongs to another grid."); }
		}

		[EndUserLocalizeOptions]
		public static string InvalidFileName
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The file name is not valid."); }
		}

		[EndUserLocalizeOptions]
		public static string InvalidLength
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The length is not valid."); }
		}

		[EndUserLocalizeOptions]
		public static string InvalidName
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The style name is not valid."); }
		}

		[EndUserLocalizeOptions]
		public static string InvalidParentStyle
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The parent style is not valid."); }
		}

		[EndUserLocalizeOptions]
		public static string NameOfExpressionColumnCannotBeEmpty
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The name of an expression column cannot be empty."); }
		}

		[EndUserLocalizeOptions]
		public static string NotAllowedAddRowsWhenColumnsGrouped
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Rows cannot be added while columns are grouped."); }
		}

		[EndUserLocalizeOptions]
		public static string NotANumber
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The value is not a number."); }
		}

		[EndUserLocalizeOptions]
		public static string NotSupportedWhenGridIsBound
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "This operation is not supported when the grid is bound."); }
		}

		[EndUserLocalizeOptions]
		public static string NullString
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "(Null)"); }
		}

		[EndUserLocalizeOptions]
		public static string PreparingDocument
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Preparing document..."); }
		}

		[EndUserLocalizeOptions]
		public static string PreparingDocumentComplete
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Preparing document: {0}% complete"); }
		}

		[EndUserLocalizeOptions]
		public static string PrintPreviewWindow
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Print Preview"); }
		}

		[EndUserLocalizeOptions]
		public static string RenderingDocument
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Rendering document..."); }
		}

		[EndUserLocalizeOptions]
		public static string RenderingDocumentComplete
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Rendering document: {0}% complete"); }
		}

		[EndUserLocalizeOptions]
		public static string RowHeightMustBeNonNegative
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The row height cannot be negative."); }
		}

		[EndUserLocalizeOptions]
		public static string RowNotVisible
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The row is not visible."); }
		}

		[EndUserLocalizeOptions]
		public static string SelectAllItems
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "(Select All)"); }
		}

		[EndUserLocalizeOptions]
		public static string StreamReaderNotInitialized
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The stream reader is not initialized."); }
		}

		[EndUserLocalizeOptions]
		public static string StreamWriterNotInitialized
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The stream writer is not initialized."); }
		}

		[EndUserLocalizeOptions]
		public static string ThisPropertyNotAvailableAtRuntime
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "This property is not available at run time."); }
		}
	}

	/// <summary>The grid's design-time texts.</summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal static class DesignStrings
	{
		private static ResourceManager s_ResourceManager = null;

		/// <summary>Manager of the translated texts; null (English defaults) until the program sets one.</summary>
		public static ResourceManager ResourceManager
		{
			get { return s_ResourceManager; }
			set { s_ResourceManager = value; }
		}

		/// <summary>The culture the texts are looked up in (the current UI culture).</summary>
		public static CultureInfo UICulture { get { return CultureInfo.CurrentUICulture; } }

		[EndUserLocalizeOptions]
		public static string CanNotRenamedBuiltInStyle
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "A built-in style cannot be renamed."); }
		}

		[EndUserLocalizeOptions]
		public static string Custom
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Custom"); }
		}

		[EndUserLocalizeOptions]
		public static string DestinationType
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "destinationType"); }
		}

		[EndUserLocalizeOptions]
		public static string InvalidColumnOffset
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The column offset is not valid."); }
		}

		[EndUserLocalizeOptions]
		public static string InvalidOrDuplicateName
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The name is not valid or is already used."); }
		}

		[EndUserLocalizeOptions]
		public static string None
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "(None)"); }
		}

		[EndUserLocalizeOptions]
		public static string ReplaceExistingColumnLayout
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Replace the existing column layout?"); }
		}

		[EndUserLocalizeOptions]
		public static string ValueMustBetweenZeroAnd255
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The value must be between 0 and 255."); }
		}

		[EndUserLocalizeOptions]
		public static string ChooseDataSource
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Choose Data Source"); }
		}

		[EndUserLocalizeOptions]
		public static string LayoutFiles
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Layout files (*.xml)|*.xml|All files (*.*)|*.*"); }
		}

		[EndUserLocalizeOptions]
		public static string LoadLayout
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Load Layout..."); }
		}

		[EndUserLocalizeOptions]
		public static string SaveLayout
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Save Layout..."); }
		}

		/// <summary>Fills a list control's items from a text of items separated by '|'.</summary>
		public static void SetItemsFromString(System.Windows.Forms.ListBox list, string items)
		{
			list.Items.Clear();
			foreach (string item in items.Split('|'))
				list.Items.Add(item);
		}
	}
}
