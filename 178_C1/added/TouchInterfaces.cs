// The internal contracts 178's touch classes are built on, written from their implementers and callers
// (TouchInputRouter, HandleTracker, ControlScaler, ManipulationProcessor, TapGestureTracker, ExceptionHelper).
// 234's IPointerEvents, ITapEvents, IManipulationEvents, IWndProcHooker, IZoomCustimzeEvents,
// IManipulationModeVolatile, IRoutedEventsProvider and NumberCondition are the earlier editions.
using System;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    /// <summary>Marks an object TouchInputRouter routes touch events to.</summary>
    internal interface ITouchEventTarget
    {
    }

    /// <summary>Pointer events, and whether press-and-hold and pen flicks stay enabled over the target.</summary>
    internal interface IPenFlickSupport : ITouchEventTarget
    {
        void OnPointerCanceled(PointerEventArgs e);
        void OnPointerCaptureLost(PointerEventArgs e);
        void OnPointerEntered(PointerEventArgs e);
        void OnPointerExited(PointerEventArgs e);
        void OnPointerMoved(PointerEventArgs e);
        void OnPointerPressed(PointerEventArgs e);
        void OnPointerReleased(PointerEventArgs e);
        void OnHolding(HoldingEventArgs e);
        bool EnablePressAndHold { get; }
        bool EnablePenFlicks { get; }
    }

    /// <summary>Tap gestures.</summary>
    internal interface IAutoShowHost : ITouchEventTarget
    {
        void OnTapped(TappedEventArgs e);
        void OnDoubleTapped(DoubleTappedEventArgs e);
        void OnRightTapped(RightTappedEventArgs e);
    }

    /// <summary>Manipulations, and the manipulation modes the target allows for a touched control.</summary>
    internal interface IManipulationHandler : ITouchEventTarget
    {
        ManipulationModes GetManipulationMode(Control originalSource);
        void OnManipulationStarting(ManipulationStartingEventArgs e);
        void OnManipulationStarted(ManipulationStartedEventArgs e);
        void OnManipulationDelta(ManipulationDeltaEventArgs e);
        void OnManipulationInertiaStarting(ManipulationInertiaStartingEventArgs e);
        void OnManipulationCompleted(ManipulationCompletedEventArgs e);
    }

    /// <summary>A manipulation target whose modes may change while a manipulation runs.</summary>
    internal interface IZoomPolicyHost
    {
        ManipulationModes CoerceManipulationMode(Control originalSource, ManipulationModes? storedModes);
    }

    /// <summary>
    /// Sees a window's messages first (true: handled, the window does not get it) and is told afterwards.
    /// </summary>
    internal interface IWindowMessageHandler
    {
        bool ProcessMessage(ref Message m);
        void OnMessageProcessed(Message m, bool handled);
    }

    /// <summary>The zooming component told before each control's font and bounds are zoomed.</summary>
    internal interface IZoomHost
    {
        void OnControlZooming(ControlFontZoomingEventArgs e);
        void OnControlZooming(ControlBoundsZoomingEventArgs e);
    }

    /// <summary>Raises the routed manipulation and tap events the gesture recognizers detect.</summary>
    internal interface EventDispatcher
    {
        void ab(ManipulationEventKind kind, TouchRoutedEventArgs args);
        void RaiseRoutedEvent(GestureKind2 kind, TouchRoutedEventArgs args);
    }

    internal enum ManipulationEventKind
    {
        Starting,
        Started,
        Delta,
        InertiaStarting,
        Completed
    }

    internal enum ManipulationState
    {
        None,
        Starting,
        Manipulating,
        Inertia
    }

    /// <summary>What a touch is doing: the manipulation processor's answer and the router's state.</summary>
    internal enum GestureKind
    {
        None,
        Manipulation,
        NotProcessing,
        Processing
    }

    internal enum GestureKind2
    {
        Tapped,
        DoubleTapped,
        RightTapped
    }

    internal enum PointerPhase
    {
        Canceled,
        CaptureLost,
        Entered,
        Exited,
        Moved,
        Pressed,
        Released,
        Holding
    }

    internal enum AnimationKind
    {
        None,
        Scroll,
        Zoom
    }

    /// <summary>The velocity a VelocityHistory computes; the lower-case names are the same axes.</summary>
    internal enum VelocityAxis
    {
        X,
        Y,
        Expansion,
        Rotation,
        linearX = X,
        linearY = Y,
        expansion = Expansion,
        angular = Rotation
    }

    /// <summary>
    /// The comparison an out-of-range argument failed (ExceptionHelper picks the message by it):
    /// MinSnapDistance is "must be greater than"; ZoomFactorBelowMinimum is "must be greater than or equal".
    /// </summary>
    internal enum ZoomLimits
    {
        MinSnapDistance,
        ArgumentGreaterThanOrEqual,
        ArgumentLessThan,
        ArgumentLessThanOrEqual,
        ZoomFactorBelowMinimum = ArgumentGreaterThanOrEqual
    }

    /// <summary>
    /// Shows a factor as a percentage and reads it back; a number typed without "%" above GetScale()
    /// is taken as a percentage too.
    /// </summary>
    internal abstract class ScaleProviderBase : PercentageConvertor
    {
        public virtual double GetScale()
        {
            return base.SmartConvertValue;
        }

        public override double SmartConvertValue
        {
            get { return GetScale(); }
        }
    }
}

namespace SmartAssembly.Attributes
{
    /// <summary>Keeps a type from the obfuscator's pruning (a marker for the build tool only).</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    internal sealed class NotIgnoreAttribute : Attribute
    {
    }
}

namespace C1.Util.Licensing
{
    /// <summary>The assembly's version and public key token, as the designer attributes name them.</summary>
    internal static class VersionInfo
    {
        public const string AssemblyVersion = C1.Win.TouchToolKit.AssemblyInfo.Version;
        public const string PublicKey = C1.Win.TouchToolKit.AssemblyInfo.PublicKeyToken;
    }
}
