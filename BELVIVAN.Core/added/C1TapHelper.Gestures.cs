// Written for the build: the tap-helper members the WPF grid (BELVIVAN.Grid, read from the WinUI grid 163/096) calls
// and the WPF helper lacks: which button tapped, the pen's barrel button, the double tap (a second click), and the
// press and release of the manipulation the grid starts a column or row resize with. Each event watches the
// element's left button only while it has handlers. Holding is a touch and pen gesture that a mouse does not raise.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace BELVIVAN.Core
{
    public partial class C1TappedEventArgs
    {
        /// <summary>
        /// Gets whether the right button tapped.
        /// </summary>
        public bool IsRightTapped
        {
            get { return OriginalEventArgs is MouseButtonEventArgs button && button.ChangedButton == MouseButton.Right; }
        }

        /// <summary>
        /// Gets whether a pen's barrel button was down.
        /// </summary>
        public bool IsBarrelButtonDown
        {
            get { return GetIsBarrelButtonDown(OriginalEventArgs); }
        }
    }

    public partial class GaldaZoEventArgs
    {
        internal static bool GetIsBarrelButtonDown(RoutedEventArgs e)
        {
            var stylus = (e as MouseEventArgs)?.StylusDevice;
            return stylus != null && stylus.StylusButtons.Any(b => b.Guid == StylusPointProperties.BarrelButton.Id && b.StylusButtonState == StylusButtonState.Down);
        }
    }

    public partial class C1TapHelper
    {
        private EventHandler<GaldaZoEventArgs> _manipulationStarted;
        private EventHandler<GaldaZoEventArgs> _manipulationCompleted;
        private EventHandler<C1TappedEventArgs> _doubleTapped;
        private EventHandler<C1TappedEventArgs> _holding;

        /// <summary>
        /// Raised as the left button goes down.
        /// </summary>
        public event EventHandler<GaldaZoEventArgs> ManipulationStarted
        {
            add { Watch(UIElement.PreviewMouseLeftButtonDownEvent, OnManipulationPressed, _manipulationStarted == null && value != null); _manipulationStarted += value; }
            remove { _manipulationStarted -= value; Unwatch(UIElement.PreviewMouseLeftButtonDownEvent, OnManipulationPressed, _manipulationStarted == null); }
        }

        /// <summary>
        /// Raised as the left button goes up.
        /// </summary>
        public event EventHandler<GaldaZoEventArgs> ManipulationCompleted
        {
            add { Watch(UIElement.PreviewMouseLeftButtonUpEvent, OnManipulationReleased, _manipulationCompleted == null && value != null); _manipulationCompleted += value; }
            remove { _manipulationCompleted -= value; Unwatch(UIElement.PreviewMouseLeftButtonUpEvent, OnManipulationReleased, _manipulationCompleted == null); }
        }

        /// <summary>
        /// Raised as the left button goes down the second time in a double click.
        /// </summary>
        public event EventHandler<C1TappedEventArgs> DoubleTapped
        {
            add { Watch(UIElement.MouseLeftButtonDownEvent, OnDoubleClickPressed, _doubleTapped == null && value != null); _doubleTapped += value; }
            remove { _doubleTapped -= value; Unwatch(UIElement.MouseLeftButtonDownEvent, OnDoubleClickPressed, _doubleTapped == null); }
        }

        /// <summary>
        /// A touch or pen press held in place; a mouse does not raise it.
        /// </summary>
        public event EventHandler<C1TappedEventArgs> Holding
        {
            add { _holding += value; }
            remove { _holding -= value; }
        }

        /// <summary>
        /// Starts watching the button event when the first handler is added.
        /// </summary>
        private void Watch(RoutedEvent routedEvent, MouseButtonEventHandler handler, bool first)
        {
            if (first)
                _element.AddHandler(routedEvent, handler, true);
        }

        /// <summary>
        /// Stops watching the button event when the last handler is removed.
        /// </summary>
        private void Unwatch(RoutedEvent routedEvent, MouseButtonEventHandler handler, bool none)
        {
            if (none)
                _element.RemoveHandler(routedEvent, handler);
        }

        private void OnManipulationPressed(object sender, MouseButtonEventArgs e)
        {
            _manipulationStarted?.Invoke(this, new GaldaZoEventArgs(_element, e));
        }

        private void OnManipulationReleased(object sender, MouseButtonEventArgs e)
        {
            _manipulationCompleted?.Invoke(this, new GaldaZoEventArgs(_element, e));
        }

        private void OnDoubleClickPressed(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
                _doubleTapped?.Invoke(this, new C1TappedEventArgs(_element, e, true));
        }
    }

    public partial class C1DragHelper
    {
        /// <summary>
        /// Stops watching the element's buttons and moves.
        /// </summary>
        public void FinalizeHelper()
        {
            _element.RemoveHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(OnPressed));
            _element.RemoveHandler(UIElement.MouseRightButtonDownEvent, new MouseButtonEventHandler(OnPressed));
            _element.RemoveHandler(UIElement.MouseMoveEvent, new MouseEventHandler(OnMoved));
            _element.RemoveHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(OnReleased));
            _element.RemoveHandler(UIElement.MouseRightButtonUpEvent, new MouseButtonEventHandler(OnReleased));
            UnwatchManipulations();
        }
    }
}
