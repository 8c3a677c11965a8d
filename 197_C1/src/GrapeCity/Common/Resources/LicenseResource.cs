/*
 * Builds the localized text, icons and link targets for a license dialog from a resource table
 * keyed by the string constants at the end of the class. Every lookup goes through the lazily
 * created ResourceManager and the optional Culture, and the formatting overload fills placeholders
 * using the current culture. Callers pick a dialog kind from an ActivationState, then ask for
 * header, body and detail text, where runtime and design-time messages come from separate sets of
 * keys. GetDialogBodyText also reports through its out parameter which web link the dialog should
 * offer, and GetDialogWebLinkText turns that target into link text.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Globalization;
using System.Resources;
using C1.Util.Licensing;
using System.Collections.Generic;

namespace GrapeCity.Common.Resources
{
    internal static class LicenseResource
    {
        #region **Dialog

        /// <summary>
        /// Null until Culture is set; a null culture makes the ResourceManager lookups fall back to
        /// the current UI culture.
        /// </summary>
        private static CultureInfo resourceCulture;

        private static ResourceManager resourceMan;

        /// <summary>
        /// Created from the LicenseResource type on the first read and reused after that, so every
        /// lookup in the class shares one manager.
        /// </summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    resourceMan = new ResourceManager(typeof(LicenseResource));
                }
                return resourceMan;
            }
            // Replaces the manager only when none exists yet or the new base name differs ignoring
            // case, so a manager with the same base name is ignored and the cached one stays. When
            // no manager exists the value is stored as given, and when one already exists a null
            // value throws on reading its BaseName.
            set
            {
                if ((resourceMan == null || string.Compare(resourceMan.BaseName, value.BaseName, true) != 0))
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
        /// Each icon getter casts the stored object to MemoryStream, so a missing resource gives
        /// null and a resource of another type throws InvalidCastException.
        /// </summary>
        internal static MemoryStream ErrorIcon => (MemoryStream)ResourceManager.GetObject("error",
            Culture);

        internal static MemoryStream InfoIcon => (MemoryStream)ResourceManager.GetObject("info",
            Culture);

        internal static MemoryStream WarningIcon => (MemoryStream)ResourceManager.GetObject("warning",
            Culture);

        internal static MemoryStream GrapeCityIcon => (MemoryStream)ResourceManager.GetObject("GrapeCity",
            Culture);
        /// <summary>
        /// Plain lookup with no formatting, so braces in the resource text come back unchanged;
        /// calls that pass only a key bind to this overload.
        /// </summary>
        private static string GetString(string name)
        {
            return ResourceManager.GetString(name, Culture);
        }

        /// <summary>
        /// Fills the {0}, {1} and later placeholders of the looked-up text with args in order,
        /// using the current culture. If the resource is missing the text is null and string.Format
        /// throws ArgumentNullException.
        /// </summary>
        private static string GetString(string name, params object[] args)
        {
            string text = ResourceManager.GetString(name, Culture);
            return string.Format(CultureInfo.CurrentCulture, text, args);
        }

        /// <summary>
        /// Missing or invalid licenses give Error, an activated trial or product gives Info, and an
        /// expired trial or product gives Warning; any other value falls back to Error.
        /// </summary>
        public static LicenseDialogKind GetDialogKind(ActivationState state)
        {
            switch (state)
            {
                case ActivationState.NoLicense:
                case ActivationState.InvalidLicense:
                    return LicenseDialogKind.Error;
                case ActivationState.TrialActivated:
                case ActivationState.ProductActivated:
                    return LicenseDialogKind.Info;
                case ActivationState.TrialExpired:
                case ActivationState.ProductExpired:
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

        public static string GetDialogAboutButtonText()
        {
            return GetDialogAboutButtonText('&');
        }

        /// <summary>
        /// The prefix character is formatted into the About button text so callers can choose their
        /// access-key marker; the parameterless overload passes '&amp;'.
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
        /// Uses Environment.NewLine as the line break; the overload below takes an explicit one.
        /// </summary>
        public static string GetDialogHeaderText(Product product, bool isRuntime, ActivationState licenseState, int leftDays)
        {
            return GetDialogHeaderText(product, isRuntime, licenseState, leftDays, Environment.NewLine);
        }

        /// <summary>
        /// Runtime and design-time branches read from separate keys. InvalidLicense shares the
        /// default label, so any state outside the listed ones gets the invalid-license header.
        /// Arguments differ per key: the runtime trial-not-expired header gets newLine as {0} and
        /// leftDays as {1}, the runtime trial-expired header gets only newLine, and the design
        /// trial-not-expired header gets product name, newLine and leftDays.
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

        /// <summary>
        /// Uses Environment.NewLine as the line break and passes the link target back unchanged
        /// from the overload below.
        /// </summary>
        public static string GetDialogBodyText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, out LicenseDialogWebLinkTarget target)
        {
            return GetDialogBodyText(product, isRuntime, licenseState, leftDays, Environment.NewLine, out target);
        }

        public static string GetDialogBodyText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, string newLine, out LicenseDialogWebLinkTarget target)
        {
            // Set to None before branching so every path leaves it assigned. Only the design-time
            // branches change it, so runtime text, and the design-time activated-product text,
            // come with no web link.
            target = LicenseDialogWebLinkTarget.None;
            if (isRuntime)
            {
                switch (licenseState)
                {
                    case ActivationState.NoLicense:
                        return GetString(RunNotExistBody, product.Name);
                    // As in the header method, unknown states share the invalid-license text.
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
                        // The trial-expired body receives newLine three times, for {0}, {1} and
                        // {2}.
                        return GetString(DesignTrialExpiredBody, newLine, newLine, newLine);
                    case ActivationState.TrialActivated:
                        // With more than three days left the body alternates between the FAQ and
                        // activation messages; with three or fewer, including zero or negative
                        // counts, it points to the shop.
                        if (leftDays > 3)
                        {
                            DateTime now = DateTime.Now;
                            // The seed is the current second, and Next(0, 2) returns 0 or 1. Equal
                            // seeds give equal sequences, so every call within the same second
                            // picks the same message, for example all calls at second 17.
                            Random Rand = new Random(now.Second);
                            int Index = Rand.Next(0, 2);
                            if (Index == 0)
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
                }
            }
        }

        public static string GetDialogActivateLinkText()
        {
            return GetString(DesignLinkRunActivateTool);
        }

        /// <summary>
        /// Maps a target returned by GetDialogBodyText to its link text. None and any unlisted
        /// value throw InvalidOperationException, so call this only when the body reported a real
        /// target.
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
                    throw (new InvalidOperationException());
            }
        }

        /// <summary>
        /// Uses Environment.NewLine; the overload below appends the chosen newLine after each
        /// detail line.
        /// </summary>
        public static string GetDialogDetailInfo(Product product, bool isRuntime, ActivationState licenseState, DateTime? buildDate, string machineName, string serialKey)
        {
            return GetDialogDetailInfo(product, isRuntime, licenseState, buildDate, machineName, serialKey, Environment.NewLine);
        }

        /// <summary>
        /// Assembly name and version are always listed. Build machine, build date and product key
        /// are added only when the license is neither missing nor invalid, and the key also needs a
        /// trial or activated-product state, so ProductExpired shows machine and date but no key.
        /// Empty machine names and empty keys are skipped.
        /// </summary>
        public static string GetDialogDetailInfo(Product product, bool isRuntime, ActivationState licenseState, DateTime? buildDate, string machineName, string serialKey, string newLine)
        {
            StringBuilder sb = new StringBuilder();
            // The assembly is the one that defines the runtime type of product, and only its short
            // name is shown.
            sb.Append(string.Format(GetString(RunBodyDetailAssembly), GetAssemblyName(product.GetType().Assembly)));
            sb.Append(newLine);
            sb.Append(string.Format(GetString(RunBodyDetailAssemblyVersion), product.Version));
            sb.Append(newLine);
            if (licenseState != ActivationState.NoLicense && licenseState != ActivationState.InvalidLicense)
            {
                if (!string.IsNullOrEmpty(machineName))
                {
                    sb.Append(string.Format(GetString(RunBodyDetailBuildMachine), machineName));
                    sb.Append(newLine);
                }
                // A date equal to DateTime.MinValue counts as absent. The date is written as
                // yyyy-MM-dd with the invariant culture, so its digits and separators do not
                // depend on the user's locale.
                if (buildDate.HasValue && buildDate.HasValue && buildDate.GetValueOrDefault() != (DateTime.MinValue))
                {
                    sb.Append(string.Format(GetString(RunBodyDetailBuildDate), buildDate.Value.ToString(@"yyyy-MM-dd", CultureInfo.InvariantCulture)));
                    sb.Append(newLine);
                }
                if (licenseState == ActivationState.TrialActivated || licenseState == ActivationState.TrialExpired || licenseState == ActivationState.ProductActivated)
                {
                    if (!string.IsNullOrEmpty(serialKey))
                    {
                        sb.Append(string.Format(GetString(RunBodyDetailProductKey), (FormatSerialKey(serialKey))));
                        sb.Append(newLine);
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Prefers the AssemblyFileVersion attribute. Without it, falls back to the version in the
        /// assembly name, and a null assembly or a SecurityException from that read yields an empty
        /// string.
        /// </summary>
        internal static string GetAssemblyFileVersion(Assembly assembly)
        {
            if (assembly != (Assembly)null)
            {
                object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), true);
                if (attributes.Length != 0)
                {
                    AssemblyFileVersionAttribute attr = attributes[0] as AssemblyFileVersionAttribute;
                    if (attr != null)
                    {
                        return attr.Version;
                    }
                }
                try { return assembly.GetName().Version.ToString(); }
                catch (System.Security.SecurityException) { }
            }
            return string.Empty;
        }


        /// <summary>
        /// Keeps the text before the first comma of the full name; for example a full name starting
        /// "C1.Win.Map, Version=" gives "C1.Win.Map".
        /// </summary>
        internal static string GetAssemblyName(Assembly assembly)
        {
            return assembly.FullName.Split(',')[0];
        }
        #endregion

        #region **Utility

        /// <summary>
        /// Splits the key into groups of four joined by hyphens, and the last group may be shorter;
        /// for example ABCDEFGHIJ becomes ABCD-EFGH-IJ. Null or empty input gives an empty string.
        /// </summary>
        internal static string FormatSerialKey(string productKey)
        {
            if (string.IsNullOrEmpty(productKey))
            {
                return string.Empty;
            }
            List<string> blocks = new List<string>();
            for (int i = 0; (i < productKey.Length); i += 4)
            {
                // Math.Min keeps the last Substring inside the string when the length is not a
                // multiple of four.
                blocks.Add(productKey.Substring(i, Math.Min(4, (productKey.Length - i))));
            }
            return string.Join(@"-", blocks);
        }

        public static string GetErrorCodeMessage(int errorCode)
        {
            // D2 and D3 only pad, so errorCode 7 gives "01-007" and 1234 gives "01-1234".
            return LicenseResource.GetString(ErrorCodeMessage, string.Format(CultureInfo.InvariantCulture, @"{0:D2}-{1:D3}", 1, errorCode));
        }
        #endregion


        #region **Strings

        /// <summary>
        /// Each value is a resource name passed to GetString and matches its constant's name. A
        /// value with no entry in the resource table yields null text.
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
        #endregion
    }


}
