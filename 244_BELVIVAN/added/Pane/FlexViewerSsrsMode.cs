namespace BELVIVAN.Viewer
{
    /// <summary>
    /// How the pane shows an SSRS report (the type of one of the pane's SsrsMode property registrations; in no part).
    /// Only the value the pane names is here.
    /// </summary>
    public enum FlexViewerSsrsMode
    {
        /// <summary>The report is shown as the server renders it, page by page.</summary>
        Dynamic,
    }
}
