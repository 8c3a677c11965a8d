using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.Accordion
{
    /// <summary>
    /// Provides data for the <see cref="C1Accordion.ExpandDirectionChanging"/> event.
    /// </summary>
    public class ExpandDirectionChangingEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExpandDirectionChangingEventArgs"/> class.
        /// </summary>
        /// <param name="oldExpandDirection">Old expand direction.</param>
        /// <param name="newExpandDirection">New expand direction.</param>
        /// <param name="oldOrientation">Old direction of isolated panels.</param>
        /// <param name="newOrientation">New direction of isolated panels.</param>
        public ExpandDirectionChangingEventArgs(ExpandDirection oldExpandDirection, ExpandDirection newExpandDirection,
            Orientation oldOrientation, Orientation newOrientation)
        {
            // Handlers see both the current and proposed direction and can set Cancel to keep the
            // current one.
            OldExpandDirection = oldExpandDirection;
            NewExpandDirection = newExpandDirection;
            OldOrientation = oldOrientation;
            // OrientationChanging is true only when the two orientations differ; equal directions
            // with a new orientation still report true.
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
        /// Gets whether orientation changing or not.
        /// </summary>
        public bool OrientationChanging => OldOrientation != NewOrientation;
    }
}
