using System;
using System.Windows;

namespace BELVIVAN.Chart.Interaction
{
    /// <summary>
    /// Event args for position changed event.
    /// </summary>
    public class PositionChangedArgs : EventArgs
    {
        /// <summary>
        /// The position is fixed once the args are created; there is no setter.
        /// </summary>
        private Point _pt;

        /// <summary>
        /// Inits EventArgs.
        /// </summary>
        /// <param name="pt">Current position.</param>
        public PositionChangedArgs(Point pt)
        {
            _pt = pt;
        }

        /// <summary>
        /// Gets position.
        /// </summary>
        public Point Position
        {
            get
            {
                return _pt;
            }
        }
    }
}
