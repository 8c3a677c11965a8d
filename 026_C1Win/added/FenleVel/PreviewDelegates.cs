using System.Drawing.Printing;

namespace C1.Win.FenleVel
{
    // The delegates of the preview pane's events, in no part: written from the pane's event declarations
    // and the arguments it raises them with.

    /// <summary>Handles FenleVelPane.UserAction.</summary>
    public delegate void UserActionEventHandler(object sender, UserActionEventArgs e);

    /// <summary>Handles FenleVelPane.PreviewPrint.</summary>
    public delegate void PreviewPrintEventHandler(object sender, PreviewPrintEventArgs e);

    // FenleVelPane.QueryPageSettings is handled by the engine's PrintQueryPageSettingsEventHandler (the print manager
    // raises it; 217's added/Preview/PrintManagerEvents.cs).
}
