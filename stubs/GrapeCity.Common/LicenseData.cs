// Stand-in for the licensing framework's licence data (the maker's library is not available here).
// There is no licence store on this machine, so every instance reports "no licence" and never validates.
using System;

namespace GrapeCity.Common
{
  internal sealed class LicenseData<T> : ILicenseData<T> where T : Product, new()
  {
    public LicenseData(T product, bool isRuntime, DateTime baseDate)
    {
      Product = product;
      IsRuntime = isRuntime;
      BaseDate = baseDate;
    }

    public T Product { get; }
    public ActivationState State { get { return ActivationState.NoLicense; } }
    public string LicenseText { get { return "No License"; } }
    public bool Trial { get { return false; } }
    public string Edition { get { return null; } }
    public string Features { get { return null; } }
    public string Domains { get { return null; } }
    public string SerialKey { get { return null; } }
    public string MachineName { get { return Environment.MachineName; } }
    public bool IsRuntime { get; }
    public bool ShouldNag { get; set; }
    public bool IsValid { get { return false; } }
    public DateTime BaseDate { get; }

    public int GetLeftDays()
    {
      return 0;
    }

    public void VerifyLicense(out ActivationState state, out string licenseText)
    {
      state = State;
      licenseText = LicenseText;
    }
  }
}
