/*
 * Supplies two fixed ILicenseData<T> records for the licensing flow. ExLicenseData takes the
 * descriptive fields from a wrapped record but reports ProductExpired, not trial, not valid, with
 * a fixed license text. ExNoLicenseData reports NoLicense, with null details, a MinValue base date
 * and zero days left. In both, VerifyLicense returns the record's own State and LicenseText, which
 * the provider uses to choose the dialog and decide whether to end the application.
 */
using System;

namespace GrapeCity.Common
{
  // Wraps an activated product license and reports it as expired.
  internal sealed class ExLicenseData<T> : ILicenseData<T> where T : Product, new()
  {
    private ILicenseData<T> licData;

    public ExLicenseData(ILicenseData<T> licenseData)
    {
      licData = licenseData;
    }

    public T Product
    {
      get { return licData.Product; }
    }

    public ActivationState State
    {
      get { return ActivationState.ProductExpired; }
    }

    public string LicenseText
    {
      get { return "Product License, Expired"; }
    }

    public bool Trial
    {
      get { return false; }
    }

    public string Edition
    {
      get { return licData.Edition; }
    }

    public string Features
    {
      get { return licData.Features; }
    }

    public string Domains
    {
      get { return licData.Domains; }
    }

    public string SerialKey
    {
      get { return licData.SerialKey; }
    }

    public string MachineName
    {
      get { return licData.MachineName; }
    }

    public bool IsRuntime
    {
      get { return licData.IsRuntime; }
    }

    public bool ShouldNag
    {
      get { return licData.ShouldNag; }
      // The setter passes through, so nag changes reach the wrapped record.
      set { licData.ShouldNag = value; }
    }

    public bool IsValid
    {
      get { return false; }
    }

    public DateTime BaseDate
    {
      get { return licData.BaseDate; }
    }

    public int GetLeftDays()
    {
      return licData.GetLeftDays();
    }

    public void VerifyLicense(out ActivationState state, out string licenseText)
    {
      // The wrapped check still runs, but its outputs are replaced right after.
      licData.VerifyLicense(out state, out licenseText);
      state = State;
      licenseText = LicenseText;
    }
  }

  // License data used when no license is found.
  internal sealed class ExNoLicenseData<T> : ILicenseData<T> where T : Product, new()
  {
    private T product;

    public ExNoLicenseData(T prod)
    {
      product = prod;
    }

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
      // Read from the process-wide usage mode on each access instead of being stored.
      get { return C1LicenseUsageMode.IsRunTime; }
    }

    public bool ShouldNag
    {
      get { return true; }
      // The setter discards the value, so ShouldNag stays true.
      set { }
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
      return 0;
    }

    public void VerifyLicense(out ActivationState state, out string licenseText)
    {
      state = State;
      licenseText = LicenseText;
    }
  }
}
