/*
 * Supplies the localized texts and icons for a license dialog from an embedded resource table.
 * Callers pass an activation state, a design-time or runtime flag and, for trials, the remaining
 * days. The methods pick a resource key and fill its placeholders; for design-time bodies they
 * also report which web link to show. That target is then passed to GetDialogWebLinkText, which
 * throws for None, so callers must check it first. Every lookup goes through one lazily created
 * ResourceManager and an optional culture override, both held in static fields.
 */
namespace GrapeCity.Common.Resources {
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Text;

    internal static class LicenseResource {
        /// <summary>
        /// Null until set; a null culture makes ResourceManager lookups use the current UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        private static global::System.Resources.ResourceManager resourceMan;

        #region String Constants
        /// <summary>
        /// Each constant's value is the resource key itself, so editing the string text breaks the
        /// lookup even if the constant name stays.
        /// </summary>
        const string DialogText = "DialogText";
        const string OKButtonText = "OKButtonText";
        const string AboutButtonText = "AboutButtonText";

        const string DesignNotExistHeader = "DesignNotExistHeader";
        const string DesignNotExistBody = "DesignNotExistBody";
        const string DesignInvalidHeader = "DesignInvalidHeader";
        const string DesignInvalidBody = "DesignInvalidBody";
        const string DesignTrialNotExpiredHeader = "DesignTrialNotExpiredHeader";
        const string DesignTrialNotExpiredBodyFAQ = "DesignTrialNotExpiredBodyFAQ";
        const string DesignTrialNotExpiredBodyActivation = "DesignTrialNotExpiredBodyActivation";
        const string DesignTrialNotExpiredBodyShop = "DesignTrialNotExpiredBodyShop";
        const string DesignTrialExpiredHeader = "DesignTrialExpiredHeader";
        const string DesignTrialExpiredBody = "DesignTrialExpiredBody";
        const string DesignProductExpiredHeader = "DesignProductExpiredHeader";
        const string DesignProductExpiredBody = "DesignProductExpiredBody";
        const string DesignProductActivatedHeader = "DesignProductActivatedHeader";
        const string DesignProductActivatedBody = "DesignProductActivatedBody";

        const string DesignLinkRunActivateTool = "DesignLinkRunActivateTool";
        const string DesignLinkFAQ = "DesignLinkFAQ";
        const string DesignLinkActivation = "DesignLinkActivation";
        const string DesignLinkShop = "DesignLinkShop";
        const string DesignLinkHowToActivate = "DesignLinkHowToActivate";
        const string DesignLinkLicenseRenewal = "DesignLinkLicenseRenewal";

        const string RunNotExistHeader = "RunNotExistHeader";
        const string RunNotExistBody = "RunNotExistBody";
        const string RunInvalidHeader = "RunInvalidHeader";
        const string RunInvalidBody = "RunInvalidBody";
        const string RunTrialNotExpiredHeader = "RunTrialNotExpiredHeader";
        const string RunTrialNotExpiredBody = "RunTrialNotExpiredBody";
        const string RunTrialExpiredHeader = "RunTrialExpiredHeader";
        const string RunTrialExpiredBody = "RunTrialExpiredBody";
        const string RunProductExpiredHeader = "RunProductExpiredHeader";
        const string RunProductExpiredBody = "RunProductExpiredBody";
        const string RunProductActivatedHeader = "RunProductActivatedHeader";
        const string RunProductActivatedBody = "RunProductActivatedBody";
        const string RunBodyDetailHeader = "RunBodyDetailHeader";
        const string RunBodyDetailAssembly = "RunBodyDetailAssembly";
        const string RunBodyDetailAssemblyVersion = "RunBodyDetailAssemblyVersion";
        const string RunBodyDetailBuildDate = "RunBodyDetailBuildDate";
        const string RunBodyDetailBuildMachine = "RunBodyDetailBuildMachine";
        const string RunBodyDetailProductKey = "RunBodyDetailProductKey";

        const string ErrorCodeMessage = "ErrorCodeMessage";

        const string Exception_NoLicense = "Exception_NoLicense";
        const string Exception_LicenseNotExist = "Exception_LicenseNotExist";
        const string Exception_LicenseInvalid = "Exception_LicenseInvalid";
        const string Exception_LicenseExpired = "Exception_LicenseExpired";
        #endregion String Constants

