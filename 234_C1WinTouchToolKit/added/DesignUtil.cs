namespace C1.Win.Design {
    using System.ComponentModel;

    /// <summary>
    /// Tells whether the code runs inside a designer host.
    /// </summary>
    internal static class DesignUtil {
        public static bool IsInDesignMode() {
            return LicenseManager.UsageMode == LicenseUsageMode.Designtime;
        }
    }
}
