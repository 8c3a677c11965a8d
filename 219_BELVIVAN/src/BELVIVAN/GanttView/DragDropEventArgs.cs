using System;
using System.Windows;
using System.Windows.Controls;
using BELVIVAN.Core;
using BELVIVAN.GanttView;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// Provides data for the drag and drop events.
    /// </summary>
    internal class DragDropEventArgs : EventArgs
    {
        /// <summary>
        /// Kept so handlers can ask for the pointer position relative to any element.
        /// </summary>
        private RoutedEventArgs _mouseArgs;
        /// <summary>
        /// Gets the element being dragged.
        /// </summary>
        public FrameworkElement DragSource { get; internal set; }
        /// <summary>
        /// Gets the current drop target.
        /// </summary>
        public FrameworkElement DropTarget { get; internal set; }
        /// <summary>
        /// Gets or sets the effect of the drag operation.
        /// </summary>
        public DragDropEffect Effect { get; set; }
        /// <summary>
        /// Gets or sets the ScrollViewer used for auto-scrolling.
        /// </summary>
        public ScrollViewer ScrollViewer { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DragDropEventArgs"/> class.
        /// </summary>
        /// <param name="e"></param>
        /// <param name="source"></param>
        /// <param name="target"></param>
        /// <param name="effect"></param>
        /// <param name="scrollViewer"></param>
        public DragDropEventArgs(RoutedEventArgs e, FrameworkElement source, FrameworkElement target,
                                 DragDropEffect effect, ScrollViewer scrollViewer)
        {
            DragSource = source;
            DropTarget = target;
            Effect = effect;
            ScrollViewer = scrollViewer;
            _mouseArgs = e;
        }

        /// <summary>
        /// Gets the position of the current drag operation.
        /// </summary>
        /// <param name="relativeTo">FrameworkElement which position is returned with respect to.</param>
        public Point GetPosition(FrameworkElement relativeTo)
        {
            // Works only when the stored args are mouse args; other routed args are not handled
            // here.
            return _mouseArgs.GetPosition(relativeTo);
        }
    }
}
