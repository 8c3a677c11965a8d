using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Layout
{
    /// <summary>
    /// Supplies event information to an event that defines a layout control.
    /// </summary>
    public class HeaderPaintEventArgs : PaintEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the HeaderPaintEventArgs class.
        /// </summary>
        public HeaderPaintEventArgs(Control header, Control control, Graphics graphics, Rectangle clipRect)
            : base(graphics, clipRect)
        {
            // Graphics and the clip rectangle go to the base class; only the two controls are
            // stored here. Neither is checked for null.
            Header = header;
            Control = control;
        }

        /// <summary>
        /// The header whose Paint event is being called.
        /// </summary>
        public Control Header { get; private set; }
        
        /// <summary>
        /// The control whose Paint the header is being interacted with.
        /// </summary>
        public Control Control { get; private set; }
    }
}
