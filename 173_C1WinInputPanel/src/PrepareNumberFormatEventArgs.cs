using System;

namespace C1.Win.InputPanel
{
    /// <summary>
    /// The PrepareNumberFormatEventArgs object passed by the <see cref="InputPanel.PrepareNumberFormat"/> event. 
    /// The instance of the object is created to pass additional data to the event handler. 
    /// </summary>
    public class PrepareNumberFormatEventArgs : EventArgs
    {
        private System.Globalization.NumberFormatInfo _nfi;

        /// <summary>
        /// Internal, so only the panel creates it; handlers edit the NumberFormatInfo they are
        /// given.
        /// </summary>
        internal PrepareNumberFormatEventArgs(System.Globalization.NumberFormatInfo nfi)
        {
            _nfi = nfi;
        }

        /// <summary>
        /// Gets the NumberFormatInfo object the main Input component uses to display. 
        /// Use the property object to set additional NumberFormatInfo properties and then 
        /// the InputPanel will use that applies those changes. 
        /// </summary>
        public System.Globalization.NumberFormatInfo NumberFormat
        {
            // No setter; edits go through this object's own properties, and a read-only instance
            // throws when they are set.
            get { return _nfi; }
        }
    }
}
