/*
 * Wraps a key string as a System.ComponentModel license: LicenseKey returns the string given to
 * the constructor, and Dispose releases nothing.
 */
using System.ComponentModel;

namespace GrapeCity.Common
{
    internal class GcNetFxLicense : License
    {
        private string licenseKey;

        public GcNetFxLicense(string licenseKey)
        {
            this.licenseKey = licenseKey;
        }

        public override string LicenseKey
        {
            get
            {
                return licenseKey;
            }
        }

        public override void Dispose()
        {
        }
    }
}
