/*
 * License record for a product with no license. It keeps only the product and returns NoLicense,
 * fixed text, null strings, zero days and DateTime.MinValue, and ShouldNag is always true.
 */
using System;

namespace GrapeCity.Common
{
  internal sealed class ExNoLicenseData<T> : ILicenseData<T> where T : Product, new()
  {
    T product;
    bool isRuntime;

    public ExNoLicenseData(T prod, bool runtime = false)
    {
      product = prod;
      isRuntime = runtime;
    }

    #region ILicenseData<T> Members

    public T Product
    {
      get { return product; }
    }

    public ActivationState State
    {
      get { return ActivationState.NoLicense; }
    }

    public string LicenseText
    {
      get { return "No License"; }
    }

    public bool Trial
    {
      get { return false; }
    }

    public string Edition
    {
      get { return null; }
    }

    public string Features
    {
      get { return null; }
    }

    public string Domains
    {
      get { return null; }
    }

    public string SerialKey
    {
      get { return null; }
    }

    public string MachineName
    {
      get { return null; }
    }

    public bool IsRuntime
    {
      get { return false; }
    }

    public bool ShouldNag
    {
      get { return true; }
      // The setter discards the value, so ShouldNag stays true whatever callers assign.
      set {}
    }

    public bool IsValid
    {
      get { return false; }
    }

    public DateTime BaseDate
    {
      get { return DateTime.MinValue; }
    }

    public int GetLeftDays()
    {
      // Zero days left, consistent with IsValid being false.
      return 0;
    }

    public void VerifyLicense(out ActivationState state, out string licenseText)
    {
      // No check is performed; the outputs are the fixed NoLicense state and text.
      state = State; licenseText = LicenseText;
    }

    #endregion
  }
}
