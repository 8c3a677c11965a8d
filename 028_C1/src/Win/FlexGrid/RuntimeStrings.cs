/*
 * Supplies localizable text for the grid at run time and fills list controls from localized
 * pipe-separated strings. Text properties, including those in the nested Errors and ContextMenu
 * classes, pass their own accessor and an English default to StringsManager and return the result
 * on every read. SetItemsFromString is the one member that chooses a culture explicitly. It asks
 * GetCultureByLanguage to turn an ICustomLocalizer's language into a CultureInfo, fetches the
 * named resource in that culture, splits it on '|' and replaces the items of a ComboBox or
 * ListBox. UICulture is read fresh on each call, and ResourceManager is only stored.
 */
using System;
using System.Resources;
using System.Globalization;
using System.Reflection;

namespace C1.Win.FlexGrid
{
    public static class RuntimeStrings
	{
        /// <summary>
        /// Set only through the ResourceManager property; nothing else in this class reads it.
        /// </summary>
        private static ResourceManager s_ResourceManager;
        public static ResourceManager ResourceManager
        {
            get
            {
                return s_ResourceManager;
            }
            set
            {
                s_ResourceManager = value;
            }

        }

        /// <summary>
        /// Not cached: each read returns the calling thread's current UI culture, so a change to
        /// CultureInfo.CurrentUICulture shows up on the next read.
        /// </summary>
        public static CultureInfo UICulture
        {
            get
            {
                return System.Globalization.CultureInfo.CurrentUICulture;
            }
        }

