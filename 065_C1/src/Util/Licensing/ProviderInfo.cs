/*
 * Decides whether a control may run and which license data it gets. Validate first lets allowed
 * callers through. It then treats the process as design time when the entry assembly's name and
 * public key token match a designer or test host. At design time, missing or expired licenses
 * throw LicenseException. At run time, the license dialog is shown, or the nag is marked on the
 * data, when the product is not activated. Any result other than product- or trial-activated
 * throws. The static _gcLicenseInfo and _nagged are shared by every call, and the about-box
 * helpers reuse the cached data.
 */
using GrapeCity.Common;
using System;
using System.Linq;
using System.Reflection;
using System.ComponentModel;
using C1.Util.Licensing;

namespace C1.Util.Licensing
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal partial class ProviderInfo
    {
        /// <summary>
        /// allowExceptions is not passed on, so this can still throw LicenseException and still
        /// show the dialog.
        /// </summary>
        public ILicenseData<C1Product> GetLicense(Type type, object instance, bool allowExceptions)
        {
            return Validate(type, instance);
        }

        /// <summary>
        /// Last license data produced: set on design-time success and on every runtime check,
        /// including ones that then throw; the about-box paths read it first.
        /// </summary>
        static ILicenseData<C1Product> _gcLicenseInfo = null;
        /// <summary>
        /// Every lookup sets the manager's valid codes from this instance, and the dialogs fall
        /// back to it when no license data is given.
        /// </summary>
        static C1Product _product = new C1WinformProduct();

        // validate license and show license nag dialog if necessary
        internal static ILicenseData<C1Product> Validate(Type type, object instance)
        {
            return Validate(type, instance, true);
        }
        internal static ILicenseData<C1Product> Validate(Type type, object instance, bool showNagDialog)
		{
            // An allowed caller gets new license data at once, without any lookup, dialog or
            // exception.
            if (C1.Util.Licensing.C1AllowedCallerAttribute.IsAllowedAssembly())
            {
                return new LicenseData<C1Product>(null, true, DateTime.MinValue);
            }
			// getting license from DesignTools
			bool isAssembly(string assemblyName, string start, string end) =>
				assemblyName.StartsWith(start) && assemblyName.EndsWith("PublicKeyToken=" + end);

			// Only a host whose name prefix and public key token both match counts as design time.
			// No entry assembly (a secondary AppDomain, an unmanaged host) is no designer host either.
			string assemblyName = Assembly.GetEntryAssembly()?.FullName ?? string.Empty;
			bool designTime = isAssembly(assemblyName, "DesignToolsServer", "31bf3856ad364e35") ||
				              isAssembly(assemblyName, "testhost", "b03f5f7f11d50a3a");


			ActivationState state = ActivationState.NoLicense;
            if (designTime)
            {
                // The manager reads its static code list, so it has to be set before the lookup,
                // which builds and caches its type list from it.
                C1GCLicenseManager.ValidProductCodes = _product.ValidProductCodes;
                var data = C1GCLicenseManager.GetDesigntimeLicense();
                string ltext = "";
                if (data != null)
                {
                    data.VerifyLicense(out state, out ltext);
                }
                // Any text containing "Expired" fails, including the fixed text of wrapped,
                // demoted licenses. The dialog appears only when no license was found; an expired
                // one throws without it.
                if (data == null || ltext.Contains("Expired"))
                {
                    if (data == null)
                    {
                        var d = C1GCLicenseManager.GetNoLicenseData(new C1WinformProduct(),false);

                        ShowLicenseDialogCore(d.Product, d.State, d);
                    }

                    throw new LicenseException(type);
                }
                _gcLicenseInfo = data;
                return data;
            }
            else
            {
                // getting license from RunTimeLicenseKey
                if (_gcLicenseInfo != null && _nagged)
                {
                    // After the first runtime check, _nagged is set on every path, so later calls
                    // return this cached data without a new lookup, dialog or exception.
                    return _gcLicenseInfo;
                }


                var licData = CheckRunTimeLicense();
                state = licData.State;
                if (state != ActivationState.ProductActivated)
                {
                    if (!_nagged)
                    {
                        // The dialog is shown only when the caller asks for it and the process is
                        // interactive; otherwise the nag is recorded on the license data for the
                        // control to act on.
                        if (showNagDialog && Environment.UserInteractive)
                        {
                            _nagged = true;
                            ShowLicenseDialogCore(licData.Product, state, licData);
                        }
                        if (!_nagged)
                        {
                            licData.ShouldNag = true;
                            _nagged = true;
                        }
                    }
                }


                _gcLicenseInfo = licData;

                switch (state)
                {
                    case ActivationState.ProductActivated:
                    case ActivationState.TrialActivated:
                        // Only product activation sets the flag on this path; non-activated
                        // results already set it in the block above.
                        _nagged |= (state == ActivationState.ProductActivated);
                        return licData;
                    default:
                        // The exception carries the license's own text, such as "No License".
                        throw new LicenseException(type, instance, licData.LicenseText);
                }
            }
        }

        /// <summary>
        /// For controls created with a runtime key: only a call from a product assembly with a key of
        /// this suite is validated; any other caller gets no-license data.
        /// </summary>
        internal static ILicenseData<C1Product> Validate(Type type, object instance, Assembly callingAsm, string runtimeKey)
        {
            // A caller assembly without the product-info attribute, or a key without this prefix,
            // gets runtime no-license data instead of a validation, with no dialog and no
            // exception.
            if (!IsC1Assembly(callingAsm) || !runtimeKey.StartsWith("c1v01"))
                return C1GCLicenseManager.GetNoLicenseData(_product, true);
            return Validate(type, instance);
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        internal static string GetAboutBoxLicenseData(Type type, object instance)
        {

            string name = null;
            // Cached data avoids a second lookup; without it, Validate may show the dialog or
            // throw.
            ILicenseData<C1Product> licenseData = (_gcLicenseInfo != null) ? _gcLicenseInfo : Validate(type, instance);

            if (licenseData != null)
            {
                // Builds "name;state;days left", e.g. "X;TrialActivated;12" for a product named X
                // in trial with 12 days remaining.
                name = licenseData.Product.Name + ";" + licenseData.State.ToString() + ";" + licenseData.GetLeftDays().ToString();
            }
            else
            {
                name = "VelteNor WinForms;NoLicense;-1";
            }

            return name;
        }

        [System.Reflection.Obfuscation(Exclude = true)]
        internal static void ShowAboutBox(object instance)
        {
            // Nothing is shown when the instance's type chain holds no product type.
            System.Type type = GetC1Type(instance);

            if (type != null)
            {
                ShowAboutBox(type, _gcLicenseInfo);
            }
        }

        static void ShowAboutBox(Type type, ILicenseData<C1Product> licInfo)
        {
            // The type is not consulted; the dialog shows the product from the license data.
            ShowLicenseDialogCore(_product, licInfo.State, licInfo);
        }

        internal static void ShowAboutBox(Type type, ILicenseData<C1Product> licInfo, bool designTime)
        {
            // Designers call this with no license data: show the state found so far, or no license.
            licInfo = licInfo ?? _gcLicenseInfo ?? C1GCLicenseManager.GetNoLicenseData(_product, !designTime);
            ShowLicenseDialogCore(_product, licInfo.State, licInfo);
        }

        // Gets the first type in the instance's hierarchy that comes from a product assembly.
        internal static Type GetC1Type(object instance)
        {
            // Starts at the runtime type and climbs base types, so the most derived product type
            // wins, e.g. a user subclass of a library control resolves to the library control.
            Type type = instance.GetType();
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

        static bool IsC1Assembly(Assembly asm)
        {
            // Matches by attribute type name only, so an attribute with that name from any
            // namespace marks an assembly as a product assembly.
            foreach (var item in asm.GetCustomAttributes(false))
            {
                if (item.GetType().Name == "C1ProductInfoAttribute")
                {
                    return true;
                }
            }
            return false;
        }

        static ILicenseData<C1Product> CheckRunTimeLicense()
        {
            C1GCLicenseManager.ValidProductCodes = _product.ValidProductCodes;
            return C1GCLicenseManager.GetRuntimeLicense(_product);
        }

        static bool _nagged;

        /// <summary>
        /// Shows the modal license dialog; the product shown is taken from the license data when
        /// there is any.
        /// </summary>
        protected static void ShowLicenseDialogCore(C1Product product, ActivationState state, ILicenseData<C1Product> licenseData)
        {
            // Only the exact ja-JP culture switches the dialog resources to Japanese; the
            // assignment is static, so later dialogs keep it.
            if (System.Globalization.CultureInfo.CurrentUICulture.Name == "ja-JP")
            {
                GrapeCity.Common.Resources.LicenseResource.ResourceManager = new System.Resources.ResourceManager("GrapeCity.Common.Resources.ja.LicenseResource", System.Reflection.Assembly.GetExecutingAssembly());
                GrapeCity.Common.Resources.LicenseResource.Culture = new System.Globalization.CultureInfo("ja");
            }
            if (licenseData != null) product = licenseData.Product;

            new LicenseDialog<C1Product>(product, licenseData, null).ShowDialog();
        }
    }
}
