/*
 * Supplies the localized text and icon streams for a license-status dialog, choosing resource
 * strings by activation state, by design time versus run time, and by days left. Every text method
 * goes through the two GetString helpers. These look keys up in the lazily created ResourceManager
 * with the Culture override and, when arguments are given, format them with the current culture.
 * The link target that GetDialogBodyText returns is the input that GetDialogWebLinkText expects,
 * and the latter throws for None. GetDialogDetailInfo, FormatSerialKey and the assembly helpers
 * build the detail block of assembly, version, machine, date and key lines.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Text;
using System.Collections.Generic;

namespace GrapeCity.Common.Resources
{
    /// <summary>
    /// Static, and holds no state apart from the cached manager and the culture override, which
    /// every lookup method shares.
    /// </summary>
    internal static class LicenseResource
    {
        /// <summary>
        /// Null unless Culture is set; a null culture makes ResourceManager fall back to the
        /// current thread's CurrentUICulture. The icon getters read this field directly and the
        /// string helpers read it through Culture, so both see the same value.
        /// </summary>
        private static CultureInfo resourceCulture;

        /// <summary>
        /// Created on the first read of ResourceManager from the resources named after this type,
        /// then reused for every lookup.
        /// </summary>
        private static ResourceManager resourceMan;
        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [
        EditorBrowsable(EditorBrowsableState.Advanced)
        ]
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
                // Keeps the existing manager when one is present and its BaseName equals the new
                // one ignoring case, so assigning a manager for the same resources does not
                // replace the cached one.
                if (resourceMan == null || string.Compare(resourceMan.BaseName, value.BaseName, true) != 0)
                {
                    resourceMan = value;
                }
            }
        }

        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all
        /// resource lookups using this strongly typed resource class.
        /// </summary>
        [
        EditorBrowsable(EditorBrowsableState.Advanced)
        ]
        internal static CultureInfo Culture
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
        /// Looks up a localized resource of type System.IO.MemoryStream.
        /// </summary>
        internal static System.IO.MemoryStream ErrorIcon
        {
            get
            {
                // ResourceManager.GetObject returns null for a missing key, and the cast passes
                // that null on, so a caller can receive a null stream.
                return (System.IO.MemoryStream)ResourceManager.GetObject("error", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized resource of type System.IO.MemoryStream.
        /// </summary>
        internal static System.IO.MemoryStream InfoIcon
        {
            get
            {
                return (System.IO.MemoryStream)ResourceManager.GetObject("info", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized resource of type System.IO.MemoryStream.
        /// </summary>
        internal static System.IO.MemoryStream WarningIcon
        {
            get
            {
                return (System.IO.MemoryStream)ResourceManager.GetObject("warning", resourceCulture);
            }
        }

        /// <summary>
        /// Same lookup pattern as the other icons, under its own resource key.
        /// </summary>
        internal static System.IO.MemoryStream GrapeCityIcon
        {
            get
            {
                return (System.IO.MemoryStream)ResourceManager.GetObject("GrapeCity", resourceCulture);
            }
        }

        /// <summary>
        /// Resource key names whose values equal their identifiers; the resource file must hold an
        /// entry under every key that a method here looks up.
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
        /// Returns the raw resource string, or null when no culture in the fallback chain has the
        /// key.
        /// </summary>
        private static string GetString(string name)
        {
            return ResourceManager.GetString(name, Culture);
        }

        /// <summary>
        /// Looks the template up in Culture but formats the arguments with CurrentCulture; the
        /// placeholders in each resource entry must match the number and order of args the caller
        /// passes.
        /// </summary>
        private static string GetString(string name, params object[] args)
        {
            string resFmt = ResourceManager.GetString(name, Culture);
            return string.Format(CultureInfo.CurrentCulture, resFmt, args);
        }

        /// <summary>
        /// Maps both failure states to Error, both expiry states to Warning and both activated
        /// states to Info. Any other value also falls back to Error, matching the default branches
        /// of the header and body methods.
        /// </summary>
        public static LicenseDialogKind GetDialogKind(ActivationState state)
        {
            switch (state)
            {
                case ActivationState.NoLicense:
                case ActivationState.InvalidLicense:
                    return LicenseDialogKind.Error;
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

        public static string GetDialogTitle()
        {
            return GetString(DialogText);
        }

        public static string GetDialogOKButtonText()
        {
            return GetString(OKButtonText);
        }

        /// <summary>
        /// Passes '&amp;' as the single format argument, so the resource entry decides where the
        /// access-key prefix appears; the overload lets a caller supply another prefix character.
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
        /// Uses Environment.NewLine as the line break inserted into resource templates; the
        /// overload below lets a caller pass a different separator.
        /// </summary>
        public static string GetDialogHeaderText(Product product, bool isRuntime, ActivationState licenseState, int leftDays)
        {
            return GetDialogHeaderText(product, isRuntime, licenseState, leftDays, Environment.NewLine);
        }

        /// <summary>
        /// Argument order differs per key. The run-time trial-active header receives newLine as {0}
        /// and leftDays as {1}, while the design-time one receives the product name, newLine and
        /// leftDays as {0}, {1} and {2}. Reordering arguments here requires editing the matching
        /// resource entries. Unknown states reuse the Invalid header.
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
                        return GetString(RunInvalidHeader, product.Name, newLine);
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
            else
            {
                switch (licenseState)
                {
                    case ActivationState.NoLicense:
                        return GetString(DesignNotExistHeader, product.Name, newLine);
                    case ActivationState.InvalidLicense:
                        return GetString(DesignInvalidHeader, product.Name, newLine);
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
        }

        public static string GetDialogBodyText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, out LicenseDialogWebLinkTarget target)
        {
            return GetDialogBodyText(product, isRuntime, licenseState, leftDays, Environment.NewLine, out target);
        }

        public static string GetDialogBodyText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, string newLine, out LicenseDialogWebLinkTarget target)
        {
            // Assigned first so the out parameter holds None on every path that sets no link,
            // which includes every run-time branch and the design-time ProductActivated branch.
            target = LicenseDialogWebLinkTarget.None;

            if (isRuntime)
            {
                switch (licenseState)
                {
                    case ActivationState.NoLicense:
                        return GetString(RunNotExistBody, product.Name);
                    case ActivationState.InvalidLicense:
                        return GetString(RunInvalidBody, product.Name);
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
            else
            {
                switch (licenseState)
                {
                    case ActivationState.NoLicense:
                        target = LicenseDialogWebLinkTarget.GotoHowToActivate;
                        return GetString(DesignNotExistBody);
                    case ActivationState.InvalidLicense:
                        target = LicenseDialogWebLinkTarget.GotoHowToActivate;
                        return GetString(DesignInvalidBody);
                    case ActivationState.TrialExpired:
                        target = LicenseDialogWebLinkTarget.GotoWebShop;
                        // The trial-expired template receives the separator three times, as {0},
                        // {1} and {2}.
                        return GetString(DesignTrialExpiredBody, newLine, newLine, newLine);
                    case ActivationState.TrialActivated:
                        // For example, a leftDays of 3, 0 or a negative count takes this branch,
                        // while 4 or more falls through to the random choice below.
                        if (leftDays <= 3)
                        {          // change link target and send AD when is trial expire
                            target = LicenseDialogWebLinkTarget.GotoWebShop;
                            return GetString(DesignTrialNotExpiredBodyShop);
                        }

                        // The generator is seeded with the current second (0 to 59), and Next(0,
                        // 2) returns 0 or 1, so the FAQ and activation texts alternate by chance.
                        // Two calls within the same second use the same seed and get the same
                        // choice.
                        DateTime now = DateTime.Now;
                        Random ran = new Random(now.Second);
                        int value = ran.Next(0, 2);       // choice 0 to 1  0 for web FAQ ; 1 for web activation
                        if (value == 0)
                        {
                            target = LicenseDialogWebLinkTarget.GotoWebFAQ;
                            return GetString(DesignTrialNotExpiredBodyFAQ);
                        }
                        else
                        {
                            target = LicenseDialogWebLinkTarget.GotoWebActivation;
                            return GetString(DesignTrialNotExpiredBodyActivation);
                        }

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
        }

        public static string GetDialogActivateLinkText()
        {
            return GetString(DesignLinkRunActivateTool);
        }

        /// <summary>
        /// Every target that GetDialogBodyText can set maps to a link text. None and any other
        /// value throw InvalidOperationException, so a caller must check for None first.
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
        /// Writes one line per item, each followed by newLine, so the result ends with a separator.
        /// The assembly name and version are always written; the remaining lines are written only
        /// for states other than NoLicense and InvalidLicense.
        /// </summary>
        public static string GetDialogDetailInfo(Product product, bool isRuntime, ActivationState licenseState, DateTime? buildDate, string machineName, string serialKey, string newLine)
        {
            var detail = new System.Text.StringBuilder();

            // The assembly is the one that defines the run-time type of product, which may differ
            // from the assembly declaring Product.
            detail.Append(GetString(RunBodyDetailAssembly, GetAssemblyName(product.GetType().Assembly)));
            detail.Append(newLine);

            detail.Append(GetString(RunBodyDetailAssemblyVersion, product.Version));
            detail.Append(newLine);

            if (licenseState != ActivationState.NoLicense && licenseState != ActivationState.InvalidLicense)
            {
                if (!string.IsNullOrEmpty(machineName))
                {
                    detail.Append(GetString(RunBodyDetailBuildMachine, machineName));
                    detail.Append(newLine);
                }
                // A null date or DateTime.MinValue means no build date. The date is written as
                // yyyy-MM-dd in the invariant culture so it reads the same in every locale.
                if (buildDate != null && buildDate != DateTime.MinValue)
                {
                    detail.Append(GetString(RunBodyDetailBuildDate, ((DateTime)buildDate).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
                    detail.Append(newLine);
                }
                // The product key line appears for both trial states and for ProductActivated, so
                // ProductExpired shows the machine and date but never the key.
                if ((licenseState == ActivationState.TrialActivated || licenseState == ActivationState.TrialExpired
                    || licenseState == ActivationState.ProductActivated) && !string.IsNullOrEmpty(serialKey))
                {
                    detail.Append(GetString(RunBodyDetailProductKey, FormatSerialKey(serialKey)));
                    detail.Append(newLine);
                }
            }

            return detail.ToString();
        }

        /// <summary>
        /// Prefers the AssemblyFileVersion attribute; without one it falls back to the version in
        /// the assembly name. It returns an empty string for a null assembly or when reading the
        /// name raises SecurityException.
        /// </summary>
        internal static string GetAssemblyFileVersion(Assembly assembly)
        {
            if (assembly != null)
            {
                object[] customAttributes = assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), true);
                if (customAttributes.Length > 0)
                {
                    AssemblyFileVersionAttribute av = customAttributes[0] as AssemblyFileVersionAttribute;
                    if (av != null)
                    {
                        return av.Version;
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
            // FullName starts with the simple name, followed after commas by version, culture and
            // key token, so element 0 is the simple name.
            return assembly.FullName.Split(new char[] { ',' })[0];
        }

        /// <summary>
        /// Splits the key into groups of four characters joined by hyphens, the last group keeping
        /// whatever remains. For example, a ten-character key ABCDEFGHIJ becomes ABCD-EFGH-IJ. Null
        /// or empty input gives an empty string.
        /// </summary>
        internal static string FormatSerialKey(string productKey)
        {
            if (string.IsNullOrEmpty(productKey))
            {
                return string.Empty;
            }

            var builder = new List<string>();
            for (int i = 0; i < productKey.Length; i += 4)
            {
                // Math.Min keeps Substring inside the string when fewer than four characters
                // remain.
                builder.Add(productKey.Substring(i, Math.Min(4, productKey.Length - i)));
            }
            return string.Join("-", builder);
        }

        /// <summary>
        /// Formats the code as 01-NNN, padding the error code to at least three digits: 7 becomes
        /// 01-007, while 1234 stays 01-1234. That text is then inserted into the ErrorCodeMessage
        /// template.
        /// </summary>
        public static string GetErrorCodeMessage(int errorCode)
        {
            return GetString(ErrorCodeMessage, string.Format(CultureInfo.InvariantCulture, "{0:D2}-{1:D3}", 
                1, errorCode));
        }
    }
}
