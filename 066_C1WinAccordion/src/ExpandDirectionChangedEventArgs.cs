using System;
using System.Windows.Forms;

namespace C1.Win.Accordion
{
    /// <summary>
    /// Provides data for the <b>ExpandDirectionChanged</b> event.
    /// </summary>
    public class ExpandDirectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExpandDirectionChangedEventArgs"/> class.
        /// </summary>
        /// <param name="oldExpandDirection">Old expand direction.</param>
        /// <param name="newExpandDirection">New expand direction.</param>
        /// <param name="oldOrientation">Old direction of isolated panels.</param>
        /// <param name="newOrientation">New direction of isolated panels.</param>
        public ExpandDirectionChangedEventArgs(ExpandDirection oldExpandDirection, ExpandDirection newExpandDirection,
            Orientation oldOrientation, Orientation newOrientation)
        {
            // The old and new directions are stored separately from the orientations, so a
            // direction change need not change orientation.
            OldExpandDirection = oldExpandDirection;
            NewExpandDirection = newExpandDirection;
            OldOrientation = oldOrientation;
            // OrientationChanged compares only the two orientations and ignores the expand
            // directions.
            NewOrientation = newOrientation;
        }

        /// <summary>
        /// Gets old direction of isolated panels.
        /// </summary>
        public ExpandDirection OldExpandDirection { get; }

        /// <summary>
        /// Gets new direction of isolated panels.
        /// </summary>
        public ExpandDirection NewExpandDirection { get; }

        /// <summary>
        /// Gets old direction of isolated panels.
        /// </summary>
        public Orientation OldOrientation { get; }

        /// <summary>
        /// Gets new direction of isolated panels.
        /// </summary>
        public Orientation NewOrientation { get; }

        /// <summary>
        /// Gets whether orientation changed or not.
        /// </summary>
        public bool OrientationChanged => OldOrientation != NewOrientation;
    }
}
