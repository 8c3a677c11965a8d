/*
 * Describes one product for license lookup; its code "SE,SU" is split on commas, so either "SE" or
 * "SU" among the configured codes selects it.
 */
namespace GrapeCity.Common
{
    internal class StudioEnterpriseJpLicense : ProductInfo
    {
        public override System.Guid ProductGuid()
        {
            return new System.Guid("154B86E3-6B5B-4B2E-ACDC-91D24D249879");
        }
        public override string ProductName()
        {
            return "VelteNor Studio Enterprise JP";
        }
        public override string ProductCode()
        {
            return "SE,SU";
        }
    }
}
