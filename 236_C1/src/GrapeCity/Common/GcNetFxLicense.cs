/*
 * Wraps a license text as a System.ComponentModel.License: the text becomes LicenseKey, and
 * Dispose has nothing to release.
 */
namespace GrapeCity.Common
{
    using System.ComponentModel;

    internal class GcNetFxLicense : License
    {
        private string licenseKey;

        public GcNetFxLicense(string licenseKey)
        {
            this.licenseKey = licenseKey;
        }

        public override string LicenseKey
        {
            get { return this.licenseKey; }
        }

        public override void Dispose()
        {
        }
    }
}
// EOF
