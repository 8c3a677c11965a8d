/*
 * Decides whether a licensed component may be used, returning license data or throwing
 * LicenseException. Validate first accepts callers listed by C1AllowedCallerAttribute. It then
 * takes a design-time path when the entry assembly matches one of two name and token pairs, and
 * otherwise checks the runtime license and caches the result in static fields. The about-box
 * helpers read that cached data and show the same dialog that license prompts use.
 */
using GrapeCity.Common;
using System;
using System.ComponentModel;
using System.Reflection;

namespace C1.Util.Licensing
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal class ProviderInfo
    {
        /// <summary>
        /// Holds the last license data obtained at design time or at runtime, which later calls and
        /// the about box reuse.
        /// </summary>
        private static ILicenseData<C1Product> _gcLicenseInfo = null;
        /// <summary>
        /// Set once a prompt has been shown or deferred, or once the product is activated. Together
        /// with cached data, it lets Validate return early.
        /// </summary>
        private static bool _nagged;
        private static C1Product _product = new GrapeCity.Common.C1WinformProduct();

        /// <summary>
        /// Always delegates to Validate with the dialog allowed.
        /// </summary>
        public ILicenseData<C1Product> GetLicense(Type type, object instance, bool allowExceptions)
        {
            return Validate(type, instance);
        }

        internal static ILicenseData<C1Product> Validate(Type type, object instance)
        {
            return Validate(type, instance, true);
        }

        internal static ILicenseData<C1Product> Validate(Type type, object instance, bool showNagDialog)
        {
            // True only when the name starts with start and ends with "PublicKeyToken=" followed
            // by end.
            bool isAssembly(string assemblyName, string start, string end)
            {
                return assemblyName.StartsWith(start) && assemblyName.EndsWith("PublicKeyToken=" + end);
            }

            // An allowed caller gets license data at once, without a lookup and without touching
            // the caches.
            if (C1AllowedCallerAttribute.IsAllowedAssembly())
            {
                return new LicenseData<C1Product>(null, true, DateTime.MinValue);
            }

            string entryName = Assembly.GetEntryAssembly().FullName;

            bool isCalledByDesigner = false;
            isCalledByDesigner = isAssembly(entryName, "DesignToolsServer", "31bf3856ad364e35") || isAssembly(entryName, "testhost", "b03f5f7f11d50a3a");
            ActivationState state = ActivationState.NoLicense;
            if (isCalledByDesigner)
            {
                // The code list must be set before the design-time lookup so that the manager sees
                // this product's codes.
                C1GCLicenseManager.ValidProductCodes = _product.ValidProductCodes;
                ILicenseData<C1Product> data = C1GCLicenseManager.GetDesigntimeLicense();
                string licenseText = "";
                if (data != null) data.VerifyLicense(out state, out licenseText);
                // With no license, a no-license dialog is shown and then the exception is thrown.
                // A license whose text contains "Expired" throws without a dialog.
                if (data == null || licenseText.Contains("Expired"))
                {
                    if (data == null)
                    {
                        ILicenseData<C1Product> cp1 = C1GCLicenseManager.GetNoLicenseData(new C1WinformProduct(), false);
                        ShowLicenseDialogCore(cp1.Product, cp1.State, cp1);
                    }
                    throw new LicenseException(type);
                }
                // The design-time result is cached, but _nagged is left untouched, so the runtime
                // path still runs its own check later.
                _gcLicenseInfo = data;
                return data;
            }

            // Once data is cached and the nag is handled, later calls return the cached data
            // without checking again.
            if (_gcLicenseInfo != null && _nagged)
            {
                return _gcLicenseInfo;
            }

            ILicenseData<C1Product> licenseDataRuntime = CheckRunTimeLicense();
            ActivationState apState = licenseDataRuntime.State;
            state = apState;
            if (apState != ActivationState.ProductActivated)
            {
                // The nag is handled at most once per process. The dialog appears only when it is
                // allowed and the session is interactive; otherwise ShouldNag is set on the data
                // instead.
                if (!_nagged)
                {
                    if (showNagDialog && Environment.UserInteractive)
                    {
                        _nagged = true;
                        ShowLicenseDialogCore(licenseDataRuntime.Product, state, licenseDataRuntime);
                    }

                    // set the nag flag to display the nag when user build the app next time
                    if (!_nagged)
                    {
                        licenseDataRuntime.ShouldNag = true;
                        _nagged = true;
                    }
                }
            }
            _gcLicenseInfo = licenseDataRuntime;

            switch (state)
            {
                case ActivationState.ProductActivated:
                case ActivationState.TrialActivated:
                    // Activation marks the nag as handled so that later calls take the cached
                    // path. A trial leaves the flag as it was.
                    _nagged |= state == ActivationState.ProductActivated ? true : false;
                    return licenseDataRuntime;
            }
            // Any state other than activated or trial throws with the license text from the data.
            throw new LicenseException(type, instance, licenseDataRuntime.LicenseText);
        }
        [Obfuscation(Exclude = true)]
        internal static string GetAboutBoxLicenseData(Type type, object instance)
        {
            string retData = null;
            // Uses the cached data when present; otherwise Validate runs, which may show a dialog
            // or throw.
            ILicenseData<C1Product> licData = _gcLicenseInfo != null ? _gcLicenseInfo : Validate(type, instance);

            if (licData != null)
            {
                // Builds "name;state;days", for example "Name;TrialActivated;12" for a trial with
                // 12 days left.
                retData = licData.Product.Name + ";" + licData.State.ToString() + ";" + licData.GetLeftDays().ToString();
            }
            else
            {
                retData = "VelteNor WinForms;NoLicense;-1";
            }
            return retData;
        }
        [Obfuscation(Exclude = true)]
        internal static void ShowAboutBox(object instance)
        {
            Type type = GetC1Type(instance);
            if (type != null)
                ShowAboutBox(type, _gcLicenseInfo);
        }

        private static void ShowAboutBox(Type type, ILicenseData<C1Product> licInfo)
        {
            ShowLicenseDialogCore(_product, licInfo.State, licInfo);
        }

        internal static void ShowAboutBox(Type type, ILicenseData<C1Product> licInfo, bool designTime)
        {
            ShowLicenseDialogCore(_product, licInfo.State, licInfo);
        }

        internal static Type GetC1Type(object instance)
        {
            // Walks from the instance's runtime type up through its base types, stopping before
            // object, and returns the first type whose assembly qualifies.
            for (Type type = instance.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                if (IsC1Assembly(type.Assembly))
                {
                    return type;
                }
            }
            return null;
        }

        private static bool IsC1Assembly(Assembly asm)
        {
            object[] attributes = asm.GetCustomAttributes(false);

            foreach (object att in attributes)
            {
                // Matches by simple type name alone, so an attribute with this name from any
                // namespace counts.
                if (att.GetType().Name == "C1ProductInfoAttribute")
                { return true; }
            }
            return false;
        }

        private static ILicenseData<C1Product> CheckRunTimeLicense()
        {
            // The manager receives the code list before the runtime lookup, just as on the
            // design-time path.
            C1GCLicenseManager.ValidProductCodes = _product.ValidProductCodes;
            return C1GCLicenseManager.GetRuntimeLicense(_product);
        }

        protected static void ShowLicenseDialogCore(C1Product product, ActivationState state, ILicenseData<C1Product> licenseData)
        {
            // Only the exact culture name "ja-JP" switches the dialog resources to the Japanese
            // set.
            if (System.Globalization.CultureInfo.CurrentUICulture.Name == "ja-JP")
            {
                GrapeCity.Common.Resources.LicenseResource.ResourceManager = new System.Resources.ResourceManager("GrapeCity.Common.Resources.ja.LicenseResource", Assembly.GetExecutingAssembly());
                GrapeCity.Common.Resources.LicenseResource.Culture = new System.Globalization.CultureInfo("ja");
            }


            if (licenseData != null)
            {
                // The product carried by the license data takes precedence over the product passed
                // in.
                product = licenseData.Product;
            }
            LicenseDialog<C1Product> dlg = new LicenseDialog<C1Product>(product, licenseData, null);
            dlg.ShowDialog();
        }
    }
}
