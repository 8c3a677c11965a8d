/*
 * Describes one product for license lookup with a fixed GUID, a display name and the single code
 * "AH", which LicenseResolver matches against the configured product codes.
 */
namespace GrapeCity.Common
{
    internal class AspNetMvcEditionJpLicense : ProductInfo
    {
        public override System.Guid ProductGuid()
        {
            return new System.Guid("B78FAC6C-CC85-4A78-A08F-FF3556EDFA97");
        }
        public override string ProductName()
        {
            return "VelteNor ASP.NET MVC Edition JP";
        }
        public override string ProductCode()
        {
            return "AH";
        }
    }
}
