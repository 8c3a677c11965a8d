/*
 * Severity levels a license dialog can show: information, warning or error.
 */
namespace GrapeCity.Common.Resources
{
    internal enum LicenseDialogKind
    {
        Info,
        Warning,
        Error
    }
}
