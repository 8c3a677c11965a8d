/*
 * Turns a product's activation state into the localized texts, icons and web-link targets of the
 * license dialog. Every string and image is read through one lazily created ResourceManager, and
 * the shared Culture setting applies to all lookups. Callers pick the dialog kind with
 * GetDialogKind, then fetch the header and body texts for either design time or run time. The body
 * call also reports which web link to show, and that target is what GetDialogWebLinkText turns
 * into a caption. The detail block always lists the assembly name and version. For states other
 * than a missing or invalid license it adds the build machine, the build date and, in some states,
 * a dash-grouped serial key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Reflection;
using System.Text;

namespace GrapeCity.Common.Resources
{
    /// <summary>
    /// Provides the localized texts and icons of the license dialog.
    /// </summary>
    internal static class LicenseResource
    {
        /// <summary>
        /// Culture for every string and icon lookup. It starts null, and a null culture makes
        /// ResourceManager use the current thread's UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// Cached manager, built on the first read of ResourceManager from the resources named
        /// after this class. Its setter can replace it.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Each constant below is a resource key whose value equals its own name. The Design and
        /// Run prefixes separate texts shown at design time from those shown at run time.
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

        /// <summary>
        /// Keys for link captions. This one is read by GetDialogActivateLinkText; the rest are
        /// chosen by GetDialogWebLinkText from the target that GetDialogBodyText reports.
        /// </summary>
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
        /// Keys for the detail block: its header is read by GetDialogDetailHeaderText, and the line
        /// texts are assembled by GetDialogDetailInfo.
        /// </summary>
        private const string RunBodyDetailHeader = "RunBodyDetailHeader";

        private const string RunBodyDetailAssembly = "RunBodyDetailAssembly";

        private const string RunBodyDetailAssemblyVersion = "RunBodyDetailAssemblyVersion";

        private const string RunBodyDetailBuildDate = "RunBodyDetailBuildDate";

        private const string RunBodyDetailBuildMachine = "RunBodyDetailBuildMachine";

        private const string RunBodyDetailProductKey = "RunBodyDetailProductKey";

        /// <summary>
        /// Read by GetErrorCodeMessage, with the formatted code as its only argument.
        /// </summary>
        private const string ErrorCodeMessage = "ErrorCodeMessage";

        private const string Exception_NoLicense = "Exception_NoLicense";

        private const string Exception_LicenseNotExist = "Exception_LicenseNotExist";

        private const string Exception_LicenseInvalid = "Exception_LicenseInvalid";

        private const string Exception_LicenseExpired = "Exception_LicenseExpired";

        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // Created lazily on first access; later reads return the same instance until the
                // setter replaces it.
                if ((resourceMan == null))
                {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager(typeof(LicenseResource));
                    resourceMan = temp;
                }
                return resourceMan;
            }
            set
            {
                // A new manager is stored only when none exists yet or its BaseName differs
                // ignoring case. Assigning a manager for the same resources therefore keeps the
                // cached one.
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
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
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
        ///   Looks up a localized resource of type System.IO.MemoryStream.
        /// </summary>
        internal static System.IO.MemoryStream ErrorIcon
        {
            get
            {
                // GetObject returns null for a missing resource, and casting null succeeds, so a
                // missing icon yields null rather than an exception. The other icon properties
                // work the same way.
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
                return ((System.IO.MemoryStream)(ResourceManager.GetObject("GrapeCity", resourceCulture)));
            }
        }

        /// <summary>
        /// Looks up a localized string.
        /// </summary>
        private static string GetString(string name)
        {
            // Reads the shared Culture; when it is null the lookup uses the current UI culture.
            return ResourceManager.GetString(name, Culture);
        }

        /// <summary>
        /// Looks up a localized string and formats it with the given arguments.
        /// </summary>
        private static string GetString(string name, params object[] args)
        {
            string text = ResourceManager.GetString(name, Culture);
            // The text is chosen by Culture, but numbers in args are formatted by the thread's
            // CurrentCulture, which can differ. A missing key gives null text, on which
            // string.Format throws ArgumentNullException.
            return string.Format(CultureInfo.CurrentCulture, text, args);
        }

        /// <summary>
        /// Gets the kind of dialog to show for the given activation state.
        /// </summary>
        public static LicenseDialogKind GetDialogKind(ActivationState state)
        {
            // Missing or invalid licenses map to an error dialog, expired ones to a warning and
            // active ones to information. Any other value also falls back to Error.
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
                default:
                    return LicenseDialogKind.Error;
            }
        }

        /// <summary>
        /// Gets the dialog title.
        /// </summary>
        public static string GetDialogTitle()
        {
            return GetString(DialogText);
        }

        /// <summary>
        /// Gets the text of the OK button.
        /// </summary>
        public static string GetDialogOKButtonText()
        {
            return GetString(OKButtonText);
        }

        /// <summary>
        /// Gets the text of the About button.
        /// </summary>
        public static string GetDialogAboutButtonText()
        {
            // Passes '&', the Windows Forms access-key marker, as the first format argument of the
            // caption.
            return GetDialogAboutButtonText('&');
        }

        /// <summary>
        /// Gets the text of the About button using the given access key prefix.
        /// </summary>
        public static string GetDialogAboutButtonText(char accessKeyPrefix)
        {
            return GetString(AboutButtonText, accessKeyPrefix);
        }

        /// <summary>
        /// Gets the header text of the detail section.
        /// </summary>
        public static string GetDialogDetailHeaderText()
        {
            return GetString(RunBodyDetailHeader);
        }

        /// <summary>
        /// Gets the header text of the dialog.
        /// </summary>
        public static string GetDialogHeaderText(Product product, bool isRuntime, ActivationState licenseState, int leftDays)
        {
            // Uses Environment.NewLine as the line break inserted into the formatted text.
            return GetDialogHeaderText(product, isRuntime, licenseState, leftDays, Environment.NewLine);
        }

        /// <summary>
        /// Gets the header text of the dialog.
        /// </summary>
        public static string GetDialogHeaderText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, string newLine)
        {
            // Design-time headers: the product name is argument 0 and the line break argument 1
            // where the key uses one. The active-trial header adds leftDays as argument 2.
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
            // Run-time headers: the two trial states omit the product name, so newLine becomes
            // argument 0 and leftDays argument 1.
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
                    // Covers InvalidLicense and any state not listed above.
                    return GetString(RunInvalidHeader, product.Name, newLine );

            }
        }

        /// <summary>
        /// Gets the body text of the dialog and the target of its web link.
        /// </summary>
        public static string GetDialogBodyText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, out LicenseDialogWebLinkTarget target)
        {
            // Uses Environment.NewLine as the line break for the body text.
            return GetDialogBodyText(product, isRuntime, licenseState, leftDays, Environment.NewLine, out target);
        }

        /// <summary>
        /// Gets the body text of the dialog and the target of its web link.
        /// </summary>
        public static string GetDialogBodyText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, string newLine, out LicenseDialogWebLinkTarget target)
        {
            // Starts as None. Only design-time states other than ProductActivated replace it, so
            // run-time bodies never carry a web link.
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
                        // The expired-trial text receives the same line break three times, as
                        // arguments 0 to 2.
                        return GetString(DesignTrialExpiredBody, newLine, newLine, newLine);
                    case ActivationState.TrialActivated:
                        // With more than three days left, the text is picked at random between the
                        // FAQ and activation variants. With three days or fewer, including zero or
                        // negative counts, the shop text is shown with a shop link.
                        if (leftDays > 3)
                        {
                            DateTime now = DateTime.Now;
                            // The generator is seeded with the current second, so calls within the
                            // same second pick the same variant. Next(0, 2) returns 0 or 1.
                            int num = new Random(now.Second).Next(0, 2);
                            if (num != 0)
                            {
                                if (num == 1)
                                {
                                    target = LicenseDialogWebLinkTarget.GotoWebActivation;
                                    return GetString(DesignTrialNotExpiredBodyActivation);
                                }
                            }
                            else
                            {
                                target = LicenseDialogWebLinkTarget.GotoWebFAQ;
                                return GetString(DesignTrialNotExpiredBodyFAQ);
                            }
                        }
                        else
                        {
                            target = LicenseDialogWebLinkTarget.GotoWebShop;
                        }
                        // Reached from the else branch above, with the shop target already set.
                        return GetString(DesignTrialNotExpiredBodyShop);
                    case ActivationState.ProductExpired:
                        target = LicenseDialogWebLinkTarget.GotoLicenseRenewal;
                        return GetString(DesignProductExpiredBody);
                    case ActivationState.ProductActivated:
                        return GetString(DesignProductActivatedBody, product.Name);
                    default:
                        // Covers InvalidLicense and any unlisted state, pointing to the activation
                        // how-to.
                        target = LicenseDialogWebLinkTarget.GotoHowToActivate;
                        return GetString(DesignInvalidBody);
                }
            }
            // Run-time bodies pass the product name as argument 0, except for the expired-product
            // text, which takes no arguments.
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
        /// Gets the text of the link that runs the activation tool.
        /// </summary>
        public static string GetDialogActivateLinkText()
        {
            return GetString(DesignLinkRunActivateTool);
        }

        /// <summary>
        /// Gets the text of the web link for the given target.
        /// </summary>
        public static string GetDialogWebLinkText(LicenseDialogWebLinkTarget target)
        {
            // Each target except None has a caption. None, or any other value, throws
            // InvalidOperationException, so callers must check the target from GetDialogBodyText
            // first.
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
        /// Gets the detail information shown in the dialog.
        /// </summary>
        public static string GetDialogDetailInfo(Product product, bool isRuntime, ActivationState licenseState, DateTime? buildDate, string machineName, string serialKey)
        {
            // Uses Environment.NewLine between the detail lines.
            return GetDialogDetailInfo(product, isRuntime, licenseState, buildDate, machineName, serialKey, Environment.NewLine);
        }

        /// <summary>
        /// Gets the detail information shown in the dialog.
        /// </summary>
        public static string GetDialogDetailInfo(Product product, bool isRuntime, ActivationState licenseState, DateTime? buildDate, string machineName, string serialKey, string newLine)
        {
            StringBuilder stringBuilder = new StringBuilder();
            // The first two lines always appear: the simple name of the assembly that defines the
            // product's concrete type, and product.Version.
            stringBuilder.Append(GetString(RunBodyDetailAssembly, GetAssemblyName(product.GetType().Assembly)));
            stringBuilder.Append(newLine);
            stringBuilder.Append(GetString(RunBodyDetailAssemblyVersion, product.Version));
            stringBuilder.Append(newLine);
            // Build machine, build date and serial key are added only for states other than
            // NoLicense and InvalidLicense, and each only when its value is present.
            if (licenseState != ActivationState.NoLicense && licenseState != ActivationState.InvalidLicense)
            {
                if (!string.IsNullOrEmpty(machineName))
                {
                    stringBuilder.Append(GetString(RunBodyDetailBuildMachine, machineName));
                    stringBuilder.Append(newLine);
                }
                // A null date or DateTime.MinValue counts as unknown and is skipped. Otherwise the
                // date is written as year-month-day with invariant digits, whatever the current
                // culture.
                if (buildDate.HasValue && buildDate != DateTime.MinValue)
                {
                    stringBuilder.Append(GetString(RunBodyDetailBuildDate, buildDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
                    stringBuilder.Append(newLine);
                }
                // The key is shown for both trial states and ProductActivated, but not for
                // ProductExpired. For example, a ten-character key appears as three dash-separated
                // groups.
                if ((licenseState == ActivationState.TrialActivated || licenseState == ActivationState.TrialExpired || licenseState == ActivationState.ProductActivated) && !string.IsNullOrEmpty(serialKey))
                {
                    stringBuilder.Append(GetString(RunBodyDetailProductKey, FormatSerialKey(serialKey)));
                    stringBuilder.Append(newLine);
                }
            }
            // Every line, including the last, ends with newLine, and the result is never empty
            // because the first two lines always appear.
            return stringBuilder.ToString();
        }

        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        internal static string GetAssemblyFileVersion(Assembly assembly)
        {
            // A null assembly gives an empty string.
            if (assembly != null)
            {
                // The first file-version attribute wins when present. Otherwise the version from
                // the assembly name is used, and a SecurityException while reading it leaves an
                // empty string.
                object[] customAttributes = assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), inherit: true);
                if (customAttributes.Length != 0)
                {
                    if (customAttributes[0] is AssemblyFileVersionAttribute assemblyFileVersionAttribute)
                    {
                        return assemblyFileVersionAttribute.Version;
                    }
                }
                try
                {
                    return assembly.GetName().Version.ToString();
                }
                catch (global::System.Security.SecurityException)
                {
                }
            }
            return string.Empty;
        }

        internal static string GetAssemblyName(Assembly assembly)
        {
            return assembly.FullName.Split(',')[0];
        }

        internal static string FormatSerialKey(string productKey)
        {
            // Null or empty keys give an empty string.
            if (string.IsNullOrEmpty(productKey))
            {
                return string.Empty;
            }
            List<string> list = new List<string>();
            // Cuts the key into groups of four, with the last group holding the remainder:
            // "ABCDEFGHIJ" becomes "ABCD-EFGH-IJ". Math.Min keeps each Substring within bounds.
            for (int i = 0; i < productKey.Length; i += 4)
            {
                list.Add(productKey.Substring(i, Math.Min(4, productKey.Length - i)));
            }
            return string.Join("-", list);
        }

        /// <summary>
        /// Gets the message for the given error code.
        /// </summary>
        public static string GetErrorCodeMessage(int errorCode)
        {
            // Builds the code with invariant digits as the fixed prefix 01 and the error code
            // padded to at least three digits. For example, 7 gives "01-007" and 1234 gives
            // "01-1234". That string is then the single argument of the ErrorCodeMessage text.
            return GetString(ErrorCodeMessage, string.Format(CultureInfo.InvariantCulture, "{0:D2}-{1:D3}", 1, errorCode));
        }
    }
}
