/*
 * Describes one product for license lookup; its code "S9,AW" is split on commas by
 * LicenseResolver, so either "S9" or "AW" in the configured codes selects it.
 */
namespace GrapeCity.Common
{
    internal class AspNetWebFormsEditionJpLicense : ProductInfo
    {
        public override System.Guid ProductGuid()
        {
            return new System.Guid("b874b8f2-1dae-4095-9c10-a4494c370216");
        }
        public override string ProductName()
        {
            return "VelteNor ASP.NET Web Forms Edition JP";
        }
        public override string ProductCode()
        {
            return "S9,AW";
        }
    }
}
