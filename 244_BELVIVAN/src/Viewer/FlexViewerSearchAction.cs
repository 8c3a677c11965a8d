namespace BELVIVAN.Viewer
{
    /// <summary>
    /// Specifies possible actions that could be invoked when search UI state is changed.
    /// </summary>
    public enum FlexViewerSearchAction
    {
        /// <summary>
        /// The search UI is invoked.
        /// </summary>
        ActivateSearch,
        /// <summary>
        /// The search UI state is changed to inactive state.
        /// </summary>
        CancelSearch,
        /// <summary>
        /// The search action is started to search the searched text forward.
        /// </summary>
        SearchNext,
        /// <summary>
        /// The search action is started to search the searched text backward.
        /// </summary>
        SearchPrevious,
        /// <summary>
        /// The search UI is changed to the action state.
        /// </summary>
        SearchStarted,
        /// <summary>
        /// The search action is completed.
        /// </summary>
        SearchCompleted,
    }
}
