// The print document's progress event as the Gantt view's printing handles it. The engine (loaded by reflection)
// raises LongOperation with its own delegate and argument types, which this assembly cannot name; the wrapper's
// handler (of this assembly's LongOperationEventHandler) is attached through a forwarder of the event's own delegate
// type that copies the progress into this assembly's arguments and a cancel request back.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace C1.Win.GanttView.Printing
{
    internal static class LongOperationBridge
    {
        // The forwarder made for each attached handler, so the same one is removed again.
        private static readonly Dictionary<Delegate, Delegate> _forwarders = new Dictionary<Delegate, Delegate>();

        /// <summary>Attaches <paramref name="handler"/> to the engine's event <paramref name="eventInfo"/> of <paramref name="target"/>.</summary>
        internal static void AddHandler(EventInfo eventInfo, object target, Delegate handler)
        {
            if (eventInfo.EventHandlerType.IsInstanceOfType(handler))
            {
                eventInfo.AddEventHandler(target, handler);
                return;
            }
            Delegate forwarder;
            if (!_forwarders.TryGetValue(handler, out forwarder))
            {
                MethodInfo forward = typeof(Forwarder).GetMethod("Forward");
                forwarder = Delegate.CreateDelegate(eventInfo.EventHandlerType, new Forwarder((LongOperationEventHandler)handler), forward);
                _forwarders.Add(handler, forwarder);
            }
            eventInfo.AddEventHandler(target, forwarder);
        }

        /// <summary>Detaches what <see cref="AddHandler"/> attached for <paramref name="handler"/>.</summary>
        internal static void RemoveHandler(EventInfo eventInfo, object target, Delegate handler)
        {
            Delegate forwarder;
            if (eventInfo.EventHandlerType.IsInstanceOfType(handler))
                eventInfo.RemoveEventHandler(target, handler);
            else if (_forwarders.TryGetValue(handler, out forwarder))
                eventInfo.RemoveEventHandler(target, forwarder);
        }

        private sealed class Forwarder
        {
            private readonly LongOperationEventHandler _handler;

            public Forwarder(LongOperationEventHandler handler)
            {
                _handler = handler;
            }

            // Bound to the engine's delegate type (its arguments are EventArgs).
            public void Forward(object sender, EventArgs e)
            {
                Type type = e.GetType();
                LongOperationEventArgs args = new LongOperationEventArgs(
                    Convert.ToDouble(type.GetProperty("Complete").GetValue(e, null)),
                    (bool)type.GetProperty("CanCancel").GetValue(e, null));
                _handler(sender, args);
                if (args.Cancel)
                    type.GetProperty("Cancel").SetValue(e, true, null);
            }
        }
    }
}
