/*
 * Presents a wrapped license as an expired product license. State, LicenseText, Trial and IsValid
 * are fixed values, while product, edition, keys, dates and the nag flag are read from the wrapped
 * data. C1GCLicenseManager uses it for activated licenses that fail the product or version check.
 */
using System;

namespace GrapeCity.Common
{
    internal sealed class ExLicenseData<T> : ILicenseData<T> where T : Product, new() {
        /// <summary>
        /// The wrapped license; every member that is not fixed reads from it or writes to it.
        /// </summary>
        ILicenseData<T> licData;

        public ExLicenseData(ILicenseData<T> licenseData) {
            this.licData = licenseData;
        }

        public T Product {
            get { return licData.Product; }
        }

        public ActivationState State {
            get { return ActivationState.ProductExpired; }
        }

        public string LicenseText {
            get { return "Product License, Expired"; }
        }

        public bool Trial {
            get { return false; }
        }

        public String Edition {
            get { return licData.Edition; }
        }

        public string Features {
            get { return licData.Features; }
        }

        public string Domains {
            get { return licData.Domains; }
        }

        public string SerialKey {
            get { return licData.SerialKey; }
        }

        public string MachineName {
            get { return licData.MachineName; }
        }

        public bool IsRuntime {
            get { return licData.IsRuntime; }
        }

        /// <summary>
        /// Reads and writes go through to the wrapped license, so setting ShouldNag here changes
        /// that license too.
        /// </summary>
        public bool ShouldNag
        {
            get
            {
                return licData.ShouldNag;
            }
            set
            {
                licData.ShouldNag = value;
            }
        }

        public bool IsValid {
            get { return false; }
        }

        public DateTime BaseDate {
            get { return licData.BaseDate; }
        }

        public int GetLeftDays() {
            return licData.GetLeftDays();
        }

        /// <summary>
        /// The wrapped license is still verified, but its state and text are replaced with the
        /// fixed expired values.
        /// </summary>
        public void VerifyLicense(out ActivationState state, out string licenseText) {
            licData.VerifyLicense(out state, out licenseText);
            state = this.State;
            licenseText = this.LicenseText;
        }
    }
}
