using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.CodeDom.Compiler;
using System.Resources;

namespace GrapeCity.Common.Resources
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal static class LicenseResource
    {
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("GrapeCity.Common.Resources.LicenseResource", typeof(LicenseResource).Assembly);
                }
                return resourceMan;
            }
            set
            {
                // ignore string compare
#pragma warning disable CA1307
                if ((resourceMan == null || string.Compare(resourceMan.BaseName, value.BaseName, true) != 0))
                {
                    resourceMan = value;
                }
#pragma warning restore CA1307
            }
        }

        private static System.Globalization.CultureInfo resourceCulture;
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        internal static MemoryStream ErrorIcon
        {
            get
            {
                return ((MemoryStream)(ResourceManager.GetObject("error", resourceCulture)));
            }
        }

        internal static MemoryStream InfoIcon
        {
            get
            {
                return ((MemoryStream)(ResourceManager.GetObject("info", resourceCulture)));
            }
        }

        internal static MemoryStream WarningIcon
        {
            get
            {
                return ((MemoryStream)(ResourceManager.GetObject("warning", resourceCulture)));
            }
        }

        internal static MemoryStream GrapeCityIcon
        {
            get
            {
                return ((MemoryStream)(ResourceManager.GetObject("GrapeCity", resourceCulture)));
            }
        }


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
        private static string GetString(string name) => ResourceManager.GetString(name, Culture);
        private static string GetString(string name, params object[] args) => string.Format(CultureInfo.CurrentCulture, ResourceManager.GetString(name, Culture), args);

        public static LicenseDialogKind GetDialogKind(ActivationState state)
        {
            switch (state)
            {
                case ActivationState.NoLicense:
                case ActivationState.InvalidLicense:
                default:
                    return LicenseDialogKind.Error;

                case ActivationState.TrialExpired:
                case ActivationState.ProductExpired:
                    return LicenseDialogKind.Warning;

                case ActivationState.TrialActivated:
                case ActivationState.ProductActivated:
                    return LicenseDialogKind.Info;
            }
        }

        public static string GetDialogTitle() => GetString(DialogText);

        public static string GetDialogOKButtonText() => GetString(OKButtonText);

        public static string GetDialogAboutButtonText() => GetDialogAboutButtonText('&');

        public static string GetDialogAboutButtonText(char accessKeyPrefix) => GetString(AboutButtonText, accessKeyPrefix);

        public static string GetDialogDetailHeaderText() => GetString(RunBodyDetailHeader);

        public static string GetDialogHeaderText(Product product, bool isRuntime, ActivationState licenseState, int leftDays) => GetDialogHeaderText(product, isRuntime, licenseState, leftDays, Environment.NewLine);

        public static string GetDialogHeaderText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, string newLine)
        {
            if (isRuntime)
            {
                // For Runtime
                return licenseState switch
                {
                    ActivationState.NoLicense => GetString(RunNotExistHeader, product.Name, newLine),
                    ActivationState.TrialExpired => GetString(RunTrialExpiredHeader, newLine),
                    ActivationState.TrialActivated => GetString(RunTrialNotExpiredHeader, newLine, leftDays),
                    ActivationState.ProductExpired => GetString(RunProductExpiredHeader, product.Name),
                    ActivationState.ProductActivated => GetString(RunProductActivatedHeader, product.Name),
                    _ => GetString(RunInvalidHeader, product.Name, newLine),// 情報取得失敗 or ライセンスキーが無効
                };
            }
            else
            {
                // For Design
                return licenseState switch
                {
                    ActivationState.NoLicense => GetString(DesignNotExistHeader, product.Name, newLine),
                    ActivationState.TrialExpired => GetString(DesignTrialExpiredHeader, product.Name, newLine),
                    ActivationState.TrialActivated => GetString(DesignTrialNotExpiredHeader, product.Name, newLine, leftDays),
                    ActivationState.ProductExpired => GetString(DesignProductExpiredHeader, product.Name),
                    ActivationState.ProductActivated => GetString(DesignProductActivatedHeader, product.Name),
                    _ => GetString(DesignInvalidHeader, product.Name, newLine),// 情報取得失敗 or ライセンスキーが無効
                };
            }
        }

        public static string GetDialogBodyText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, out LicenseDialogWebLinkTarget target)
            => GetDialogBodyText(product, isRuntime, licenseState, leftDays, Environment.NewLine, out target);

        public static string GetDialogBodyText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, string newLine, out LicenseDialogWebLinkTarget target)
        {
            target = LicenseDialogWebLinkTarget.None;

            if (isRuntime)
            {
                // For Runtime
                return licenseState switch
                {
                    ActivationState.NoLicense => GetString(RunNotExistBody, product.Name),
                    ActivationState.TrialExpired => GetString(RunTrialExpiredBody, product.Name),
                    ActivationState.TrialActivated => GetString(RunTrialNotExpiredBody, product.Name),
                    ActivationState.ProductExpired => GetString(RunProductExpiredBody),
                    ActivationState.ProductActivated => GetString(RunProductActivatedBody, product.Name),
                    _ => GetString(RunInvalidBody, product.Name),// 情報取得失敗 or ライセンスキーが無効
                };
            }
            else
            {
                // For Design
                switch (licenseState)
                {
                    case ActivationState.NoLicense:
                        target = LicenseDialogWebLinkTarget.GotoHowToActivate;
                        return GetString(DesignNotExistBody);
                    case ActivationState.TrialExpired:
                        target = LicenseDialogWebLinkTarget.GotoWebShop;
                        return GetString(DesignTrialExpiredBody, newLine, newLine, newLine);
                    case ActivationState.TrialActivated:
                        {
                            if (leftDays > 3)
                            {
                                var currentDateTime = DateTime.Now;
                                switch (new Random(currentDateTime.Second).Next(0, 2))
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
                        }
                    case ActivationState.ProductExpired:
                        target = LicenseDialogWebLinkTarget.GotoLicenseRenewal;
                        return GetString(DesignProductExpiredBody);
                    case ActivationState.ProductActivated:
                        return GetString(DesignProductActivatedBody, product.Name);
                    default: // 情報取得失敗 or ライセンスキーが無効
                        target = LicenseDialogWebLinkTarget.GotoHowToActivate;
                        return GetString(DesignInvalidBody);
                }
            }
        }

        public static string GetDialogActivateLinkText() => GetString(DesignLinkRunActivateTool);

        public static string GetDialogWebLinkText(LicenseDialogWebLinkTarget target)
        {
            switch (target)
            {
                case LicenseDialogWebLinkTarget.GotoWebFAQ: return GetString(DesignLinkFAQ);
                case LicenseDialogWebLinkTarget.GotoWebActivation: return GetString(DesignLinkActivation);
                case LicenseDialogWebLinkTarget.GotoWebShop: return GetString(DesignLinkShop);
                case LicenseDialogWebLinkTarget.GotoHowToActivate: return GetString(DesignLinkHowToActivate);
                case LicenseDialogWebLinkTarget.GotoLicenseRenewal: return GetString(DesignLinkLicenseRenewal);
                default: throw new InvalidOperationException();
            }
        }

        public static string GetDialogDetailInfo(Product product, bool isRuntime, ActivationState licenseState, DateTime? buildDate, string machineName, string serialKey)
            => GetDialogDetailInfo(product, isRuntime, licenseState, buildDate, machineName, serialKey, Environment.NewLine);

        public static string GetDialogDetailInfo(Product product, bool isRuntime, ActivationState licenseState, DateTime? buildDate, string machineName, string serialKey, string newLine)
        {
            var builder = new StringBuilder();

            // Assembly Name
            builder.Append(GetString(RunBodyDetailAssembly, GetAssemblyName(product.GetType().Assembly)));
            builder.Append(newLine);

            // Assembly Version
            builder.Append(GetString(RunBodyDetailAssemblyVersion, product.Version));
            builder.Append(newLine);

            if (licenseState != default(ActivationState)
                && licenseState != ActivationState.InvalidLicense)
            {
                // Build Number of Product
                if (!string.IsNullOrEmpty(machineName))
                {
                    builder.Append(GetString(RunBodyDetailBuildMachine, machineName));
                    builder.Append(newLine);
                }

                if (buildDate != null && buildDate.Value != DateTime.MinValue)
                {
                    builder.Append(GetString(RunBodyDetailBuildDate, buildDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
                    builder.Append(newLine);
                }

                // Product Key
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


        internal static string GetAssemblyFileVersion(Assembly assembly)
        {
            if (assembly != null)
            {
                object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), true);
                if (attributes.Length != 0)
                {
                    var att = attributes[0] as AssemblyFileVersionAttribute;
                    if (att != null)
                        return att.Version;
                }
                try
                {
                    return assembly.GetName().Version.ToString();
                }
                catch (System.Security.SecurityException)
                {
                    // ここでキャッチしないと、UIデザイナに認識されないシステムDLLがある場合にエラーになる。
                }
            }
            return string.Empty;
        }

        internal static string GetAssemblyName(Assembly assembly) => assembly.FullName.Split(',')[0];

        internal static string FormatSerialKey(string productKey)
        {
            if (string.IsNullOrEmpty(productKey))
                return string.Empty;

            var datas = new List<string>();
            for (int ptr = 0; ptr < productKey.Length; ptr += 4)
                datas.Add(productKey.Substring(ptr, Math.Min(4, productKey.Length - ptr)));
            return string.Join("-", datas);
        }

        public static string GetErrorCodeMessage(int errorCode) => GetString(ErrorCodeMessage, string.Format(CultureInfo.InvariantCulture, "{0:D2}-{1:D3}", 1, errorCode));
    }
}
