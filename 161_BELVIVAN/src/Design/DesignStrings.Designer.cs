namespace BELVIVAN.Design {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    public static class DesignStrings {
        
        /// <summary>
        ///   Looks up a localized string similar to About VelteNor Report for WPF....
        /// </summary>
        public static string About {
            get {
                return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "About VelteNor Report for WPF...");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit report....
        /// </summary>
        public static string EditReport {
            get {
                return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Edit report...");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FileName:.
        /// </summary>
        public static string FileName {
            get {
                return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "FileName:");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ReportName:.
        /// </summary>
        public static string ReportName {
            get {
                return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "ReportName:");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot load report, file &quot;{0}&quot; not found.
        /// </summary>
        public static string CanNotLoadReportFileNotFound {
            get {
                return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot load report, file \"{0}\" not found");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot load report, error: {0}.
        /// </summary>
        public static string CanNotLoadReportError {
            get {
                return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Cannot load report, error: {0}");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Report {0} not found in file {1}..
        /// </summary>
        public static string ReportNotFound {
            get {
                return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Report {0} not found in file {1}.");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please specify a report name to load..
        /// </summary>
        public static string SpecifyReportName {
            get {
                return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "Please specify a report name to load.");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to XML Files (*.xml)|*.xml|C1DX Files (*.c1dx)|*.c1dx|C1D Files (*.c1d)|*.c1d|RDL Files (*.rdl)|*.rdl|All files (*.*)|*.*.
        /// </summary>
        public static string OpenFileFilter {
            get {
                return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "XML Files (*.xml)|*.xml|C1DX Files (*.c1dx)|*.c1dx|C1D Files (*.c1d)|*.c1d|RDL Files (*.rdl)|*.rdl|All files (*.*)|*.*");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to XML Files (*.xml)|*.xml|All files (*.*)|*.*.
        /// </summary>
        public static string OpenXmlFileFilter {
            get {
                return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "XML Files (*.xml)|*.xml|All files (*.*)|*.*");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to New Report.
        /// </summary>
        public static string NewReport {
            get {
                return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "New Report");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to (This will not show if a fully licensed version of VelteNor Reports is used).
        /// </summary>
        public static string UnlicensedWarning {
            get {
                return C1.Win.Localization.StringsManager.GetString(System.Reflection.MethodBase.GetCurrentMethod(), "(This will not show if a fully licensed version of VelteNor Reports is used)");
            }
        }
    }
}
