// Where a 178 class does its part of an interface under its own method names, these explicit members
// join the two (written from the interface's callers; the classes are partial for this).
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    internal partial class TouchInputRouter
    {
        bool IWindowMessageHandler.ProcessMessage(ref Message m) => PreFilterMessage(ref m);

        void EventDispatcher.ab(ManipulationEventKind kind, TouchRoutedEventArgs args) => RouteManipulation(kind, args);

        void EventDispatcher.RaiseRoutedEvent(GestureKind2 kind, TouchRoutedEventArgs args) => DispatchTap(kind, args);
    }

    internal partial class TouchZoomHost
    {
        ManipulationModes IManipulationHandler.GetManipulationMode(Control originalSource) => GetManipulationModes(originalSource);

        ManipulationModes IZoomPolicyHost.CoerceManipulationMode(Control originalSource, ManipulationModes? storedModes) => GetManipulationModesFor(originalSource, storedModes);
    }

    internal partial class AspectRatioLocker
    {
        bool IWindowMessageHandler.ProcessMessage(ref Message m) => HandleMessage(ref m);
    }

    internal partial class MagnifierController
    {
        bool IWindowMessageHandler.ProcessMessage(ref Message m) => FilterMessage(ref m);

        void IWindowMessageHandler.OnMessageProcessed(Message m, bool handled) => OnMessageFiltered(m, handled);

        /// <summary>A press first ends any hold in progress, then begins a new one.</summary>
        void IPenFlickSupport.OnPointerPressed(PointerEventArgs e)
        {
            OnPointerPressed(e);
            OnPointerBegun(e);
        }

        void IPenFlickSupport.OnPointerMoved(PointerEventArgs e) => OnPointerUpdated(e);

        void IPenFlickSupport.OnPointerExited(PointerEventArgs e) => OnPointerLeft(e);

        void IPenFlickSupport.OnPointerCanceled(PointerEventArgs e) => OnPointerEnded(e);

        void IPenFlickSupport.OnPointerCaptureLost(PointerEventArgs e) => OnPointerEnded(e);
    }

    internal partial class TouchMessageFilter
    {
        private partial class GestureMessageRouter
        {
            /// <summary>The router acts before the window only.</summary>
            public void OnMessageProcessed(Message m, bool handled)
            {
            }
        }
    }
}
