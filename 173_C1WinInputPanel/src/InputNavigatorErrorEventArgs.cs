using System;

namespace C1.Win.InputPanel
{
	/// <summary>
	/// Represents the method that handles the <see cref="InputPanel.InputNavigatorError"/> event.
	/// </summary>
	public class InputNavigatorErrorEventArgs : EventArgs
	{
		private InputNavigatorButton _button;
		/// <summary>
		/// Stored as passed and never rethrown here; what happens to it depends on the caller
		/// reading Handled.
		/// </summary>
		private Exception _exception;
		/// <summary>
		/// Starts false; a handler that deals with the exception must set it to true itself.
		/// </summary>
		private bool _handled;

		/// <summary>
		/// Initializes a new instance of the <see cref="InputNavigatorErrorEventArgs" /> class.
		/// </summary>
		/// <param name="button">The button.</param>
		/// <param name="exception">The exception.</param>
		public InputNavigatorErrorEventArgs(InputNavigatorButton button, Exception exception)
		{
			this._button = button;
			this._exception = exception;
		}

		/// <summary>
		/// Gets the button that performs the operation.
		/// </summary>
		/// <value>
		/// The button.
		/// </value>
		public InputNavigatorButton Button
		{
			get
			{
				return this._button;
			}
		}
		
		/// <summary>
		/// Gets the exception that occurs during the operation.
		/// </summary>
		/// <value>
		/// The exception.
		/// </value>
		public Exception Exception
		{
			get
			{
				return this._exception;
			}
		}

		/// <summary>
		///Gets or sets a value indicating whether this instance handles the error.
		/// </summary>
		/// <value>
		///  <c>true</c> if handled; otherwise, <c>false</c>.
		/// </value>
		public bool Handled
		{
			get
			{
				return _handled;
			}
			set
			{
				// One instance is shared by all handlers, so the value the last handler leaves is
				// the one the caller sees.
				_handled = value;
			}
		}
	}
}
