/*
 * Supplies user-facing text in two static catalogs: DesignStrings, which the two attribute types
 * reference, and Strings. Each text property passes its own running getter, obtained from
 * MethodBase.GetCurrentMethod, plus an English fallback to StringsManager.GetString. Nothing here
 * caches the result, so every read makes that call again. Both catalogs also keep a settable
 * ResourceManager and a UICulture captured on first read. Several texts are format templates with
 * {0} placeholders or packed lists that callers must format or split, and the lists do not share
 * one separator.
 */
using System;
using System.Text;
using System.Resources;
using System.Globalization;
using System.Reflection;

namespace C1.Win.FlexPivot {
	namespace Localization
	{
		/// <summary>
		/// Usable on any target; the constructor only forwards its key and fallback description,
		/// with typeof(DesignStrings) as the first base argument, so every description declared
		/// with it names DesignStrings as its string source.
		/// </summary>
		[AttributeUsage(AttributeTargets.All)]
		[Obfuscation(Exclude = true, ApplyToMembers = true)]
		[SmartAssembly.Attributes.DoNotObfuscateType]
		internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
		{
			public C1DescriptionAttribute(string key, string description)
				: base(typeof(DesignStrings), key, description)
			{
			}
		}

		/// <summary>
		/// Follows the description attribute's pattern: the one-argument overload passes no key,
		/// only the category name after typeof(DesignStrings), while the two-argument overload
		/// passes a key as well.
		/// </summary>
		[AttributeUsage(AttributeTargets.All)]
		[Obfuscation(Exclude = true, ApplyToMembers = true)]
		[SmartAssembly.Attributes.DoNotObfuscateType]
		internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
		{
			public C1CategoryAttribute(string categoryName)
				: base(typeof(DesignStrings), categoryName)
			{
			}
			public C1CategoryAttribute(string key, string categoryName)
				: base(typeof(DesignStrings), key, categoryName)
			{
			}
		}

		/// <summary>
		/// EditorBrowsable Never hides this class from IntelliSense, though it stays public and
		/// callable; it is the catalog type both attribute classes above hand to their base.
		/// </summary>
		[Obfuscation(Exclude = true, ApplyToMembers = true)]
		[SmartAssembly.Attributes.DoNotObfuscateType]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static class DesignStrings
		{
			/// <summary>
			/// Starts null; the shown code only stores what the ResourceManager setter receives and
			/// hands it back.
			/// </summary>
			private static ResourceManager _rm;
			/// <summary>
			/// Stays null until UICulture is first read.
			/// </summary>
			private static CultureInfo _ci;
			public static ResourceManager ResourceManager
			{
				get { return DesignStrings._rm; }
				set { DesignStrings._rm = value; }
			}
			/// <summary>
			/// Captures CurrentUICulture of whichever thread reads it first; there is no setter and
			/// nothing resets _ci, so a later culture change is not picked up: read under en-US,
			/// then switch the thread to de-DE, and it still returns en-US.
			/// </summary>
			public static CultureInfo UICulture
			{
				get {
					if (DesignStrings._ci == null)
					{
						DesignStrings._ci = System.Globalization.CultureInfo.CurrentUICulture;
					}
					return DesignStrings._ci;
				}
			}
			

			 /// <summary>
			 /// GetCurrentMethod here yields this class's get_About accessor, so renaming the
			 /// property or moving it changes what GetString receives; the fallback is a template,
			 /// so string.Format(About, "Pivot") gives "About Pivot...".
			 /// </summary>
			 public static string About
			 {
			 	get
			 	{
			 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "About {0}...");
			 	}
			 }
			 public static string GridOptions
			 {
			 	get
			 	{
			 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Grid Options");
			 	}
			 }
			 public static string ChartOptions
			 {
			 	get
			 	{
			 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Chart Options");
			 	}
			 }
			 public static string DataSource
			 {
			 	get
			 	{
			 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Choose Data Source");
			 	}
			 }
			 public static string Palette
			 {
			 	get
			 	{
			 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Palette");
			 	}
			 }
			 /// <summary>
			 /// ChartType, ShowGridLines, ShowLegend, ShowTitle and Stacked are declared in both
			 /// catalogs with identical fallbacks, but because the declaring types differ each copy
			 /// passes a distinct accessor method to GetString.
			 /// </summary>
			 public static string ChartType
			 {
			 	get
			 	{
			 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Chart Type");
			 	}
			 }
			 public static string RawDataOptions
			 {
			 	get
			 	{
			 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Raw Data Options");
			 	}
			 }
			 public static string ShowDetailOnRightClick
			 {
			 	get
			 	{
			 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show Details On Right Click");
			 	}
			 }
			 public static string ShowGridLines
			 {
			 	get
			 	{
			 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show Gridlines");
			 	}
			 }
			 public static string ShowLegend
			 {
			 	get
			 	{
			 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show Legend");
			 	}
			 }
			 public static string ShowRawData
			 {
			 	get
			 	{
			 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show Raw Data");
			 	}
			 }
			 public static string ShowSelectionStatus
			 {
			 	get
			 	{
			 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show Selection Status");
			 	}
			 }
			 public static string ShowTitle
			 {
			 	get
			 	{
			 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show Title");
			 	}
			 }
			 public static string ShowTotalsColumns
			 {
			 	get
			 	{
			 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show Totals Columns");
			 	}
			 }
			 public static string ShowTotalsRows
			 {
			 	get
			 	{
			 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show Totals Rows");
			 	}
			 }
			 public static string ShowZeros
			 {
			 	get
			 	{
			 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show Zeros");
			 	}
			 }
			 public static string Stacked
			 {
			 	get
			 	{
			 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Stacked");
			 	}
			 }
			 public static string TotalsBeforeData
			 {
			 	get
			 	{
			 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Totals Before Data");
			 	}
			 }
		}

#region Assembly Strings

