/*
 * Supplies the localized text and icons for a license dialog, looked up by key in the resource set
 * tied to LicenseResource. Callers turn an ActivationState into a dialog kind and fetch the header
 * and body text. The body call also reports which web link to offer, and that target is passed to
 * GetDialogWebLinkText before the detail block is built. Design-time and runtime text differ, and
 * only design time gets a link. All lookups share one lazily created ResourceManager and an
 * optional Culture, while arguments are formatted in the current culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Security;
using System.Text;

namespace GrapeCity.Common.Resources
{
    internal static class LicenseResource
    {
        /// <summary>
        /// Null until set, in which case ResourceManager looks strings and objects up for the
        /// current UI culture.
        /// </summary>
        private static CultureInfo resourceCulture;
        private static ResourceManager resourceMan;

        /// <summary>
        /// Each key constant holds its own name as the resource key; the formatted entries expect
        /// their placeholders in the order the calls below pass arguments.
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
        /// Created on first read from the resources named after the LicenseResource type in its
        /// assembly. The setter replaces it only when none exists yet or the new base name differs
        /// ignoring case, so a manager with the same base name keeps the current instance. When
        /// none exists, any value is stored, even null, and the next read recreates the default.
        /// </summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager(typeof(LicenseResource));
                }
                return resourceMan;
            }
            set
            {
                if (resourceMan == null || string.Compare(resourceMan.BaseName, value.BaseName, true) != 0)
                {
                    resourceMan = value;
                }
            }
        }

        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>
        /// Each icon is fetched as an object under a fixed key and cast to MemoryStream; a missing
        /// entry gives null, and an entry of another type throws InvalidCastException.
        /// </summary>
        internal static MemoryStream ErrorIcon
        {
            get { return (MemoryStream)ResourceManager.GetObject("error", resourceCulture); }
        }

        internal static MemoryStream InfoIcon
        {
            get { return (MemoryStream)ResourceManager.GetObject("info", resourceCulture); }
        }

        internal static MemoryStream WarningIcon
        {
            get { return (MemoryStream)ResourceManager.GetObject("warning", resourceCulture); }
        }

        internal static MemoryStream GrapeCityIcon
        {
            get { return (MemoryStream)ResourceManager.GetObject("GrapeCity", resourceCulture); }
        }

        /// <summary>
        /// Plain lookup; a missing key returns null.
        /// </summary>
        private static string GetString(string name)
        {
            return ResourceManager.GetString(name, Culture);
        }

        /// <summary>
        /// Looks the pattern up in Culture but formats the arguments in the current culture; a
        /// missing key gives a null format, which string.Format rejects with ArgumentNullException.
        /// </summary>
        private static string GetString(string name, params object[] args)
        {
            string format = ResourceManager.GetString(name, Culture);
            return string.Format(CultureInfo.CurrentCulture, format, args);
        }

        /// <summary>
        /// Activated states map to Info and expired states to Warning; NoLicense, InvalidLicense
        /// and any undefined value map to Error.
        /// </summary>
        public static LicenseDialogKind GetDialogKind(ActivationState state)
        {
            switch (state)
            {
                case ActivationState.ProductActivated:
                case ActivationState.TrialActivated:
                    return LicenseDialogKind.Info;
                case ActivationState.ProductExpired:
                case ActivationState.TrialExpired:
                    return LicenseDialogKind.Warning;
                default:
                    return LicenseDialogKind.Error;
            }
        }

        public static string GetDialogTitle()
        {
            return GetString(DialogText);
        }

        public static string GetDialogOKButtonText()
        {
            return GetString(OKButtonText);
        }

        /// <summary>
        /// Uses '&amp;', the Windows Forms mnemonic marker, as the access-key prefix.
        /// </summary>
        public static string GetDialogAboutButtonText()
        {
            return GetDialogAboutButtonText('&');
        }

        /// <summary>
        /// The prefix is boxed into the params array and fills the first placeholder of the button
        /// text.
        /// </summary>
        public static string GetDialogAboutButtonText(char accessKeyPrefix)
        {
            return GetString(AboutButtonText, accessKeyPrefix);
        }

        public static string GetDialogDetailHeaderText()
        {
            return GetString(RunBodyDetailHeader);
        }

        /// <summary>
        /// Uses Environment.NewLine as the line break inserted into the text.
        /// </summary>
        public static string GetDialogHeaderText(Product product, bool isRuntime, ActivationState licenseState, int leftDays)
        {
            return GetDialogHeaderText(product, isRuntime, licenseState, leftDays, Environment.NewLine);
        }

        /// <summary>
        /// Design time and runtime use separate resources and argument lists. At design time the
        /// product name is argument 0 and the line break is 1, and for an active trial the
        /// remaining days are 2. The runtime trial headers omit the name, so the line break is
        /// argument 0 and the days are 1. Expired and activated headers take the name only.
        /// InvalidLicense and undefined states fall to the invalid header.
        /// </summary>
        public static string GetDialogHeaderText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, string newLine)
        {
            if (!isRuntime)
            {
                switch (licenseState)
                {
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
                    default:
                        return GetString(DesignInvalidHeader, product.Name, newLine);
                }
            }

            switch (licenseState)
            {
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
                default:
                    return GetString(RunInvalidHeader, product.Name, newLine);
            }
        }

        /// <summary>
        /// Uses Environment.NewLine for line breaks; target receives the link the body refers to.
        /// </summary>
        public static string GetDialogBodyText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, out LicenseDialogWebLinkTarget target)
        {
            return GetDialogBodyText(product, isRuntime, licenseState, leftDays, Environment.NewLine, out target);
        }

        /// <summary>
        /// target starts at None and only design-time branches change it, so runtime bodies and a
        /// design-time activated product never offer a link. Callers must check for None before
        /// calling GetDialogWebLinkText, which throws on it.
        /// </summary>
        public static string GetDialogBodyText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, string newLine, out LicenseDialogWebLinkTarget target)
        {
            target = LicenseDialogWebLinkTarget.None;
            if (!isRuntime)
            {
                switch (licenseState)
                {
                    case ActivationState.NoLicense:
                        target = LicenseDialogWebLinkTarget.GotoHowToActivate;
                        return GetString(DesignNotExistBody);
                    case ActivationState.TrialExpired:
                        target = LicenseDialogWebLinkTarget.GotoWebShop;
                        // The expired-trial body takes three line breaks as arguments 0 to 2.
                        return GetString(DesignTrialExpiredBody, newLine, newLine, newLine);
                    case ActivationState.TrialActivated:
                        // More than three days left picks at random between the FAQ and activation
                        // texts. Three or fewer, including zero or negative, points to the shop.
                        // For example, 4 days gives FAQ or activation, and 3 gives the shop.
                        if (leftDays > 3)
                        {
                            // Next(0, 2) yields 0 or 1; seeding with the current second means
                            // calls within the same second pick the same text.
                            int choice = new Random(DateTime.Now.Second).Next(0, 2);
                            if (choice == 0)
                            {
                                target = LicenseDialogWebLinkTarget.GotoWebFAQ;
                                return GetString(DesignTrialNotExpiredBodyFAQ);
                            }
                            target = LicenseDialogWebLinkTarget.GotoWebActivation;
                            return GetString(DesignTrialNotExpiredBodyActivation);
                        }
                        target = LicenseDialogWebLinkTarget.GotoWebShop;
                        return GetString(DesignTrialNotExpiredBodyShop);
                    case ActivationState.ProductExpired:
                        target = LicenseDialogWebLinkTarget.GotoLicenseRenewal;
                        return GetString(DesignProductExpiredBody);
                    case ActivationState.ProductActivated:
                        return GetString(DesignProductActivatedBody, product.Name);
                    default:
                        target = LicenseDialogWebLinkTarget.GotoHowToActivate;
                        return GetString(DesignInvalidBody);
                }
            }

            // Runtime bodies set no link, so target stays None.
            switch (licenseState)
            {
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
                default:
                    return GetString(RunInvalidBody, product.Name);
            }
        }

        /// <summary>
        /// Returns the label for the activation tool link, whatever the license state.
        /// </summary>
        public static string GetDialogActivateLinkText()
        {
            return GetString(DesignLinkRunActivateTool);
        }

        /// <summary>
        /// Maps each link target to its label; None or an undefined value throws
        /// InvalidOperationException.
        /// </summary>
        public static string GetDialogWebLinkText(LicenseDialogWebLinkTarget target)
        {
            switch (target)
            {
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
                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Uses Environment.NewLine as the line separator.
        /// </summary>
        public static string GetDialogDetailInfo(Product product, bool isRuntime, ActivationState licenseState, DateTime? buildDate, string machineName, string serialKey)
        {
            return GetDialogDetailInfo(product, isRuntime, licenseState, buildDate, machineName, serialKey, Environment.NewLine);
        }

        /// <summary>
        /// The assembly name and version lines are always written. For any state other than
        /// NoLicense and InvalidLicense, it adds the build machine and build date when present, and
        /// the product key when the state shows one. Every line, including the last, ends with
        /// newLine.
        /// </summary>
        public static string GetDialogDetailInfo(Product product, bool isRuntime, ActivationState licenseState, DateTime? buildDate, string machineName, string serialKey, string newLine)
        {
            StringBuilder info = new StringBuilder();
            // The name comes from the assembly that defines the product's runtime type, so a
            // Product subclass in another assembly reports that assembly.
            info.Append(GetString(RunBodyDetailAssembly, GetAssemblyName(product.GetType().Assembly)));
            info.Append(newLine);
            info.Append(GetString(RunBodyDetailAssemblyVersion, product.Version));
            info.Append(newLine);

            if (licenseState != ActivationState.NoLicense && licenseState != ActivationState.InvalidLicense)
            {
                if (!string.IsNullOrEmpty(machineName))
                {
                    info.Append(GetString(RunBodyDetailBuildMachine, machineName));
                    info.Append(newLine);
                }

                // DateTime.MinValue counts as no date; a set date prints in invariant yyyy-MM-dd
                // form whatever the culture.
                if (buildDate.HasValue && buildDate.Value != DateTime.MinValue)
                {
                    info.Append(GetString(RunBodyDetailBuildDate, buildDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
                    info.Append(newLine);
                }

                // ProductExpired passes the outer check yet shows no key, and so do undefined
                // state values.
                bool showsKey = licenseState == ActivationState.TrialActivated
                    || licenseState == ActivationState.TrialExpired
                    || licenseState == ActivationState.ProductActivated;
                if (showsKey && !string.IsNullOrEmpty(serialKey))
                {
                    info.Append(GetString(RunBodyDetailProductKey, FormatSerialKey(serialKey)));
                    info.Append(newLine);
                }
            }

            return info.ToString();
        }

        /// <summary>
        /// Prefers AssemblyFileVersionAttribute and falls back to the version in the assembly name.
        /// It returns an empty string for a null assembly or when reading the name throws
        /// SecurityException.
        /// </summary>
        internal static string GetAssemblyFileVersion(Assembly assembly)
        {
            if (assembly != null)
            {
                object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), true);
                if (attributes.Length != 0)
                {
                    AssemblyFileVersionAttribute fileVersion = attributes[0] as AssemblyFileVersionAttribute;
                    if (fileVersion != null)
                    {
                        return fileVersion.Version;
                    }
                }

                try
                {
                    return assembly.GetName().Version.ToString();
                }
                catch (SecurityException)
                {
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// FullName lists the simple name first, followed by comma-separated version, culture and
        /// key token parts, so the text before the first comma is the simple name.
        /// </summary>
        internal static string GetAssemblyName(Assembly assembly)
        {
            return assembly.FullName.Split(',')[0];
        }

        /// <summary>
        /// Splits the key from the left into hyphen-joined groups of four, and the last group keeps
        /// whatever remains. For example, ABCDEFGHIJ becomes ABCD-EFGH-IJ; a null or empty key
        /// gives an empty string.
        /// </summary>
        internal static string FormatSerialKey(string productKey)
        {
            if (string.IsNullOrEmpty(productKey))
            {
                return string.Empty;
            }

            List<string> groups = new List<string>();
            for (int i = 0; i < productKey.Length; i += 4)
            {
                groups.Add(productKey.Substring(i, Math.Min(4, productKey.Length - i)));
            }
            return string.Join("-", groups);
        }

        /// <summary>
        /// The code is a fixed 01 prefix followed by the error number padded to at least three
        /// digits: 7 gives 01-007, 1234 gives 01-1234, and -5 gives 01--005.
        /// </summary>
        public static string GetErrorCodeMessage(int errorCode)
        {
            string code = string.Format(CultureInfo.InvariantCulture, "{0:D2}-{1:D3}", 1, errorCode);
            return GetString(ErrorCodeMessage, code);
        }
    }
}
