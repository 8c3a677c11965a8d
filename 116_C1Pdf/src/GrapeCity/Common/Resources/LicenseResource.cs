/*
 * Supplies the localized strings and icon streams for a license dialog, all read through one
 * lazily created ResourceManager. The header and body methods map an ActivationState plus a
 * design-time or runtime flag to a resource key and its format arguments. The body methods also
 * report a web link target, whose caption GetDialogWebLinkText then returns. GetDialogDetailInfo
 * builds the detail block from the assembly name and version, and, depending on the state, the
 * build machine, build date and a dash-grouped serial key. Every string lookup goes through the
 * shared static culture set by Culture.
 */
namespace GrapeCity.Common.Resources {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Resources;
    using System.Globalization;
    using System.Text;

    /// <summary>
    /// Static holder for the dialog's resource access; its only state is the shared manager and
    /// culture fields, used by every member.
    /// </summary>
    internal static class LicenseResource {
        
        /// <summary>
        /// Created on the first read of ResourceManager and replaceable through its setter; every
        /// lookup in this class reads it through that property.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Left null unless Culture is set; ResourceManager lookups with a null culture use the
        /// current thread's UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        /// Each constant below is a resource key whose text equals its identifier; the text it
        /// names may be a composite format string that the params overload of GetString fills in.
        /// </summary>
        private const string DialogText = "DialogText";

        private const string OKButtonText = "OKButtonText";

        private const string AboutButtonText = "AboutButtonText";

        private const string DesignNotExistHeader = "DesignNotExistHeader";

        private const string DesignNotExistBody = "DesignNotExistBody";

        private const string DesignInvalidHeader = "DesignInvalidHeader";

        private const string DesignInvalidBody = "DesignInvalidBody";

        private const string DesignTrialNotExpiredHeader = "DesignTrialNotExpiredHeader";

        private const string DesignTrialNotExpiredBodyFAQ = "DesignTrialNotExpiredBodyFAQ";

        private const string DesignTrialNotExpiredBodyActivation = "DesignTrialNotExpiredBodyActivation";

        private const string DesignTrialNotExpiredBodyShop = "DesignTrialNotExpiredBodyShop";

        private const string DesignTrialExpiredHeader = "DesignTrialExpiredHeader";

        private const string DesignTrialExpiredBody = "DesignTrialExpiredBody";

        private const string DesignProductExpiredHeader = "DesignProductExpiredHeader";

        private const string DesignProductExpiredBody = "DesignProductExpiredBody";

        private const string DesignProductActivatedHeader = "DesignProductActivatedHeader";

        private const string DesignProductActivatedBody = "DesignProductActivatedBody";

        private const string DesignLinkRunActivateTool = "DesignLinkRunActivateTool";

        private const string DesignLinkFAQ = "DesignLinkFAQ";

        private const string DesignLinkActivation = "DesignLinkActivation";

        private const string DesignLinkShop = "DesignLinkShop";

        private const string DesignLinkHowToActivate = "DesignLinkHowToActivate";

        private const string DesignLinkLicenseRenewal = "DesignLinkLicenseRenewal";

        private const string RunNotExistHeader = "RunNotExistHeader";

        private const string RunNotExistBody = "RunNotExistBody";

        private const string RunInvalidHeader = "RunInvalidHeader";

        private const string RunInvalidBody = "RunInvalidBody";

        private const string RunTrialNotExpiredHeader = "RunTrialNotExpiredHeader";

        private const string RunTrialNotExpiredBody = "RunTrialNotExpiredBody";

        private const string RunTrialExpiredHeader = "RunTrialExpiredHeader";

        private const string RunTrialExpiredBody = "RunTrialExpiredBody";

        private const string RunProductExpiredHeader = "RunProductExpiredHeader";

        private const string RunProductExpiredBody = "RunProductExpiredBody";

        private const string RunProductActivatedHeader = "RunProductActivatedHeader";

