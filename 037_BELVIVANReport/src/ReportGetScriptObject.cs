namespace BELVIVAN.Report
{
	/// <summary>
	/// A delegate to attach user's script language.
	/// </summary>
	public delegate void ReportGetScriptObjectEventHandler(object sender, ReportGetScriptObjectEventArgs e);
}
