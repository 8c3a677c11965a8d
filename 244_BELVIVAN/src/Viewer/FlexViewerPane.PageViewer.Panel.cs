/*
 * Holds the layout state of the FlexViewerPane page view: grid positions for the scroll viewer and
 * scroll bars, default values for rotation, alignment, zoom, the page grid and spacing, and the
 * dependency properties built on those defaults. Most registrations send changes to an instance
 * handler, and Padding is the only one with no callback. Several also coerce their input: PageRows
 * and PageColumns throw ArgumentOutOfRangeException for 0 or any negative value, so they stay at 1
 * or more. ZoomMode keeps its current value when ValidateZoomMode rejects the new one, and the
 * three zoom factors replace values below their floors.
 */
using System.Windows;
using System.Windows.Controls;
using BELVIVAN.Core;
using BELVIVAN.Document;
using BELVIVAN.Document.Util;
using BELVIVAN.DxToolkit;

namespace BELVIVAN.Viewer
{
    public partial class FlexViewerPane
    {
        #region ** fields

        /// <summary>
        /// Grid indices for the viewer and its scroll bars: the viewer uses column 0 and row 0, the
        /// vertical bar column 1 and the horizontal bar row 1, so the bars sit to the right of the
        /// viewer and below it.
        /// </summary>
        private const int c_PageViewerColumn = 0;
        private const int c_PageVScrollColumn = 1;
        private const int c_PageViewerRow = 0;
        private const int c_PageHScrollRow = 1;

        internal const FlexViewerRotateView def_RotateView = FlexViewerRotateView.NoRotation;
        internal const FlexViewerContentAlignment def_NonPaginatedContentAlignment = FlexViewerContentAlignment.Near;
        internal const bool def_Continuous = true;
        internal const bool def_WideLayout = true;
        internal const bool def_FacingPages = false;
        internal const FlexViewerZoomMode def_ZoomMode = FlexViewerZoomMode.ActualSize;
        /// <summary>
        /// The default zoom factor of 1 lies between the default minimum of 0.05 and the default
        /// maximum of 10; 0.05 is also the floor that the MinZoomFactor and MaxZoomFactor coercions
        /// apply.
        /// </summary>
        internal const double def_ZoomFactor = 1;
        internal const double def_MinZoomFactor = 0.05d;
        internal const double def_MaxZoomFactor = 10;
        internal const int def_PageRows = 1;
        internal const int def_PageColumns = 1;
        internal const FlexViewerScrollBars def_ScrollBars = FlexViewerScrollBars.Both;

        /// <summary>
        /// These Size and Thickness defaults are static readonly because C# allows const only for
        /// primitives, strings, enums and null. Static initializers in one file run in textual
        /// order, so these fields must stay above the registrations that read them.
        /// </summary>
        internal static readonly Size def_PageOverpan = new Size(0, 20);
        internal static readonly Size def_LinkOverpan = new Size(20, 20);
        internal static readonly Size def_PageSpacing = new Size(40, 40);
        internal static readonly Thickness def_PageAreaPadding = new Thickness(0, 0, 0, 0);
        internal static readonly Size def_LoadingPageSize = new Size(200, 300);
        internal static readonly Thickness def_Padding = new Thickness(0, 0, 0, 0);

        private DxScrollViewer _pageViewer;
        private PageGridPanel _pagePanel;
        private DxVScrollBar _vScrollBar;
        private DxHScrollBar _hScrollBar;
        private FlexViewerRotateView _rotateView;
        private FlexViewerContentAlignment _nonPaginatedContentAlignment;
        private bool _facingPages;
        private FlexViewerZoomMode _zoomMode;
        private int _viewMinPage;
        private int _viewMaxPage;
        private int _viewPageCount;

        #endregion

        #region ** Dependency properties
        public static readonly DependencyProperty RotateViewProperty =
            DependencyProperty.Register("RotateView", typeof(FlexViewerRotateView), typeof(FlexViewerPane), new PropertyMetadata(def_RotateView, (d, e) => ((FlexViewerPane)d).OnRotateViewChanged(e)));
        public static readonly DependencyProperty NonPaginatedContentAlignmentProperty =
            DependencyProperty.Register("NonPaginatedContentAlignment", typeof(FlexViewerContentAlignment), typeof(FlexViewerPane), new PropertyMetadata(def_NonPaginatedContentAlignment, (d, e) => ((FlexViewerPane)d).OnNonPaginatedContentAlignmentChanged(e)));
        public static readonly DependencyProperty ScrollBarsProperty =
            DependencyProperty.Register("ScrollBars", typeof(FlexViewerScrollBars), typeof(FlexViewerPane), new PropertyMetadata(def_ScrollBars, (d, e) => ((FlexViewerPane)d).OnScrollBarsChanged(e)));
        public static readonly DependencyProperty PaddingProperty =
            DependencyProperty.Register("Padding", typeof(Thickness), typeof(FlexViewerPane), new PropertyMetadata(def_Padding));

        /// <summary>
        /// Continuous and WideLayout default to true and FacingPages defaults to false; WPF does
        /// not call change callbacks for the initial default, so each handler first runs on a real
        /// change away from these values.
        /// </summary>
        public static readonly DependencyProperty ContinuousProperty =
            DependencyProperty.Register("Continuous", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(def_Continuous, (d, e) => ((FlexViewerPane)d).OnContinuousChanged(e)));
        public static readonly DependencyProperty WideLayoutProperty =
            DependencyProperty.Register("WideLayout", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(def_WideLayout, (d, e) => ((FlexViewerPane)d).OnWideLayoutChanged(e)));
        public static readonly DependencyProperty FacingPagesProperty =
            DependencyProperty.Register("FacingPages", typeof(bool), typeof(FlexViewerPane), new PropertyMetadata(def_FacingPages, (d, e) => ((FlexViewerPane)d).OnFacingPagesChanged(e)));

