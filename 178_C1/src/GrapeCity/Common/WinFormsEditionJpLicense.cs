/*
 * Describes one product for license lookup with a fixed GUID, a display name and the code "S8",
 * which LicenseResolver compares with the configured product codes.
 */
namespace GrapeCity.Common
{
    internal class WinFormsEditionJpLicense : ProductInfo
    {
        public override System.Guid ProductGuid()
        {
            return new System.Guid("1E2DD705-CD7C-42CE-8098-C4717DF794B1");
        }
        public override string ProductName()
        {
            return "VelteNor WinForms Edition JP";
        }
        public override string ProductCode()
        {
            return "S8";
        }
    }
}
