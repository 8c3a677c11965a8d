/*
 * Wraps another license record and reports it as expired. State, LicenseText, Trial and IsValid
 * are fixed values. Every other member passes through to the wrapped record, including the
 * ShouldNag setter and GetLeftDays.
 */
using System;

namespace GrapeCity.Common
{
  // supposed to return ProductExpired state and prevent usage even if product has licensed state (or any other)
  // Use if product has license, but you require license not to be expired.
  internal sealed class ExLicenseData<T> : ILicenseData<T> where T : Product, new()
  {
    /// <summary>
    /// Set once in the constructor; every forwarding member reads it.
    /// </summary>
    ILicenseData<T> licData;

    public ExLicenseData(ILicenseData<T> licenseData)
    {
      this.licData = licenseData;
    }

    #region ILicenseData<T> Members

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
      // Writes go to the wrapped record, so reads through either object agree.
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
      // The wrapped check still runs first, so any work it does still happens. Both outputs are
      // then overwritten with the expired state and text, whatever the check found.
      licData.VerifyLicense(out state, out licenseText);
      state = State; licenseText = LicenseText;
    }

    #endregion
  }
}