        #region Properties
        /// <summary>
        /// On first read, creates the manager from this class's type, which supplies the resource
        /// base name; later reads reuse the cached instance.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager(typeof(LicenseResource));
                }
                return resourceMan;
            }
            // Replaces the manager only when none exists yet or when the new base name differs,
            // ignoring case; a manager with the same base name leaves the current one in place.
            set {
                if (resourceMan == null || string.Compare(resourceMan.BaseName, value.BaseName, true) != 0) {
                    resourceMan = value;
                }
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        /// ResourceManager.GetObject yields null for an absent key and the cast passes null
        /// through, so this property and the other icon properties return null when their resource
        /// is missing.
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
        #endregion Properties

        #region Methods
        /// <summary>
        /// A missing key returns null rather than throwing.
        /// </summary>
        static string GetString(string name) {
            return ResourceManager.GetString(name, Culture);
        }
        /// <summary>
        /// The Culture override only chooses which template is loaded; the arguments are always
        /// formatted with CurrentCulture. For example, a template with {0} and argument 5 yields
        /// the text with 5 in its place.
        /// </summary>
        static string GetString(string name, params object[] args) {
            var s = ResourceManager.GetString(name, Culture);
            var cultureIfNull = System.Globalization.CultureInfo.CurrentCulture;

            return string.Format(cultureIfNull, s, args);
        }


        /// <summary>
        /// Maps no-license and invalid states to Error, expired states to Warning and active states
        /// to Info; any value outside the enum also yields Error.
        /// </summary>
        public static LicenseDialogKind GetDialogKind(ActivationState state) {
            switch (state) {
                case ActivationState.NoLicense: return LicenseDialogKind.Error;
                case ActivationState.InvalidLicense: return LicenseDialogKind.Error;
                case ActivationState.TrialExpired: return LicenseDialogKind.Warning;
                case ActivationState.TrialActivated: return LicenseDialogKind.Info;
                case ActivationState.ProductExpired: return LicenseDialogKind.Warning;
                case ActivationState.ProductActivated: return LicenseDialogKind.Info;
                default: return LicenseDialogKind.Error;
            }
        }

        public static string GetDialogTitle() {
            return GetString(DialogText);
        }
        public static string GetDialogOKButtonText() {
            return GetString(OKButtonText);
        }
        public static string GetDialogAboutButtonText() {
            // Supplies '&' as the template's placeholder value so the text carries a WinForms
            // access-key marker.
            return GetDialogAboutButtonText('&');
        }
        public static string GetDialogAboutButtonText(char accessKeyPrefix) {
            return GetString(AboutButtonText, accessKeyPrefix);
        }

        public static string GetDialogDetailHeaderText() {
            return GetString(RunBodyDetailHeader);
        }

        /// <summary>
        /// leftDays is used only by the trial-active headers; all other states ignore it.
        /// </summary>
        public static string GetDialogHeaderText(Product product, bool isRuntime, ActivationState licenseState, int leftDays) {
            return GetDialogHeaderText(product, isRuntime, licenseState, leftDays, Environment.NewLine);
        }

        /// <summary>
        /// Argument order differs per key and must match each template's placeholders. Design-time
        /// trial-active headers take name, newline and days. Runtime trial headers drop the name,
        /// so newline becomes {0} and days {1}. Expired-product and activated headers get only the
        /// name.
        /// </summary>
        public static string GetDialogHeaderText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, string newLine) {
            if (!isRuntime) { // Design Time
                switch (licenseState) {
                    case ActivationState.NoLicense:
                        return GetString(LicenseResource.DesignNotExistHeader, product.Name, newLine);
                    case ActivationState.InvalidLicense:
                    // Any state not listed shares the invalid-license header.
                    default:
                        return GetString(LicenseResource.DesignInvalidHeader, product.Name, newLine);
                    case ActivationState.TrialExpired:
                        return GetString(LicenseResource.DesignTrialExpiredHeader, product.Name, newLine);
                    case ActivationState.TrialActivated:
                        return GetString(LicenseResource.DesignTrialNotExpiredHeader, product.Name, newLine, leftDays);
                    case ActivationState.ProductExpired:
                        return GetString(LicenseResource.DesignProductExpiredHeader, product.Name);
                    case ActivationState.ProductActivated:
                        return GetString(LicenseResource.DesignProductActivatedHeader, product.Name);
                }
            } else { // Runtime
                switch (licenseState) {
                    case ActivationState.NoLicense:
                        return GetString(LicenseResource.RunNotExistHeader, product.Name, newLine);
                    case ActivationState.InvalidLicense:
                    default:
                        return GetString(LicenseResource.RunInvalidHeader, product.Name, newLine);
                    case ActivationState.TrialExpired:
                        return GetString(LicenseResource.RunTrialExpiredHeader, newLine);
                    case ActivationState.TrialActivated:
                        return GetString(LicenseResource.RunTrialNotExpiredHeader, newLine, leftDays);
                    case ActivationState.ProductExpired:
                        return GetString(LicenseResource.RunProductExpiredHeader, product.Name);
                    case ActivationState.ProductActivated:
                        return GetString(LicenseResource.RunProductActivatedHeader, product.Name);
                }
            }
        }

        /// <summary>
        /// Same as the overload below, with Environment.NewLine as the line break.
        /// </summary>
        public static string GetDialogBodyText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, out LicenseDialogWebLinkTarget target) {
            return GetDialogBodyText(product, isRuntime, licenseState, leftDays, Environment.NewLine, out target);
        }

        /// <summary>
        /// The target starts as None and only design-time cases change it, so runtime bodies and
        /// the design-time ProductActivated body carry no link.
        /// </summary>
        public static string GetDialogBodyText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, string newLine, out LicenseDialogWebLinkTarget target) {
            target = LicenseDialogWebLinkTarget.None;
            if (!isRuntime) { // Design Time
                switch (licenseState) {
                    case ActivationState.NoLicense:
                        target = LicenseDialogWebLinkTarget.GotoHowToActivate;
                        return GetString(LicenseResource.DesignNotExistBody);
                    case ActivationState.InvalidLicense:
                    default:
                        target = LicenseDialogWebLinkTarget.GotoHowToActivate;
                        return GetString(LicenseResource.DesignInvalidBody);
                    case ActivationState.TrialExpired:
                        target = LicenseDialogWebLinkTarget.GotoWebShop;
                        // This template receives three line breaks and no product name.
                        return GetString(LicenseResource.DesignTrialExpiredBody, newLine, newLine, newLine);
                    case ActivationState.TrialActivated:
                        // Three days or fewer always gives the shop text and shop link; with 4 or
                        // more days, one of two texts is picked at random.
                        if (leftDays > 3) {
                            var now = DateTime.Now;
                            // Seeding with the current second means calls made within the same
                            // second make the same pick; Next(0, 2) returns only 0 or 1, so these
                            // two texts are the only outcomes.
                            var rnd = new Random(now.Second);
                            switch (rnd.Next(0, 2)) {
                                case 0: // 0, 1
                                    target = LicenseDialogWebLinkTarget.GotoWebFAQ;
                                    return GetString(LicenseResource.DesignTrialNotExpiredBodyFAQ);
                                default:
                                    target = LicenseDialogWebLinkTarget.GotoWebActivation;
                                    return GetString(LicenseResource.DesignTrialNotExpiredBodyActivation);
                            }
                        } else {
                            target = LicenseDialogWebLinkTarget.GotoWebShop;
                            return GetString(LicenseResource.DesignTrialNotExpiredBodyShop);
                        }
                    case ActivationState.ProductExpired:
                        target = LicenseDialogWebLinkTarget.GotoLicenseRenewal;
                        return GetString(LicenseResource.DesignProductExpiredBody);
                    case ActivationState.ProductActivated:
                        return GetString(LicenseResource.DesignProductActivatedBody, product.Name);
                }
            } else { // Runtime
                switch (licenseState) {
                    case ActivationState.NoLicense:
                        return GetString(LicenseResource.RunNotExistBody, product.Name);
                    case ActivationState.InvalidLicense:
                    default:
                        return GetString(LicenseResource.RunInvalidBody, product.Name);
                    case ActivationState.TrialExpired:
                        return GetString(LicenseResource.RunTrialExpiredBody, product.Name);
                    case ActivationState.TrialActivated:
                        return GetString(LicenseResource.RunTrialNotExpiredBody, product.Name);
                    case ActivationState.ProductExpired:
                        return GetString(LicenseResource.RunProductExpiredBody);
                    case ActivationState.ProductActivated:
                        return GetString(LicenseResource.RunProductActivatedBody, product.Name);
                }
            }
        }

        public static string GetDialogActivateLinkText() {
            return GetString(LicenseResource.DesignLinkRunActivateTool);
        }

        /// <summary>
        /// Turns a target returned by GetDialogBodyText into link text; None has no text and throws
        /// InvalidOperationException.
        /// </summary>
        public static string GetDialogWebLinkText(LicenseDialogWebLinkTarget target) {
            switch (target) {
                case LicenseDialogWebLinkTarget.GotoWebFAQ:
                    return GetString(LicenseResource.DesignLinkFAQ);
                case LicenseDialogWebLinkTarget.GotoWebActivation:
                    return GetString(LicenseResource.DesignLinkActivation);
                case LicenseDialogWebLinkTarget.GotoWebShop:
                    return GetString(LicenseResource.DesignLinkShop);
                case LicenseDialogWebLinkTarget.GotoHowToActivate:
                    return GetString(LicenseResource.DesignLinkHowToActivate);
                case LicenseDialogWebLinkTarget.GotoLicenseRenewal:
                    return GetString(LicenseResource.DesignLinkLicenseRenewal);
                default:
                    throw new InvalidOperationException();
            }
        }

        public static string GetDialogDetailInfo(Product product, bool isRuntime, ActivationState licenseState, DateTime? buildDate, string machineName, string serialKey) {
            return GetDialogDetailInfo(product, isRuntime, licenseState, buildDate, machineName, serialKey, Environment.NewLine);
        }

        /// <summary>
        /// Builds lines, each ending in newLine. The assembly name and product version always
        /// appear. Unless there is no license or an invalid one, the build machine, build date and
        /// product key follow when they are present.
        /// </summary>
        public static string GetDialogDetailInfo(Product product, bool isRuntime, ActivationState licenseState, DateTime? buildDate, string machineName, string serialKey, string newLine) {
            var details = new StringBuilder();

            // Uses the assembly that defines the product object's runtime type, so a subclass from
            // another assembly reports that assembly's name.
            details.Append(GetString(LicenseResource.RunBodyDetailAssembly, GetAssemblyName(product.GetType().Assembly)));
            details.Append(newLine);

            details.Append(GetString(LicenseResource.RunBodyDetailAssemblyVersion, product.Version));
            details.Append(newLine);

            if (licenseState != ActivationState.NoLicense && licenseState != ActivationState.InvalidLicense) {
                // A null or empty machine name omits the line.
                if (!string.IsNullOrEmpty(machineName)) {
                    details.Append(GetString(LicenseResource.RunBodyDetailBuildMachine, machineName));
                    details.Append(newLine);
                }
                // Skips a null date and DateTime.MinValue; the date is written as four-digit year,
                // month and day with invariant digits, whatever the culture.
                if (buildDate.HasValue && buildDate != DateTime.MinValue) {
                    details.Append(GetString(LicenseResource.RunBodyDetailBuildDate, buildDate.Value.ToString("yyyy-MM-dd", global::System.Globalization.CultureInfo.InvariantCulture)));
                    details.Append(newLine);
                }
                // ProductExpired is not in this list, so an expired product never shows its key,
                // even when one is supplied.
                if (licenseState == ActivationState.TrialActivated || licenseState == ActivationState.TrialExpired || licenseState == ActivationState.ProductActivated) {
                    // A null or empty key omits the line; otherwise FormatSerialKey groups it with
                    // dashes.
                    if (!string.IsNullOrEmpty(serialKey)) {
                        details.Append(GetString(LicenseResource.RunBodyDetailProductKey, FormatSerialKey(serialKey)));
                        details.Append(newLine);
                    }
                }
            }

            return details.ToString();
        }

        /// <summary>
        /// Prefers the file version attribute, searching inherited attributes too, and falls back
        /// to the version in the assembly identity. Returns empty for a null assembly or when
        /// reading the name raises SecurityException.
        /// </summary>
        internal static string GetAssemblyFileVersion(Assembly assembly) {
            if (assembly != null) {
                object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), true);
                if (attributes.Length != 0) {
                    AssemblyFileVersionAttribute fileVersionAttr = attributes[0] as AssemblyFileVersionAttribute;
                    if (fileVersionAttr != null) {
                        return fileVersionAttr.Version;
                    }
                }
                try {
                    return assembly.GetName().Version.ToString();
                } catch (System.Security.SecurityException) {
                    return string.Empty;
                }
            }

            return string.Empty;
        }

        internal static string GetAssemblyName(Assembly assembly) {
            // Takes the text before the first comma of the display name, so 'Lib, Version=...,
            // Culture=neutral' gives 'Lib'.
            return assembly.FullName.Split(',')[0];
        }

        internal static string FormatSerialKey(string productKey) {
            // Null or empty input returns an empty string before any splitting.
            if (string.IsNullOrEmpty(productKey)) return string.Empty;
            //xxxx-xxxx-xxxx-xxxx-xxxx-xxxx
            var keys = new List<string>();
            // Cuts four characters at a time, and the last piece keeps whatever remains: ten
            // characters ABCDEFGHIJ become ABCD-EFGH-IJ.
            for (var index = 0; index < productKey.Length; index += 4) {
                keys.Add(productKey.Substring(index, Math.Min(4, productKey.Length - index)));
            }
            return string.Join("-", keys);
        }

        public static string GetErrorCodeMessage(int errorCode) {
            // Puts a fixed 1 padded to two digits before the code padded to at least three: 7
            // gives 01-007, 42 gives 01-042, and 1234 keeps all its digits as 01-1234.
            return GetString(LicenseResource.ErrorCodeMessage, string.Format(global::System.Globalization.CultureInfo.InvariantCulture, "{0:D2}-{1:D3}", 1, errorCode));
        }
        #endregion Methods
    }
}
