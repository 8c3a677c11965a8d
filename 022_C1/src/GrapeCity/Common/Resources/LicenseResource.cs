/*
 * Builds the localized texts, icon streams and detail lines for a license status dialog, looking
 * each one up by key in one shared ResourceManager. A caller picks the dialog kind from the
 * activation state, then asks for the header and body texts; both also depend on the isRuntime
 * flag. The body call returns a web link target as well, and GetDialogWebLinkText turns that
 * target into its caption. Every text goes through the two GetString helpers, so the
 * ResourceManager and Culture set on this class apply to all of them. The detail info joins the
 * assembly name, version, build data and a dash-grouped serial key.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace GrapeCity.Common.Resources
{
    internal static class LicenseResource
    {
        /// <summary>
        /// Culture passed to every lookup. It is null until Culture is set, and a null culture
        /// makes ResourceManager use the current UI culture.
        /// </summary>
        private static System.Globalization.CultureInfo resourceCulture;
        /// <summary>
        /// Shared by all lookups. The ResourceManager getter creates it lazily, and the setter can
        /// replace it.
        /// </summary>
        private static System.Resources.ResourceManager resourceMan;
                
        /// <summary>
        /// Each constant is a resource key whose value equals its name. ResourceManager.GetString
        /// returns null for a key that has no entry.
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
        /// The getter builds the manager on first use, from the resources named after this type's
        /// full name in its own assembly. The setter keeps the current manager when the new one has
        /// the same base name, compared case-insensitively, so only a manager with a different base
        /// name replaces it.
        /// </summary>
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if(resourceMan == null)
                    resourceMan = new System.Resources.ResourceManager(typeof(LicenseResource));
                return resourceMan;
            }
            set
            {
                if (resourceMan == null || string.Compare(resourceMan.BaseName, value.BaseName, true) != 0)
                    resourceMan = value;
            }
        }
        
        /// <summary>
        /// Applies to the icons as well as the texts, because the icon getters read the same field.
        /// It does not affect how numbers in formatted texts are written; that uses CurrentCulture.
        /// </summary>
        internal static System.Globalization.CultureInfo Culture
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

        #region Resource Object Methods
        /// <summary>
        /// Each icon getter casts the stored object to MemoryStream, so the entry must hold a
        /// stream. A missing entry yields null.
        /// </summary>
        internal static System.IO.MemoryStream ErrorIcon
        {
            get
            {
                return ((MemoryStream)(ResourceManager.GetObject("error", resourceCulture)));
            }
        }

        internal static System.IO.MemoryStream InfoIcon
        {
            get
            {
                return ((MemoryStream)(ResourceManager.GetObject("info", resourceCulture)));
            }
        }

        internal static System.IO.MemoryStream WarningIcon
        {
            get
            {
                return ((MemoryStream)(ResourceManager.GetObject("warning", resourceCulture)));
            }
        }

        internal static System.IO.MemoryStream GrapeCityIcon
        {
            get
            {
                return ((MemoryStream)(ResourceManager.GetObject("GrapeCity", resourceCulture)));
            }
        }

        #endregion

        #region Internal Helper Methods

        private static string GetString(string name)
        {
            return ResourceManager.GetString(name, Culture);
        }

        /// <summary>
        /// Looks up a composite format string and fills its placeholders from args in order. A
        /// missing key gives a null format, and string.Format then throws ArgumentNullException. A
        /// call that passes only a name binds to the overload above instead.
        /// </summary>
        private static string GetString(string name, params object[] args)
        {
            var fmt = ResourceManager.GetString(name, Culture);
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, fmt, args);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns Info for both activated states, Warning for both expired states, and Error for
        /// NoLicense, InvalidLicense and any other value.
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
                case ActivationState.NoLicense:
                case ActivationState.InvalidLicense:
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

        public static string GetDialogAboutButtonText()
        {
            return GetDialogAboutButtonText('&');
        }

        /// <summary>
        /// The character fills {0} in the resource text. In Windows Forms, '&amp;' marks the letter
        /// after it as the access key.
        /// </summary>
        public static string GetDialogAboutButtonText(char accessKeyPrefix)
        {
            return GetString(AboutButtonText, accessKeyPrefix);
        }

        public static string GetDialogDetailHeaderText()
        {
            return GetString(RunBodyDetailHeader);
        }

        public static string GetDialogHeaderText(Product product, bool isRuntime, ActivationState licenseState, int leftDays)
        {
            return GetDialogHeaderText(product, isRuntime, licenseState, leftDays, Environment.NewLine);
        }

        /// <summary>
        /// The first switch serves isRuntime false and the second serves true; in each, default
        /// covers InvalidLicense and any unlisted state. Argument positions differ by key. The
        /// design trial text receives the product name as {0}, newLine as {1} and leftDays as {2},
        /// while the runtime trial text gets newLine as {0} and leftDays as {1}, so each resource
        /// string must use matching indices.
        /// </summary>
        public static string GetDialogHeaderText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, string newLine)
        {
            if (!isRuntime)
            {
                switch (licenseState)
                {
                    case ActivationState.NoLicense:
                        return GetString(DesignNotExistHeader, product.Name, newLine);
                    default:
                        return GetString(DesignInvalidHeader, product.Name, newLine);
                    case ActivationState.TrialActivated:
                        return GetString(DesignTrialNotExpiredHeader, product.Name, newLine, leftDays);
                    case ActivationState.TrialExpired:
                        return GetString(DesignTrialExpiredHeader, product.Name, newLine);
                    case ActivationState.ProductExpired:
                        return GetString(DesignProductExpiredHeader, product.Name);
                    case ActivationState.ProductActivated:
                        return GetString(DesignProductActivatedHeader, product.Name);
                }
            }
            else
            {
                switch (licenseState)
                {
                    case ActivationState.NoLicense:
                        return GetString(RunNotExistHeader, product.Name, newLine);
                    default:
                        return GetString(RunInvalidHeader, product.Name, newLine);
                    case ActivationState.TrialActivated:
                        return GetString(RunTrialNotExpiredHeader, newLine, leftDays);
                    case ActivationState.TrialExpired:
                        return GetString(RunTrialExpiredHeader, newLine);
                    case ActivationState.ProductExpired:
                        return GetString(RunProductExpiredHeader, product.Name);
                    case ActivationState.ProductActivated:
                        return GetString(RunProductActivatedHeader, product.Name);
                }
            }
        }

        public static string GetDialogBodyText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, out LicenseDialogWebLinkTarget target)
        {
            return GetDialogBodyText(product, isRuntime, licenseState, leftDays, Environment.NewLine, out target);
        }

        /// <summary>
        /// target starts as None and changes only in the isRuntime false branch. So every runtime
        /// body, and the design activated body, return None. Callers should test for None before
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
                    default:
                        target = LicenseDialogWebLinkTarget.GotoHowToActivate;
                        return GetString(DesignInvalidBody);
                    case ActivationState.TrialActivated:
                        // With 3 or fewer days left the shop text is chosen. For example, leftDays
                        // 3 goes to the shop, while leftDays 4 goes on to the random choice below.
                        if (leftDays <= 3)
                        {
                            target = LicenseDialogWebLinkTarget.GotoWebShop;
                            return GetString(DesignTrialNotExpiredBodyShop);
                        }
                        var now = DateTime.Now;
                        // The seed is the current second (0 to 59), so calls in the same second
                        // get the same result. Next(0, 2) yields only 0 or 1: 0 picks the FAQ text
                        // and 1 the activation text.
                        var rnd = new Random(now.Second);
                        var value = rnd.Next(0, 2);
                        switch (value)
                        {
                            case 0:
                                target = LicenseDialogWebLinkTarget.GotoWebFAQ;
                                return GetString(DesignTrialNotExpiredBodyFAQ);
                            case 1:
                            default:
                                target = LicenseDialogWebLinkTarget.GotoWebActivation;
                                return GetString(DesignTrialNotExpiredBodyActivation);
                        }
                    case ActivationState.TrialExpired:
                        target = LicenseDialogWebLinkTarget.GotoWebShop;
                        // newLine is passed three times to fill placeholders {0}, {1} and {2} of
                        // the expired text.
                        return GetString(DesignTrialExpiredBody, newLine, newLine, newLine);
                    case ActivationState.ProductExpired:
                        target = LicenseDialogWebLinkTarget.GotoLicenseRenewal;
                        return GetString(DesignProductExpiredBody);
                    case ActivationState.ProductActivated:
                        return GetString(DesignProductActivatedBody, product.Name);
                }
            }
            else
            {
                switch (licenseState)
                {
                    case ActivationState.NoLicense:
                        return GetString(RunNotExistBody, product.Name);
                    default:
                        return GetString(RunInvalidBody, product.Name);
                    case ActivationState.TrialActivated:
                        return GetString(RunTrialNotExpiredBody, product.Name);
                    case ActivationState.TrialExpired:
                        return GetString(RunTrialExpiredBody, product.Name);
                    case ActivationState.ProductExpired:
                        return GetString(RunProductExpiredBody);
                    case ActivationState.ProductActivated:
                        return GetString(RunProductActivatedBody, product.Name);
                }
            }
        }

        public static string GetDialogActivateLinkText()
        {
            return GetString(DesignLinkRunActivateTool);
        }

        /// <summary>
        /// Maps each target set by GetDialogBodyText to its link caption. None, or any other value,
        /// throws InvalidOperationException.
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
        /// The assembly name and version lines are always written. The other lines appear only for
        /// states other than NoLicense and InvalidLicense, and only when their value is present.
        /// Every appended line, the last one included, ends with newLine.
        /// </summary>
        public static string GetDialogDetailInfo(Product product, bool isRuntime, ActivationState licenseState, DateTime? buildDate, string machineName, string serialKey, string newLine)
        {
            var sb = new System.Text.StringBuilder();

            // Uses the assembly that defines the runtime type of product, not the assembly of this
            // class.
            sb.Append(GetString(RunBodyDetailAssembly, GetAssemblyName(product.GetType().Assembly)));
            sb.Append(newLine);

            sb.Append(GetString(RunBodyDetailAssemblyVersion, product.Version));
            sb.Append(newLine);

            if (licenseState != ActivationState.NoLicense && licenseState != ActivationState.InvalidLicense)
            {
                if (!string.IsNullOrEmpty(machineName))
                {
                    sb.Append(GetString(RunBodyDetailBuildMachine, machineName));
                    sb.Append(newLine);
                }

                // A null date or DateTime.MinValue is skipped. Any other date is written as
                // yyyy-MM-dd with the invariant culture, so the layout does not change with the
                // user's locale.
                if (buildDate.HasValue && buildDate != DateTime.MinValue)
                {
                    sb.Append(GetString(RunBodyDetailBuildDate, buildDate.Value.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture)));
                    sb.Append(newLine);
                }

                // ProductExpired is left out here, so its details can show the machine and the
                // date but never the product key.
                if (licenseState == ActivationState.TrialActivated || licenseState == ActivationState.TrialExpired || licenseState == ActivationState.ProductActivated)
                {
                    if (!string.IsNullOrEmpty(serialKey))
                    {
                        sb.Append(GetString(RunBodyDetailProductKey, FormatSerialKey(serialKey)));
                        sb.Append(newLine);
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Prefers the first AssemblyFileVersionAttribute found, inherited ones included. Without
        /// one, it falls back to the version in the assembly name. A null assembly, or a
        /// SecurityException while reading the name, gives an empty string.
        /// </summary>
        internal static string GetAssemblyFileVersion(Assembly assembly)
        {
            if (assembly != null)
            {
                object[] fileObjects = assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), true);
                if (fileObjects.Length > 0)
                {
                    AssemblyFileVersionAttribute fileVer = fileObjects[0] as AssemblyFileVersionAttribute;
                    if (fileVer != null)
                    {
                        return fileVer.Version;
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

        /// <summary>
        /// Keeps the text before the first comma of the full name. For example, "Sample.Lib,
        /// Culture=neutral, PublicKeyToken=null" gives "Sample.Lib".
        /// </summary>
        internal static string GetAssemblyName(Assembly assembly)
        {
            return assembly.FullName.Split(',')[0];
        }

        /// <summary>
        /// Splits the key into groups of four characters joined by dashes, with the last group
        /// taking whatever remains. For "ABCDEFGHIJ" the loop takes "ABCD", then "EFGH", then
        /// Math.Min(4, 10 - 8) = 2 characters "IJ", giving "ABCD-EFGH-IJ". Null or empty input
        /// returns an empty string.
        /// </summary>
        internal static string FormatSerialKey(string productKey)
        {
            if (string.IsNullOrEmpty(productKey))
            {
                return string.Empty;
            }
            List<string> arr = new List<string>();
            for (int i = 0; i < productKey.Length; i += 4)
            {
                arr.Add(productKey.Substring(i, Math.Min(4, productKey.Length - i)));
            }
            return string.Join("-", arr);
        }

        /// <summary>
        /// Builds the code from a fixed 1 padded to two digits and errorCode padded to at least
        /// three. For example, 7 gives "01-007" and 1234 gives "01-1234"; that code is then put
        /// into the message text.
        /// </summary>
        public static string GetErrorCodeMessage(int errorCode)
        {
            return GetString(ErrorCodeMessage, string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:D2}-{1:D3}", 1, errorCode));
        }
        #endregion
    }
}
