namespace BELVIVAN.Report.Rendering
{
    /// <summary>
    /// The messages FlexReport.ImportAndProperties.cs reads through its alias of this name (custom field types), in no part under this
    /// name: they are the report's own string table's (BELVIVAN.Report.Strings), which this reads.
    /// </summary>
    internal static class Strings
    {
        public static string UnsupportedFieldType => BELVIVAN.Report.Strings.UnsupportedFieldType;
        public static string FailedToLoadCustomFieldAssembly => BELVIVAN.Report.Strings.FailedToLoadCustomFieldAssembly;
        public static string FailedToCreateCustomField => BELVIVAN.Report.Strings.FailedToCreateCustomField;
    }
}