        /// <summary>
        /// Dependency property for <see cref="PageRows"/> property.
        /// </summary>
        public static readonly DependencyProperty PageRowsProperty =
            DependencyProperty.Register("PageRows", typeof(int), typeof(FlexViewerPane), new PropertyMetadata(def_PageRows, (d, e) => ((FlexViewerPane)d).OnPageRowsChanged(e), (d, v) => { if ((int)v <= 0) throw new System.ArgumentOutOfRangeException("PageRows", v, Strings.Viewer.ArgumentOutOfRangeGtZero); else return v; }));

        /// <summary>
        /// Dependency property for <see cref="PageColumns"/> property.
        /// </summary>
        public static readonly DependencyProperty PageColumnsProperty =
            DependencyProperty.Register("PageColumns", typeof(int), typeof(FlexViewerPane), new PropertyMetadata(def_PageColumns, (d, e) => ((FlexViewerPane)d).OnPageColumnsChanged(e), (d, v) => { if ((int)v <= 0) throw new System.ArgumentOutOfRangeException("PageColumns", v, Strings.Viewer.ArgumentOutOfRangeGtZero); else return v; }));


        /// <summary>
        /// Dependency property for <see cref="ZoomMode"/> property.
        /// </summary>
        public static readonly DependencyProperty ZoomModeProperty =
            DependencyProperty.Register("ZoomMode", typeof(FlexViewerZoomMode), typeof(FlexViewerPane), new PropertyMetadata(def_ZoomMode, (d, e) => ((FlexViewerPane)d).OnZoomModeChanged(e),
                (d, v) => d is FlexViewerPane && ((FlexViewerPane)d).ValidateZoomMode((FlexViewerZoomMode)v) ? v : d.GetValue(ZoomModeProperty)));
        /// <summary>
        /// Coercion keeps any positive value and replaces zero, negatives and NaN with 5. For
        /// example, setting 0 or -2 yields a ZoomFactor of 5, not the default of 1.
        /// </summary>
        public static readonly DependencyProperty ZoomFactorProperty =
            DependencyProperty.Register("ZoomFactor", typeof(double), typeof(FlexViewerPane), new PropertyMetadata(def_ZoomFactor, (d, e) => ((FlexViewerPane)d).OnZoomFactorChanged(e),
                (d, v) => { return (double)v > 0 ? v : 5d; }));
        /// <summary>
        /// Coercion puts a floor of 0.05 under the minimum: 0.01 or any negative value becomes
        /// 0.05, values of 0.05 and above pass through, and NaN also becomes 0.05 because the
        /// comparison with it is false.
        /// </summary>
        public static readonly DependencyProperty MinZoomFactorProperty =
            DependencyProperty.Register("MinZoomFactor", typeof(double), typeof(FlexViewerPane), new PropertyMetadata(def_MinZoomFactor, (d, e) => ((FlexViewerPane)d).OnMinZoomFactorChanged(e),
                (d, v) => { return (double)v >= 0.05 ? v : 0.05; }));
        /// <summary>
        /// Uses the same 0.05 floor as MinZoomFactor, so setting a maximum of 0 stores 0.05, and
        /// any value of 0.05 or more passes through unchanged.
        /// </summary>
        public static readonly DependencyProperty MaxZoomFactorProperty =
            DependencyProperty.Register("MaxZoomFactor", typeof(double), typeof(FlexViewerPane), new PropertyMetadata(def_MaxZoomFactor, (d, e) => ((FlexViewerPane)d).OnMaxZoomFactorChanged(e),
                (d, v) => { return (double)v >= 0.05 ? v : 0.05; }));

        public static readonly DependencyProperty LinkOverpanProperty =
            DependencyProperty.Register("LinkOverpan", typeof(Size), typeof(FlexViewerPane), new PropertyMetadata(def_LinkOverpan, (d, e) => ((FlexViewerPane)d).OnLinkOverpanChanged(e)));
        public static readonly DependencyProperty PageOverpanProperty =
            DependencyProperty.Register("PageOverpan", typeof(Size), typeof(FlexViewerPane), new PropertyMetadata(def_PageOverpan, (d, e) => ((FlexViewerPane)d).OnPageOverpanChanged(e)));
        public static readonly DependencyProperty PageSpacingProperty =
            DependencyProperty.Register("PageSpacing", typeof(Size), typeof(FlexViewerPane), new PropertyMetadata(def_PageSpacing, (d, e) => ((FlexViewerPane)d).OnPageSpacingChanged(e)));
        public static readonly DependencyProperty PageAreaPaddingProperty =
            DependencyProperty.Register("PageAreaPadding", typeof(Thickness), typeof(FlexViewerPane), new PropertyMetadata(def_PageAreaPadding, (d, e) => ((FlexViewerPane)d).OnPageAreaPaddingChanged(e)));
        public static readonly DependencyProperty LoadingPageSizeProperty =
            DependencyProperty.Register("LoadingPageSize", typeof(Size), typeof(FlexViewerPane), new PropertyMetadata(def_LoadingPageSize, (d, e) => ((FlexViewerPane)d).OnLoadingPageSizeChanged(e)));

        #endregion
    }
}
