/*
 * Turns an ActivationState into what a license dialog shows: a severity kind, header and body
 * text, web-link text, icons and a block of detail lines. Each design-time message differs from
 * its runtime one. Every lookup goes through one lazily created ResourceManager and the optional
 * Culture. Formatted entries fill their placeholders using the current culture. GetDialogBodyText
 * also picks a link target through an out parameter. A caller passes that target to
 * GetDialogWebLinkText, which throws for None, so None must be checked first.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Globalization;
using System.IO;
using GrapeCity.Common;

namespace GrapeCity.Common.Resources
{
	/// <summary>
	/// Severity picked by GetDialogKind. Missing or invalid licenses map to Error, expired ones to
	/// Warning, and active ones to Info.
	/// </summary>
	internal enum LicenseDialogKind
	{
		Info,
		Warning,
		Error
	}

	/// <summary>
	/// The web link a design-time body text points to. Runtime bodies always leave it at None.
	/// </summary>
	internal enum LicenseDialogWebLinkTarget
	{
		None,
		GotoWebFAQ,
		GotoWebActivation,
		GotoWebShop,
		GotoHowToActivate,
		GotoLicenseRenewal
	}

	/// <summary>
	/// LicenseResource
	/// </summary>
	internal static class LicenseResource
	{
		/// <summary>
		/// Null means ResourceManager lookups fall back to the thread's current UI culture.
		/// </summary>
		private static CultureInfo resourceCulture;
		/// <summary>
		/// Created on first read of ResourceManager, unless a setter call assigns it earlier.
		/// </summary>
		private static System.Resources.ResourceManager resourceMan;
		
		/// <summary>
		/// Each constant is a key into the resource table, not display text. The Design and Run
		/// prefixes separate design-time messages from runtime ones.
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
		/// The getter builds a manager over resources named after this class's full type name. The
		/// setter replaces it only when none exists yet or the new base name differs, compared
		/// without regard to case. So assigning a manager with the same base name keeps the old
		/// instance.
		/// </summary>
		internal static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					resourceMan = new System.Resources.ResourceManager(
						typeof(LicenseResource));
				}
				return resourceMan;
			}
			set
			{
				if (resourceMan == null || string.Compare(resourceMan.BaseName, value.BaseName, true) != 0)
				{
					resourceMan = value;
				}
			}
		}
		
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
		/// GetObject returns null for a missing entry, so each icon property can yield null. An
		/// entry that is not a MemoryStream makes the cast throw InvalidCastException.
		/// </summary>
		internal static MemoryStream ErrorIcon
		{
			get
			{
				return ((System.IO.MemoryStream)(ResourceManager.GetObject("error", resourceCulture)));
			}
		}
		
		internal static MemoryStream InfoIcon
		{
			get
			{
				return ((System.IO.MemoryStream)(ResourceManager.GetObject("info", resourceCulture)));
			}
		}

		internal static MemoryStream WarningIcon
		{
			get
			{
				return ((System.IO.MemoryStream)(ResourceManager.GetObject("warning", resourceCulture)));
			}
		}

		internal static MemoryStream GrapeCityIcon
		{
			get
			{
				return ((System.IO.MemoryStream)(ResourceManager.GetObject("GrapeCity", resourceCulture)));
			}
		}

		/// <summary>
		/// ResourceManager.GetString returns null when the key is absent.
		/// </summary>
		private static string GetString(string name)
		{
			return ResourceManager.GetString(name, Culture);
		}
		
		/// <summary>
		/// The template comes from the resource culture, but its arguments, such as the left-days
		/// count, are formatted with the current culture. A missing key gives a null template, and
		/// string.Format then throws ArgumentNullException.
		/// </summary>
		private static string GetString(string name, params object[] args)
		{
			string template = ResourceManager.GetString(name, Culture);
			return string.Format(CultureInfo.CurrentCulture, template, args);
		}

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

				case ActivationState.TrialActivated: 
				case ActivationState.ProductActivated: 
					return LicenseDialogKind.Info;
			}

			// Reached only for integer values outside the declared enum members.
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
			// '&' is the Windows Forms mnemonic marker. It is passed as the only format argument
			// of the button text.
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
			return GetDialogHeaderText(product, isRuntime, licenseState, leftDays, Environment.NewLine);
		}

		/// <summary>
		/// The argument list differs per key and must match each template's placeholders. For
		/// example, design-time TrialActivated passes name, newLine and leftDays, while runtime
		/// TrialActivated passes only newLine and leftDays. The expired-product and activated
		/// headers get no line break. InvalidLicense and any other value fall to the default
		/// branch.
		/// </summary>
		public static string GetDialogHeaderText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, string newLine)
		{
			if (!isRuntime)
			{
				switch (licenseState)
				{
					case ActivationState.NoLicense:
						return GetString(DesignNotExistHeader, product.Name, newLine);
					
					case ActivationState.ProductExpired:
						return GetString(DesignProductExpiredHeader, product.Name);
					
					case ActivationState.TrialExpired:
						return GetString(DesignTrialExpiredHeader, product.Name, newLine);

					case ActivationState.TrialActivated:
						return GetString(DesignTrialNotExpiredHeader, product.Name, newLine, leftDays);

					case ActivationState.ProductActivated:
						return GetString(DesignProductActivatedHeader, product.Name);

					default:
						return GetString(DesignInvalidHeader, product.Name, newLine);
				}
			}
			else
			{
				switch (licenseState)
				{
					case ActivationState.NoLicense:
						return GetString(RunNotExistHeader, product.Name, newLine);

					case ActivationState.ProductExpired:
						return GetString(RunProductExpiredHeader, product.Name);

					case ActivationState.TrialExpired:
						// Runtime trial headers take no product name, unlike their design-time
						// forms.
						return GetString(RunTrialExpiredHeader, newLine);

					case ActivationState.TrialActivated:
						return GetString(RunTrialNotExpiredHeader, newLine, leftDays);

					case ActivationState.ProductActivated:
						return GetString(RunProductActivatedHeader, product.Name);

					default:
						return GetString(RunInvalidHeader, product.Name, newLine);
				}
			}
		}

		public static string GetDialogBodyText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, out LicenseDialogWebLinkTarget target)
		{
			return GetDialogBodyText(product, isRuntime, licenseState, leftDays, Environment.NewLine, out target);
		}

		public static string GetDialogBodyText(Product product, bool isRuntime, ActivationState licenseState, int leftDays, string newLine, out LicenseDialogWebLinkTarget target)
		{
			// Only design-time branches change this value. Every runtime branch and design-time
			// ProductActivated return with None.
			target = LicenseDialogWebLinkTarget.None;

			if (!isRuntime)
			{
				switch (licenseState)
				{
					case ActivationState.NoLicense:
						target = LicenseDialogWebLinkTarget.GotoHowToActivate;
						return GetString(DesignNotExistBody);

					case ActivationState.ProductExpired:
						target = LicenseDialogWebLinkTarget.GotoLicenseRenewal;
						return GetString(DesignProductExpiredBody);

					case ActivationState.TrialExpired:
						target = LicenseDialogWebLinkTarget.GotoWebShop;
						// The same line break is supplied three times, filling three placeholders
						// in the template.
						return GetString(DesignTrialExpiredBody, newLine, newLine, newLine);

					case ActivationState.TrialActivated:
						// More than three days left gets a random FAQ or activation message. Three
						// or fewer, including zero or negative counts, gets the shop message. For
						// example, 4 days can give FAQ or activation, while 3 days always gives
						// shop.
						if (leftDays > 3)
						{
							DateTime today = DateTime.Now;
							// The seed is the current clock second, so calls within the same
							// second get the same choice. Next(0, 2) yields only 0 or 1.
							Random rnd = new Random(today.Second);

							switch (rnd.Next(0, 2))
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

					case ActivationState.ProductActivated:
						return GetString(DesignProductActivatedBody, product.Name);

					default:
						target = LicenseDialogWebLinkTarget.GotoHowToActivate;
						return GetString(DesignInvalidBody);
				}
			}
			else
			{
				switch (licenseState)
				{
					case ActivationState.NoLicense:
						return GetString(RunNotExistBody, product.Name);

					case ActivationState.ProductExpired:
						return GetString(RunProductExpiredBody);

					case ActivationState.TrialExpired:
						return GetString(RunTrialExpiredBody, product.Name);

					case ActivationState.TrialActivated:
						return GetString(RunTrialNotExpiredBody, product.Name);

					case ActivationState.ProductActivated:
						return GetString(RunProductActivatedBody, product.Name);

					default:
						return GetString(RunInvalidBody, product.Name);
				}
			}
		}

		public static string GetDialogActivateLinkText()
		{
			return GetString(DesignLinkRunActivateTool);
		}

		/// <summary>
		/// Maps each non-None target to its link caption. None or any other value throws
		/// InvalidOperationException.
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
		/// The assembly-name and version lines always appear. The machine, build-date and key lines
		/// appear only when the state is neither NoLicense nor InvalidLicense. Every appended line,
		/// the last included, ends with newLine.
		/// </summary>
		public static string GetDialogDetailInfo(Product product, bool isRuntime, ActivationState licenseState, DateTime? buildDate, string machineName, string serialKey, string newLine)
		{
			StringBuilder sb = new StringBuilder();

			// The assembly is that of the concrete Product subclass, not of this class.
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
					
				// A null date and DateTime.MinValue both mean no date. A real date is written as
				// yyyy-MM-dd with the invariant culture, so it looks the same in every locale.
				if (buildDate != null && buildDate != DateTime.MinValue)
				{
					sb.Append(GetString(RunBodyDetailBuildDate, buildDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));
					sb.Append(newLine);
				}
				
				// ProductExpired is left out here, so an expired product shows no key even when
				// one is supplied.
				if (licenseState == ActivationState.TrialActivated || 
					licenseState == ActivationState.TrialExpired || 
					licenseState == ActivationState.ProductActivated)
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
		/// Prefers AssemblyFileVersionAttribute, then falls back to the assembly version. It
		/// returns an empty string for a null assembly or when reading the name raises
		/// SecurityException.
		/// </summary>
		internal static string GetAssemblyFileVersion(Assembly assembly)
		{
			object[] attributes;

			if (assembly != null)
			{
				attributes = assembly.GetCustomAttributes(typeof(System.Reflection.AssemblyFileVersionAttribute), true);

				if (attributes.Length > 0)
				{
					AssemblyFileVersionAttribute attr = attributes[0] as AssemblyFileVersionAttribute;

					if (attr != null)
						return attr.Version;
				}

				try
				{
					return assembly.GetName().Version.ToString();
				}
				catch (System.Security.SecurityException)
				{ }
			}

			return String.Empty;
		}

		internal static string GetAssemblyName(Assembly assembly)
		{
			return assembly.FullName.Split(',')[0];
		}

		/// <summary>
		/// Splits the key into groups of four characters joined by hyphens, and the last group may
		/// be shorter. For example, "ABCDEFGHIJ" becomes "ABCD-EFGH-IJ". Null or empty input gives
		/// an empty string.
		/// </summary>
		internal static string FormatSerialKey(string productKey)
		{
			if (string.IsNullOrEmpty(productKey))
				return string.Empty;

			List<string> keys = new List<string>();

			for (int i = 0; i < productKey.Length; i += 4)
			{
				keys.Add(productKey.Substring(i, Math.Min(4, productKey.Length - i)));
			}

			return string.Join("-", keys);
		}

		public static string GetErrorCodeMessage(int errorCode)
		{
			// D2 and D3 set minimum widths. An errorCode of 7 becomes "01-007", and 1234 becomes
			// "01-1234".
			return GetString(ErrorCodeMessage, string.Format(CultureInfo.InvariantCulture, "{0:D2}-{1:D3}", 1, errorCode));
		}
	}
}
