using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.TouchToolKit {
    /// <summary>
    /// Provides data for C1TouchToolKit.ZoomManipulationStarting event.
    /// </summary>
    public class ZoomManipulationStartingEventArgs : EventArgs {
        private ZoomManipulationModes _mode;
        private Point _position;


        /// <summary>
        /// Initializes a new instance of the ZoomManipulationStartingEventArgs class.
        /// </summary>
        internal ZoomManipulationStartingEventArgs(Control originalSource, ZoomManipulationModes mode, Point position) {
            // The mode is stored first and can still be changed by a handler through Mode; the
            // position cannot.
            _mode = mode;
            _position = position;
            TargetControl = originalSource;
        }

        /// <summary>
        /// Gets or sets the ZoomManipulationMode value of the ME.
        /// </summary>
        public ZoomManipulationModes Mode {
            // A handler may narrow or replace the mode before the manipulation starts; the raiser
            // reads it back afterwards.
            get {
                return _mode;
            }
            set {
                _mode = value;
            }
        }

        /// <summary>
        /// Gets the Point. 
        /// </summary>
        public Point Position {
            // Read-only; it records where the manipulation began.
            get {
                return _position;
            }
        }

        /// <summary>
        /// Gets the target control.
        /// </summary>
        [Browsable(false)]
        public Control TargetControl { get; internal set; }
    }
}
