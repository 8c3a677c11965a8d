/*
 * Describes one product for license lookup with a fixed GUID, a display name and the single code
 * "XA", which LicenseResolver matches against the configured product codes.
 */
namespace GrapeCity.Common
{
    internal class XamarinAndroidEditionJpLicense : ProductInfo
    {
        public override System.Guid ProductGuid()
        {
            return new System.Guid("326784EA-3999-4598-9A3A-BD36CA1142FE");
        }
        public override string ProductName()
        {
            return "VelteNor Xamarin.Android Edition JP";
        }
        public override string ProductCode()
        {
            return "XA";
        }
    }
}
