namespace C1.Win.GanttView.Localization {
    using System;

    /// <summary>
    ///   Represents a strongly typed collection of string resources.
    /// </summary>
    public static partial class Strings {
        public static class Calendars {
            private static System.Collections.Hashtable _strings;

            static Calendars() {
                _strings = new System.Collections.Hashtable();
                _strings.Add("CalendarName", "Calendar Name:");
                _strings.Add("Title", "Manage Custom Calendars");
            }

            private static string Item(string key) {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Calendars." + key, (string)_strings[key], Strings.UICulture);
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Calendar Name:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string CalendarName {
                get {
                    return Item("CalendarName");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Manage Custom Calendars.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Title {
                get {
                    return Item("Title");
                }
            }
        }

        public static class Columns {
            private static System.Collections.Hashtable _strings;

            static Columns() {
                _strings = new System.Collections.Hashtable();
                _strings.Add("CheckVisibleColumns", "Check Visible Columns:");
                _strings.Add("Title", "Grid Columns");
            }

            private static string Item(string key) {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Columns." + key, (string)_strings[key], Strings.UICulture);
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Check Visible Columns:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string CheckVisibleColumns {
                get {
                    return Item("CheckVisibleColumns");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Grid Columns.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Title {
                get {
                    return Item("Title");
                }
            }
        }

        public static class Common {
            private static System.Collections.Hashtable _strings;

            static Common() {
                _strings = new System.Collections.Hashtable();
                _strings.Add("Ascending", "Ascending");
                _strings.Add("Add", "Add");
                _strings.Add("AllDays", "(all days)");
                _strings.Add("Apply", "Apply");
                _strings.Add("Auto", "Auto");
                _strings.Add("Cancel", "Cancel");
                _strings.Add("Close", "Close");
                _strings.Add("Complete", "Complete:");
                _strings.Add("CompleteThrough", "CompleteThrough:");
                _strings.Add("Day_Friday", "Friday");
                _strings.Add("Day_Monday", "Monday");
                _strings.Add("Day_Saturday", "Saturday");
                _strings.Add("Day_Sunday", "Sunday");
                _strings.Add("Day_Thursday", "Thursday");
                _strings.Add("Day_Tuesday", "Tuesday");
                _strings.Add("Day_Wednesday", "Wednesday");
                _strings.Add("Deadline", "Deadline:");
                _strings.Add("Descending", "Descending");
                _strings.Add("Default", "Default");
                _strings.Add("Duration", "Duration:");
                _strings.Add("FF", "FF");
                _strings.Add("FS", "FS");
                _strings.Add("LagInDays", "+{0} days");
                _strings.Add("Lag1Day", "+1 day");
                _strings.Add("Finish", "Finish:");
                _strings.Add("From", "From");
                _strings.Add("Manual", "Manual");
                _strings.Add("Milestone", "Milestone:");
                _strings.Add("Month_April", "April");
                _strings.Add("Month_August", "August");
                _strings.Add("Month_December", "December");
                _strings.Add("Month_February", "February");
                _strings.Add("Month_January", "January");
                _strings.Add("Month_July", "July");
                _strings.Add("Month_June", "June");
                _strings.Add("Month_March", "March");
                _strings.Add("Month_May", "May");
                _strings.Add("Month_November", "November");
                _strings.Add("Month_October", "October");
                _strings.Add("Month_September", "September");
                _strings.Add("No", "No");
                _strings.Add("None", "None");
                _strings.Add("NoneListItem", "(none)");
                _strings.Add("Notes", "Notes:");
                _strings.Add("OK", "OK");
                _strings.Add("PercentComplete", "% Complete:");
                _strings.Add("Remove", "Remove");
                _strings.Add("Reset", "&Reset");
                _strings.Add("Save", "Save");
                _strings.Add("SF", "SF");
                _strings.Add("SS", "SS");
                _strings.Add("Start", "Start:");
                _strings.Add("Task", "Task:");
                _strings.Add("SummaryTask", "Summary task:");
                _strings.Add("To", "To");
                _strings.Add("Yes", "Yes");
                _strings.Add("Delete", "Delete");
            }

            private static string Item(string key) {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Common." + key, (string)_strings[key], Strings.UICulture);
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Ascending.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Ascending {
                get {
                    return Item("Ascending");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Add.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Add {
                get {
                    return Item("Add");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to (all days).
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string AllDays {
                get {
                    return Item("AllDays");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Apply.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Apply {
                get {
                    return Item("Apply");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Auto.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Auto {
                get {
                    return Item("Auto");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Cancel.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Cancel {
                get {
                    return Item("Cancel");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Close.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Close {
                get {
                    return Item("Close");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Complete:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Complete {
                get {
                    return Item("Complete");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to CompleteThrough:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string CompleteThrough {
                get {
                    return Item("CompleteThrough");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Friday.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Day_Friday {
                get {
                    return Item("Day_Friday");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Monday.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Day_Monday {
                get {
                    return Item("Day_Monday");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Saturday.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Day_Saturday {
                get {
                    return Item("Day_Saturday");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Sunday.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Day_Sunday {
                get {
                    return Item("Day_Sunday");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Thursday.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Day_Thursday {
                get {
                    return Item("Day_Thursday");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Tuesday.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Day_Tuesday {
                get {
                    return Item("Day_Tuesday");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Wednesday.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Day_Wednesday {
                get {
                    return Item("Day_Wednesday");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Deadline:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Deadline {
                get {
                    return Item("Deadline");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Descending.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Descending {
                get {
                    return Item("Descending");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Default.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Default {
                get {
                    return Item("Default");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Duration:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Duration {
                get {
                    return Item("Duration");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to FF.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string FF {
                get {
                    return Item("FF");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to FS.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string FS {
                get {
                    return Item("FS");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to +{0} days.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string LagInDays {
                get {
                    return Item("LagInDays");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to +1 day.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Lag1Day {
                get {
                    return Item("Lag1Day");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Finish:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Finish {
                get {
                    return Item("Finish");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to From.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string From {
                get {
                    return Item("From");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Manual.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Manual {
                get {
                    return Item("Manual");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Milestone:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Milestone {
                get {
                    return Item("Milestone");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to April.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Month_April {
                get {
                    return Item("Month_April");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to August.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Month_August {
                get {
                    return Item("Month_August");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to December.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Month_December {
                get {
                    return Item("Month_December");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to February.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Month_February {
                get {
                    return Item("Month_February");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to January.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Month_January {
                get {
                    return Item("Month_January");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to July.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Month_July {
                get {
                    return Item("Month_July");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to June.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Month_June {
                get {
                    return Item("Month_June");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to March.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Month_March {
                get {
                    return Item("Month_March");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to May.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Month_May {
                get {
                    return Item("Month_May");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to November.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Month_November {
                get {
                    return Item("Month_November");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to October.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Month_October {
                get {
                    return Item("Month_October");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to September.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Month_September {
                get {
                    return Item("Month_September");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to No.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string No {
                get {
                    return Item("No");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to None.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string None {
                get {
                    return Item("None");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to (none).
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string NoneListItem {
                get {
                    return Item("NoneListItem");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Notes:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Notes {
                get {
                    return Item("Notes");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to OK.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string OK {
                get {
                    return Item("OK");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to % Complete:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string PercentComplete {
                get {
                    return Item("PercentComplete");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Remove.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Remove {
                get {
                    return Item("Remove");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to &amp;Reset.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Reset {
                get {
                    return Item("Reset");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Save.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Save {
                get {
                    return Item("Save");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to SF.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string SF {
                get {
                    return Item("SF");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to SS.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string SS {
                get {
                    return Item("SS");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Start:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Start {
                get {
                    return Item("Start");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Task:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Task {
                get {
                    return Item("Task");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Summary task:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string SummaryTask {
                get {
                    return Item("SummaryTask");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to To.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string To {
                get {
                    return Item("To");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Yes.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Yes {
                get {
                    return Item("Yes");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Delete.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Delete {
                get {
                    return Item("Delete");
                }
            }
        }

        public static class Errors {
            
            /// <summary>
            ///   Looks up a localized string similar to This property is read-only..
            /// </summary>
            public static string PropIsReadOnly {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "This property is read-only.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to ClipSeparators must be a string with two distinct characters..
            /// </summary>
            public static string ClipSeparatorsMustBeDistinctChars {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "ClipSeparators must be a string with two distinct characters.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to The Editor property can only be set from the StartEdit event handler..
            /// </summary>
            public static string EditorCannotBeSet {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "The Editor property can only be set from the StartEdit event handler.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Invalid value for AggregateEnum parameter.
            /// </summary>
            public static string InvalidAggregateEnumValue {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Invalid value for AggregateEnum parameter.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Row/Column has been removed from collection..
            /// </summary>
            public static string RowColRemoved {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Row/Column has been removed from collection.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Row/Column collection does not have a parent grid..
            /// </summary>
            public static string RowsColsHaveNoParent {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Row/Column collection does not have a parent grid.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Row does not belong to grid..
            /// </summary>
            public static string RowNotInGrid {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Row does not belong to grid.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Column does not belong to grid..
            /// </summary>
            public static string ColNotInGrid {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Column does not belong to grid.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Cannot move row/column, new index is out of range..
            /// </summary>
            public static string CannotMoveRowCol {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Cannot move row/column, new index is out of range.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Bad arguments in MoveRange command (index+count &gt; list size).
            /// </summary>
            public static string MoveRangeTooManyItems {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Bad arguments in MoveRange command (index+count > list size)");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Bad arguments in MoveRange command (indexNew is out of range).
            /// </summary>
            public static string MoveRangeIndexOutOfRange {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Bad arguments in MoveRange command (indexNew is out of range)");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Invalid position for data row..
            /// </summary>
            public static string InvalidDataRowPos {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Invalid position for data row.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Cannot find column &apos;{0}&apos;..
            /// </summary>
            public static string CannotFindColFmt {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Cannot find column '{0}'.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Number of columns must be positive..
            /// </summary>
            public static string ColsCountMustBePositive {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Number of columns must be positive.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Invalid parameters in call to Subtotal method..
            /// </summary>
            public static string InvalidParamInSubtotalCall {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Invalid parameters in call to Subtotal method.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to CellRange is invalid..
            /// </summary>
            public static string InvalidCellRange {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "CellRange is invalid.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Cannot insert rows when bound (only appending is supported)..
            /// </summary>
            public static string CannotInsertRowsIfBound {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Cannot insert rows when bound (only appending is supported).");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Action not supported in bound mode..
            /// </summary>
            public static string ActionNotSupportedIfBound {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Action not supported in bound mode.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to OwnerDrawCellEventArgs has null Style..
            /// </summary>
            public static string NullStyleInOwnerDraw {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "OwnerDrawCellEventArgs has null Style.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to AutoSearchDelay must be &gt; 0..
            /// </summary>
            public static string AutoSearchDelayMustBePositive {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "AutoSearchDelay must be > 0.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Source Row is not a node..
            /// </summary>
            public static string SourceRowNotNode {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Source Row is not a node.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Cannot add Parent/Root nodes..
            /// </summary>
            public static string CannotAddParentNode {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Cannot add Parent/Root nodes.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Cannot find visible node..
            /// </summary>
            public static string CannotFindVisibleNode {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Cannot find visible node.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Cannot find location for new node..
            /// </summary>
            public static string CannotFindNewNodeLocation {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Cannot find location for new node.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Need target node argument for this type of move..
            /// </summary>
            public static string NeedTargetNodeForMove {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Need target node argument for this type of move.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Tree.Column property is not set to a valid column index..
            /// </summary>
            public static string InvalidTreeColumnIndex {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Tree.Column property is not set to a valid column index.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Invalid file format.
            /// </summary>
            public static string InvalidFileFormat {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Invalid file format.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Invalid parameters for Select method..
            /// </summary>
            public static string InvalidSelectParam {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Invalid parameters for Select method.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Invalid style name.
            /// </summary>
            public static string InvalidStyleName {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Invalid style name.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Cannot remove built-in styles.
            /// </summary>
            public static string CannotRemoveBuiltinStyle {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Cannot remove built-in styles.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Style not found in Collection..
            /// </summary>
            public static string StyleNotFound {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Style not found in Collection.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Invalid or duplicate style name.
            /// </summary>
            public static string InvalidOrDuplicateStyleName {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Invalid or duplicate style name.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Mask placeHolder must be a printable character..
            /// </summary>
            public static string BadMaskPlaceHolder {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Mask placeHolder must be a printable character.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Style not defined.
            /// </summary>
            public static string StyleNotDefined {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Style not defined.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Cannot find &apos;C1FlexGrid&apos; node in Xml document.
            /// </summary>
            public static string NoFlexGridInXml {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Cannot find 'C1FlexGrid' node in Xml document.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Cannot print.
            /// </summary>
            public static string CannotPrint {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Cannot print");
                }
            }
        }

        public static class FormatBar {
            private static System.Collections.Hashtable _strings;

            static FormatBar() {
                _strings = new System.Collections.Hashtable();
                _strings.Add("BarShape", "Bar Shape");
                _strings.Add("BarText", "Bar Text");
                _strings.Add("BarTextFormat", "{0} ({1})");
                _strings.Add("BarType", "Bar Type:");
                _strings.Add("BarType_AutoTask", "Auto Scheduled");
                _strings.Add("BarType_Deadline", "Deadline");
                _strings.Add("BarType_DurationOnly", "Duration Only");
                _strings.Add("BarType_InactiveDurationOnly", "Inactive Duration Only");
                _strings.Add("BarType_DurationOnlyMilestone", "Duration Only (Milestone)");
                _strings.Add("BarType_FinishOnly", "Finish Only");
                _strings.Add("BarType_GroupTask", "Group Task");
                _strings.Add("BarType_ManualTask", "Manually Scheduled");
                _strings.Add("BarType_Milestone", "Milestone");
                _strings.Add("BarType_Progress", "Progress Bar");
                _strings.Add("BarType_SummaryProgress", "Summary Progress Bar");
                _strings.Add("BarType_ProjectSummary", "Project Summary");
                _strings.Add("BarType_StartOnly", "Start Only");
                _strings.Add("BarType_SummaryTask", "Summary");
                _strings.Add("BarType_InactiveSummary", "Inactive Summary");
                _strings.Add("BarType_InactiveTask", "Inactive Task");
                _strings.Add("BarType_InactiveMilestone", "Inactive Milestone");
                _strings.Add("Bottom", "Bottom:");
                _strings.Add("Color", "Color:");
                _strings.Add("End", "End");
                _strings.Add("Left", "Left:");
                _strings.Add("Middle", "Middle");
                _strings.Add("More", "More...");
                _strings.Add("NamedColors", "Switch to Named Colors");
                _strings.Add("OfficePalette", "Switch to Office Palette");
                _strings.Add("Palette", "Palette");
                _strings.Add("Pattern", "Pattern:");
                _strings.Add("ProjectDefaultTaskName", "(Default)");
                _strings.Add("Reset", "&Reset");
                _strings.Add("Right", "Right:");
                _strings.Add("Sample", "Sample");
                _strings.Add("Shape", "Shape:");
                _strings.Add("Start", "Start");
                _strings.Add("Title", "Bar Styles");
                _strings.Add("Top", "Top:");
                _strings.Add("BarHeight", "Bar height:");
                _strings.Add("BarHeightAdaptive", "Adaptive bar height");
                _strings.Add("UseCommonHeight", "Use common bar height settings");
                _strings.Add("Center", "Center:");
            }

            private static string Item(string key) {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "FormatBar." + key, (string)_strings[key], Strings.UICulture);
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Bar Shape.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string BarShape {
                get {
                    return Item("BarShape");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Bar Text.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string BarText {
                get {
                    return Item("BarText");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to {0} ({1}).
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string BarTextFormat {
                get {
                    return Item("BarTextFormat");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Bar Type:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string BarType {
                get {
                    return Item("BarType");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Auto Scheduled.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string BarType_AutoTask {
                get {
                    return Item("BarType_AutoTask");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Deadline.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string BarType_Deadline {
                get {
                    return Item("BarType_Deadline");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Duration Only.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string BarType_DurationOnly {
                get {
                    return Item("BarType_DurationOnly");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Inactive Duration Only.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string BarType_InactiveDurationOnly {
                get {
                    return Item("BarType_InactiveDurationOnly");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Duration Only (Milestone).
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string BarType_DurationOnlyMilestone {
                get {
                    return Item("BarType_DurationOnlyMilestone");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Finish Only.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string BarType_FinishOnly {
                get {
                    return Item("BarType_FinishOnly");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Group Task.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string BarType_GroupTask {
                get {
                    return Item("BarType_GroupTask");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Manually Scheduled.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string BarType_ManualTask {
                get {
                    return Item("BarType_ManualTask");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Milestone.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string BarType_Milestone {
                get {
                    return Item("BarType_Milestone");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Progress Bar.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string BarType_Progress {
                get {
                    return Item("BarType_Progress");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Summary Progress Bar.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string BarType_SummaryProgress {
                get {
                    return Item("BarType_SummaryProgress");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Project Summary.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string BarType_ProjectSummary {
                get {
                    return Item("BarType_ProjectSummary");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Start Only.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string BarType_StartOnly {
                get {
                    return Item("BarType_StartOnly");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Summary.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string BarType_SummaryTask {
                get {
                    return Item("BarType_SummaryTask");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Inactive Summary.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string BarType_InactiveSummary {
                get {
                    return Item("BarType_InactiveSummary");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Inactive Task.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string BarType_InactiveTask {
                get {
                    return Item("BarType_InactiveTask");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Inactive Milestone.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string BarType_InactiveMilestone {
                get {
                    return Item("BarType_InactiveMilestone");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Bottom:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Bottom {
                get {
                    return Item("Bottom");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Color:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Color {
                get {
                    return Item("Color");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to End.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string End {
                get {
                    return Item("End");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Left:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Left {
                get {
                    return Item("Left");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Middle.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Middle {
                get {
                    return Item("Middle");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to More....
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string More {
                get {
                    return Item("More");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Switch to Named Colors.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string NamedColors {
                get {
                    return Item("NamedColors");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Switch to Office Palette.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string OfficePalette {
                get {
                    return Item("OfficePalette");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Palette.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Palette {
                get {
                    return Item("Palette");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Pattern:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Pattern {
                get {
                    return Item("Pattern");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to (Default).
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ProjectDefaultTaskName {
                get {
                    return Item("ProjectDefaultTaskName");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to &amp;Reset.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Reset {
                get {
                    return Item("Reset");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Right:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Right {
                get {
                    return Item("Right");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Sample.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Sample {
                get {
                    return Item("Sample");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Shape:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Shape {
                get {
                    return Item("Shape");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Start.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Start {
                get {
                    return Item("Start");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Bar Styles.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Title {
                get {
                    return Item("Title");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Top:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Top {
                get {
                    return Item("Top");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Bar height:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string BarHeight {
                get {
                    return Item("BarHeight");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Adaptive bar height.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string BarHeightAdaptive {
                get {
                    return Item("BarHeightAdaptive");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Use common bar height settings.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string UseCommonHeight {
                get {
                    return Item("UseCommonHeight");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Center:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Center {
                get {
                    return Item("Center");
                }
            }
        }

        public static class FieldStyle {
            private static System.Collections.Hashtable _strings;

            static FieldStyle() {
                _strings = new System.Collections.Hashtable();
                _strings.Add("BackColor", "Background Color:");
                _strings.Add("FieldStyles", "Field Styles");
                _strings.Add("Field", "Field:");
                _strings.Add("Fields", "Fields:");
                _strings.Add("UpdateSelTasks", "Update all selected tasks");
                _strings.Add("Font", "Font");
                _strings.Add("Sample", "Sample");
            }

            private static string Item(string key) {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "FieldStyle." + key, (string)_strings[key], Strings.UICulture);
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Background Color:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string BackColor {
                get {
                    return Item("BackColor");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Field Styles.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string FieldStyles {
                get {
                    return Item("FieldStyles");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Field:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Field {
                get {
                    return Item("Field");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Update all selected tasks.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string UpdateSelTasks {
                get {
                    return Item("UpdateSelTasks");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Fields:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Fields {
                get {
                    return Item("Fields");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Font.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Font {
                get {
                    return Item("Font");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Sample.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Sample {
                get {
                    return Item("Sample");
                }
            }
        }

        public static class GanttView {
            private static System.Collections.Hashtable _strings;

            static GanttView() {
                _strings = new System.Collections.Hashtable();
                _strings.Add("AddBlankRow", "Add Blank Row");
                _strings.Add("AddTask", "Add Task");
                _strings.Add("AddSummaryTask", "Add Summary Task");
                _strings.Add("BadXml", "Bad RenvaLin XML.");
                _strings.Add("BarStyles", "Bar Styles");
                _strings.Add("CannotDeleteProjectSummaryTask", "You cannot delete a project summary task.");
                _strings.Add("CannotInactivateTask", "You can't inactivate a task that's in progress.");
                _strings.Add("CannotInsertTask", "You cannot insert tasks before a project summary task.");
                _strings.Add("ChangeWorkingTime", "Change Working Time");
                _strings.Add("CircularReference", "This task contains a circular reference");
                _strings.Add("Columns", "Columns");
                _strings.Add("Confirmation", "Confirmation");
                _strings.Add("ConstraintLinkError", "Possible scheduling conflict between a constraint and linked task");
                _strings.Add("CreateTask", "Create Task");
                _strings.Add("DefaultDateFormat", "ddd {0}");
                _strings.Add("DeleteTask", "Delete Task");
                _strings.Add("Duration_Days", " day(s)");
                _strings.Add("Duration_Hours", " hour(s)");
                _strings.Add("Duration_Minutes", " minute(s)");
                _strings.Add("Duration_Months", " month(s)");
                _strings.Add("Duration_Weeks", " week(s)");
                _strings.Add("FileNameFilter", "XML files|*.xml|All files|*.*");
                _strings.Add("Filter", "Filter");
                _strings.Add("GridColumns", "Grid Columns");
                _strings.Add("GroupBy", "Group By");
                _strings.Add("GroupBy_TaskMode", "Task Mode");
                _strings.Add("GroupBy_TaskCompleteVsTaskIncomplete", "Task Complete vs Task Incomplete");
                _strings.Add("GroupBy_Duration", "Duration");
                _strings.Add("GroupBy_Milestones", "Milestones");
                _strings.Add("GroupBy_Resource", "Resource");
                _strings.Add("GroupBy_Status", "Status");
                _strings.Add("GroupBy_ConstraintType", "Constraint Type");
                _strings.Add("GroupBy_ClearGroup", "Clear Group");
                _strings.Add("GroupBy_NewGroupBy", "New Group By");
                _strings.Add("GroupBy_MaintainHierarchy", "Maintain Hierarchy");
                _strings.Add("IndentTask", "Indent Task");
                _strings.Add("LinkConflictError", "Possible scheduling conflict with a linked task");
                _strings.Add("LoadFromXml", "Load From XML File");
                _strings.Add("MarqueeMilestoneTitle", "Milestone: {0}");
                _strings.Add("MarqueeTaskTitle", "Task: {0}");
                _strings.Add("MoveDown", "Move Down");
                _strings.Add("SplitTask", "Split Task");
                _strings.Add("Inactive", "Inactive");
                _strings.Add("MoveTaskDown", "Move Task Down");
                _strings.Add("MoveTaskUp", "Move Task Up");
                _strings.Add("MoveUp", "Move Up");
                _strings.Add("NewTaskName", "<New Task>");
                _strings.Add("NewSummaryTaskName", "<New Summary Task>");
                _strings.Add("ProgressLine", "Progress Line");
                _strings.Add("ProjectInformation", "Project Information");
                _strings.Add("ProjectResources", "Project Resources");
                _strings.Add("OutdentTask", "Outdent Task");
                _strings.Add("ShowProjectSummary", "Show Project Summary");
                _strings.Add("SaveAsXml", "Save As XML File");
                _strings.Add("ScaleLabelRangeFormat", "{0} - {1}");
                _strings.Add("ScrollToTask", "Scroll to Task");
                _strings.Add("SureToDelete", "Are you sure you want to delete the \"{0}\" task?");
                _strings.Add("SureToDeleteTasks", "Are you sure you want to delete {0} tasks?");
                _strings.Add("TaskGoesPastDeadline", "This task goes past its deadline\non {0}");
                _strings.Add("TaskInformation", "Task Information");
                _strings.Add("LinkInformation", "Link Information");
                _strings.Add("Timescale", "Timescale");
                _strings.Add("UnnamedTaskBrief", "Unnamed");
                _strings.Add("Zoom", "Zoom");
                _strings.Add("ZoomDialog", "Zoom...");
                _strings.Add("ZoomEntireProject", "Zoom Entire Project");
                _strings.Add("ZoomIn", "Zoom In");
                _strings.Add("ZoomOut", "Zoom Out");
                _strings.Add("ZoomSelectedTask", "Zoom Selected Task");
                _strings.Add("Print", "Print");
                _strings.Add("NoFilter", "No Filter");
                _strings.Add("CompletedTasks", "Completed Tasks");
                _strings.Add("DateRange", "Date Range...");
                _strings.Add("IncompleteTasks", "Incomplete Tasks");
                _strings.Add("LateTasks", "Late Tasks");
                _strings.Add("Milestones", "Milestones");
                _strings.Add("SummaryTasks", "Summary Tasks");
                _strings.Add("TasksWithDurationOnly", "Tasks With Duration Only");
                _strings.Add("UsingResource", "Using Resource...");
                _strings.Add("AdvancedFilter", "Advanced Filter...");
                _strings.Add("MoreFilters", "More Filters...");
                _strings.Add("ShowRelatedSummaryRows", "Show Related Summary Rows");
                _strings.Add("SortByName", "By Name");
                _strings.Add("SortByStartDate", "By Start Date");
                _strings.Add("SortByFinishDate", "By Finish Date");
                _strings.Add("SortByDuration", "By Duration");
                _strings.Add("RemoveSort", "Remove Sort");
                _strings.Add("SortBy", "Sort By...");
                _strings.Add("Sort", "Sort");
                _strings.Add("FieldStyles", "Field Styles");
                _strings.Add("Undo", "Undo");
                _strings.Add("Redo", "Redo");
                _strings.Add("LayoutFormShowStartFinish", "Highlight project start and finish dates");
                _strings.Add("LayoutFormShowToday", "Highlight today's date");
                _strings.Add("LayoutFormShowNonworkingTime", "Highlight non-working time");
                _strings.Add("LayoutFormCaption", "Layout");
                _strings.Add("LayoutFormShowLinks", "Show link lines");
                _strings.Add("SplitTaskHtml", "<table><tr><td><img src='res://SplitTask'></td></tr><tr><td> Split Task: {0}</td></tr><tr><td> Scheduled Start: {1}</td></tr></table><hr>Click to insert a split on the task.");
            }

            private static string Item(string key) {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "GanttView." + key, (string)_strings[key], Strings.UICulture);
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Add Blank Row.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string AddBlankRow {
                get {
                    return Item("AddBlankRow");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Add Task.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string AddTask {
                get {
                    return Item("AddTask");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Add Summary Task.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string AddSummaryTask {
                get {
                    return Item("AddSummaryTask");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Bad RenvaLin XML..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string BadXml {
                get {
                    return Item("BadXml");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Bar Styles.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string BarStyles {
                get {
                    return Item("BarStyles");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to You cannot delete a project summary task..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string CannotDeleteProjectSummaryTask {
                get {
                    return Item("CannotDeleteProjectSummaryTask");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to You can&apos;t inactivate a task that&apos;s in progress..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string CannotInactivateTask {
                get {
                    return Item("CannotInactivateTask");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to You cannot insert tasks before a project summary task..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string CannotInsertTask {
                get {
                    return Item("CannotInsertTask");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Change Working Time.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ChangeWorkingTime {
                get {
                    return Item("ChangeWorkingTime");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to This task contains a circular reference.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string CircularReference {
                get {
                    return Item("CircularReference");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Columns.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Columns {
                get {
                    return Item("Columns");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Confirmation.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Confirmation {
                get {
                    return Item("Confirmation");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Possible scheduling conflict between a constraint and linked task.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ConstraintLinkError {
                get {
                    return Item("ConstraintLinkError");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Create Task.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string CreateTask {
                get {
                    return Item("CreateTask");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to ddd {0}.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DefaultDateFormat {
                get {
                    return Item("DefaultDateFormat");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Delete Task.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DeleteTask {
                get {
                    return Item("DeleteTask");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to  day(s).
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Duration_Days {
                get {
                    return Item("Duration_Days");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to  hour(s).
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Duration_Hours {
                get {
                    return Item("Duration_Hours");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to  minute(s).
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Duration_Minutes {
                get {
                    return Item("Duration_Minutes");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to  month(s).
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Duration_Months {
                get {
                    return Item("Duration_Months");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to  week(s).
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Duration_Weeks {
                get {
                    return Item("Duration_Weeks");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to XML files|*.xml|All files|*.*.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string FileNameFilter {
                get {
                    return Item("FileNameFilter");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Filter.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Filter {
                get {
                    return Item("Filter");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Grid Columns.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string GridColumns {
                get {
                    return Item("GridColumns");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Group By.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string GroupBy {
                get {
                    return Item("GroupBy");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Task Mode.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string GroupBy_TaskMode {
                get {
                    return Item("GroupBy_TaskMode");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Task Complete vs Task Incomplete.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string GroupBy_TaskCompleteVsTaskIncomplete {
                get {
                    return Item("GroupBy_TaskCompleteVsTaskIncomplete");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Duration.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string GroupBy_Duration {
                get {
                    return Item("GroupBy_Duration");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Milestones.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string GroupBy_Milestones {
                get {
                    return Item("GroupBy_Milestones");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Resource.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string GroupBy_Resource {
                get {
                    return Item("GroupBy_Resource");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Status.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string GroupBy_Status {
                get {
                    return Item("GroupBy_Status");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Constraint Type.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string GroupBy_ConstraintType {
                get {
                    return Item("GroupBy_ConstraintType");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Clear Group.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string GroupBy_ClearGroup {
                get {
                    return Item("GroupBy_ClearGroup");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to New Group By.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string GroupBy_NewGroupBy {
                get {
                    return Item("GroupBy_NewGroupBy");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Maintain Hierarchy.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string GroupBy_MaintainHierarchy {
                get {
                    return Item("GroupBy_MaintainHierarchy");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Indent Task.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string IndentTask {
                get {
                    return Item("IndentTask");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Possible scheduling conflict with a linked task.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string LinkConflictError {
                get {
                    return Item("LinkConflictError");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Load From XML File.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string LoadFromXml {
                get {
                    return Item("LoadFromXml");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Milestone: {0}.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string MarqueeMilestoneTitle {
                get {
                    return Item("MarqueeMilestoneTitle");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Task: {0}.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string MarqueeTaskTitle {
                get {
                    return Item("MarqueeTaskTitle");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Move Down.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string MoveDown {
                get {
                    return Item("MoveDown");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Split Task.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string SplitTask {
                get {
                    return Item("SplitTask");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to <table><tr><td><img src=&apos;res://SplitTask&apos;></td></tr><tr><td> Split Task: {0}</td></tr><tr><td> Scheduled Start: {1}</td></tr></table><hr>Click to insert a split on the task..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string SplitTaskHtml {
                get {
                    return Item("SplitTaskHtml");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Inactive.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Inactive {
                get {
                    return Item("Inactive");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Move Task Down.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string MoveTaskDown {
                get {
                    return Item("MoveTaskDown");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Move Task Up.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string MoveTaskUp {
                get {
                    return Item("MoveTaskUp");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Move Up.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string MoveUp {
                get {
                    return Item("MoveUp");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to &lt;New Summary Task&gt;.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string NewSummaryTaskName {
                get {
                    return Item("NewSummaryTaskName");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to &lt;New Task&gt;.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string NewTaskName {
                get {
                    return Item("NewTaskName");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Progress Line.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ProgressLine {
                get {
                    return Item("ProgressLine");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Project Information.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ProjectInformation {
                get {
                    return Item("ProjectInformation");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Project Resources.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ProjectResources {
                get {
                    return Item("ProjectResources");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Outdent Task.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string OutdentTask {
                get {
                    return Item("OutdentTask");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Show Project Summary.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ShowProjectSummary {
                get {
                    return Item("ShowProjectSummary");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Save As XML File.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string SaveAsXml {
                get {
                    return Item("SaveAsXml");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to {0} - {1}.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ScaleLabelRangeFormat {
                get {
                    return Item("ScaleLabelRangeFormat");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Scroll to Task.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ScrollToTask {
                get {
                    return Item("ScrollToTask");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Are you sure you want to delete the &quot;{0}&quot; task?.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string SureToDelete {
                get {
                    return Item("SureToDelete");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Are you sure you want to delete {0} tasks?.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string SureToDeleteTasks {
                get {
                    return Item("SureToDeleteTasks");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to This task goes past its deadline
            ///on {0}.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string TaskGoesPastDeadline {
                get {
                    return Item("TaskGoesPastDeadline");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Task Information.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string TaskInformation {
                get {
                    return Item("TaskInformation");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Link Information.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string LinkInformation {
                get {
                    return Item("LinkInformation");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Timescale.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Timescale {
                get {
                    return Item("Timescale");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Unnamed.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string UnnamedTaskBrief {
                get {
                    return Item("UnnamedTaskBrief");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Zoom.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Zoom {
                get {
                    return Item("Zoom");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Zoom....
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ZoomDialog {
                get {
                    return Item("ZoomDialog");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Zoom Entire Project.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ZoomEntireProject {
                get {
                    return Item("ZoomEntireProject");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Zoom In.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ZoomIn {
                get {
                    return Item("ZoomIn");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Zoom Out.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ZoomOut {
                get {
                    return Item("ZoomOut");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Zoom Selected Task.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ZoomSelectedTask {
                get {
                    return Item("ZoomSelectedTask");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Print.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Print {
                get {
                    return Item("Print");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to No Filter.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string NoFilter {
                get {
                    return Item("NoFilter");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Completed Tasks.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string CompletedTasks {
                get {
                    return Item("CompletedTasks");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Date Range....
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DateRange {
                get {
                    return Item("DateRange");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Incomplete Tasks.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string IncompleteTasks {
                get {
                    return Item("IncompleteTasks");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Late Tasks.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string LateTasks {
                get {
                    return Item("LateTasks");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Milestones.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Milestones {
                get {
                    return Item("Milestones");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Summary Tasks.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string SummaryTasks {
                get {
                    return Item("SummaryTasks");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Tasks With Duration Only.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string TasksWithDurationOnly {
                get {
                    return Item("TasksWithDurationOnly");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Using Resource....
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string UsingResource {
                get {
                    return Item("UsingResource");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Advanced Filter....
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string AdvancedFilter {
                get {
                    return Item("AdvancedFilter");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to More Filters....
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string MoreFilters {
                get {
                    return Item("MoreFilters");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Show Related Summary Rows.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ShowRelatedSummaryRows {
                get {
                    return Item("ShowRelatedSummaryRows");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to By Name.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string SortByName {
                get {
                    return Item("SortByName");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to By Start Date.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string SortByStartDate {
                get {
                    return Item("SortByStartDate");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to By Finish Date.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string SortByFinishDate {
                get {
                    return Item("SortByFinishDate");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to By Duration.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string SortByDuration {
                get {
                    return Item("SortByDuration");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Remove Sort.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string RemoveSort {
                get {
                    return Item("RemoveSort");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Sort By....
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string SortBy {
                get {
                    return Item("SortBy");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Sort.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Sort {
                get {
                    return Item("Sort");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Field Styles.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string FieldStyles {
                get {
                    return Item("FieldStyles");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Undo.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Undo {
                get {
                    return Item("Undo");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Redo.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Redo {
                get {
                    return Item("Redo");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Highlight non-working time.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string LayoutFormShowNonworkingTime {
                get {
                    return Item("LayoutFormShowNonworkingTime");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Highlight project start and finish dates.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string LayoutFormShowStartFinish {
                get {
                    return Item("LayoutFormShowStartFinish");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Highlight today&apos;s date.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string LayoutFormShowToday {
                get {
                    return Item("LayoutFormShowToday");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Layout.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string LayoutFormCaption {
                get {
                    return Item("LayoutFormCaption");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Show link lines.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string LayoutFormShowLinks {
                get {
                    return Item("LayoutFormShowLinks");
                }
            }
        }

        public static class NewCalendar {
            private static System.Collections.Hashtable _strings;

            static NewCalendar() {
                _strings = new System.Collections.Hashtable();
                _strings.Add("Calendar", "calendar");
                _strings.Add("CalendarDefaultName", "Calendar {0}");
                _strings.Add("CreateEmptyCalendar", "Create an empty new calendar");
                _strings.Add("MakeCopy", "Make a copy of");
                _strings.Add("Name", "Name:");
                _strings.Add("Title", "Create New Calendar");
            }

            private static string Item(string key) {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "NewCalendar." + key, (string)_strings[key], Strings.UICulture);
            }
            
            /// <summary>
            ///   Looks up a localized string similar to calendar.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Calendar {
                get {
                    return Item("Calendar");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Calendar {0}.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string CalendarDefaultName {
                get {
                    return Item("CalendarDefaultName");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Create an empty new calendar.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string CreateEmptyCalendar {
                get {
                    return Item("CreateEmptyCalendar");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Make a copy of.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string MakeCopy {
                get {
                    return Item("MakeCopy");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Name:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Name {
                get {
                    return Item("Name");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Create New Calendar.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Title {
                get {
                    return Item("Title");
                }
            }
        }

        public static class ProgressLine {
            private static System.Collections.Hashtable _strings;

            static ProgressLine() {
                _strings = new System.Collections.Hashtable();
                _strings.Add("Antialiasing", "Antialiasing");
                _strings.Add("Display", "Display");
                _strings.Add("LineColor", "Line Color:");
                _strings.Add("LineType", "Line Type:");
                _strings.Add("ProgressLineStyle", "Progress Line Style");
                _strings.Add("ProgressPointColor", "Progress Point Color:");
                _strings.Add("ProgressPointShape", "Progress Point Shape:");
                _strings.Add("StatusDate", "Status Date:");
                _strings.Add("Title", "Progress Line");
            }

            private static string Item(string key) {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "ProgressLine." + key, (string)_strings[key], Strings.UICulture);
            }

            /// <summary>
            ///   Looks up a localized string similar to Antialiasing.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Antialiasing {
                get {
                    return Item("Antialiasing");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Display.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Display {
                get {
                    return Item("Display");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Line Color:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string LineColor {
                get {
                    return Item("LineColor");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Line Type:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string LineType {
                get {
                    return Item("LineType");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Progress Line Style.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ProgressLineStyle {
                get {
                    return Item("ProgressLineStyle");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Progress Point Color:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ProgressPointColor {
                get {
                    return Item("ProgressPointColor");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Progress Point Shape:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ProgressPointShape {
                get {
                    return Item("ProgressPointShape");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Status Date:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string StatusDate {
                get {
                    return Item("StatusDate");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Progress Line.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Title {
                get {
                    return Item("Title");
                }
            }
        }

        public static class Project {
            private static System.Collections.Hashtable _strings;

            static Project() {
                _strings = new System.Collections.Hashtable();
                _strings.Add("CalendarOptions", "Calendar Options");
                _strings.Add("ChartDateFormat", "Chart Date Format*:");
                _strings.Add("DateFormatNotes", "*use the standard or custom date format specifiers");
                _strings.Add("DaysPerMonth", "Days Per Month:");
                _strings.Add("DefaultDaysOff", "Default Days Off");
                _strings.Add("DefaultWorkingTimes", "Default Working Times");
                _strings.Add("FinishDate", "Finish Date:");
                _strings.Add("FiscalYearStartsIn", "Fiscal Year Starts In:");
                _strings.Add("GridDateFormat", "Grid Date Format*:");
                _strings.Add("HoursPerDay", "Hours Per Day:");
                _strings.Add("HoursPerWeek", "Hours Per Week:");
                _strings.Add("ProjectDates", "Project Dates");
                _strings.Add("ProjectFinishDate", "Project Finish Date");
                _strings.Add("ProjectStartDate", "Project Start Date");
                _strings.Add("ProjectSummaryTaskName", "Project Summary Task");
                _strings.Add("Schedule", "Schedule");
                _strings.Add("ScheduleFrom", "Schedule From:");
                _strings.Add("StartDate", "Start Date:");
                _strings.Add("Title", "Project Information");
                _strings.Add("UseStartingYear", "Use starting year for FY numbering");
                _strings.Add("WeeksStartOn", "Weeks Start On:");
                _strings.Add("DurationMaskDefault", "(Default)");
                _strings.Add("DurationFormatsTab", "Duration formats");
                _strings.Add("LblMonths", "Months:");
                _strings.Add("LblWeeks", "Weeks:");
                _strings.Add("LblDays", "Days:");
                _strings.Add("LblHours", "Hours:");
                _strings.Add("LblMins", "Minutes:");
                _strings.Add("LblDurFormats", "Format strings:\n  M - months\n  w - weeks\n  d - days\n  h - hours\n  m - minutes\n  s - seconds\nBy default all values are formatted with zero leading. If format string begins with underscore (e.g. _m) value is formatted with space leading.");
                _strings.Add("DurationMaskMins1", "_mm:ss");
                _strings.Add("DurationMaskMins2", "_mm min ss sec");
                _strings.Add("DurationMaskHours1", "_hh:mm");
                _strings.Add("DurationMaskHours2", "_hh hrs mm min");
                _strings.Add("DurationMaskDays1", "__d-hh");
                _strings.Add("DurationMaskDays2", "__d-hh:mm");
                _strings.Add("DurationMaskWeeks1", "_ww-d");
                _strings.Add("DurationMaskWeeks2", "_ww-d-hh");
                _strings.Add("DurationMaskMonths1", "_MM-_d");
                _strings.Add("DurationMaskMonths2", "_MM-_d-hh");
            }

            private static string Item(string key) {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Project." + key, (string)_strings[key], Strings.UICulture);
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Calendar Options.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string CalendarOptions {
                get {
                    return Item("CalendarOptions");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Chart Date Format*:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ChartDateFormat {
                get {
                    return Item("ChartDateFormat");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to *use the standard or custom date format specifiers.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DateFormatNotes {
                get {
                    return Item("DateFormatNotes");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Days Per Month:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DaysPerMonth {
                get {
                    return Item("DaysPerMonth");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Default Days Off.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DefaultDaysOff {
                get {
                    return Item("DefaultDaysOff");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Default Working Times.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DefaultWorkingTimes {
                get {
                    return Item("DefaultWorkingTimes");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Finish Date:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string FinishDate {
                get {
                    return Item("FinishDate");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Fiscal Year Starts In:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string FiscalYearStartsIn {
                get {
                    return Item("FiscalYearStartsIn");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Grid Date Format*:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string GridDateFormat {
                get {
                    return Item("GridDateFormat");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Hours Per Day:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string HoursPerDay {
                get {
                    return Item("HoursPerDay");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Hours Per Week:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string HoursPerWeek {
                get {
                    return Item("HoursPerWeek");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Project Dates.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ProjectDates {
                get {
                    return Item("ProjectDates");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Project Finish Date.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ProjectFinishDate {
                get {
                    return Item("ProjectFinishDate");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Project Start Date.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ProjectStartDate {
                get {
                    return Item("ProjectStartDate");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Project Summary Task.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ProjectSummaryTaskName {
                get {
                    return Item("ProjectSummaryTaskName");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Schedule.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Schedule {
                get {
                    return Item("Schedule");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Schedule From:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ScheduleFrom {
                get {
                    return Item("ScheduleFrom");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Start Date:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string StartDate {
                get {
                    return Item("StartDate");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Project Information.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Title {
                get {
                    return Item("Title");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Use starting year for FY numbering.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string UseStartingYear {
                get {
                    return Item("UseStartingYear");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Weeks Start On:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string WeeksStartOn {
                get {
                    return Item("WeeksStartOn");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to (Default).
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DurationMaskDefault {
                get {
                    return Item("DurationMaskDefault");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Duration formats.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DurationFormatsTab {
                get {
                    return Item("DurationFormatsTab");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Months:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string LblMonths {
                get {
                    return Item("LblMonths");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Weeks:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string LblWeeks {
                get {
                    return Item("LblWeeks");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Days:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string LblDays {
                get {
                    return Item("LblDays");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Hours:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string LblHours {
                get {
                    return Item("LblHours");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Minutes:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string LblMins {
                get {
                    return Item("LblMins");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Format strings:
            ///  M - months
            ///  w - weeks
            ///  d - days
            ///  h - hours
            ///  m - minutes
            ///  s - seconds
            ///By default all values are formatted with zero leading. If format string begins with underscore (e.g. _m) value is formatted with space leading..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string LblDurFormats {
                get {
                    return Item("LblDurFormats");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to _mm:ss.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DurationMaskMins1 {
                get {
                    return Item("DurationMaskMins1");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to _mm min ss sec.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DurationMaskMins2 {
                get {
                    return Item("DurationMaskMins2");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to _hh:mm.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DurationMaskHours1 {
                get {
                    return Item("DurationMaskHours1");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to _hh hrs mm min.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DurationMaskHours2 {
                get {
                    return Item("DurationMaskHours2");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to __d-hh.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DurationMaskDays1 {
                get {
                    return Item("DurationMaskDays1");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to __d-hh:mm.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DurationMaskDays2 {
                get {
                    return Item("DurationMaskDays2");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to _ww-d.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DurationMaskWeeks1 {
                get {
                    return Item("DurationMaskWeeks1");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to _ww-d-hh.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DurationMaskWeeks2 {
                get {
                    return Item("DurationMaskWeeks2");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to _MM-_d.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DurationMaskMonths1 {
                get {
                    return Item("DurationMaskMonths1");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to _MM-_d-hh.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DurationMaskMonths2 {
                get {
                    return Item("DurationMaskMonths2");
                }
            }
        }

        public static class Recurrence {
            private static System.Collections.Hashtable _strings;

            static Recurrence() {
                _strings = new System.Collections.Hashtable();
                _strings.Add("And", "and");
                _strings.Add("DayOfMonth", "Day of month is");
                _strings.Add("DayOfMonthNotes", "0 means \"every day of month\"; negative values count days from the end of month.");
                _strings.Add("EveryNth", "Every n-th :");
                _strings.Add("MonthOfYear", "Month of year is");
                _strings.Add("MonthOfYearNotes", "0 means \"every month of year\".");
                _strings.Add("Occurrence", "occurrence");
                _strings.Add("RecurEvery", "Recur every");
                _strings.Add("Title", "Recurrence Pattern");
                _strings.Add("TitleFormat", "'{0}' Recurrence Pattern");
                _strings.Add("WeekOfMonth", "week of month on:");
                _strings.Add("WeekOfMonth_First", "First");
                _strings.Add("WeekOfMonth_Fourth", "Fourth");
                _strings.Add("WeekOfMonth_Last", "Last");
                _strings.Add("WeekOfMonth_Second", "Second");
                _strings.Add("WeekOfMonth_Third", "Third");
                _strings.Add("When", "When");
            }

            private static string Item(string key) {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Recurrence." + key, (string)_strings[key], Strings.UICulture);
            }
            
            /// <summary>
            ///   Looks up a localized string similar to and.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string And {
                get {
                    return Item("And");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Day of month is.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DayOfMonth {
                get {
                    return Item("DayOfMonth");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to 0 means &quot;every day of month&quot;; negative values count days from the end of month..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DayOfMonthNotes {
                get {
                    return Item("DayOfMonthNotes");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Every n-th :.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string EveryNth {
                get {
                    return Item("EveryNth");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Month of year is.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string MonthOfYear {
                get {
                    return Item("MonthOfYear");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to 0 means &quot;every month of year&quot;..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string MonthOfYearNotes {
                get {
                    return Item("MonthOfYearNotes");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to occurrence.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Occurrence {
                get {
                    return Item("Occurrence");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Recur every.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string RecurEvery {
                get {
                    return Item("RecurEvery");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Recurrence Pattern.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Title {
                get {
                    return Item("Title");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to &apos;{0}&apos; Recurrence Pattern.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string TitleFormat {
                get {
                    return Item("TitleFormat");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to week of month on:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string WeekOfMonth {
                get {
                    return Item("WeekOfMonth");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to First.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string WeekOfMonth_First {
                get {
                    return Item("WeekOfMonth_First");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Fourth.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string WeekOfMonth_Fourth {
                get {
                    return Item("WeekOfMonth_Fourth");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Last.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string WeekOfMonth_Last {
                get {
                    return Item("WeekOfMonth_Last");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Second.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string WeekOfMonth_Second {
                get {
                    return Item("WeekOfMonth_Second");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Third.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string WeekOfMonth_Third {
                get {
                    return Item("WeekOfMonth_Third");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to When.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string When {
                get {
                    return Item("When");
                }
            }
        }

        public static class Resources {
            private static System.Collections.Hashtable _strings;

            static Resources() {
                _strings = new System.Collections.Hashtable();
                _strings.Add("Cost", "Cost:");
                _strings.Add("ResourceDefaultName", "Resource {0}");
                _strings.Add("ResourceName", "Resource Name:");
                _strings.Add("ResourceType", "Resource Type:");
                _strings.Add("ResourceType_Cost", "Cost");
                _strings.Add("ResourceType_Material", "Material");
                _strings.Add("ResourceType_Work", "Work");
                _strings.Add("SelectResource", "Select a Resource:");
                _strings.Add("SpecifyResourceName", "Please specify the Name of the selected resource.");
                _strings.Add("Title", "Resources");
                _strings.Add("UnitOfMeasure", "Unit of Measure:");
            }

            private static string Item(string key) {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Resources." + key, (string)_strings[key], Strings.UICulture);
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Cost:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Cost {
                get {
                    return Item("Cost");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Resource {0}.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ResourceDefaultName {
                get {
                    return Item("ResourceDefaultName");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Resource Name:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ResourceName {
                get {
                    return Item("ResourceName");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Resource Type:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ResourceType {
                get {
                    return Item("ResourceType");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Cost.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ResourceType_Cost {
                get {
                    return Item("ResourceType_Cost");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Material.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ResourceType_Material {
                get {
                    return Item("ResourceType_Material");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Work.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ResourceType_Work {
                get {
                    return Item("ResourceType_Work");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Select a Resource:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string SelectResource {
                get {
                    return Item("SelectResource");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Please specify the Name of the selected resource..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string SpecifyResourceName {
                get {
                    return Item("SpecifyResourceName");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Resources.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Title {
                get {
                    return Item("Title");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Unit of Measure:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string UnitOfMeasure {
                get {
                    return Item("UnitOfMeasure");
                }
            }
        }

        public static class Task {
            private static System.Collections.Hashtable _strings;

            static Task() {
                _strings = new System.Collections.Hashtable();
                _strings.Add("Advanced", "Advanced");
                _strings.Add("Amount", "Amount:");
                _strings.Add("AutoScheduled", "Auto scheduled");
                _strings.Add("ConstraintDate", "Constraint Date:");
                _strings.Add("ConstraintType", "Constraint Type:");
                _strings.Add("ConstraintType_Default", "(Default)");
                _strings.Add("ConstraintType_FinishNoEarlier", "Finish No Earlier Than");
                _strings.Add("ConstraintType_FinishNoLater", "Finish No Later Than");
                _strings.Add("ConstraintType_MustFinishOn", "Must Finish On");
                _strings.Add("ConstraintType_MustStartOn", "Must Start On");
                _strings.Add("ConstraintType_StartNoEarlier", "Start No Earlier Than");
                _strings.Add("ConstraintType_StartNoLater", "Start No Later Than");
                _strings.Add("Cost", "Cost:");
                _strings.Add("CostInitialValue", "0.00");
                _strings.Add("DurationUnits_Days", "days");
                _strings.Add("DurationUnits_Hours", "hours");
                _strings.Add("DurationUnits_Minutes", "minutes");
                _strings.Add("DurationUnits_Months", "months");
                _strings.Add("DurationUnits_Weeks", "weeks");
                _strings.Add("HideTaskBar", "Hide task bar");
                _strings.Add("Lag", "Lag (in days):");
                _strings.Add("ManuallyScheduled", "Manually scheduled");
                _strings.Add("MessageTitle", "Task Info");
                _strings.Add("Notes", "Notes");
                _strings.Add("NotesNotEmpty", "Notes*");
                _strings.Add("Predecessors", "Predecessors");
                _strings.Add("PredecessorTaskDuplicated", "The specified Predecessor Task Name is duplicated.");
                _strings.Add("PredecessorTaskName", "Predecessor Task Name:");
                _strings.Add("PredecessorType", "Predecessor Type:");
                _strings.Add("PredecessorType_FF", "Finish-to-Finish (FF)");
                _strings.Add("PredecessorType_FS", "Finish-to-Start (FS)");
                _strings.Add("PredecessorType_SF", "Start-to-Finish (SF)");
                _strings.Add("PredecessorType_SS", "Start-to-Start (SS)");
                _strings.Add("ResourceName", "Resource Name:");
                _strings.Add("ResourceNameDuplicated", "The specified Resource Name is duplicated.");
                _strings.Add("Resources", "Resources");
                _strings.Add("ScheduleMode", "Schedule mode:");
                _strings.Add("SelectPredecessorTaskName", "Please select the Task Name for a Predecessor.");
                _strings.Add("SpecifyResourceName", "Please specify the Resource Name.");
                _strings.Add("StartGreaterThanFinish", "The Start date must be less than or equal to the Finish date.");
                _strings.Add("Styles", "Styles...");
                _strings.Add("TaskCalendar", "Task Calendar:");
                _strings.Add("TaskName", "Task Name:");
                _strings.Add("Title", "Task Information");
                _strings.Add("UndefinedName", "(Undefined)");
                _strings.Add("Units", "(units)");
                _strings.Add("UnnamedTaskName", "<unnamed>");
                _strings.Add("LinkTooltip", "From task: {0}\nTo task: {1}\nLink type: {2}\nLag: {3}");
                _strings.Add("LinkFrom", "From:");
                _strings.Add("LinkTo", "To:");
                _strings.Add("LinkType", "Type:");
                _strings.Add("LinkFormTitle", "Link Information");
                _strings.Add("DeleteLink", "&Delete");
                _strings.Add("ReflectOnSummary", "Reflect on summary bar");
                _strings.Add("ReflectOnGroup", "Reflect on group bar");
                _strings.Add("LinkID", "(ID {0})");
            }

            private static string Item(string key) {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Task." + key, (string)_strings[key], Strings.UICulture);
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Advanced.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Advanced {
                get {
                    return Item("Advanced");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Amount:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Amount {
                get {
                    return Item("Amount");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Auto scheduled.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string AutoScheduled {
                get {
                    return Item("AutoScheduled");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Constraint Date:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ConstraintDate {
                get {
                    return Item("ConstraintDate");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Constraint Type:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ConstraintType {
                get {
                    return Item("ConstraintType");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to (Default).
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ConstraintType_Default {
                get {
                    return Item("ConstraintType_Default");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Finish No Earlier Than.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ConstraintType_FinishNoEarlier {
                get {
                    return Item("ConstraintType_FinishNoEarlier");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Finish No Later Than.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ConstraintType_FinishNoLater {
                get {
                    return Item("ConstraintType_FinishNoLater");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Must Finish On.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ConstraintType_MustFinishOn {
                get {
                    return Item("ConstraintType_MustFinishOn");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Must Start On.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ConstraintType_MustStartOn {
                get {
                    return Item("ConstraintType_MustStartOn");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Start No Earlier Than.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ConstraintType_StartNoEarlier {
                get {
                    return Item("ConstraintType_StartNoEarlier");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Start No Later Than.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ConstraintType_StartNoLater {
                get {
                    return Item("ConstraintType_StartNoLater");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Cost:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Cost {
                get {
                    return Item("Cost");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to 0.00.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string CostInitialValue {
                get {
                    return Item("CostInitialValue");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to days.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DurationUnits_Days {
                get {
                    return Item("DurationUnits_Days");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to hours.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DurationUnits_Hours {
                get {
                    return Item("DurationUnits_Hours");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to minutes.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DurationUnits_Minutes {
                get {
                    return Item("DurationUnits_Minutes");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to months.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DurationUnits_Months {
                get {
                    return Item("DurationUnits_Months");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to weeks.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DurationUnits_Weeks {
                get {
                    return Item("DurationUnits_Weeks");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Hide task bar.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string HideTaskBar {
                get {
                    return Item("HideTaskBar");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Lag (in days):.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Lag {
                get {
                    return Item("Lag");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Manually scheduled.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ManuallyScheduled {
                get {
                    return Item("ManuallyScheduled");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Task Info.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string MessageTitle {
                get {
                    return Item("MessageTitle");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Notes.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Notes {
                get {
                    return Item("Notes");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Notes*.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string NotesNotEmpty {
                get {
                    return Item("NotesNotEmpty");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Predecessors.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Predecessors {
                get {
                    return Item("Predecessors");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to The specified Predecessor Task Name is duplicated..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string PredecessorTaskDuplicated {
                get {
                    return Item("PredecessorTaskDuplicated");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Predecessor Task Name:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string PredecessorTaskName {
                get {
                    return Item("PredecessorTaskName");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Predecessor Type:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string PredecessorType {
                get {
                    return Item("PredecessorType");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Finish-to-Finish (FF).
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string PredecessorType_FF {
                get {
                    return Item("PredecessorType_FF");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Finish-to-Start (FS).
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string PredecessorType_FS {
                get {
                    return Item("PredecessorType_FS");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Start-to-Finish (SF).
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string PredecessorType_SF {
                get {
                    return Item("PredecessorType_SF");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Start-to-Start (SS).
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string PredecessorType_SS {
                get {
                    return Item("PredecessorType_SS");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Resource Name:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ResourceName {
                get {
                    return Item("ResourceName");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to The specified Resource Name is duplicated..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ResourceNameDuplicated {
                get {
                    return Item("ResourceNameDuplicated");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Resources.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Resources {
                get {
                    return Item("Resources");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Schedule mode:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ScheduleMode {
                get {
                    return Item("ScheduleMode");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Please select the Task Name for a Predecessor..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string SelectPredecessorTaskName {
                get {
                    return Item("SelectPredecessorTaskName");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Please specify the Resource Name..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string SpecifyResourceName {
                get {
                    return Item("SpecifyResourceName");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to The Start date must be less than or equal to the Finish date..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string StartGreaterThanFinish {
                get {
                    return Item("StartGreaterThanFinish");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Styles....
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Styles {
                get {
                    return Item("Styles");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Task Calendar:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string TaskCalendar {
                get {
                    return Item("TaskCalendar");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Task Name:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string TaskName {
                get {
                    return Item("TaskName");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Task Information.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Title {
                get {
                    return Item("Title");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to (Undefined).
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string UndefinedName {
                get {
                    return Item("UndefinedName");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to (units).
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Units {
                get {
                    return Item("Units");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to &lt;unnamed&gt;.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string UnnamedTaskName {
                get {
                    return Item("UnnamedTaskName");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to From task: {0}
            ///To task: {1}
            ///Link type: {2}
            ///Lag: {3}.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string LinkTooltip {
                get {
                    return Item("LinkTooltip");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to From:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string LinkFrom {
                get {
                    return Item("LinkFrom");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to To:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string LinkTo {
                get {
                    return Item("LinkTo");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Type:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string LinkType {
                get {
                    return Item("LinkType");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Link Information.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string LinkFormTitle {
                get {
                    return Item("LinkFormTitle");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to &amp;Delete.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DeleteLink {
                get {
                    return Item("DeleteLink");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Reflect on summary bar.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ReflectOnSummary {
                get {
                    return Item("ReflectOnSummary");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Reflect on group bar.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ReflectOnGroup {
                get {
                    return Item("ReflectOnGroup");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to (ID {0}).
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string LinkID {
                get {
                    return Item("LinkID");
                }
            }
        }

        public static class TaskProperty {
            private static System.Collections.Hashtable _strings;

            static TaskProperty() {
                _strings = new System.Collections.Hashtable();
                _strings.Add("All", "All");
                _strings.Add("Calendar", "Calendar");
                _strings.Add("ConstraintDate", "Constraint Date");
                _strings.Add("ConstraintType", "Constraint Type");
                _strings.Add("Deadline", "Deadline");
                _strings.Add("Duration", "Duration");
                _strings.Add("DurationUnits", "Duration Units");
                _strings.Add("Finish", "Finish");
                _strings.Add("Notes", "Notes");
                _strings.Add("OutlineLevel", "Outline Level");
                _strings.Add("PercentComplete", "% Complete");
                _strings.Add("Predecessors", "Predecessors");
                _strings.Add("ResourceNames", "Resource Names");
                _strings.Add("Start", "Start");
                _strings.Add("TaskMode", "Task Mode");
                _strings.Add("TaskName", "Task Name");
            }

            private static string Item(string key) {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "TaskProperty." + key, (string)_strings[key], Strings.UICulture);
            }

            /// <summary>
            ///   Looks up a localized string similar to All.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string All {
                get {
                    return Item("All");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Calendar.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Calendar {
                get {
                    return Item("Calendar");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Constraint Date.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ConstraintDate {
                get {
                    return Item("ConstraintDate");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Constraint Type.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ConstraintType {
                get {
                    return Item("ConstraintType");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Deadline.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Deadline {
                get {
                    return Item("Deadline");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Duration.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Duration {
                get {
                    return Item("Duration");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Duration Units.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DurationUnits {
                get {
                    return Item("DurationUnits");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Finish.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Finish {
                get {
                    return Item("Finish");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Notes.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Notes {
                get {
                    return Item("Notes");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Outline Level.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string OutlineLevel {
                get {
                    return Item("OutlineLevel");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to % Complete.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string PercentComplete {
                get {
                    return Item("PercentComplete");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Predecessors.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Predecessors {
                get {
                    return Item("Predecessors");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Resource Names.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ResourceNames {
                get {
                    return Item("ResourceNames");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Start.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Start {
                get {
                    return Item("Start");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Task Mode.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string TaskMode {
                get {
                    return Item("TaskMode");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Task Name.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string TaskName {
                get {
                    return Item("TaskName");
                }
            }
        }

        public static class Timescale {
            private static System.Collections.Hashtable _strings;

            static Timescale() {
                _strings = new System.Collections.Hashtable();
                _strings.Add("Align_Center", "Center");
                _strings.Add("Align_Justify", "Justify");
                _strings.Add("Align_Left", "Left");
                _strings.Add("Align_Right", "Right");
                _strings.Add("Appearance", "Appearance");
                _strings.Add("Bottom", "Bottom");
                _strings.Add("BottomTier", "Bottom Tier");
                _strings.Add("Count", "Count:");
                _strings.Add("Example", "Example:");
                _strings.Add("Format", "Format:");
                _strings.Add("Instant_End", "End");
                _strings.Add("Instant_Middle", "Middle");
                _strings.Add("Instant_OverlappedRange", "Overlapped Range");
                _strings.Add("Instant_Range", "Range");
                _strings.Add("Instant_Start", "Start");
                _strings.Add("LabelAlign", "Label Align:");
                _strings.Add("LabelInstant", "Label Instant:");
                _strings.Add("Middle", "Middle");
                _strings.Add("MiddleTier", "Middle Tier");
                _strings.Add("MinimalCellWidth", "Minimal Cell Width:");
                _strings.Add("NonworkingBrushColor", "Nonworking Time Brush Color:");
                _strings.Add("ShowStartFinish", "Project Start/Finish Line Color:");
                _strings.Add("TaskMarqueeColor", "Task Marquee Color:");
                _strings.Add("Title", "Timescale");
                _strings.Add("TodayLineColor", "Today Line Color:");
                _strings.Add("Top", "Top");
                _strings.Add("TopTier", "Top Tier");
                _strings.Add("Units", "Units:");
                _strings.Add("Units_Days", "Days");
                _strings.Add("Units_HalfYears", "Half-Years");
                _strings.Add("Units_Hours", "Hours");
                _strings.Add("Units_Minutes", "Minutes");
                _strings.Add("Units_Months", "Months");
                _strings.Add("Units_Quarters", "Quarters");
                _strings.Add("Units_ThirdsOfMonths", "Thirds Of Months");
                _strings.Add("Units_Weeks", "Weeks");
                _strings.Add("Units_Years", "Years");
                _strings.Add("UnitSizeMismatch", "Unit size mismatch: An upper tier has less time per tick\nthan one of the tiers below it.");
                _strings.Add("UseFiscalYear", "Use Fiscal Year");
                _strings.Add("VisibleTiers", "Visible Tiers");
            }

            private static string Item(string key) {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Timescale." + key, (string)_strings[key], Strings.UICulture);
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Center.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Align_Center {
                get {
                    return Item("Align_Center");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Justify.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Align_Justify {
                get {
                    return Item("Align_Justify");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Left.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Align_Left {
                get {
                    return Item("Align_Left");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Right.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Align_Right {
                get {
                    return Item("Align_Right");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Appearance.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Appearance {
                get {
                    return Item("Appearance");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Bottom.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Bottom {
                get {
                    return Item("Bottom");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Bottom Tier.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string BottomTier {
                get {
                    return Item("BottomTier");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Count:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Count {
                get {
                    return Item("Count");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Example:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Example {
                get {
                    return Item("Example");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Format:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Format {
                get {
                    return Item("Format");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to End.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Instant_End {
                get {
                    return Item("Instant_End");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Middle.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Instant_Middle {
                get {
                    return Item("Instant_Middle");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Overlapped Range.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Instant_OverlappedRange {
                get {
                    return Item("Instant_OverlappedRange");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Range.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Instant_Range {
                get {
                    return Item("Instant_Range");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Start.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Instant_Start {
                get {
                    return Item("Instant_Start");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Label Align:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string LabelAlign {
                get {
                    return Item("LabelAlign");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Label Instant:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string LabelInstant {
                get {
                    return Item("LabelInstant");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Middle.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Middle {
                get {
                    return Item("Middle");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Middle Tier.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string MiddleTier {
                get {
                    return Item("MiddleTier");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Minimal Cell Width:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string MinimalCellWidth {
                get {
                    return Item("MinimalCellWidth");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Nonworking Time Brush Color:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string NonworkingBrushColor {
                get {
                    return Item("NonworkingBrushColor");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Project Start/Finish Line Color:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ShowStartFinish {
                get {
                    return Item("ShowStartFinish");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Task Marquee Color:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string TaskMarqueeColor {
                get {
                    return Item("TaskMarqueeColor");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Timescale.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Title {
                get {
                    return Item("Title");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Today Line Color:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string TodayLineColor {
                get {
                    return Item("TodayLineColor");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Top.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Top {
                get {
                    return Item("Top");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Top Tier.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string TopTier {
                get {
                    return Item("TopTier");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Units:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Units {
                get {
                    return Item("Units");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Days.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Units_Days {
                get {
                    return Item("Units_Days");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Half-Years.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Units_HalfYears {
                get {
                    return Item("Units_HalfYears");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Hours.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Units_Hours {
                get {
                    return Item("Units_Hours");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Minutes.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Units_Minutes {
                get {
                    return Item("Units_Minutes");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Months.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Units_Months {
                get {
                    return Item("Units_Months");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Quarters.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Units_Quarters {
                get {
                    return Item("Units_Quarters");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Thirds Of Months.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Units_ThirdsOfMonths {
                get {
                    return Item("Units_ThirdsOfMonths");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Weeks.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Units_Weeks {
                get {
                    return Item("Units_Weeks");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Years.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Units_Years {
                get {
                    return Item("Units_Years");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Unit size mismatch: An upper tier has less time per tick
            ///than one of the tiers below it..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string UnitSizeMismatch {
                get {
                    return Item("UnitSizeMismatch");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Use Fiscal Year.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string UseFiscalYear {
                get {
                    return Item("UseFiscalYear");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Visible Tiers.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string VisibleTiers {
                get {
                    return Item("VisibleTiers");
                }
            }
        }

        public static class WorkTime {
            private static System.Collections.Hashtable _strings;

            static WorkTime() {
                _strings = new System.Collections.Hashtable();
                _strings.Add("AddNewCalendar", "Add New Calendar...");
                _strings.Add("BasedOn", "Based on:");
                _strings.Add("Calendar", "Calendar");
                _strings.Add("CalendarExceptionFormat", "'{0}' calendar, '{1}' exception.");
                _strings.Add("CalendarExceptionTimes", "Calendar Exception Working Times");
                _strings.Add("CalendarItemName", "Calendar Item Name");
                _strings.Add("CalendarWeekTimes", "Calendar Week Working Times");
                _strings.Add("CalendarWorkWeekFormat", "'{0}' calendar, '{1}' work week.");
                _strings.Add("ClickDayNotes", "Click a day to see its working times:");
                _strings.Add("DefaultCalendar", "(Default)");
                _strings.Add("DefaultWorkWeek", "(Default)");
                _strings.Add("EndAfter", "End after:");
                _strings.Add("EndBy", "End by:");
                _strings.Add("ExceptionDefaultName", "Exception {0}");
                _strings.Add("Exceptions", "Exceptions");
                _strings.Add("FinishDate", "Finish date:");
                _strings.Add("ForCalendar", "For calendar:");
                _strings.Add("HonorDefaultExceptions", "Honor default calendar exceptions");
                _strings.Add("IncorrectIntervalError", "Beginning of the time interval must be less than or equal\nto the interval ending time.");
                _strings.Add("IncorrectWorkingTimeError", "You should select at least one working day.");
                _strings.Add("Interval1", "Interval 1");
                _strings.Add("Interval2", "Interval 2");
                _strings.Add("Interval3", "Interval 3");
                _strings.Add("Interval4", "Interval 4");
                _strings.Add("Interval5", "Interval 5");
                _strings.Add("ManageCustomCalendars", "Manage Custom Calendars...");
                _strings.Add("Name", "Name:");
                _strings.Add("NonworkingTime", "Nonworking time");
                _strings.Add("NonworkingTimesHeader", "{0:D} is nonworking.");
                _strings.Add("NonworkingWeekTimes", "Set days to nonworking time");
                _strings.Add("Occurrences", "occurrence(s)");
                _strings.Add("OverlappedIntervalsError", "Time intervals must not overlap.");
                _strings.Add("OverlappedWeeksError", "The work weeks conflict because their interval overlaps. Please change the date range.");
                _strings.Add("RangeOfRecurrence", "Range of Recurrence");
                _strings.Add("RecurrencePattern", "Recurrence Pattern...");
                _strings.Add("SelectCalendarException", "Select a calendar exception:");
                _strings.Add("SelectDays", "Select day(s):");
                _strings.Add("SelectWorkWeek", "Select a work week:");
                _strings.Add("SetWeekWorkingTime", "Set working time for this work week");
                _strings.Add("SetWorkingTimes", "Set working times:");
                _strings.Add("SpecificWeekTimes", "Set days to these specific working times:");
                _strings.Add("SpecificWorkingTimes", "Specific working times");
                _strings.Add("StartDate", "Start date:");
                _strings.Add("TimeIntervalFormat", "{0:t} - {1:t}");
                _strings.Add("Title", "Change Working Time");
                _strings.Add("UseDefaultWorkingTimes", "Use default working times for these days");
                _strings.Add("WorkingTimesFor", "Working times for {0}:");
                _strings.Add("WorkingTimesHeader", "Working times for {0:D}:");
                _strings.Add("WorkWeekDefaultName", "Work Week {0}");
                _strings.Add("WorkWeeks", "Work Weeks");
            }

            private static string Item(string key) {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "WorkTime." + key, (string)_strings[key], Strings.UICulture);
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Add New Calendar....
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string AddNewCalendar {
                get {
                    return Item("AddNewCalendar");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Based on:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string BasedOn {
                get {
                    return Item("BasedOn");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Calendar.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Calendar {
                get {
                    return Item("Calendar");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to &apos;{0}&apos; calendar, &apos;{1}&apos; exception..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string CalendarExceptionFormat {
                get {
                    return Item("CalendarExceptionFormat");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Calendar Exception Working Times.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string CalendarExceptionTimes {
                get {
                    return Item("CalendarExceptionTimes");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Calendar Item Name.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string CalendarItemName {
                get {
                    return Item("CalendarItemName");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Calendar Week Working Times.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string CalendarWeekTimes {
                get {
                    return Item("CalendarWeekTimes");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to &apos;{0}&apos; calendar, &apos;{1}&apos; work week..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string CalendarWorkWeekFormat {
                get {
                    return Item("CalendarWorkWeekFormat");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Click a day to see its working times:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ClickDayNotes {
                get {
                    return Item("ClickDayNotes");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to (Default).
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DefaultCalendar {
                get {
                    return Item("DefaultCalendar");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to (Default).
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DefaultWorkWeek {
                get {
                    return Item("DefaultWorkWeek");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to End after:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string EndAfter {
                get {
                    return Item("EndAfter");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to End by:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string EndBy {
                get {
                    return Item("EndBy");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Exception {0}.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ExceptionDefaultName {
                get {
                    return Item("ExceptionDefaultName");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Exceptions.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Exceptions {
                get {
                    return Item("Exceptions");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Finish date:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string FinishDate {
                get {
                    return Item("FinishDate");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to For calendar:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ForCalendar {
                get {
                    return Item("ForCalendar");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Honor default calendar exceptions.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string HonorDefaultExceptions {
                get {
                    return Item("HonorDefaultExceptions");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Beginning of the time interval must be less than or equal
            ///to the interval ending time..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string IncorrectIntervalError {
                get {
                    return Item("IncorrectIntervalError");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to You should select at least one working day..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string IncorrectWorkingTimeError {
                get {
                    return Item("IncorrectWorkingTimeError");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Interval 1.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Interval1 {
                get {
                    return Item("Interval1");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Interval 2.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Interval2 {
                get {
                    return Item("Interval2");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Interval 3.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Interval3 {
                get {
                    return Item("Interval3");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Interval 4.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Interval4 {
                get {
                    return Item("Interval4");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Interval 5.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Interval5 {
                get {
                    return Item("Interval5");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Manage Custom Calendars....
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ManageCustomCalendars {
                get {
                    return Item("ManageCustomCalendars");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Name:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Name {
                get {
                    return Item("Name");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Nonworking time.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string NonworkingTime {
                get {
                    return Item("NonworkingTime");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to {0:D} is nonworking..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string NonworkingTimesHeader {
                get {
                    return Item("NonworkingTimesHeader");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Set days to nonworking time.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string NonworkingWeekTimes {
                get {
                    return Item("NonworkingWeekTimes");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to occurrence(s).
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Occurrences {
                get {
                    return Item("Occurrences");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Time intervals must not overlap..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string OverlappedIntervalsError {
                get {
                    return Item("OverlappedIntervalsError");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to The work weeks conflict because their interval overlaps. Please change the date range..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string OverlappedWeeksError {
                get {
                    return Item("OverlappedWeeksError");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Range of Recurrence.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string RangeOfRecurrence {
                get {
                    return Item("RangeOfRecurrence");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Recurrence Pattern....
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string RecurrencePattern {
                get {
                    return Item("RecurrencePattern");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Select a calendar exception:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string SelectCalendarException {
                get {
                    return Item("SelectCalendarException");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Select day(s):.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string SelectDays {
                get {
                    return Item("SelectDays");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Select a work week:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string SelectWorkWeek {
                get {
                    return Item("SelectWorkWeek");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Set working time for this work week.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string SetWeekWorkingTime {
                get {
                    return Item("SetWeekWorkingTime");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Set working times:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string SetWorkingTimes {
                get {
                    return Item("SetWorkingTimes");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Set days to these specific working times:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string SpecificWeekTimes {
                get {
                    return Item("SpecificWeekTimes");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Specific working times.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string SpecificWorkingTimes {
                get {
                    return Item("SpecificWorkingTimes");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Start date:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string StartDate {
                get {
                    return Item("StartDate");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to {0:t} - {1:t}.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string TimeIntervalFormat {
                get {
                    return Item("TimeIntervalFormat");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Change Working Time.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Title {
                get {
                    return Item("Title");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Use default working times for these days.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string UseDefaultWorkingTimes {
                get {
                    return Item("UseDefaultWorkingTimes");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Working times for {0}:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string WorkingTimesFor {
                get {
                    return Item("WorkingTimesFor");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Working times for {0:D}:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string WorkingTimesHeader {
                get {
                    return Item("WorkingTimesHeader");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Work Week {0}.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string WorkWeekDefaultName {
                get {
                    return Item("WorkWeekDefaultName");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Work Weeks.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string WorkWeeks {
                get {
                    return Item("WorkWeeks");
                }
            }
        }

        public static class Zoom {
            private static System.Collections.Hashtable _strings;

            static Zoom() {
                _strings = new System.Collections.Hashtable();
                _strings.Add("Custom", "&Custom:");
                _strings.Add("CustomTimeError", "The custom zoom number is not valid. Type a duration between 1 Day and 65 Years as a positive, whole number.");
                _strings.Add("EntireProject", "&Entire Project");
                _strings.Add("OneMonth", "1 &month");
                _strings.Add("OneWeek", "&1 week");
                _strings.Add("SelectedTask", "&Selected Task");
                _strings.Add("ThreeMonths", "&3 months");
                _strings.Add("Title", "Zoom");
                _strings.Add("TwoWeeks", "&2 weeks");
                _strings.Add("Units_Days", "Day(s)");
                _strings.Add("Units_HalfYears", "Half Year(s)");
                _strings.Add("Units_Months", "Month(s)");
                _strings.Add("Units_Quarters", "Quarter(s)");
                _strings.Add("Units_ThirdsOfMonths", "Thirds of Month(s)");
                _strings.Add("Units_Weeks", "Week(s)");
                _strings.Add("Units_Years", "Year(s)");
                _strings.Add("ZoomTo", "Zoom to");
            }

            private static string Item(string key) {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Zoom." + key, (string)_strings[key], Strings.UICulture);
            }
            
            /// <summary>
            ///   Looks up a localized string similar to &amp;Custom:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Custom {
                get {
                    return Item("Custom");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to The custom zoom number is not valid. Type a duration between 1 Day and 65 Years as a positive, whole number..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string CustomTimeError {
                get {
                    return Item("CustomTimeError");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to &amp;Entire Project.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string EntireProject {
                get {
                    return Item("EntireProject");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to 1 &amp;month.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string OneMonth {
                get {
                    return Item("OneMonth");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to &amp;1 week.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string OneWeek {
                get {
                    return Item("OneWeek");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to &amp;Selected Task.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string SelectedTask {
                get {
                    return Item("SelectedTask");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to &amp;3 months.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ThreeMonths {
                get {
                    return Item("ThreeMonths");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Zoom.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Title {
                get {
                    return Item("Title");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to &amp;2 weeks.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string TwoWeeks {
                get {
                    return Item("TwoWeeks");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Day(s).
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Units_Days {
                get {
                    return Item("Units_Days");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Half Year(s).
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Units_HalfYears {
                get {
                    return Item("Units_HalfYears");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Month(s).
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Units_Months {
                get {
                    return Item("Units_Months");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Quarter(s).
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Units_Quarters {
                get {
                    return Item("Units_Quarters");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Thirds of Month(s).
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Units_ThirdsOfMonths {
                get {
                    return Item("Units_ThirdsOfMonths");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Week(s).
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Units_Weeks {
                get {
                    return Item("Units_Weeks");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Year(s).
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Units_Years {
                get {
                    return Item("Units_Years");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Zoom to.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ZoomTo {
                get {
                    return Item("ZoomTo");
                }
            }
        }

        public static class Print {
            private static System.Collections.Hashtable _strings;

            static Print() {
                _strings = new System.Collections.Hashtable();
                _strings.Add("Alert_LoadWinPreviewAssembly", "Couldn't load C1.Win.Preview assembly for printing.");
                _strings.Add("Alert_NoPrintersAreInstalled", "No printers are installed.");
                _strings.Add("Date", "Date:");
                _strings.Add("Printing", "Printing...");
                _strings.Add("Style_Settings", "Style Settings");
                _strings.Add("Style_HeaderFooter", "Header/Footer");
                _strings.Add("Style_Legend", "Legend");
                _strings.Add("Style_View", "View");
                _strings.Add("Style_Header", "Header");
                _strings.Add("Style_Footer", "Footer");
                _strings.Add("Style_Font", "Font...");
                _strings.Add("Style_LegendLabelFont", "Legend Label Font");
                _strings.Add("Style_PrintAllCols", "Print all columns.");
                _strings.Add("Style_PrintOnlyFirst", "Print only first");
                _strings.Add("Style_Columns", "columns.");
                _strings.Add("Style_PrintFirst", "Print first");
                _strings.Add("Style_ColumnsOnAllPages", "columns on all pages.");
                _strings.Add("Style_DefaultStyleName", "Style");
                _strings.Add("Style_PrintColumn", "Print column");
                _strings.Add("Style_Width", "Width: ");
                _strings.Add("Style_Inch", "inch.");
                _strings.Add("Style_InsertPageNo", "Insert page field");
                _strings.Add("Style_InsertPageCount", "Insert number of page field");
                _strings.Add("Style_InsertDate", "Insert date printed field");
                _strings.Add("Style_InsertTime", "Insert time printed field");
                _strings.Add("Style_Scaling", "Scaling");
                _strings.Add("Style_AdjustTo", "Adjust to:");
                _strings.Add("Style_FitToPage", "Fit to page:");
                _strings.Add("Style_FitHorizontal", "horizontal");
                _strings.Add("Style_FitVertical", "vertical");
                _strings.Add("Style_FitFill", "fill");
                _strings.Add("Style_NormalSize", "normal size.");
                _strings.Add("Options_Print", "Print");
                _strings.Add("Options_PrintStyle", "Print style");
                _strings.Add("Options_Settings", "&Settings...");
                _strings.Add("Options_PrintRange", "Print &range");
                _strings.Add("Options_Start", "Start:");
                _strings.Add("Options_End", "End:");
                _strings.Add("Options_Preview", "&Preview...");
                _strings.Add("Options_PrintEntireProject", "Print entire project");
                _strings.Add("Options_PrintSpecificDates", "Print specific dates");
                _strings.Add("Options_DateRangeInvalid", "The end date you entered occurs before the start date.");
                _strings.Add("Options_General", "General");
                _strings.Add("Options_LegendEveryPages", "Legend Every Pages");
                _strings.Add("Options_LegendLastPage", "Legend Last Page");
                _strings.Add("Options_Custom", "Custom");
                _strings.Add("Options_LoadCustomStyle", "Load Custom Style...");
                _strings.Add("Options_LoadCustomStyleAlert", "Please load the custom style.");
                _strings.Add("Options_PageSetup", "Page Setup");
                _strings.Add("Exception_StyleSourceIsNullOrEmpty", "The StyleSource is null or empty, it must be specified.");
                _strings.Add("Exception_StartDateEndDateInvalid", "Value of '{0}' is not valid for {1}. {1} should be between 'MinDate' and 'MaxDate', exclusively.");
                _strings.Add("Progress_ProcessingDocument", "Processing Document");
                _strings.Add("Progress_Initializing", "Initializing...");
                _strings.Add("Page", "Page");
                _strings.Add("PrintPreview", "Print Preview");
            }

            private static string Item(string key) {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Print." + key, (string)_strings[key], Strings.UICulture);
            }

            /// <summary>
            ///   Looks up a localized string similar to Date:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Date {
                get {
                    return Item("Date");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Printing....
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Printing {
                get {
                    return Item("Printing");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Style Settings.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Style_Settings {
                get {
                    return Item("Style_Settings");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Header/Footer.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Style_HeaderFooter {
                get {
                    return Item("Style_HeaderFooter");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Legend.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Style_Legend {
                get {
                    return Item("Style_Legend");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to View.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Style_View {
                get {
                    return Item("Style_View");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Header.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Style_Header {
                get {
                    return Item("Style_Header");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Footer.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Style_Footer {
                get {
                    return Item("Style_Footer");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Font....
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Style_Font {
                get {
                    return Item("Style_Font");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Legend Label Font.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Style_LegendLabelFont {
                get {
                    return Item("Style_LegendLabelFont");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Print all columns..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Style_PrintAllCols {
                get {
                    return Item("Style_PrintAllCols");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Print only first.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Style_PrintOnlyFirst {
                get {
                    return Item("Style_PrintOnlyFirst");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to columns..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Style_Columns {
                get {
                    return Item("Style_Columns");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Print first.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Style_PrintFirst {
                get {
                    return Item("Style_PrintFirst");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Style.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Style_DefaultStyleName {
                get {
                    return Item("Style_DefaultStyleName");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to columns on all pages..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Style_ColumnsOnAllPages {
                get {
                    return Item("Style_ColumnsOnAllPages");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Print column.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Style_PrintColumn {
                get {
                    return Item("Style_PrintColumn");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Width: .
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Style_Width {
                get {
                    return Item("Style_Width");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Insert page field.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Style_InsertPageNo {
                get {
                    return Item("Style_InsertPageNo");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Insert number of page field.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Style_InsertPageCount {
                get {
                    return Item("Style_InsertPageCount");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Insert date printed field.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Style_InsertDate {
                get {
                    return Item("Style_InsertDate");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Insert time printed field.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Style_InsertTime {
                get {
                    return Item("Style_InsertTime");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to inch..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Style_Inch {
                get {
                    return Item("Style_Inch");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Print.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Options_Print {
                get {
                    return Item("Options_Print");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Print style.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Options_PrintStyle {
                get {
                    return Item("Options_PrintStyle");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to &amp;Settings....
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Options_Settings {
                get {
                    return Item("Options_Settings");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Print &amp;range.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Options_PrintRange {
                get {
                    return Item("Options_PrintRange");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Start:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Options_Start {
                get {
                    return Item("Options_Start");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to End:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Options_End {
                get {
                    return Item("Options_End");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to &amp;Preview....
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Options_Preview {
                get {
                    return Item("Options_Preview");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Print entire project.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Options_PrintEntireProject {
                get {
                    return Item("Options_PrintEntireProject");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Print specific dates.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Options_PrintSpecificDates {
                get {
                    return Item("Options_PrintSpecificDates");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to The end date you entered occurs before the start date..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Options_DateRangeInvalid {
                get {
                    return Item("Options_DateRangeInvalid");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to General.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Options_General {
                get {
                    return Item("Options_General");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Legend Every Pages.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Options_LegendEveryPages {
                get {
                    return Item("Options_LegendEveryPages");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Legend Last Page.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Options_LegendLastPage {
                get {
                    return Item("Options_LegendLastPage");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Custom.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Options_Custom {
                get {
                    return Item("Options_Custom");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Load Custom Style....
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Options_LoadCustomStyle {
                get {
                    return Item("Options_LoadCustomStyle");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Please load the custom style..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Options_LoadCustomStyleAlert {
                get {
                    return Item("Options_LoadCustomStyleAlert");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Page Setup.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Options_PageSetup {
                get {
                    return Item("Options_PageSetup");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Couldn&apos;t load C1.Win.Preview assembly for printing..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Alert_LoadWinPreviewAssembly {
                get {
                    return Item("Alert_LoadWinPreviewAssembly");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to No printers are installed..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Alert_NoPrintersAreInstalled {
                get {
                    return Item("Alert_NoPrintersAreInstalled");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to The StyleSource is null or empty, it must be specified..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Exception_StyleSourceIsNullOrEmpty {
                get {
                    return Item("Exception_StyleSourceIsNullOrEmpty");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Value of &apos;{0}&apos; is not valid for {1}. {1} should be between &apos;MinDate&apos; and &apos;MaxDate&apos;, exclusively..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Exception_StartDateEndDateInvalid {
                get {
                    return Item("Exception_StartDateEndDateInvalid");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Processing Document.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Progress_ProcessingDocument {
                get {
                    return Item("Progress_ProcessingDocument");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Initializing....
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Progress_Initializing {
                get {
                    return Item("Progress_Initializing");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Page.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Page {
                get {
                    return Item("Page");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Print Preview.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string PrintPreview {
                get {
                    return Item("PrintPreview");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Scaling.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Style_Scaling {
                get {
                    return Item("Style_Scaling");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Adjust to:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Style_AdjustTo {
                get {
                    return Item("Style_AdjustTo");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Fit to page:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Style_FitToPage {
                get {
                    return Item("Style_FitToPage");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to horizontal.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Style_FitHorizontal {
                get {
                    return Item("Style_FitHorizontal");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to vertical.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Style_FitVertial {
                get {
                    return Item("Style_FitVertical");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to fill.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Style_FitFill {
                get {
                    return Item("Style_FitFill");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to normal size..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Style_NormalSize {
                get {
                    return Item("Style_NormalSize");
                }
            }
        }

        public static class Group {
            private static System.Collections.Hashtable _strings;

            static Group() {
                _strings = new System.Collections.Hashtable();
                _strings.Add("CustomField", "Custom Field");
                _strings.Add("MaintainHierarchy", "Maintain Hierarchy");
                _strings.Add("Title_Group", "Group");
                _strings.Add("GroupType", "Group Type");
                _strings.Add("FieldName", "Field Name");
                _strings.Add("Order", "Order");
                _strings.Add("GroupBy", "Group By");
                _strings.Add("TaskModeGroupName", "Task Mode: ");
                _strings.Add("PercentCompleteGroupName", "% Complete: ");
                _strings.Add("ConstraintTypeGroupName", "Constraint Type: ");
                _strings.Add("NoValue", "No Value");
                _strings.Add("DurationGroupName", "Duration: ");
                _strings.Add("Day", " day");
                _strings.Add("Days", " days");
                _strings.Add("MilestoneGroupName", "Milestone: ");
                _strings.Add("ResourceGroupName", "Resource: ");
                _strings.Add("StatusGroupName", "Status: ");
                _strings.Add("OnSchedule", "On Schedule");
                _strings.Add("Complete", "Complete");
                _strings.Add("Late", "Late");
                _strings.Add("FutureTask", "Future Task");
            }

            private static string Item(string key) {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Group." + key, (string)_strings[key], Strings.UICulture);
            }

            /// <summary>
            ///   Looks up a localized string similar to Custom Field.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string CustomField {
                get {
                    return Item("CustomField");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Group Type.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string GroupType {
                get {
                    return Item("GroupType");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Maintain Hierarchy.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string MaintainHierarchy {
                get {
                    return Item("MaintainHierarchy");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Group.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Title_Group {
                get {
                    return Item("Title_Group");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Field Name.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string FieldName {
                get {
                    return Item("FieldName");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Order.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Order {
                get {
                    return Item("Order");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Group By.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string GroupBy {
                get {
                    return Item("GroupBy");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Task Mode: .
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string TaskModeGroupName {
                get {
                    return Item("TaskModeGroupName");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to % Complete: .
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string PercentCompleteGroupName {
                get {
                    return Item("PercentCompleteGroupName");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Constraint Type: .
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ConstraintTypeGroupName {
                get {
                    return Item("ConstraintTypeGroupName");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to No Value.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string NoValue {
                get {
                    return Item("NoValue");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Duration: .
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DurationGroupName {
                get {
                    return Item("DurationGroupName");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to  days.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Days {
                get {
                    return Item("Days");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to  day.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Day {
                get {
                    return Item("Day");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Milestone: .
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string MilestoneGroupName {
                get {
                    return Item("MilestoneGroupName");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Resource: .
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ResourceGroupName {
                get {
                    return Item("ResourceGroupName");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Status: .
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string StatusGroupName {
                get {
                    return Item("StatusGroupName");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to On Schedule.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string OnSchedule {
                get {
                    return Item("OnSchedule");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Complete.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Complete {
                get {
                    return Item("Complete");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Late.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Late {
                get {
                    return Item("Late");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Future Task.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string FutureTask {
                get {
                    return Item("FutureTask");
                }
            }
        }

        public static class Filter {
            private static System.Collections.Hashtable _strings;

            static Filter() {
                _strings = new System.Collections.Hashtable();
                _strings.Add("AndBefore", "And before:");
                _strings.Add("AndOr", "And/Or");
                _strings.Add("And", "And");
                _strings.Add("Clear", "Clear");
                _strings.Add("Contains", "Contains");
                _strings.Add("ContainsExactly", "Contains Exactly");
                _strings.Add("DefaultFilterName", "Filter ");
                _strings.Add("Delete", "Delete");
                _strings.Add("DoesNotContain", "Does Not Contain");
                _strings.Add("DoesNotEqual", "Does Not Equal");
                _strings.Add("DurationUnits_Days", "Days");
                _strings.Add("DurationUnits_Hours", "Hours");
                _strings.Add("DurationUnits_Minutes", "Minutes");
                _strings.Add("DurationUnits_Months", "Months");
                _strings.Add("DurationUnits_Weeks", "Weeks");
                _strings.Add("Edit", "Edit...");
                _strings.Add("Equal", "Equals");
                _strings.Add("FieldName", "Field Name");
                _strings.Add("FilterBy", "Filter By");
                _strings.Add("FilterOverwrite", "The filter {0} already exists. Do you want to overwrite it?");
                _strings.Add("FilterField_None", "None");
                _strings.Add("FilterField_ConstraintDate", "Constraint Date");
                _strings.Add("FilterField_ConstraintType", "Constraint Type");
                _strings.Add("FilterField_Deadline", "Deadline");
                _strings.Add("FilterField_Duration", "Duration");
                _strings.Add("FilterField_DurationOnly", "Duration Only");
                _strings.Add("FilterField_DurationUnits", "Duration Units");
                _strings.Add("FilterField_Finish", "Finish");
                _strings.Add("FilterField_Milestones", "Milestones");
                _strings.Add("FilterField_Mode", "Mode");
                _strings.Add("FilterField_Name", "Name");
                _strings.Add("FilterField_Notes", "Notes");
                _strings.Add("FilterField_OutlineLevel", "Outline Level");
                _strings.Add("FilterField_PercentComplete", "% Complete");
                _strings.Add("FilterField_ResourceNames", "Resource Names");
                _strings.Add("FilterField_Start", "Start");
                _strings.Add("FilterField_Summary", "Summary");
                _strings.Add("Filters", "Filters:");
                _strings.Add("IsGreaterThan", "Is Greater Than");
                _strings.Add("IsGreaterThanOrEqualTo", "Is Greater Than Or Equal To");
                _strings.Add("IsLessThan", "Is Less Than");
                _strings.Add("IsLessThanOrEqualTo", "Is Less Than Or Equal To");
                _strings.Add("IsNotWithin", "Is Not Within");
                _strings.Add("IsWithin", "Is Within");
                _strings.Add("Msg_EmptyFilterName", "The filter name must be a non-empty string.");
                _strings.Add("Msg_InvalidCondition", "This is not a valid condition.\nA valid condition must have Field Name, Test Operator, Value(s)");
                _strings.Add("Msg_NoConditionExist", "At least one condition row must be defined.");
                _strings.Add("Name", "Name:");
                _strings.Add("New", "New...");
                _strings.Add("Or", "Or");
                _strings.Add("ShowTasksAfter", "Show tasks that start or finish after:");
                _strings.Add("ShowTasksUsing", "Show tasks using:");
                _strings.Add("Test", "Test");
                _strings.Add("Title_AdvancedFilter", "Advanced Filter");
                _strings.Add("Title_DateRangeFilter", "Date Range Filter");
                _strings.Add("Title_MoreFilters", "More Filters");
                _strings.Add("Title_UsingResource", "Using Resource");
                _strings.Add("Values", "Value(s)");
            }

            private static string Item(string key) {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Filter." + key, (string)_strings[key], Strings.UICulture);
            }
            
            /// <summary>
            ///   Looks up a localized string similar to And before:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string AndBefore {
                get {
                    return Item("AndBefore");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to And.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string And {
                get {
                    return Item("And");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to And/Or.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string AndOr {
                get {
                    return Item("AndOr");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Clear.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Clear {
                get {
                    return Item("Clear");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Contains.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Contains {
                get {
                    return Item("Contains");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Contains Exactly.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ContainsExactly {
                get {
                    return Item("ContainsExactly");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Filter .
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DefaultFilterName {
                get {
                    return Item("DefaultFilterName");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Delete.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Delete {
                get {
                    return Item("Delete");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Does Not Contain.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DoesNotContain {
                get {
                    return Item("DoesNotContain");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Does Not Equal.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DoesNotEqual {
                get {
                    return Item("DoesNotEqual");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Days.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DurationUnits_Days {
                get {
                    return Item("DurationUnits_Days");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Hours.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DurationUnits_Hours {
                get {
                    return Item("DurationUnits_Hours");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Minutes.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DurationUnits_Minutes {
                get {
                    return Item("DurationUnits_Minutes");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Months.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DurationUnits_Months {
                get {
                    return Item("DurationUnits_Months");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Weeks.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DurationUnits_Weeks {
                get {
                    return Item("DurationUnits_Weeks");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Edit....
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Edit {
                get {
                    return Item("Edit");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Equals.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Equal {
                get {
                    return Item("Equal");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Field Name.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string FieldName {
                get {
                    return Item("FieldName");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Filter By.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string FilterBy {
                get {
                    return Item("FilterBy");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to The filter {0} already exists. Do you want to overwrite it?.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string FilterOverwrite {
                get {
                    return Item("FilterOverwrite");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to None.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string FilterField_None {
                get {
                    return Item("FilterField_None");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Constraint Date.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string FilterField_ConstraintDate {
                get {
                    return Item("FilterField_ConstraintDate");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Constraint Type.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string FilterField_ConstraintType {
                get {
                    return Item("FilterField_ConstraintType");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Deadline.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string FilterField_Deadline {
                get {
                    return Item("FilterField_Deadline");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Duration.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string FilterField_Duration {
                get {
                    return Item("FilterField_Duration");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Duration Only.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string FilterField_DurationOnly {
                get {
                    return Item("FilterField_DurationOnly");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Duration Units.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string FilterField_DurationUnits {
                get {
                    return Item("FilterField_DurationUnits");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Finish.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string FilterField_Finish {
                get {
                    return Item("FilterField_Finish");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Milestones.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string FilterField_Milestones {
                get {
                    return Item("FilterField_Milestones");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Mode.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string FilterField_Mode {
                get {
                    return Item("FilterField_Mode");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Name.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string FilterField_Name {
                get {
                    return Item("FilterField_Name");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Notes.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string FilterField_Notes {
                get {
                    return Item("FilterField_Notes");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Outline Level.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string FilterField_OutlineLevel {
                get {
                    return Item("FilterField_OutlineLevel");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to % Complete.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string FilterField_PercentComplete {
                get {
                    return Item("FilterField_PercentComplete");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Resource Names.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string FilterField_ResourceNames {
                get {
                    return Item("FilterField_ResourceNames");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Start.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string FilterField_Start {
                get {
                    return Item("FilterField_Start");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Summary.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string FilterField_Summary {
                get {
                    return Item("FilterField_Summary");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Filters:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Filters {
                get {
                    return Item("Filters");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Is Greater Than.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string IsGreaterThan {
                get {
                    return Item("IsGreaterThan");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Is Greater Than Or Equal To.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string IsGreaterThanOrEqualTo {
                get {
                    return Item("IsGreaterThanOrEqualTo");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Is Less Than.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string IsLessThan {
                get {
                    return Item("IsLessThan");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Is Less Than Or Equal To.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string IsLessThanOrEqualTo {
                get {
                    return Item("IsLessThanOrEqualTo");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Is Not Within.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string IsNotWithin {
                get {
                    return Item("IsNotWithin");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Is Within.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string IsWithin {
                get {
                    return Item("IsWithin");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to The filter name must be a non-empty string..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Msg_EmptyFilterName {
                get {
                    return Item("Msg_EmptyFilterName");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to This is not a valid condition.
            ///A valid condition must have Field Name, Test Operator, Value(s).
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Msg_InvalidCondition {
                get {
                    return Item("Msg_InvalidCondition");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to At least one condition row must be defined..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Msg_NoConditionExist {
                get {
                    return Item("Msg_NoConditionExist");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Name:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Name {
                get {
                    return Item("Name");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to New....
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string New {
                get {
                    return Item("New");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Or.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Or {
                get {
                    return Item("Or");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Show tasks that start or finish after:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ShowTasksAfter {
                get {
                    return Item("ShowTasksAfter");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Show tasks using:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ShowTasksUsing {
                get {
                    return Item("ShowTasksUsing");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Test.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Test {
                get {
                    return Item("Test");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Advanced Filter.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Title_AdvancedFilter {
                get {
                    return Item("Title_AdvancedFilter");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Date Range Filter.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Title_DateRangeFilter {
                get {
                    return Item("Title_DateRangeFilter");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to More Filters.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Title_MoreFilters {
                get {
                    return Item("Title_MoreFilters");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Using Resource.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Title_UsingResource {
                get {
                    return Item("Title_UsingResource");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Value(s).
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Values {
                get {
                    return Item("Values");
                }
            }
        }

        public static class Sort {
            private static System.Collections.Hashtable _strings;

            static Sort() {
                _strings = new System.Collections.Hashtable();
                _strings.Add("ErrorMsg_FirstPropertyDescriptorIsNull", "The first property cannot be None.");
                _strings.Add("GroupBox_SortBy", "Sort by");
                _strings.Add("ThenBy", "Then by");
                _strings.Add("Title_Sort", "Sort");
            }

            private static string Item(string key) {
                return C1.Win.Localization.StringsManager.GetCustomString(typeof(Strings), "Sort." + key, (string)_strings[key], Strings.UICulture);
            }
            
            /// <summary>
            ///   Looks up a localized string similar to The first property cannot be None..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ErrorMsg_FirstPropertyDescriptorIsNull {
                get {
                    return Item("ErrorMsg_FirstPropertyDescriptorIsNull");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Sort by.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string GroupBox_SortBy {
                get {
                    return Item("GroupBox_SortBy");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Then by.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ThenBy {
                get {
                    return Item("ThenBy");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Sort.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Title_Sort {
                get {
                    return Item("Title_Sort");
                }
            }
        }

        public static class WizMoveTaskForm {

            /// <summary>
            ///   Looks up a localized string similar to You create the task with start on nonworking day. ({0:D}).
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string StartDayLabel {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "You create the task with start on nonworking day. ({0:D})");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Move the task to the next working day ({0:D}).
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string MoveNextRadioButton {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Move the task to the next working day ({0:D})");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Make {0:D} a working day.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string MakeWorkingRadioButton {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Make {0:D} a working day");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Remain the task starting from {0:D}.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string RemainRadioButton {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Remain the task starting from {0:D}");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Save the selection and don&apos;t ask me again.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string DontAskCheckbox {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Save the selection and don't ask me again");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to You can:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string YouCanLabel {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "You can:");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Conflict Resolver.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Title {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Conflict Resolver");
                }
            }
        }

        public static class WizConstraintTypeForm {

            /// <summary>
            ///   Looks up a localized string similar to This task has a {0} constraint. Moving the task will remove it..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Label {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "This task has a {0} constraint. Moving the task will remove it.");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Cancel. Keep the constraint..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string CancelRadioButton {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Cancel. Keep the constraint.");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Continue. Remove the {0} constraint..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ContinueRadioButton {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Continue. Remove the {0} constraint.");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Save the selection and don&apos;t ask me again.
            /// </summary>
            public static string DontAskCheckbox {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Save the selection and don't ask me again");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to You can:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string YouCanLabel {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "You can:");
                }
            }

            /// <summary>
            ///   Looks up a localized string similar to Conflict Resolver.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Title {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Conflict Resolver");
                }
            }
        }

        public static class WizProjectLimitsForm {
            
            /// <summary>
            ///   Looks up a localized string similar to You moved task {0} to start {1:D}. This is before the project start date ({2:D}).
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string LabelStart {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "You moved task {0} to start {1:D}. This is before the project start date ({2:D}).");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to You moved task {0} to finish {1:D}. This is after the project finish date ({2:D}).
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string LabelFinish {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "You moved task {0} to finish {1:D}. This is after the project finish date ({2:D}).");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Cancel. Do not move the task..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string CancelRadioButton {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Cancel. Do not move the task.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Continue. Move the task to start before the project start date..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ContinueRadioButtonStart {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Continue. Move the task to start before the project start date.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Continue. Move the task to finish after the project finish date..
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string ContinueRadioButtonFinish {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "Continue. Move the task to finish after the project finish date.");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Save the selection and don&apos;t ask me again.
            /// </summary>
            public static string DontAskCheckbox {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Save the selection and don't ask me again");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to You can:.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string YouCanLabel {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "You can:");
                }
            }
            
            /// <summary>
            ///   Looks up a localized string similar to Conflict Resolver.
            /// </summary>
            [C1.Win.Localization.EndUserLocalizeOptions()]
            public static string Title {
                get {
                    return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Conflict Resolver");
                }
            }
        }

        
        private static System.Resources.ResourceManager s_ResourceManager;
        public static System.Resources.ResourceManager ResourceManager {
            get {
                return s_ResourceManager;
            }
            set {
                s_ResourceManager = value;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        public static System.Globalization.CultureInfo UICulture {
            get {
                return System.Globalization.CultureInfo.CurrentUICulture;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (null).
        /// </summary>
        public static string NullString {
            get {
                return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "(null)");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;no name&gt;.
        /// </summary>
        public static string EmptyTaskName {
            get {
                return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodInfo.GetCurrentMethod(), "<no name>");
            }
        }
    }
}