        private const string RunProductActivatedBody = "RunProductActivatedBody";

        private const string RunBodyDetailHeader = "RunBodyDetailHeader";

        private const string RunBodyDetailAssembly = "RunBodyDetailAssembly";

        private const string RunBodyDetailAssemblyVersion = "RunBodyDetailAssemblyVersion";

        private const string RunBodyDetailBuildDate = "RunBodyDetailBuildDate";

        private const string RunBodyDetailBuildMachine = "RunBodyDetailBuildMachine";

        private const string RunBodyDetailProductKey = "RunBodyDetailProductKey";

        private const string ErrorCodeMessage = "ErrorCodeMessage";

        private const string Exception_NoLicense = "Exception_NoLicense";

        private const string Exception_LicenseNotExist = "Exception_LicenseNotExist";

        private const string Exception_LicenseInvalid = "Exception_LicenseInvalid";

        private const string Exception_LicenseExpired = "Exception_LicenseExpired";

        /// <summary>
        /// The manager is built from the LicenseResource type, so its base name comes from that
        /// type's full name.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Creates the manager once and caches it in the static field for later reads.
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(typeof(LicenseResource));
                    resourceMan = temp;
                }
                return resourceMan;
            }
            set {
                // A new manager replaces the current one only when none exists yet or when the
                // base names differ, compared case-insensitively. Assigning a manager with the
                // same base name keeps the existing instance.
                if (resourceMan == null || string.Compare(resourceMan.BaseName, value.BaseName, true) != 0) {
                    resourceMan = value;
                }
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                // A null value here means lookups follow the thread's current UI culture.
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.IO.MemoryStream.
        /// </summary>
        internal static System.IO.MemoryStream ErrorIcon {
            get {
                // Reads the object stored under "error"; the cast requires that resource to be a
                // MemoryStream.
                object obj = ResourceManager.GetObject("error", resourceCulture);
                return ((System.IO.MemoryStream)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.IO.MemoryStream.
        /// </summary>
        internal static System.IO.MemoryStream InfoIcon {
            get {
                object obj = ResourceManager.GetObject("info", resourceCulture);
                return ((System.IO.MemoryStream)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.IO.MemoryStream.
        /// </summary>
        internal static System.IO.MemoryStream WarningIcon {
            get {
                object obj = ResourceManager.GetObject("warning", resourceCulture);
                return ((System.IO.MemoryStream)(obj));
            }
        }

        internal static System.IO.MemoryStream GrapeCityIcon {
            get {
                // Same pattern as the other icons, with the brand icon stored under its own
                // resource name.
                object obj = ResourceManager.GetObject("GrapeCity", resourceCulture);
                return ((System.IO.MemoryStream)(obj));
            }
        }

        /// <summary>
        /// Calls that pass only a key bind to this overload, so the text comes back unformatted and
        /// any braces in it stay literal.
        /// </summary>
        private static string GetString(string name) {
            return ResourceManager.GetString(name, Culture);
        }

        private static string GetString(string name, params object[] args) {
            // The text is looked up in the shared resource culture but formatted with
            // CurrentCulture, so numbers such as leftDays follow the current culture.
            string format = ResourceManager.GetString(name, Culture);
            return String.Format(CultureInfo.CurrentCulture, format, args);
        }

        /// <summary>
        /// Both expired states give Warning and both active states give Info. Every other state,
        /// NoLicense and InvalidLicense included, falls to Error.
        /// </summary>
        public static LicenseDialogKind GetDialogKind(ActivationState state) {
            switch (state) {
                case ActivationState.TrialExpired:
                case ActivationState.ProductExpired:
                    return LicenseDialogKind.Warning;
                case ActivationState.TrialActivated:
                case ActivationState.ProductActivated:
                    return LicenseDialogKind.Info;
                default:
                    return LicenseDialogKind.Error;
            }
        }

        public static string GetDialogTitle() {
            return GetString(DialogText);
        }

        public static string GetDialogOKButtonText() {
            return GetString(OKButtonText);
        }

        public static string GetDialogAboutButtonText() {
            // Passes '&' as the access-key prefix, the character WinForms uses to mark a mnemonic.
            return GetDialogAboutButtonText('&');
        }

        public static string GetDialogAboutButtonText(char accessKeyPrefix) {
            // The prefix character is the only format argument given to the AboutButtonText text.
            return GetString(AboutButtonText, accessKeyPrefix);
        }

        public static string GetDialogDetailHeaderText() {
            return GetString(RunBodyDetailHeader);
        }

        public static string GetDialogHeaderText(
            Product product, bool isRuntime, ActivationState licenseState, int leftDays
        ) {
            // Uses the platform newline for any line breaks the header text contains.
            return GetDialogHeaderText(
                product, isRuntime, licenseState, leftDays, Environment.NewLine
            );
        }

        public static string GetDialogHeaderText(
            Product product, bool isRuntime, ActivationState licenseState, 
            int leftDays, string newLine
        ) {
            // The argument lists differ by key. For example, design-time TrialActivated passes
            // name, newline and days as {0}, {1}, {2}, while the expired and activated product
            // keys take only the product name. The default case covers InvalidLicense and any
            // other state not listed.
            if (!isRuntime) {
                // Design mode
                switch (licenseState) {
                    default:
                        return GetString(DesignInvalidHeader, product.Name, newLine);
                    case ActivationState.NoLicense:
                        return GetString(DesignNotExistHeader, product.Name, newLine);
                    case ActivationState.TrialExpired:
                        return GetString(DesignTrialExpiredHeader, product.Name, newLine);
                    case ActivationState.TrialActivated:
                        return GetString(DesignTrialNotExpiredHeader, product.Name, newLine, leftDays);
                    case ActivationState.ProductExpired:
                        return GetString(DesignProductExpiredHeader, product.Name);
                    case ActivationState.ProductActivated:
                        return GetString(DesignProductActivatedHeader, product.Name);
                }
            }
            else {
                // The runtime trial headers omit the product name and receive the newline as their
                // first argument.
                switch (licenseState) {
                    default:
                        return GetString(RunInvalidHeader, product.Name, newLine);
                    case ActivationState.NoLicense:
                        return GetString(RunNotExistHeader, product.Name, newLine);
                    case ActivationState.TrialExpired:
                        return GetString(RunTrialExpiredHeader, newLine);
                    case ActivationState.TrialActivated:
                        return GetString(RunTrialNotExpiredHeader, newLine, leftDays);
                    case ActivationState.ProductExpired:
                        return GetString(RunProductExpiredHeader, product.Name);
                    case ActivationState.ProductActivated:
                        return GetString(RunProductActivatedHeader, product.Name);
                }
            }
        }

        public static string GetDialogBodyText(
            Product product, bool isRuntime, ActivationState licenseState, 
            int leftDays, out LicenseDialogWebLinkTarget target
        ) {
            // Uses the platform newline; the link target is still returned through the out
            // parameter.
            return GetDialogBodyText(
                product, isRuntime, licenseState, leftDays, Environment.NewLine, out target
            );
        }

        public static string GetDialogBodyText(
            Product product, bool isRuntime, ActivationState licenseState, 
            int leftDays, string newLine, out LicenseDialogWebLinkTarget target
        ) {
            // Set first so every path assigns the out value. Only design-time cases change it, and
            // design-time ProductActivated leaves it None.
            target = LicenseDialogWebLinkTarget.None;
            if (!isRuntime) {
                // Design mode
                switch (licenseState) {
                    default:
                        target = LicenseDialogWebLinkTarget.GotoHowToActivate;
                        return GetString(DesignInvalidBody);
                    case ActivationState.NoLicense:
                        target = LicenseDialogWebLinkTarget.GotoHowToActivate;
                        return GetString(DesignNotExistBody);
                    case ActivationState.TrialExpired:
                        target = LicenseDialogWebLinkTarget.GotoWebShop;
                        // The expired-trial text takes the newline three times, as format items
                        // {0} to {2}.
                        return GetString(DesignTrialExpiredBody, newLine, newLine, newLine);
                    case ActivationState.TrialActivated:
                        // With, say, 10 days left, the text is picked at random between the FAQ
                        // and activation versions; with 3 or fewer days left it always points to
                        // the shop.
                        if (leftDays > 3) {
                            // Display text with equal probabality
                            DateTime now = DateTime.Now; 
                            // Seeding Random with the current second (0 to 59) makes Next(0, 2)
                            // return 0 or 1. Calls made within the same second therefore pick the
                            // same text.
                            switch (new Random(now.Second).Next(0, 2)) {
                                case 0:
                                    target = LicenseDialogWebLinkTarget.GotoWebFAQ;
                                    return GetString(DesignTrialNotExpiredBodyFAQ);
                                default:
                                    target = LicenseDialogWebLinkTarget.GotoWebActivation;
                                    return GetString(DesignTrialNotExpiredBodyActivation);
                            }
                        }
                        else {
                            target = LicenseDialogWebLinkTarget.GotoWebShop;
                            return GetString(DesignTrialNotExpiredBodyShop);
                        }
                    case ActivationState.ProductExpired:
                        target = LicenseDialogWebLinkTarget.GotoLicenseRenewal;
                        return GetString(DesignProductExpiredBody);
                    case ActivationState.ProductActivated:
                        return GetString(DesignProductActivatedBody, product.Name);
                }
            }
            else {
                // No runtime case sets the link target, so runtime bodies always report None.
                switch (licenseState) {
                    default:
                        return GetString(RunInvalidBody, product.Name);
                    case ActivationState.NoLicense:
                        return GetString(RunNotExistBody, product.Name);
                    case ActivationState.TrialExpired:
                        return GetString(RunTrialExpiredBody, product.Name);
                    case ActivationState.TrialActivated:
                        return GetString(RunTrialNotExpiredBody, product.Name);
                    case ActivationState.ProductExpired:
                        return GetString(RunProductExpiredBody);
                    case ActivationState.ProductActivated:
                        return GetString(RunProductActivatedBody, product.Name);
                }
            }
        }

        public static string GetDialogActivateLinkText() {
            return GetString(DesignLinkRunActivateTool);
        }

        /// <summary>
        /// Maps each body link target to its caption text.
        /// </summary>
        public static string GetDialogWebLinkText(LicenseDialogWebLinkTarget target) {
            switch (target) {
                case LicenseDialogWebLinkTarget.GotoWebFAQ:
                    return GetString(DesignLinkFAQ);
                case LicenseDialogWebLinkTarget.GotoWebActivation:
                    return GetString(DesignLinkActivation);
                case LicenseDialogWebLinkTarget.GotoWebShop:
                    return GetString(DesignLinkShop);
                case LicenseDialogWebLinkTarget.GotoHowToActivate:
                    return GetString(DesignLinkHowToActivate);
                case LicenseDialogWebLinkTarget.GotoLicenseRenewal:
                    return GetString(DesignLinkLicenseRenewal);
                // None, or any value not listed, throws, so callers should ask for a caption only
                // when the body returned a real target.
                default:
                    throw new InvalidOperationException();
            }
        }

        public static string GetDialogDetailInfo(
            Product product, bool isRuntime, ActivationState licenseState, 
            DateTime? buildDate, string machineName, string serialKey
        ) {
            // Uses the platform newline to separate the detail lines.
            return GetDialogDetailInfo(
                product, isRuntime, licenseState, buildDate, machineName, serialKey, Environment.NewLine
            );
        }

        public static string GetDialogDetailInfo(
            Product product, bool isRuntime, ActivationState licenseState, 
            DateTime? buildDate, string machineName, string serialKey, string newLine
        ) {
            // Every appended line ends with newLine, so a non-empty result ends with a trailing
            // line break.
            StringBuilder sb = new StringBuilder();
            // Uses the assembly of the product object's runtime type, so a Product subclass
            // defined elsewhere reports its own assembly.
            sb.Append(GetString(RunBodyDetailAssembly, GetAssemblyName(product.GetType().Assembly)));
            sb.Append(newLine);
            sb.Append(GetString(RunBodyDetailAssemblyVersion, product.Version));
            sb.Append(newLine);

            // For a missing or invalid license, only the assembly name and version are shown.
            if (licenseState != ActivationState.NoLicense &&
                licenseState != ActivationState.InvalidLicense) {
                
                if (!string.IsNullOrEmpty(machineName)) {
                    sb.Append(GetString(RunBodyDetailBuildMachine, machineName));
                    sb.Append(newLine);
                }
                // DateTime.MinValue counts as no date. A real date is written with the invariant
                // culture as four-digit year, month and day joined by dashes.
                if (buildDate != null && buildDate != DateTime.MinValue) {
                    sb.Append(GetString(RunBodyDetailBuildDate, buildDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
                    sb.Append(newLine);
                }
                // The product key appears only for the trial states and an activated product;
                // ProductExpired shows the machine and date but no key.
                if (licenseState == ActivationState.TrialActivated ||
                    licenseState == ActivationState.TrialExpired ||
                    licenseState == ActivationState.ProductActivated) {

                    if (!string.IsNullOrEmpty(serialKey)) {
                        sb.Append(GetString(RunBodyDetailProductKey, FormatSerialKey(serialKey)));
                        sb.Append(newLine);
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Prefers the file version attribute (inherited ones included) and falls back to the
        /// assembly version. A null assembly, or a failed GetName call, yields an empty string.
        /// </summary>
        internal static string GetAssemblyFileVersion(Assembly assembly) {
            if (assembly != null) {
                object[] attrs = assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), true);
                if (attrs.Length > 0) {
                    // Only the first attribute found is used; a failed cast falls through to the
                    // assembly version.
                    AssemblyFileVersionAttribute fileVersion = attrs[0] as AssemblyFileVersionAttribute;
                    if (fileVersion != null) {
                        return fileVersion.Version;
                    }
                }

                try {
                    // Version.ToString gives the four-part dotted form.
                    return assembly.GetName().Version.ToString();
                }
                catch (System.Security.SecurityException) {
                    // Metro framework does not allow calling GetName()
                }
            }

            return string.Empty;
        }

        internal static string GetAssemblyName(Assembly assembly) {
            return assembly.FullName.Split(',')[0];
        }

        internal static string FormatSerialKey(string productKey) {
            // Null and empty keys both give an empty string, so no group or dash is written.
            if (string.IsNullOrEmpty(productKey)) return string.Empty;
            List<string> temp = new List<string>();
            // Cuts the key into four-character groups, the last one possibly shorter. For example,
            // "ABCDEFGHIJ" gives "ABCD", "EFGH" and "IJ", which join to "ABCD-EFGH-IJ".
            for(int i = 0; i < productKey.Length; i += 4) {
                temp.Add(productKey.Substring(i, Math.Min(4, productKey.Length - i)));
            }
            return string.Join("-", temp);
        }

        public static string GetErrorCodeMessage(int errorCode) {
            // Builds a code with a fixed "01" prefix and the error code padded to at least three
            // digits. For example, 7 gives "01-007" and 1234 gives "01-1234".
            return GetString(ErrorCodeMessage, string.Format(CultureInfo.InvariantCulture, "{0:D2}-{1:D3}", 1, errorCode));
        }
    }
}
