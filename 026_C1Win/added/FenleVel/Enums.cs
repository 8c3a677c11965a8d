namespace C1.Win.FenleVel
{
    /// <summary>
    /// The user actions of the preview (toolbar buttons, menu items and keys), as the preview's event
    /// arguments and handlers name them.
    /// </summary>
    public enum FenleVelActionEnum
    {
        /// <summary>No action.</summary>
        None,
        /// <summary>Opens a document file.</summary>
        FileOpen,
        /// <summary>Saves or exports the document.</summary>
        FileSave,
        /// <summary>Opens the page setup dialog.</summary>
        PageSetup,
        /// <summary>Prints the document.</summary>
        Print,
        /// <summary>Reflows the document after a page setup change.</summary>
        Reflow,
        /// <summary>Stops the document generation.</summary>
        Stop,
        /// <summary>Closes the preview.</summary>
        Exit,
        /// <summary>Shows one page at a time.</summary>
        PageSingle,
        /// <summary>Shows the pages one below another.</summary>
        PageContinuous,
        /// <summary>Shows two facing pages.</summary>
        PageFacing,
        /// <summary>Shows facing pages one pair below another.</summary>
        PageFacingContinuous,
        /// <summary>Goes to the first page.</summary>
        GoFirst,
        /// <summary>Goes to the previous page.</summary>
        GoPrev,
        /// <summary>Goes to the next page.</summary>
        GoNext,
        /// <summary>Goes to the last page.</summary>
        GoLast,
        /// <summary>The "Page" label of the page number box.</summary>
        GoPageLabel,
        /// <summary>The page number box.</summary>
        GoPageNumber,
        /// <summary>The page count label.</summary>
        GoPageCount,
        /// <summary>Goes back in the view history.</summary>
        HistoryPrev,
        /// <summary>Goes forward in the view history.</summary>
        HistoryNext,
        /// <summary>The hand (drag) tool.</summary>
        HandTool,
        /// <summary>The zoom-in tool.</summary>
        ZoomInTool,
        /// <summary>The zoom-out tool.</summary>
        ZoomOutTool,
        /// <summary>The text selection tool.</summary>
        SelectTextTool,
        /// <summary>Zooms out.</summary>
        ZoomOut,
        /// <summary>Zooms in.</summary>
        ZoomIn,
        /// <summary>The zoom factor box.</summary>
        ZoomFactor,
        /// <summary>Opens the find panel.</summary>
        Find,
        /// <summary>The "Search" label of the search bar.</summary>
        SearchLabel,
        /// <summary>The search text box.</summary>
        SearchText,
        /// <summary>Finds the next match.</summary>
        SearchNext,
        /// <summary>Finds the previous match.</summary>
        SearchPrevious,
        /// <summary>Matches case when searching.</summary>
        MatchCase,
        /// <summary>Matches whole words when searching.</summary>
        MatchWholeWord,
        /// <summary>Closes the search bar.</summary>
        CloseSearch,
    }

    /// <summary>
    /// The kind of change to the pages of the previewed document (PagesChangeEventArgs.PagesChangeType).
    /// </summary>
    public enum PagesChangeTypeEnum
    {
        /// <summary>The whole page list changed.</summary>
        Reset,
        /// <summary>A page was added at the end.</summary>
        PageAppended,
        /// <summary>A page was inserted.</summary>
        PageAdded,
        /// <summary>A page was removed.</summary>
        PageDeleted,
        /// <summary>A page was moved to another index.</summary>
        PageMoved,
        /// <summary>A page's content changed.</summary>
        PageChanged,
    }
}
