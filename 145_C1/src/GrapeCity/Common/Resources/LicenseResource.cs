/*
 * Supplies localized dialog text and icons for license states by looking up named entries in a
 * ResourceManager built over this class's own type. Callers turn an ActivationState, plus whether
 * the code runs at design time or at runtime, into a dialog kind, a header and a body. The body
 * call also returns a web-link target, which is then passed to GetDialogWebLinkText;
 * GetDialogDetailInfo lists the assembly name, version, build machine, build date and dashed
 * product key. Every lookup shares the static manager, which is created lazily on first use, and
 * the optional Culture field.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Windows.Forms;

namespace GrapeCity.Common.Resources
{
    internal static class LicenseResource
    {
        /// <summary>
        /// Stays null until Culture is set; passing null to ResourceManager lookups makes them use
        /// the current thread's UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        private static global::System.Resources.ResourceManager resourceMan;
        /// <summary>
        /// Each constant holds exactly its own name and serves as a resource key, so changing a
        /// value stops that text from being found.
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
        /// The getter creates the manager on first access, and every string and icon lookup in this
        /// class goes through it.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    resourceMan = new global::System.Resources.ResourceManager(typeof(LicenseResource));
                }
                return resourceMan;
            }
            set
            {
                // A new manager replaces the current one only when none exists yet or when the
                // base names differ, ignoring case; assigning one with the same base name keeps
                // the existing instance.
                if (resourceMan == null || string.Compare(resourceMan.BaseName, value.BaseName, true) != 0)
                {
                    resourceMan = value;
                }
            }
        }
        /// <summary>
        /// Resource 現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
        /// <summary>
        /// Reads the raw resourceCulture field, the same one Culture exposes, and casts the stored
        /// object to MemoryStream; a missing entry gives null, and an object of another type makes
        /// the cast throw.
        /// </summary>
        internal static System.IO.MemoryStream ErrorIcon
        {
            get
            {
                return (System.IO.MemoryStream)(ResourceManager.GetObject("error", resourceCulture));
            }
        }
        internal static System.IO.MemoryStream InfoIcon
        {
            get
            {
                return (System.IO.MemoryStream)(ResourceManager.GetObject("info", resourceCulture));
            }
        }
        internal static System.IO.MemoryStream WarningIcon
        {
            get
            {
                return (System.IO.MemoryStream)(ResourceManager.GetObject("warning", resourceCulture));
            }
        }
        internal static System.IO.MemoryStream GrapeCityIcon
        {
            get
            {
                return (System.IO.MemoryStream)(ResourceManager.GetObject("GrapeCity", resourceCulture));
            }
        }

        /// <summary>
        /// Returns the raw resource text, or null when no entry has that key.
        /// </summary>
        private static string GetString(string name)
        {
            return ResourceManager.GetString(name, Culture);
        }

        /// <summary>
        /// The resource text acts as a composite format string whose placeholders {0}, {1}, and so
        /// on take args in order; the current culture formats numbers such as leftDays. A
        /// placeholder beyond the last arg throws FormatException.
        /// </summary>
        private static string GetString(string name, params object[] args)
        {
            string resource = ResourceManager.GetString(name, Culture);
            return string.Format(CultureInfo.CurrentCulture, resource, args);
        }

        /// <summary>
        /// Expired trial or product maps to Warning, an activated trial or product maps to Info,
        /// and anything else, including NoLicense and InvalidLicense, maps to Error.
        /// </summary>
        public static LicenseDialogKind GetDialogKind(ActivationState state)
        {
            switch (state)
            {
                case ActivationState.ProductExpired:
                case ActivationState.TrialExpired:
                    return LicenseDialogKind.Warning;
                case ActivationState.ProductActivated:
                case ActivationState.TrialActivated:
                    return LicenseDialogKind.Info;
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
        /// In Windows Forms, '&amp;' marks the following character as the access key; it is passed
        /// as {0} to the AboutButtonText resource.
        /// </summary>
        public static string GetDialogAboutButtonText()
        {
            return GetDialogAboutButtonText('&');
        }

        public static string GetDialogAboutButtonText(char accessKeyPrefix)
        {
            return GetString(AboutButtonText, accessKeyPrefix);
        }

        public static string GetDialogDetailHeaderText()
        {
            return GetString(RunBodyDetailHeader);
        }

        /// <summary>
        /// Uses Environment.NewLine as the line break inserted into the header text.
        /// </summary>
        public static string GetDialogHeaderText(Product product, bool isRuntime, ActivationState licenseState, int leftDays)
        {
            return GetDialogHeaderText(product, isRuntime, licenseState, leftDays, Environment.NewLine);
        }

        /// <summary>
        /// Design-time and runtime states select different key families, and arguments follow each
        /// key's placeholders: product name first, then the line break, then leftDays. Runtime
        /// trial headers leave out the product name, so the line break becomes {0} and leftDays
        /// {1}. For example, a design-time TrialActivated with leftDays 10 formats
        /// DesignTrialNotExpiredHeader with (Name, newLine, 10). States not listed, such as
        /// InvalidLicense, use the Invalid header.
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
            else
            {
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
        }

        public static string GetDialogBodyText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, out LicenseDialogWebLinkTarget target)
        {
            return GetDialogBodyText(product, isRuntime, licenseState, leftDays, Environment.NewLine, out target);
        }

        /// <summary>
        /// target starts as None and is changed only in design-time branches other than
        /// ProductActivated, so runtime calls always return None. GetDialogWebLinkText throws for
        /// None, so callers should ask for link text only when a target was set.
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
                        // The same line break is passed three times, filling {0}, {1} and {2}.
                        return GetString(DesignTrialExpiredBody, newLine, newLine, newLine);
                    case ActivationState.TrialActivated:
                        // With more than 3 days left, the body alternates between the FAQ and the
                        // activation text; with 3 or fewer, including zero or a negative count, it
                        // points to the shop.
                        if (leftDays > 3)
                        {
                            DateTime now = DateTime.Now;
                            // Random is seeded with the current second (0 to 59), and Next(0, 2)
                            // yields 0 or 1, so calls made within the same second get the same
                            // choice.
                            switch (new Random(now.Second).Next(0, 2))
                            {
                                case 0:
                                    target = LicenseDialogWebLinkTarget.GotoWebFAQ;
                                    return GetString(DesignTrialNotExpiredBodyFAQ);
                                case 1:
                                default:
                                    target = LicenseDialogWebLinkTarget.GotoWebActivation;
                                    return GetString(DesignTrialNotExpiredBodyActivation);
                            }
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
            else
            {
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
        }

        public static string GetDialogActivateLinkText()
        {
            return GetString(DesignLinkRunActivateTool);
        }

        /// <summary>
        /// Maps each link target to its link text; None or any other unlisted value throws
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

        public static string GetDialogDetailInfo(Product product, bool isRuntime, ActivationState licenseState, DateTime? buildDate, string machineName, string serialKey)
        {
            return GetDialogDetailInfo(product, isRuntime, licenseState, buildDate, machineName, serialKey, Environment.NewLine);
        }

        /// <summary>
        /// Always starts with the assembly name and product version. For states other than
        /// NoLicense and InvalidLicense, it also adds the build machine (when not empty) and the
        /// build date (when set). It adds the product key only for TrialActivated, TrialExpired and
        /// ProductActivated, so ProductExpired shows the machine and date but no key. Every entry
        /// ends with newLine, so the result ends with a line break.
        /// </summary>
        public static string GetDialogDetailInfo(Product product, bool isRuntime, ActivationState licenseState, DateTime? buildDate, string machineName, string serialKey, string newLine)
        {
            var builder = new StringBuilder();
            // The assembly is that of the product's runtime type, which can be a subclass defined
            // in another assembly.
            builder.Append(GetString(RunBodyDetailAssembly, GetAssemblyName(product.GetType().Assembly)));
            builder.Append(newLine);
            builder.Append(GetString(RunBodyDetailAssemblyVersion, product.Version));
            builder.Append(newLine);
            if (licenseState != ActivationState.NoLicense && licenseState != ActivationState.InvalidLicense)
            {
                if (!string.IsNullOrEmpty(machineName))
                {
                    builder.Append(GetString(RunBodyDetailBuildMachine, machineName));
                    builder.Append(newLine);
                }
                // A build date equal to DateTime.MinValue counts as unset and is skipped just like
                // null; the date is written as yyyy-MM-dd with the invariant culture, so the
                // format is the same everywhere.
                if (buildDate.HasValue && buildDate != DateTime.MinValue)
                {
                    builder.Append(GetString(RunBodyDetailBuildDate, buildDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
                    builder.Append(newLine);
                }
                if (licenseState == ActivationState.TrialActivated || licenseState == ActivationState.TrialExpired || licenseState == ActivationState.ProductActivated)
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
        /// Prefers AssemblyFileVersionAttribute, searching inherited attributes too. Otherwise it
        /// falls back to the assembly name's version, and it returns an empty string for a null
        /// assembly or when reading the name throws SecurityException.
        /// </summary>
        internal static string GetAssemblyFileVersion(Assembly assembly)
        {
            if (assembly != null)
            {
                object[] customAttributes = assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), true);
                if (customAttributes.Length > 0)
                {
                    var attribute = customAttributes[0] as AssemblyFileVersionAttribute;
                    if (attribute != null)
                    {
                        return attribute.Version;
                    }
                }
                try
                {
                    return assembly.GetName().Version.ToString();
                }
                catch (System.Security.SecurityException)
                {
                }
            }
            return string.Empty;
        }

        internal static string GetAssemblyName(Assembly assembly)
        {
            return assembly.FullName.Split(new[] { ',' })[0];
        }

        /// <summary>
        /// Cuts the key into 4-character groups joined by dashes, with a shorter last group when
        /// the length is not a multiple of 4; for example, 10 characters "ABCDEFGHIJ" give
        /// "ABCD-EFGH-IJ". A null or empty key gives an empty string.
        /// </summary>
        internal static string FormatSerialKey(string productKey)
        {
            if (string.IsNullOrEmpty(productKey))
                return string.Empty;

            var list = new List<string>();
            var len = productKey.Length;
            for (var idx = 0; idx < len; idx += 4)
            {
                list.Add(productKey.Substring(idx, Math.Min(4, len - idx)));
            }

            return string.Join("-", list);
        }

        /// <summary>
        /// Builds the code as 1 padded to two digits, a dash, then errorCode padded to at least
        /// three digits, using the invariant culture. For example, 7 gives "01-007", 1234 gives
        /// "01-1234" and -5 gives "01--005". The result fills {0} of ErrorCodeMessage.
        /// </summary>
        public static string GetErrorCodeMessage(int errorCode)
        {
            return GetString(ErrorCodeMessage, string.Format(CultureInfo.InvariantCulture, "{0:D2}-{1:D3}", 1, errorCode));
        }
    }
}
