/*
 * Signature for handlers that receive a sender and ReportErrorEventArgs.
 */
namespace BELVIVAN.Report
{
	public delegate void ReportErrorEventHandler(object sender, ReportErrorEventArgs e);
}
