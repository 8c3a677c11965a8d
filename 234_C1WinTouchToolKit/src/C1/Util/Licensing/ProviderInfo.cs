/*
 * Checks licenses for the toolkit's types by asking a shared C1GCWFLicenseProvider for a License
 * and turning its key text into a LicenseInfo. For types from this assembly, the result is cached
 * in a static field and reused while it stays valid. Nag throws once the trial days are used up.
 * ShowAboutBox sends the license dialog request to the ProviderInfo in the assembly that owns the
 * component.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using GrapeCity.Common;
using SmartAssembly.Attributes;
using Obfuscation = System.Reflection.ObfuscationAttribute;

namespace C1.Util.Licensing
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	class ProviderInfo : LicenseProvider
	{
		static C1GCWFLicenseProvider gcLicProvider = new C1GCWFLicenseProvider();
		static string _gcLicenseKey = null;
		internal static LicenseInfo _gcLicenseInfo = null;

		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			return Validate(type, instance);
		}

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
			// True only for types declared in this assembly; only these results are cached and
			// reused.
			bool isStatic = type != null && type.Assembly.FullName == Assembly.GetExecutingAssembly().FullName;

			// A cached result is reused only if it is Valid; an expired or missing result forces a
			// fresh check.
			if (isStatic && _gcLicenseInfo != null && _gcLicenseInfo.IsValid)
			{
				return _gcLicenseInfo;
			}

			// SmartAssembly Unobfuscation
			// - is this being called from an assembly where the manifest is unobfuscated?
			// - if so, return LicenseStatus.Valid
			if (C1AllowedCallerAttribute.IsAllowedAssembly())
			{
				return new LicenseInfo(type, LicenseStatus.Valid);
			}

			_ = LicenseManager.CurrentContext;
			string licenseKey = null;
			bool allowExceptions = true;
			// The key stays empty rather than null if GetLicense throws, and is reset to null once
			// GetLicense returns.
			_gcLicenseKey = string.Empty; // in case GetLicense rethrows license exception, make sure that _gcLicenseKey is this by default instead of null
			License license = gcLicProvider.GetLicense(LicenseManager.CurrentContext, type, instance, allowExceptions);
			_gcLicenseKey = null;
			if (license != null)
			{
				licenseKey = license.LicenseKey;
				// The key text is matched by its ordinal prefix. A product key containing
				// "Expired" throws instead of returning a LicenseInfo.
				if (licenseKey.StartsWith("Product License", StringComparison.Ordinal))
				{
					_gcLicenseKey = licenseKey;
					if (licenseKey.Contains("Expired"))
					{
						throw new LicenseException(type);
					}
					licInfo = new LicenseInfo(type, LicenseStatus.Valid);
				}
				else if (licenseKey.StartsWith("Trial License", StringComparison.Ordinal))
				{
					if (licenseKey.Contains("Expired"))
					{
						licInfo = new LicenseInfo(type, LicenseStatus.Expired);
					}
					else
					{
						licInfo = new LicenseInfo(type, LicenseStatus.Valid);
					}
					// Setting days left from the provider also switches the status to Expired when
					// the count is 0 or less. For example, 0 becomes -1 and the status becomes
					// Expired.
					licInfo.EvaluationDaysLeft = gcLicProvider.GetTrialDaysRemaining();
				}
			}
			else
			{
				// When there is no License at all, the method throws instead of returning
				// Unlicensed.
				throw new LicenseException(type);
			}

			// The cache is written even when licInfo is null, which happens when the key matches
			// neither prefix.
			if (isStatic)
			{
				_gcLicenseInfo = licInfo;
			}

			return licInfo;
		}

		internal static void _doBreak() { }

		internal static void Nag(Type type, LicenseInfo li, bool designTime)
		{
			int daysLeft = li.EvaluationDaysLeft;

			// This happens when license validation fails in the design-time.
			// In this case, give warning on design surface.
			// ex. After trial expiration,
			//     they simply drag a control to form on a designer.
			if (designTime &&
				 li != null && !li.IsValid && li.IsExpired) throw new LicenseException(li.Type);

			// For example, a trial with -1 days left throws here even at run time.
			if (daysLeft <= 0) throw new LicenseException(li.Type);
		}

		internal static LicenseInfo Validate(Type type, object instance, Assembly callingAsm, string runtimeKey)
		{
			_doBreak();
			// The caller gets Unlicensed unless it is an assembly carrying C1ProductInfoAttribute
			// and its key starts with "c1v01".
			if (!IsC1Assembly(callingAsm) || !runtimeKey.StartsWith("c1v01"))
			{
				return new LicenseInfo(type, LicenseStatus.Unlicensed);
			}
			return Validate(type, instance);
		}

		internal static LicenseInfo newLicenseStatus(LicenseInfo licInfo, string licenseKey)
		{
			// The cached result is used only when no LicenseInfo was passed and a key string was
			// given.
			if (licInfo == null && licenseKey != null)
			{
				licInfo = _gcLicenseInfo;
			}
			return licInfo;
		}

		#region Show About box

		[Obfuscation(Exclude = true)]
		internal static void ShowAboutBox(object instance)
		{
			if (gcLicProvider.GetLicensedProduct() == null
				&& LicenseManager.UsageMode == LicenseUsageMode.Designtime)
			{
				// A component from another assembly has its dialog shown by that assembly's own
				// ProviderInfo, found through reflection, so that assembly's provider is used.
				if (Assembly.GetExecutingAssembly() != instance.GetType().Assembly)
				{
					Type tp = GetC1Type(instance);

					MethodInfo mi = tp.Assembly.GetType("C1.Util.Licensing.ProviderInfo").GetMethod("ShowAboutBox",
									BindingFlags.Static | BindingFlags.NonPublic, null,
									new Type[] { typeof(object) }, null);
					mi?.Invoke(null, new[] { instance });
					return;
				}
				else if (gcLicProvider.GetLicensedProduct() == null && LicenseManager.UsageMode == LicenseUsageMode.Designtime)
				{
					// At design time with no licensed product yet, the license is loaded first,
					// without exceptions, so the dialog can show it.
					gcLicProvider.GetLicense(LicenseManager.CurrentContext, instance.GetType(), instance, false);
				}
			}
			gcLicProvider.ShowLicenseDialog(instance);
		}

		static void ShowAboutBox(Type type, LicenseInfo licInfo)
		{
			// The type needs a public parameterless constructor, because an instance is created
			// only to pass to the dialog.
			ConstructorInfo c = type.GetConstructor(System.Type.EmptyTypes);
			object inst = c.Invoke(new object[] { });
			gcLicProvider.ShowLicenseDialog(inst);
		}

		internal static void ShowAboutBox(Type type, LicenseInfo licInfo, bool designTime)
		{
			ShowAboutBox(type, null);
		}

		internal static Type GetC1Type(object instance)
		{
			// Walks from the instance's type up its base types and returns the most derived type
			// whose assembly counts as a C1 assembly, or null.
			for (Type tp = instance.GetType(); tp != null && tp != typeof(object); tp = tp.BaseType)
			{
				Assembly asm = tp.Assembly;
				if (IsC1Assembly(asm))
				{
					return tp;
				}
			}
			return null;
		}

		static bool IsC1Assembly(Assembly asm)
		{
			// The attribute is matched by its simple type name, so an attribute of that name from
			// any namespace or assembly counts.
			object[] attrs = asm.GetCustomAttributes(false);
			foreach (object a in attrs)
			{
				if (a.GetType().Name == "C1ProductInfoAttribute")
				{
					return true;
				}
			}
			return false;
		}

		#endregion
	}
}
