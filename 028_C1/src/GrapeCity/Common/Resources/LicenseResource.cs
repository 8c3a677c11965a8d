/*
 * Looks up localized text and icon streams for a license notice dialog and fills them with the
 * product name, line breaks, remaining days and build details. Callers pass an activation state
 * and a design-time or run-time flag, and the header and body methods each pick one resource key
 * for that pair. The design-time body method also reports which web link the dialog should offer,
 * and GetDialogWebLinkText then supplies that link's caption. Every lookup goes through one lazily
 * created ResourceManager and the optional Culture, so setting either changes all later text and
 * icon results.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Globalization;

namespace GrapeCity.Common.Resources
{
    internal static class LicenseResource
    {
        /// <summary>
        /// Culture used by every string and icon lookup; while it is null, ResourceManager falls
        /// back to the current UI culture.
        /// </summary>
        private static System.Globalization.CultureInfo resourceCulture;
        /// <summary>
        /// Shared by all lookups; created on first read of ResourceManager unless the setter has
        /// already assigned one.
        /// </summary>
        private static ResourceManager resourceMan;

        // Contant values
        private const string DialogText = "DialogText";
        private const string OKButtonText = "OKButtonText";
        private const string AboutButtonText = "AboutButtonText";
        // Design
        private const string DesignNotExistHeader = "DesignNotExistHeader";
        /// <summary>
        /// Each key constant's value equals its name and must match an entry in the resource table;
        /// a missing entry makes GetString return null, and the formatting overload then throws on
        /// the null format.
        /// </summary>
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
        // Runtime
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
        // Run Detail
        private const string RunBodyDetailHeader = "RunBodyDetailHeader";
        private const string RunBodyDetailAssembly = "RunBodyDetailAssembly";
        private const string RunBodyDetailAssemblyVersion = "RunBodyDetailAssemblyVersion";
        private const string RunBodyDetailBuildDate = "RunBodyDetailBuildDate";
        private const string RunBodyDetailBuildMachine = "RunBodyDetailBuildMachine";
        private const string RunBodyDetailProductKey = "RunBodyDetailProductKey";
        private const string ErrorCodeMessage = "ErrorCodeMessage";

        // Exception
        private const string Exception_NoLicense = "Exception_NoLicense";
        private const string Exception_LicenseNotExist = "Exception_LicenseNotExist";
        private const string Exception_LicenseInvalid = "Exception_LicenseInvalid";
        private const string Exception_LicenseExpired = "Exception_LicenseExpired";

        /// <summary>
        /// Base Resource Manager of the LicenseResource
        /// </summary>
        internal static ResourceManager ResourceManager
        {
            // Builds the manager on first use from this type, so resources are read from the entry
            // named after LicenseResource in this assembly.
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new System.Resources.ResourceManager(typeof(LicenseResource));
                }
                return resourceMan;
            }
            set
            {
                // A new manager replaces the current one only when none exists or the base names
                // differ ignoring case, so assigning one with the same base name keeps the
                // existing instance; null is accepted only while no manager exists yet.
                if ((resourceMan == null || string.Compare(resourceMan.BaseName, value.BaseName, true) != 0))
                {
                    resourceMan = value;
                }
            }
        }

        /// <summary>
        /// Globalization culture of the LicenseResource
        /// </summary>
        internal static System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            // Affects every later string and icon lookup, because the icon properties read the
            // same field.
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Each icon is cast from the resource object, so a missing entry yields null and an entry
        /// of another type throws InvalidCastException.
        /// </summary>
        internal static MemoryStream ErrorIcon { get { return (MemoryStream)ResourceManager.GetObject("error", resourceCulture); } }
        internal static MemoryStream InfoIcon { get { return (MemoryStream)ResourceManager.GetObject("info", resourceCulture); } }
        internal static MemoryStream WarningIcon { get { return (MemoryStream)ResourceManager.GetObject("warning", resourceCulture); } }
        internal static MemoryStream GrapeCityIcon { get { return (MemoryStream)ResourceManager.GetObject("GrapeCity", resourceCulture); } }

        /// <summary>
        /// Returns the raw resource text, or null when the key has no entry.
        /// </summary>
        private static string GetString(string name)
        {
            return ResourceManager.GetString(name, Culture);
        }

        /// <summary>
        /// The resource text is a composite format whose placeholders take args in order; the
        /// lookup uses Culture, but numbers such as leftDays are formatted with the current
        /// culture.
        /// </summary>
        private static string GetString(string name, params object[] args)
        {
            var format = ResourceManager.GetString(name, Culture);
            return string.Format(CultureInfo.CurrentCulture, format, args);
        }

        /// <summary>
        /// Maps a state to the dialog's icon kind; any unlisted state value falls back to Error, as
        /// missing and invalid licenses do.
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
        /// '&amp;' is the Windows Forms mnemonic prefix, so the letter after it in the caption
        /// becomes the access key.
        /// </summary>
        public static string GetDialogAboutButtonText()
        {
            return GetDialogAboutButtonText('&');
        }

        /// <summary>
        /// The prefix is passed as the first format argument, so callers whose text host uses
        /// another mnemonic character pass it here.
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
        /// Uses Environment.NewLine wherever the header text needs a line break.
        /// </summary>
        public static string GetDialogHeaderText(Product product, bool isRuntime, ActivationState licenseState, int leftDays)
        {
            return GetDialogHeaderText(product, isRuntime, licenseState, leftDays, Environment.NewLine);
        }

        /// <summary>
        /// Argument order is significant because each resource binds placeholders by position:
        /// design-time missing, invalid and trial headers take the product name as {0} and the line
        /// break as {1}, with days left as {2} for an active trial.
        /// </summary>
        public static string GetDialogHeaderText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, string newLine)
        {
            if (!isRuntime)
            {
                switch (licenseState)
                {
                    case ActivationState.NoLicense:
                        return GetString(DesignNotExistHeader, product.Name, newLine);
                    case ActivationState.InvalidLicense:
                    // Unknown states share the invalid-license text, so the switch returns on
                    // every path.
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
            else
            {
                // Run-time expired and activated headers take only the product name, while missing
                // and invalid ones also take the line break as {1}.
                switch (licenseState)
                {
                    case ActivationState.NoLicense:
                        return GetString(RunNotExistHeader, product.Name, newLine);
                    case ActivationState.InvalidLicense:
                    default:
                        return GetString(RunInvalidHeader, product.Name, newLine);
                    // no  product name.
                    case ActivationState.TrialExpired:
                        return GetString(RunTrialExpiredHeader, newLine);
                    case ActivationState.TrialActivated:
                        // Days left bind to {1} here, not {2} as in the design-time trial header,
                        // because the product name is omitted.
                        return GetString(RunTrialNotExpiredHeader, newLine, leftDays);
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
        /// target starts as None so every return path leaves it set; the run-time branch and a
        /// design-time activated product never change it, so no link is shown for them.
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
                    case ActivationState.InvalidLicense:
                    default:
                        target = LicenseDialogWebLinkTarget.GotoHowToActivate;
                        return GetString(DesignInvalidBody);
                    case ActivationState.TrialExpired:
                        target = LicenseDialogWebLinkTarget.GotoWebShop;
                        // The same line break is passed three times to fill three placeholders in
                        // the expired-trial text.
                        return GetString(DesignTrialExpiredBody, newLine, newLine, newLine);
                    case ActivationState.TrialActivated:
                        // With more than three days left the body is either the FAQ or the
                        // activation text; at three or fewer, including zero or negative values,
                        // it falls through to the shop text and link.
                        if (leftDays > 3)
                        {
                            var current = DateTime.Now;
                            // The generator is seeded with the current second, so calls within the
                            // same second, or at the same second of different minutes, make the
                            // same choice.
                            int seed = current.Second;
                            var rd = new Random(seed);
                            // Next(0, 2) returns only 0 or 1, so the two cases cover every result
                            // and the default shares the activation text.
                            switch (rd.Next(0, 2))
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
                }
            }
            else
            {
                // Run-time bodies never set a link target, so target stays None for all of them.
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
        }

        public static string GetDialogActivateLinkText()
        {
            return GetString(DesignLinkRunActivateTool);
        }

        /// <summary>
        /// Returns the caption for the target chosen by GetDialogBodyText; None or any unlisted
        /// value throws InvalidOperationException, so callers must check for None before asking.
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

        public static string GetDialogDetailInfo(Product product, bool isRuntime, ActivationState licenseState, DateTime? buildDate, string machineName, string serialKey)
        {
            return GetDialogDetailInfo(product, isRuntime, licenseState, buildDate, machineName, serialKey, Environment.NewLine);
        }

        /// <summary>
        /// Every appended line is followed by newLine, including the last. The assembly is taken
        /// from the runtime type of product, not from this class, so a subclass in another assembly
        /// reports that assembly's name.
        /// </summary>
        public static string GetDialogDetailInfo(Product product, bool isRuntime, ActivationState licenseState, DateTime? buildDate, string machineName, string serialKey, string newLine)
        {
            var detailInfo = new System.Text.StringBuilder();
            // Assembly
            detailInfo.Append(GetString(RunBodyDetailAssembly, GetAssemblyName(product.GetType().Assembly)));
            detailInfo.Append(newLine);
            // Assembly Version
            detailInfo.Append(GetString(RunBodyDetailAssemblyVersion, product.Version));
            detailInfo.Append(newLine);

            // For a missing or invalid license only the name and version lines are written;
            // machine, date and key lines are added for the other states when their values are
            // present.
            if (licenseState != ActivationState.NoLicense && licenseState != ActivationState.InvalidLicense)
            {
                // Machine Name
                if (!string.IsNullOrEmpty(machineName))
                {
                    detailInfo.Append(GetString(RunBodyDetailBuildMachine, machineName));
                    detailInfo.Append(newLine);
                }
                // build date
                if (buildDate != null && buildDate != DateTime.MinValue)
                {
                    detailInfo.Append(GetString(RunBodyDetailBuildDate, buildDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
                    detailInfo.Append(newLine);
                }
                // Serial Key
                if (licenseState == ActivationState.TrialActivated || licenseState == ActivationState.TrialExpired || licenseState == ActivationState.ProductActivated)
                {
                    if (!string.IsNullOrEmpty(serialKey))
                    {
                        detailInfo.Append(GetString(RunBodyDetailProductKey, FormatSerialKey(serialKey)));
                        detailInfo.Append(newLine);
                    }
                }
            }
            return detailInfo.ToString();
        }
        /// <summary>
        /// Prefers the file version attribute; otherwise it reads the version from the assembly
        /// name and returns an empty string when assembly is null or reading the name throws
        /// SecurityException.
        /// </summary>
        internal static string GetAssemblyFileVersion(System.Reflection.Assembly assembly)
        {
            if (assembly != null)
            {
                var attributes = assembly.GetCustomAttributes(typeof(System.Reflection.AssemblyFileVersionAttribute), true);
                if (attributes.Length != 0)
                {
                    var av = attributes[0] as System.Reflection.AssemblyFileVersionAttribute;
                    if (av != null)
                    {
                        return av.Version;
                    }
                }

                try
                {
                    var name = assembly.GetName();

                    return name.Version.ToString();
                }
                catch (System.Security.SecurityException)
                {
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Keeps the text before the first comma of the full name, so "Name, Culture=neutral,
        /// PublicKeyToken=null" gives "Name"; a null assembly throws.
        /// </summary>
        internal static string GetAssemblyName(System.Reflection.Assembly assembly)
        {
            return assembly.FullName.Split(',')[0];
        }

        /// <summary>
        /// Splits the key into groups of four characters joined by hyphens, with a shorter last
        /// group: "ABCDEFGHIJ" becomes "ABCD-EFGH-IJ", and null or empty input gives an empty
        /// string.
        /// </summary>
        internal static string FormatSerialKey(string productKey)
        {
            if (string.IsNullOrEmpty(productKey))
            {
                return string.Empty;
            }
            var components = new List<string>();
            for (var i = 0; i < productKey.Length; i += 4)
            {
                // Math.Min keeps the final Substring inside the string when the length is not a
                // multiple of four.
                components.Add(
                    productKey.Substring(i, Math.Min(4, productKey.Length - i)));
            }
            return string.Join(@"-", components);
        }

        /// <summary>
        /// Builds the code as "01-" plus the number padded to at least three digits, so 7 gives
        /// "01-007" while 1234 gives "01-1234", then inserts it into the resource message; the
        /// invariant culture keeps the digits locale-independent.
        /// </summary>
        public static string GetErrorCodeMessage(int errorCode)
        {
            return GetString(ErrorCodeMessage, string.Format(CultureInfo.InvariantCulture, "{0:D2}-{1:D3}", 1, errorCode));
        }

    }
}
