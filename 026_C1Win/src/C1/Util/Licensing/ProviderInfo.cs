#region Using directives

using System;
using System.ComponentModel;
using System.Reflection;
using GrapeCity.Common;
using SmartAssembly.Attributes;

#endregion Using directives

namespace C1.Util.Licensing
{
	// provide keys
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
#if !ASPNETCORE
	[DoNotObfuscateType]
#endif
	internal class ProviderInfo : LicenseProvider
	{
		static C1GCWFLicenseProvider gcLicProvider = new C1GCWFLicenseProvider();

		private static string _gcLicenseKey = null;

		internal static LicenseInfo _gcLicenseInfo = null;


		/// <summary>
		/// Returns a valid license for the specified type, or null.
		/// </summary>
		/// <param name="context">The LicenseContext.</param>
		/// <param name="type">A Type that represents the object requesting the license.</param>
		/// <param name="instance">An object requesting the license. This may be null if a license is requested
		/// in a typeof() context.</param>
		/// <param name="allowExceptions">If this method should throw an exception if no license can be granted.</param>
		/// <returns></returns>
		public override System.ComponentModel.License GetLicense(System.ComponentModel.LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			return Validate(type, instance);
		}


		#region ** misc. utility methods

		// determine license status
		internal static LicenseInfo Validate(Type type, object instance)
		{
			return Validate(type, instance, true);
		}
		internal static LicenseInfo Validate(Type type, object instance, bool showNagDialog)
		{
			return Validate(type, instance, showNagDialog, true);
		}



		internal static LicenseInfo Validate(System.Type type, object instance, bool showNagDialog, bool useAppDomainTest)
		{
			LicenseInfo licInfo = null;

			bool isC1 = (type != null && type.Assembly.FullName == Assembly.GetExecutingAssembly().FullName);

			// optimization! <<B124>>
			if (isC1 && _gcLicenseInfo != null && _gcLicenseInfo.IsValid)
			{
				return _gcLicenseInfo;
			}

			if (C1AllowedCallerAttribute.IsAllowedAssembly())
				return new LicenseInfo(type, LicenseStatus.Valid);

			// first check for GC license
			_gcLicenseKey = string.Empty;
			System.ComponentModel.License gcLic = gcLicProvider.GetLicense(LicenseManager.CurrentContext, type, instance, true);
			_gcLicenseKey = null;
			if (gcLic != null)
			{
				string licKey = gcLic.LicenseKey;

				if (licKey.StartsWith("Product License", StringComparison.Ordinal))
				{
					_gcLicenseKey = licKey;

					if (licKey.Contains("Expired"))
					{
						throw new LicenseException(type);
					}

					// we must have a product license
					licInfo = new LicenseInfo(type, LicenseStatus.Valid);
				}
				else if (licKey.StartsWith("Trial License", StringComparison.Ordinal))
				{
					// trial license
					if (licKey.Contains("Expired"))
					{
						licInfo = new LicenseInfo(type, LicenseStatus.Expired);
					}
					else
					{
						licInfo = new LicenseInfo(type, LicenseStatus.Valid);
					}
					licInfo.EvaluationDaysLeft = gcLicProvider.GetTrialDaysRemaining();
				}
			}
			else
			{
				throw new LicenseException(type);
			}

			if (isC1)
			{
				_gcLicenseInfo = licInfo;
			}
			return licInfo;
		}

		// This method should never do anything.  It is intended to be used as a breakpoint target for debugging 
		// various product-related issues.
		internal static void _doBreak()
		{
			return;
		}



		// perform nag logic.
		internal static void Nag(System.Type type, LicenseInfo li, bool designTime)
		{
			int elapsedDays = li.EvaluationDaysLeft;

			// determine if expired instance is allowed
			if ((designTime && li != null && !li.IsValid && li.IsExpired) || elapsedDays <= 0)
			{
				// throw license exception
				throw new LicenseException(li.Type);
			}

		}


		#endregion ** misc. utility methods

		#region ** helper methods for ASP.NET Core

		/// <summary>
		/// Helper method for all product controls using dynamically generated run-time keys.
		/// </summary>
		/// <param name="type">Product control type.</param>
		/// <param name="instance">Product control instance being validated.</param>
		/// <param name="callingAsm">Calling assembly.</param>
		/// <param name="runtimeKey">Dynamically generated runtime key.</param>
		/// <returns></returns>
		internal static LicenseInfo Validate(System.Type type, object instance, System.Reflection.Assembly callingAsm, string runtimeKey)
		{
			// break into _doBreak();
			_doBreak();
			if (!IsC1Assembly(callingAsm) ||
				!runtimeKey.StartsWith("c1v01"))
			{
				return new LicenseInfo(type, LicenseStatus.Unlicensed);
			}

			return Validate(type, instance);
		}
		// determine license status
		internal static LicenseInfo newLicenseStatus(LicenseInfo licInfo, string licenseKey)
		{
			if (licInfo == null && licenseKey != null)
				licInfo = _gcLicenseInfo;
			return licInfo;
		}

        #endregion ** helper methods for ASP.NET Core

        #region object model

		[DoNotObfuscate]
		[System.Reflection.Obfuscation(Exclude = true)]
        static internal void ShowAboutBox(object instance)
		{
			// design-time only
			if (gcLicProvider.GetLicensedProduct() == null && LicenseManager.UsageMode == LicenseUsageMode.Designtime)
			{
				if (!System.Reflection.Assembly.GetExecutingAssembly().Equals(instance.GetType().Assembly))
				{
					Type typeInDLL = GetC1Type(instance);
					Type providerType = typeInDLL.Assembly.GetType("C1.Util.Licensing.ProviderInfo");
					MethodInfo miAbout = providerType.GetMethod("ShowAboutBox", BindingFlags.Static | BindingFlags.NonPublic, null, new Type[] { typeof(object) }, null);
					if (miAbout != null)
						miAbout.Invoke(null, new object[] { instance });

					// done?
					return;
				}
				else
				{
					if (gcLicProvider.GetLicensedProduct() == null && LicenseManager.UsageMode == LicenseUsageMode.Designtime)
						gcLicProvider.GetLicense(LicenseManager.CurrentContext, instance.GetType(), instance, false);
				}
			}

			// send to show
			gcLicProvider.ShowLicenseDialog(instance);
		}

		private static void ShowAboutBox(System.Type type, LicenseInfo licInfo)
		{
			// create new instance, show the dialog
			object instance = type.GetConstructor(Type.EmptyTypes).Invoke(new object[] { });
			gcLicProvider.ShowLicenseDialog(instance);
		}

		internal static void ShowAboutBox(System.Type type, LicenseInfo licInfo, bool designTime)
		{
			ShowAboutBox(type, null);
		}

		internal static System.Type GetC1Type(object instance)
		{
			System.Type type = instance.GetType();
			// get the first type that is from an assembly we're interested in
			while (type != null && type != typeof(object))
			{
				if (IsC1Assembly(type.Assembly))
					return type;
				type = type.BaseType;
			}
			return null;
		}

		static bool IsC1Assembly(System.Reflection.Assembly asm)
		{
			// An assembly is considered to be an C1 assembly of licensing if it is decorated with one or more
			// of the C1ProductInfoAttribute instances.
			object[] attribs = asm.GetCustomAttributes(false);
			foreach (object o in attribs)
			{
				if (o.GetType().Name == "C1ProductInfoAttribute")
					return true;
			}
			return false;
		}

		#endregion object model

	}
}
