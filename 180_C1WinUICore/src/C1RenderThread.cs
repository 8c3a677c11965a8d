using Microsoft.UI.Xaml.Media;
using System;
using System.Collections.Generic;

namespace C1.WinUI.Core
{
    /// <summary>
    /// Provide rendering events similar to UWP's <see cref="Microsoft.UI.Xaml.Media.CompositionTarget.Rendering"/> events in UWP's namespace.
    /// </summary>
    class C1RenderThread
    {
        private static Dictionary<EventHandler, EventHandler<object>> _callbacks = new Dictionary<EventHandler, EventHandler<object>>();

        /// <summary>
        /// Occurs before the each rendering frame.
        /// </summary>
        public static event EventHandler Rendering
        {
            add
            {
                // CompositionTarget.Rendering expects EventHandler<object>, so each handler is
                // wrapped. The wrapper passes a new EventArgs, not the platform's event arguments.
                EventHandler<object> callback = (s, e) => value(s, new EventArgs());
                // The wrapper is stored under the caller's handler because removal must detach
                // this same delegate instance.
                _callbacks[value] = callback;
                CompositionTarget.Rendering += callback;
            }
            remove
            {
                EventHandler<object> callback;
                // Removing a handler that was never added does nothing.
                if (_callbacks.TryGetValue(value, out callback))
                {
                    _callbacks.Remove(value);
                    CompositionTarget.Rendering -= callback;
                }
            }
        }
    }
}
