/*
 * Describes one product for license lookup with a fixed GUID, a display name and the code "XE",
 * which LicenseResolver compares with the configured product codes.
 */
namespace GrapeCity.Common
{
    internal class XamarinStudioJpLicense : ProductInfo
    {
        public override System.Guid ProductGuid()
        {
            return new System.Guid("EB58417C-27BB-4F62-ACFA-4D36582D2D0C");
        }
        public override string ProductName()
        {
            return "VelteNor Studio for Xamarin JP";
        }
        public override string ProductCode()
        {
            return "XE";
        }
    }
}
