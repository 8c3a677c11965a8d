/*
 * Lists license and trial activation outcomes, from no or invalid license to activated or expired.
 */
namespace GrapeCity.Common
{
	internal enum ActivationState
	{
		NoLicense,
		InvalidLicense,
		ProductActivated,
		ProductExpired,
		TrialActivated,
		TrialExpired
	}
}
