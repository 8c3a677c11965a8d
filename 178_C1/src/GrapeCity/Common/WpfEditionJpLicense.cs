/*
 * Describes one product for license lookup with a fixed GUID, a display name and the code "S6",
 * which LicenseResolver compares with the configured product codes.
 */
namespace GrapeCity.Common
{
    internal class WpfEditionJpLicense : ProductInfo
    {
        public override System.Guid ProductGuid()
        {
            return new System.Guid("4327EAF8-AA02-40A6-B9F6-3D007C039055");
        }
        public override string ProductName()
        {
            return "VelteNor WPF Edition JP";
        }
        public override string ProductCode()
        {
            return "S6";
        }
    }
}
