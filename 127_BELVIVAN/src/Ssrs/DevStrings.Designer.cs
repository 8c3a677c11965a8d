namespace BELVIVAN.Ssrs
{
    internal static class DevStrings
    {
        /// <summary>
        ///   Looks up a localized string similar to Version of this format (0x{0:x}) isn&apos;t supported. version = 0x{1:x},0x{0:x}.
        /// </summary>
        public static string RplReaderUnsupportedRPLVersion
        {
            get
            {
                return BELVIVAN.ImportServices.Resources.C1_ImportServices_DevStrings.RplReaderUnsupportedRPLVersion;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid record for {0} format.
        /// </summary>
        public static string RplReaderInvalidRplRecord
        {
            get
            {
                return BELVIVAN.ImportServices.Resources.C1_ImportServices_DevStrings.RplReaderInvalidRplRecord;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Length size specified in stream is invalid.
        /// </summary>
        public static string RplReaderInvalidRplSize
        {
            get
            {
                return BELVIVAN.ImportServices.Resources.C1_ImportServices_DevStrings.RplReaderInvalidRplSize;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid child record for {0} format.
        /// </summary>
        public static string RplReaderInvalidChildRecord
        {
            get
            {
                return BELVIVAN.ImportServices.Resources.C1_ImportServices_DevStrings.RplReaderInvalidChildRecord;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unexpected record for {0} format - {1}.
        /// </summary>
        public static string RplReaderUnexpectedRecord
        {
            get
            {
                return BELVIVAN.ImportServices.Resources.C1_ImportServices_DevStrings.RplReaderUnexpectedRecord;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid stream prefix in the {0} file.
        /// </summary>
        public static string RplReaderInvalidStreamPrefix
        {
            get
            {
                return BELVIVAN.ImportServices.Resources.C1_ImportServices_DevStrings.RplReaderInvalidStreamPrefix;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 'Report' Header record not found.
        /// </summary>
        public static string RplReaderReportRecNotFound
        {
            get
            {
                return BELVIVAN.ImportServices.Resources.C1_ImportServices_DevStrings.RplReaderReportRecNotFound;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 'ReportPropertiesObject' record not found.
        /// </summary>
        public static string RplReaderReportPropertiesRecNotFound
        {
            get
            {
                return BELVIVAN.ImportServices.Resources.C1_ImportServices_DevStrings.RplReaderReportPropertiesRecNotFound;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} value doesn&apos;t exists at the {1} offset in the {2}.
        /// </summary>
        public static string RplReaderValueNotExists
        {
            get
            {
                return BELVIVAN.ImportServices.Resources.C1_ImportServices_DevStrings.RplReaderValueNotExists;
            }
        }
    }
}
