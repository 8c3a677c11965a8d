/*
 * Describes one product for license lookup with a fixed GUID, a display name and the code "WU",
 * which LicenseResolver compares with the configured product codes.
 */
namespace GrapeCity.Common
{
    internal class WinUiEditionJpLicense : ProductInfo
    {
        public override System.Guid ProductGuid()
        {
            return new System.Guid("7f8926f2-7304-4284-8fe2-b0c0874bdd6b");
        }
        public override string ProductName()
        {
            return "VelteNor WinUI Edition JP";
        }
        public override string ProductCode()
        {
            return "WU";
        }
    }
}
