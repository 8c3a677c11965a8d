/*
 * Wraps an existing license so that it reports ProductExpired with the message "Product License,
 * Expired", while identity data, lock state, dates and availability come from the inner license.
 * IsTrial and IsEvaluation are forced to false. LicenseResolver uses it to turn a ProductActivated
 * license that failed its code or version check into an expired one.
 */
using System;
using System.ComponentModel;

namespace GrapeCity.Common
{
    internal sealed class ExpiredLicenseWrapper<T> : ILicense<T> where T : LicensedComponent, new()
    {
        private ILicense<T> innerLicense;

        public ExpiredLicenseWrapper(ILicense<T> license)
        {
            this.innerLicense = license;
        }

        public T Component() => this.innerLicense.Component();

        public ActivationState State() => ActivationState.ProductExpired;

        public string Message() => "Product License, Expired";

        public bool IsTrial() => false;

        public string LicenseData() => this.innerLicense.LicenseData();

        public string LicenseeName() => this.innerLicense.LicenseeName();

        public string CompanyName() => this.innerLicense.CompanyName();

        public string ProductLine() => this.innerLicense.ProductLine();

        public string SerialNumber() => this.innerLicense.SerialNumber();

        public bool IsLocked() => this.innerLicense.IsLocked();

        public bool IsAvailable() => this.innerLicense.IsAvailable();

        public void SetDesignTime(bool designTime) => this.innerLicense.SetDesignTime(designTime);

        public bool IsEvaluation() => false;

        public DateTime ExpirationDate() => this.innerLicense.ExpirationDate();

        public int DaysRemaining() => this.innerLicense.DaysRemaining();

        public void Validate(out ActivationState state, out string message)
        {
            // The inner Validate still runs first, then both of its outputs are overwritten, so
            // callers always see the expired state and message.
            this.innerLicense.Validate(out state, out message);
            state = ActivationState.ProductExpired;
            message = "Product License, Expired";
        }
    }
}
