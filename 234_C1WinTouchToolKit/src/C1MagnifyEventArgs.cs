using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Provides data for an event that changes a value.
    /// </summary>
    public class MagnifierEventArgs : EventArgs
    {
        private Point _position;
        private Control _targetControl;

        /// <summary>
        /// The constructor is internal, so these arguments are created only inside this assembly.
        /// </summary>
        internal MagnifierEventArgs(Point position, Control targetControl)
        {
            _position = position;
            _targetControl = targetControl;
        }

        /// <summary>
        /// Gets the position of the magnifier.
        /// </summary>
        public Point Position
        {
            get
            {
                return _position;
            }
        }

        /// <summary>
        /// Gets the target control that the magnifier is supporting.
        /// </summary>
        public Control TargetControl
        {
            get
            {
                return _targetControl;
            }
        }
    }

    /// <summary>
    /// Provides data for the <see cref="C1Magnify.MagnifierShowing"/> event.
    /// </summary>
    public class MagnifierShowingEventArgs : MagnifierEventArgs
    {
        /// <summary>
        /// Cancel starts as false, so the magnifier is shown unless a handler sets it.
        /// </summary>
        internal MagnifierShowingEventArgs(Point position, Control targetControl)
            : base(position, targetControl) { }

        /// <summary>
        /// Gets or sets a value indicating whether the magnifier should be shown or not.
        /// </summary>
        public bool Cancel { get; set; }
    }
}
