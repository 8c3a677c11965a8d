/*
 * Describes one product for license lookup with a fixed GUID, a display name and the code "AJ",
 * which LicenseResolver compares with the configured product codes.
 */
namespace GrapeCity.Common
{
    internal class UwpEditionJpLicense : ProductInfo
    {
        public override System.Guid ProductGuid()
        {
            return new System.Guid("EAAD5427-BBD9-4D82-801F-6F37FB4AF9FE");
        }
        public override string ProductName()
        {
            return "VelteNor UWP Edition JP";
        }
        public override string ProductCode()
        {
            return "AJ";
        }
    }
}
