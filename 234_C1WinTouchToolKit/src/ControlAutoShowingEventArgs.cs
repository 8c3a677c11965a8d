using System;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit 
{
    /// <summary>
    /// Provides data for C1TouchToolKit.ControlAutoShowing event.
    /// </summary>
    public class ControlAutoShowingEventArgs : EventArgs
    {
        // The control which is being shown.
        private Control _showingControl;

        // Auto cancel freshing preview image and fresh layout, true if auto-freshing the preview image and layout, false otherwise.
        private bool _cancel;

        // The reason to fresh the preview panel's layout.
        private ShowingReason _showingReason;

        /// <summary>
        /// Initializes a new instance of the ControlAutoShowingEventArgs class.
        /// </summary> 
        internal ControlAutoShowingEventArgs()
        {
        }
		
        /// <summary>
        /// Gets the control which is being shown.
        /// </summary>
        public Control ShowingControl 
        {
            // Only assembly code sets this, so one instance can be filled in and reused between
            // raises.
            get { return _showingControl; }
            internal set { _showingControl = value; }
        }
        
        /// <summary>
        /// Gets a value that indicates wheather to auto-freshing the preview image and layout. True if auto-freshing the preview image and layout, false otherwise.
        /// </summary>
        public bool Cancel 
        {
            // The only member a handler can set; it starts false, and the raiser reads it after
            // the event returns.
            get { return _cancel; }
            set { _cancel = value; }
        }
        
        /// <summary>
        /// Gets the reason to fresh the preview panel's layout.
        /// </summary>
        public ShowingReason ShowingReason 
        {
            // Set only inside the assembly, together with ShowingControl, before the event is
            // raised.
            get { return _showingReason; }
            internal set { _showingReason = value; }
        }
    }
}
