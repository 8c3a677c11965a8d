namespace BELVIVAN.ImportServices.Resources
{
    /// <summary>
    /// The reader's message strings. No .resx is in the tree; the texts are the ones Strings.Designer.cs names.
    /// </summary>
    internal static class C1_ImportServices_DevStrings
    {
        public static string RplReaderUnsupportedRPLVersion { get { return "Version of this format (0x{0:x}) isn't supported. version = 0x{1:x},0x{0:x}"; } }
        public static string RplReaderInvalidRplRecord { get { return "Invalid record for {0} format"; } }
        public static string RplReaderInvalidRplSize { get { return "Length size specified in stream is invalid"; } }
        public static string RplReaderInvalidChildRecord { get { return "Invalid child record for {0} format"; } }
        public static string RplReaderUnexpectedRecord { get { return "Unexpected record for {0} format - {1}"; } }
        public static string RplReaderInvalidStreamPrefix { get { return "Invalid stream prefix in the {0} file"; } }
        public static string RplReaderReportRecNotFound { get { return "'Report' Header record not found"; } }
        public static string RplReaderReportPropertiesRecNotFound { get { return "'ReportPropertiesObject' record not found"; } }
        public static string RplReaderValueNotExists { get { return "{0} value doesn't exists at the {1} offset in the {2}"; } }
    }
}
