/*
 * Supplies localized text and icons for the license dialog, looked up by key from a cached
 * ResourceManager with an optional Culture override. A caller maps an ActivationState to a dialog
 * kind with GetDialogKind, then fetches the header, body and detail text. Each text method picks a
 * design-time or runtime template according to isRuntime. GetDialogBodyText also returns a web
 * link target, and that target must be checked before calling GetDialogWebLinkText, because None
 * throws there. Small helpers format assembly names, file versions, serial keys and error codes
 * for this text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Globalization;
using System.Reflection;
namespace GrapeCity.Common.Resources {
    internal static class LicenseResource {
        /// <summary>
        /// Null until set; with a null culture, ResourceManager lookups use the thread's
        /// CurrentUICulture.
        /// </summary>
        private static System.Globalization.CultureInfo resourceCulture;
        /// <summary>
        /// Cached manager, created on the first read of ResourceManager or replaced through its
        /// setter.
        /// </summary>
        private static System.Resources.ResourceManager resourceMan;
        /// <summary>
        /// Resource keys, each equal to its own name; Design keys serve design-time dialogs and Run
        /// keys serve run time, chosen by the isRuntime argument of the text methods below.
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

        /// <summary>
        /// Keys for the lines of the detail block built by GetDialogDetailInfo.
        /// </summary>
        private const string RunBodyDetailHeader = "RunBodyDetailHeader";
        private const string RunBodyDetailAssembly = "RunBodyDetailAssembly";
        private const string RunBodyDetailAssemblyVersion = "RunBodyDetailAssemblyVersion";
        private const string RunBodyDetailBuildDate = "RunBodyDetailBuildDate";
        private const string RunBodyDetailBuildMachine = "RunBodyDetailBuildMachine";
        private const string RunBodyDetailProductKey = "RunBodyDetailProductKey";
     

        /// <summary>
        /// Template that receives the code string built by GetErrorCodeMessage.
        /// </summary>
        private const string ErrorCodeMessage = "ErrorCodeMessage";

        private const string Exception_NoLicense = "Exception_NoLicense";
        private const string Exception_LicenseNotExist = "Exception_LicenseNotExist";
        private const string Exception_LicenseInvalid = "Exception_LicenseInvalid";
        private const string Exception_LicenseExpired = "Exception_LicenseExpired";

        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    // The base name comes from this type's full name, and resources are read from
                    // this type's assembly.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(typeof(LicenseResource));
                    resourceMan = temp;
                }
                return resourceMan;
            }
            set {
                // Only a manager with a different base name, compared ignoring case, replaces the
                // cached one; assigning one with the same base name keeps the existing instance.
                if ((resourceMan == null || string.Compare(resourceMan.BaseName, value.BaseName, true) != 0)) {
					resourceMan = value;
                }
            }
        }

        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all
        /// resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Each icon property looks up a named resource with the Culture override and casts it to
        /// MemoryStream; a missing key gives null, while a resource of another type makes the cast
        /// throw InvalidCastException.
        /// </summary>
        internal static global::System.IO.MemoryStream ErrorIcon {
            get {
                return ((global::System.IO.MemoryStream)(ResourceManager.GetObject("error", resourceCulture)));
            }
        }

        internal static global::System.IO.MemoryStream InfoIcon {
            get {
                return ((global::System.IO.MemoryStream)(ResourceManager.GetObject("info", resourceCulture)));
            }
        }

        internal static global::System.IO.MemoryStream WarningIcon {
            get {
                return ((global::System.IO.MemoryStream)(ResourceManager.GetObject("warning", resourceCulture)));
            }
        }

        internal static global::System.IO.MemoryStream GrapeCityIcon {
            get {
                return ((global::System.IO.MemoryStream)(ResourceManager.GetObject("GrapeCity", resourceCulture)));
            }
        }

        private static string GetString(string name) {
            return ResourceManager.GetString(name, Culture);
        }

        private static string GetString(string name, params object[] args) {
            string template = ResourceManager.GetString(name, Culture);
            // The template is read with Culture, but its arguments are formatted with
            // CurrentCulture, so numbers such as leftDays follow the thread culture; a missing
            // template makes string.Format throw ArgumentNullException.
            return string.Format(CultureInfo.CurrentCulture, template, args);
        }


        public static LicenseDialogKind GetDialogKind(ActivationState state) {
            switch (state) {
                case ActivationState.NoLicense:
                case ActivationState.InvalidLicense:
                    return LicenseDialogKind.Error;
                case ActivationState.TrialExpired:
                case ActivationState.ProductExpired:
                    return LicenseDialogKind.Warning;
                case ActivationState.ProductActivated:
                case ActivationState.TrialActivated:
                    return LicenseDialogKind.Info;
            }
            // Reached only for values outside the six defined states, which are treated as errors.
            return LicenseDialogKind.Error;
        }

        #region Resources
        public static string GetDialogTitle() {
            return GetString(DialogText);
        }

        public static string GetDialogOKButtonText() {
            return GetString(OKButtonText);
        }

        public static string GetDialogAboutButtonText() {
            // '&' is the WinForms access-key prefix; it fills the template's first slot so the
            // button gets a keyboard mnemonic.
            return GetDialogAboutButtonText('&');
        }

        public static string GetDialogAboutButtonText(char accessKeyPrefix) {
            return GetString(AboutButtonText, accessKeyPrefix);
        }

        public static string GetDialogDetailHeaderText() {
            return GetString(RunBodyDetailHeader);
        }

        public static string GetDialogHeaderText(Product product, bool isRuntime, ActivationState licenseState, int leftDays) {
            // Uses Environment.NewLine wherever the template asks for a line break.
            return GetDialogHeaderText(product, isRuntime, licenseState, leftDays, Environment.NewLine);
        }

        public static string GetDialogHeaderText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, string newLine) {
            // Templates take different arguments: {0} is the product name in most branches, but
            // the runtime trial headers start with newLine, so a runtime TrialActivated header
            // fills {0} with newLine and {1} with leftDays; the product headers get only the name.
            if (!isRuntime) {
                switch (licenseState) {
                    case ActivationState.NoLicense:
                        return GetString(DesignNotExistHeader, product.Name, newLine);
                    case ActivationState.InvalidLicense:
                    // default shares InvalidLicense's branch, so an undefined state shows the
                    // invalid-license header.
                    default:
                        return GetString(DesignInvalidHeader, product.Name, newLine);
                    case ActivationState.TrialExpired:
                        return GetString(DesignTrialExpiredHeader, product.Name, newLine);
                    case ActivationState.TrialActivated:
                        return GetString(DesignTrialNotExpiredHeader, product.Name, newLine, leftDays);
                    case ActivationState.ProductExpired:
                        return GetString(DesignProductExpiredHeader, product.Name);
                    case ActivationState.ProductActivated:
                        return GetString(DesignProductActivatedHeader, product.Name);
                }
            } else {
                switch (licenseState) {
                    case ActivationState.NoLicense:
                        return GetString(RunNotExistHeader, product.Name, newLine);
                    case ActivationState.InvalidLicense:
                    default:
                        return GetString(RunInvalidHeader, product.Name, newLine);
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

        public static string GetDialogBodyText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, out LicenseDialogWebLinkTarget target) {
            return GetDialogBodyText(product, isRuntime, licenseState, leftDays, Environment.NewLine, out target);
        }

        public static string GetDialogBodyText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, string newLine, out LicenseDialogWebLinkTarget target) {
            // The runtime branches never assign target, so runtime bodies always come back with
            // None and no web link.
            target = LicenseDialogWebLinkTarget.None;

            if (!isRuntime) {
                switch (licenseState) {
                    case ActivationState.NoLicense:
                        target = LicenseDialogWebLinkTarget.GotoHowToActivate;
                        return GetString(DesignNotExistBody);
                    case ActivationState.InvalidLicense:
                    default:
                        target = LicenseDialogWebLinkTarget.GotoHowToActivate;
                        return GetString(DesignInvalidBody);
                    case ActivationState.TrialExpired:
                        target = LicenseDialogWebLinkTarget.GotoWebShop;
                        // The template receives a line break in each of {0}, {1} and {2}.
                        return GetString(DesignTrialExpiredBody, newLine, newLine, newLine);
                    case ActivationState.TrialActivated:
                        // Example: leftDays 10 picks the FAQ text or the activation text at
                        // random, while 3, 0 or a negative count shows the shop text.
                        if (leftDays > 3) {
                            // Seeded from the current second, so calls within the same second pick
                            // the same text; Next(0, 2) returns 0 or 1.
                            Random rnd = new Random(DateTime.Now.Second);
                            switch (rnd.Next(0, 2)) {
                                case 0:
                                    target = LicenseDialogWebLinkTarget.GotoWebFAQ;
                                    return GetString(DesignTrialNotExpiredBodyFAQ);
                                default:
                                    target = LicenseDialogWebLinkTarget.GotoWebActivation;
                                    return GetString(DesignTrialNotExpiredBodyActivation);
                            }
                        } else {
                            target = LicenseDialogWebLinkTarget.GotoWebShop;
                            return GetString(DesignTrialNotExpiredBodyShop);
                        }
                    case ActivationState.ProductExpired:
                        target = LicenseDialogWebLinkTarget.GotoLicenseRenewal;
                        return GetString(DesignProductExpiredBody);
                    case ActivationState.ProductActivated:
                        // Target stays None here, so no web link goes with the activated-product
                        // body.
                        return GetString(DesignProductActivatedBody, product.Name);
                }
            } else {
                // Runtime bodies take at most the product name, and ProductExpired takes no
                // argument.
                switch (licenseState) {
                    case ActivationState.NoLicense:
                        return GetString(RunNotExistBody, product.Name);
                    case ActivationState.InvalidLicense:
                    default:
                        return GetString(RunInvalidBody, product.Name);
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
        /// Call this only with a target other than None; None or any undefined value reaches
        /// default and throws InvalidOperationException.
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
                default: throw new InvalidOperationException();
            }
        }

        public static string GetDialogDetailInfo(Product product, bool isRuntime, ActivationState licenseState, DateTime? buildDate, string machineName, string serialKey) {
            return GetDialogDetailInfo(product, isRuntime, licenseState, buildDate, machineName, serialKey, Environment.NewLine);
        }

        public static string GetDialogDetailInfo(Product product, bool isRuntime, ActivationState licenseState, DateTime? buildDate, string machineName, string serialKey, string newLine) {
            // Builds one line per item, and every line ends with newLine, including the last.
            StringBuilder builder = new StringBuilder();

            // asssembly
            builder.Append(GetString(RunBodyDetailAssembly, GetAssemblyName(product.GetType().Assembly)));
            builder.Append(newLine);

            // version
            builder.Append(GetString(RunBodyDetailAssemblyVersion, product.Version));
            builder.Append(newLine);

            // No-license and invalid states stop after the assembly and version lines; other
            // states add machine, build date and key lines only when those values are present.
            switch (licenseState) {
                case ActivationState.NoLicense:
                case ActivationState.InvalidLicense:
                    break;
                default:
                    if (!string.IsNullOrEmpty(machineName)) {
                        builder.Append(GetString(RunBodyDetailBuildMachine, machineName));
                        builder.Append(newLine);
                    }
                    // A null date and DateTime.MinValue both count as absent; any other date is
                    // written as year-month-day with invariant digits.
                    if (buildDate.HasValue && buildDate != DateTime.MinValue) {
                        builder.Append(GetString(RunBodyDetailBuildDate, buildDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
                        builder.Append(newLine);
                    }

                    // ProductExpired is left out here, so an expired product never shows its key,
                    // even when one is passed.
                    if (licenseState == ActivationState.TrialActivated || licenseState == ActivationState.TrialExpired || licenseState == ActivationState.ProductActivated) {
                        if (!string.IsNullOrEmpty(serialKey)) {
                            builder.Append(GetString(RunBodyDetailProductKey, FormatSerialKey(serialKey)));
                            builder.Append(newLine);
                        }
                    }
                    break;
            }

            return builder.ToString();
        }

        internal static string GetAssemblyFileVersion(System.Reflection.Assembly assembly) {
            if (assembly != null) {
                // Inherited attributes are included, and the first one returned wins.
                AssemblyFileVersionAttribute[] attributes = (AssemblyFileVersionAttribute[])assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), true);
                if (attributes.Length > 0) {
                    AssemblyFileVersionAttribute attribute = attributes[0] as AssemblyFileVersionAttribute;
                    if (attribute != null) {
                        return attribute.Version;
                    }
                }
                // Falls back to the assembly identity version when no file-version attribute
                // exists; a SecurityException while reading the name leads to an empty string.
                try {
                    return assembly.GetName().Version.ToString();
                } catch (System.Security.SecurityException) {
                }
            }
            // Also returned for a null assembly.
            return string.Empty;
        }

        internal static string GetAssemblyName(System.Reflection.Assembly assembly) {
            // FullName has the form "Name, Version=..., Culture=..., PublicKeyToken=...", so the
            // part before the first comma is the simple name.
            return assembly.FullName.Split(',')[0].ToString();
        }

        internal static string FormatSerialKey(string productKey) {
            // A null or empty key gives an empty string.
            if (string.IsNullOrEmpty(productKey)) { return string.Empty; }

            List<string> keyparts = new List<string>();
            for (int i = 0; i < productKey.Length; i += 4) {
                // Cuts groups of four characters, the last possibly shorter; for example,
                // ABCDEFGHIJ yields ABCD, EFGH and IJ, joined as ABCD-EFGH-IJ.
                keyparts.Add(productKey.Substring(i, Math.Min(4, productKey.Length - i)));
            }
            return string.Join("-", keyparts.ToArray());
        }
        public static string GetErrorCodeMessage(Int32 errorCode) {
            // The prefix is fixed at 01 and the code is padded to at least three digits, formatted
            // invariantly: 7 becomes 01-007, 42 becomes 01-042, and 1234 stays 01-1234.
            return GetString(ErrorCodeMessage, string.Format(CultureInfo.InvariantCulture, "{0:D2}-{1:D3}", 1, errorCode));
        }
        #endregion
    }
}
