/*
 * Validates component licenses by asking a shared license provider for a license, mapping the key
 * text it returns to a LicenseInfo, and caching the result for types from the executing assembly.
 * GetLicense and every shorter Validate overload end in the four-argument Validate, which returns
 * a cached valid result first, then admits allowed calling assemblies, and otherwise classifies
 * the provider's key as a product or trial license. Nag turns an expired or used-up trial into a
 * LicenseException, and the ShowAboutBox overloads show the provider's license dialog, forwarding
 * to another assembly by reflection when needed.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
using System.Resources;
using C1.Util;
using C1.Util.Licensing;
using C1.Util.Localization;
using SmartAssembly.Attributes;
using GrapeCity.Common;
using System.Runtime.CompilerServices;

namespace C1.Util.Licensing
{
	/// <summary>
	/// allows license checking within the component design environment
	/// </summary>
    [DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	class ProviderInfo : LicenseProvider
	{
        private static GrapeCity.Common.C1GCWFLicenseProvider gcLicProvider = new GrapeCity.Common.C1GCWFLicenseProvider();


        private static string _gcLicenseKey = null;
        /// <summary>
        /// Last result computed for a top-level type; read by the fast path in Validate and by
        /// newLicenseStatus.
        /// </summary>
        internal static LicenseInfo _gcLicenseInfo = null;

		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			// context and allowExceptions are not passed on; Validate reads
			// LicenseManager.CurrentContext itself.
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

            // A type is top-level only when its assembly's full name equals the executing
            // assembly's; a null type never reads or fills the cache.
            bool fIsTopLevelControl = (type != null) && (type.Assembly.FullName == Assembly.GetExecutingAssembly().FullName);

            // Once we've validated an instance of ANY top-level control, we store the resulting LicenseInfo object in a static field we can quickly retrieve for each successive check.
            if (fIsTopLevelControl && _gcLicenseInfo != null && _gcLicenseInfo.IsValid)
            {
                // Only a valid cached result short-circuits; an expired or unset cache falls
                // through to a fresh provider check.
                return _gcLicenseInfo;
            }
            // Allowed callers get a new Valid LicenseInfo that is not cached, so this test runs
            // again on each of their calls.
            if (C1AllowedCallerAttribute.IsAllowedAssembly())
            {
                // appdomain is trusted.
                return new LicenseInfo(type, LicenseStatus.Valid);
            }

            // Note: instance may be null if this is a static license check (i.e. a check initiated by the class constructor)
            LicenseContext ctx = LicenseManager.CurrentContext;

            // prepare license key for gcLicProvider here.
            string key = null;
            bool acceptExp = true;
            // The key field is empty during the provider call, null after it, and keeps the key
            // only once a product license is found.
            _gcLicenseKey = String.Empty;
            License gcLic = gcLicProvider.GetLicense(LicenseManager.CurrentContext, type, instance, acceptExp);
            _gcLicenseKey = null;
            if (gcLic != null)
            {
                key = gcLic.LicenseKey;
                // Keys are classified by ordinal, case-sensitive prefix: a product key containing
                // "Expired" throws, while a trial key containing it yields an Expired status
                // instead. A key with neither prefix leaves licInfo null, and that null is
                // returned and, for top-level types, cached.
                if (key.StartsWith("Product License", StringComparison.Ordinal))
                {
                    _gcLicenseKey = key;
                    if (key.Contains("Expired"))
                        throw new LicenseException(type);
                    else
                    {
                        licInfo = new LicenseInfo(type, LicenseStatus.Valid);
                    }
                }
                else if (key.StartsWith("Trial License", StringComparison.Ordinal))
                {
                    if (key.Contains("Expired"))
                        licInfo = new LicenseInfo(type, LicenseStatus.Expired);
                    else
                        licInfo = new LicenseInfo(type, LicenseStatus.Valid);
                    // The setter adjusts the value: 0 days becomes -1 and the status becomes
                    // Expired even if the key did not say so, while 5 stays 5 with status
                    // unchanged.
                    licInfo.EvaluationDaysLeft = gcLicProvider.GetTrialDaysRemaining();
                }
            }
            else
                throw new LicenseException(type);

            if (fIsTopLevelControl)
            {
                // Stores whatever was computed, including an expired trial, which the fast path
                // above will not reuse.
                _gcLicenseInfo = licInfo;
            }
            return licInfo;
        }

        static internal void _doBreak()
        {

        }

        /// <summary>
        /// Throws a license exception if the trial has expired or has no days left.
        /// </summary>
        /// <param name="li">The License Info for this check.</param>
        /// <param name="designTime">True if this is a design-time license check.</param>
        /// 
        internal static void Nag(Type type, LicenseInfo li, bool designTime)
        {
            int nDaysLeft = li.EvaluationDaysLeft;
            // Throws for an expired license at design time, or in either mode whenever the days
            // left are zero or below.
            if ((designTime && li != null && !li.IsValid && li.IsExpired) || (li.EvaluationDaysLeft <= 0))
                throw new LicenseException(li.Type);
        }

        internal static LicenseInfo Validate(Type type, object instance, Assembly callingAsm, string runtimeKey)
        {
            _doBreak();

            // Callers whose assembly lacks the product-info attribute, or whose key lacks this
            // prefix, get an Unlicensed result without the provider being asked.
            if (!IsC1Assembly(callingAsm) || !runtimeKey.StartsWith("c1v01"))
                return new LicenseInfo(type, LicenseStatus.Unlicensed);

            return Validate(type, instance);
        }

        /// <summary>
        /// Returns the given license info; when none is given but a license key is,
        /// returns the license info cached by the last top-level validation.
        /// </summary>
        /// <param name="licInfo"></param>
        /// <param name="licenseKey"></param>
        /// <returns></returns>
        internal static LicenseInfo newLicenseStatus(LicenseInfo licInfo, string licenseKey)
        {
            // Falls back to the cache only when no info is given but a key is; with a null key the
            // given value is returned unchanged.
            if (licInfo == null && licenseKey != null)
            {
                licInfo = _gcLicenseInfo;
            }

            return licInfo;
        }

        [DoNotObfuscate]
        [System.Reflection.Obfuscation(Exclude = true)]
        internal static void ShowAboutBox(object instance)
        {
            var productName = gcLicProvider.GetLicensedProduct();
            if (productName == null && LicenseManager.UsageMode == LicenseUsageMode.Designtime)
            {
                // For an instance whose type lives in another assembly, the call goes by
                // reflection to ShowAboutBox(object) in the assembly of its nearest base type
                // carrying the product-info attribute, and this assembly's dialog is not shown.
                if (Assembly.GetExecutingAssembly() != instance.GetType().Assembly)
                {
                    var type = GetC1Type(instance);
                    Type provType = type.Assembly.GetType("C1.Util.Licensing.ProviderInfo");
                    MethodInfo mi = provType.GetMethod("ShowAboutBox", BindingFlags.Static | BindingFlags.NonPublic
                        , null, new Type[] { typeof(object) }, null);
                    if (mi != null)
                    {
                        mi.Invoke(null, new object[] { instance });
                    }
                    return;
                }
                if (gcLicProvider.GetLicensedProduct() == null && LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                {
                    gcLicProvider.GetLicense(LicenseManager.CurrentContext, instance.GetType(), instance, false);
                }
            }
            gcLicProvider.ShowLicenseDialog(instance);
        }

        private static void ShowAboutBox(Type type, LicenseInfo licInfo)
        {
            // The type needs a public parameterless constructor; the dialog is shown for a new
            // instance, not an existing one.
            Object instance = type.GetConstructor(Type.EmptyTypes).Invoke(new object[0]);
            gcLicProvider.ShowLicenseDialog(instance);
        }

        internal static void ShowAboutBox(Type type, LicenseInfo licInfo, bool designTime)
        {
            ShowAboutBox(type, null);
        }

        internal static Type GetC1Type(object instance)
        {
            // Walks from the runtime type through its base types, stopping before object; e.g. for
            // a user class derived from a product control, the control's type is returned.
            for (Type t = instance.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                if (IsC1Assembly(t.Assembly))
                    return t;
            }

            return null;
        }

        private static bool IsC1Assembly(Assembly asm)
        {
            // Matches attributes by type name, not type identity, so an attribute with that name
            // from any assembly counts.
            System.Object[] attribs = asm.GetCustomAttributes(false);
            for (int i = 0; i < attribs.Length; i++)
                if (attribs[i].GetType().Name == "C1ProductInfoAttribute")
                    return true;

            return false;
        }
    }
}
