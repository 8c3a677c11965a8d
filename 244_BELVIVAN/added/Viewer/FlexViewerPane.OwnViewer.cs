// Written from the pane's callers (FlexViewerPane.cs: the open and close action properties pass their new values on to
// the viewer that holds the pane, and SearchToolbar: the incremental search and the first search of a new text).
namespace BELVIVAN.Viewer
{
    public partial class FlexViewerPane
    {
        /// <summary>
        /// The viewer whose template holds this pane (its "fvp" part); null for a pane used on its own.
        /// </summary>
        internal FlexViewer _OwnViewer
        {
            get { return TemplatedParent as FlexViewer; }
        }

        /// <summary>
        /// Begins search for text in document, downwards from the current match.
        /// </summary>
        /// <param name="text">Text to search.</param>
        /// <param name="matchWholeWord">A value indicating whether to match whole words only.</param>
        /// <param name="matchCase">A value indicating whether to match case.</param>
        public void SearchText(string text, bool matchWholeWord, bool matchCase)
        {
            SearchText(text, matchWholeWord, matchCase, false);
        }
    }
}
