using System;
using System.Windows;
using System.Windows.Controls;

namespace BELVIVAN.Input
{
	/// <summary>
	/// Represents the arguments for C1CheckList TextEditing events.
	/// </summary>
	public class TextEditedEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TextEditedEventArgs"/> class.
		/// </summary>
		public TextEditedEventArgs(C1CheckList c1checklist)
		{
			// The host is stored as given, null included, and the private setter keeps handlers
			// from replacing it.
			C1CheckList = c1checklist;
		}

        /// <summary>
        ///  Gets the host <see cref="BELVIVAN.Input.C1CheckList"/>.
        /// </summary>
        public C1CheckList C1CheckList { get; private set; }
    }

    /// <summary>
    /// Represents the method that will handle the TextEdited event of a <see cref="BELVIVAN.Input.C1CheckList"/>.
    /// </summary>
    public delegate void TextEditedEventHandler(object sender, TextEditedEventArgs e);
}
