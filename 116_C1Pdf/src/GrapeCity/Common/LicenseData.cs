/*
 * Provides two fixed-result implementations of ILicenseData<T>. ExLicenseData wraps another
 * license and passes through its product, edition, keys, dates, remaining days and nag flag, but
 * always reports ProductExpired, an expired license text and an invalid, non-trial state.
 * ExNoLicenseData reports NoLicense with null details, zero days, DateTime.MinValue and a nag flag
 * that is always true.
 */
namespace GrapeCity.Common
{
    using System;

    internal sealed class ExLicenseData<T> : ILicenseData<T>
        where T : Product, new()
    {
        /// <summary>
        /// Wrapped license; every pass-through member dereferences it, so it has to be non-null.
        /// </summary>
        private ILicenseData<T> licData;

        public ExLicenseData(ILicenseData<T> licenseData)
        {
            this.licData = licenseData;
        }

        public T Product
        {
            get { return licData.Product; }
        }

        public ActivationState State
        {
            get { return ActivationState.ProductExpired; }
        }

        public string LicenseText
        {
            // The text contains Expired, which ProviderInfo.Validate checks in design mode before
            // throwing LicenseException.
            get { return "Product License, Expired"; }
        }

        public bool Trial
        {
            get { return false; }
        }

        public string Edition
        {
            get { return licData.Edition; }
        }

        public string Features
        {
            get { return licData.Features; }
        }

        public string Domains
        {
            get { return licData.Domains; }
        }

        public string SerialKey
        {
            get { return licData.SerialKey; }
        }

        public string MachineName
        {
            get { return licData.MachineName; }
        }

        public bool IsRuntime
        {
            get { return licData.IsRuntime; }
        }

        /// <summary>
        /// Both get and set go to the wrapped license, so a ShouldNag set by Validate lands on the
        /// wrapped data.
        /// </summary>
        public bool ShouldNag
        {
            get { return licData.ShouldNag; }
            set { licData.ShouldNag = value; }
        }

        public bool IsValid
        {
            get { return false; }
        }

        public DateTime BaseDate
        {
            get { return licData.BaseDate; }
        }

        public int GetLeftDays()
        {
            return licData.GetLeftDays();
        }

        /// <summary>
        /// Runs the wrapped verification, then overwrites both outputs with the fixed expired state
        /// and text.
        /// </summary>
        public void VerifyLicense(out ActivationState state, out string licenseText)
        {
            licData.VerifyLicense(out state, out licenseText);
            state = State;
            licenseText = LicenseText;
        }
    }

    internal sealed class ExNoLicenseData<T> : ILicenseData<T>
        where T : Product, new()
    {
        private T product;
        private bool isRuntime;

        public ExNoLicenseData(T prod, bool runtime = false)
        {
            product = prod;
            isRuntime = runtime;
        }

        public T Product
        {
            get { return product; }
        }

        public ActivationState State
        {
            get { return ActivationState.NoLicense; }
        }

        public string LicenseText
        {
            get { return "No License"; }
        }

        public bool Trial
        {
            get { return false; }
        }

        public string Edition
        {
            get { return null; }
        }

        public string Features
        {
            get { return null; }
        }

        public string Domains
        {
            get { return null; }
        }

        public string SerialKey
        {
            get { return null; }
        }

        public string MachineName
        {
            get { return null; }
        }

        public bool IsRuntime
        {
            get { return false; }
        }

        public bool ShouldNag
        {
            get { return true; }
            // Assignments are discarded, so ShouldNag stays true.
            set { }
        }

        public bool IsValid
        {
            get { return false; }
        }

        public DateTime BaseDate
        {
            get { return DateTime.MinValue; }
        }

        public int GetLeftDays()
        {
            return 0;
        }

        /// <summary>
        /// Verifies nothing and returns the fixed NoLicense state and text.
        /// </summary>
        public void VerifyLicense(out ActivationState state, out string licenseText)
        {
            state = State;
            licenseText = LicenseText;
        }
    }
}
