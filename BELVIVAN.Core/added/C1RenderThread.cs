// WPF edition of the core's render-frame event (180's wraps WinUI's CompositionTarget.Rendering, whose handlers
// take an object argument; WPF's take EventArgs and need no wrapper).
using System;
using System.Windows.Media;

namespace BELVIVAN.Core
{
    /// <summary>
    /// Provides an event raised before each rendering frame.
    /// </summary>
    class C1RenderThread
    {
        /// <summary>
        /// Occurs before each rendering frame.
        /// </summary>
        public static event EventHandler Rendering
        {
            add { CompositionTarget.Rendering += value; }
            remove { CompositionTarget.Rendering -= value; }
        }
    }
}
