// Stand-in for the licensing framework's licence manager (the maker's library is not available here).
// It finds no licence for any product: design-time and run-time data both say "no licence", and
// nothing is written into a licence context.
using System;
using System.ComponentModel;

namespace GrapeCity.Common
{
  internal static class GcLicenseManager<T> where T : Product, new()
  {
    private static readonly LicenseData<T> _designTime = new LicenseData<T>(new T(), false, DateTime.MinValue);
    private static readonly LicenseData<T> _runTime = new LicenseData<T>(new T(), true, DateTime.MinValue);

    public static LicenseData<T> DesignTimeLicense { get { return _designTime; } }

    public static LicenseData<T> RunTimeLicense { get { return _runTime; } }

    public static LicenseContext WriteLicenseContextProp { set { WriteLicenseContext(value); } }

    public static void WriteLicenseContext(LicenseContext context)
    {
      // no licence found, so there is no key to save for run time
    }
  }
}
