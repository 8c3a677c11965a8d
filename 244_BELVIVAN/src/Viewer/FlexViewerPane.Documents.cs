/*
 * Holds the document-facing state of FlexViewerPane: instance fields that track the attached
 * document source, its page holders, SSRS location and loading progress, and the dependency
 * properties that publish source and paging settings to bindings. Each static registration that
 * has a change callback casts the sender back to FlexViewerPane and calls an instance handler, so
 * changes of DocumentSource, Paginated, HasPages, HasWidePages and SsrsMode reach the pane that
 * owns them. PageRefreshRate, UseAsyncRendering and HasParameters have no callback and only store
 * their values.
 */
using System.Collections.Generic;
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
        /// <summary>
        /// Default for PageRefreshRateProperty; as a const it is compiled into the registration as
        /// the value 10, so its position relative to the registration does not matter.
        /// </summary>
        internal const int def_PageRefreshRate = 10;

        #region ** fields

        /// <summary>
        /// Typed as the concrete C1DocumentSource, while the public DocumentSource property is
        /// registered with the interface type IC1DocumentSource.
        /// </summary>
        private BELVIVAN.Document.C1DocumentSource _docSource;
        private long _docSourceID;
        private SSRSReportLocationBase _ssrsLocation;
        private NavigationTarget _docTarget;
        private List<C1PageHolder> _pageHolders;
        private int _nextPageToLoad;
        /// <summary>
        /// Declared volatile, so each read sees the latest write made from any thread and the
        /// compiler and runtime do not cache or reorder access to it.
        /// </summary>
        private volatile bool _regenerated;
        private bool _docSourceAttached;
        private bool _docSourceInitialized;
        private bool _hasPages;
        private bool _hasWidePages;
        private bool _loadingPageSizeUpdated;
        private bool _paginatedInternalChange;
        private bool _paginatedSet;
        private bool _paramsPrepared;
        private bool _paramsValidated;
        private bool _ssrsMode;

        #endregion

        #region ** ctor

        #endregion

        #region ** Dependency properties

        public static readonly DependencyProperty PageRefreshRateProperty =
            DependencyProperty.Register("PageRefreshRate", typeof(int), typeof(FlexViewerPane), new PropertyMetadata(def_PageRefreshRate));
        /// <summary>
        /// UseAsyncRendering defaults to false and, like PageRefreshRate, registers no change
        /// callback, so a new value takes effect only where the property is read.
        /// </summary>
        public static readonly DependencyProperty UseAsyncRenderingProperty =
            DependencyProperty.Register("UseAsyncRendering", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(false));
        /// <summary>
        /// Dependency property for <see cref="DocumentSource"/> property.
        /// </summary>
        public static readonly DependencyProperty DocumentSourceProperty =
            DependencyProperty.Register("DocumentSource", typeof(IC1DocumentSource), typeof(FlexViewerPane), new PropertyMetadata(null, (d, e) => ((FlexViewerPane)d).OnDocumentSourceChanged(e)));

        /// <summary>
        /// Dependency property for <see cref="Paginated"/> property.
        /// </summary>
        public static readonly DependencyProperty PaginatedProperty =
            DependencyProperty.Register("Paginated", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(false, (d, e) => ((FlexViewerPane)d).OnPaginatedChanged(e)));

        /// <summary>
        /// Dependency property for <see cref="HasParameters"/> property.
        /// </summary>
        public static readonly DependencyProperty HasParametersProperty =
            DependencyProperty.Register("HasParameters", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(true));

        /// <summary>
        /// Dependency property for <see cref="HasPages"/> property.
        /// </summary>
        public static readonly DependencyProperty HasPagesProperty =
            DependencyProperty.Register("HasPages", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(false, (d, e) => ((FlexViewerPane)d).OnHasPagesChanged(e)));

        /// <summary>
        /// Dependency property for <see cref="HasWidePages"/> property.
        /// </summary>
        public static readonly DependencyProperty HasWidePagesProperty =
            DependencyProperty.Register("HasWidePages", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(false, (d, e) => ((FlexViewerPane)d).OnHasWidePagesChanged(e)));

        /// <summary>
        /// Dependency property for <see cref="SsrsMode"/> property.
        /// </summary>
        public static readonly DependencyProperty SsrsModeProperty =
            DependencyProperty.Register("SsrsMode", typeof(FlexViewerSsrsMode), typeof(FlexViewerPane), new PropertyMetadata(FlexViewerSsrsMode.Dynamic, (d, e) => ((FlexViewerPane)d).OnSsrsModeChanged(e)));

        #endregion
    }
}
