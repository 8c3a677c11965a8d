/*
 * Checks the runtime license and throws an UnauthorizedAccessException when it is neither
 * activated nor a trial. Validate asks C1GCLicenseManager for license data using the
 * ValidProductCodes list, classifies the license text as activated or trial, and caches the result
 * in newLicenseStatus. Only a valid status short-circuits later calls; any other status is looked
 * up again each time. Messages are taken from msgs at the status minus one.
 */
using System;
using System.Text.RegularExpressions;

using GrapeCity.Common;


namespace C1.Blazor.Core
{
    public static class LicenseManager
    {
        internal static string _validProductCodes;
        internal static string ValidProductCodes
        {
            get
            {
                // The list is built on first read. A value assigned through the setter replaces
                // it, and assigning null brings the default back on the next read.
                if (_validProductCodes == null)
                {
                    _validProductCodes = "BZ";
                    // this is necessary because Ultimate with BindingSource licensing depends on underlying components:
                    _validProductCodes += ",SU";
                    _validProductCodes += ",SE";
                }
                return _validProductCodes;
            }
            set
            {
                _validProductCodes = value;
            }
        }

        internal static void Validate()
        {
            const int LICENSE_STATUS_VALID = 4;
            const int LICENSE_STATUS_TRIAL_WITH_EXPIRATION = 5;
            var licStatus = 0;
            int? daysRemaining = null;

            // Only a cached valid status skips the license lookup.
            if (newLicenseStatus == LICENSE_STATUS_VALID)
            {
                licStatus = newLicenseStatus;
            }
            else
            {
                C1GCLicenseManager.ValidProductCodes = ValidProductCodes;
                var licenseData = C1GCLicenseManager.GetRuntimeLicense();
                // Prefixes are compared ordinally, and an activated license is checked before a
                // trial one.
                if (licenseData != null && licenseData.LicenseText.StartsWith("Product License, Activated", StringComparison.Ordinal))
                {
                    licStatus = LICENSE_STATUS_VALID;
                }
                else if (licStatus < LICENSE_STATUS_VALID && licenseData != null && licenseData.LicenseText.StartsWith("Trial License", StringComparison.Ordinal))
                {
                    licStatus = LICENSE_STATUS_TRIAL_WITH_EXPIRATION;
                    // The first run of digits becomes the days remaining; text containing "30
                    // days" gives 30. With no digits, daysRemaining stays null.
                    var m = Regex.Match(licenseData.LicenseText, "\\d+");
                    if (m.Success)
                    {
                        daysRemaining = int.Parse(m.Groups[0].Value);
                    }
                }

                newLicenseStatus = licStatus;
            }

            // Status 0, meaning no recognised license, lands here. Its index of -1 is clamped to 0
            // by GetStatusMessage, and the completion throws with that same message.
            if (licStatus < LICENSE_STATUS_VALID || licStatus > LICENSE_STATUS_TRIAL_WITH_EXPIRATION)
            {
                DisplayMessage(GetStatusMessage(licStatus - 1, daysRemaining), () =>
                    throw new UnauthorizedAccessException(GetStatusMessage(licStatus - 1, daysRemaining))
                );
            }
            else if (licStatus == LICENSE_STATUS_TRIAL_WITH_EXPIRATION && newLicenseStatus != int.MinValue)
            {
                // A trial status of 5 selects index 4, the only message with a placeholder, which
                // is filled with daysRemaining.
                DisplayMessage(GetStatusMessage(licStatus - 1, daysRemaining));
            }
        }


        internal static string[] msgs = new string[] {
            "The VelteNor license key is invalid or missing.",
            "The VelteNor license key has expired. Please rebuild the app with a new key.",
            "Your VelteNor trial license has expired.",
            "Your VelteNor license is valid.",
            "This app was built using an evaluation copy of VelteNor license. You have {0} days remaining."};
        private static string GetStatusMessage(int msgNumber, int? daysRemaining)
        {
            // A negative index falls back to the first message.
            if (msgNumber < 0 || msgNumber > msgs.Length)
            {
                msgNumber = 0;
            }
            var msg = msgs[msgNumber];
            if (msg.IndexOf("{0}") > -1)
            {
                msg = string.Format(msg, daysRemaining);
            }

            return msg;
        }

        private static int newLicenseStatus = int.MinValue;

        /// <summary>
        /// Runs the completion when one is given; without one the call has no effect.
        /// </summary>
        private static void DisplayMessage(string msg, Action completion = null)
        {
            if (completion != null)
            {
                completion.Invoke();
            }
        }
    }
}