        /// <summary>
        /// The default text for a null value is the literal "(null)", parentheses included.
        /// </summary>
        public static string NullString { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "(null)"); } }


        /// <summary>
        /// Replaces the items of ctl with the pieces of a localized string. Only a ComboBox or a
        /// ListBox is filled; any other control is left untouched. Any control is also left
        /// untouched when the lookup returns null. localizer must not be null, because
        /// GetCultureByLanguage calls GetLanguage on it.
        /// </summary>
        internal static void SetItemsFromString(System.Windows.Forms.Control ctl, string resourceName, C1.Util.Localization.ICustomLocalizer localizer)
        {
            // The culture is decided before the lookup, from the localizer's language or, when
            // that has no case, from the thread's UI culture.
            CultureInfo ci = GetCultureByLanguage(localizer);
            // ComboBox and ListBox share no base type that exposes Items, so each is handled in
            // its own branch.
            var comboBox = ctl as System.Windows.Forms.ComboBox;

            // Looks up resourceName on RuntimeStrings in culture ci. Whatever resourceName is, the
            // third argument is the current text of ConditionFilterEditorCmbItems, which is itself
            // a lookup in the thread's culture.
            string s = C1.Win.Localization.StringsManager.GetString(typeof(RuntimeStrings), resourceName, ConditionFilterEditorCmbItems, ci);
            // A null result keeps the control's existing items instead of clearing them.
            if (s == null)
                return;

            if (comboBox != null)
            {
                // Clearing first means a repeated call replaces the list instead of appending a
                // second copy.
                comboBox.Items.Clear();
                // Split keeps empty pieces, so "a||b" gives three items with an empty one in the
                // middle. With the default filter text this yields eleven entries, from (Not Set)
                // to Ends with, and each item's index matches its position in the string.
                string[] ss = s.Split('|');
                foreach (string item in ss)
                    comboBox.Items.Add(item);
                return;
            }

            // Reached only when ctl is not a ComboBox.
            var listBox = ctl as System.Windows.Forms.ListBox;
            if (listBox != null)
            {
                listBox.Items.Clear();
                string[] ss = s.Split('|');
                foreach (string item in ss)
                    listBox.Items.Add(item);
                return;
            }


        }

        /// <summary>
        /// Eleven choices separated by '|'. Split as in SetItemsFromString, such text gives one
        /// item per choice, so a translation needs '|' as its separator, and reordering the pieces
        /// changes which index holds which choice.
        /// </summary>
        public static string ConditionFilterEditorCmbItems { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "(Not Set)|Equals|does Not Equal|is Greater than|is Less than|is Greater than or Equal to|is Less than or Equal to|Contains|does Not Contain|Begins with|Ends with"); } }

        /// <summary>
        /// Builds the culture from two sources: the thread's UI culture name as the starting point,
        /// overridden by the localizer's language when that language has a case below. For example,
        /// UI culture zh-HK with a localizer reporting German gives de; the same UI culture with a
        /// language that has no case gives zh-TW. A new CultureInfo is created on every call.
        /// </summary>
        internal static CultureInfo GetCultureByLanguage(C1.Util.Localization.ICustomLocalizer localizer)
        {
            string lang = CultureInfo.CurrentUICulture.Name;
            // The three listed Chinese region names collapse to zh-TW; any other name, such as
            // zh-CN, passes through unchanged.
            if (lang == "zh-TW" || lang == "zh-HK" || lang == "zh-MO")
            {
                lang = "zh-TW";
            }

            // localizer is dereferenced here, so a null localizer ends the call with a
            // NullReferenceException.
            switch (localizer.GetLanguage())
            {
                // Each case sets a two-letter neutral name, except ChineseTraditional, which sets
                // the regional zh-TW. Every matched case discards the UI culture name taken above.
                case C1.Util.Localization.Language.Arabic:
                    lang = "ar";
                    break;
                case C1.Util.Localization.Language.Czech:
                    lang = "cs";
                    break;
                case C1.Util.Localization.Language.Danish:
                    lang = "da";
                    break;
                case C1.Util.Localization.Language.Dutch:
                    lang = "nl";
                    break;
                case C1.Util.Localization.Language.English:
                    lang = "en";
                    break;
                case C1.Util.Localization.Language.Finnish:
                    lang = "fi";
                    break;
                case C1.Util.Localization.Language.French:
                    lang = "fr";
                    break;
                case C1.Util.Localization.Language.German:
                    lang = "de";
                    break;
                case C1.Util.Localization.Language.Greek:
                    lang = "el";
                    break;
                case C1.Util.Localization.Language.Hebrew:
                    lang = "he";
                    break;
                case C1.Util.Localization.Language.Italian:
                    lang = "it";
                    break;
                case C1.Util.Localization.Language.Japanese:
                    lang = "ja";
                    break;
                case C1.Util.Localization.Language.Norwegian:
                    lang = "no";
                    break;
                case C1.Util.Localization.Language.Polish:
                    lang = "pl";
                    break;
                case C1.Util.Localization.Language.Portuguese:
                    lang = "pt";
                    break;
                case C1.Util.Localization.Language.Russian:
                    lang = "ru";
                    break;
                case C1.Util.Localization.Language.Slovak:
                    lang = "sk";
                    break;
                case C1.Util.Localization.Language.Spanish:
                    lang = "es";
                    break;
                case C1.Util.Localization.Language.Swedish:
                    lang = "sv";
                    break;
                // Chinese and ChineseTraditional give different names: zh for the first and zh-TW
                // for the second.
                case C1.Util.Localization.Language.Chinese:
                    lang = "zh";
                    break;
                case C1.Util.Localization.Language.ChineseTraditional:
                    lang = "zh-TW";
                    break;
                case C1.Util.Localization.Language.Turkish:
                    lang = "tr";
                    break;
                case C1.Util.Localization.Language.Persian:
                    lang = "fa";
                    break;
                case C1.Util.Localization.Language.Korean:
                    lang = "ko";
                    break;
                case C1.Util.Localization.Language.Hungarian:
                    lang = "hu";
                    break;
                // A language value without a case keeps the name taken from the UI culture,
                // including the zh-TW mapping applied above.
                default: break;
                }
                
            // If lang is not a name the runtime recognizes, the CultureInfo constructor throws an
            // ArgumentException-derived exception.
            return new System.Globalization.CultureInfo(lang);
        }

        /// <summary>
        /// Texts for exceptions and validation failures. They use the same getter pattern, with
        /// Errors as the declaring type of each accessor passed.
        /// </summary>
        public static class Errors
		{
			public static string InvalidExpressionColumnName			{ get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The Name property of the expression column cannot be empty."); } }

			public static string PropIsReadOnly							{ get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "This property is read-only."); } }
			/// <summary>
			/// States the rule that ClipSeparators holds exactly two characters that differ from
			/// each other.
			/// </summary>
			public static string ClipSeparatorsMustBeDistinctChars		{ get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "ClipSeparators must be a string with two distinct characters."); } }
			public static string EditorCannotBeSet						{ get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The Editor property can only be set from the StartEdit event handler."); } }
			public static string InvalidAggregateEnumValue				{ get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid value for AggregateEnum parameter."); } }

			public static string RowColRemoved							{ get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Row/Column has been removed from collection."); } }
			public static string RowsColsHaveNoParent					{ get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Row/Column collection does not have a parent grid."); } }
			public static string RowNotInGrid							{ get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Row does not belong to grid."); } }
			public static string ColNotInGrid							{ get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Column does not belong to grid."); } }
			public static string CannotMoveRowCol						{ get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot move row/column, new index is out of range."); } }
			/// <summary>
			/// The condition it describes, worked: index 8 with count 5 on a list of 10 reaches 13,
			/// which exceeds the size.
			/// </summary>
			public static string MoveRangeTooManyItems					{ get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Bad arguments in MoveRange command (index+count > list size)"); } }
			public static string MoveRangeIndexOutOfRange				{ get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Bad arguments in MoveRange command (indexNew is out of range)"); } }
			public static string InvalidDataRowPos						{ get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid position for data row."); } }
			/// <summary>
			/// One placeholder, the column name; formatted with Total, it reads "Cannot find column
			/// 'Total'."
			/// </summary>
			public static string CannotFindColFmt						{ get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot find column '{0}'."); } }
			public static string ColsCountMustBePositive				{ get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Number of columns must be positive."); } }
			public static string InvalidParamInSubtotalCall				{ get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid parameters in call to Subtotal method."); } }
			public static string InvalidCellRange						{ get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "CellRange is invalid."); } }
			public static string CannotInsertRowsIfBound				{ get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot insert rows when bound (only appending is supported)."); } }
			public static string ActionNotSupportedIfBound				{ get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Action not supported in bound mode."); } }
			public static string NullStyleInOwnerDraw					{ get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "OwnerDrawCellEventArgs has null Style."); } }
			/// <summary>
			/// The message states the rule as strictly greater than zero, so it covers a zero value
			/// too.
			/// </summary>
			public static string AutoSearchDelayMustBePositive			{ get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "AutoSearchDelay must be > 0."); } }

			public static string SourceRowNotNode						{ get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Source Row is not a node."); } }
			public static string CannotAddParentNode					{ get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot add Parent/Root nodes."); } }
			public static string CannotFindVisibleNode					{ get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot find visible node."); } }
			public static string CannotFindNewNodeLocation				{ get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot find location for new node."); } }
			public static string NeedTargetNodeForMove					{ get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Need target node argument for this type of move."); } }
			public static string InvalidTreeColumnIndex					{ get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Tree.Column property is not set to a valid column index."); } }

			public static string InvalidFileFormat						{ get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid file format."); } }
			/// <summary>
			/// Names SelectedRowsOnly and SelectedRangesOnly as flags of which at most one may be
			/// present.
			/// </summary>
			public static string InvalidFlagsFormat						{ get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "There can be only one flag from SelectedRowsOnly and SelectedRangesOnly."); } }
			public static string InvalidSelectParam						{ get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid parameters for Select method."); } }
			public static string InvalidStyleName						{ get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid style name."); } }
			public static string CannotRemoveBuiltinStyle				{ get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot remove built-in styles."); } }
			public static string StyleNotFound							{ get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Style not found in Collection."); } }
			public static string InvalidOrDuplicateStyleName			{ get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid or duplicate style name."); } }
			public static string BadMaskPlaceHolder						{ get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Mask placeHolder must be a printable character."); } }
			public static string StyleNotDefined						{ get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Style not defined."); } }
			public static string NoFlexGridInXml						{ get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot find 'C1FlexGrid' node in Xml document."); } }
			public static string CannotPrint							{ get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot print"); } }

			public static string NotC1SuperErrorProvider				{ get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Argument must be of C1SuperErrorProvider type."); } }
			public static string ExpressionEditorInvalidUsage			{ get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Invalid usage of ExpressionEditor. Please check, whether the ExpressionEditor is referenced."); } }

            // validation error messages
            public static string ValidationRequired                     { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The {0} field is required."); } }
            /// <summary>
            /// Uses {0} and {2} but not {1}, so it expects the argument order of
            /// ValidationStringLengthBetween: field name, maximum, minimum. With Name, 10 and 2 it
            /// reads "The field Name must be a string with a minimum length of 2." Formatting it
            /// with only two arguments throws a FormatException at {2}.
            /// </summary>
            public static string ValidationStringLengthMinimum          { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The field {0} must be a string with a minimum length of {2}."); } }
            /// <summary>
            /// Uses {0} and {1}; a third argument, when given, is ignored by formatting.
            /// </summary>
            public static string ValidationStringLengthMaximum          { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The field {0} must be a string with a maximum length of {1}."); } }
            /// <summary>
            /// The maximum is {1} and the minimum is {2}, which is the reverse of their order in
            /// the sentence. With Name, 10 and 2, the text says minimal length 2 and maximum length
            /// 10.
            /// </summary>
            public static string ValidationStringLengthBetween          { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The field {0} must be a string with a minimal length of {2} and a maximum length of {1}."); } }
            /// <summary>
            /// Here {1} is the lower bound and {2} the upper; with Age, 18 and 65 it reads "The
            /// field Age must be between 18 and 65."
            /// </summary>
            public static string ValidationRange                        { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "The field {0} must be between {1} and {2}."); } }
            /// <summary>
            /// Two placeholders, one for each of the two fields being compared.
            /// </summary>
            public static string ValidationCompare                      { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "'{0}' and '{1}' do not match."); } }


            /// <summary>
            /// Names the required selection mode, MultiRange, in quotes.
            /// </summary>
            public static string SelectionModeIsNotMultiRange { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "FlexGrid selection mode is not 'MultiRange'."); } }

        }

		/// <summary>
		/// Labels for context-menu entries; like the other texts, each is looked up on every read.
		/// </summary>
		public static class ContextMenu
		{
            public static string ClearGrouping      { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Clear Grouping"); } }
            public static string SortAscending      { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Sort Ascending"); } }
            public static string SortDescending     { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Sort Descending"); } }
            public static string GroupByThisColumn  { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Group by This Column"); } }
            public static string UnGroup            { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "UnGroup"); } }
            public static string HideThisColumn     { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Hide This Column"); } }
            /// <summary>
            /// AutoSize and AutoSizeAllColumns are separate keys, so their translations are
            /// independent of each other.
            /// </summary>
            public static string AutoSize           { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Auto Size"); } }
            public static string AutoSizeAllColumns { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Auto Size (All Columns)"); } }
            /// <summary>
            /// A label like the others; its position last in the class has no effect on its lookup.
            /// </summary>
            public static string OpenColumnPicker   { get { return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Open Column Picker"); } }
        }
	}
}
