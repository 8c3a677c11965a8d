using System;

namespace C1.Win.InputPanel
{
    /// <summary>
    /// The PrepareDateTimeFormatEventArgs object passed by the <see cref="InputPanel.PrepareDateTimeFormat"/> event. 
    /// The instance of the object is created to pass additional data to the event handler. 
    /// </summary>
    public class PrepareDateTimeFormatEventArgs : EventArgs
    {
        private System.Globalization.DateTimeFormatInfo _dfi;

        /// <summary>
        /// Internal, so only the panel builds this; handlers get the object and cannot replace it.
        /// </summary>
        internal PrepareDateTimeFormatEventArgs(System.Globalization.DateTimeFormatInfo dfi)
        {
            _dfi = dfi;
        }

        /// <summary>
        /// Gets the DateTimeFormatInfo object the main Input component uses to display. 
        /// Use the property object to set additional DateTimeFormatInfo properties and then 
        /// the InputPanel will use that applies those changes. 
        /// </summary>
        public System.Globalization.DateTimeFormatInfo DateTimeFormat
        {
            // No setter: a handler changes the format by setting properties on this object, not by
            // swapping it, and a read-only instance would throw when its properties are set.
            get { return _dfi; }
        }
    }
}
