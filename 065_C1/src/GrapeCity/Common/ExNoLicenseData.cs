/*
 * Stands in for a missing license: it always reports NoLicense with the text "No License", and
 * returns no edition, keys or features, zero days left and a minimum base date. Callers get an
 * object to inspect instead of null. ShouldNag always reads true, and assignments to it are
 * ignored.
 */
using System;

namespace GrapeCity.Common
{
    internal sealed class ExNoLicenseData<T> : ILicenseData<T> where T : Product, new() {
        T product;
        bool isRuntime;

        public ExNoLicenseData(T prod, bool runtime = false) {
            this.product = prod;
            isRuntime = runtime;
        }

        public T Product {
            get { return this.product; }
        }

        public ActivationState State {
            get { return ActivationState.NoLicense; }
        }

        public string LicenseText {
            get { return "No License"; }
        }

        public bool Trial {
            get { return false; }
        }

        public String Edition {
            get { return null; }
        }

        public string Features {
            get { return null; }
        }

        public string Domains {
            get { return null; }
        }

        public string SerialKey {
            get { return null; }
        }

        public string MachineName {
            get { return null; }
        }

        public bool IsRuntime {
            get { return false; }
        }

        /// <summary>
        /// Always true, and assignments are ignored, so code showing this data is always asked to
        /// nag.
        /// </summary>
        public bool ShouldNag {
            get { return true; }
            set { }
        }

        public bool IsValid {
            get { return false; }
        }

        public DateTime BaseDate {
            get { return DateTime.MinValue; }
        }

        public int GetLeftDays() {
            return 0;
        }

        /// <summary>
        /// No verification takes place; the outputs are just the fixed state and text.
        /// </summary>
        public void VerifyLicense(out ActivationState state, out string licenseText) {
            state = this.State;
            licenseText = this.LicenseText;
        }
    }
}
