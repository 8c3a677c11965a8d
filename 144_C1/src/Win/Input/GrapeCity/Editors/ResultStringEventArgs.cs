using System;
using System.Windows.Forms;

namespace C1.Win.Input.GrapeCity.Editors
{
    /// <summary>
    /// Represents the EventArgs of the ResultString event and PostResultString Event of C1Ime.
    /// </summary>
    public class ResultStringEventArgs : EventArgs
    {
        private string _readString;
        private Control _sourceControl;

        public Control SourceControl
        {
            get { return _sourceControl; }
        }

        public string ReadString
        {
            get { return _readString; }
        }

        /// <summary>
        /// Both values are fixed at construction; handlers can only read them, and neither is
        /// checked for null.
        /// </summary>
        public ResultStringEventArgs(Control sourceControl, string readString)
        {
            _sourceControl = sourceControl;
            _readString = readString;
        }
    }
}
