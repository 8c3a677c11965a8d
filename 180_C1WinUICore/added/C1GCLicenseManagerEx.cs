// Written for the build: the one licence-manager call of LicenseHelper that the shared C1GCLicenseManager
// (infra/C1.Util.Licensing) does not hold. It asks the licensing framework for the product's design-time
// data, as the shared manager does for every other product; nothing here passes a check.
using C1.Util.Licensing;

namespace GrapeCity.Common
{
    internal static class C1GCLicenseManagerEx
    {
        extension(C1GCLicenseManager)
        {
            internal static ILicenseData<C1Product> GetNewDesignLicenseData<T>(T product) where T : C1Product, new()
                => GcLicenseManager<T>.DesignTimeLicense;
        }
    }
}
