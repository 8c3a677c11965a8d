/*
 * A license that stands for no license at all: State and Validate report NoLicense with "No
 * License", identity strings are null, ExpirationDate is MinValue and DaysRemaining is zero. It is
 * available and never locked, so ComponentLicenseProvider reports it but never exits for it.
 * ResolveRunTimeLicense creates it with isFallback set to true.
 */
namespace GrapeCity.Common
{
    internal sealed class NoLicense2<T> : ILicense<T> where T : LicensedComponent, new()
    {
        private T component;
        private bool isFallback;

        public NoLicense2(T component, bool isFallback = false)
        {
            this.component = component;
            this.isFallback = isFallback;
        }

        public T Component() => this.component;

        public ActivationState State() => ActivationState.NoLicense;

        public string Message() => "No License";

        public bool IsTrial() => false;

        public string LicenseData() => (string)null;

        public string LicenseeName() => (string)null;

        public string CompanyName() => (string)null;

        public string ProductLine() => (string)null;

        public string SerialNumber() => (string)null;

        public bool IsLocked() => false;

        public bool IsAvailable() => true;

        public void SetDesignTime(bool designTime)
        {
        }

        public bool IsEvaluation() => false;

        public System.DateTime ExpirationDate() => System.DateTime.MinValue;

        public int DaysRemaining() => 0;

        public void Validate(out ActivationState state, out string message)
        {
            state = ActivationState.NoLicense;
            message = "No License";
        }
    }
}
