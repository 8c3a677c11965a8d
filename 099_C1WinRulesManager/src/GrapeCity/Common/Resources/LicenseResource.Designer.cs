namespace GrapeCity.Common.Resources {
    using System;

      internal static class LicenseResource {
        
        private static System.Globalization.CultureInfo resourceCulture;
        
        private static System.Resources.ResourceManager resourceMan;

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

        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new System.Resources.ResourceManager("GrapeCity.Common.Resources.LicenseResource", typeof(GrapeCity.Common.Resources.LicenseResource).Assembly);
                }
                return resourceMan;
            }
            set {
                if (resourceMan == null || string.Compare(resourceMan.BaseName, value.BaseName,true)!= 0) {
                    resourceMan = value;
                }
            }
        }
        
        internal static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static System.IO.MemoryStream ErrorIcon {
            get {
                return ((System.IO.MemoryStream)(ResourceManager.GetObject("error", resourceCulture)));
            }
        }
        
        internal static System.IO.MemoryStream InfoIcon {
            get {
                return ((System.IO.MemoryStream)(ResourceManager.GetObject("info", resourceCulture)));
            }
        }
        
        internal static System.IO.MemoryStream WarningIcon {
            get {
                return ((System.IO.MemoryStream)(ResourceManager.GetObject("warning", resourceCulture)));
            }
        }

        internal static System.IO.MemoryStream GrapeCityIcon {
            get {
                return ((System.IO.MemoryStream)(ResourceManager.GetObject("GrapeCity", resourceCulture)));
            }
        }

        private static string GetString(string name) {
              return ResourceManager.GetString(name, Culture);
        }

        private static string GetString(string name, params object[] args) {
              string format = ResourceManager.GetString(name, Culture);
              return string.Format(System.Globalization.CultureInfo.CurrentCulture, format, args);
        }

        public static LicenseDialogKind GetDialogKind(ActivationState state) {
            switch (state) {
                case ActivationState.TrialActivated:
                case ActivationState.ProductActivated:
                    return LicenseDialogKind.Info;
                case ActivationState.TrialExpired:
                case ActivationState.ProductExpired:
                    return LicenseDialogKind.Warning;
                case ActivationState.InvalidLicense:
                case ActivationState.NoLicense:
                default:
                    return LicenseDialogKind.Error;
            }
        }

        public static string GetDialogTitle() {
            return GetString(DialogText);
        }

        public static string GetDialogOKButtonText() {
            return GetString(OKButtonText);
        }

        public static string GetDialogAboutButtonText() {
            return GetDialogAboutButtonText('&');
        }

        public static string GetDialogAboutButtonText(char accessKeyPrefix) {
            return GetString(AboutButtonText, accessKeyPrefix);
        }

        public static string GetDialogDetailHeaderText() {
            return GetString(RunBodyDetailHeader);
        }

        public static string GetDialogHeaderText(Product product, bool isRuntime, ActivationState licenseState, int leftDays) {
            return GetDialogHeaderText(product, isRuntime, licenseState, leftDays, Environment.NewLine);
        }

        public static string GetDialogHeaderText(Product product,bool isRuntime,ActivationState licenseState,int leftDays,string newLine)
        {
            if(!isRuntime)
            {
                switch(licenseState)
                {
                    case ActivationState.NoLicense:
                        return GetString(DesignNotExistHeader,product.Name,newLine);

                    case ActivationState.InvalidLicense:
                    default:
                        return GetString(DesignInvalidHeader, product.Name, newLine);

                    case ActivationState.TrialExpired:
                        return GetString(DesignTrialExpiredHeader,product.Name,newLine);

                    case ActivationState.TrialActivated:
                        return GetString(DesignTrialNotExpiredHeader,product.Name,newLine,leftDays);
                    
                    case ActivationState.ProductExpired:
                        return GetString(DesignProductExpiredHeader,product.Name);

                    case ActivationState.ProductActivated:
                        return GetString(DesignProductActivatedHeader, product.Name);
                }
            }
            else            
            {
                switch(licenseState)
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
        }

        public static string GetDialogBodyText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, out LicenseDialogWebLinkTarget target) {
            return GetDialogBodyText(product, isRuntime, licenseState, leftDays, Environment.NewLine, out target);
        }

        public static string GetDialogBodyText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, string newLine, out LicenseDialogWebLinkTarget target) {
            target = LicenseDialogWebLinkTarget.None;
            if (!isRuntime) {
                switch (licenseState) {
                    case ActivationState.NoLicense:
                        target = LicenseDialogWebLinkTarget.GotoHowToActivate;
                        return GetString(DesignNotExistBody);

                    case ActivationState.InvalidLicense:
                    default:
                        target = LicenseDialogWebLinkTarget.GotoHowToActivate;
                        return GetString(DesignInvalidBody);

                    case ActivationState.TrialExpired:
                        target = LicenseDialogWebLinkTarget.GotoWebShop;
                        return GetString(DesignTrialExpiredBody,newLine,newLine,newLine);

                    case ActivationState.TrialActivated:
                        if(leftDays > 3) {
                            DateTime now = DateTime.Now;
                            int random = new Random(now.Second).Next(0, 2);
                            switch (random)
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
                switch(licenseState)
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

        public static string GetDialogActivateLinkText() {
              return GetString(DesignLinkRunActivateTool);
        }

        public static string GetDialogWebLinkText(LicenseDialogWebLinkTarget target) {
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

        public static string GetDialogDetailInfo(Product product, bool isRuntime, ActivationState licenseState, DateTime? buildDate, string machineName, string serialKey) {
            return GetDialogDetailInfo(product, isRuntime, licenseState, buildDate, machineName, serialKey, Environment.NewLine);
        }

        public static string GetDialogDetailInfo(Product product,bool isRuntime,ActivationState licenseState,DateTime? buildDate, string machineName,string serialKey, string newLine)
        {
            System.Text.StringBuilder detail = new System.Text.StringBuilder();

            detail.Append(GetString(RunBodyDetailAssembly, GetAssemblyName(product.GetType().Assembly)));
            detail.Append(newLine);

            detail.Append(GetString(RunBodyDetailAssemblyVersion, product.Version));
            detail.Append(newLine);

            if(licenseState != ActivationState.NoLicense && 
               licenseState != ActivationState.InvalidLicense)
            {
                if(!String.IsNullOrEmpty(machineName)) {
                    detail.Append(GetString(RunBodyDetailBuildMachine, machineName));
                    detail.Append(newLine);
                }

                if(buildDate.HasValue && buildDate.Value != DateTime.MinValue) {
                    detail.Append(
                        GetString(RunBodyDetailBuildDate, 
                            buildDate.Value.ToString("yyyy-MM-dd",System.Globalization.CultureInfo.InvariantCulture)
                            )
                        );
                    detail.Append(newLine);
                }

              

                if(licenseState == ActivationState.TrialActivated || licenseState == ActivationState.TrialExpired || licenseState == ActivationState.ProductActivated) {
                    if(!String.IsNullOrEmpty(serialKey)) {
                        detail.Append(GetString(RunBodyDetailProductKey,FormatSerialKey(serialKey)));
                        detail.Append(newLine);
                    }
                }
            }

            return detail.ToString();
        }

        internal static string GetAssemblyFileVersion(System.Reflection.Assembly assembly) {
            if(assembly != null) {
                // default is specified version in the attribute
                object[] attributes = assembly.GetCustomAttributes(typeof(System.Reflection.AssemblyFileVersionAttribute), true);
                if(attributes.Length > 0) {
                    System.Reflection.AssemblyFileVersionAttribute attr = attributes[0] as System.Reflection.AssemblyFileVersionAttribute;
                    if(attr != null)
                        return attr.Version;
                }

                try
                {
                    return assembly.GetName().Version.ToString();
                } catch(System.Security.SecurityException)
                {

                }

            }

            return string.Empty;
        }

        internal static string GetAssemblyName(System.Reflection.Assembly assembly) {
              return assembly.FullName.Split(',')[0];
        }

        internal static string FormatSerialKey(string productKey) {
            if(string.IsNullOrEmpty(productKey))
                return string.Empty;

            System.Collections.Generic.List<string> chunks = new System.Collections.Generic.List<string>();

            for(int i = 0;i< productKey.Length;i += 4) {
                chunks.Add( productKey.Substring(i, Math.Min(4, productKey.Length - i)));
            }

            return string.Join("-",chunks);            
        }

        public static string GetErrorCodeMessage(int errorCode) {
            return GetString(ErrorCodeMessage, string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:D2}-{1:D3}", 1, errorCode));
        }
    }
}
