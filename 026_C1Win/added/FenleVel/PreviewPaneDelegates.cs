
namespace C1.Win.FenleVel
{
    // The delegates of the preview pane's events whose arguments the pane's own files declare (FenleVelPane.NestedTypes.cs), in no
    // part: they build with the pane.

    /// <summary>Handles FenleVelPane.HyperlinkMouseEnter, HyperlinkMouseLeave and UserHyperlinkJump.</summary>
    public delegate void HyperlinkEventHandler(object sender, HyperlinkEventArgs e);

    /// <summary>Handles FenleVelPane.HyperlinkJump (the jump can be cancelled).</summary>
    public delegate void HyperlinkJumpEventHandler(object sender, HyperlinkJumpEventArgs e);

    /// <summary>Handles FenleVelPane.HyperlinkMouseDown, HyperlinkMouseUp and HyperlinkMouseMove.</summary>
    public delegate void HyperlinkMouseEventHandler(object sender, HyperlinkMouseEventArgs e);

    /// <summary>Handles FenleVelPane.VisitedDocumentAdding.</summary>
    public delegate void VisitedDocumentAddingEventHandler(object sender, VisitedDocumentAddingEventArgs e);

    /// <summary>Handles FenleVelPane.SaveVisitedDocument.</summary>
    public delegate void SaveVisitedDocumentEventHandler(object sender, SaveVisitedDocumentEventArgs e);

    /// <summary>Handles FenleVelPane.LoadVisitedDocument.</summary>
    public delegate void LoadVisitedDocumentEventHandler(object sender, LoadVisitedDocumentEventArgs e);

    /// <summary>Handles FenleVelPane.HistoryItemAdding.</summary>
    public delegate void HistoryItemAddingEventHandler(object sender, HistoryItemAddingEventArgs e);

    /// <summary>Handles FenleVelPane.FormsUserAction.</summary>
    public delegate void FormsUserActionEventHandler(object sender, FormsUserActionEventArgs e);

    /// <summary>Handles FenleVelPane.PreviewAction.</summary>
    public delegate void DocumentActionEventHandler(object sender, DocumentActionEventArgs e);
}
