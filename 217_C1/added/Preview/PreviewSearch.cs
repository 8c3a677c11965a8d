using System;

namespace C1.FenleVel
{
    // Engine classes the preview (C1.Win.FenleVel, part 026) names that the built engine lacks, in no part:
    // written from the preview pane's callers, 217's own InputAction.cs and 062's PdfExportUtils.cs (C1HyperlinkStateEnum is the
    // engine's, in 204's Misc.cs). The text search's arguments and matches are the preview's own (026's
    // added/FenleVel/TextSearch.cs): its search panel and tools integrator name them without importing the engine.

    /// <summary>The user action that runs an input action of an interactive document object.</summary>
    public enum UserActionEnum
    {
        /// <summary>A click on the object.</summary>
        Click,
        /// <summary>The object gets the input focus (the actions 062's PDF export turns into push button actions).</summary>
        Enter,
        /// <summary>The object loses the input focus.</summary>
        Leave,
        /// <summary>A mouse button is pressed over the object.</summary>
        MouseDown,
        /// <summary>A mouse button is released over the object.</summary>
        MouseUp,
        /// <summary>The mouse enters the object.</summary>
        MouseEnter,
        /// <summary>The mouse leaves the object.</summary>
        MouseLeave,
    }
}
