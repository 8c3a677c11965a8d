/*
 * Supplies the viewer's user-facing texts as static read-only string properties, grouped into
 * nested static classes by area: general messages, report parameters, ribbon and toolbar items,
 * and the zoom dialog. Each getter hands StringsManager.GetString two things: its own accessor
 * method, obtained at run time through MethodBase.GetCurrentMethod, and the English text that the
 * property's summary repeats. Nothing is cached in this class, so every read goes through
 * StringsManager again. A string read after the UI culture changes is therefore looked up afresh,
 * but text already copied into a control keeps its old value until it is read again. The outer
 * class also holds a settable, shared ResourceManager reference and exposes the current UI
 * culture.
 */
using System;
using System.Globalization;
using System.Reflection;
using C1.Win.Localization;

namespace C1.Win.FlexViewer.Localization
{
	/// <summary>
	/// Contains all strings of the library.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType]
	static class Strings
	{
		/// <summary>
		/// A single static slot shared by every caller in the process. It starts as null and
		/// changes only through the ResourceManager setter below. Reads made before any assignment
		/// return null.
		/// </summary>
		private static System.Resources.ResourceManager s_ResourceManager = null;

		/// <summary>
		/// Returns the ResourceManager instance used by this class.
		/// </summary>
		public static System.Resources.ResourceManager ResourceManager {
			get {
				// Returns exactly what was last assigned, or null if nothing has been. No fallback
				// instance is created on demand here.
				return s_ResourceManager;
			}
			set {
				// Replaces the shared reference for all callers at once. There is no locking, so
				// with concurrent writers the last assignment wins. A null value is accepted and
				// stored as is.
				s_ResourceManager = value;
			}
		}

		/// <summary>
		/// The culture to use for looking up strings.
		/// </summary>
		public static CultureInfo UICulture
		{
			get
			{
				// Reads CultureInfo.CurrentUICulture on every access instead of storing it. That
				// property is per thread, so two threads can get different cultures from this same
				// member, and a culture change on one thread shows up on that thread's next read.
				return CultureInfo.CurrentUICulture;
			}
		}

