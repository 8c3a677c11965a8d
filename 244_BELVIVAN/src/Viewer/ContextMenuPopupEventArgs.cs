/*
 * Event data for a context-menu request, giving either a keyboard origin or a pointer position.
 */
using System;

namespace BELVIVAN.Viewer
{
    public class ContextMenuPopupEventArgs : EventArgs
    {
        private double _x;
        private double _y;
        private bool _fromKeyboard;

        /// <summary>
        /// Keyboard requests carry no position, so X and Y stay 0.
        /// </summary>
        public ContextMenuPopupEventArgs()
        {
            _fromKeyboard = true;
        }

        /// <summary>
        /// Pointer requests leave FromKeyboard false.
        /// </summary>
        public ContextMenuPopupEventArgs(double x, double y)
        {
            _x = x;
            _y = y;
        }

        public bool FromKeyboard
        {
            get { return _fromKeyboard; }
        }

        public double X
        {
            get { return _x; }
        }

        public double Y
        {
            get { return _y; }
        }
    }
}
