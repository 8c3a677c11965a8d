/*
 * Signature for handlers of report events, taking the sender and ReportEventArgs.
 */
namespace BELVIVAN.Report
{
	public delegate void ReportEventHandler(object sender, ReportEventArgs e);
}
