/*
 * Severity of a license dialog: informational, warning or error.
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
