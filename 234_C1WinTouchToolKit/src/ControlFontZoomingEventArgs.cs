using System; 
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit 
{
	/// <summary>
	/// Provides data for C1TouchToolKit.ControlFontZooming event.
	/// </summary>
	public class ControlFontZoomingEventArgs : EventArgs
	{
        // The control which will be zoomed.
        private Control _targetControl;

        // Font zoom info, contains the zoom rate.
        private ZoomFontInfo _zoomFontInfo;

        /// <summary>
        /// Geta a value indicates the event was handled. True if handled, false otherwise.
        /// </summary>
        private bool _handled = false;

        /// <summary>
        /// Gets a value indicates the event was handled for all children controls. True if handled, false otherwise.
        /// </summary>
        private bool _childrenHandled = false;

        /// <summary>
        /// Initializes a new instance of the ControlFontZoomingEventArgs class.
        /// </summary>
        /// <param name="targetControl"> 
        /// <para>Type: Control</para>
        /// <para>The control which will be zoomed.</para>
        /// </param>
        /// <param name="zoomFontInfo"> 
        /// <para>Type: ZoomFontInfo</para>
        /// <para>Font zoom info, contains the zoom rate.</para>
        /// </param>
        internal ControlFontZoomingEventArgs(Control targetControl, ZoomFontInfo zoomFontInfo)
        {
            // Stored as given with no null checks, the same as in the bounds-zooming event data.
            _targetControl = targetControl;
            _zoomFontInfo = zoomFontInfo;
        }

        /// <summary>
        /// Gets the control which will be zoomed.
        /// </summary>
        public Control TargetControl 
        {
            // Read-only after construction; handlers cannot redirect the event to another control.
            get { return _targetControl; }
        }

        /// <summary>
        /// Gets the font zoom info, contains the zoom rate.
        /// </summary>
        public ZoomFontInfo ZoomFontInfo 
        {
            // The same info object is returned each time, so changes made through it are seen by
            // the raiser.
            get { return _zoomFontInfo; }
        }

        /// <summary>
        /// Gets or sets a value indicates whether the event was handled. True if handled, false otherwise.
        /// </summary>
        public bool Handled 
        {
            // Starts false on each new instance; a handler sets it to report that it zoomed the
            // font itself.
            get { return _handled; }
            set { _handled = value; }
        }

        /// <summary>
        /// Gets or sets a value indicates whether the event was handled for all children controls. True if handled, false otherwise.
        /// </summary>
        public bool ChildrenHandled 
        {
            // Independent of Handled, so the children's fonts can be claimed separately from the
            // control's own font.
            get { return _childrenHandled; }
            set { _childrenHandled = value; }
        }
    }
}
