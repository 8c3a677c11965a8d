/*
 * Supplies licenses for component types by asking a C1GCWFLicenseProvider and turning its key text
 * into a LicenseInfo. GetLicense and the shorter Validate overloads all end in the four-argument
 * Validate. That method returns a cached valid result for this assembly's types, or a Valid
 * license when an allowed caller is on the stack. Otherwise it classifies the provider's key as a
 * product or trial license and throws LicenseException when there is no license or the product
 * license is expired. The static provider and cache fields are shared by all calls. ShowAboutBox
 * opens the provider's license dialog, or hands instances from another assembly to that assembly's
 * own ProviderInfo.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using C1.Win;
using GrapeCity.Common;
using SmartAssembly.Attributes;


namespace C1.Util.Licensing
{
	[DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	class ProviderInfo : LicenseProvider
	{

		/// <summary>
		/// One provider instance serves every validation and about-box call.
		/// </summary>
		static C1GCWFLicenseProvider gcLicProvider = new C1GCWFLicenseProvider();


		public override License GetLicense(LicenseContext context, Type type, Object instance, Boolean allowExceptions)
		{
			return Validate(type, instance);
		}

		/// <summary>
		/// Set to an empty string only around the provider call and cleared straight after it. It
		/// keeps the key only when a product license is found.
		/// </summary>
		static string _gcLicenseKey = null;
		/// <summary>
		/// Last result for types of this assembly. Validate reuses it only while it is Valid, so an
		/// expired or null entry forces a fresh check.
		/// </summary>
		static internal LicenseInfo _gcLicenseInfo = null;
		internal static LicenseInfo Validate(Type type, object instance)
		{
			return Validate(type, instance, true);
		}

		internal static LicenseInfo Validate(Type type, object instance, bool showNagDialog)
		{
			return Validate(type, instance, showNagDialog, true);
		}

		internal static LicenseInfo Validate(Type type, object instance, bool showNagDialog, bool useAppDomainTest)
		{
			LicenseInfo licInfo = null;
			// Compared by assembly full name, so a null type never uses or fills the cache.
			bool thisAssembly = type != null && type.Assembly.FullName == Assembly.GetExecutingAssembly().FullName;

			// use cache
			if (thisAssembly && _gcLicenseInfo != null && _gcLicenseInfo.IsValid)
			{
				return _gcLicenseInfo;
			}

			// allowed neighbor caller check
			if (C1AllowedCallerAttribute.IsAllowedAssembly())
			{
				return new LicenseInfo(type, LicenseStatus.Valid);
			}

			var currContext = LicenseManager.CurrentContext;
			string licenseKey = null;
			// Passed as the LicenseProvider allowExceptions argument, letting the provider throw
			// when no license can be granted.
			bool allowExceptions = true;

			_gcLicenseKey = string.Empty;
			License license = gcLicProvider.GetLicense(LicenseManager.CurrentContext, type, instance, allowExceptions);
			_gcLicenseKey = null;
			if (license != null)
			{
				licenseKey = license.LicenseKey;
				// The key text decides the status. Prefix tests are ordinal and case-sensitive,
				// and "Expired" is matched case-sensitively anywhere in the key.
				if (licenseKey.StartsWith("Product License", StringComparison.Ordinal))
				{
					_gcLicenseKey = licenseKey;
					if (licenseKey.Contains("Expired"))
					{
						throw new LicenseException(type);
					}
					else
					{
						licInfo = new LicenseInfo(type, LicenseStatus.Valid);
					}
				}
				else if (licenseKey.StartsWith("Trial License", StringComparison.Ordinal))
				{
					// Trial keys never throw here. The provider's remaining day count goes through
					// the EvaluationDaysLeft setter, which also marks the license Expired when the
					// count is zero or less.
					if (licenseKey.Contains("Expired"))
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

			// A key with neither prefix leaves licInfo null. Validate then returns null, and for
			// this assembly caches it; the cache test above ignores a null entry.
			if (thisAssembly)
			{
				_gcLicenseInfo = licInfo; // cache it
			}
			return licInfo;
		}

		internal static void _doBreak()
		{
		}

		/// <summary>
		/// Throws LicenseException at design time when the license is expired, or at any time when
		/// EvaluationDaysLeft is zero or less. A Valid license yields 31 days and passes. Reading
		/// the property also fixes its cached value.
		/// </summary>
		internal static void Nag(Type type, LicenseInfo li, bool designTime)
		{
			int evalDaysLeft = li.EvaluationDaysLeft;
			if ((designTime && li != null && !li.IsValid && li.IsExpired) || li.EvaluationDaysLeft <= 0)
			{
				LicenseException licensingException = new LicenseException(li.Type);
				throw licensingException;
			}
		}

		/// <summary>
		/// Runs the normal check only when the calling assembly carries C1ProductInfoAttribute and
		/// the runtime key starts with "c1v01". Otherwise it returns an Unlicensed result without
		/// throwing.
		/// </summary>
		internal static LicenseInfo Validate(Type type, object instance, Assembly callingAsm, string runtimeKey)
		{
			_doBreak();
			if (IsC1Assembly(callingAsm) && runtimeKey.StartsWith("c1v01"))
			{
				return Validate(type, instance);
			}
			else
			{
				return new LicenseInfo(type, LicenseStatus.Unlicensed);
			}
		}

		/// <summary>
		/// Falls back to the cached result only when no LicenseInfo is passed and a key is present.
		/// A non-null licInfo is returned unchanged.
		/// </summary>
		static internal LicenseInfo newLicenseStatus(LicenseInfo licInfo, string licenseKey)
		{
			if (licInfo == null && licenseKey != null)
				licInfo = _gcLicenseInfo;
			return licInfo;
		}


		/// <summary>
		/// At design time with no licensed product, an instance whose type comes from another
		/// assembly is passed by reflection to ShowAboutBox(object) on that assembly's
		/// ProviderInfo, found through the nearest C1 base type. This method then returns without
		/// showing its own dialog. If that method is not found, nothing is shown. For this
		/// assembly's instances a license is requested first, then the dialog opens.
		/// </summary>
		[DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		internal static void ShowAboutBox(Object instance)
		{
			if (gcLicProvider.GetLicensedProduct() == null && LicenseManager.UsageMode == LicenseUsageMode.Designtime)
            {
				if (Assembly.GetExecutingAssembly() != instance.GetType().Assembly)
				{
					Type c1type = GetC1Type(instance);
					Type providerType = c1type.Assembly.GetType("C1.Util.Licensing.ProviderInfo");
					var showAboutBoxMet = providerType.GetMethod("ShowAboutBox", BindingFlags.NonPublic | BindingFlags.Static, null, new Type[] { typeof(object) }, null);
					showAboutBoxMet?.Invoke(null, new object[] { instance });
					return;
				}
				else
				{
					if (gcLicProvider.GetLicensedProduct() == null
						&& LicenseManager.UsageMode == LicenseUsageMode.Designtime)
					{
						gcLicProvider.GetLicense(LicenseManager.CurrentContext, instance.GetType(), instance, false);
					}
				}
			}
			gcLicProvider.ShowLicenseDialog(instance);
		}

		static void ShowAboutBox(Type type, LicenseInfo licInfo)
		{
			// Creates an instance only to hand it to the dialog. This requires a public
			// parameterless constructor, and licInfo is not used.
			object instance = type.GetConstructor(Type.EmptyTypes).Invoke(new object[] { });
			gcLicProvider.ShowLicenseDialog(instance);
		}


		/// <summary>
		/// Both extra arguments are dropped; the call forwards with a null LicenseInfo.
		/// </summary>
		internal static void ShowAboutBox(Type type, LicenseInfo licInfo, bool designTime)
		{
			ShowAboutBox(type, null);
		}

		/// <summary>
		/// Walks from the instance's own type up its base types and returns the first one whose
		/// assembly passes IsC1Assembly. For example, a user class derived from a C1 control yields
		/// that control's type. Returns null when no type qualifies, stopping before System.Object.
		/// </summary>
		internal static Type GetC1Type(Object instance)
		{
			Type type = instance.GetType();
			while (type != null && type != typeof(object))
			{
				if (IsC1Assembly(type.Assembly))
					return type;
				type = type.BaseType;
			}
			return null;
		}

		/// <summary>
		/// Matches attributes by simple type name, not by type identity, so an attribute named
		/// C1ProductInfoAttribute from any assembly counts. Only assembly-level attributes are
		/// examined.
		/// </summary>
		static bool IsC1Assembly(Assembly asm)
		{
			object[] attributes = asm.GetCustomAttributes(false);
			foreach (var att in attributes)
			{
				if (att.GetType().Name == "C1ProductInfoAttribute")
					return true;
			}

			return false;
		}
	}
}
