// The WPF licence provider that 125's ProviderInfo validates with (GrapeCity.Common.C1GCWpfLicenseProvider), which no
// part holds; written from its caller after the WinForms provider (236's C1GCWFLicenseProvider) on the WPF dialog base
// of 196 (WPFLicenseProvider). It looks up the licence of the WPF product through the licence manager of the
// licensing framework (stubs/GrapeCity.Common), which finds none here, so every check answers "not licensed".
using System;
using System.Reflection;
using C1.Util.Licensing;

namespace GrapeCity.Common
{
    internal sealed class C1GCWpfLicenseProvider : WPFLicenseProvider<C1Product>
    {
        private ILicenseData<C1Product> _licenseData;
        private Action _aboutBox;

        internal void SetAboutBox(Action aboutBox)
        {
            _aboutBox = aboutBox;
        }

        protected override bool HasAboutBox()
        {
            return _aboutBox != null;
        }

        protected override void ShowAboutBox()
        {
            if (_aboutBox != null)
                _aboutBox();
        }

        /// <summary>Shows the licence dialog for the licence found last (nothing before the first check).</summary>
        internal void ShowLicenseDialog(object instance)
        {
            if (_licenseData != null)
                ShowLicenseDialogCore(_licenseData.Product, _licenseData.State, _licenseData, instance);
        }

        internal C1Product GetLicensedProduct()
        {
            return _licenseData == null ? null : _licenseData.Product;
        }

        /// <summary>Days left of an activated trial; 0 in every other state.</summary>
        internal int GetTrialDaysRemaining()
        {
            if (_licenseData == null || _licenseData.State != ActivationState.TrialActivated)
                return 0;
            return _licenseData.GetLeftDays();
        }

        protected override bool VerifyDesignTimeEnvironment()
        {
            return C1LicenseUsageMode.IsDesignTime;
        }

        protected override ILicenseData<C1Product> GetNoLicenseData()
        {
            return new ExNoLicenseData<C1Product>(new BELVIVANProduct());
        }

        protected override ILicenseData<C1Product> GetDesignTimeLicenseCore()
        {
            return _licenseData = GcLicenseManager<BELVIVANProduct>.DesignTimeLicense;
        }

        protected override ILicenseData<C1Product> GetRuntimeLicenseCore()
        {
            return _licenseData = GcLicenseManager<BELVIVANProduct>.RunTimeLicense;
        }
    }
}

namespace C1.Util.Licensing
{
    /// <summary>The state of a licence that ProviderInfo reports (LicenseInfo.Status). The tree's copies stand in
    /// files that hold other classes too (125's CommmonCommon.cs beside copies of the licensing framework types,
    /// which build once in stubs/GrapeCity.Common; 202, 234, 236 beside other assemblies' constants).</summary>
    internal enum LicenseStatus
    {
        Valid,
        Expired,
        Unlicensed
    }
}
