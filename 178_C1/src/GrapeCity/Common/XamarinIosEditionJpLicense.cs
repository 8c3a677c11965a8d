/*
 * Describes one product for license lookup with a fixed GUID, a display name and the single code
 * "XI", which LicenseResolver matches against the configured product codes.
 */
namespace GrapeCity.Common
{
    internal class XamarinIosEditionJpLicense : ProductInfo
    {
        public override System.Guid ProductGuid()
        {
            return new System.Guid("C617BC79-C041-4111-B472-AD2C5A5AD5F2");
        }
        public override string ProductName()
        {
            return "VelteNor Xamarin.iOS Edition JP";
        }
        public override string ProductCode()
        {
            return "XI";
        }
    }
}
