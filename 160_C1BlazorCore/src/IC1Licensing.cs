/*
 * Internal contract for license checks: verifying a license string, remaining days and status
 * messages.
 */
namespace C1.Blazor.Core
{
    internal interface IC1Licensing
    {
        int VerifyLicense(string LicenseString);
        bool PreviousLicenseCheck();
        int GetDaysRemaining();
        string GetStatusMessage();
        string GetStatusMessage(int msgNumber, int? daysRemaining);
    }
}
