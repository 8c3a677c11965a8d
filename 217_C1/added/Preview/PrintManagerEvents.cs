using System.Drawing.Printing;

namespace C1.FenleVel
{
    // A delegate of 217's own C1PrintManager's events (issue 22), in no part: written from its event declaration; the
    // preview pane passes the event on to its own handlers. The other, AdjustPrintPageEventHandler, takes the
    // AdjustPrintPageEventArgs that C1PrintManager.cs declares, and waits with it (C1PrintManager needs the
    // multi-document, the page metafiles of ExportUtil and PageDrawParams, the usage information).

    /// <summary>Handles C1PrintManager.QueryPageSettings (raised before each page prints).</summary>
    public delegate void PrintQueryPageSettingsEventHandler(object sender, QueryPageSettingsEventArgs e);
}