	/// <summary>
	/// Same layout as DesignStrings but with separate static fields, so setting ResourceManager or
	/// capturing UICulture on one catalog leaves the other unchanged.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	public static class Strings
	{

		private static ResourceManager _rm;
		private static CultureInfo _ci;
		public static ResourceManager ResourceManager
		{
			get { return Strings._rm; }
			set { Strings._rm = value; }
		}
		/// <summary>
		/// Same capture-on-first-read rule as DesignStrings.UICulture, tracked separately, so the
		/// two catalogs can hold different cultures if first read under different thread cultures.
		/// </summary>
		public static CultureInfo UICulture
		{
			get {
				if (Strings._ci == null)
				{
					Strings._ci = System.Globalization.CultureInfo.CurrentUICulture;
				}
				return Strings._ci;
			}
		}

		 public static string TopN
		 {
		 	get
		 	{
		 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Top N");
		 	}
		 }
		 public static string BottomN
		 {
		 	get
		 	{
		 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Bottom N");
		 	}
		 }
		 public static string ChartType
		 {
		 	get
		 	{
		 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Chart Type");
		 	}
		 }
		 /// <summary>
		 /// Packed list split on '|': the fallback yields six entries, Bar through Pie, and a
		 /// translation that changes the count or order changes what a split returns at a given
		 /// index.
		 /// </summary>
		 public static string ChartTypes
		 {
		 	get
		 	{
		 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Bar|Column|Area|Line|Scatter|Pie");
		 	}
		 }
		 /// <summary>
		 /// Separated by CRLF rather than '|': splitting on "\r\n" gives eleven entries, starting
		 /// with None and ending with Ends With.
		 /// </summary>
		 public static string Conditions
		 {
		 	get
		 	{
		 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "None\r\nEquals\r\nDoes Not Equal\r\nIs Greater Than\r\nIs Less Than\r\nIs Greater Than Or Equal To\r\nIs Less Than Or Equal To\r\nContains\r\nDoes Not Contain\r\nStarts With\r\nEnds With");
		 	}
		 }
		 public static string Copy
		 {
		 	get
		 	{
		 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Copy");
		 	}
		 }
		 /// <summary>
		 /// Twenty-one '|'-separated entries mixing .NET date patterns such as d-MMM-yyyy and
		 /// dd/MM/yy, where the lone "d" is the standard short-date specifier, with word entries
		 /// such as Quarter, Fiscal Week and Custom.
		 /// </summary>
		 public static string DateFormats
		 {
		 	get
		 	{
		 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "MMMM dd, yyyy|d|d/M/yy|dd/MM/yy|dd/MM/yyyy|MMM yyyy|MMMM yyyy|d-MMM-yy|d-MMM-yyyy|yyyy|yy|MMM|MM|Quarter|Week|Fiscal yyyy|Fiscal yy|Fiscal Quarter|Fiscal Week|Fiscal MM|Custom");
		 	}
		 }
		 public static string DefaultDocumentName
		 {
		 	get
		 	{
		 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "C1FlexPivot Report");
		 	}
		 }
		 /// <summary>
		 /// Two tab characters split this into three parts. The &amp;[ViewTitle], &amp;[Date] and
		 /// &amp;[Page] tokens are literal text here, and nothing in this class replaces them. The
		 /// Preset strings below use the same tab-and-token layout.
		 /// </summary>
		 public static string DefaultHeader
		 {
		 	get
		 	{
		 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "&[ViewTitle]\t&[Date]\tPage &[Page]");
		 	}
		 }
		 /// <summary>
		 /// Template for a count: string.Format(DetailView, 25) gives "Detail View: 25 records".
		 /// </summary>
		 public static string DetailView
		 {
		 	get
		 	{
		 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Detail View: {0} records");
		 	}
		 }
		 /// <summary>
		 /// Uses the FileDialog.Filter format of description|pattern pairs: eight segments give
		 /// four choices, the first being Excel Workbook with *.xlsx; a translation with an odd
		 /// segment count makes the Filter setter throw.
		 /// </summary>
		 public static string ExportDialogFilter
		 {
		 	get
		 	{
		 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Excel Workbook (*.xlsx)|*.xlsx|Excel 97-2003 (*.xls)|*.xls|CSV (*.csv)|*.csv|Text (*.txt)|*.txt");
		 	}
		 }
		 public static string FieldSettings
		 {
		 	get
		 	{
		 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Field Settings...");
		 	}
		 }
		 public static string FileDialogDefaultExt
		 {
		 	get
		 	{
		 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), ".olapx");
		 	}
		 }
		 /// <summary>
		 /// A single description|pattern pair, so the dialog offers only .olapx files.
		 /// </summary>
		 public static string FileDialogFilter
		 {
		 	get
		 	{
		 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "C1FlexPivot view definition files (*.olapx)|*.olapx");
		 	}
		 }
		 /// <summary>
		 /// Four CRLF-separated items; the &amp; before each Filter is the WinForms mnemonic
		 /// marker, so F is underlined and acts as the access key when shown in a menu or control.
		 /// </summary>
		 public static string FilterTypes
		 {
		 	get
		 	{
		 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Numeric &Filter\r\nDate/Time &Filter\r\nText &Filter\r\nLookup &Filter");
		 	}
		 }
		 public static string LookupKeyNotFound
		 {
		 	get
		 	{
		 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Corresponding value  not found in the field's lookup dictionary");
		 	}
		 }
		 public static string None
		 {
		 	get
		 	{
		 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "(None)");
		 	}
		 }
		 public static string NumberFormats
		 {
		 	get
		 	{
		 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Number|Currency|Percentage|Scientific|Custom");
		 	}
		 }
		 public static string PresetConfidential
		 {
		 	get
		 	{
		 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Confidential\t&[Date]\tPage &[Page]");
		 	}
		 }
		 public static string PresetPageNo
		 {
		 	get
		 	{
		 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Page &[Page]");
		 	}
		 }
		 public static string PresetPreparedBy
		 {
		 	get
		 	{
		 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Prepared by &[UserName]\t&[Date]\tPage &[Page]");
		 	}
		 }
		 /// <summary>
		 /// The n0 format adds group separators and rounds away decimals: 12345 gives "12,345
		 /// Records" under en-US, and 12345.6 gives "12,346 Records".
		 /// </summary>
		 public static string RecordCount
		 {
		 	get
		 	{
		 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "{0:n0} Records");
		 	}
		 }
		 /// <summary>
		 /// Begins with a comma and space, so it reads as a continuation after other text rather
		 /// than as a standalone label.
		 /// </summary>
		 public static string SelectionSum
		 {
		 	get
		 	{
		 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), ", Sum = {0}");
		 	}
		 }
		 public static string ShowAs
		 {
		 	get
		 	{
		 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "");
		 	}
		 }
		 public static string ShowDetail
		 {
		 	get
		 	{
		 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show Details...");
		 	}
		 }
		 public static string ShowGridLines
		 {
		 	get
		 	{
		 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show Gridlines");
		 	}
		 }
		 public static string ShowLegend
		 {
		 	get
		 	{
		 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show Legend");
		 	}
		 }
		 /// <summary>
		 /// Three '|'-separated entries: Automatic, Always and Never.
		 /// </summary>
		 public static string ShowLegendOptions
		 {
		 	get
		 	{
		 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Automatic|Always|Never");
		 	}
		 }
		 public static string ShowTitle
		 {
		 	get
		 	{
		 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Show Title");
		 	}
		 }
		 public static string Stacked
		 {
		 	get
		 	{
		 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Stacked");
		 	}
		 }
		 /// <summary>
		 /// Three CRLF-separated entries, unlike the '|' lists nearby.
		 /// </summary>
		 public static string StyleConditions
		 {
		 	get
		 	{
		 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Not Set\r\nAbsolute\r\nPercentage");
		 	}
		 }
		 public static string Subtotal
		 {
		 	get
		 	{
		 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Subtotal");
		 	}
		 }
		 /// <summary>
		 /// Eleven CRLF-separated aggregate names, from Sum to Standard Deviation Population; the
		 /// single-word Subtotal above is a separate label, not part of this list.
		 /// </summary>
		 public static string Subtotals
		 {
		 	get
		 	{
		 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Sum\r\nCount\r\nAverage\r\nMaximum\r\nMinimum\r\nFirst\r\nLast\r\nVariance\r\nStandard Deviation\r\nVariance Population\r\nStandard Deviation Population");
		 	}
		 }
		 public static string TitleAnd
		 {
		 	get
		 	{
		 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "and");
		 	}
		 }
		 public static string TitleBy
		 {
		 	get
		 	{
		 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "by");
		 	}
		 }
		 /// <summary>
		 /// This and TooManyValues take the limit as {0}: a limit of 1000 gives a message ending
		 /// "(limit: 1000)".
		 /// </summary>
		 public static string TooLargeData
		 {
		 	get
		 	{
		 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Too large data to extract list of values (limit: {0})");
		 	}
		 }
		 public static string TooManyValues
		 {
		 	get
		 	{
		 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Too many different values to display (limit: {0})");
		 	}
		 }
		 public static string Total
		 {
		 	get
		 	{
		 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "Total");
		 	}
		 }
		 public static string C1FlexPivotFilterEditorListValuesItems
		 {
		 	get
		 	{
		 		return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "(Select All)");
		 	}
		 }
	}
#endregion

	}
}
