using System.Drawing.Printing;

namespace C1.FenleVel
{
    // The delegates of 217's own C1PrintManager's events, in no part: written from its event declarations; the
    // preview pane passes the events on to its own handlers. AdjustPrintPageEventArgs is the print manager's (PrintManager.cs
    // here, or src/FenleVel/C1PrintManager.cs with -p:OwnExportTrial=true).

    /// <summary>Handles C1PrintManager.QueryPageSettings (raised before each page prints).</summary>
    public delegate void PrintQueryPageSettingsEventHandler(object sender, QueryPageSettingsEventArgs e);

    /// <summary>Handles C1PrintManager.AdjustPrintPage.</summary>
    public delegate void AdjustPrintPageEventHandler(object sender, AdjustPrintPageEventArgs e);
}
