/*
 * Builds localized license dialog and message text from a resource manager created on first use.
 * The header and body methods map an activation state to a resource key, choosing different keys
 * for design time and run time. They then format that key's string with the product name, a line
 * break, remaining days or other values. The only shared state is the manager and the culture, so
 * setting either one changes every later lookup. GetDialogBodyText also returns a web-link target
 * through an out value, and GetDialogWebLinkText turns that target back into link text.
 */
namespace GrapeCity.Common.Resources
{
	internal static class LicenseResource
	{

		/// <summary>
		/// The culture used by every string and icon lookup. It stays null until Culture is set,
		/// and a null culture makes ResourceManager use the current UI culture.
		/// </summary>
		private static System.Globalization.CultureInfo resourceCulture;

		/// <summary>
		/// Created on the first read of ResourceManager; the setter replaces it only under the
		/// conditions it checks.
		/// </summary>
		private static System.Resources.ResourceManager resourceMan;

		/// <summary>
		/// Resource key names. The text of each constant equals its own identifier, so the key
		/// looked up is the name itself.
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
		/// The first read builds a manager for the resources tied to the LicenseResource type, and
		/// later reads reuse that same instance.
		/// </summary>
		internal static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if ((resourceMan == null))
				{
					resourceMan = new System.Resources.ResourceManager(typeof(LicenseResource));
				}
				return resourceMan;
			}
			set
			{
				// An assignment is kept only when no manager exists yet or when the new base name
				// differs, compared without regard to case. Assigning a manager with the same base
				// name has no effect.
				if (((resourceMan == null) 
							|| (string.Compare(resourceMan.BaseName, value.BaseName, true) != 0)))
				{
					resourceMan = value;
				}
			}
		}

		/// <summary>
		/// GetString and the icon properties both read the field behind this property, so setting
		/// it changes both.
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

		/// <summary>
		/// Each icon property fetches a named object and casts it to MemoryStream. The result is
		/// null when the name is absent.
		/// </summary>
		internal static System.IO.MemoryStream ErrorIcon
		{
			get
			{
				return ((System.IO.MemoryStream)(ResourceManager.GetObject("error", resourceCulture)));
			}
		}

		internal static System.IO.MemoryStream InfoIcon
		{
			get
			{
				return ((System.IO.MemoryStream)(ResourceManager.GetObject("info", resourceCulture)));
			}
		}

		internal static System.IO.MemoryStream WarningIcon
		{
			get
			{
				return ((System.IO.MemoryStream)(ResourceManager.GetObject("warning", resourceCulture)));
			}
		}

		internal static System.IO.MemoryStream GrapeCityIcon
		{
			get
			{
				return ((System.IO.MemoryStream)(ResourceManager.GetObject("GrapeCity", resourceCulture)));
			}
		}

		private static string GetString(string name)
		{
			// Looks the key up in Culture without any formatting.
			return ResourceManager.GetString(name, Culture);
		}

		/// <summary>
		/// Formats the pattern with CurrentCulture, not the lookup Culture, so numbers such as
		/// leftDays follow the thread culture. For example, a pattern "{0} has {1} days" with args
		/// ("X", 5) gives "X has 5 days".
		/// </summary>
		private static string GetString(string name, params object[] args)
		{
			string format = ResourceManager.GetString(name, Culture);
			return string.Format(System.Globalization.CultureInfo.CurrentCulture, format, args);
		}

		/// <summary>
		/// Groups the six listed states into three dialog kinds. Any other value falls back to
		/// Error, like NoLicense.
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
			// '&' is the Windows Forms marker that underlines the next character as an access key.
			return GetDialogAboutButtonText('&');
		}

		public static string GetDialogAboutButtonText(char accessKeyPrefix)
		{
			// The prefix is format argument {0}, so the resource text decides where it goes.
			return GetString(AboutButtonText, accessKeyPrefix);
		}

		public static string GetDialogDetailHeaderText()
		{
			return GetString(RunBodyDetailHeader);
		}

		public static string GetDialogHeaderText(Product product, bool isRuntime, ActivationState licenseState, int leftDays)
		{
			// Uses Environment.NewLine as the line break argument.
			return GetDialogHeaderText(product, isRuntime, licenseState, leftDays, System.Environment.NewLine);
		}

		/// <summary>
		/// InvalidLicense and any unlisted state share the default branch, in both modes. The
		/// argument lists differ per key: product expired and activated headers get only the name,
		/// and run-time trial headers get no name. Each resource pattern may therefore reference
		/// only the placeholders its call supplies; otherwise string.Format throws FormatException.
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
					default:
						return GetString(DesignInvalidHeader, product.Name, newLine);
					case ActivationState.TrialExpired:
						return GetString(DesignTrialExpiredHeader, product.Name, newLine);
					case ActivationState.TrialActivated:
						// Here leftDays is argument {2}, after the name and the line break.
						return GetString(DesignTrialNotExpiredHeader, product.Name, newLine, leftDays);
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
					case ActivationState.InvalidLicense:
					default:
						return GetString(RunInvalidHeader, product.Name, newLine);
					case ActivationState.TrialExpired:
						return GetString(RunTrialExpiredHeader, newLine);
					case ActivationState.TrialActivated:
						// Here leftDays is argument {1}, because no product name is passed.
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
			// Uses Environment.NewLine as the line break argument.
			return GetDialogBodyText(product, isRuntime, licenseState, leftDays, System.Environment.NewLine, out target);
		}

		public static string GetDialogBodyText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, string newLine, out LicenseDialogWebLinkTarget target)
		{
			// target stays None for design-time ProductActivated and for every run-time state. All
			// other design-time branches set a link target before returning.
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
						// The same line break fills {0}, {1} and {2}.
						return GetString(DesignTrialExpiredBody, newLine, newLine, newLine);
					case ActivationState.TrialActivated:
						// More than three days left leads to a choice between FAQ and activation
						// text; three or fewer, including zero or negative, gives the shop text.
						// For example, leftDays 4 takes the random branch and leftDays 3 takes the
						// shop branch.
						if ((leftDays > 3))
						{
							var now = System.DateTime.Now;
							// The Random is seeded with the current second (0 to 59), and Next(0,
							// 2) yields 0 or 1. Calls within the same second therefore make the
							// same choice.
							int i = new System.Random(now.Second).Next(0, 2);
							switch (i)
							{
								case 0:
									target = LicenseDialogWebLinkTarget.GotoWebFAQ;
									return GetString(DesignTrialNotExpiredBodyFAQ);
								case 1:
								// Next(0, 2) never yields other values, but the default keeps a
								// return on every path.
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
						return GetString(DesignProductActivatedBody, product.Name);
				}
			}
			else
			{
				// Run-time bodies never set target, so callers receive None. ProductExpired's body
				// takes no arguments.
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
		/// Maps the targets that GetDialogBodyText sets to link text. None, or any other value,
		/// throws InvalidOperationException, so callers need to rule out None first.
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
					throw new System.InvalidOperationException();
			}
		}

		public static string GetDialogDetailInfo(Product product, bool isRuntime, ActivationState licenseState, System.Nullable<System.DateTime> buildDate, string machineName, string serialKey)
		{
			// Uses Environment.NewLine as the line break argument.
			return GetDialogDetailInfo(product, isRuntime, licenseState, buildDate, machineName, serialKey, System.Environment.NewLine);
		}

		/// <summary>
		/// Appends lines in a fixed order, each followed by newLine: the assembly name and product
		/// version always come first. After them, only when the state is neither NoLicense nor
		/// InvalidLicense, come the build machine, build date and product key, each only if it is
		/// present. The result ends with a trailing newLine.
		/// </summary>
		public static string GetDialogDetailInfo(Product product, bool isRuntime, ActivationState licenseState, System.Nullable<System.DateTime> buildDate, string machineName, string serialKey, string newLine)
		{
			var sb = new System.Text.StringBuilder();
			// Names the assembly that defines the runtime type of product.
			sb.Append(GetString(RunBodyDetailAssembly, GetAssemblyName(product.GetType().Assembly)));
			sb.Append(newLine);
			sb.Append(GetString(RunBodyDetailAssemblyVersion, product.Version));
			sb.Append(newLine);
			if (((licenseState != ActivationState.NoLicense) 
						&& (licenseState != ActivationState.InvalidLicense)))
			{
				if ((!string.IsNullOrEmpty(machineName)))
				{
					sb.Append(GetString(RunBodyDetailBuildMachine, machineName));
					sb.Append(newLine);
				}
				if (buildDate.HasValue)
				{
					// DateTime.MinValue counts as no date. A real date prints as year-month-day
					// with dashes, in the invariant culture.
					if ((buildDate != System.DateTime.MinValue))
					{
						sb.Append(GetString(RunBodyDetailBuildDate, ((System.DateTime)(buildDate)).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture)));
						sb.Append(newLine);
					}
				}
				// ProductExpired is left out here, so an expired product shows the machine and the
				// date but no key.
				if ((licenseState == ActivationState.TrialActivated)
							|| (licenseState == ActivationState.TrialExpired)
							|| (licenseState == ActivationState.ProductActivated))
				{
					if ((!string.IsNullOrEmpty(serialKey)))
					{
						sb.Append(GetString(RunBodyDetailProductKey, FormatSerialKey(serialKey)));
						sb.Append(newLine);
					}
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Prefers the first AssemblyFileVersionAttribute, with inherit set to true in the lookup.
		/// Otherwise it uses the Version of the assembly name. It returns an empty string if the
		/// assembly is null or if reading that version throws SecurityException.
		/// </summary>
		internal static string GetAssemblyFileVersion(System.Reflection.Assembly assembly)
		{
			if ((assembly != null))
			{
				object[] attrs = assembly.GetCustomAttributes(typeof(System.Reflection.AssemblyFileVersionAttribute), true);
				if ((attrs.Length != 0))
				{
					var fileVerAttr = attrs[0] as System.Reflection.AssemblyFileVersionAttribute;
					if ((fileVerAttr != null))
					{
						return fileVerAttr.Version;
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
			// FullName has the form "Name, Version=..., Culture=..., PublicKeyToken=...", so the
			// text before the first comma is the simple name.
			return assembly.FullName.Split(',')[0];
		}

		/// <summary>
		/// Splits the key into groups of four characters joined by dashes, and the last group may
		/// be shorter. For example, ABCDEFGHIJ gives ABCD-EFGH-IJ, and null or empty gives an empty
		/// string.
		/// </summary>
		internal static string FormatSerialKey(string productKey)
		{
			if (string.IsNullOrEmpty(productKey))
			{
				return string.Empty;
			}
			else
			{
				var list = new System.Collections.Generic.List<string>();
				for (int i = 0; (i < productKey.Length); i = (i + 4))
				{
					// Math.Min keeps Substring in range for the last group: with 10 characters, at
					// i = 8 it takes 2.
					list.Add(productKey.Substring(i, System.Math.Min(4, (productKey.Length - i))));
				}
				return string.Join("-", list);
			}
		}

		public static string GetErrorCodeMessage(int errorCode)
		{
			// Builds a code of 01, a dash, then the error code padded to three digits. errorCode 7
			// gives 01-007, and 1234 gives 01-1234, because D3 only pads. That code then fills the
			// ErrorCodeMessage pattern.
			return GetString(ErrorCodeMessage, string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:D2}-{1:D3}", 1, errorCode));
		}
	}
}
