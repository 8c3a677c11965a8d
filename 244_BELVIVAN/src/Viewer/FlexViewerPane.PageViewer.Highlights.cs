/*
 * Holds the text-search and selection state of FlexViewerPane: highlight attributes for ordinary
 * find matches, the active match and the selection, the text and options kept in the scheduled
 * search fields, and flags for mouse and search modes. HasSelection is a stored value with no
 * callback, while SelectMouseMode and LimitSearchToCurrentPage send each change to an instance
 * handler. PressedPointInfo records where a press landed as a page element, a page index and a
 * point.
 */
using System.Windows;
using System.Windows.Media;
using Color = System.Windows.Media.Color;
using BELVIVAN.Core;
using BELVIVAN.Document;
using BELVIVAN.Document.Util;
using BELVIVAN.DxToolkit;
using System.Windows.Threading;

namespace BELVIVAN.Viewer
{
    public partial class FlexViewerPane
    {
        #region ** fields

        private C1HighlightAttrs _findMatchHighlight;
        private C1HighlightAttrs _activeFindMatchHighlight;
        private C1HighlightAttrs _selectionHighlight;
        private string _scheduledSearchText;
        private C1FindTextParams _lastSearchParams;
        private C1TextSearchManager _textSearchManager;
        private C1DocumentRange _selectedRange;
        private bool _limitSearchToCurrentPage;
        private PressedPointInfo _pressedPpi;
        private bool _selectMouseMode;
        private bool _selectionStarted;
        private bool _linkCursorMode;
        private bool _statusTextShown;
        private bool _searchStarted;
        private bool _thenSearchPrev;
        private bool _scheduledMatchWholeWord;
        private bool _scheduledMatchCase;
        private bool _scheduledSearchUp;

        #endregion

        #region ** ctor

        #endregion

        #region ** Dependency properties
        public static readonly DependencyProperty HasSelectionProperty =
            DependencyProperty.Register("HasSelection", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(false));
        public static readonly DependencyProperty SelectMouseModeProperty =
            DependencyProperty.Register("SelectMouseMode", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(false, (d, e) => ((FlexViewerPane)d).OnSelectMouseModeChanged(e)));
        /// <summary>
        /// Dependency property for <see cref="LimitSearchToCurrentPage"/> property.
        /// </summary>
        public static readonly DependencyProperty LimitSearchToCurrentPageProperty =
            DependencyProperty.Register("LimitSearchToCurrentPage", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(false, (d, e) => ((FlexViewerPane)d).OnLimitSearchToCurrentPageChanged(e)));
        #endregion
    }

    /// <summary>
    /// Plain mutable holder with auto-properties and no validation; until they are set, PageIndex
    /// is 0 and PageElement is null.
    /// </summary>
    class PressedPointInfo
    {
        public PageElement PageElement { get; set; }
        public int PageIndex { get; set; }
        /// <summary>
        /// Uses System.Drawing.PointF with float coordinates, not the double-based point types of
        /// WPF.
        /// </summary>
        public System.Drawing.PointF Point { get; set; }
    }
}
