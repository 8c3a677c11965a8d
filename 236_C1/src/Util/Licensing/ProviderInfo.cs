using System;
using System.ComponentModel;
using System.Reflection;

namespace C1.Util.Licensing
{
#if !MOBILE
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	#endif
	internal class ProviderInfo : System.ComponentModel.LicenseProvider
	{
		#region ** C1LicenseProvider

		public override System.ComponentModel.License GetLicense(System.ComponentModel.LicenseContext context, System.Type type,
			object instance, bool allowExceptions)
		{
			return Validate(type, instance);
		}
		#endregion

		#region ** Helper methods

		internal static LicenseInfo Validate(System.Type type, object instance)
		{
			return Validate(type, instance, true);
		}

		internal static LicenseInfo Validate(System.Type type, object instance, bool showNagDialog)
		{
			return Validate(type, instance, showNagDialog, true);
		}

		internal static LicenseInfo Validate(System.Type type, object instance, bool showNagDialog, bool useAppDomainTest)
		{
			// the final license status
			LicenseInfo info = null;

			// a call for a type of this assembly reuses the cached license info.
			bool bTest = (type != null) && (type.Assembly.FullName == Assembly.GetExecutingAssembly().FullName);
			if(bTest)
				if((_gcLicenseInfo != null) && _gcLicenseInfo.IsValid)
					return _gcLicenseInfo;

			// assemblies allowed to share the license of this assembly.
			if(C1AllowedCallerAttribute.IsAllowedAssembly())
			{
				return  new LicenseInfo(type, LicenseStatus.Valid);
			}

			LicenseContext ctx = System.ComponentModel.LicenseManager.CurrentContext;
			string key = null;
			bool allowExceptions = true;

			_gcLicenseKey = string.Empty;
			License lic = gcLicProvider.GetLicense(System.ComponentModel.LicenseManager.CurrentContext,
				type, instance, allowExceptions);
			_gcLicenseKey = null;

			// get the license state from the license key.
			if(lic != null)
			{
				key = lic.LicenseKey;
				if(key.StartsWith("Product License", System.StringComparison.Ordinal))
				{
					_gcLicenseKey = key;

					if(key.Contains("Expired"))
						throw new LicenseException(type);

					info = new LicenseInfo(type, LicenseStatus.Valid);
				}
				else if(key.StartsWith("Trial License", System.StringComparison.Ordinal))
				{
					if(key.Contains("Expired"))
					{
						info = new LicenseInfo(type, LicenseStatus.Expired);
					}
					else
					{
						info = new LicenseInfo(type, LicenseStatus.Valid);
					}

					info.EvaluationDaysLeft = gcLicProvider.GetTrialDaysRemaining();
				}
			}
			else
			{
				throw new LicenseException(type);
			}
			
			// keep the license info for later calls from this assembly.
			if(bTest)
				_gcLicenseInfo = info;

			return info;
		}

		internal static void _doBreak()
		{
		}

		// Nag logic. Type can be any C1 control type in this assembly
		internal static void Nag(System.Type type, LicenseInfo li, bool designTime)
		{
			var days = li.EvaluationDaysLeft;

			// an expired license or an evaluation without days left throws.
			if((designTime && li != null && !li.IsValid && li.IsExpired) || (li.EvaluationDaysLeft <= 0))
			{
				System.ComponentModel.LicenseException e = new System.ComponentModel.LicenseException(li.Type);
				throw e;
			}
		}

		#region ** methods for calling from C1

		internal static LicenseInfo Validate(System.Type type, object instance, System.Reflection.Assembly callingAsm, string runtimeKey)
		{
			ProviderInfo._doBreak();

			LicenseInfo info = null;

			// only a C1 assembly with a matching runtime key is validated.
			if(!IsC1Assembly(callingAsm) || !runtimeKey.StartsWith("c1v01"))
				info = new LicenseInfo(type, LicenseStatus.Unlicensed);
			else
			{
				info = Validate(type, instance);  // may throw if bad validation
			}
			return info;
		}
		internal static LicenseInfo newLicenseStatus(LicenseInfo licInfo, string licenseKey)
		{
			// fall back to the cached license info when a key is given.
			if(licInfo == null && licenseKey != null)
				licInfo = _gcLicenseInfo;

			return licInfo;
		}

