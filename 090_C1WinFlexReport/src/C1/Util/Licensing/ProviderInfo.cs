/*
 * Central license check for the components. Validate lets allowed callers straight through. When
 * the entry assembly is a known design or test host, it asks the license manager for a design-time
 * license. Otherwise it fetches a runtime license, shows the license dialog at most once, and
 * throws LicenseException unless the state is product- or trial-activated. The result is cached in
 * a static field shared across the process, with a flag that lets later calls return early. The
 * about-box paths reuse that cached license instead of validating again.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using GrapeCity.Common;

namespace C1.Util.Licensing
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal class ProviderInfo
    {
        // GrapeCity product licensing info itself. Shared from outer to inner - instances(like grid)
        private static ILicenseData<GrapeCity.Common.C1Product> _gcLicenseInfo = null;
        /// <summary>
        /// Set once the dialog was shown or deferred through ShouldNag; with a cached license it
        /// lets later runtime checks skip the license manager.
        /// </summary>
        private static bool _nagged = false;

        /// <summary>
        /// Product used for runtime lookups and the about box; being static, its ValidProductCodes
        /// cache is computed once per process.
        /// </summary>
        private static GrapeCity.Common.C1Product _product = new GrapeCity.Common.C1WinformProduct();

        /// <summary>
        /// Delegates to Validate with the dialog enabled, so a failed check surfaces as
        /// LicenseException.
        /// </summary>
        public ILicenseData<GrapeCity.Common.C1Product> GetLicense(Type type, object instance, bool allowExceptions)
        {
            return Validate(type, instance);
        }


        internal static ILicenseData<GrapeCity.Common.C1Product> Validate(Type type, object instance)
        {
            return Validate(type, instance, true);
        }

        internal static ILicenseData<GrapeCity.Common.C1Product> Validate(Type type, object instance, bool showNagDialog)
        {
            // Allowed callers get a license object built in place, without touching the cache or
            // showing any dialog.
            if (Licensing.C1AllowedCallerAttribute.IsAllowedAssembly())
            {
                return new GrapeCity.Common.LicenseData<GrapeCity.Common.C1Product>(null, true, DateTime.MinValue);
            }

            // Design time is detected only from the entry assembly's full name, which must start
            // with the host name and end with the given public key token.
            var assemblyNameStart = Assembly.GetEntryAssembly().FullName;
            static bool isAssembly(string assemblyName, string start, string end)
            {
                return assemblyName.StartsWith(start) && assemblyName.EndsWith($"PublicKeyToken={end}");
            }

            bool isDesigntime = isAssembly(assemblyNameStart, "DesignToolsServer", "31bf3856ad364e35") ||
                isAssembly(assemblyNameStart, "testhost", "b03f5f7f11d50a3a");

            ActivationState state = ActivationState.NoLicense;

            if (isDesigntime)
            {
                C1GCLicenseManager.ValidProductCodes = _product.ValidProductCodes;

                ILicenseData<GrapeCity.Common.C1Product> lic = C1GCLicenseManager.GetDesigntimeLicense();
                string message = "";
                if (lic != null)
                {
                    lic.VerifyLicense(out state, out message);
                }
                // At design time a missing license shows the no-license dialog and then throws. An
                // expired one, whose verify message contains "Expired", throws without a dialog.
                // Any other result is cached and returned, whatever its state.
                if (lic == null ||
                    message.Contains("Expired"))
                {
                    if (lic == null)
                    {
                        // no license, fall back to NOLICENSE dialog
                        ILicenseData<GrapeCity.Common.C1Product> noLic = C1GCLicenseManager.GetNoLicenseData(new GrapeCity.Common.C1WinformProduct(), false);
                        ShowLicenseDialogCore(noLic.Product, noLic.State, noLic);
                    }

                    throw new LicenseException(type);
                }

                _gcLicenseInfo = lic;
                return lic;
            }

            // The cache answers only after the nag flag is set, so the first runtime call always
            // reaches the license manager.
            if (_gcLicenseInfo != null &&
                _nagged)
            {
                return _gcLicenseInfo;
            }

            ILicenseData<GrapeCity.Common.C1Product> licData = CheckRunTimeLicense();
            state = licData.State;

            if (state != ActivationState.ProductActivated)
            {
                if (!_nagged)
                {
                    // The dialog appears only when requested and the process is interactive.
                    // Otherwise the license is marked ShouldNag for later handling. Either way the
                    // flag is set, so this block runs once.
                    bool nagThread = showNagDialog && Environment.UserInteractive;
                    if (nagThread)
                    {
                        _nagged = true;
                        ShowLicenseDialogCore(licData.Product, state, licData);
                    }

                    if (!nagThread)
                    {
                        licData.ShouldNag = true;
                        _nagged = true;
                    }
                }
            }

            // The runtime result is cached before the state check, so even a license that is about
            // to throw is stored. Product and trial states return it; every other state throws
            // with the license text.
            _gcLicenseInfo = licData;
            switch (state)
            {
                case ActivationState.ProductActivated:
                case ActivationState.TrialActivated:
                    _nagged = _nagged || state == ActivationState.ProductActivated;
                    return licData;
                default:
                    throw new LicenseException(type, instance, licData.LicenseText);
            }
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        internal static string GetAboutBoxLicenseData(Type type, object instance)
        {
            string res = null;
            // Falls back to a full Validate when nothing is cached, which may show the dialog or
            // throw. The result has the form "name;state;days", e.g. "Product;TrialActivated;30".
            ILicenseData<GrapeCity.Common.C1Product> lic = _gcLicenseInfo != null ? _gcLicenseInfo : Validate(type, instance);
            if (lic != null)
            {
                res = lic.Product.Name + ";" + lic.State.ToString() + ";" + lic.GetLeftDays().ToString();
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
            // Only types that GetC1Type links to a product-info assembly get an about box;
            // otherwise nothing is shown.
            var type = GetC1Type(instance);
            if (type != null)
            {
                //we should always show the about box according to the license info gotten from designer.
                //we should not validate the license when showing the about box.
                ShowAboutBox(type, _gcLicenseInfo);
            }
        }

        private static void ShowAboutBox(Type type, ILicenseData<GrapeCity.Common.C1Product> licInfo)
        {
            ShowLicenseDialogCore(_product, licInfo.State, licInfo);
        }

        internal static void ShowAboutBox(Type type, ILicenseData<GrapeCity.Common.C1Product> licInfo, bool designTime)
        {
            ShowLicenseDialogCore(_product, licInfo.State, licInfo);
        }

        /// <summary>
        /// Walks from the instance's runtime type up through its base types and returns the first
        /// one declared in an assembly carrying the product-info attribute, or null if none is.
        /// </summary>
        internal static Type GetC1Type(object instance)
        {
            var type = instance.GetType();
            while (type != null && type != typeof(object))
            {
                if (IsC1Assembly(type.Assembly))
                {
                    return type;
                }

                type = type.BaseType;
            }

            return null;
        }
        /// <summary>
        /// Matches the attribute by type name rather than type identity, so an attribute with that
        /// name from any assembly counts.
        /// </summary>
        private static bool IsC1Assembly(Assembly asm)
        {
            foreach (var attr in asm.GetCustomAttributes(false))
            {
                if (attr.GetType().Name == "C1ProductInfoAttribute")
                {
                    return true;
                }
            }
            return false;
        }

        private static ILicenseData<GrapeCity.Common.C1Product> CheckRunTimeLicense()
        {
            // The accepted product codes are set before every runtime lookup, as the design-time
            // path also does.
            C1GCLicenseManager.ValidProductCodes = _product.ValidProductCodes;
            return C1GCLicenseManager.GetRuntimeLicense(_product);
        }

        protected static void ShowLicenseDialogCore(GrapeCity.Common.C1Product product, ActivationState state, ILicenseData<GrapeCity.Common.C1Product> licenseData)
        {
            // Under a Japanese UI culture the dialog resources switch to the Japanese set in this
            // assembly; the assignment is global and outlives the dialog.
            if (System.Globalization.CultureInfo.CurrentUICulture.Name == "ja-JP")
            {
                GrapeCity.Common.Resources.LicenseResource.ResourceManager = new ResourceManager("GrapeCity.Common.Resources.ja.LicenseResource", Assembly.GetExecutingAssembly());
                GrapeCity.Common.Resources.LicenseResource.Culture = new CultureInfo("ja");
            }

            // The license's own product wins, so the product argument matters only when
            // licenseData is null.
            if (licenseData != null)
            {
                product = licenseData.Product;
            }
            GrapeCity.Common.LicenseDialog<GrapeCity.Common.C1Product> dlg = new GrapeCity.Common.LicenseDialog<GrapeCity.Common.C1Product>(product, licenseData, null);
            dlg.ShowDialog();
        }
    }
}
