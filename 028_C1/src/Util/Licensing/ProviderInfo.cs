/*
 * Decides whether a component may run and shows the license dialog. Validate first lets exempt
 * callers through with a LicenseData built from null, true and DateTime.MinValue. It then checks
 * the entry assembly: under a recognized design-tools or test host it requires a design-time
 * license that has not expired. Otherwise it fetches the runtime license, nags at most once per
 * process, and throws LicenseException unless the product or trial is activated. The static fields
 * hold the last license and whether a nag happened, and the about-box helpers reuse them.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Resources;
using System.Linq;
using System.Globalization;
using GrapeCity.Common;
using GrapeCity.Common.Resources;

namespace C1.Util.Licensing
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal class ProviderInfo
    {
        /// <summary>
        /// Becomes true once a dialog was shown or ShouldNag was set, or once the product is
        /// activated; together with a cached license it short-circuits later runtime checks.
        /// </summary>
        static bool _nagged;
        /// <summary>
        /// Last license obtained by Validate; the about-box methods read it.
        /// </summary>
        static ILicenseData<C1Product> _gcLicenseInfo = null;
        /// <summary>
        /// Supplies the product codes handed to the license manager and is the fallback product for
        /// the about box.
        /// </summary>
        static C1Product _product = new C1WinformProduct();

        public ILicenseData<C1Product> GetLicense(System.Type type, object instance, bool allowExceptions)
        {
            return Validate(type, instance);
        }

        /// <summary>
        /// see http://www.codeproject.com/KB/cs/UsingLicenseProvider.aspx for more information.
        /// </summary>
        internal static ILicenseData<C1Product> Validate(Type type, object instance)
        {
            return Validate(type, instance, true);
        }

        internal static ILicenseData<C1Product> Validate(Type type, object instance, bool showNagDialog)
        {
            // True when the name starts with the given prefix and ends with that exact public key
            // token.
            Func<string, string, string, bool> isAssembly = (assemblyName, start, end) =>
            {
                return assemblyName.StartsWith(start) && assemblyName.EndsWith("PublicKeyToken=" + end);
            };

            if (C1AllowedCallerAttribute.IsAllowedAssembly())
            {
                return new LicenseData<C1Product>(null, true, DateTime.MinValue);
            }
            else
            {
                var asmName = Assembly.GetEntryAssembly().FullName;
                // Hosts are recognized by a name prefix plus a fixed public key token; both hosts
                // take the design-time branch.
                var isDesignTools = isAssembly(asmName, "DesignToolsServer", "31bf3856ad364e35")
                    || isAssembly(asmName, "testhost", "b03f5f7f11d50a3a");
                var verified = ActivationState.NoLicense;
                if (isDesignTools)
                {
                    // The codes must be set before fetching the license so the manager checks
                    // against this product's accepted codes.
                    C1GCLicenseManager.ValidProductCodes = _product.ValidProductCodes;
                    var lic = C1GCLicenseManager.GetDesigntimeLicense();
                    var licenseText = "";
                    if (null != lic)
                        lic.VerifyLicense(out verified, out licenseText);
                    // A missing license or one whose text mentions "Expired" stops the component;
                    // the dialog is shown only in the missing case.
                    if (null== lic || licenseText.Contains("Expired"))
                    {
                        if (null == lic)
                        {
                            var noLic = C1GCLicenseManager.GetNoLicenseData(new C1WinformProduct(), false);
                            ShowLicenseDialogCore(noLic.Product, noLic.State, noLic);
                        }
                        throw new LicenseException(type);
                    }
                    _gcLicenseInfo = lic;
                    return lic;
                }
                else if (_gcLicenseInfo != null && _nagged)
                {
                    return _gcLicenseInfo;
                }

                ILicenseData<C1Product> gcLic = CheckRunTimeLicense();

                verified = gcLic.State;
                // Nag once: a dialog is shown only when showNagDialog is set and the process is
                // interactive; otherwise ShouldNag is set so the license carries the request. In
                // both branches _nagged ends up true.
                if (verified != ActivationState.ProductActivated && !_nagged)
                {
                    if (showNagDialog && Environment.UserInteractive)
                    {
                        _nagged = true;
                        ShowLicenseDialogCore(gcLic.Product, verified, gcLic);
                    }
                    if (!_nagged)
                    {
                        gcLic.ShouldNag = true;
                        _nagged = true;
                    }
                }

                _gcLicenseInfo = gcLic;

                switch (verified)
                {
                    case ActivationState.ProductActivated:
                    case ActivationState.TrialActivated:
                        // Trial licenses return without touching the flag here; the block above
                        // already set it.
                        if (verified == ActivationState.ProductActivated) _nagged = true;
                        return gcLic;
                }
                // Every other state, such as expired or no license, rejects the component with the
                // license's own text.
                throw new LicenseException(type, instance, gcLic.LicenseText);
            }
        }

        /// <summary>
        /// Returns "Name;State;DaysLeft", for example "Product;TrialActivated;25", validating first
        /// when nothing is cached; the fixed string is returned if no license data is available.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        internal static string GetAboutBoxLicenseData(Type type, object instance)
        {
            string res = null;
            var licInfo = _gcLicenseInfo !=null ? _gcLicenseInfo : Validate(type, instance);

            if (licInfo != null)
            {
                res = licInfo.Product.Name + ";" + licInfo.State.ToString() + ";" + licInfo.GetLeftDays().ToString();
            }
            else
            {
                res = "VelteNor WinForms;NoLicense;-1";
            }
            return res;
        }
        
        [System.Reflection.Obfuscation(Exclude = true)]
        internal static void ShowAboutBox(object instance)
        {
            // Finds the first type in the instance's hierarchy that comes from a product assembly;
            // nothing is shown if there is none.
            var t = GetC1Type(instance);
            if (t != null)
            {
                ShowAboutBox(t, _gcLicenseInfo);
            }
        }

        /// <summary>
        /// The type parameter is not used; the dialog shows the cached product with the given
        /// license's state.
        /// </summary>
        static void ShowAboutBox(Type type, ILicenseData<C1Product> licInfo)
        {
            ShowLicenseDialogCore(_product, licInfo.State, licInfo);
        }

        internal static void ShowAboutBox(Type type, ILicenseData<C1Product> licInfo, bool designTime)
        {
            ShowLicenseDialogCore(_product, licInfo.State, licInfo);
        }

        /// <summary>
        /// Walks from the runtime type up through its base types, stopping before object, and
        /// returns the first type whose assembly carries the product-info attribute.
        /// </summary>
        internal static Type GetC1Type(object instance)
        {
            for(Type t = instance.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                if (IsC1Assembly(t.Assembly))
                    return t;
            }
            return null;
        }

        /// <summary>
        /// Matches by type name only, so an identically named attribute defined in another assembly
        /// also counts.
        /// </summary>
        static bool IsC1Assembly(Assembly asm)
        {
            var attrs = asm.GetCustomAttributes(false);
            foreach (var attr in attrs)
            {
                var t = attr.GetType();
                if (t.Name == "C1ProductInfoAttribute")
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The code list is set before the lookup for the same reason as in the design-time branch.
        /// </summary>
        private static ILicenseData<C1Product> CheckRunTimeLicense()
        {
            C1GCLicenseManager.ValidProductCodes = _product.ValidProductCodes;
            return C1GCLicenseManager.GetRuntimeLicense(_product);
        }

        protected static void ShowLicenseDialogCore(C1Product product, ActivationState state, ILicenseData<C1Product> licenseData)
        {
            // Under ja-JP the shared resource manager is switched to the Japanese resources; the
            // change persists for later dialogs.
            if (System.Globalization.CultureInfo.CurrentUICulture.Name == "ja-JP")
            {
                LicenseResource.ResourceManager = new ResourceManager("GrapeCity.Common.Resources.ja.LicenseResource", Assembly.GetExecutingAssembly());
                LicenseResource.Culture = new CultureInfo("ja");
            }

            if (licenseData != null)
            {
                // The license's own product takes precedence over the product passed in.
                product = licenseData.Product;
            }

            // Shown modally, so validation waits until the user closes the dialog.
            new LicenseDialog<C1Product>(product, licenseData, null).ShowDialog();
        }
    }
}
