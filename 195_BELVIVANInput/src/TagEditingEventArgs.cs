using System;
using System.Windows;
using System.Windows.Controls;

namespace BELVIVAN.Input
{
	/// <summary>
	/// Provides data for the TagEidtor events.
	/// An instance containing the event data <see cref="BELVIVAN.Input.C1CheckList.TagEidtorEditing"/> events.
	/// </summary>
	public class TagEidtorEditingEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TagEidtorEditingEventArgs"/> class.
		/// </summary>
		/// <param name="newText">A <seealso cref="string"/> value representing the text value of the TagEidtor.</param>
		/// <param name="tagEidtor">A <see cref="BELVIVAN.Input.TagEidtor"/> object representing the TagEidtor been currently edited.</param>
		public TagEidtorEditingEventArgs(TagEidtor tagEidtor, string newText)
		{
            // The editor comes first and the text second, unlike the documented parameter order.
            // Both properties have public setters, so a handler may replace NewText or TagEidtor;
            // the arguments are stored without null checks.
            TagEidtor = tagEidtor;
            NewText = newText;
		}

		#region public

		/// <summary>
		/// Gets or sets the text value of the TagEidtor.
		/// </summary>
		public string NewText { get; set; }

		/// <summary>
		/// Gets or sets the object representing the TagEidtor currently being edited.
		/// </summary>
		public TagEidtor TagEidtor { get; set; }
        #endregion
    }
	/// <summary>
	/// Represents the method that will handle the <see cref="BELVIVAN.Input.C1CheckList.TagEidtorEditing"/> events.
	/// </summary>
	public delegate void TagEidtorEditingEventHandler(object sender, TagEidtorEditingEventArgs e);
}
