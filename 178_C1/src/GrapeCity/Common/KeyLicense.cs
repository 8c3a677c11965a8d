/*
 * A License whose LicenseKey is simply the string given at construction; ComponentLicenseProvider
 * puts Validate's message there. Dispose has nothing to release.
 */
namespace GrapeCity.Common
{
    using System.ComponentModel;
    internal class KeyLicense : System.ComponentModel.License
    {
        private string licenseKey;

        public KeyLicense(string licenseKey)
        {
            this.licenseKey = licenseKey;
        }

        public override string LicenseKey
        {
            get
            {
                return this.licenseKey;
            }
        }

        public override void Dispose()
        {
        }
    }
}
