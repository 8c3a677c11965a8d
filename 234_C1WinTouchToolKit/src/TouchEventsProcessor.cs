/*
 * Turns the Windows pointer messages of hooked controls into touch events (pointer, holding, tap
 * and manipulation) on registered ITouchEvents providers. It also swallows the mouse messages that
 * arrive while a manipulation is running. One instance per thread, created by
 * AttachEventsProcessor, owns a GlobeTouchEventsHooker whose PreProcessWndProc calls feed the
 * active pointer set, a holding state machine, the ManipulationProcessor and the
 * TapEventProcessor; those processors call back into the FireRoutedEvent overloads.
 * EventProviderManager picks the receiving ancestor controls on the first pointer down of a
 * gesture, and each FireRoutedEvent overload bubbles its event to higher registered ancestors
 * until a provider marks it handled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Util;

namespace C1.Win.TouchToolKit {
    /// <summary>
    /// The instance is reached through the [ThreadStatic] _processor field, so its fields are
    /// touched only by the thread that created it, and hooked controls on another thread get their
    /// own instance.
    /// </summary>
    class TouchEventsProcessor : IWndProcHooker, IRoutedEventsProvider {
#region ** messages
        /// <summary>
        /// Win32 message identifiers. The ranges WM_MOUSEFIRST..WM_MOUSELAST and
        /// WM_NCMOUSEMOVE..WM_NCMOUSELAST are used as inclusive bounds when filtering mouse
        /// messages, so every client and non-client mouse message falls inside one of them.
        /// </summary>
        const int WM_NCMOUSEMOVE = 0x00A0;
        const int WM_NCLBUTTONDOWN = 0x00A1;
        const int WM_NCLBUTTONUP = 0x00A2;
        const int WM_NCLBUTTONDBLCLK = 0x00A3;
        const int WM_NCRBUTTONDOWN = 0x00A4;
        const int WM_NCRBUTTONUP = 0x00A5;
        const int WM_NCMOUSELAST = 0x00AD;
        const int WM_MOUSEFIRST = 0x0200;
        const int WM_LBUTTONDOWN = 0x0201;
        const int WM_LBUTTONUP = 0x0202;
        const int WM_LBUTTONDBLCLK = 0x0203;
        const int WM_RBUTTONDOWN = 0x0204;
        const int WM_RBUTTONUP = 0x0205;
        const int WM_MOUSELAST = 0x020E;
        const int WM_CAPTURECHANGED = 0x0215;
        const int WM_POINTERDEVICECHANGE = 0x0238;
        const int WM_NCPOINTERUPDATE = 0x0241;
        const int WM_NCPOINTERDOWN = 0x0242;
        const int WM_NCPOINTERUP = 0x0243;
        const int WM_POINTERUPDATE = 0x0245;
        const int WM_POINTERDOWN = 0x0246;
        const int WM_POINTERUP = 0x0247;
        const int WM_POINTERENTER = 0x0249;
        const int WM_POINTERLEAVE = 0x024A;
        const int WM_POINTERCAPTURECHANGED = 0x024C;
        const int WM_TABLET_QUERYSYSTEMGESTURESTATUS = 0x02CC;
        const int WM_POINTERCANCELED = 0x04FA;

        /// <summary>
        /// Bits OR-ed into the reply to WM_TABLET_QUERYSYSTEMGESTURESTATUS so the system suppresses
        /// press-and-hold, pen feedback or flicks over the current target.
        /// </summary>
        const uint TABLET_DISABLE_PRESSANDHOLD = 0x00000001;
        const uint TABLET_DISABLE_PENTAPFEEDBACK = 0x00000008;
        const uint TABLET_DISABLE_PENBARRELFEEDBACK = 0x00000010;
        const uint TABLET_DISABLE_FLICKS = 0x00010000;

        /// <summary>
        /// Compared against differences of DateTime.UtcNow.Ticks, which count 100-nanosecond units,
        /// so a single pointer must stay close to its down point for one second before a Holding
        /// Started event is raised.
        /// </summary>
        const long HOLD_START_MIN_DURATION = 10000000; // ticks
#endregion

#region ** holding field
        /// <summary>
        /// Moves None -&gt; SinglePointerDown on the first pointer down, then -&gt; Started once
        /// the hold time passes, and goes back to None on completion, cancel, a second pointer or
        /// movement away.
        /// </summary>
        HoldingStateInternal _holdingState;
        /// <summary>
        /// DateTime.UtcNow.Ticks of the single pointer down that began the current hold candidate.
        /// </summary>
        long _downTimestamp;
        /// <summary>
        /// Position of that down (from GetPosition). It is the reference for TouchHelper.AreClose
        /// and the position reported in every Holding event of the gesture.
        /// </summary>
        Point _downPoint;
#endregion

#region ** singleton field
        /// <summary>
        /// One processor per thread; EnsureProcessor creates it lazily and DettachEventsProcessor
        /// does nothing when the current thread never attached anything.
        /// </summary>
        [ThreadStatic]
        static TouchEventsProcessor _processor;
#endregion

#region ** nonstaic field
        /// <summary>
        /// Hooks each attached control's messages and forwards them to PreProcessWndProc /
        /// PostProcessWndProc of this instance.
        /// </summary>
        GlobeTouchEventsHooker _messageHooker;
        /// <summary>
        /// True when a mouse down was swallowed. The matching button up then clears it, and while
        /// it is set, a mouse move cannot end blocking by timeout.
        /// </summary>
        bool _mouseDownBlocked;
        bool _blockMouseEvents;              // 仅在Manipulation事件开始后到结束一段时间内起作用 
        long? _manipulationCompleteTimeStamp;// 拖动完成后最后一个触碰抬起的时间
        /// <summary>
        /// Holds the control-to-provider registrations and the targets resolved for the current
        /// gesture.
        /// </summary>
        EventProviderManager _eventProviderManager = new EventProviderManager();
        /// <summary>
        /// Pointers between down and up/cancel, keyed by pointer ID. An empty collection marks the
        /// start of a new gesture, which is when the target controls are re-resolved.
        /// </summary>
        ActivePointerCollection _activePointers = new ActivePointerCollection();
        /// <summary>
        /// Created on the first attach and kept afterwards. While it is null, EventModeInternal
        /// reports EventMode.System and manipulation steps are skipped.
        /// </summary>
        ManipulationProcessor _manipulationProcessor;
        TapEventProcessor _tappedEventProcessor;
        /// <summary>
        /// Set when BeginPanningFeedback is first called during a manipulation and cleared when
        /// ManipulationCompleted ends the feedback, so Begin runs once per manipulation.
        /// </summary>
        bool _panningFeedbackStarted;
#endregion

#region ** event provider manager
        /// <summary>
        /// Keeps which ITouchEvents providers are registered on which controls and, for the gesture
        /// in progress, which ancestor control and providers receive each event kind. It also
        /// caches each manipulation provider's mode chosen at ManipulationStarting.
        /// </summary>
        class EventProviderManager {
            Dictionary<Control, List<ITouchEvents>> _eventProviders = new Dictionary<Control, List<ITouchEvents>>();
            /// <summary>
            /// Filled by SetManipulationMode during ManipulationStarting and cleared whenever
            /// OriginalSourceHandle is assigned, so cached modes last one gesture.
            /// </summary>
            Dictionary<IManipulationEvents, ManipulationModes> _modeCatches = new Dictionary<IManipulationEvents, ManipulationModes>();

            
            IntPtr _handle;
            /// <summary>
            /// Assigning this resolves the event routes for the window under a new pointer.
            /// Reassigning the current value recomputes them after registrations change.
            /// </summary>
            internal IntPtr OriginalSourceHandle {
                get {
                    return _handle;
                }
                set {
                    // Every derived value is reset first, so a zero handle or a window with no
                    // registered ancestor leaves all targets null and both Enable flags true.
                    ManipulationEvents = null;
                    TapEvents = null;
                    PointerEvents = null;
                    ManipulationTargetControl = null;
                    TapTargetControl = null;
                    PointerTargetControl = null;
                    TargetControl = null;
                    OriginalSource = null;
                    EnablePressAndHold = true;
                    EnablePenFlicks = true;
                    _modeCatches.Clear();

                    _handle = value;
                    if (value == IntPtr.Zero) {
                        return;
                    }

                    // FromChildHandle also maps child windows that are not themselves controls to
                    // their owning control. The walk then climbs to the nearest ancestor (or the
                    // control itself) that has any registration.
                    OriginalSource = Control.FromChildHandle(_handle);
                    TargetControl = OriginalSource;
                    while (TargetControl != null && !_eventProviders.ContainsKey(TargetControl)) {
                        TargetControl = TargetControl.Parent;
                    }

                    // No registered control above the window: the handle is dropped too, so
                    // FindTargetControl reports failure and the pointer is ignored.
                    if (TargetControl == null) {
                        OriginalSource = null;
                        _handle = IntPtr.Zero;
                        return;
                    }

                    Control control = TargetControl;
                    // Walks on past TargetControl so each event kind can be served by a different
                    // ancestor. Example: Button in Panel in Form, Panel registers pointer events
                    // and Form manipulation events; then PointerTargetControl is Panel,
                    // ManipulationTargetControl is Form and TapEvents stays null. The walk
                    // continues while any list is missing or press-and-hold is still enabled, so
                    // one disabling provider anywhere up the chain counts.
                    while (control != null && (ManipulationEvents == null || TapEvents == null || PointerEvents == null || EnablePressAndHold)) {
                        List<ITouchEvents> events;
                        if (_eventProviders.TryGetValue(control, out events)) {
                            // Taken before the loop: once a list is started on this control, every
                            // matching provider on the same control is added, but no higher
                            // control adds to it.
                            bool isManipulationFilled = (ManipulationEvents == null);
                            bool isTapFilled = (TapEvents == null);
                            bool isPointerFilled = (PointerEvents == null);

                            foreach (ITouchEvents e in events) {
                                if (isManipulationFilled && e is IManipulationEvents) {
                                    if (ManipulationEvents == null) {
                                        ManipulationEvents = new List<IManipulationEvents>();
                                        ManipulationTargetControl = control;
                                    }
                                    ManipulationEvents.Add(e as IManipulationEvents);
                                }

                                if (EnablePressAndHold && e is IPointerEvents && !(e as IPointerEvents).EnablePressAndHold) {
                                    EnablePressAndHold = false;
                                }

                                if (EnablePenFlicks && e is IPointerEvents && !(e as IPointerEvents).EnablePenFlicks) {
                                    EnablePenFlicks = false;
                                }

                                if (isTapFilled && e is ITapEvents) {
                                    if (TapEvents == null) {
                                        TapEvents = new List<ITapEvents>();
                                        TapTargetControl = control;
                                    }
                                    TapEvents.Add(e as ITapEvents);
                                }

                                if (isPointerFilled && e is IPointerEvents) {
                                    if (PointerEvents == null) {
                                        PointerEvents = new List<IPointerEvents>();
                                        PointerTargetControl = control;
                                    }
                                    PointerEvents.Add(e as IPointerEvents);
                                }
                            }
                        }

                        // The loop condition does not include EnablePenFlicks. Once all three
                        // lists are filled and press-and-hold is off, ancestors further up are not
                        // checked for flicks.
                        control = control.Parent;
                    }
                }
            }
            internal Control OriginalSource { get; private set; }

            internal Control TargetControl { get; private set; }
            internal Control ManipulationTargetControl { get; private set; }
            internal Control TapTargetControl { get; private set; }
            internal Control PointerTargetControl { get; private set; }

            internal bool EnablePressAndHold { get; private set; }
            internal bool EnablePenFlicks { get; private set; }

            internal List<IManipulationEvents> ManipulationEvents { get; private set; }
            internal List<ITapEvents> TapEvents { get; private set; }
            internal List<IPointerEvents> PointerEvents { get; private set; }

            /// <summary>
            /// Duplicates are allowed; the same provider attached twice is stored twice and must be
            /// detached twice.
            /// </summary>
            internal void AttachEventsProcessor(Control control, ITouchEvents pointerEvents) {
                List<ITouchEvents> events;
                if (!_eventProviders.TryGetValue(control, out events)) {
                    events = new List<ITouchEvents>();
                    _eventProviders[control] = events;
                }

                events.Add(pointerEvents);
            }
            /// <summary>
            /// Removes one provider and drops the control entry when it has none left. Detaching
            /// from a control that was never attached throws. Returns true only when the control is
            /// the gesture's OriginalSource, after clearing all gesture state; the caller then
            /// forgets the active pointers.
            /// </summary>
            internal bool DettachProcessor(Control control, ITouchEvents pointerEvents) {
                List<ITouchEvents> events;
                if (_eventProviders.TryGetValue(control, out events)) {
                    events.Remove(pointerEvents);

                    if (events.Count == 0) {
                        _eventProviders.Remove(control);
                    }
                }
                else {
                    throw new InvalidOperationException();
                }

                if (control == OriginalSource) {
                    OriginalSourceHandle = IntPtr.Zero;
                    return true;
                }
                else if (control == ManipulationTargetControl ||
                    control == TapTargetControl ||
                    control == PointerTargetControl) {
                    // Reassigning the same handle reruns the resolution in the setter, so the
                    // targets skip the provider just removed while the gesture goes on.
                    OriginalSourceHandle = OriginalSourceHandle;
                    return false;
                }

                return false;
            }
            internal bool Contains(Control control) {
                return _eventProviders.ContainsKey(control);
            }

            /// <summary>
            /// Searches upward, starting at targetControl itself, for the first control with at
            /// least one provider of eventsType. On success parentControl is that control; if none
            /// is found parentControl is null and events is an empty list, and only a null start
            /// gives null events.
            /// </summary>
            void GetEventsProvider(Control targetControl, out Control parentControl, out List<ITouchEvents> events, Type eventsType) {
                if (targetControl == null) {
                    parentControl = null;
                    events = null;
                    return;
                }

                events = new List<ITouchEvents>();

                Control provider = targetControl;
                parentControl = null;
                while (provider != null) {
                    List<ITouchEvents> eventsOnControl;
                    if (_eventProviders.TryGetValue(provider, out eventsOnControl)) {
                        foreach (ITouchEvents e in eventsOnControl) {
                            if (eventsType.IsAssignableFrom(e.GetType())) {
                                events.Add(e);
                            }
                        }

                        if (events.Count > 0) {
                            parentControl = provider;
                            break;
                        }
                    }

                    provider = provider.Parent;
                }
            }
            /// <summary>
            /// A null targetControl means the event has not been routed yet, so the cached
            /// first-level target is returned. Otherwise the search starts at targetControl.Parent,
            /// which is one bubbling step above the control that just handled the event.
            /// </summary>
            internal void GetParentManipulationProvider(Control targetControl, out Control parentControl, out List<IManipulationEvents> events) {
                if (targetControl == null) {
                    parentControl = ManipulationTargetControl;
                    events = ManipulationEvents;
                    return;
                }

                List<ITouchEvents> manipulationEvents;
                GetEventsProvider(targetControl.Parent, out parentControl, out manipulationEvents, typeof(IManipulationEvents));

                if (manipulationEvents == null || manipulationEvents.Count == 0) {
                    events = null;
                    return;
                }

                events = new List<IManipulationEvents>();
                foreach (ITouchEvents e in manipulationEvents) {
                    events.Add(e as IManipulationEvents);
                }
            }
            internal void GetParentTapProvider(Control targetControl, out Control parentControl, out List<ITapEvents> events) {
                if (targetControl == null) {
                    parentControl = TapTargetControl;
                    events = TapEvents;
                    return;
                }

                List<ITouchEvents> tapEvents;
                GetEventsProvider(targetControl.Parent, out parentControl, out tapEvents, typeof(ITapEvents));

                if (tapEvents == null || tapEvents.Count == 0) {
                    events = null;
                    return;
                }

                events = new List<ITapEvents>();
                foreach (ITouchEvents e in tapEvents) {
                    events.Add(e as ITapEvents);
                }
            }
            /// <summary>
            /// For the first delivery (null targetControl), enter/leave events pass their own
            /// window handle, because they concern the window the pointer crossed rather than the
            /// gesture's target; other events start from PointerTargetControl. The start control is
            /// included in the search, while later bubbling starts from the parent.
            /// </summary>
            internal void GetParentPointerProvider(IntPtr targetHandle, Control targetControl, out Control parentControl, out List<IPointerEvents> events) {
                Control parent = null;
                if (targetControl == null) {
                    if (targetHandle == IntPtr.Zero) {
                        parent = PointerTargetControl;
                    }
                    else {
                        parent = Control.FromChildHandle(targetHandle);
                    }
                }
                else {
                    parent = targetControl.Parent;
                }

                List<ITouchEvents> pointerEvents;
                GetEventsProvider(parent, out parentControl, out pointerEvents, typeof(IPointerEvents));

                if (pointerEvents == null || pointerEvents.Count == 0){
                    events = null;
                    return;
                }

                events = new List<IPointerEvents>();
                foreach (ITouchEvents e in pointerEvents) {
                    events.Add(e as IPointerEvents);
                }
            }

            /// <summary>
            /// Returns the mode cached at ManipulationStarting for this provider, or the provider's
            /// own GetManipulationMode before that. Providers implementing
            /// IManipulationModeVolatile are asked again each time, receiving the cached mode or
            /// null.
            /// </summary>
            internal ManipulationModes GetManipulationMode(IManipulationEvents events, Control originalSource) {
                ManipulationModes mode;
                if (_modeCatches.TryGetValue(events, out mode)) {
                    if (events is IManipulationModeVolatile) {
                        return (events as IManipulationModeVolatile).GetManipulationModeWhileManipulatting(originalSource, mode);
                    }
                    else {
                        return mode;
                    }
                }
                else {
                    if (events is IManipulationModeVolatile) {
                        return (events as IManipulationModeVolatile).GetManipulationModeWhileManipulatting(originalSource, null);
                    }
                    else {
                        return events.GetManipulationMode(originalSource);
                    }
                }
            }
            /// <summary>
            /// Overwrites any earlier mode for the provider. OriginalSourceHandle clears the cache
            /// at the next gesture.
            /// </summary>
            internal void SetManipulationMode(IManipulationEvents events, ManipulationModes mode) {
                _modeCatches[events] = mode;
            }
        }
#endregion

#region ** attach/detach
        /// <summary>
        /// Entry point for providers: ensures this thread's processor exists, hooks the control's
        /// messages and registers the provider.
        /// </summary>
        public static void AttachEventsProcessor(Control control, ITouchEvents pointerEvents) {
            EnsureProcessor(control);
            _processor.AttachProcessor(control, pointerEvents);
        }
        /// <summary>
        /// Safe to call on a thread that never attached anything; it is then a no-op.
        /// </summary>
        public static void DettachEventsProcessor(Control control, ITouchEvents pointerEvents) {
            if (_processor != null) {
                _processor.DettachProcessor(control, pointerEvents);
            }
        }
        /// <summary>
        /// Unhooks the control only after its last provider is gone, because Contains checks the
        /// remaining registrations.
        /// </summary>
        void DettachProcessor(Control control, ITouchEvents pointerEvents) {
            if (_eventProviderManager.DettachProcessor(control, pointerEvents)) {
                _activePointers.Clear();
            }

            if (!_eventProviderManager.Contains(control)) {
                _messageHooker.DetachControl(control);
            }
        }

        /// <summary>
        /// The processors get this instance and report back through the FireRoutedEvent overloads;
        /// they are created once and kept.
        /// </summary>
        void AttachProcessor(Control control, ITouchEvents pointerEvents) {
            _messageHooker.AttachControl(control, true);
            _eventProviderManager.AttachEventsProcessor(control, pointerEvents);

            if (_manipulationProcessor == null) {
                _manipulationProcessor = new ManipulationProcessor(this);
            }
            if (_tappedEventProcessor == null) {
                _tappedEventProcessor = new TapEventProcessor(this);
            }
        }
        static void EnsureProcessor(Control control) {
            if (_processor == null) {
                _processor = new TouchEventsProcessor();
            }
        }
#endregion

#region ** constructor
        TouchEventsProcessor() {
            _messageHooker = new GlobeTouchEventsHooker(this);
        }
#endregion

#region ** event mode
        /// <summary>
        /// EventMode.None makes PreProcessWndProc swallow pointer-update messages and makes the
        /// mouse filter swallow mouse messages.
        /// </summary>
        EventMode EventModeInternal {
            get {
                if (_manipulationProcessor != null) {
                    return _manipulationProcessor.EventMode;
                }

                return EventMode.System;
            }
        }
#endregion

#region ** event processor
        /// <summary>
        /// Handles a pointer that ends without an up message. Unknown IDs are ignored. Otherwise
        /// PointerCanceled is raised, then the manipulation processor gets a preview-up and up so
        /// its state drops the pointer, the tap processor is cancelled, and the pointer is removed
        /// in any case, even when the target controls are disposed.
        /// </summary>
        void PointerCanceled(uint pointerId) {
            PointerEventArgs args = _activePointers[pointerId];
            if (args == null) {
                return;
            }

            if (!_eventProviderManager.OriginalSource.IsDisposed &&
                (_eventProviderManager.PointerTargetControl == null || !_eventProviderManager.PointerTargetControl.IsDisposed)) {
                // Clearing the targets makes the pointer routing start from the gesture's
                // PointerTargetControl instead of any control left in the stored args.
                args.TargetControl = null;
                args.OriginalSource = null;
                FireRoutedEvent(PointerEventType.PointerCanceled, args);
                if (_manipulationProcessor != null) {
                    _manipulationProcessor.PreviewPointerUp(args.ID, PointerDeviceType.Touch);
                    _manipulationProcessor.PointerUp(args.ID, PointerDeviceType.Touch);
                }
                if (_tappedEventProcessor != null) {
                    _tappedEventProcessor.PointerCancel();
                }
            }

            _activePointers.Remove(args.ID);
        }
        /// <summary>
        /// Targets are resolved only when no pointer is active, so extra fingers of a multi-touch
        /// gesture are routed to where the first finger landed. Returns false when the first
        /// finger's window has no registered ancestor.
        /// </summary>
        bool FindTargetControl(IntPtr sourceHandle) {
            if (_activePointers.Count == 0) {
                _eventProviderManager.OriginalSourceHandle = sourceHandle;
            }

            if (_eventProviderManager.TargetControl == null) {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Runs only when SystemVersionHelper.UpToWindows8 is true; otherwise every message passes
        /// through with false. Returns true for messages this processor swallows. Pointer messages
        /// are handled in the switch, then every message also goes through the mouse filter.
        /// </summary>
        public bool PreProcessWndProc(ref Message m) {
            if (SystemVersionHelper.UpToWindows8) {
                switch (m.Msg) {
                    case WM_NCPOINTERDOWN:
                    case WM_POINTERDOWN:
                        // A new touch during inertia stops the running inertia first.
                        if (_manipulationProcessor != null && _manipulationProcessor.IsInertia) {
                            _manipulationProcessor.Complete(true);
                        }
                        // First finger of a new gesture: clears the completion time and mouse
                        // blocking left by an earlier manipulation.
                        if (_activePointers.Count == 0) {
                            _manipulationCompleteTimeStamp = null;
                            _blockMouseEvents = false;
                        }

                        if (FindTargetControl(m.HWnd)) {
                            PointerDown(new PointerEventArgs(m));
                        }
                        break;
                    case WM_NCPOINTERUP:
                    case WM_POINTERUP:
                        PointerUp(new PointerEventArgs(m));
                        break;
                    case WM_NCPOINTERUPDATE:
                    case WM_POINTERUPDATE:
                        PointerEventArgs args = new PointerEventArgs(m);
                        PointerMove(args);
                        // Pointer updates are swallowed when events are turned off or a provider
                        // set HandledForDefWproc on the args.
                        if (EventModeInternal == EventMode.None || args.HandledForDefWproc) {
                            return true;
                        }
                        break;
                    case WM_POINTERCANCELED:
                        PointerCanceled((uint)MessageHelper.GetPointerIdByPointerCanceled(m));
                        break;
                    case WM_TABLET_QUERYSYSTEMGESTURESTATUS:
                        // Press-and-hold or pen-flick settings collected by OriginalSourceHandle
                        // are sent back as disable flags. Without any, the message is still
                        // reported handled when the current manipulation mode allows X or Y
                        // translation, with m.Result left as it came in.
                        uint routedResult = 0;
                        if (_eventProviderManager.EnablePressAndHold == false) {
                            routedResult |= TABLET_DISABLE_PRESSANDHOLD | TABLET_DISABLE_FLICKS;
                        }

                        if (_eventProviderManager.EnablePenFlicks == false) {
                            routedResult |= TABLET_DISABLE_PENBARRELFEEDBACK | TABLET_DISABLE_PENTAPFEEDBACK | TABLET_DISABLE_FLICKS;
                        }

                        if (routedResult != 0) {
                            m.Result = new IntPtr((long)routedResult);
                            return true;
                        }
                        else if (SupportsMode(_manipulationProcessor.ManipulationMode, ManipulationModes.TranslateX) || SupportsMode(_manipulationProcessor.ManipulationMode, ManipulationModes.TranslateY)) {
                            return true;
                        }
                        break;
                    case WM_POINTERDEVICECHANGE:
                    case WM_POINTERCAPTURECHANGED:
                        // Losing capture or a device change cancels the pointer in wParam before
                        // raising PointerCaptureLost.
                        PointerCanceled((uint)User32.GetPointerID(m.WParam));
                        FireRoutedEvent(PointerEventType.PointerCaptureLost, new PointerEventArgs(m));
                        break;
                    case WM_POINTERENTER:
                        FireRoutedEvent(PointerEventType.PointerEntered, new PointerEventArgs(m));
                        break;
                    case WM_POINTERLEAVE:
                        FireRoutedEvent(PointerEventType.PointerExited, new PointerEventArgs(m));
                        break;
                }

                return PreProcessorMouseEvents(ref m);
            }

            return false;
        }
        public void PostProcessWndProc(Message m, bool handled) {

        }
        /// <summary>
        /// Filters client and non-client mouse messages. Blocking is turned on by
        /// ManipulationStarted (or by EventMode.None) and ends on a button up, on
        /// WM_CAPTURECHANGED, or 50 ms after ManipulationCompleted stored its tick count. Returns
        /// true to swallow a message.
        /// </summary>
        bool PreProcessorMouseEvents(ref Message m) {
            if (m.Msg == WM_LBUTTONDOWN || m.Msg == WM_LBUTTONDBLCLK || m.Msg == WM_RBUTTONDOWN ||
                m.Msg == WM_NCLBUTTONDOWN || m.Msg == WM_NCRBUTTONDOWN || m.Msg == WM_NCLBUTTONDBLCLK) {
                // Environment.TickCount is in milliseconds. Example: completion stored at 1000 and
                // a mouse down at 1060 gives 60 >= 50, so blocking ends and the down passes
                // through.
                if (_manipulationCompleteTimeStamp.HasValue) {
                    long currentTime = Environment.TickCount;
                    long? timespan = currentTime - _manipulationCompleteTimeStamp;
                    long COMPLETE_NO_GESTURE_TIMEOUT = 50; //ms
                    if (timespan >= COMPLETE_NO_GESTURE_TIMEOUT) {
                        _blockMouseEvents = false;
                        _mouseDownBlocked = false;
                        return false;
                    }
                }

                // Swallowing a down also swallows the rest of that click: _mouseDownBlocked keeps
                // later moves and the matching up blocked.
                if (_blockMouseEvents || EventModeInternal == EventMode.None) {
                    _mouseDownBlocked = true;
                    _blockMouseEvents = true;
                    return true;
                }
                
                // A mouse down that is not blocked ends any running manipulation via
                // Complete(false).
                _mouseDownBlocked = false;
                _blockMouseEvents = false;
                _manipulationProcessor.Complete(false);
            }
            else if (m.Msg == WM_CAPTURECHANGED) {
                if (_blockMouseEvents) {
                    _blockMouseEvents = false;
                }
                if (_mouseDownBlocked) {
                    _mouseDownBlocked = false;
                }
            }
            else if (((m.Msg >= WM_MOUSEFIRST && m.Msg <= WM_MOUSELAST)
                || (m.Msg >= WM_NCMOUSEMOVE && m.Msg <= WM_NCMOUSELAST))) {
                if (_blockMouseEvents) {
                    if (m.Msg == WM_LBUTTONUP || m.Msg == WM_RBUTTONUP ||
                        m.Msg == WM_NCLBUTTONUP || m.Msg == WM_NCRBUTTONUP) {
                        _blockMouseEvents = false;
                        _mouseDownBlocked = false;
                    }
                    else if (_mouseDownBlocked == false) {
                        long currentTime = Environment.TickCount;
                        // While no manipulation has completed, _manipulationCompleteTimeStamp is
                        // null, the lifted subtraction gives null and the comparison is false, so
                        // blocking continues until a button up.
                        long? timespan = currentTime - _manipulationCompleteTimeStamp;
                        long COMPLETE_NO_GESTURE_TIMEOUT = 50; //ms
                        if (timespan >= COMPLETE_NO_GESTURE_TIMEOUT) {
                            _blockMouseEvents = false;
                            return false;
                        }
                    }
                    // Every mouse message is swallowed while blocking is on, including the button
                    // up that ends it.
                    return true;
                }
                else {
                    // With blocking off, messages are still swallowed when events are turned off,
                    // or between a swallowed down and its up.
                    if (EventModeInternal == EventMode.None || _mouseDownBlocked) {
                        if (m.Msg == WM_LBUTTONUP || m.Msg == WM_RBUTTONUP ||
                            m.Msg == WM_NCLBUTTONUP || m.Msg == WM_NCRBUTTONUP) {
                            _mouseDownBlocked = false;
                        }
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The pointer is stored before anything else, so CommenDown sees the new count. The
        /// manipulation preview runs before PointerPressed, and the holding, manipulation and tap
        /// steps run after it.
        /// </summary>
        void PointerDown(PointerEventArgs pointerArgs) {
            _activePointers[pointerArgs.ID] = pointerArgs;
            PreviewCommenDown(pointerArgs.M, pointerArgs.ID, pointerArgs.DeviceType);
            FireRoutedEvent(PointerEventType.PointerPressed, pointerArgs);
            CommenDown(pointerArgs.M, pointerArgs.ID, pointerArgs.DeviceType);
        }
        /// <summary>
        /// Providers see PointerMoved before holding and manipulation react to the same position.
        /// </summary>
        void PointerMove(PointerEventArgs pointerArgs) {
            FireRoutedEvent(PointerEventType.PointerMoved, pointerArgs);
            CommenMove(pointerArgs.M, pointerArgs.ID, pointerArgs.DeviceType);
        }
        /// <summary>
        /// An up for a pointer never recorded as down (for example one whose window had no
        /// registered target) only raises PointerReleased. Known pointers get preview steps, the
        /// Released event, then the final steps that remove them.
        /// </summary>
        void PointerUp(PointerEventArgs pointerArgs) {
            if (_activePointers.Count == 0 || _activePointers[pointerArgs.ID] == null) {
                FireRoutedEvent(PointerEventType.PointerReleased, pointerArgs);
                return;
            }

            PointerDeviceType type = pointerArgs.DeviceType;
            uint id = pointerArgs.ID;
            Point position = GetPosition(pointerArgs.M);

            PreviewCommonUp(type, id, position);
            FireRoutedEvent(PointerEventType.PointerReleased, pointerArgs);
            CommonUp(type, id, position);
        }

        /// <summary>
        /// The low and high words of lParam hold the pointer position. User32.GetPointByDPI
        /// converts it with the gesture's TargetControl before the position is used.
        /// </summary>
        Point GetPosition(Message msg) {
            int x = User32.LoWord(IntPtrHelper.ToInt32Unsafe(msg.LParam));
            int y = User32.HiWord(IntPtrHelper.ToInt32Unsafe(msg.LParam));
            return User32.GetPointByDPI(_eventProviderManager.TargetControl, new Point(x, y));
        }

        /// <summary>
        /// Runs only when the gesture resolved manipulation providers, and before PointerPressed is
        /// raised.
        /// </summary>
        void PreviewCommenDown(System.Windows.Forms.Message msg, uint id, PointerDeviceType deviceType) {
            if (_manipulationProcessor != null &&
                _eventProviderManager.ManipulationEvents != null) {
                _manipulationProcessor.PreviewPointerDown(id, GetPosition(msg), DateTime.UtcNow.Ticks, deviceType);
            }
        }
        void CommenDown(System.Windows.Forms.Message msg, uint id, PointerDeviceType deviceType) {
            // A count of one means this is the only finger, so a hold can start. A second finger
            // cancels a hold that already started and disables holding for the rest of the
            // gesture.
            if (_activePointers.Count == 1) {
                _holdingState = HoldingStateInternal.SinglePointerDown;
                _downTimestamp = DateTime.UtcNow.Ticks;
                _downPoint = GetPosition(msg);
            }
            else {
                if (_holdingState == HoldingStateInternal.Started) {
                    RaiseHoddingEvents(HoldingState.Canceled, deviceType);
                }
                _holdingState = HoldingStateInternal.None;
            }

            if (_manipulationProcessor != null &&
                _eventProviderManager.ManipulationEvents != null) {
                // The manipulation processor gets the active pointer count after this pointer was
                // added.
                _manipulationProcessor.PointerDown(id, GetPosition(msg), _activePointers.Count, DateTime.UtcNow.Ticks, deviceType);
            }

            if (_tappedEventProcessor != null &&
                _eventProviderManager.TapTargetControl != null) {
                _tappedEventProcessor.PointerDown(GetPosition(msg));
            }
        }
        /// <summary>
        /// Hold detection runs only on moves, so a finger that lies perfectly still with no update
        /// messages never reaches Started. Example: at 0.6 s close to the down point nothing
        /// happens; at 1.05 s still close, Started is raised; a later move that is no longer close
        /// raises Canceled.
        /// </summary>
        void CommenMove(System.Windows.Forms.Message msg, uint id, PointerDeviceType deviceType) {
            if (_activePointers.Count == 0) {
                return;
            }

            if (_eventProviderManager.PointerTargetControl != null) {
                Point position = GetPosition(msg);
                bool isOutBound = !TouchHelper.AreClose(_downPoint, position);
                if (_holdingState == HoldingStateInternal.SinglePointerDown) {
                    if (isOutBound) {
                        _holdingState = HoldingStateInternal.None;
                    }
                    else if (DateTime.UtcNow.Ticks - _downTimestamp >= HOLD_START_MIN_DURATION) {
                        RaiseHoddingEvents(HoldingState.Started, deviceType);
                    }
                }
                else if (_holdingState == HoldingStateInternal.Started && isOutBound) {
                    RaiseHoddingEvents(HoldingState.Canceled, deviceType);
                }
            }

            if (_manipulationProcessor != null &&
                _eventProviderManager.ManipulationTargetControl != null) {
                _manipulationProcessor.PointerMove(id, GetPosition(msg), DateTime.UtcNow.Ticks, deviceType);
            }
        }
        /// <summary>
        /// A hold that started completes on lift. This runs before PointerReleased is raised; the
        /// manipulation and tap processors get their preview-up calls here.
        /// </summary>
        void PreviewCommonUp(PointerDeviceType deviceType, uint id, Point position) {
            if (_holdingState == HoldingStateInternal.Started && _eventProviderManager.PointerTargetControl != null) {
                RaiseHoddingEvents(HoldingState.Completed, deviceType);
            }

            if (_manipulationProcessor != null &&
                _eventProviderManager.ManipulationTargetControl != null) {
                _manipulationProcessor.PreviewPointerUp(id, deviceType);
            }

            if (_tappedEventProcessor != null &&
                _eventProviderManager.TapTargetControl != null) {
                _tappedEventProcessor.PreviewPointerUp(position, deviceType);
            }
        }
        /// <summary>
        /// The pointer is removed last, after the manipulation and tap processors have processed
        /// its up.
        /// </summary>
        void CommonUp(PointerDeviceType deviceType, uint id, Point position) {
            if (_manipulationProcessor != null &&
                _eventProviderManager.ManipulationTargetControl != null) {
                _manipulationProcessor.PointerUp(id, deviceType);
            }

            if (_tappedEventProcessor != null &&
                _eventProviderManager.TapTargetControl != null) {
                _tappedEventProcessor.PointerUp(position, deviceType);
            }

            _activePointers.Remove(id);
        }

        long TimeStamp {
            get {
                return DateTime.UtcNow.Ticks;
            }
        }

        /// <summary>
        /// The internal state is updated before the event is raised. All Holding events report
        /// _downPoint, the position of the original down, not the current position.
        /// </summary>
        void RaiseHoddingEvents(HoldingState state, PointerDeviceType deviceType) {
            switch (state) {
                case HoldingState.Started:
                    _holdingState = HoldingStateInternal.Started;
                    break;
                case HoldingState.Completed:
                    _holdingState = HoldingStateInternal.None;
                    break;
                case HoldingState.Canceled:
                    _holdingState = HoldingStateInternal.None;
                    break;
            }

            HoldingEventArgs args = new HoldingEventArgs(deviceType, _downPoint, state);
            FireRoutedEvent(PointerEventType.Holding, args);
        }

        /// <summary>
        /// Uses ManipulationTargetControl of the current gesture, which must still be set when a
        /// manipulation completes.
        /// </summary>
        public void EndPanningFeedback() {
            User32.EndPanningFeedback(_eventProviderManager.ManipulationTargetControl.Handle, true);
        }
        /// <summary>
        /// Panning feedback is begun once per manipulation and then updated with each point a
        /// provider supplies.
        /// </summary>
        void DoFeedback(Point point) {
            if (!_panningFeedbackStarted) {
                User32.BeginPanningFeedback(_eventProviderManager.ManipulationTargetControl.Handle);
                _panningFeedbackStarted = true;
            }
            User32.UpdatePanningFeedback(_eventProviderManager.ManipulationTargetControl.Handle, point.X, point.Y, false);
        }

        /// <summary>
        /// ManipulationStarted turns on mouse blocking once per event; the bubbling that follows
        /// calls FireRoutedEventCore directly, so it happens only here.
        /// </summary>
        public void FireRoutedEvent(ManipulationEventType eventType, TouchRoutedEventArgs args) {
            switch (eventType) {
                case ManipulationEventType.ManipulationStarted:
                    _blockMouseEvents = true;
                    break;
                case ManipulationEventType.ManipulationCompleted:
                    break;
                case ManipulationEventType.ManipulationDelta:
                    break;
                case ManipulationEventType.ManipulationInertiaStarting:
                    break;
                case ManipulationEventType.ManipulationStarting:
                    break;
            }
            FireRoutedEventCore(eventType, args);
        }
        /// <summary>
        /// Delivers one level of a manipulation event. It finds the next registered ancestor with
        /// manipulation providers, gives each provider whose mode is not None its own args in that
        /// control's client coordinates, and if none marked it handled, calls itself again with
        /// args.TargetControl now set to this control. The next lookup starts at that control's
        /// parent, so the event bubbles upward until a provider handles it or no ancestor remains.
        /// </summary>
        public void FireRoutedEventCore(ManipulationEventType eventType, TouchRoutedEventArgs args) {
            Control control;
            List<IManipulationEvents> events;
            _eventProviderManager.GetParentManipulationProvider(args.TargetControl, out control, out events);
            if (control == null || events == null) {
                return;
            }

            args.TargetControl = control;
            args.OriginalSource = _eventProviderManager.OriginalSource;

            bool needDefaultHandler = false;
            switch (eventType) {
                case ManipulationEventType.ManipulationCompleted:
                    if (_panningFeedbackStarted) {
                        EndPanningFeedback();
                        _panningFeedbackStarted = false;
                    }

                    // Only the first level of bubbling records the time; it stays until the first
                    // finger of the next gesture clears it, and the mouse filter's 50 ms delay
                    // runs from it.
                    if (_manipulationCompleteTimeStamp == null) {
                        _manipulationCompleteTimeStamp = Environment.TickCount;
                    }

                    ManipulationCompletedEventArgs completeArgs = args as ManipulationCompletedEventArgs;

                    foreach (IManipulationEvents item in events) {
                        ManipulationDelta cumulative, delta;
                        ManipulationVelocities velocites;
                        ManipulationModes mode = _eventProviderManager.GetManipulationMode(item, args.OriginalSource);
                        if (mode == ManipulationModes.None) {
                            continue;
                        }

                        // Only the filtered cumulative values and velocities are used for the
                        // completed args.
                        GetManipulationData(_manipulationProcessor, mode, false, completeArgs.Cumulative, completeArgs.Cumulative, completeArgs.Velocities, out cumulative, out delta, out velocites);
                        ManipulationCompletedEventArgs newArgs = new ManipulationCompletedEventArgs(cumulative, completeArgs.IsInertia, control.PointToClient(completeArgs.Position), completeArgs.PointerDeviceType, velocites);
                        newArgs.TargetControl = control;
                        newArgs.OriginalSource = completeArgs.OriginalSource;
                        item.OnManipulationCompleted(newArgs);
                        needDefaultHandler |= newArgs.Handled;
                    }
                    break;
                case ManipulationEventType.ManipulationDelta:
                    ManipulationDeltaEventArgs deltaArgs = args as ManipulationDeltaEventArgs;
                    Point? feedbackPoint = null;
                    foreach (IManipulationEvents item in events) {
                        ManipulationModes mode = _eventProviderManager.GetManipulationMode(item, args.OriginalSource);
                        if (mode == ManipulationModes.None) {
                            continue;
                        }

                        FireManipulationDeltaEvent(
                            ref needDefaultHandler,
                            deltaArgs,
                            ref feedbackPoint,
                            item,
                            mode,
                            _manipulationProcessor);
                    }
                    // If several providers request feedback, the point from the last one wins, and
                    // feedback is updated once per bubbling level.
                    if (feedbackPoint != null) {
                        DoFeedback(feedbackPoint.Value);
                    }
                    break;
                case ManipulationEventType.ManipulationInertiaStarting:
                    ManipulationInertiaStartingEventArgs startArgs = args as ManipulationInertiaStartingEventArgs;

                    // Only providers whose mode includes TranslateInertia receive InertiaStarting.
                    foreach (IManipulationEvents item in events) {
                        ManipulationModes mode = _eventProviderManager.GetManipulationMode(item, args.OriginalSource);
                        if (!SupportsMode(mode, ManipulationModes.TranslateInertia)) {
                            continue;
                        }

                        ManipulationDelta cumulative, delta;
                        ManipulationVelocities velocites;
                        GetManipulationData(_manipulationProcessor, mode, false, startArgs.Cumulative, startArgs.Delta, startArgs.Velocities, out cumulative, out delta, out velocites);

                        // The providers get clones of the behaviors. A changed behavior is copied
                        // back only while the shared one is still default, so the first provider
                        // that sets one wins and later ones cannot overwrite it.
                        ManipulationInertiaStartingEventArgs newArgs = new ManipulationInertiaStartingEventArgs(cumulative, delta, startArgs.PointerDeviceType, velocites, startArgs.ExpansionBehavior.Clone(), startArgs.RotationBehavior.Clone(), startArgs.TranslationBehavior.Clone());
                        newArgs.TargetControl = control;
                        newArgs.OriginalSource = startArgs.OriginalSource;
                        item.OnManipulationInertiaStarting(newArgs);

                        if (startArgs.ExpansionBehavior.IsDefault && !newArgs.ExpansionBehavior.IsDefault) {
                            startArgs.ExpansionBehavior = newArgs.ExpansionBehavior;
                        }
                        if (startArgs.RotationBehavior.IsDefault && !newArgs.RotationBehavior.IsDefault) {
                            startArgs.RotationBehavior = newArgs.RotationBehavior;
                        }
                        if (startArgs.TranslationBehavior.IsDefault && !newArgs.TranslationBehavior.IsDefault) {
                            startArgs.TranslationBehavior = newArgs.TranslationBehavior;
                        }
                        needDefaultHandler |= newArgs.Handled;
                    }
                    break;
                case ManipulationEventType.ManipulationStarted:
                    ManipulationStartedEventArgs eventArgs = args as ManipulationStartedEventArgs;
                    foreach (IManipulationEvents item in events) {
                        if (_eventProviderManager.GetManipulationMode(item, args.OriginalSource) == ManipulationModes.None) {
                            continue;
                        }

                        ManipulationStartedEventArgs newArgs = new ManipulationStartedEventArgs(eventArgs.PointerCount, eventArgs.Cumulative, control.PointToClient(eventArgs.Position), eventArgs.PointerDeviceType);
                        newArgs.TargetControl = control;
                        newArgs.OriginalSource = eventArgs.OriginalSource;
                        item.OnManipulationStarted(newArgs);
                        // A provider can end the manipulation from Started; this completes the
                        // processor and stops the bubbling.
                        if (newArgs.IsComplete) {
                            _manipulationProcessor.Complete(true);
                            needDefaultHandler = true;
                        }

                        needDefaultHandler |= newArgs.Handled;
                    }
                    break;
                case ManipulationEventType.ManipulationStarting:
                    ManipulationStartingEventArgs startEventArgs = args as ManipulationStartingEventArgs;
                    ManipulationModes modeToUse = startEventArgs.Mode;
                    foreach (IManipulationEvents item in events) {
                        // The mode cache is filled in this branch, so the provider's own
                        // GetManipulationMode is asked directly here.
                        if (item.GetManipulationMode(args.OriginalSource) == ManipulationModes.None) {
                            continue;
                        }

                        Point position = control.PointToClient(startEventArgs.Position);
                        ManipulationStartingEventArgs newArgs = new ManipulationStartingEventArgs(item.GetManipulationMode(args.OriginalSource), startEventArgs.Pivot, position, startEventArgs.PointerDeviceType);
                        newArgs.TargetControl = control;
                        newArgs.OriginalSource = startEventArgs.OriginalSource;
                        item.OnManipulationStarting(newArgs);

                        // The first pivot set by any provider is kept, converted from that
                        // control's client coordinates to screen coordinates.
                        if (startEventArgs.Pivot == null && newArgs.Pivot != null) {
                            ManipulationPivot pivot = new ManipulationPivot();
                            pivot.Center = control.PointToScreen(newArgs.Pivot.Center);
                            pivot.Radius = newArgs.Pivot.Radius;
                            startEventArgs.Pivot = pivot;
                        }
                        _eventProviderManager.SetManipulationMode(item, newArgs.Mode);
                        needDefaultHandler |= newArgs.Handled;
                        // The modes chosen by all providers at all levels are OR-ed into the
                        // shared args, so the processor runs with their union.
                        modeToUse |= newArgs.Mode;
                    }

                    startEventArgs.Mode = modeToUse;
                    break;
            }

            // Despite its name, needDefaultHandler is true when a provider handled the event, and
            // that stops the bubbling.
            if (!needDefaultHandler) {
                FireRoutedEventCore(eventType, args);
            }
        }

        /// <summary>
        /// True when the two masks share any flag. Example: TranslateX|Scale tested against
        /// TranslateX|TranslateY gives true.
        /// </summary>
        static bool SupportsMode(ManipulationModes mode, ManipulationModes targetMode) {
            return (mode & targetMode) != ManipulationModes.None;
        }

        /// <summary>
        /// Gives one provider a filtered copy of the delta. Handled is copied in so the provider
        /// sees earlier handling. Setting IsComplete completes the processor and counts as handled;
        /// otherwise a non-null PanningFeedback becomes the feedback point for this level.
        /// </summary>
        static void FireManipulationDeltaEvent(ref bool handled, ManipulationDeltaEventArgs args, ref Point? feedbackPoint, IManipulationEvents item, ManipulationModes mode, ManipulationProcessor processor) {
            if (mode == ManipulationModes.None) {
                return;
            }

            ManipulationDelta cumulative, delta;
            ManipulationVelocities velocites;
            GetManipulationData(
                processor,
                mode,
                args.IsInertia,
                args.Cumulative,
                args.Delta,
                args.Velocities,
                out cumulative,
                out delta,
                out velocites);

            ManipulationDeltaEventArgs newArgs = new ManipulationDeltaEventArgs(cumulative, delta, args.IsInertia, args.TargetControl.PointToClient(args.Position), args.PointerDeviceType, velocites);
            newArgs.OriginalSource = args.OriginalSource;
            newArgs.TargetControl = args.TargetControl;
            newArgs.Handled = args.Handled;

            item.OnManipulationDelta(newArgs);

            if (newArgs.IsComplete) {
                processor.Complete(true);
                handled = true;
            }
            else if (newArgs.PanningFeedback != null) {
                feedbackPoint = newArgs.PanningFeedback;
            }

            handled |= newArgs.Handled;
        }

        /// <summary>
        /// Copies only the parts of the manipulation the mode allows; anything else stays as a new
        /// ManipulationDelta has it, with zero velocity. During inertia a component also needs its
        /// inertia flag. Rails cross over: example, mode TranslateX|TranslateY|TranslateRailsY with
        /// processor.TranslateYLocked true drops the X values and keeps Y.
        /// </summary>
        static void GetManipulationData(ManipulationProcessor processor, ManipulationModes mode, bool isInertial,
            ManipulationDelta oldCumulative, ManipulationDelta oldDelta, ManipulationVelocities oldVelocities, out ManipulationDelta cumulative, out ManipulationDelta delta, out ManipulationVelocities velocities) {
            cumulative = new ManipulationDelta();
            delta = new ManipulationDelta();
            double linearVelocityX = 0, linearVelocityY = 0, angularVelocity = 0, expansionVelocity = 0;

            bool translateXLocked = SupportsMode(mode, ManipulationModes.TranslateRailsX) && processor.TranslateXLocked;
            bool translateYLocked = SupportsMode(mode, ManipulationModes.TranslateRailsY) && processor.TranslateYLocked;

            if (SupportsMode(mode, ManipulationModes.TranslateX) && !translateYLocked) {
                if (!isInertial || SupportsMode(mode, ManipulationModes.TranslateInertia)) {
                    cumulative.Translation.X = oldCumulative.Translation.X;
                    delta.Translation.X = oldDelta.Translation.X;
                    linearVelocityX = oldVelocities.Linear.X;
                }
            }

            if (SupportsMode(mode, ManipulationModes.TranslateY) && !translateXLocked) {
                if (!isInertial || SupportsMode(mode, ManipulationModes.TranslateInertia)) {
                    cumulative.Translation.Y = oldCumulative.Translation.Y;
                    delta.Translation.Y = oldDelta.Translation.Y;
                    linearVelocityY = oldVelocities.Linear.Y;
                }
            }

            if (SupportsMode(mode, ManipulationModes.Scale) &&
                (!isInertial || SupportsMode(mode, ManipulationModes.ScaleInertia))) {
                cumulative.Scale = oldCumulative.Scale;
                cumulative.Expansion = oldCumulative.Expansion;
                delta.Scale = oldDelta.Scale;
                delta.Expansion = oldDelta.Expansion;
                expansionVelocity = oldVelocities.Expansion;
            }
            else {
                // Without Scale, the cumulative scale still passes through, but the step scale is
                // 1, so applying the delta leaves the size unchanged.
                cumulative.Scale = oldCumulative.Scale;
                delta.Scale = 1.0f;
            }

            if (SupportsMode(mode, ManipulationModes.Rotate)) {
                if (!isInertial || SupportsMode(mode, ManipulationModes.RotateInertia)) {
                    cumulative.Rotation = oldCumulative.Rotation;
                    delta.Rotation = oldDelta.Rotation;
                    angularVelocity = oldVelocities.Angular;
                }
            }

            velocities = new ManipulationVelocities(linearVelocityX, linearVelocityY, angularVelocity, expansionVelocity);
        }

        /// <summary>
        /// Tap events are routed like manipulation events. Each provider on the first registered
        /// ancestor gets its own args in that control's client coordinates, and unless one marks
        /// them handled, the call repeats from that control's parent.
        /// </summary>
        public void FireRoutedEvent(TappedEventType eventType, TouchRoutedEventArgs args) {
            Control control;
            List<ITapEvents> events;
            _eventProviderManager.GetParentTapProvider(args.TargetControl, out control, out events);
            if (control == null || events == null) {
                return;
            }
            args.OriginalSource = _eventProviderManager.OriginalSource;
            args.TargetControl = control;

            bool needDefaultHandler = false;
            switch (eventType) {
                case TappedEventType.Tapped:
                    TappedEventArgs tappedArgs = args as TappedEventArgs;
                    foreach (ITapEvents e in events) {
                        TappedEventArgs newArgs = new TappedEventArgs(control.PointToClient(tappedArgs.Position), tappedArgs.PointerDeviceType);
                        newArgs.TargetControl = control;
                        newArgs.OriginalSource = args.OriginalSource;
                        e.OnTapped(newArgs);
                        needDefaultHandler |= newArgs.Handled;
                    }
                    break;
                case TappedEventType.DoubleTapped:
                    DoubleTappedEventArgs doubleTappedArgs = args as DoubleTappedEventArgs;

                    foreach (ITapEvents e in events) {
                        DoubleTappedEventArgs newArgs = new DoubleTappedEventArgs(control.PointToClient(doubleTappedArgs.Position), doubleTappedArgs.PointerDeviceType);
                        newArgs.TargetControl = control;
                        newArgs.OriginalSource = args.OriginalSource;
                        e.OnDoubleTapped(newArgs);
                        needDefaultHandler |= newArgs.Handled;
                    }
                    break;
                case TappedEventType.RightTapped:
                    RightTappedEventArgs rightTappedArgs = args as RightTappedEventArgs;

                    foreach (ITapEvents e in events) {
                        RightTappedEventArgs newArgs = new RightTappedEventArgs(control.PointToClient(rightTappedArgs.Position), rightTappedArgs.PointerDeviceType);
                        newArgs.TargetControl = control;
                        newArgs.OriginalSource = args.OriginalSource;
                        e.OnRightTapped(newArgs);
                        needDefaultHandler |= newArgs.Handled;
                    }
                    break;
                default:
                    break;
            }

            if (!needDefaultHandler) {
                FireRoutedEvent(eventType, args);
            }
        }
        /// <summary>
        /// Pointer and holding events are routed through registered ancestors with pointer
        /// providers, starting at PointerTargetControl or, for enter and exit, at the window the
        /// message came from. All providers on a level share the same args object (except Holding,
        /// which gets copies), so Handled set by one is seen by the next. The call repeats one
        /// level higher until the event is handled.
        /// </summary>
        public void FireRoutedEvent(PointerEventType eventType, TouchRoutedEventArgs args) {
            Control control;
            Control originalSource = null;
            List<IPointerEvents> events;
            if (eventType == PointerEventType.PointerEntered ||
                eventType == PointerEventType.PointerExited) {
                IntPtr parentHandle = (args as PointerEventArgs).M.HWnd;
                _eventProviderManager.GetParentPointerProvider(parentHandle, args.TargetControl, out control, out events);
                // For enter/exit the original source is the window under the pointer, not the
                // gesture's first window.
                originalSource = Control.FromChildHandle(parentHandle);
            }
            else {
                _eventProviderManager.GetParentPointerProvider(IntPtr.Zero, args.TargetControl, out control, out events);
                originalSource = _eventProviderManager.OriginalSource;
            }
            
            if (control == null || events == null) {
                return;
            }

            // PointerCount is the number of active pointers at routing time; on PointerReleased
            // the lifted pointer is still counted, because CommonUp removes it afterwards.
            if (args is PointerEventArgs) {
                (args as PointerEventArgs).PointerCount = _activePointers.Count;
            }
            args.TargetControl = control;
            args.OriginalSource = originalSource;

            bool needDefaultHandler = false;
            switch (eventType) {
                case PointerEventType.PointerCanceled:
                    foreach (IPointerEvents e in events) {
                        e.OnPointerCanceled(args as PointerEventArgs);
                        needDefaultHandler |= args.Handled;
                    }
                    break;
                case PointerEventType.PointerCaptureLost:
                    foreach (IPointerEvents e in events) {
                        e.OnPointerCaptureLost(args as PointerEventArgs);
                        needDefaultHandler |= args.Handled;
                    }
                    break;
                case PointerEventType.PointerEntered:
                    foreach (IPointerEvents e in events) {
                        e.OnPointerEntered(args as PointerEventArgs);
                        needDefaultHandler |= args.Handled;
                    }
                    break;
                case PointerEventType.PointerExited:
                    foreach (IPointerEvents e in events) {
                        e.OnPointerExited(args as PointerEventArgs);
                        needDefaultHandler |= args.Handled;
                    }
                    break;
                case PointerEventType.PointerMoved:
                    foreach (IPointerEvents item in events) {
                        item.OnPointerMoved(args as PointerEventArgs);
                        needDefaultHandler |= args.Handled;
                    }
                    break;
                case PointerEventType.PointerPressed:
                    foreach (IPointerEvents e in events) {
                        e.OnPointerPressed(args as PointerEventArgs);
                        needDefaultHandler |= args.Handled;
                    }
                    break;
                case PointerEventType.PointerReleased:
                    foreach (IPointerEvents e in events) {
                        e.OnPointerReleased(args as PointerEventArgs);
                        needDefaultHandler |= args.Handled;
                    }
                    break;
                case PointerEventType.Holding:
                    foreach (IPointerEvents e in events) {
                        HoldingEventArgs holdArgs = args as HoldingEventArgs;
                        // The hold position is converted to each receiving control's client
                        // coordinates on a fresh args object, so the shared args keep their
                        // original position for the next level.
                        HoldingEventArgs newArgs = new HoldingEventArgs(holdArgs.PointerDeviceType, control.PointToClient(holdArgs.Position), holdArgs.HoldingState);
                        newArgs.TargetControl = holdArgs.TargetControl;
                        newArgs.OriginalSource = holdArgs.OriginalSource;
                        e.OnHolding(newArgs);
                        needDefaultHandler |= newArgs.Handled;
                    }
                    break;
                default:
                    break;
            }

            if (!needDefaultHandler) {
                FireRoutedEvent(eventType, args);
            }
        }
#endregion

        /// <summary>
        /// Internal holding progress, separate from the public HoldingState reported to providers.
        /// </summary>
        enum HoldingStateInternal
        {
            None,
            SinglePointerDown,
            Started,
        }
    }
}
