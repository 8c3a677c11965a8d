using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using C1.Win.Localization;

namespace C1.Win.FlexReport
{
    // The report's design-time attributes and the strings class they look up. 126's Section_code.cs holds the two
    // attributes beside SectionTypeEnum, ForcePageBreakEnum, SplitBehavior and AutoSizeBehavior, which the
    // compiled 037 files also declare, so it can't join; DesignStrings is in no part (the component designer's texts
    // are written from its calls).

    /// <summary>A description looked up by key in <see cref="DesignStrings"/>; the text given is the default.</summary>
    [AttributeUsage(AttributeTargets.All)]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
    {
        public C1DescriptionAttribute(string key, string description)
            : base(typeof(DesignStrings), key, description)
        {
        }
    }

    /// <summary>A category name looked up in <see cref="DesignStrings"/>.</summary>
    [AttributeUsage(AttributeTargets.All)]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
    {
        public C1CategoryAttribute(string categoryName)
            : base(typeof(DesignStrings), categoryName)
        {
        }
    }

    /// <summary>
    /// The report's design-time texts: with no resource manager set by the application, every lookup gives the
    /// text written at the attribute.
    /// </summary>
    internal static class DesignStrings
    {
        public static ResourceManager ResourceManager { get; set; }

        public static CultureInfo UICulture { get; set; }

        /// <summary>The report component designer's texts (src/Design/C1FlexReportDesigner.cs, 126's).</summary>
        public static class C1FlexReport
        {
            public static string AboutFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "About {0}"); } }
            public static string Header { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Report:"); } }
            public static string UnnamedReport { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "(unnamed report)"); } }
            public static string LoadReport { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Load Report..."); } }
            public static string LoadReportToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Load a report definition from a file."); } }
            public static string EditReport { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit Report..."); } }
            public static string EditReportToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Edit the report in the report designer."); } }
            public static string ClearReport { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Clear Report"); } }
            public static string ClearReportToolTip { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Clear the current report definition."); } }
            public static string ClearReportConfirmation { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Clear the report \"{0}\"?"); } }
            public static string SelectDesignerExeDialogFilter { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "{0} ({1})|{1}"); } }
            public static string SelectDesignerExeDialogTitle { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Locate {0}"); } }
            public static string TemporaryReportFileHasNoReports { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The temporary report file {0} holds no report."); } }
            public static string ErrorEditingReport { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The report could not be edited: {0}"); } }
        }
    }
}
