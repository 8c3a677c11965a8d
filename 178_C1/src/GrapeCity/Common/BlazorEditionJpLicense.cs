/*
 * Describes one product for license lookup with a fixed GUID, a display name and the code "BZ",
 * which LicenseResolver compares with the configured product codes.
 */
namespace GrapeCity.Common
{
    internal class BlazorEditionJpLicense : ProductInfo
    {
        public override System.Guid ProductGuid()
        {
            return new System.Guid("24D9C311-5D6C-4BA1-81E7-7F86B9495596");
        }
        public override string ProductName()
        {
            return "VelteNor Blazor Edition JP";
        }
        public override string ProductCode()
        {
            return "BZ";
        }
    }
}
