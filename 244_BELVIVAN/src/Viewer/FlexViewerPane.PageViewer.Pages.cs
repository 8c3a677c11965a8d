/*
 * Holds the page-navigation state of FlexViewerPane: counts and current indices for pages and page
 * sets, the active navigation target, and flags for history tracking and index updates.
 * PageSetNumber, PageNumber and PageHistoryTracking send changes to instance handlers.
 * PageSetCount, PageCount and the two history-availability properties have no callback and only
 * store their values.
 */
using System.Windows;
using System.Windows.Threading;
using BELVIVAN.Core;
using BELVIVAN.Document;
using BELVIVAN.Document.Util;
using BELVIVAN.DxToolkit;

namespace BELVIVAN.Viewer
{
    public partial class FlexViewerPane
    {
        #region ** fields

        private int _pageCount;
        private int _pageSetIndex;
        private int _pageIndex;
        private NavigationTarget _activeTarget;
        private bool _inUpdatePageIndex;
        private bool _inUpdatePageSetIndex;
        private bool _pageHistoryTracking;

        #endregion

        #region ** Dependency properties

        public static readonly DependencyProperty PageSetCountProperty =
            DependencyProperty.Register("PageSetCount", typeof(int), typeof(FlexViewerPane), new PropertyMetadata(0));
        public static readonly DependencyProperty PageSetNumberProperty =
            DependencyProperty.Register("PageSetNumber", typeof(int), typeof(FlexViewerPane), new PropertyMetadata(0, (d, e) => ((FlexViewerPane)d).OnPageSetNumberChanged(e)));
        public static readonly DependencyProperty PageCountProperty =
            DependencyProperty.Register("PageCount", typeof(int), typeof(FlexViewerPane), new PropertyMetadata(0));
        public static readonly DependencyProperty PageNumberProperty =
            DependencyProperty.Register("PageNumber", typeof(int), typeof(FlexViewerPane), new PropertyMetadata(0, (d, e) => ((FlexViewerPane)d).OnPageNumberChanged(e)));
        /// <summary>
        /// PageHistoryTracking is the only property here that defaults to true; WPF does not call
        /// change callbacks for a default value, so OnPageHistoryTrackingChanged first runs when
        /// the property is set to false.
        /// </summary>
        public static readonly DependencyProperty PageHistoryTrackingProperty =
            DependencyProperty.Register("PageHistoryTracking", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(true, (d, e) => ((FlexViewerPane)d).OnPageHistoryTrackingChanged(e)));
        public static readonly DependencyProperty HasBackwardHistoryProperty =
            DependencyProperty.Register("HasBackwardHistory", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(false));
        public static readonly DependencyProperty HasForwardHistoryProperty =
            DependencyProperty.Register("HasForwardHistory", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(false));
        #endregion
    }
}