		// Shows the license dialog for the given instance.
		[System.Reflection.Obfuscation(Exclude = true)]
		internal static void ShowAboutBox(object instance)
		{
			if(gcLicProvider.GetLicensedProduct() == null
				&& System.ComponentModel.LicenseManager.UsageMode ==
				System.ComponentModel.LicenseUsageMode.Designtime)
			{
				if(Assembly.GetExecutingAssembly() != instance.GetType().Assembly)
				{
					var t = GetC1Type(instance).Assembly.GetType("C1.Util.Licensing.ProviderInfo");

					var method =
						t.GetMethod("ShowAboutBox", BindingFlags.NonPublic | BindingFlags.Static, null,
												new Type[] { typeof(object) }, null);
					if(method != null)
						method.Invoke(null, new object[] { instance });

					return;
				}
				else
				{
					// force to validate to get the product name.
					if(gcLicProvider.GetLicensedProduct() == null && System.ComponentModel.LicenseManager.UsageMode ==
						System.ComponentModel.LicenseUsageMode.Designtime)
						gcLicProvider.GetLicense(System.ComponentModel.LicenseManager.CurrentContext, instance.GetType(), instance, false);
				}
			}

			gcLicProvider.ShowLicenseDialog(instance);
		}

		private static void ShowAboutBox(System.Type type, LicenseInfo licInfo)
		{
			object instance = type.GetConstructor(System.Type.EmptyTypes).Invoke(new object[0]);
			gcLicProvider.ShowLicenseDialog(instance);
		}

		internal static void ShowAboutBox(System.Type type, LicenseInfo licInfo, bool designTime)
		{
			ShowAboutBox(type, (LicenseInfo)null);
		}
		#endregion ** methods for calling from C1

		#endregion

		#region ** Utility

		internal static System.Type GetC1Type(object instance)
		{
			for(System.Type type = instance.GetType(); type != null && type != typeof(object); type = type.BaseType)
				if(IsC1Assembly(type.Assembly))
					return type;
			return null;
		}

		// return true if the given assembly has the C1ProductInfoAttribute.
		private static bool IsC1Assembly(System.Reflection.Assembly asm)
		{
			foreach(System.Attribute attr in asm.GetCustomAttributes(false))
			{
				if(attr.GetType().Name == "C1ProductInfoAttribute")
				{
					return true;
				}
			}

			return false;
		}
		#endregion util

		private static GrapeCity.Common.C1GCWFLicenseProvider gcLicProvider = new GrapeCity.Common.C1GCWFLicenseProvider();
		private static string _gcLicenseKey = null;
		internal static LicenseInfo _gcLicenseInfo = null;
	}
}

namespace C1.Util.Licensing
{
	internal class LicenseInfo : System.ComponentModel.License
	{
		internal const int EVAL_DURATION = 30;

		public override void Dispose()
		{ }

		public override string LicenseKey
		{
			get { return this.Key; }
		}
		internal string Key { get; set; }

		internal int evalDaysElapsed = int.MaxValue;
		private int _explicitEvalDaysLeft = int.MinValue;

		internal LicenseInfo(System.Type type, LicenseStatus licenseStatus)
		{
			Type = type;
			LicenseStatus = licenseStatus;
		}


		internal LicenseStatus LicenseStatus
		{ get; set; }


		// The most derived C1 Type that relates to this licensing info.
		internal System.Type Type
		{ get; set; }


		// Indicates the number of DAYS the evaluation has been running.
		// NOTE: not the number remaining.
		// if no license status is set, the value is -1.
		internal int EvaluationDaysElapsed
		{
			get { return (LicenseStatus != default(LicenseStatus)) ? evalDaysElapsed : -1; }
		}

		internal bool ShouldNag
		{ get; set; }

		internal bool IsValid
		{
			get { return LicenseStatus == LicenseStatus.Valid; }
		}


		internal bool IsExpired
		{
			get { return LicenseStatus == LicenseStatus.Expired; }
		}

		internal bool IsLocalHost { get; set; }


		// Number of days remaining in the evaluation;
		// setting it to zero or less expires the license.
		internal int EvaluationDaysLeft
		{
			get
			{
				if(_explicitEvalDaysLeft == int.MinValue)
				{
					_explicitEvalDaysLeft = EVAL_DURATION - EvaluationDaysElapsed;
				}

				return _explicitEvalDaysLeft;
			}
			set
			{
				_explicitEvalDaysLeft = value;

				if(_explicitEvalDaysLeft <= 0)
				{
					if(_explicitEvalDaysLeft == 0)
						_explicitEvalDaysLeft = -1;

					LicenseStatus = LicenseStatus.Expired;
				}
			}
		}
	}
}
