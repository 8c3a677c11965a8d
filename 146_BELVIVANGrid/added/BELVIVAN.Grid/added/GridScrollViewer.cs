// Written for the build: the WPF scroll viewer of the grid control. The WinUI edition (096's C1GridControl) takes
// WinUI's ScrollViewer from its template, which has members WPF's lacks: ChangeView, the zoom factor and mode, the
// ViewChanging/ViewChanged pair, GettingFocus, the direct-manipulation events and the header slots that pin the
// column, row and corner headers. This one adds them to WPF's ScrollViewer; the reading step in BELVIVAN.Grid.csproj
// names it as the type of the grid's scroll viewer.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BELVIVAN.Grid
{
    /// <summary>
    /// Whether a scroll viewer can be zoomed.
    /// </summary>
    public enum ScrollZoomMode
    {
        Disabled,
        Enabled
    }

    /// <summary>
    /// The view a scroll viewer is about to show.
    /// </summary>
    public class GridScrollView
    {
        internal GridScrollView(double horizontalOffset, double verticalOffset, float zoomFactor)
        {
            HorizontalOffset = horizontalOffset;
            VerticalOffset = verticalOffset;
            ZoomFactor = zoomFactor;
        }

        public double HorizontalOffset { get; }

        public double VerticalOffset { get; }

        public float ZoomFactor { get; }
    }

    /// <summary>
    /// Provides data for <see cref="GridScrollViewer.ViewChanging"/>.
    /// </summary>
    public class GridScrollViewChangingEventArgs : EventArgs
    {
        internal GridScrollViewChangingEventArgs(GridScrollView nextView)
        {
            NextView = nextView;
        }

        public GridScrollView NextView { get; }
    }

    /// <summary>
    /// Provides data for <see cref="GridScrollViewer.GettingFocus"/>; Cancel keeps the focus where it is.
    /// </summary>
    public class GridGettingFocusEventArgs : EventArgs
    {
        internal GridGettingFocusEventArgs(IInputElement newFocusedElement)
        {
            NewFocusedElement = newFocusedElement;
        }

        public IInputElement NewFocusedElement { get; }

        public bool Cancel { get; set; }

        public bool Handled { get; set; }
    }

    public class GridScrollViewer : ScrollViewer
    {
        /// <summary>
        /// Identifies the <see cref="TopHeader"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TopHeaderProperty = DependencyProperty.Register(
            nameof(TopHeader), typeof(UIElement), typeof(GridScrollViewer), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="LeftHeader"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LeftHeaderProperty = DependencyProperty.Register(
            nameof(LeftHeader), typeof(UIElement), typeof(GridScrollViewer), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="TopLeftHeader"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TopLeftHeaderProperty = DependencyProperty.Register(
            nameof(TopLeftHeader), typeof(UIElement), typeof(GridScrollViewer), new PropertyMetadata(null));

        private float _zoomFactor = 1;

        /// <summary>
        /// Gets or sets the header kept at the top, scrolled horizontally only (the template shows it).
        /// </summary>
        public UIElement TopHeader
        {
            get { return (UIElement)GetValue(TopHeaderProperty); }
            set { SetValue(TopHeaderProperty, value); }
        }

        /// <summary>
        /// Gets or sets the header kept at the left, scrolled vertically only (the template shows it).
        /// </summary>
        public UIElement LeftHeader
        {
            get { return (UIElement)GetValue(LeftHeaderProperty); }
            set { SetValue(LeftHeaderProperty, value); }
        }

        /// <summary>
        /// Gets or sets the header kept at the top left corner, never scrolled (the template shows it).
        /// </summary>
        public UIElement TopLeftHeader
        {
            get { return (UIElement)GetValue(TopLeftHeaderProperty); }
            set { SetValue(TopLeftHeaderProperty, value); }
        }

        public ScrollZoomMode ZoomMode { get; set; } = ScrollZoomMode.Disabled;

        public float MinZoomFactor { get; set; } = 0.1f;

        public float MaxZoomFactor { get; set; } = 10f;

        /// <summary>
        /// Gets the zoom factor of the view.
        /// </summary>
        public float ZoomFactor
        {
            get { return _zoomFactor; }
        }

        /// <summary>
        /// Raised before the view changes, with the view it changes to.
        /// </summary>
        public event EventHandler<GridScrollViewChangingEventArgs> ViewChanging;

        /// <summary>
        /// Raised after the view changed.
        /// </summary>
        public event EventHandler<ScrollChangedEventArgs> ViewChanged;

        /// <summary>
        /// Raised before the scroll viewer takes the keyboard focus.
        /// </summary>
        public event EventHandler<GridGettingFocusEventArgs> GettingFocus;

        /// <summary>
        /// Raised when a touch manipulation (pan or zoom) starts.
        /// </summary>
        public event EventHandler<object> DirectManipulationStarted;

        /// <summary>
        /// Raised when a touch manipulation (pan or zoom) ends.
        /// </summary>
        public event EventHandler<object> DirectManipulationCompleted;

        /// <summary>
        /// Scrolls (and zooms, where zooming is enabled) to the given view; offsets and zoom left null keep their
        /// value. The zoom is kept between MinZoomFactor and MaxZoomFactor. Returns false when nothing changes.
        /// </summary>
        public bool ChangeView(double? horizontalOffset, double? verticalOffset, float? zoomFactor, bool disableAnimation = false)
        {
            double h = horizontalOffset ?? HorizontalOffset;
            double v = verticalOffset ?? VerticalOffset;
            float zoom = ZoomMode == ScrollZoomMode.Enabled && zoomFactor.HasValue
                ? Math.Max(MinZoomFactor, Math.Min(MaxZoomFactor, zoomFactor.Value))
                : _zoomFactor;
            if (h == HorizontalOffset && v == VerticalOffset && zoom == _zoomFactor)
                return false;
            ViewChanging?.Invoke(this, new GridScrollViewChangingEventArgs(new GridScrollView(h, v, zoom)));
            _zoomFactor = zoom;
            ScrollToHorizontalOffset(h);
            ScrollToVerticalOffset(v);
            return true;
        }

        protected override void OnScrollChanged(ScrollChangedEventArgs e)
        {
            base.OnScrollChanged(e);
            ViewChanging?.Invoke(this, new GridScrollViewChangingEventArgs(new GridScrollView(e.HorizontalOffset, e.VerticalOffset, _zoomFactor)));
            ViewChanged?.Invoke(this, e);
        }

        protected override void OnPreviewGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            var args = new GridGettingFocusEventArgs(e.NewFocus);
            GettingFocus?.Invoke(this, args);
            if (args.Cancel || args.Handled)
            {
                e.Handled = true;
                return;
            }
            base.OnPreviewGotKeyboardFocus(e);
        }

        protected override void OnManipulationStarted(ManipulationStartedEventArgs e)
        {
            base.OnManipulationStarted(e);
            DirectManipulationStarted?.Invoke(this, e);
        }

        protected override void OnManipulationCompleted(ManipulationCompletedEventArgs e)
        {
            base.OnManipulationCompleted(e);
            DirectManipulationCompleted?.Invoke(this, e);
        }
    }
}
