namespace C1.Win.GanttView.Localization
{
    /// <summary>
    /// Design-time strings (no part holds this class; members are the ones the built files read).
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static class DesignStrings
    {
        public static System.Resources.ResourceManager ResourceManager { get; set; }

        public static System.Globalization.CultureInfo UICulture
        {
            get { return System.Globalization.CultureInfo.CurrentUICulture; }
        }

        private static string Item(string key, string text)
        {
            return C1.Win.Localization.StringsManager.GetCustomString(typeof(DesignStrings), key, text, UICulture);
        }

        public static string EmptyTimeInterval { get { return Item("EmptyTimeInterval", "(empty)"); } }

        // The captions of the storages' mappings and the messages of the model (part 194).
        public static string IdMapping { get { return Item("IdMapping", "Id"); } }
        public static string IndexMapping { get { return Item("IndexMapping", "Index"); } }
        public static string CalendarID { get { return Item("CalendarID", "Calendar ID"); } }
        public static string ConstraintDate { get { return Item("ConstraintDate", "Constraint Date"); } }
        public static string ConstraintType { get { return Item("ConstraintType", "Constraint Type"); } }
        public static string Cost { get { return Item("Cost", "Cost"); } }
        public static string CustomFields { get { return Item("CustomFields", "Custom Fields"); } }
        public static string Data { get { return Item("Data", "Data"); } }
        public static string Deadline { get { return Item("Deadline", "Deadline"); } }
        public static string Duration { get { return Item("Duration", "Duration"); } }
        public static string DurationUnits { get { return Item("DurationUnits", "Duration Units"); } }
        public static string Finish { get { return Item("Finish", "Finish"); } }
        public static string HideBar { get { return Item("HideBar", "Hide Bar"); } }
        public static string Initialized { get { return Item("Initialized", "Initialized"); } }
        public static string Key { get { return Item("Key", "Key"); } }
        public static string Mode { get { return Item("Mode", "Mode"); } }
        public static string Name { get { return Item("Name", "Name"); } }
        public static string NextID { get { return Item("NextID", "Next ID"); } }
        public static string Notes { get { return Item("Notes", "Notes"); } }
        public static string OutlineParentID { get { return Item("OutlineParentID", "Outline Parent ID"); } }
        public static string Parts { get { return Item("Parts", "Parts"); } }
        public static string PercentComplete { get { return Item("PercentComplete", "Percent Complete"); } }
        public static string Predecessors { get { return Item("Predecessors", "Predecessors"); } }
        public static string ResourceID { get { return Item("ResourceID", "Resource ID"); } }
        public static string ResourceType { get { return Item("ResourceType", "Resource Type"); } }
        public static string Resources { get { return Item("Resources", "Resources"); } }
        public static string Start { get { return Item("Start", "Start"); } }
        public static string Summary { get { return Item("Summary", "Summary"); } }
        public static string TaskID { get { return Item("TaskID", "Task ID"); } }
        public static string UnitOfMeasure { get { return Item("UnitOfMeasure", "Unit Of Measure"); } }
        public static string Value { get { return Item("Value", "Value"); } }
        public static string DateOutOfRange { get { return Item("DateOutOfRange", "The date is out of the allowed range."); } }
        public static string DurationSetNegative { get { return Item("DurationSetNegative", "The duration cannot be negative."); } }
        public static string GanttViewNotFound { get { return Item("GanttViewNotFound", "The XML document holds no Gantt view data."); } }
        public static string UniqueCustomFieldName { get { return Item("UniqueCustomFieldName", "CustomField{0}"); } }
        public static string ZoomFactorOutOfRange { get { return Item("ZoomFactorOutOfRange", "The zoom factor must be between 0 and 11."); } }
    }
}