		/// <summary>
		/// Contains strings from namespace C1.Win.FlexViewer.Misc
		/// </summary>
		public static class Misc
		{
			/// <summary>Exports the document to a file</summary>
			[EndUserLocalizeOptions()]
			public static string Export { 
				// Inside a property getter, GetCurrentMethod returns the get accessor itself, here
				// get_Export declared on Strings.Misc. The method passed therefore carries both
				// the property name and the nested class it sits in, and the second argument is
				// the English text. Renaming the property or moving it to another nested class
				// changes the method object StringsManager receives, even when the text is
				// unchanged. Every getter below follows this same pattern.
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Export Report to File"); }
			}
			/// <summary>Exporting '{0}' to {1} ...</summary>
			[EndUserLocalizeOptions()]
			public static string ExportingFmt { 
				// Holds two composite-format placeholders. With the English text,
				// string.Format(ExportingFmt, "Sales", "out.pdf") yields "Exporting 'Sales' to
				// out.pdf ...". A translation must keep {0} and {1}. An index at or beyond the
				// number of arguments makes string.Format throw FormatException, and literal
				// braces have to be doubled.
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Exporting '{0}' to {1} ..."); }
			}
			/// <summary>'{0}' saved to {1}</summary>
			[EndUserLocalizeOptions()]
			public static string ExportedFmt { 
				// The single quotes and the word "to" are plain text, because only braces are
				// special in composite formatting. For example, string.Format(ExportedFmt,
				// "Sales", "out.pdf") gives "'Sales' saved to out.pdf".
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"'{0}' saved to {1}"); }
			}
			/// <summary>[ERROR]: {0}</summary>
			[EndUserLocalizeOptions()]
			public static string ErrorFmt { 
				// The square brackets and colon are literal characters. Formatting with "Disk
				// full" gives "[ERROR]: Disk full", so only {0} carries the variable part.
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"[ERROR]: {0}"); }
			}
			/// <summary>Error</summary>
			[EndUserLocalizeOptions()]
			public static string ErrorMessageTitle { 
				// Contains no placeholder, so it can be shown without string.Format. If it were
				// formatted anyway, a translation that contains a single brace would throw.
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Error"); }
			}
			/// <summary>No matches found.</summary>
			[EndUserLocalizeOptions()]
			public static string NoMatchesFound { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"No matches found."); }
			}
			/// <summary>Page {0} is loading...</summary>
			[EndUserLocalizeOptions()]
			public static string PageLoadingFmt { 
				// One placeholder for the page. With the English text,
				// string.Format(PageLoadingFmt, 5) gives "Page 5 is loading...".
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Page {0} is loading..."); }
			}
			/// <summary>{0} print job</summary>
			[EndUserLocalizeOptions()]
			public static string PrintJobNameFmt { 
				// The job name is built by putting a name in front of the fixed words. For
				// example, "Sales" becomes "Sales print job".
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"{0} print job"); }
			}
			/// <summary>Printing is not supported on this platform.</summary>
			[EndUserLocalizeOptions()]
			public static string PrintingRequiresDirect2D11 { 
				// The returned text is as shown and does not mention a Direct2D version, whatever
				// the property name says.
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Printing is not supported on this platform."); }
			}
			/// <summary>Ready</summary>
			[EndUserLocalizeOptions()]
			public static string ReadyStatus { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Ready"); }
			}
			/// <summary>To view this element you need at least Windows 7 SP1 with Platform Update.</summary>
			[EndUserLocalizeOptions()]
			public static string RequiresWindows7PlatformUpdate { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"To view this element you need at least Windows 7 SP1 with Platform Update."); }
			}
			/// <summary>Searching...</summary>
			[EndUserLocalizeOptions()]
			public static string Searching { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Searching..."); }
			}
			/// <summary>SelbeVexPane is busy.</summary>
			public static string PaneIsBusy { 
				// Unlike the entries above it, this member carries no EndUserLocalizeOptions
				// attribute. The name inside the text is returned exactly as written.
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"SelbeVexPane is busy."); }
			}
			/// <summary>Exporting to XPS requires Direct2D 1.1.</summary>
			public static string XpsExportRequiresDirect2D11 { 
				// Like PaneIsBusy, this member has no EndUserLocalizeOptions attribute. It is
				// still looked up through StringsManager in the same way as the others.
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Exporting to XPS requires Direct2D 1.1."); }
			}
		}
		/// <summary>
		/// Contains strings from namespace C1.Win.FlexViewer.Document.Parameter
		/// </summary>
		public static class Parameter
		{
			/// <summary>(all)</summary>
			[EndUserLocalizeOptions()]
			public static string AllLabel { 
				// First member of the Parameter group, whose accessors are declared on
				// Strings.Parameter rather than Strings.Misc. The parentheses are part of the
				// text, not formatting.
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"(all)"); }
			}
			/// <summary>Apply Parameters</summary>
			[EndUserLocalizeOptions()]
			public static string ApplyParameters { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Apply Parameters"); }
			}
			/// <summary>No</summary>
			[EndUserLocalizeOptions()]
			public static string FalseLabel { 
				// The boolean labels map false to "No" and true to "Yes" (see TrueLabel below).
				// They are separate members, so each one can be translated on its own.
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"No"); }
			}
			/// <summary>[{0}] is an invalid value for a parameter of type [{1}].</summary>
			[EndUserLocalizeOptions()]
			public static string InvalidValueFmt { 
				// Two placeholders inside literal square brackets. For example,
				// string.Format(InvalidValueFmt, "abc", "Integer") gives "[abc] is an invalid
				// value for a parameter of type [Integer].". Translations must keep both indices.
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"[{0}] is an invalid value for a parameter of type [{1}]."); }
			}
			/// <summary>Null</summary>
			[EndUserLocalizeOptions()]
			public static string NullLabel { 
				// NullLabel and NoneLabel are distinct members with distinct texts, "Null" and
				// "(none)". Changing one does not affect the other.
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Null"); }
			}
			/// <summary>(none)</summary>
			[EndUserLocalizeOptions()]
			public static string NoneLabel { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"(none)"); }
			}
			/// <summary>Parameters</summary>
			[EndUserLocalizeOptions()]
			public static string ParametersHeader { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Parameters"); }
			}
			/// <summary>(Select All)</summary>
			[EndUserLocalizeOptions()]
			public static string SelectAllLabel { 
				// The parenthesised "(Select All)" here is a different member from
				// RibbonItems.CtxSelectAllButtonText, whose text has no parentheses.
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"(Select All)"); }
			}
			/// <summary>&lt;select value&gt;</summary>
			[EndUserLocalizeOptions()]
			public static string SelectValue { 
				// The angle brackets are literal characters in the string. Only the XML summary
				// above escapes them as &lt; and &gt;.
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"<select value>"); }
			}
			/// <summary>Yes</summary>
			[EndUserLocalizeOptions()]
			public static string TrueLabel { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Yes"); }
			}
			/// <summary>Parameter value not specified.</summary>
			[EndUserLocalizeOptions()]
			public static string ValueNotSpecified { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Parameter value not specified."); }
			}
		}
		/// <summary>
		/// Contains strings from namespace C1.Win.FlexViewer.RibbonItems
		/// </summary>
		public static class RibbonItems
		{
			/// <summary>Close the text search bar</summary>
			[EndUserLocalizeOptions()]
			public static string CloseSearchButtonToolTip { 
				// First member of the RibbonItems group. Its accessors are declared on
				// Strings.RibbonItems, so a text repeated from another group still reaches
				// StringsManager under a different method.
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Close the text search bar"); }
			}
			/// <summary>Find:</summary>
			[EndUserLocalizeOptions()]
			public static string SearchTextBoxLabel { 
				// The trailing colon is part of the text, so a label that shows this string does
				// not add its own.
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Find:"); }
			}
			/// <summary>Text to search</summary>
			[EndUserLocalizeOptions()]
			public static string SearchTextBoxToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Text to search"); }
			}
			/// <summary>Next</summary>
			[EndUserLocalizeOptions()]
			public static string SearchNextButtonText { 
				// Next and Previous, with their tooltips below, come as text and tooltip pairs.
				// Each half is a separate property and is looked up separately.
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Next"); }
			}
			/// <summary>Search for the next occurrence</summary>
			[EndUserLocalizeOptions()]
			public static string SearchNextButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Search for the next occurrence"); }
			}
			/// <summary>Previous</summary>
			[EndUserLocalizeOptions()]
			public static string SearchPrevButtonText { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Previous"); }
			}
			/// <summary>Search for the previous occurrence</summary>
			[EndUserLocalizeOptions()]
			public static string SearchPrevButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Search for the previous occurrence"); }
			}
			/// <summary>Match Case</summary>
			[EndUserLocalizeOptions()]
			public static string MatchCaseButtonText { 
				// Match Case, Whole Word and Current Page each have a button text and a tooltip,
				// and each is its own member.
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Match Case"); }
			}
			/// <summary>Match case while searching</summary>
			[EndUserLocalizeOptions()]
			public static string MatchCaseButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Match case while searching"); }
			}
			/// <summary>Whole Word</summary>
			[EndUserLocalizeOptions()]
			public static string MatchWholeWordButtonText { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Whole Word"); }
			}
			/// <summary>Match whole word</summary>
			[EndUserLocalizeOptions()]
			public static string MatchWholeWordButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Match whole word"); }
			}
			/// <summary>Current Page</summary>
			[EndUserLocalizeOptions()]
			public static string SearchOnCurrentPageButtonText { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Current Page"); }
			}
			/// <summary>Limit search to current page</summary>
			[EndUserLocalizeOptions()]
			public static string SearchOnCurrentPageButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Limit search to current page"); }
			}
			/// <summary>Rotate view counterclockwise</summary>
			[EndUserLocalizeOptions()]
			public static string RotateCounterClockwiseButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Rotate view counterclockwise"); }
			}
			/// <summary>Rotate view clockwise</summary>
			[EndUserLocalizeOptions()]
			public static string RotateClockwiseButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Rotate view clockwise"); }
			}
			/// <summary>Single page view</summary>
			[EndUserLocalizeOptions()]
			public static string SinglePageButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Single page view"); }
			}
			/// <summary>Continuous view</summary>
			[EndUserLocalizeOptions()]
			public static string ContinuousViewButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Continuous view"); }
			}
			/// <summary>Two pages view</summary>
			[EndUserLocalizeOptions()]
			public static string TwoPagesButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Two pages view"); }
			}
			/// <summary>Two pages continuous view</summary>
			[EndUserLocalizeOptions()]
			public static string TwoPagesContinuousButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Two pages continuous view"); }
			}
			/// <summary>   {0}%</summary>
			[EndUserLocalizeOptions()]
			public static string SbZoomLevelButtonText { 
				// The three leading spaces are part of the returned text. With the English text,
				// string.Format(SbZoomLevelButtonText, 150) gives "   150%". The percent sign lies
				// outside the braces, so it is printed literally and is not a format specifier.
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"   {0}%"); }
			}
			/// <summary>Adjust zoom level, rotation, and viewing mode (continuous/page sets)</summary>
			[EndUserLocalizeOptions()]
			public static string SbZoomLevelButtonToolTip { 
				// This text is identical to ZoomLevelButtonToolTip further down, but the two are
				// separate accessors and can return different translations.
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Adjust zoom level, rotation, and viewing mode (continuous/page sets)"); }
			}
			/// <summary>Zoom</summary>
			[EndUserLocalizeOptions()]
			public static string ZoomTrackBarToolTip { 
				// "Zoom" is also the text of ZoomGroupText, ZoomLevelButtonText and
				// ZoomDialog.DialogCaption. Each is a separate getter, so StringsManager receives
				// four different methods for the same English word.
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Zoom"); }
			}
			/// <summary>Copy</summary>
			[EndUserLocalizeOptions()]
			public static string CtxCopyButtonText { 
				// The Ctx-prefixed members are short button texts without tooltips. Copy, Select
				// All and Zoom In/Out here do not share members with the similar ribbon buttons.
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Copy"); }
			}
			/// <summary>Deselect All</summary>
			[EndUserLocalizeOptions()]
			public static string CtxDeselectAllButtonText { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Deselect All"); }
			}
			/// <summary>Select All</summary>
			[EndUserLocalizeOptions()]
			public static string CtxSelectAllButtonText { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Select All"); }
			}
			/// <summary>Select Tool</summary>
			[EndUserLocalizeOptions()]
			public static string CtxSelectToolButtonText { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Select Tool"); }
			}
			/// <summary>Zoom In</summary>
			[EndUserLocalizeOptions()]
			public static string CtxZoomInButtonText { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Zoom In"); }
			}
			/// <summary>Zoom Out</summary>
			[EndUserLocalizeOptions()]
			public static string CtxZoomOutButtonText { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Zoom Out"); }
			}
			/// <summary>Find Text</summary>
			[EndUserLocalizeOptions()]
			public static string CtxFindTextButtonText { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Find Text"); }
			}
			/// <summary>Hand Tool</summary>
			[EndUserLocalizeOptions()]
			public static string HandToolButtonText { 
				// Hand Tool and Text Select Tool each have their own text and tooltip members.
				// Text Select Tool uses a longer label than CtxSelectToolButtonText.
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Hand Tool"); }
			}
			/// <summary>Scroll in window using the mouse</summary>
			[EndUserLocalizeOptions()]
			public static string HandToolButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Scroll in window using the mouse"); }
			}
			/// <summary>Text Select Tool</summary>
			[EndUserLocalizeOptions()]
			public static string SelectToolButtonText { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Text Select Tool"); }
			}
			/// <summary>Select text to copy</summary>
			[EndUserLocalizeOptions()]
			public static string SelectToolButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Select text to copy"); }
			}
			/// <summary>Back</summary>
			[EndUserLocalizeOptions()]
			public static string BackButtonText { 
				// Back and Forward, together with their tooltips, follow the same text and tooltip
				// pairing as the search buttons.
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Back"); }
			}
			/// <summary>Go back</summary>
			[EndUserLocalizeOptions()]
			public static string BackButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Go back"); }
			}
			/// <summary>Forward</summary>
			[EndUserLocalizeOptions()]
			public static string ForwardButtonText { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Forward"); }
			}
			/// <summary>Go forward</summary>
			[EndUserLocalizeOptions()]
			public static string ForwardButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Go forward"); }
			}
			/// <summary>View</summary>
			[EndUserLocalizeOptions()]
			public static string ViewGroupText { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"View"); }
			}
			/// <summary>Export</summary>
			[EndUserLocalizeOptions()]
			public static string ExportButtonText { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Export"); }
			}
			/// <summary>Export the current report to a file</summary>
			[EndUserLocalizeOptions()]
			public static string ExportButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Export the current report to a file"); }
			}
			/// <summary>Print</summary>
			[EndUserLocalizeOptions()]
			public static string PrintButtonText { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Print"); }
			}
			/// <summary>Print the current report</summary>
			[EndUserLocalizeOptions()]
			public static string PrintButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Print the current report"); }
			}
			/// <summary>Parameters</summary>
			[EndUserLocalizeOptions()]
			public static string ParametersButtonText { 
				// This shares the English "Parameters" with Parameter.ParametersHeader, but it is
				// declared on a different nested class.
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Parameters"); }
			}
			/// <summary>Report parameters</summary>
			[EndUserLocalizeOptions()]
			public static string ParametersButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Report parameters"); }
			}
			/// <summary>Stop</summary>
			[EndUserLocalizeOptions()]
			public static string StopLoadingButtonText { 
				// Stop and its tooltip are independent of the Refresh pair further down, even
				// though both concern report loading.
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Stop"); }
			}
			/// <summary>Stop loading report</summary>
			[EndUserLocalizeOptions()]
			public static string StopLoadingButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Stop loading report"); }
			}
			/// <summary>Pages</summary>
			[EndUserLocalizeOptions()]
			public static string PagesGroupText { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Pages"); }
			}
			/// <summary>Page Setup</summary>
			[EndUserLocalizeOptions()]
			public static string PageSetupButtonText { 
				// Page Setup, Print Layout, Portrait and Landscape each have a text member and a
				// tooltip member.
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Page Setup"); }
			}
			/// <summary>Change page settings of the current report</summary>
			[EndUserLocalizeOptions()]
			public static string PageSetupButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Change page settings of the current report"); }
			}
			/// <summary>Print Layout</summary>
			[EndUserLocalizeOptions()]
			public static string PaginatedButtonText { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Print Layout"); }
			}
			/// <summary>Switch between printable and non-formatted layout</summary>
			[EndUserLocalizeOptions()]
			public static string PaginatedButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Switch between printable and non-formatted layout"); }
			}
			/// <summary>Portrait</summary>
			[EndUserLocalizeOptions()]
			public static string PortraitButtonText { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Portrait"); }
			}
			/// <summary>Portrait orientation</summary>
			[EndUserLocalizeOptions()]
			public static string PortraitButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Portrait orientation"); }
			}
			/// <summary>Landscape</summary>
			[EndUserLocalizeOptions()]
			public static string LandscapeButtonText { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Landscape"); }
			}
			/// <summary>Landscape orientation</summary>
			[EndUserLocalizeOptions()]
			public static string LandscapeButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Landscape orientation"); }
			}
			/// <summary>Refresh</summary>
			[EndUserLocalizeOptions()]
			public static string RefreshButtonText { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Refresh"); }
			}
			/// <summary>Regenerate the report</summary>
			[EndUserLocalizeOptions()]
			public static string RefreshButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Regenerate the report"); }
			}
			/// <summary>Navigation</summary>
			[EndUserLocalizeOptions()]
			public static string NavigationGroupText { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Navigation"); }
			}
			/// <summary>Go to the first page of the document</summary>
			[EndUserLocalizeOptions()]
			public static string FirstPageButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Go to the first page of the document"); }
			}
			/// <summary>Go to the previous page of the document</summary>
			[EndUserLocalizeOptions()]
			public static string PrevPageButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Go to the previous page of the document"); }
			}
			/// <summary>The current page number</summary>
			[EndUserLocalizeOptions()]
			public static string PageNumberBoxToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"The current page number"); }
			}
			/// <summary>Page </summary>
			[EndUserLocalizeOptions()]
			public static string PageNumberBoxLabel { 
				// The trailing space is part of the text. It separates the label from the page
				// number shown after it.
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Page "); }
			}
			/// <summary> of {0}</summary>
			[EndUserLocalizeOptions()]
			public static string PageCountLabelText { 
				// "\x0020" is a C# escape for a space, so the text starts with one space. For
				// example, with 12 pages string.Format gives " of 12", and placed after "Page "
				// and a number box showing 3 the line reads "Page 3 of 12".
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"\x0020of {0}"); }
			}
			/// <summary>Number of pages in the current document</summary>
			[EndUserLocalizeOptions()]
			public static string PageCountLabelToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Number of pages in the current document"); }
			}
			/// <summary>Go to the next page of the document</summary>
			[EndUserLocalizeOptions()]
			public static string NextPageButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Go to the next page of the document"); }
			}
			/// <summary>Go to the last page of the document</summary>
			[EndUserLocalizeOptions()]
			public static string LastPageButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Go to the last page of the document"); }
			}
			/// <summary>Page Sets</summary>
			[EndUserLocalizeOptions()]
			public static string PageSetsCheckBoxText { 
				// Page Sets and its tooltip form one more independent text and tooltip pair.
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Page Sets"); }
			}
			/// <summary>Navigate to page sets instead of pages (for non-continuous mode)</summary>
			[EndUserLocalizeOptions()]
			public static string PageSetsCheckBoxToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Navigate to page sets instead of pages (for non-continuous mode)"); }
			}
			/// <summary>Zoom</summary>
			[EndUserLocalizeOptions()]
			public static string ZoomGroupText { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Zoom"); }
			}
			/// <summary>Zoom</summary>
			[EndUserLocalizeOptions()]
			public static string ZoomLevelButtonText { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Zoom"); }
			}
			/// <summary>Adjust zoom level, rotation, and viewing mode (continuous/page sets)</summary>
			[EndUserLocalizeOptions()]
			public static string ZoomLevelButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Adjust zoom level, rotation, and viewing mode (continuous/page sets)"); }
			}
			/// <summary>Actual Size</summary>
			[EndUserLocalizeOptions()]
			public static string Zoom100ButtonText { 
				// "Actual Size" also appears as ZoomDialog.ActualSizeOption. Page Width and Whole
				// Page below are repeated in the dialog in the same way.
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Actual Size"); }
			}
			/// <summary>Zoom the document to 100% of the normal size</summary>
			[EndUserLocalizeOptions()]
			public static string Zoom100ButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Zoom the document to 100% of the normal size"); }
			}
			/// <summary>Page Width</summary>
			[EndUserLocalizeOptions()]
			public static string PageWidthButtonText { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Page Width"); }
			}
			/// <summary>Zoom pages to fill the window width</summary>
			[EndUserLocalizeOptions()]
			public static string PageWidthButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Zoom pages to fill the window width"); }
			}
			/// <summary>Whole Page</summary>
			[EndUserLocalizeOptions()]
			public static string WholePageButtonText { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Whole Page"); }
			}
			/// <summary>Zoom pages to fit within the window</summary>
			[EndUserLocalizeOptions()]
			public static string WholePageButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Zoom pages to fit within the window"); }
			}
			/// <summary>Tools</summary>
			[EndUserLocalizeOptions()]
			public static string ToolsGroupText { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Tools"); }
			}
			/// <summary>Outlines</summary>
			[EndUserLocalizeOptions()]
			public static string OutlineButtonText { 
				// Outlines, Thumbnails, Find and Copy Text each come with a tooltip. The
				// Tb-prefixed members further down repeat several of these tooltips.
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Outlines"); }
			}
			/// <summary>Outlines panel</summary>
			[EndUserLocalizeOptions()]
			public static string OutlineButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Outlines panel"); }
			}
			/// <summary>Thumbnails</summary>
			[EndUserLocalizeOptions()]
			public static string ThumbnailsButtonText { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Thumbnails"); }
			}
			/// <summary>Page Thumbnails</summary>
			[EndUserLocalizeOptions()]
			public static string ThumbnailsButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Page Thumbnails"); }
			}
			/// <summary>Find</summary>
			[EndUserLocalizeOptions()]
			public static string FindTextButtonText { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Find"); }
			}
			/// <summary>Find text in the document</summary>
			[EndUserLocalizeOptions()]
			public static string FindTextButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Find text in the document"); }
			}
			/// <summary>Copy Text</summary>
			[EndUserLocalizeOptions()]
			public static string CopyTextButtonText { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Copy Text"); }
			}
			/// <summary>Copy the selected text</summary>
			[EndUserLocalizeOptions()]
			public static string CopyTextButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Copy the selected text"); }
			}
			/// <summary>Switch between printable and non-formatted layout</summary>
			[EndUserLocalizeOptions()]
			public static string TbPaginatedButtonToolTip { 
				// The Tb-prefixed members repeat ribbon tooltips and labels word for word, for
				// example PaginatedButtonToolTip. Each is still a separate accessor, so changing
				// one leaves the other untouched.
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Switch between printable and non-formatted layout"); }
			}
			/// <summary>Report parameters</summary>
			[EndUserLocalizeOptions()]
			public static string TbParametersButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Report parameters"); }
			}
			/// <summary>Export to a file</summary>
			[EndUserLocalizeOptions()]
			public static string TbExportButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Export to a file"); }
			}
			/// <summary>Print the document</summary>
			[EndUserLocalizeOptions()]
			public static string TbPrintButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Print the document"); }
			}
			/// <summary>Go to the first page</summary>
			[EndUserLocalizeOptions()]
			public static string TbFirstPageButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Go to the first page"); }
			}
			/// <summary>Go to the previous page</summary>
			[EndUserLocalizeOptions()]
			public static string TbPrevPageButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Go to the previous page"); }
			}
			/// <summary>Page </summary>
			[EndUserLocalizeOptions()]
			public static string TbPageNumberBoxLabel { 
				// Same trailing-space label as PageNumberBoxLabel, declared as a separate member.
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Page "); }
			}
			/// <summary>The current page number</summary>
			[EndUserLocalizeOptions()]
			public static string TbPageNumberBoxToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"The current page number"); }
			}
			/// <summary> of {0}</summary>
			[EndUserLocalizeOptions()]
			public static string TbPageCountLabelText { 
				// Same "\x0020of {0}" pattern as PageCountLabelText. With 7 pages it formats to "
				// of 7".
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"\x0020of {0}"); }
			}
			/// <summary>Number of pages</summary>
			[EndUserLocalizeOptions()]
			public static string TbPageCountLabelToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Number of pages"); }
			}
			/// <summary>Go to the next page</summary>
			[EndUserLocalizeOptions()]
			public static string TbNextPageButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Go to the next page"); }
			}
			/// <summary>Go to the last page</summary>
			[EndUserLocalizeOptions()]
			public static string TbLastPageButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Go to the last page"); }
			}
			/// <summary>Outlines panel</summary>
			[EndUserLocalizeOptions()]
			public static string TbOutlineButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Outlines panel"); }
			}
			/// <summary>Page Thumbnails</summary>
			[EndUserLocalizeOptions()]
			public static string TbThumbnailsButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Page Thumbnails"); }
			}
			/// <summary>Find text in the document</summary>
			[EndUserLocalizeOptions()]
			public static string TbFindTextButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Find text in the document"); }
			}
			/// <summary>Minimize the Ribbon</summary>
			[EndUserLocalizeOptions()]
			public static string TbMinimizeRibbonButtonToolTip { 
				// Minimize and Expand are the two tooltips for the same kind of toggle. Each state
				// reads its own member.
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Minimize the Ribbon"); }
			}
			/// <summary>Expand the Ribbon</summary>
			[EndUserLocalizeOptions()]
			public static string TbExpandRibbonButtonToolTip { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Expand the Ribbon"); }
			}
		}
		/// <summary>
		/// Contains strings from namespace C1.Win.FlexViewer.Controls.ZoomDialog
		/// </summary>
		public static class ZoomDialog
		{
			/// <summary>Zoom</summary>
			[EndUserLocalizeOptions()]
			public static string DialogCaption { 
				// First member of the ZoomDialog group, whose accessors are declared on
				// Strings.ZoomDialog. It reuses the word "Zoom" from the ribbon as a separate
				// entry.
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Zoom"); }
			}
			/// <summary>Zoom % :</summary>
			[EndUserLocalizeOptions()]
			public static string ZoomLabel { 
				// Holds no placeholder, so the percent sign and the space before the colon are
				// returned as written.
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Zoom % :"); }
			}
			/// <summary>Actual Size</summary>
			[EndUserLocalizeOptions()]
			public static string ActualSizeOption { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Actual Size"); }
			}
			/// <summary>Page Width</summary>
			[EndUserLocalizeOptions()]
			public static string PageWidthOption { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Page Width"); }
			}
			/// <summary>Whole Page</summary>
			[EndUserLocalizeOptions()]
			public static string WholePageOption { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Whole Page"); }
			}
			/// <summary>Custom</summary>
			[EndUserLocalizeOptions()]
			public static string CustomZoomOption { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Custom"); }
			}
			/// <summary>Auto Zoom</summary>
			[EndUserLocalizeOptions()]
			public static string AutoZoomGroupBox { 
				// The group box title and the row and column labels are separate members. The row
				// and column labels end with a colon.
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Auto Zoom"); }
			}
			/// <summary>Page Rows:</summary>
			[EndUserLocalizeOptions()]
			public static string PageRowsLabel { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Page Rows:"); }
			}
			/// <summary>Page Columns:</summary>
			[EndUserLocalizeOptions()]
			public static string PageColumnsLabel { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Page Columns:"); }
			}
			/// <summary>Continuous</summary>
			[EndUserLocalizeOptions()]
			public static string ContinuousCheck { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Continuous"); }
			}
			/// <summary>Wide Layout by Default</summary>
			[EndUserLocalizeOptions()]
			public static string WideLayoutCheck { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Wide Layout by Default"); }
			}
			/// <summary>Facing Pages, Cover on Right</summary>
			[EndUserLocalizeOptions()]
			public static string FacingPagesCheck { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Facing Pages, Cover on Right"); }
			}
			/// <summary>No Rotation</summary>
			[EndUserLocalizeOptions()]
			public static string NoRotationItem { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"No Rotation"); }
			}
			/// <summary>Rotate 90° Clockwise</summary>
			[EndUserLocalizeOptions()]
			public static string Rotate90ClockwiseItem { 
				// The degree sign is a non-ASCII character in the literal, so the source file's
				// encoding must keep it intact for the English text to show correctly.
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Rotate 90° Clockwise"); }
			}
			/// <summary>Rotate 90° Counter-Clockwise</summary>
			[EndUserLocalizeOptions()]
			public static string Rotate90CounterClockwiseItem { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Rotate 90° Counter-Clockwise"); }
			}
			/// <summary>Rotate 180°</summary>
			[EndUserLocalizeOptions()]
			public static string Rotate180Item { 
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"Rotate 180°"); }
			}
			/// <summary>&amp;Close</summary>
			[EndUserLocalizeOptions()]
			public static string CloseButton { 
				// In WinForms button text, a single ampersand marks the next character as the
				// keyboard mnemonic, here underlining C for Alt+C. A translation should keep one
				// ampersand before its chosen letter and use "&&" for a literal ampersand. The
				// summary shows &amp; only because of XML escaping.
				get { return StringsManager.GetString(MethodBase.GetCurrentMethod(),"&Close"); }
			}
		}
	}
}
