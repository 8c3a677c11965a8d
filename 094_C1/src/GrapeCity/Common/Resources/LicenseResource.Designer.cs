#pragma warning disable 1591

using System;

namespace GrapeCity.Common.Resources {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal static class LicenseResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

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
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GrapeCity.Common.Resources.LicenseResource", typeof(LicenseResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
            set {
                if ((resourceMan == null)
                            || (string.Compare(resourceMan.BaseName, value.BaseName, true) != 0)) {
                    resourceMan = value;
                }
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static System.IO.MemoryStream ErrorIcon {
            get {
                object obj = ResourceManager.GetObject("error", resourceCulture);
                return ((System.IO.MemoryStream)(obj));
            }
        }
        
        internal static System.IO.MemoryStream InfoIcon {
            get {
                object obj = ResourceManager.GetObject("info", resourceCulture);
                return ((System.IO.MemoryStream)(obj));
            }
        }
        
        internal static System.IO.MemoryStream WarningIcon {
            get {
                object obj = ResourceManager.GetObject("warning", resourceCulture);
                return ((System.IO.MemoryStream)(obj));
            }
        }
        
        internal static System.IO.MemoryStream GrapeCityIcon {
            get {
                object obj = ResourceManager.GetObject("GrapeCity", resourceCulture);
                return ((System.IO.MemoryStream)(obj));
            }
        }
        #region Helper methods

        private static string GetString(string name) {
            return LicenseResource.ResourceManager.GetString(name, LicenseResource.Culture);
        }

        private static string GetString(string name, params object[] args) {
            string str = LicenseResource.ResourceManager.GetString(name, LicenseResource.Culture);
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, str, args);
        }

        /// <summary>
        /// 获取License提示对话框图标类型
        /// </summary>
        public static LicenseDialogKind GetDialogKind(ActivationState state) {
            // 没有许可证：错误图标
            // 许可证无效：错误图标
            // 试用许可证：信息图标
            // 试用期已满：警告图标
            // 正式许可证：信息图标
            // 正式许可证已过期：警告图标
            switch (state) {
                case ActivationState.NoLicense:
                case ActivationState.InvalidLicense:
                    return LicenseDialogKind.Error;
                case ActivationState.TrialActivated:
                case ActivationState.ProductActivated:
                    return LicenseDialogKind.Info;
                case ActivationState.ProductExpired:
                    return LicenseDialogKind.Warning;
                case ActivationState.TrialExpired:
                    return LicenseDialogKind.Warning;
            }
            return LicenseDialogKind.Error;
        }

        /// <summary>
        /// 获取许可证提示对话框标题文字
        /// </summary>
        /// <remarks>该属性等同于 <see cref="System.Windows.Forms.Control.Text"/> </remarks>
        public static string GetDialogTitle() {
            return GetString(LicenseResource.DialogText);
        }

        /// <summary>
        /// 获取许可证提示对话框“确定”按钮文字
        /// </summary>
        /// <remarks>该属性等同于 <see cref="System.Windows.Forms.MessageBoxButtons.OK"/> 按钮的 <see cref="System.Windows.Forms.Control.Text"/> </remarks>
        public static string GetDialogOKButtonText() {
            return GetString(LicenseResource.OKButtonText);
        }

        /// <summary>
        /// 获取许可证提示对话框“关于”按钮文字
        /// </summary>
        public static string GetDialogAboutButtonText() {
            return GetDialogAboutButtonText('&');
        }
        /// <summary>
        /// 获取许可证提示对话框“关于”按钮文字
        /// </summary>
        public static string GetDialogAboutButtonText(char accessKeyPrefix) {
            return GetString(LicenseResource.AboutButtonText, accessKeyPrefix);
        }

        /// <summary>
        /// 获取许可证提示对话框“详细信息”栏目标题文字
        /// </summary>
        public static string GetDialogDetailHeaderText() {
            return GetString(LicenseResource.RunBodyDetailHeader);
        }

