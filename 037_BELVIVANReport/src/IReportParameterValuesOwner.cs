/*
 * Ties parameter values to their FlexReport, and EditorBrowsable hides it from editor member
 * lists.
 */
using System.ComponentModel;

namespace BELVIVAN.Report
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IReportParameterValuesOwner
	{
		FlexReport Report { get; }
	}
}
