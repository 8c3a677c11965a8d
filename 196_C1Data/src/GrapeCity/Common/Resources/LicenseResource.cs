/*
 * Looks up localized license-dialog text and icons through one lazily created ResourceManager and
 * picks the message that fits a product's activation state. Dialog code first asks GetDialogKind
 * for the severity, then for header and body text. The body call also returns which web link to
 * show, and GetDialogWebLinkText turns that link into text. GetDialogDetailInfo builds the runtime
 * detail block from assembly metadata, build info and a grouped serial key. All lookups share the
 * static resource manager and Culture, so setting either changes every later string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Text;

namespace GrapeCity.Common.Resources
{
    /// <summary>
    /// The key names are kept as constants so every lookup in the methods below uses the same
    /// spelling.
    /// </summary>
    internal static class LicenseResource
    {
        /// <summary>
        /// Null until set; ResourceManager treats a null culture as the current UI culture, so
        /// lookups follow the thread's UI language by default.
        /// </summary>
        private static CultureInfo resourceCulture;

        private static ResourceManager resourceMan;

        // string resource names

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
        /// Created on first read from this type's embedded resources; later reads reuse the same
        /// instance.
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
                // A new manager replaces the current one only when none exists yet or its base
                // name differs, ignoring case, so assigning a manager for the same resources keeps
                // the existing instance.
                if ((resourceMan == null) || (string.Compare(resourceMan.BaseName, value.BaseName, true) != 0))
                {
                    resourceMan = value;
                }
            }
        }

        /// <summary>
        /// Shared by every lookup below, icons included, so setting it affects all later calls on
        /// any thread.
        /// </summary>
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>
        /// Returns the resource as a MemoryStream, or null when it is absent; a resource of another
        /// type makes the cast throw InvalidCastException.
        /// </summary>
        internal static System.IO.MemoryStream ErrorIcon
        {
            get
            {
                return ((System.IO.MemoryStream)(ResourceManager.GetObject("error", resourceCulture)));
            }
        }

        internal static System.IO.MemoryStream InfoIcon
        {
            get
            {
                return ((System.IO.MemoryStream)(ResourceManager.GetObject("info", resourceCulture)));
            }
        }

        internal static System.IO.MemoryStream WarningIcon
        {
            get
            {
                return ((System.IO.MemoryStream)(ResourceManager.GetObject("warning", resourceCulture)));
            }
        }

        /// <summary>
        /// Same lookup pattern as the other icons; WpfLicenseDialog uses this stream as the window
        /// icon.
        /// </summary>
        internal static System.IO.MemoryStream GrapeCityIcon
        {
            get
            {
                return ((System.IO.MemoryStream)(ResourceManager.GetObject("GrapeCity", resourceCulture)));
            }
        }

        /// <summary>
        /// Returns null when the key is missing from both the requested culture and its fallbacks.
        /// </summary>
        private static string GetString(string name)
        {
            return ResourceManager.GetString(name, Culture);
        }

        /// <summary>
        /// The lookup uses Culture but formatting uses the current culture, so numbers such as the
        /// days left follow the thread's culture. A missing key yields a null template, which makes
        /// string.Format throw ArgumentNullException.
        /// </summary>
        private static string GetString(string name, params object[] args)
        {
            string template = ResourceManager.GetString(name, Culture);
            return string.Format(CultureInfo.CurrentCulture, template, args);
        }

        /// <summary>
        /// The severity decides the icon and header colors in WpfLicenseDialog and the message box
        /// image in WPFLicenseProvider.
        /// </summary>
        public static LicenseDialogKind GetDialogKind(ActivationState state)
        {
            switch (state)
            {
                case ActivationState.NoLicense:
                case ActivationState.InvalidLicense:
                    return LicenseDialogKind.Error;
                case ActivationState.ProductExpired:
                case ActivationState.TrialExpired:
                    return LicenseDialogKind.Warning;
                case ActivationState.ProductActivated:
                case ActivationState.TrialActivated:
                    return LicenseDialogKind.Info;
                // Any state not listed is treated as an error.
                default:
                    return LicenseDialogKind.Error;
            }
        }

        public static string GetDialogTitle()
        {
            return GetString(LicenseResource.DialogText);
        }

        public static string GetDialogOKButtonText()
        {
            return GetString(LicenseResource.OKButtonText);
        }

        /// <summary>
        /// Uses '&amp;' as the access-key marker; the WPF dialog calls the other overload with '_'
        /// because AccessText marks access keys with an underscore.
        /// </summary>
        public static string GetDialogAboutButtonText()
        {
            return GetDialogAboutButtonText('&');
        }

        public static string GetDialogAboutButtonText(char accessKeyPrefix)
        {
            // The prefix is passed to the resource template as format argument 0.
            return GetString(LicenseResource.AboutButtonText, accessKeyPrefix);
        }

        public static string GetDialogDetailHeaderText()
        {
            return GetString(LicenseResource.RunBodyDetailHeader);
        }

        public static string GetDialogHeaderText(Product product, bool isRuntime, ActivationState licenseState, int leftDays)
        {
            return GetDialogHeaderText(product, isRuntime, licenseState, leftDays, Environment.NewLine);
        }

        /// <summary>
        /// Picks one header template per state, at design time when isRuntime is false. The
        /// templates take different arguments: the runtime trial-expired header gets only newLine,
        /// the design-time one also gets the product name, and both trial-not-expired headers also
        /// get leftDays. The overload above passes Environment.NewLine.
        /// </summary>
        public static string GetDialogHeaderText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, string newLine)
        {
            if (isRuntime)
            {
                switch (licenseState)
                {
                    case ActivationState.NoLicense:
                        return GetString(RunNotExistHeader, product.Name, newLine);
                    case ActivationState.InvalidLicense:
                    // Unlisted states share the InvalidLicense text; case order does not matter
                    // because every case returns.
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
            else
            {
                switch (licenseState)
                {
                    case ActivationState.NoLicense:
                        return GetString(DesignNotExistHeader, product.Name, newLine);
                    case ActivationState.InvalidLicense:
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
            }
        }

        public static string GetDialogBodyText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, out LicenseDialogWebLinkTarget target)
        {
            return GetDialogBodyText(product, isRuntime, licenseState, leftDays, Environment.NewLine, out target);
        }

        /// <summary>
        /// Returns the body text and sets target to the web link the design-time dialog should
        /// show. Runtime texts never set a link, and neither does design-time ProductActivated, so
        /// target stays None for them.
        /// </summary>
        public static string GetDialogBodyText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, string newLine, out LicenseDialogWebLinkTarget target)
        {
            target = LicenseDialogWebLinkTarget.None;
            if (isRuntime)
            {
                switch (licenseState)
                {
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
            else
            {
                switch (licenseState)
                {
                    case ActivationState.NoLicense:
                        target = LicenseDialogWebLinkTarget.GotoHowToActivate;
                        return GetString(DesignNotExistBody);
                    case ActivationState.InvalidLicense:
                    default:
                        target = LicenseDialogWebLinkTarget.GotoHowToActivate;
                        return GetString(DesignInvalidBody);
                    case ActivationState.TrialExpired:
                        target = LicenseDialogWebLinkTarget.GotoWebShop;
                        // The template receives newLine three times, as arguments 0, 1 and 2.
                        return GetString(DesignTrialExpiredBody, newLine, newLine, newLine);
                    case ActivationState.TrialActivated:
                        // With more than 3 days left, the text alternates between FAQ and
                        // activation. With 3 or fewer, including zero or negative values, it
                        // points to the shop. For example, leftDays 4 gives FAQ or activation, and
                        // leftDays 3 gives shop.
                        if (leftDays > 3)
                        {
                            DateTime now = DateTime.Now;
                            // Seeded with the current second (0 to 59), so calls within the same
                            // second get the same seed and the same choice; Next(0, 2) returns 0
                            // or 1.
                            Random r = new Random(now.Second);
                            switch (r.Next(0, 2))
                            {
                                case 0:
                                    target = LicenseDialogWebLinkTarget.GotoWebFAQ;
                                    return GetString(DesignTrialNotExpiredBodyFAQ);
                                default:
                                    target = LicenseDialogWebLinkTarget.GotoWebActivation;
                                    return GetString(DesignTrialNotExpiredBodyActivation);
                            }
                        }
                        else
                        {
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
        }

        public static string GetDialogActivateLinkText()
        {
            return GetString(LicenseResource.DesignLinkRunActivateTool);
        }

        /// <summary>
        /// Passing None or any unlisted value throws InvalidOperationException, so callers check
        /// for None first, as WpfLicenseDialog does.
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

        public static string GetDialogDetailInfo(Product product,
            bool isRuntime,
            ActivationState licenseState,
            DateTime? buildDate,
            string machineName,
            string serialKey)
        {
            return GetDialogDetailInfo(product, isRuntime, licenseState, buildDate, machineName, serialKey, Environment.NewLine);
        }

        /// <summary>
        /// Every appended line ends with newLine, so the result ends with it too. The assembly name
        /// and file version lines always appear.
        /// </summary>
        public static string GetDialogDetailInfo(Product product,
            bool isRuntime,
            ActivationState licenseState,
            DateTime? buildDate,
            string machineName,
            string serialKey,
            string newLine)
        {
            var builder = new StringBuilder();
            // GetType returns the product's runtime type, so a subclass defined in another
            // assembly reports that assembly's name and version.
            builder.Append(GetString(LicenseResource.RunBodyDetailAssembly, GetAssemblyName(product.GetType().Assembly)));
            builder.Append(newLine);
            builder.Append(GetString(LicenseResource.RunBodyDetailAssemblyVersion, GetAssemblyFileVersion(product.GetType().Assembly)));
            builder.Append(newLine);

            // The build machine, build date and key appear only when a license exists and is
            // valid; for NoLicense and InvalidLicense the result holds just the two assembly
            // lines.
            if (licenseState != ActivationState.NoLicense && licenseState != ActivationState.InvalidLicense)
            {
                if (!string.IsNullOrEmpty(machineName))
                {
                    builder.Append(GetString(RunBodyDetailBuildMachine, machineName));
                    builder.Append(newLine);
                }
                // DateTime.MinValue counts as no date. The date is written in a fixed
                // year-month-day form with the invariant culture, so it does not change with the
                // user's locale.
                if (buildDate.HasValue && buildDate != DateTime.MinValue)
                {
                    builder.Append(GetString(RunBodyDetailBuildDate, buildDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
                    builder.Append(newLine);
                }

                // The key line appears for trials and activated products but not for
                // ProductExpired, and only when a key is present.
                if (licenseState == ActivationState.TrialActivated ||
                    licenseState == ActivationState.TrialExpired ||
                    licenseState == ActivationState.ProductActivated)
                {
                    if (!string.IsNullOrEmpty(serialKey))
                    {
                        builder.Append(GetString(RunBodyDetailProductKey, FormatSerialKey(serialKey)));
                        builder.Append(newLine);
                    }
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Prefers the first AssemblyFileVersionAttribute, searching inherited attributes too, and
        /// falls back to the assembly version. A null assembly, or a SecurityException while
        /// reading the name, yields an empty string.
        /// </summary>
        internal static string GetAssemblyFileVersion(Assembly assembly)
        {
            if (assembly != null)
            {
                var customAttributes = assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), true);
                if (customAttributes.Length > 0)
                {
                    var fileVersionAttribute = customAttributes[0] as AssemblyFileVersionAttribute;
                    if (fileVersionAttribute != null)
                    {
                        return fileVersionAttribute.Version;
                    }
                }
                try
                {
                    return assembly.GetName().Version.ToString();
                } catch (System.Security.SecurityException)
                {
                    // ignore
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Keeps the text before the first comma of the full display name: the simple name without
        /// the version, culture and key parts.
        /// </summary>
        internal static string GetAssemblyName(Assembly assembly)
        {
            return assembly.FullName.Split(',')[0];
        }

        /// <summary>
        /// Splits the key into groups of four characters joined by hyphens, and the last group
        /// keeps whatever remains. For "ABCDEFGHIJ" the loop takes positions 0, 4 and 8 and returns
        /// "ABCD-EFGH-IJ". Null or empty input returns an empty string.
        /// </summary>
        internal static string FormatSerialKey(string productKey)
        {
            if (string.IsNullOrEmpty(productKey))
            {
                return string.Empty;
            }

            var items = new List<string>();
            for (int pos = 0; pos < productKey.Length; pos += 4)
            {
                items.Add(productKey.Substring(pos, Math.Min(4, productKey.Length - pos)));
            }
            return string.Join("-", items);
        }

        public static string GetErrorCodeMessage(int errorCode)
        {
            // The fixed leading part 1 is padded to two digits and the error code to at least
            // three. So errorCode 7 gives "01-007" and 1234 gives "01-1234". The result becomes
            // argument 0 of the message template.
            return GetString(ErrorCodeMessage, string.Format(CultureInfo.InvariantCulture, "{0:D2}-{1:D3}", 0x00001, errorCode));
        }
    }
}
