using System; 
using System.Windows.Forms;

namespace C1.Win.TouchToolKit 
{
	/// <summary>
	/// Provides data for C1TouchToolKit.ControlBoundsZooming event.
	/// </summary>
	public class ControlBoundsZoomingEventArgs : EventArgs
	{
        // The control which will be zoomed.
        private Control _targetControl;

        // Bounds zoom info, contains the zoom rate and bounds cutting proportion.
        private ZoomBoundsInfo _zoomBoundsInfo;

        /// <summary>
        /// Geta a value indicates the event was handled. True if handled, false otherwise.
        /// </summary>
        private bool _handled = false;

        /// <summary>
        /// Gets a value indicates the event was handled for all children controls. True if handled, false otherwise.
        /// </summary>
        private bool _childrenHandled = false;

        /// <summary>
        /// Initializes a new instance of the ControlBoundsZoomingEventArgs class.
        /// </summary>
        /// <param name="targetControl"> 
        /// <para>Type: Control</para>
        /// <para>The control which will be zoomed.</para>
        /// </param>
        /// <param name="zoomBoundsInfo"> 
        /// <para>Type: ZoomBoundsInfo</para>
        /// <para>Bounds zoom info, contains the zoom rate and bounds cutting proportion.</para>
        /// </param>
        internal ControlBoundsZoomingEventArgs(Control targetControl, ZoomBoundsInfo zoomBoundsInfo)
        {
            // The control and zoom info are stored as given; nothing here checks them for null.
            _targetControl = targetControl;
            _zoomBoundsInfo = zoomBoundsInfo;
        }

        /// <summary>
        /// Gets the control which will be zoomed.
        /// </summary>
        public Control TargetControl 
        {
            // Read-only after construction, so every handler of one raise sees the same target.
            get { return _targetControl; }
        }

        /// <summary>
        /// Gets the bounds zoom info, contains the zoom rate and bounds cutting proportion.
        /// </summary>
        public ZoomBoundsInfo ZoomBoundsInfo 
        {
            // The same info object is returned each time, so changes made through it are seen by
            // whoever raised the event.
            get { return _zoomBoundsInfo; }
        }

        /// <summary>
        /// Gets or sets a value indicates whether the event was handled. True if handled, false otherwise.
        /// </summary>
        public bool Handled 
        {
            // Starts false on each new instance; a handler sets it to report that it did the
            // zooming itself.
            get { return _handled; }
            set { _handled = value; }
        }
        
        /// <summary>
        /// Gets or sets a value indicates whether the event was handled for all children controls. True if handled, false otherwise.
        /// </summary>
        public bool ChildrenHandled 
        {
            // Kept separate from Handled, so a handler can take over the children without claiming
            // the control itself, or the reverse.
            get { return _childrenHandled; }
            set { _childrenHandled = value; }
        }
    }
}
