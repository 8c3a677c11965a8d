using System;
using System.Windows;
using System.Windows.Controls;

namespace BELVIVAN.Input
{
	/// <summary>
	/// Provides data for event <see cref="C1CheckList.TagEdited"/>
	/// </summary>
	public class TagEditedEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes the new instance of the <see cref="TagEditedEventArgs"/> class.
		/// </summary>
		/// <param name="c1checklist">C1CheckList event host.</param>
		public TagEditedEventArgs(C1CheckList c1checklist)
		{
			// The host is stored as given, null included, and the private setter keeps handlers
			// from replacing it.
			C1CheckList = c1checklist;
		}
		
		/// <summary>
		/// Gets host <see cref="C1CheckList"/>.
		/// </summary>
		public C1CheckList C1CheckList { get; private set; }

		/// <summary>
		/// Initializes the new instance with the edited tag's current text (raised by C1Tag).
		/// </summary>
		public TagEditedEventArgs(string text)
		{
			Text = text;
		}

		/// <summary>
		/// Gets the edited tag's text.
		/// </summary>
		public string Text { get; private set; }
	}
	/// <summary>
	/// Represents the method that will handle the TagEdited event of a C1CheckList.
	/// </summary>
	public delegate void TagEditedEventHandler(object sender, TagEditedEventArgs e);
}
