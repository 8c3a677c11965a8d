using System;
using System.Windows.Forms;

namespace C1.Win.InputPanel
{
	/// <summary>
	/// Represents the method that handles the TagLinkClicked event.
	/// </summary>
	public class ToolTipLinkClickedEventArgs : EventArgs
	{
		/// <summary>
		/// Read-only fields; unlike LinkClickedEventArgs, no pointer position is stored.
		/// </summary>
		private MouseButtons _button;
		private string _href;
		private string _target;

		/// <summary>
		/// Initializes a new instance of the <see cref="ToolTipLinkClickedEventArgs" /> class.
		/// </summary>
		/// <param name="button">The button.</param>
		/// <param name="hRef">The expression that specifies the URL or the bookmark.</param>
		/// <param name="target">The target.</param>
		public ToolTipLinkClickedEventArgs(MouseButtons button, string hRef, string target)
		{
			_button = button;
			// Stored as passed with no check, so either string may be null or empty.
			_href = hRef;
			_target = target;
		}

		/// <summary>
		/// Gets the Button.
		/// </summary>
		public MouseButtons Button
		{
			get { return _button; }
		}

		/// <summary>
		/// Gets the URL or the bookmark used in the target item.
		/// </summary>
		public string HRef
		{
			get { return _href; }
		}

		/// <summary>
		/// Gets the target window for the link.
		/// </summary>
		public string Target
		{
			get { return _target; }
		}
	}	
}
