/*
 * Names three dialog levels for license messages: information, warning and error.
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
