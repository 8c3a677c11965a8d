/*
 * Subscribes one callback to the change events of each row's XML node and remembers each
 * subscription per row. This lets subscriptions be undone one row at a time or all at once. The
 * callback receives the row along with each change, so one listener can serve many rows.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace C1.LiveLinq.LiveViews.Xml
{
    internal class NodeRowListener<T> where T : XObject
    {
        private readonly Action<ViewRow<T>, NodeChange> _changed;
        /// <summary>
        /// Created lazily on the first StartListening; while it is null, StopListening and Clear
        /// have nothing to undo.
        /// </summary>
        private Dictionary<ViewRow<T>, RowHandlers> _handlers;
        public NodeRowListener(Action<ViewRow<T>, NodeChange> changed)
        {
            _changed = changed;
        }

        public void StartListening(ViewRow<T> row)
        {
            if (_handlers == null)
                _handlers = new Dictionary<ViewRow<T>, RowHandlers>();

            var annotation = row.Item.GetAnnotation();
            var changeHandler = annotation.ChangeEvents.Add(
                (s, chng) => _changed(row, chng));
            // Dictionary.Add throws if the row is already being listened to, so a row needs
            // StopListening before it can have another StartListening.
            _handlers.Add(row, new RowHandlers(annotation, changeHandler));
        }

        public void StopListening(ViewRow<T> row)
        {
            if (_handlers == null)
                return;

            RowHandlers handlers;
            if (!_handlers.TryGetValue(row, out handlers))
                return;

            // This unsubscribes the row's handler from the node's ChangeEvents and forgets the row.
            handlers.Annotation.ChangeEvents.Remove(handlers.Handlers);
            _handlers.Remove(row);
        }

        public void Clear()
        {
            if (_handlers == null)
                return;

            // Handlers are unsubscribed here, and the dictionary entries are removed.
            foreach(var handlers in _handlers.Values)
                handlers.Annotation.ChangeEvents.Remove(handlers.Handlers);
            _handlers.Clear();
        }

        /// <summary>
        /// Pairs the annotation with the token returned by its Add, because Remove needs both to
        /// unsubscribe.
        /// </summary>
        private struct RowHandlers
        {
            public readonly Annotation Annotation;
            public readonly ChangeHandlerRef<NodeChange> Handlers;

            public RowHandlers(Annotation annotation, ChangeHandlerRef<NodeChange> handlers)
            {
                Annotation = annotation;
                Handlers = handlers;
            }
        }
    }
}