        /// <summary>
        /// 获取许可证提示对话框标题文字
        /// </summary>
        /// <param name="state">许可证状态</param>
        public static string GetDialogHeaderText(Product product, bool isRuntime, ActivationState licenseState, int leftDays) {
            return GetDialogHeaderText(product, isRuntime, licenseState, leftDays, Environment.NewLine);
        }
        /// <summary>
        /// 获取许可证提示对话框标题文字
        /// </summary>
        /// <param name="state">许可证状态</param>
        /// <param name="leftDays">试用许可证剩余天数，其余状态忽略</param>
        /// <param name="newLine">换行符</param>
        public static string GetDialogHeaderText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, string newLine) {
            if (isRuntime) {
                switch (licenseState) {
                    case ActivationState.NoLicense:
                        return GetString(LicenseResource.RunNotExistHeader, product.Name, newLine);
                    default:
                        return GetString(LicenseResource.RunInvalidHeader, product.Name, newLine);
                    case ActivationState.TrialExpired:
                        return GetString(LicenseResource.RunTrialExpiredHeader, newLine);
                    case ActivationState.TrialActivated:
                        return GetString(LicenseResource.RunTrialNotExpiredHeader, newLine, leftDays);
                    case ActivationState.ProductExpired:
                        return GetString(LicenseResource.RunProductExpiredHeader, product.Name);
                    case ActivationState.ProductActivated:
                        return GetString(LicenseResource.RunProductActivatedHeader, product.Name);
                }
            } else {
                switch (licenseState) {
                    case ActivationState.NoLicense:
                        return GetString(LicenseResource.DesignNotExistHeader, product.Name, newLine);
                    default:
                        return GetString(LicenseResource.DesignInvalidHeader, product.Name, newLine);
                    case ActivationState.TrialExpired:
                        return GetString(LicenseResource.DesignTrialExpiredHeader, product.Name, newLine);
                    case ActivationState.TrialActivated:
                        return GetString(LicenseResource.DesignTrialNotExpiredHeader, product.Name, newLine, leftDays);
                    case ActivationState.ProductExpired:
                        return GetString(LicenseResource.DesignProductExpiredHeader, product.Name);
                    case ActivationState.ProductActivated:
                        return GetString(LicenseResource.DesignProductActivatedHeader, product.Name);
                }
            }
        }

        /// <summary>
        /// 获取许可证提示对话框内容文字及超链类型
        /// </summary>
        /// <param name="state">许可证状态</param>
        public static string GetDialogBodyText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, out LicenseDialogWebLinkTarget target) {
            return GetDialogBodyText(product, isRuntime, licenseState, leftDays, Environment.NewLine, out target);
        }
        /// <summary>
        /// 获取许可证提示对话框内容文字及超链类型
        /// </summary>
        /// <param name="state">许可证状态</param>
        /// <param name="leftDays">试用许可证剩余天数，其余状态忽略</param>
        /// <param name="target">输出超链类型，若无超链则返回<see cref="LicenseDialogWebLinkTarget.None"/></param>
        /// <param name="newLine">换行符</param>
        public static string GetDialogBodyText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, string newLine, out LicenseDialogWebLinkTarget target) {
            target = LicenseDialogWebLinkTarget.None; // default
            if (isRuntime) {
                switch (licenseState) {
                    case ActivationState.NoLicense:
                        return GetString(LicenseResource.RunNotExistBody, product.Name);
                    default:
                        return GetString(LicenseResource.RunInvalidBody, product.Name);
                    case ActivationState.TrialExpired:
                        return GetString(LicenseResource.RunTrialExpiredBody, product.Name);
                    case ActivationState.TrialActivated:
                        return GetString(LicenseResource.RunTrialNotExpiredBody, product.Name);
                    case ActivationState.ProductExpired:
                        return GetString(LicenseResource.RunProductExpiredBody);
                    case ActivationState.ProductActivated:
                        return GetString(LicenseResource.RunProductActivatedBody, product.Name);
                }
            } else {
                switch (licenseState) {
                    case ActivationState.NoLicense:
                        target = LicenseDialogWebLinkTarget.GotoHowToActivate;
                        return GetString(LicenseResource.DesignNotExistBody);
                    default:
                        target = LicenseDialogWebLinkTarget.GotoHowToActivate;
                        return GetString(LicenseResource.DesignInvalidBody);
                    case ActivationState.TrialExpired:
                        target = LicenseDialogWebLinkTarget.GotoWebShop;
                        return GetString(LicenseResource.DesignTrialExpiredBody, newLine, newLine, newLine);
                    case ActivationState.TrialActivated:
                        if (leftDays > 3) {
                            DateTime now = DateTime.Now;
                            Random random = new Random(now.Second);
                            switch (random.Next(0, 2)) {
                                case 0:
                                    target = LicenseDialogWebLinkTarget.GotoWebFAQ;
                                    return GetString(LicenseResource.DesignTrialNotExpiredBodyFAQ);
                                case 1:
                                default:
                                    target = LicenseDialogWebLinkTarget.GotoWebActivation;
                                    return GetString(LicenseResource.DesignTrialNotExpiredBodyActivation);
                            }
                        } else {
                            target = LicenseDialogWebLinkTarget.GotoWebShop;
                            return GetString(LicenseResource.DesignTrialNotExpiredBodyShop);
                        }
                    case ActivationState.ProductExpired:
                        target = LicenseDialogWebLinkTarget.GotoLicenseRenewal;
                        return GetString(LicenseResource.DesignProductExpiredBody);
                    case ActivationState.ProductActivated:
                        return GetString(LicenseResource.DesignProductActivatedBody, product.Name);
                }
            }
        }

        /// <summary>
        /// 获取许可证提示对话框激活工具链接文字
        /// </summary>
        public static string GetDialogActivateLinkText() {
            return GetString(LicenseResource.DesignLinkRunActivateTool);
        }

        /// <summary>
        /// 获取许可证提示对话框超链文字
        /// </summary>
        public static string GetDialogWebLinkText(LicenseDialogWebLinkTarget target) {
            switch (target) {
                case LicenseDialogWebLinkTarget.GotoWebFAQ:
                    return GetString(LicenseResource.DesignLinkFAQ);
                case LicenseDialogWebLinkTarget.GotoWebActivation:
                    return GetString(LicenseResource.DesignLinkActivation);
                case LicenseDialogWebLinkTarget.GotoWebShop:
                    return GetString(LicenseResource.DesignLinkShop);
                case LicenseDialogWebLinkTarget.GotoHowToActivate:
                    return GetString(LicenseResource.DesignLinkHowToActivate);
                case LicenseDialogWebLinkTarget.GotoLicenseRenewal:
                    return GetString(LicenseResource.DesignLinkLicenseRenewal);
            }
            throw new InvalidOperationException();
        }

        /// <summary>
        /// 获取许可证提示对话框详细信息
        /// </summary>
        public static string GetDialogDetailInfo(Product product, bool isRuntime, ActivationState licenseState, DateTime? buildDate, string machineName, string serialKey) {
            return GetDialogDetailInfo(product, isRuntime, licenseState, buildDate, machineName, serialKey, Environment.NewLine);
        }
        /// <summary>
        /// 获取许可证提示对话框详细信息
        /// </summary>
        public static string GetDialogDetailInfo(Product product, bool isRuntime, ActivationState licenseState, DateTime? buildDate, string machineName, string serialKey, string newLine) {
            System.Text.StringBuilder detailBuilder = new System.Text.StringBuilder();
            // 程序集、程序集版本
            detailBuilder.Append(GetString(LicenseResource.RunBodyDetailAssembly, GetAssemblyName(product.GetType().Assembly)));
            detailBuilder.Append(newLine);
            detailBuilder.Append(GetString(LicenseResource.RunBodyDetailAssemblyVersion, product.Version));
            detailBuilder.Append(newLine);
            if ((licenseState != ActivationState.NoLicense) && (licenseState != ActivationState.InvalidLicense)) {
                if (!string.IsNullOrEmpty(machineName)) {
                    detailBuilder.Append(GetString(LicenseResource.RunBodyDetailBuildMachine, machineName));
                    detailBuilder.Append(newLine);
                }
                if (buildDate != null && buildDate != DateTime.MinValue) {
                    detailBuilder.Append(GetString(LicenseResource.RunBodyDetailBuildDate, buildDate.Value.ToString(@"yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture)));
                    detailBuilder.Append(newLine);
                }
                if (licenseState == ActivationState.TrialActivated || licenseState == ActivationState.TrialExpired || licenseState == ActivationState.ProductActivated) {
                    if (!string.IsNullOrEmpty(serialKey)) {
                        detailBuilder.Append(GetString(LicenseResource.RunBodyDetailProductKey, FormatSerialKey(serialKey)));
                        detailBuilder.Append(newLine);
                    }
                }
            }
            return detailBuilder.ToString();
        }

        internal static string GetAssemblyFileVersion(System.Reflection.Assembly assembly) {
            if (assembly != null) {
                var attributes = assembly.GetCustomAttributes(typeof(System.Reflection.AssemblyFileVersionAttribute), true);
                if (attributes.Length > 0) {
                    var attr = attributes[0] as System.Reflection.AssemblyFileVersionAttribute;
                    if (attr != null) {
                        return attr.Version;
                    }
                }
                try {
                    return assembly.GetName().Version.ToString();
                }
                catch (System.Security.SecurityException) {
                }
            }
            return string.Empty;
        }

        internal static string GetAssemblyName(System.Reflection.Assembly assembly) {
            string name = assembly.FullName;
            return name.Split(',')[0];
        }

        internal static string FormatSerialKey(string productKey) {
            if (string.IsNullOrEmpty(productKey))
                return string.Empty;
            System.Collections.Generic.List<string> segments = new System.Collections.Generic.List<string>();
            for (int i = 0; i < productKey.Length; i += 4) {
                segments.Add(productKey.Substring(i, Math.Min(4, productKey.Length - i)));
            }
            return string.Join("-", segments);
        }

        /// <summary>
        /// 获取License错误码对应的信息
        /// </summary>
        public static string GetErrorCodeMessage(int errorCode) {
            string code = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:D2}-{1:D3}", 1, errorCode);
            return GetString(LicenseResource.ErrorCodeMessage, code);
        }
        #endregion
    }
}
