/*
 * Supplies the localized text and icons for a license status dialog, looked up by key from a
 * ResourceManager that is created lazily. Callers pass a product, whether the check runs at design
 * time or at run time, and an ActivationState. The methods pick the matching header, body, link
 * and detail resources and fill their placeholders with the product name, line breaks, days left
 * or build details. GetDialogBodyText also returns a link target through an out parameter, and
 * GetDialogWebLinkText turns that target into link text. Lookups use the Culture override when it
 * is set, while placeholders are formatted with the current culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

#nullable disable

namespace GrapeCity.Common.Resources
{
    /// <summary>
    /// Static, so the cached ResourceManager and Culture are shared by all callers.
    /// </summary>
    internal static class LicenseResource
    {
        /// <summary>
        /// Each constant holds the resource key of the same name, and a lookup only finds an entry
        /// under that exact key.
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
        /// Null until Culture is set; with a null culture, ResourceManager falls back to the
        /// current thread's UI culture.
        /// </summary>
        private static System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        /// Created on the first read of ResourceManager and reused after that.
        /// </summary>
        private static System.Resources.ResourceManager resourceMan;

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    // ResourceManager(Type) takes its base name from the class's
                    // namespace-qualified name and reads resources from the class's assembly.
                    resourceMan = new System.Resources.ResourceManager(typeof(LicenseResource));
                }
                return resourceMan;
            }
            set
            {
                // Replaces the cached manager only when none exists yet or the new one has a
                // different base name, compared without regard to case; assigning a manager with
                // the same base name keeps the old instance.
                if (resourceMan == null || string.Compare(resourceMan.BaseName, value.BaseName, true) != 0)
                {
                    resourceMan = value;
                }
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static System.Globalization.CultureInfo Culture
        {
            // Read by every GetString call below; the icon getters read the backing field
            // directly, with the same effect.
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
        ///   Looks up a localized resource of type System.IO.MemoryStream.
        /// </summary>
        internal static System.IO.MemoryStream ErrorIcon
        {
            get
            {
                // GetObject returns null when no resource has this key, so the property can be
                // null; the cast needs the stored object to be a MemoryStream.
                return ((System.IO.MemoryStream)(ResourceManager.GetObject("error", resourceCulture)));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.IO.MemoryStream.
        /// </summary>
        internal static System.IO.MemoryStream InfoIcon
        {
            get
            {
                // Same lookup as ErrorIcon, under its own key.
                return ((System.IO.MemoryStream)(ResourceManager.GetObject("info", resourceCulture)));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.IO.MemoryStream.
        /// </summary>
        internal static System.IO.MemoryStream WarningIcon
        {
            get
            {
                // Same lookup as ErrorIcon, under its own key.
                return ((System.IO.MemoryStream)(ResourceManager.GetObject("warning", resourceCulture)));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.IO.MemoryStream.
        /// </summary>
        internal static System.IO.MemoryStream GrapeCityIcon
        {
            get
            {
                // Same lookup as ErrorIcon, under its own key.
                return ((System.IO.MemoryStream)(ResourceManager.GetObject("GrapeCity", resourceCulture)));
            }
        }

        /// <summary>
        /// Returns the raw resource text for the key, in the Culture override or, when that is
        /// null, in the current UI culture.
        /// </summary>
        private static string GetString(string name)
        {
            return ResourceManager.GetString(name, Culture);
        }

        private static string GetString(string name, params object[] args)
        {
            // The text is looked up in Culture, but its placeholders are filled using the current
            // culture, so numbers in args follow the thread's formatting rules.
            string format = ResourceManager.GetString(name, Culture);
            return string.Format(CultureInfo.CurrentCulture, format, args);
        }

        /// <summary>
        /// Maps a state to the dialog kind: a missing or invalid license gives Error, an expired
        /// trial or product gives Warning, and an active trial or product gives Info.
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
            }

            // Any other value, for example one cast from an out-of-range number, falls back to
            // Error.
            return LicenseDialogKind.Error;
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
            // Passes '&', the WinForms access-key marker, as the format argument of the About
            // text.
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

        public static string GetDialogHeaderText(Product product, bool isRuntime, ActivationState licenseState, int leftDays)
        {
            // Breaks lines with Environment.NewLine; the overload below lets the caller pass
            // another separator.
            return GetDialogHeaderText(product, isRuntime, licenseState, leftDays, Environment.NewLine);
        }

        public static string GetDialogHeaderText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, string newLine)
        {
            // Design-time and run-time headers use separate resources, and in both switches any
            // unlisted state reaches the InvalidLicense text through default.
            if (!isRuntime)
            {
                switch (licenseState)
                {
                    case ActivationState.NoLicense:
                        // The design-time missing, invalid and expired-trial headers take the
                        // product name and a line break as placeholders.
                        return GetString(DesignNotExistHeader, product.Name, newLine);
                    case ActivationState.InvalidLicense:
                    default:
                        return GetString(DesignInvalidHeader, product.Name, newLine);
                    case ActivationState.TrialExpired:
                        return GetString(DesignTrialExpiredHeader, product.Name, newLine);
                    case ActivationState.TrialActivated:
                        // Only an active trial passes leftDays, after the name and the line break.
                        return GetString(DesignTrialNotExpiredHeader, product.Name, newLine, leftDays);
                    case ActivationState.ProductExpired:
                        // Expired and activated product headers take only the product name.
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
                    case ActivationState.InvalidLicense:
                    default:
                        return GetString(RunInvalidHeader, product.Name, newLine);
                    case ActivationState.TrialExpired:
                        // At run time the trial headers leave out the product name and get only
                        // the line break, plus leftDays for an active trial.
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

        public static string GetDialogBodyText(Product product, bool isRuntime, ActivationState licenseState, int leftDays,
            out LicenseDialogWebLinkTarget target)
        {
            return GetDialogBodyText(product, isRuntime, licenseState, leftDays, Environment.NewLine, out target);
        }

        public static string GetDialogBodyText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, string newLine,
            out LicenseDialogWebLinkTarget target)
        {
            // Starts as None, so any branch that sets no link keeps None: every run-time state and
            // an activated product at design time.
            target = LicenseDialogWebLinkTarget.None;
            if (!isRuntime)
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
                        // The expired-trial body takes three line breaks as its arguments.
                        return GetString(DesignTrialExpiredBody, newLine, newLine, newLine);
                    case ActivationState.TrialActivated:
                        // More than three days left picks one of two link texts; three days or
                        // fewer, including zero or negative counts, points to the shop. For
                        // example, leftDays 4 takes this branch and leftDays 3 takes the else
                        // branch.
                        if (leftDays > 3)
                        {

                            var now = DateTime.Now;
                            // Seeding with the current second lets the pick differ between calls
                            // made in different seconds; Next(0, 2) returns 0 or 1, which gives
                            // the FAQ text or the activation text.
                            var rt = new System.Random(now.Second).Next(0, 2);
                            switch (rt)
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
                        else
                        {
                            target = LicenseDialogWebLinkTarget.GotoWebShop;
                            return GetString(DesignTrialNotExpiredBodyShop);
                        }
                    case ActivationState.ProductExpired:
                        target = LicenseDialogWebLinkTarget.GotoLicenseRenewal;
                        return GetString(DesignProductExpiredBody);
                    case ActivationState.ProductActivated:
                        // An activated product at design time returns its body without setting a
                        // link.
                        return GetString(DesignProductActivatedBody, product.Name);
                }
            }
            else
            {
                // No run-time branch sets target, so it stays None for every run-time state.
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
                        // ProductExpired is the only run-time body that does not take the product
                        // name.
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
        /// Turns a target from GetDialogBodyText into link text; None or any unlisted value throws,
        /// so a None target must not be passed in.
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
            }
            throw new InvalidOperationException();
        }

        public static string GetDialogDetailInfo(Product product, bool isRuntime, ActivationState licenseState,
            DateTime? buildDate,
            string machineName, string serialKey)
        {
            // Breaks lines with Environment.NewLine; the overload below takes any separator.
            return GetDialogDetailInfo(product, isRuntime, licenseState, buildDate, machineName, serialKey, Environment.NewLine);
        }

        public static string GetDialogDetailInfo(Product product, bool isRuntime, ActivationState licenseState,
            DateTime? buildDate,
            string machineName, string serialKey, string newLine)
        {
            // Every result starts with the assembly name and version lines; each appended line
            // ends with newLine, so the text also ends with a break.
            StringBuilder builder = new StringBuilder();
            // The assembly comes from the product object's runtime type, and GetAssemblyName keeps
            // only its simple name.
            builder.Append(GetString(RunBodyDetailAssembly, GetAssemblyName(product.GetType().Assembly)));
            builder.Append(newLine);
            builder.Append(GetString(RunBodyDetailAssemblyVersion, product.Version));
            builder.Append(newLine);

            // The machine, build date and key lines appear only when the state is neither
            // NoLicense nor InvalidLicense.
            if (licenseState != ActivationState.NoLicense && licenseState != ActivationState.InvalidLicense)
            {
                if (!string.IsNullOrEmpty(machineName))
                {
                    builder.Append(GetString(RunBodyDetailBuildMachine, machineName));
                    builder.Append(newLine);
                }

                // DateTime.MinValue counts as no date, the same as null; dates print as yyyy-MM-dd
                // in the invariant culture, so the output does not depend on the user's locale.
                if (buildDate != null && buildDate != DateTime.MinValue)
                {
                    builder.Append(GetString(RunBodyDetailBuildDate, buildDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
                    builder.Append(newLine);
                }

                // ProductExpired is not listed, so an expired product shows the machine and date
                // lines but never the key.
                switch (licenseState)
                {
                    case ActivationState.TrialActivated:
                    case ActivationState.TrialExpired:
                    case ActivationState.ProductActivated:
                        if (!string.IsNullOrEmpty(serialKey))
                        {
                            builder.Append(GetString(RunBodyDetailProductKey, FormatSerialKey(serialKey)));
                            builder.Append(newLine);
                        }
                        break;
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Returns the first AssemblyFileVersionAttribute value if one exists, else the assembly
        /// version; a null assembly or a SecurityException while reading the name yields an empty
        /// string.
        /// </summary>
        internal static string GetAssemblyFileVersion(Assembly assembly)
        {
            if (assembly != null)
            {
                object[] attrs = assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), true);
                if (attrs.Length > 0)
                {
                    AssemblyFileVersionAttribute attr = attrs[0] as AssemblyFileVersionAttribute;
                    if (attr != null)
                    {
                        return attr.Version;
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
            // FullName has the form "Name, Version=..., Culture=..., PublicKeyToken=...", so the
            // part before the first comma is the simple name.
            string name = assembly.FullName;
            string[] cols = name.Split(new char[] { ',' });
            return cols[0];
        }

        /// <summary>
        /// Splits the key into groups of four characters joined by hyphens, so the 10-character key
        /// ABCDEFGHIJ becomes ABCD-EFGH-IJ; null or empty input gives an empty string.
        /// </summary>
        internal static string FormatSerialKey(string productKey)
        {
            if (string.IsNullOrEmpty(productKey))
            {
                return string.Empty;
            }

            List<string> cols = new List<string>();
            for (int i = 0; i < productKey.Length; i += 4)
            {
                // Math.Min shortens the last group instead of reading past the end: at i = 8 of 10
                // characters it takes 2.
                cols.Add(productKey.Substring(i, Math.Min(4, productKey.Length - i)));
            }

            return string.Join("-", cols);
        }

        public static string GetErrorCodeMessage(int errorCode)
        {
            // The code has a fixed prefix of 1 padded to two digits and errorCode padded to at
            // least three, so errorCode 7 gives 01-007 and 1234 gives 01-1234; this code then
            // fills the ErrorCodeMessage text.
            return GetString(ErrorCodeMessage, string.Format(CultureInfo.InvariantCulture, "{0:D2}-{1:D3}", 1, errorCode));
        }
    }
}
