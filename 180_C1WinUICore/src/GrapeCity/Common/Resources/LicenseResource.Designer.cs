namespace GrapeCity.Common.Resources {
    using System;
    
    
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

        private const string RunBodyDetailBuildMachine = "RunBodyDetailBuildMachineWinUI";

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
                if (resourceMan == null) {
                    resourceMan = new global::System.Resources.ResourceManager(typeof(LicenseResource));
                }
                return resourceMan;
            }
            set {
                if (resourceMan == null || string.Compare(resourceMan.BaseName, value.BaseName, true) != 0) {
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

        internal static global::System.IO.MemoryStream ErrorIcon
		{
			get
			{
				return (global::System.IO.MemoryStream)ResourceManager.GetObject("error", resourceCulture);
			}
		}
		internal static global::System.IO.MemoryStream InfoIcon
		{
			get
			{
				return (global::System.IO.MemoryStream)ResourceManager.GetObject("info", resourceCulture);
			}
		}
		internal static global::System.IO.MemoryStream WarningIcon
		{
			get
			{
				return (global::System.IO.MemoryStream)ResourceManager.GetObject("warning", resourceCulture);
			}
		}
		internal static global::System.IO.MemoryStream GrapeCityIcon
		{
			get
			{
				return (global::System.IO.MemoryStream)ResourceManager.GetObject("GrapeCity", resourceCulture);
			}
		}

        private static string GetString(string name)
        {
			return ResourceManager.GetString(name, Culture);
        }

        private static string GetString(string name, params object[] args)
        {
			string format = ResourceManager.GetString(name, Culture);
			return string.Format(System.Globalization.CultureInfo.CurrentCulture, format, args);
        }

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

        public static string GetDialogHeaderText(Product product, bool isRuntime, ActivationState licenseState, int leftDays)
        {
			return GetDialogHeaderText(product, isRuntime, licenseState, leftDays, System.Environment.NewLine);
        }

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
                    case ActivationState.ProductActivated:
                        return GetString(DesignProductActivatedHeader, product.Name);
                    case ActivationState.ProductExpired:
                        return GetString(DesignProductExpiredHeader, product.Name);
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
                    case ActivationState.ProductActivated:
                        return GetString(RunProductActivatedHeader, product.Name);
                    case ActivationState.ProductExpired:
                        return GetString(RunProductExpiredHeader, product.Name);
                }
            }
        }

        public static string GetDialogBodyText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, out LicenseDialogWebLinkTarget target)
        {
			return GetDialogBodyText(product, isRuntime, licenseState, leftDays, System.Environment.NewLine, out target);
        }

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
                        if (leftDays > 3)
                        {
							var r = new System.Random(DateTime.Now.Second);
                            switch (r.Next(0, 2))
                            {
                                case 0:
                                    target = LicenseDialogWebLinkTarget.GotoWebFAQ;
                                    return GetString(DesignTrialNotExpiredBodyFAQ);
                                default:
                                    target = LicenseDialogWebLinkTarget.GotoWebActivation;
                                    return GetString(DesignTrialNotExpiredBodyActivation);
                            }
                        }
                        target = LicenseDialogWebLinkTarget.GotoWebShop;
                        return GetString(DesignTrialNotExpiredBodyShop);
                    case ActivationState.TrialExpired:
						target = LicenseDialogWebLinkTarget.GotoWebShop;
                        return GetString(DesignTrialExpiredBody, newLine, newLine, newLine);
                    case ActivationState.ProductActivated:
                        return GetString(DesignProductActivatedBody, product.Name);
                    case ActivationState.ProductExpired:
						target = LicenseDialogWebLinkTarget.GotoLicenseRenewal;
						return GetString(DesignProductExpiredBody);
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
                    case ActivationState.ProductActivated:
						return GetString(RunProductActivatedBody, product.Name);
                    case ActivationState.ProductExpired:
						return GetString(RunProductExpiredBody);
                }
            }
        }

        public static string GetDialogActivateLinkText()
        {
			return GetString(DesignLinkRunActivateTool);
        }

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
            throw new System.InvalidOperationException();
        }

        public static string GetDialogDetailInfo(Product product, bool isRuntime, ActivationState licenseState, DateTime? buildDate, string machineName, string serialKey)
        {
			return GetDialogDetailInfo(product, isRuntime, licenseState, buildDate, machineName, serialKey, System.Environment.NewLine);
        }

        public static string GetDialogDetailInfo(Product product, bool isRuntime, ActivationState licenseState, DateTime? buildDate, string machineName, string serialKey, string newLine)
        {
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append(GetString(RunBodyDetailAssembly, GetAssemblyName(product.GetType().Assembly)));
			sb.Append(newLine);
			sb.Append(GetString(RunBodyDetailAssemblyVersion, GetAssemblyFileVersion(product.GetType().Assembly)));
			sb.Append(newLine);

			if (licenseState != ActivationState.NoLicense
             && licenseState != ActivationState.InvalidLicense)
			{
				if (!string.IsNullOrEmpty(machineName))
				{
					sb.Append(GetString(RunBodyDetailBuildMachine, machineName));
					sb.Append(newLine);
				}

				if (buildDate.HasValue && buildDate != DateTime.MinValue)
				{
					sb.Append(GetString(RunBodyDetailBuildDate, buildDate.Value.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture)));
					sb.Append(newLine);
				}
				
				if (licenseState == ActivationState.TrialActivated 
				 || licenseState == ActivationState.TrialExpired
				 || licenseState == ActivationState.ProductActivated)
				{
					if (!string.IsNullOrEmpty(serialKey))
					{
						sb.Append(GetString(RunBodyDetailProductKey, FormatSerialKey(serialKey)));
					}
				}
			}

			return sb.ToString();
        }

        internal static string GetAssemblyFileVersion(System.Reflection.Assembly assembly)
        {
            if (assembly != null)
            {
                object[] atts = assembly.GetCustomAttributes(typeof(System.Reflection.AssemblyFileVersionAttribute), true);
                if (atts.Length > 0)
                {
                    System.Reflection.AssemblyFileVersionAttribute att = atts[0] as System.Reflection.AssemblyFileVersionAttribute;
                    if (att != null)
                    {
                        return att.Version;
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

        internal static string GetAssemblyName(System.Reflection.Assembly assembly)
        {
			return assembly.FullName.Split(',')[0];
        }

        internal static string FormatSerialKey(string productKey)
        {
			if (string.IsNullOrEmpty(productKey))
			{
				return string.Empty;
			}
			System.Collections.Generic.List<string> parts = new System.Collections.Generic.List<string>();
			for (int i = 0; i < productKey.Length; i += 4)
			{
				parts.Add(productKey.Substring(i, Math.Min(4, productKey.Length - i)));
			}
			return string.Join("-", parts);
        }

        public static string GetErrorCodeMessage(int errorCode)
        {
            return GetString(ErrorCodeMessage, string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:D2}-{1:D3}", 1, errorCode));
        }
    }
}
