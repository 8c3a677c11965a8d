namespace C1.Win.FlexViewer
{
    /// <summary>
    /// Describes how the FlexViewer shows the loaded report document.
    /// </summary>
    public enum FlexViewerZoomMode
    {
        /// <summary>
        /// Zoom to the actual size
        /// </summary>
        ActualSize,
        /// <summary>
        /// Zoom to the report pages width
        /// </summary>
        PageWidth,
        /// <summary>
        /// Zoom to the page size
        /// </summary>
        WholePage,
        /// <summary>
        /// Set user defined zoom factor.
        /// </summary>
        Custom
    }

    /// <summary>
    /// Specifies the cursor that represents the current mode for <see cref="FlexViewer" />.
    /// </summary>
    internal enum FlexViewerCursor
    { 
        /// <summary>
        /// Standard arrow cursor.
        /// </summary>
        Default,
        /// <summary>
        /// Indicates that the user can pan the content of the viewer with a single left-click.
        /// </summary>
        Hand,     
        /// <summary>
        /// Indicates that the user has employed the pan tool.
        /// </summary>
        HandHover, 
        /// <summary>
        /// Indicates that the user is holding down the mouse button and panning the view.
        /// </summary>
        HandGrab,
        /// <summary>
        /// Indicates that the user can select the report content
        /// </summary>
        IBeam,
        /// <summary>
        /// Indicates vertical thumbnails splitter
        /// </summary>
        HSplit,
        /// <summary>
        /// Indicates horizontal thumbnails splitter
        /// </summary>
        VSplit,
    }

    /// <summary>
    /// Specifies the names of the actions that can be performed in the viewer.
    /// </summary>
    /// <remarks>
    /// This enum for internal use. Use <see cref="IFlexViewerController"/> to perform actions in the viewer.
    /// </remarks>
    public enum FlexViewerAction
    {
        #region generic
        /// <summary>
        /// Used to disable action.
        /// </summary>
        None,
        #endregion

        #region toolstrip items
        /// <summary>
        /// Switches the print layout view.
        /// </summary>
        PrintLayout,
        /// <summary>
        /// Stop loading the report
        /// </summary>
        StopLoading,
        /// <summary>
        /// Refresh the displayed document.
        /// </summary>
        Refresh,
        /// <summary>
        /// Toggle the visibility of the 'Parameters' panel
        /// </summary>
        Parameters,
        /// <summary>
        /// Toggle the visibility of the 'Document Map' panel
        /// </summary>
        Outlines,
        /// <summary>
        /// Toggle the visibility of the 'Pages' panel.
        /// </summary>
        Thumbnails,
        /// <summary>
        /// Navigate the viewer to the first document page.
        /// </summary>
        FirstPage,
        /// <summary>
        /// Navigate the viewer to the previous page.
        /// </summary>
        PrevPage,
        /// <summary>
        /// Specifies the current document page index.
        /// </summary>
        PageNumberBox,
        /// <summary>
        /// Displays page count for the loaded document.
        /// </summary>
        PageCountLabel,
        /// <summary>
        /// Navigate the viewer to the next page.
        /// </summary>
        NextPage,
        /// <summary>
        /// Navigate the viewer to the last page.
        /// </summary>
        LastPage,
        /// <summary>
        /// Navigate the viewer to the previous page in the navigation history list.
        /// </summary>
        NavigateBack,
        /// <summary>
        /// Navigate the viewer to the next page in the navigation history list.
        /// </summary>
        NavigateForward,
        /// <summary>
        /// Displays a dropdown with the list of available page sets.
        /// </summary>
        PageSets,
        /// <summary>
        /// Displays a dropdown with the list of zoom levels.
        /// </summary>
        ZoomLevel,
        /// <summary>
        /// Zooms the current document to fit the page width in to the view.
        /// </summary>
        /// <seealso cref="FlexViewerZoomMode.PageWidth" />
        PageWidth,
        /// <summary>
        /// Zooms the current document to fit the whole page in to the view.
        /// </summary>
        /// <seealso cref="FlexViewerZoomMode.WholePage" />
        WholePage,
        /// <summary>
        /// Zooms the current document to the actual size.
        /// </summary>
        /// <seealso cref="FlexViewerZoomMode.ActualSize" />
        Zoom100,
        /// <summary>
        /// Switches the orientation of the display to portrait.
        /// </summary>
        Portrait,
        /// <summary>
        /// Switches the orientation of the display to landscape.
        /// </summary>
        Landscape,
        /// <summary>
        /// Opens the page setup dialog via the "PageSetup" method of the control.
        /// </summary>
        PageSetup,
        /// <summary>
        /// Prints the document via the "Print" method of the control.
        /// </summary>
        Print,
        /// <summary>
        /// Opens the export dialog via the "ExportDocumentAsync" method of the control.
        /// </summary>
        Export,
        /// <summary>
        /// Toggle the visibility of the toolstrip find panel.
        /// </summary>
        FindTextTool,
        /// <summary>
        /// Enables the pan tools of the control via the MouseMode method of the control.
        /// </summary>
        HandTool,
        /// <summary>
        /// Enables the zoom tool of the control via the MouseMode method of the control.
        /// </summary>
        SelectTextTool,
        /// <summary>
        /// Copy the text selected with the <see cref="SelectTextTool"/>.
        /// </summary>
        CopyText,
        /// <summary>
        /// Closes the visible toolstrip find panel.
        /// </summary>
        CloseSearch,
        /// <summary>
        /// Prompts the viewer to search the document for the provided text.
        /// </summary>
        SearchTextBox,
        /// <summary>
        /// Prompts the viewer to navigate to the next instance of the searched for text.
        /// </summary>
        SearchNext,
        /// <summary>
        /// Prompts the viewer to navigate to the previous instance of the searched for text.
        /// </summary>
        SearchPrev,
        /// <summary>
        /// Placeholder for the separator in the search bar, with no command of its own. Members
        /// have no explicit values, so inserting or removing one here shifts every later action.
        /// </summary>
        SearchBarSeparator,
        /// <summary>
        /// Sets the search to be case sensitive when searching for text.
        /// </summary>
        MatchCase,
        /// <summary>
        /// Sets the search to match whole words when searching the document for text.
        /// </summary>
        MatchWholeWord,
        /// <summary>
        /// Sets the search to only search the current page when searching the document for text.
        /// </summary>
        SearchOnCurrentPage,
        /// <summary>
        /// Displays the current status of the viewer.
        /// </summary>
        StatusLabel,
        /// <summary>
        /// Visualize progress of operation.
        /// </summary>
        ProgressBar,
        /// <summary>
        /// Rotates the display 90 degrees counterclockwise.
        /// </summary>
        RotateCounterClockwise,
        /// <summary>
        /// Rotates the display 90 degrees clockwise.
        /// </summary>
        RotateClockwise,
        /// <summary>
        /// Sets the page display mode to single page.
        /// </summary>
        /// <seealso cref="FlexViewerPageDisplayMode.SinglePage" />
        PageViewSingle,
        /// <summary>
        /// Sets the page display mode to continuous.
        /// </summary>
        /// <seealso cref="FlexViewerPageDisplayMode.Continuous" />
        PageViewContinuous,
        /// <summary>
        /// Sets the page display mode to two pages.
        /// </summary>
        /// <seealso cref="FlexViewerPageDisplayMode.TwoPages" />
        PageViewTwoUp,
        /// <summary>
        /// Sets the page display mode to continuous two pages.
        /// </summary>
        /// <seealso cref="FlexViewerPageDisplayMode.ContinuousTwoPages" />
        PageViewTwoUpContinuous,
        /// <summary>
        /// Used as the zoom track bar.
        /// </summary>
        ZoomTrack,
        /// <summary>
        /// Displays zoom in button.
        /// </summary>
        ZoomIn,
        /// <summary>
        /// Displays zoom out button.
        /// </summary>
        ZoomOut,
        /// <summary>
        /// Selects all content in the document.
        /// </summary>
        SelectAll,
        /// <summary>
        /// Deselects content in the document.
        /// </summary>
        DeselectAll,
        /// <summary>
        /// Displays find tab.
        /// </summary>
        FindText,
        /// <summary>
        /// Collapses ribbon.
        /// </summary>
        MinimizeRibbon,
        /// <summary>
        /// Expands ribbon.
        /// </summary>
        ExpandRibbon,
        #endregion
    }
    /// <summary>
    /// The direction of the scroller in the thumbnail panel.
    /// </summary>
    public enum FlexViewerThumbScrollDirection
    {
        /// <summary>
        /// Vertical scrolling
        /// </summary>
        Vertical,
        /// <summary>
        /// Horizontal scrolling
        /// </summary>
        Horizontal
    }
    /// <summary>
    /// The FlexViewerContentAlignment enumeration provides constants that represent the alignment of content within a control.
    /// </summary>
    public enum FlexViewerContentAlignment
    {
        /// <summary>
        /// Near
        /// </summary>
        Near,
        /// <summary>
        /// Far
        /// </summary>
        Far,
        /// <summary>
        /// Center
        /// </summary>
        Center
    }

    /// <summary>
    /// Specifies the rotate of the viewer content
    /// </summary>
    public enum FlexViewerRotateView
    {
        /// <summary>
        /// No rotation. This is default value.
        /// </summary>
        NoRotation,
        /// <summary>
        /// Rotate viewer contenet clockwise 90 degrees. 
        /// </summary>
        Rotation90Clockwise,
        /// <summary>
        /// Rotate viewer contenet counterclockwise 90 degrees. 
        /// </summary>
        Rotation90CounterClockwise,
        /// <summary>
        /// Rotate viewer contenet 180 degrees. 
        /// </summary>
        Rotation180
    }

    /// <summary>
    /// Specifies where to show verical panels: upper or lower.
    /// </summary>
    public enum FlexViewerPanelAlignment
    {
        /// <summary>
        /// To the upper position
        /// </summary>
        Near,
        /// <summary>
        /// To the lower position.
        /// </summary>
        Far
    }

    /// <summary>
    /// Describes specified XPS formats.
    /// </summary>
    public enum FlexViewerXpsType
    {
        /// <summary>
        /// From the native FlexReport engine.
        /// </summary>
        Unknown,
        /// <summary>
        /// XPS format.
        /// </summary>
        Xps,
        /// <summary>
        /// OpenXPS format.
        /// </summary>
         OpenXps
    };

    /// <summary>
    /// Indices of possible error 
    /// </summary>
    public enum FlexViewerErrorOperation
    {
        /// <summary>
        /// Appears when document viewing error is occurred.
        /// </summary>
        Generate,
        /// <summary>
        /// Appears when exporting error is occurred.
        /// </summary>
        Export,
        /// <summary>
        /// Appears when custom action error is occurred.
        /// </summary>
        CustomAction,
        /// <summary>
        /// Appears when find action error is occurred.
        /// </summary>
        FindAction,
        /// <summary>
        /// Appears when printing error is occurred.
        /// </summary>
        Print,
        /// <summary>
        /// Appears when something else error is occurred.
        /// </summary>
        Unexpected,
    }
}
