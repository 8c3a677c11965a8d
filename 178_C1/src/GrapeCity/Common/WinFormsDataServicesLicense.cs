/*
 * Describes one product for license lookup with a fixed GUID, a display name and the single code
 * "WD", which LicenseResolver matches against the configured product codes.
 */
namespace GrapeCity.Common
{
    internal class WinFormsDataServicesLicense : ProductInfo
    {
        public override System.Guid ProductGuid()
        {
            return new System.Guid("44f06ce6-f604-4c52-9e69-a00cf1af27fb");
        }
        public override string ProductName()
        {
            return "VelteNor WinForms Data Services Edition";
        }
        public override string ProductCode()
        {
            return "WD";
        }
    }
}
